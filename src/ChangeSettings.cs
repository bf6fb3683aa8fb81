/*
 * An edit-mode component whose Awake has an empty body.
 */
using UnityEngine;
using Spine.Unity.Modules.AttachmentTools;

[ExecuteInEditMode]
public class ChangeSettings : MonoBehaviour
{
    private void Awake()
    {
    }
}
