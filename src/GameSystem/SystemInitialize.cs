/*
 * Forces a 1280x720 full-screen resolution and a 60 FPS target on Awake.
 */
using UnityEngine;

namespace GameSystem
{
    public class SystemInitialize : MonoBehaviour
    {
        private void Awake()
        {
            Screen.SetResolution(1280, 720, true);
            Application.targetFrameRate = 60;
        }
    }
}
