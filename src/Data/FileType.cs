namespace SettingExport.Data
{
    /// <summary>
    /// ファイルタイプ
    /// </summary>
    public enum FileType
    {
        // ファイル
        File,

        // ディレクトリ
        Directory,
    }
}
