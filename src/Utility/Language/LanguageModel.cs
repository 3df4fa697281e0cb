/*
 * Maps a Resources root element whose repeated String children become the list of key-value items.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SettingExport.Utility.Language
{
    [Serializable()]
    [XmlRoot("Resources")]
    public class LanguageModel
    {
        [XmlElement(ElementName = "String", Type = typeof(LanguageModelItem))]
        public List<LanguageModelItem> Resources { get; set; }
    }
}
