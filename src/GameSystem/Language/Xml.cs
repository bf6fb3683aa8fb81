/*
 * Looks up localized strings in an XML file loaded from Resources at Language/Language, under a
 * Locale root with sections such as System, Title and Dino. Each entry is an element whose
 * attributes are named after EnumLanguage values, and the lookup returns the attribute for
 * LanguageUtil.LanguageEN. Init runs lazily on the first lookup and caches the root and three
 * sections in static fields.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GameSystem.Language
{
    /// <summary>
    /// 多言語対応の文言を取得するクラス
    /// </summary>
    public sealed class Xml : MonoBehaviour
    {
        /// <summary>言語の宣言</summary>
        public enum EnumLanguage
        {
            /// <summary>
            /// The order matters. The values double as dropdown indices and as the number stored
            /// for Unknown, and their names are the XML attribute names.
            /// </summary>
            en,
            ko,
            zhchs,
            pt,
            vn,
            id,
            arXA,
            ru,
            th,
            es,
            ro,
            tr,
            hu,
            it,
            fr,
            de,
            my,
            pl,
            error,
        };

        private static XmlDocument document;
        public static XmlElement Root;
        public static XmlElement System;
        public static XmlElement Title;
        public static XmlElement Combine;
        private const string XmlFileName = "Language/Language";
        private const string XmlRoot = "Locale";
        private static string GetLanguageSelect
        {
            get { return LanguageUtil.LanguageEN.ToString(); }
        }

        private static void Init()
        {
            TextAsset tx = Resources.Load<TextAsset>(XmlFileName);
            document = new XmlDocument();
            document.LoadXml(tx.text);

            Root = document[XmlRoot];
            System = Root["System"];
            Title = Root["Title"];
            Combine = Root["Combine"];
        }

        public static string GetXmlString(ref XmlElement _parent, string _child)
        {
            if (document == null)
            {
                Init();
            }

            // Only the name of _parent is used, and the section is looked up again under the root.
            // A missing child gives an empty string, and so does a missing language attribute.
            if (document[XmlRoot][_parent.Name][_child] != null)
                return Root[_parent.Name][_child].GetAttribute(GetLanguageSelect);
            else
                return string.Empty;
        }

        public static string GetXmlString(string _parent, string _child)
        {
            if (document == null)
            {
                Init();
            }

            // In the Dino section every language except ko reads the en attribute, so with fr
            // selected the en value is returned.
            if (_parent == "Dino")
            {
                if (GetLanguageSelect != EnumLanguage.ko.ToString())
                    return Root[_parent][_child].GetAttribute(EnumLanguage.en.ToString());
                else
                    return Root[_parent][_child].GetAttribute(GetLanguageSelect);
            }
            if (document[XmlRoot][_parent][_child] != null)
                return Root[_parent][_child].GetAttribute(GetLanguageSelect);
            else
                return string.Empty;
        }

        public static string GetXmlString<T>(T _child)
        {
            if (document == null)
            {
                Init();
            }

            // System is checked before Title, and Check only writes while the result is still
            // empty. So a System hit wins, but an empty System attribute lets Title fill in.
            if (_child.ToString() != "None")
            {
                string str = string.Empty;
                Check<T>(System, _child, ref str);
                Check<T>(Title, _child, ref str);
                return str;
            }
            else
                return string.Empty;
        }

        private static void Check<T>(XmlElement _element, T _child, ref string _str)
        {
            if (_element[_child.ToString()] != null && _str == string.Empty)
                _str = _element[_child.ToString()].GetAttribute(GetLanguageSelect);
        }
    }
}
