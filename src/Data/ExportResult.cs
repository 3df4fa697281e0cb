/*
 * Outcome codes that the export methods return instead of throwing.
 */
namespace SettingExport.Data
{
    /// <summary>
    /// 実行結果の種類
    /// </summary>
    public enum ExportResult
    {
        Success,
        Error,
        FileNotFound,
        FailedToDeleteOutputDir,
    }
}
