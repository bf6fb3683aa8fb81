/*
 * Keeps this object's x at the target's x plus the offset taken in Awake. It starts disabled. z
 * keeps its starting value, and y is never assigned, so it stays 0.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    public Transform target;

    private Vector3 offset;
    private Vector3 position;

    private void Awake()
    {
        InitializeVariable();
    }

    void LateUpdate()
    {
        position.x = target.position.x + offset.x;
        transform.position = position;
    }

    private void InitializeVariable()
    {
        enabled         = false;
        offset          = transform.position - target.transform.position;
        position.z      = transform.position.z;
    }
}
