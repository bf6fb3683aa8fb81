/*
 * Sets this object's Image sprite to the ForAndroid sprite on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameSystem
{
    public class OSIconSelector : MonoBehaviour
    {
        public Sprite ForWebGL;
        public Sprite ForAndroid;
        private void Awake()
        {
            GetComponent<Image>().sprite = ForAndroid;
        }
    }
}
