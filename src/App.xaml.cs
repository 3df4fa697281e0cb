/*
 * Loads localized strings into the application resources before the rest of startup runs. It then
 * serves lookups by key, returning null when a key is absent or its value is not a string.
 */
using System.Windows;
using SettingExport.Utility.Language;

namespace SettingExport
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            LanguageManager.SetResource();
            base.OnStartup(e);
        }

        public static string GetString(string key)
        {
            if (Application.Current?.Resources?.Contains(key) == true)
            {
                return Application.Current?.Resources[key] as string;
            }
            else
            {
                return null;
            }
        }
    }
}
