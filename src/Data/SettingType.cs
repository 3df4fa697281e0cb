namespace SettingExport.Data
{
    /// <summary>
    /// 設定の種類のENUM
    /// </summary>
    public enum SettingType
    {
        /// <summary>
        /// None is not in the catalogue and never matches any entry.
        /// </summary>
        None,

        // ユーザ設定
        HostUser,

        // ユーザ共通設定
        HostUserMaster,

        // 共通設定
        HostCommon,

        // WebDav設定
        HostWebDav,

        // ユーザ設定
        ClientUser,

        // 共通設定
        ClientCommon,
    }
}
