/*
 * Chooses the special folder, or its environment variable, that holds a setting.
 */
namespace SettingExport.Data
{
    /// <summary>
    /// 設定ファイルのあるディレクトリ種別
    /// </summary>
    public enum RootDirectoryType
    {
        ProgramData,
        Roaming,
        Local,
    }
}
