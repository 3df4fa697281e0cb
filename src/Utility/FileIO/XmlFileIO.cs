/*
 * Deserializes one object of type T from an XML stream, with DTD processing prohibited and no
 * external resolver.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SettingExport.Utility.FileIO
{
    public class XmlFileIO<T> where T : class
    {
        public T Read(Stream stream)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                // Any failure, including a null or malformed stream, becomes null, so callers must
                // null-check instead of catching.
                return default(T);
            }
        }
    }
}
