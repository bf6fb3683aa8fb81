/*
 * Holds the inspector-assigned fonts and materials for each supported language and returns the
 * right one for a given Xml.EnumLanguage. GetFont picks a per-language text font and falls back to
 * defaultFont. The three bitmap getters choose between a _koen pair, used for ko and en, and an
 * _an pair, used for every other language, and return the material through an out parameter. Every
 * getter writes its pick into the shared temp field before returning it, so temp only holds the
 * last result and carries nothing from one call to the next.
 */
using GameSystem.Language;
using UnityEngine;

namespace GameSystem.Language
{
    public class FontsSelector : MonoBehaviour
    {
        [Header("Title_DinoRobot")]
        public Font bitmapTitle1_koen;
        public Material bitmapTitle1M_koen;
        public Font bitmapTitle1_an;
        public Material bitmapTitle1M_an;

        [Header("Title_Infinity")]
        public Font bitmapTitle2_koen;
        public Material bitmapTitle2M_koen;
        public Font bitmapTitle2_an;
        public Material bitmapTitle2M_an;

        [Header("Select")]
        public Font bitmapSelect_koen;
        public Material bitmapSelectM_koen;
        public Font bitmapSelect_an;
        public Material bitmapSelectM_an;

        [Header("Fonts")]
        public Font ko;
        public Font en;
        public Font zhchs;
        public Font pt;
        public Font vn;
        public Font id;
        public Font arXA;
        public Font ru;
        public Font th;
        public Font es;
        public Font ro;
        public Font tr;
        public Font hu;
        public Font it;
        public Font fr;
        public Font de;
        public Font my;
        public Font pl;
        public Font defaultFont;

        /// <summary>
        /// Scratch slot shared by all four getters. Each one resets or overwrites it first, so its
        /// value outside a call is just whatever the last getter returned.
        /// </summary>
        private Font temp;

        /// <summary>
        /// Maps a language to its font field. The switch covers every EnumLanguage value except
        /// error, which falls through with temp still null.
        /// </summary>
        public Font GetFont(Xml.EnumLanguage language)
        {
            this.temp = null;

            switch (language)
            {
                case Xml.EnumLanguage.ko:
                    this.temp = this.ko;
                    break;

                case Xml.EnumLanguage.en:
                    this.temp = this.en;
                    break;

                case Xml.EnumLanguage.zhchs:
                    this.temp = this.zhchs;
                    break;

                case Xml.EnumLanguage.pt:
                    this.temp = this.pt;
                    break;

                case Xml.EnumLanguage.vn:
                    this.temp = this.vn;
                    break;

                case Xml.EnumLanguage.id:
                    this.temp = this.id;
                    break;

                case Xml.EnumLanguage.arXA:
                    this.temp = this.arXA;
                    break;

                case Xml.EnumLanguage.ru:
                    this.temp = this.ru;
                    break;

                case Xml.EnumLanguage.th:
                    this.temp = this.th;
                    break;

                case Xml.EnumLanguage.es:
                    this.temp = this.es;
                    break;

                case Xml.EnumLanguage.ro:
                    this.temp = this.ro;
                    break;

                case Xml.EnumLanguage.tr:
                    this.temp = this.tr;
                    break;

                case Xml.EnumLanguage.hu:
                    this.temp = this.hu;
                    break;

                case Xml.EnumLanguage.it:
                    this.temp = this.it;
                    break;

                case Xml.EnumLanguage.fr:
                    this.temp = this.fr;
                    break;

                case Xml.EnumLanguage.de:
                    this.temp = this.de;
                    break;

                case Xml.EnumLanguage.my:
                    this.temp = this.my;
                    break;

                case Xml.EnumLanguage.pl:
                    this.temp = this.pl;
                    break;
            }

            // Catches both the error case and any language whose slot was left unassigned in the
            // inspector. Unity's overloaded == also treats a destroyed font as null. For example,
            // passing th with th unset returns defaultFont.
            if (this.temp == null)
                this.temp = this.defaultFont;

            return this.temp;
        }

        /// <summary>
        /// ko and en share the _koen font and material, and any other value, including error, gets
        /// the _an pair. Unlike GetFont there is no fallback here, so an unassigned slot comes back
        /// as null.
        /// </summary>
        public Font GetTitle1BitmapFont(Xml.EnumLanguage language, out Material material)
        {
            this.temp = null;

            if (language == Xml.EnumLanguage.ko || language == Xml.EnumLanguage.en)
            {
                this.temp = this.bitmapTitle1_koen;
                material = this.bitmapTitle1M_koen;
            }
            else
            {
                this.temp = this.bitmapTitle1_an;
                material = this.bitmapTitle1M_an;
            }

            return this.temp;
        }


        /// <summary>
        /// Same split between ko/en and every other language as GetTitle1BitmapFont, using the
        /// bitmapTitle2 pair.
        /// </summary>
        public Font GetTitle2BitmapFont(Xml.EnumLanguage language, out Material material)
        {
            this.temp = null;

            if (language == Xml.EnumLanguage.ko || language == Xml.EnumLanguage.en)
            {
                this.temp = this.bitmapTitle2_koen;
                material = this.bitmapTitle2M_koen;
            }
            else
            {
                this.temp = this.bitmapTitle2_an;
                material = this.bitmapTitle2M_an;
            }

            return this.temp;
        }

        /// <summary>
        /// Same split again, for the bitmapSelect pair. material is assigned on both branches,
        /// which the out parameter requires.
        /// </summary>
        public Font GetSelectBitmapFont(Xml.EnumLanguage language, out Material material)
        {
            this.temp = null;

            if (language == Xml.EnumLanguage.ko || language == Xml.EnumLanguage.en)
            {
                this.temp = this.bitmapSelect_koen;
                material = this.bitmapSelectM_koen;
            }
            else
            {
                this.temp = this.bitmapSelect_an;
                material = this.bitmapSelectM_an;
            }

            return this.temp;
        }
    }
}
