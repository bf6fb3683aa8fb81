/*
 * Plays a Spine animation loaded through the shared loader and reacts to its events. Each event
 * whose name starts with "s" is played as a sound, and the "s_msg" event also starts the scene
 * transition.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Spine;

public class CaseBox : MonoBehaviour
{
    public GameSystem.SystemInterface si;

    private const string ENDEVENTNAME = "s_msg";

    public TransitionController transition;

    private void Awake()
    {
        InitializeVariable();
    }

    private void InitializeVariable()
    {
        SkeletonAnimation skeleton = GetComponent<SkeletonAnimation>();
        skeleton.skeletonDataAsset = si.LoaderManager.CaseBoxDataAsset;
        // Initialize builds the skeleton and its AnimationState from the newly assigned asset. The
        // asset assignment therefore comes first, and the event subscription comes after.
        skeleton.Initialize(false);
        skeleton.AnimationState.Event += HandleEvent;
    }

    private void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name.Substring(0, 1) == "s")
        {
            si.PlaySound(e.Data.Name);
        }
        // "s_msg" also starts with "s", so it plays as a sound first and then transitions.
        if(e.Data.Name == ENDEVENTNAME)
        {
            transition.Transition();
        }
    }
}
