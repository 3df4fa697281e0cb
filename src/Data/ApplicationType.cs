/*
 * Selects which batch file name and GUID folder an export uses.
 */
namespace SettingExport.Data
{
    public enum ApplicationType
    {
        Host,
        Client,
    }
}
