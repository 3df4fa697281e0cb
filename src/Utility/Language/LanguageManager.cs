/*
 * Chooses an embedded language XML from the current UI culture and copies its entries into the
 * application-wide resource dictionary. GetResource falls back to the English file when the
 * culture's file is missing or unreadable. SetResource then writes each item by key, so it must
 * run before any App.GetString lookup.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using SettingExport.Utility.FileIO;
using System.Windows;

namespace SettingExport.Utility.Language
{
    public class LanguageManager
    {
        private const string RESOURCE_LANGUAGE_EXT = ".xml";
        private const string RESOURCE_LANGUAGE_DEFAULT = "en";
        private const string RESOURCE_LANGUAGE_DIRECTORY = "SettingExport.Resources.Language.";

        public static void SetResource()
        {
            var resource = GetResource();
            if (resource != null)
            {
                foreach (var res in resource.Resources)
                {
                    // Indexer assignment replaces an existing key instead of throwing, so a key
                    // repeated in the file keeps its last value.
                    Application.Current.Resources[res.Key] = res.Value;
                }
            }
        }

        private static LanguageModel GetResource()
        {
            return GetResource(GetLanguageName());
        }

        private static string GetLanguageName()
        {
            try
            {

                return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static LanguageModel GetResource(string lang)
        {
            var asm = Assembly.GetExecutingAssembly();
            try
            {
                // For example, a French UI culture yields SettingExport.Resources.Language.fr.xml.
                // If that resource is missing, the stream is null, Read returns null, and control
                // falls through to the default.
                var fileName = RESOURCE_LANGUAGE_DIRECTORY + lang + RESOURCE_LANGUAGE_EXT;
                using (Stream st = asm.GetManifestResourceStream(fileName))
                {
                    var model = new XmlFileIO<LanguageModel>().Read(st);
                    if (model != null)
                    {
                        return model;
                    }
                }
            }
            catch (Exception) { }
            try
            {
                var fileName = RESOURCE_LANGUAGE_DIRECTORY + RESOURCE_LANGUAGE_DEFAULT + RESOURCE_LANGUAGE_EXT;
                using (Stream st = asm.GetManifestResourceStream(fileName))
                {
                    return new XmlFileIO<LanguageModel>().Read(st);
                }
            }
            catch (Exception) { }

            return null;
        }
    }
}
