// Stand-in for the Android native toast plug-in (waqashaxhmi.AndroidNativePlugin): the toast is
// written as a line.
using UnityEngine;

namespace waqashaxhmi.AndroidNativePlugin
{
    public class AndroidNativePluginLibrary
    {
        public static AndroidNativePluginLibrary Instance { get; } = new AndroidNativePluginLibrary();

        public void ShowToast(string message, int length)
        {
            Debug.Log("toast: " + message);
        }
    }
}
