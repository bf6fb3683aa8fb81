/*
 * Fills a UI Text with a localized string from Xml.GetXmlString on Start and on each later TextSet
 * call. Unless dontNeedSetFont is set, it also picks a font through si. The bitmap title and
 * select fonts also pass back a material, which is held in a field until TextSet applies it. These
 * fonts also adjust the text's position or font size from textPosition for the current language.
 */
using GameSystem.Language;
using UnityEngine;
using UnityEngine.UI;

namespace GameSystem.Language
{
    /// <summary>
    /// Per-language override, matched by name against LanguageUtil.LanguageEN, for example "fr".
    /// position is used for the title fonts and fontSize for the select font.
    /// </summary>
    [System.Serializable]
    public class TextPosition
    {
        public string language;
        public Vector2 position;
        public int fontSize;
    }
    public class LanguageText : MonoBehaviour
    {
        public SystemInterface si;
        public string parentKey;
        public string key;
        public bool needDinoName;
        const string NAMEPOSITION = "/dinoName/";
        const string DINOPARENTKEY = "Dino";

        [Header("BattleField")]
        public bool battlePlayer;
        public bool battleEnemy;

        [Header("Fonts")]
        public bool dontNeedSetFont;
        public bool isTitle1;
        public bool isTitle2;
        public bool isSelect;

        [Header("Position")]
        public TextPosition[] textPosition;

        private Material material;

        private void Start()
        {
            this.TextSet();
        }

        public void TextSet()
        {
            var text = this.GetComponent<Text>();
            if (!this.dontNeedSetFont)
            {
                text.font = this.FontSelect();
                // Only the bitmap font paths set the material. Clearing it afterwards stops a
                // later call that takes the plain GetFont path from applying it again.
                if (this.material != null)
                {
                    text.material = this.material;
                    this.material = null;
                }
            }

            // The first else binds to the inner if. So the battle flags win over needDinoName, and
            // battlePlayer wins when both battle flags are set. With needDinoName, a string like
            // "Go /dinoName/!" gets the localized name of LoaderManager.DinoName from the Dino
            // section.
            if (this.battlePlayer || this.battleEnemy)
                if (this.battlePlayer) text.text = Xml.GetXmlString(DINOPARENTKEY, this.si.LoaderManager.DinoName);
                else text.text = Xml.GetXmlString(DINOPARENTKEY, this.si.LoaderManager.EnemyName);
            else if (!this.needDinoName)
            {
                text.text = Xml.GetXmlString(this.parentKey, this.key);
            }
            else
            {
                text.text = Xml.GetXmlString(this.parentKey, this.key).Replace(NAMEPOSITION, Xml.GetXmlString(DINOPARENTKEY, this.si.LoaderManager.DinoName));
            }
        }

        private Font FontSelect()
        {
            // The flags are checked in the order title1, title2, select, so only the first true
            // flag counts.
            if (this.isTitle1)
            {
                this.BitmapTextPositionSet();
                return this.si.GetFontTitle1(out this.material);
            }
            else if (this.isTitle2)
            {
                this.BitmapTextPositionSet();
                return this.si.GetFontTitle2(out this.material);
            }
            else if (this.isSelect)
            {
                this.BitmapTextSizeSet();
                return this.si.GetFontSelect(out this.material);
            }
            return this.si.GetFont();
        }

        private void BitmapTextPositionSet()
        {
            // Takes the first entry whose language equals the current LanguageEN name. With no
            // match, the anchored position is left as it is.
            if (this.textPosition != null)
                foreach (var item in this.textPosition)
                    if (item.language == LanguageUtil.LanguageEN.ToString())
                    {
                        this.GetComponent<RectTransform>().anchoredPosition = item.position;
                        return;
                    }
        }

        private void BitmapTextSizeSet()
        {
            foreach (var item in this.textPosition)
                if (item.language == LanguageUtil.LanguageEN.ToString())
                {
                    this.GetComponent<Text>().fontSize = item.fontSize;
                    return;
                }
        }
    }
}
