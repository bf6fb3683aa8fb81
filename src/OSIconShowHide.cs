/*
 * Hides its own GameObject as soon as it wakes.
 */
using UnityEngine;

public class OSIconShowHide : MonoBehaviour
{
    private void Awake()
    {
        gameObject.SetActive(false);
    }
}
