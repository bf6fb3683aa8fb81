/*
 * Shows a half-transparent skeleton and slides a text line down into place. After three seconds it
 * hides both and starts the transition.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;
using UnityEngine.UI;
using DG.Tweening;

public class ExampleShow : MonoBehaviour
{
    private const float OPACITY = 0.5f;

    readonly Vector2 tweenStartPosition = new Vector2(0, 90);

    private const byte INVOKETIME = 3;
    private const byte TWEENENDPOSITION = 0;
    private const float TWEENDURATION = 0.5f;

    public TransitionController transition;

    public SkeletonAnimation sk;
    public Text text;

    private void Awake()
    {
        InitializeRunFunction();
    }

    private void InitializeRunFunction()
    {
        sk.gameObject.SetActive(true);
        sk.skeleton.A = OPACITY;
        text.gameObject.SetActive(true);
        text.rectTransform.anchoredPosition = tweenStartPosition;
        // The text starts at y 90 and slides to y 0 over half a second.
        text.rectTransform.DOAnchorPosY(TWEENENDPOSITION, TWEENDURATION);
        // "End" is resolved by name, so renaming End requires changing this string.
        Invoke("End", INVOKETIME);
    }

    private void End()
    {
        sk.gameObject.SetActive(false);
        text.gameObject.SetActive(false);
        transition.Transition();
    }
}
