/*
 * Fills a UI Text with the localized string for parentKey and key. For the two title keys it also
 * swaps in a bitmap font and material chosen by the current language. It then moves the text to a
 * per-language anchored position when one is configured.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSystem.Language;

namespace GameSystem
{
    public class SimpleLanguageSet : MonoBehaviour
    {
        public string parentKey;
        public string key;
        public TextPosition[] textPosition;
        public Vector2 defaultPosition;

        private Text text;

        public void LanguageSet(FontsSelector fontsSelector)
        {
            if (text == null)
            {
                text = GetComponent<Text>();
            }

            // Korean and the error language share the _koen font pair, and every other language
            // uses the _an pair.
            if (key == "TitleName1")
            {
                if (LanguageUtil.LanguageEN == Xml.EnumLanguage.ko || LanguageUtil.LanguageEN == Xml.EnumLanguage.error)
                {
                    text.font = fontsSelector.bitmapTitle1_koen;
                    text.material = fontsSelector.bitmapTitle1M_koen;
                }
                else
                {
                    text.font = fontsSelector.bitmapTitle1_an;
                    text.material = fontsSelector.bitmapTitle1M_an;
                }
            }
            else if (key == "TitleName2")
            {
                if (LanguageUtil.LanguageEN == Xml.EnumLanguage.ko || LanguageUtil.LanguageEN == Xml.EnumLanguage.error)
                {
                    text.font = fontsSelector.bitmapTitle2_koen;
                    text.material = fontsSelector.bitmapTitle2M_koen;
                }
                else
                {
                    text.font = fontsSelector.bitmapTitle2_an;
                    text.material = fontsSelector.bitmapTitle2M_an;
                }
            }
            text.text = Xml.GetXmlString(parentKey, key);

            // The first entry whose language equals the current language's enum name wins and ends
            // the method. Each non-matching entry visited before it sets defaultPosition, and an
            // empty array leaves the position unchanged.
            foreach (TextPosition i in textPosition)
            {
                if (i.language == LanguageUtil.LanguageEN.ToString())
                {
                    text.rectTransform.anchoredPosition = i.position;
                    return;
                }
                text.rectTransform.anchoredPosition = defaultPosition;
            }
        }
    }
}
