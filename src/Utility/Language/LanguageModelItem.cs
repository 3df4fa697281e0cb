using System;
using System.Xml.Serialization;

namespace SettingExport.Utility.Language
{
    /// <summary>
    /// One String element of a language file: its Key attribute and its text.
    /// </summary>
    [Serializable()]
    public class LanguageModelItem
    {
        [XmlAttribute("Key")]
        public string Key { get; set; }

        [XmlText]
        public string Value { get; set; }
    }
}
