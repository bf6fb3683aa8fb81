/*
 * Shows sprite kr when the language is Korean and otherwise an. SetLanguage can be called again to
 * refresh it.
 */
using GameSystem.Language;
using UnityEngine;
using UnityEngine.UI;

public class LanguageImage : MonoBehaviour
{
    public Sprite kr;
    public Sprite an;
    void Awake()
    {
        SetLanguage();
    }

    public void SetLanguage()
    {
        GetComponent<Image>().sprite = (LanguageUtil.Language == SystemLanguage.Korean) ? kr : an;
    }
}
