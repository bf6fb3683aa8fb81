/*
 * Plays a logo sequence, then loads the Title scene. The first logo fades in and out, the image
 * switches to the second logo, and that one fades in and out. Each fade takes 2 seconds, about 8
 * seconds in all.
 */
using GameSystem.Language;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LogoShowScene : MonoBehaviour
{
    private const string CompleteMoveSceneName = "Title";

    public Sprite melvolinLogo;
    public Sprite selmetixAndiQubeLogo;

    Image logoImage;

    private void Awake()
    {
        LanguageUtil.SetLanguage();
        logoImage = GetComponent<Image>();
        logoImage.sprite = melvolinLogo;
        // Alpha starts at 0 so the first fade is a fade-in.
        logoImage.color = new Color(logoImage.color.r, logoImage.color.g, logoImage.color.b, 0);
        logoImage.DOFade(1, 2f).onComplete = () => MelvoLinDoFadeOut();
    }

    private void MelvoLinDoFadeOut()
    {
        logoImage.DOFade(0, 2f).onComplete = () => F2DoFadeIn();
    }

    private void F2DoFadeIn()
    {
        logoImage.sprite = selmetixAndiQubeLogo;
        logoImage.DOFade(1, 2f).onComplete = () => F2DoFadeOut();
    }

    private void F2DoFadeOut()
    {
        logoImage.DOFade(0, 2f).onComplete = () => MoveNextScene();
    }

    private void MoveNextScene()
    {
        SceneManager.LoadScene(CompleteMoveSceneName);
    }
}
