/*
 * Plays the Animator's "Hide" state either two seconds after Awake or earlier when ManualRunTween
 * is called. The tweening flag is never cleared, so the animation starts at most once.
 */
using UnityEngine;

namespace GameSystem
{
    public class PopUpTween : MonoBehaviour
    {
        private const byte delay = 2;
        private const string animationName = "Hide";

        private bool tweening;
        private Animator animator;

        private void Awake()
        {
            animator = GetComponent<Animator>();
            animator.enabled = false;
            Invoke("RunTween", delay);
        }
        public void ManualRunTween()
        {
            if (tweening == false)
            {
                CancelInvoke();
                RunTween();
            }
        }
        private void RunTween()
        {
            tweening = true;
            animator.enabled = true;
            animator.Play(animationName);
        }

        private void DisablePopUp()
        {
            animator.gameObject.SetActive(false);
        }
    }
}
