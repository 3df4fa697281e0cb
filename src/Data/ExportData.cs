/*
 * Copies the chosen application settings from this machine's special folders into an output
 * folder, and writes a batch file that copies them back into place when it is run from that
 * folder. The constructor builds a fixed table of ExportFile entries, each tagged with a
 * SettingType. The UI check flags, together with what exists on disk, decide which types are
 * exported. Each public export method first confirms that every checked type exists, then removes
 * earlier output, then calls Export. Export copies the files, strips device identifiers from the
 * copies and gathers each entry's batch lines. Failures come back as ExportResult values instead
 * of exceptions.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace SettingExport.Data
{
    /// <summary>
    /// Holds the UI selection state and the settings table; nothing read from disk is cached
    /// between calls.
    /// </summary>
    public class ExportData
    {
        // Hostのコンフィグファイル相対パス
        private const string HOST_RELATIVE_PATH = @"QualaTo\xSync Classroom\Host";

        // Cloudのコンフィグファイル相対パス
        private const string CLOUD_RELATIVE_PATH = @"GALLEREX COMPANY, LIMITED\Windows.Desktop.Auth";

        // Clientのコンフィグファイル相対パス
        private const string CLIENT_RELATIVE_PATH = @"QualaTo\xSync Classroom\Client";

        // GUIDファイル格納場所名
        private const string GUID_DIR_NAME = "Intune";

        // Hostで取り込む際に使用するバッチファイル
        private const string BAT_FILE_HOST_NAME = "FileCopy_Host.bat";

        // Clientで取り込む際に使用するバッチファイル
        private const string BAT_FILE_CLIENT_NAME = "FileCopy_Client.bat";

        // Output
        private const string OUTPUT = "Output";

        // クラウド用ファイル出力場所
        private const string OUTPUT_CLOUD = @"Output\Cloud";

        // Client用ファイル出力場所
        private const string OUTPUT_CLIENT = @"Output\Client";

        // Host用・ユーザ別ファイル出力場所
        private const string OUTPUT_HOST_USER = @"Output\Host\User";

        // Host用・共通ファイル出力場所
        private const string OUTPUT_HOST_MASTER = @"Output\Host\UserMaster";

        // UIの設定チェック状態
        public bool HostUserSettingCheck { get; set; } = true;
        /// <summary>
        /// Like the flag above, every selection flag starts as true, so a new instance selects
        /// every setting type; the Enable properties decide whether a selection can be met.
        /// </summary>
        public bool HostUserMasterSettingCheck { get; set; } = true;
        public bool HostCommonSettingCheck { get; set; } = true;
        public bool HostWebDavSettingCheck { get; set; } = true;
        public bool ClientUserSettingCheck { get; set; } = true;
        public bool ClientCommonSettingCheck { get; set; } = true;

        /// <summary>
        /// Table rebuilt by Initialize; its order sets the order in which entries of one
        /// SettingType appear in the batch file.
        /// </summary>
        private List<ExportFile> _Settings = new List<ExportFile>();

        // エクスポートファイルの存在をチェック
        public bool HostUserSettingEnable
        {
            // Each Enable getter rescans the table and queries the file system on every read, so
            // its value follows files appearing or vanishing between calls.
            get { return CheckEnabled(SettingType.HostUser); }
        }
        public bool HostUserMasterSettingEnable
        {
            get { return CheckEnabled(SettingType.HostUserMaster); }
        }
        public bool HostCommonSettingEnable
        {
            get { return CheckEnabled(SettingType.HostCommon); }
        }
        // Cloudタイプに相当
        public bool HostWebDavSettingEnable
        {
            get { return CheckEnabled(SettingType.HostWebDav); }
        }
        public bool ClientUserSettingEnable
        {
            get { return CheckEnabled(SettingType.ClientUser); }
        }
        public bool ClientCommonSettingEnable
        {
            get { return CheckEnabled(SettingType.ClientCommon); }
        }

        // すべてのエクスポートができるかどうか？
        public bool CanExportAll { get { return CanExportHost && CanExportClient; } }

        // HOSTのエクスポートできるかどうか？
        public bool CanExportHost { get { return (GetHostSettingTypes().Count > 0); } }

        // Clientのエクスポートできるかどうか？
        public bool CanExportClient { get { return (GetClientSettingTypes().Count > 0); } }

        /// <summary>
        /// The table is built once here and is read by the Enable properties and by Export.
        /// </summary>
        public ExportData()
        {
            Initialize();
        }

        /// <summary>
        /// Entries sharing a SettingType are exported together: HostUser has two directories,
        /// ClientUser and ClientCommon have two files each, and the other types have one. The
        /// optional last argument runs on the exported copy, not on the original.
        /// </summary>
        private void Initialize()
        {
            // Hostがベースとなります。
            _Settings = new List<ExportFile>()
            {
                // ユーザ別設定ファイル
                new ExportFile(  "Settings"                            // 設定名

                                , FileType.Directory                    // ファイル種別
                                , SettingType.HostUser                  // 設定種別（バッチ生成に使用）

                                , RootDirectoryType.Roaming             // 設定ファイルのルートディレクトリ
                                , HOST_RELATIVE_PATH                    // 設定ファイルの相対パス
                                , OUTPUT_HOST_USER                      // 出力ファイルの相対パス
                ),

                // ユーザ別設定ファイル
                new ExportFile(  "TabletLearnig"                        // 設定名

                                , FileType.Directory                    // ファイル種別
                                , SettingType.HostUser                  // 設定種別（バッチ生成に使用）

                                , RootDirectoryType.Roaming             // 設定ファイルのルートディレクトリ
                                , HOST_RELATIVE_PATH                    // 設定ファイルの相対パス
                                , OUTPUT_HOST_USER                      // 出力ファイルの相対パス
                ),

                //ユーザ別設定ファイル
                new ExportFile(  "UsersMaster"                          // 設定名

                                , FileType.Directory                    // ファイル種別
                                , SettingType.HostUserMaster            // 設定種別（バッチ生成に使用）

                                , RootDirectoryType.ProgramData         // 設定ファイルのルートディレクトリ
                                , HOST_RELATIVE_PATH + @"\Settings"     // 設定ファイルの相対パス
                                , OUTPUT_HOST_MASTER + @"\Settings"     // 出力ファイルの相対パス
                ),
                // ユーザ共通設定ファイル
                new ExportFile(  "CommonSetting.xml"                    // 設定名

                                , FileType.File                         // ファイル種別
                                , SettingType.HostCommon                // 設定種別（バッチ生成に使用）

                                , RootDirectoryType.ProgramData         // 設定ファイルのルートディレクトリ
                                , HOST_RELATIVE_PATH + @"\Settings"     // 設定ファイルの相対パス
                                , OUTPUT_HOST_USER                      // 出力ファイルの相対パス
                                , ClearHostDeviceGUID                   // 出力したファイルに対して行う処理

                ),
                // Cloud設定ファイル
                new ExportFile(  "webdav.cache"                         // 設定名

                                , FileType.File                         // ファイル種別
                                , SettingType.HostWebDav                // 設定種別（バッチ生成に使用）

                                , RootDirectoryType.Local               // 設定ファイルのルートディレクトリ
                                , CLOUD_RELATIVE_PATH                   // 設定ファイルの相対パス
                                , OUTPUT_CLOUD                          // 出力ファイルの相対パス
                ),

                // Client個人設定ファイル
                new ExportFile(  "UserSetting.xml"                      // 設定名

                                , FileType.File                         // ファイル種別
                                , SettingType.ClientUser                // 設定種別（バッチ生成に使用）

                                , RootDirectoryType.Roaming             // 設定ファイルのルートディレクトリ
                                , CLIENT_RELATIVE_PATH + @"\Setting"    // 設定ファイルの相対パス
                                , OUTPUT_CLIENT                         // 出力ファイルの相対パス
                ),

                // Client個人設定ファイル
                new ExportFile(  "SystemDefault.xml"                    // 設定名

                                , FileType.File                         // ファイル種別
                                , SettingType.ClientUser                // 設定種別（バッチ生成に使用）

                                , RootDirectoryType.Roaming             // 設定ファイルのルートディレクトリ
                                , CLIENT_RELATIVE_PATH + @"\Setting"    // 設定ファイルの相対パス
                                , OUTPUT_CLIENT                         // 出力ファイルの相対パス
                ),

                // Client共通設定ファイル
                new ExportFile(  "ClientSetting.xml"                    // 設定名

                                , FileType.File                         // ファイル種別
                                , SettingType.ClientCommon              // 設定種別（バッチ生成に使用）

                                , RootDirectoryType.ProgramData         // 設定ファイルのルートディレクトリ
                                , CLIENT_RELATIVE_PATH + @"\Setting"    // 設定ファイルの相対パス
                                , OUTPUT_CLIENT                         // 出力ファイルの相対パス
                ),

                // Client共通設定ファイル
                new ExportFile(  "DeviceSetting.xml"                    // 設定名

                                , FileType.File                         // ファイル種別
                                , SettingType.ClientCommon              // 設定種別（バッチ生成に使用）

                                , RootDirectoryType.ProgramData         // 設定ファイルのルートディレクトリ
                                , CLIENT_RELATIVE_PATH + @"\Setting"    // 設定ファイルの相対パス
                                , OUTPUT_CLIENT                         // 出力ファイルの相対パス
                                , ClearClientDeviceGUID                 // 出力したファイルに対して行う処理
                ),
            };
        }

        /// <summary>
        /// 出力 HOST,Client
        /// </summary>
        /// <param name="outputDir"></param>
        /// <returns></returns>
        public ExportResult ExportAll(string outputDir)
        {
            // Host output goes to outputDir\Host and client output to outputDir\Client, each with
            // its own batch file and Output tree. Both checks run before anything is deleted, so a
            // missing checked setting leaves the earlier output intact.
            try
            {
                // チェック
                if (CheckHostFile() == false || CheckClientFile() == false)
                {
                    // Example: with ClientUser checked and neither UserSetting.xml nor
                    // SystemDefault.xml present, this returns FileNotFound and the host side is
                    // not exported either.
                    return ExportResult.FileNotFound;
                }

                // Hostのファイルを削除
                if (DeleteDirectory(outputDir + @"\Host") == false)
                {
                    // The whole Host subfolder is removed here, not just the batch file and Output
                    // folder as in ExportHost, so anything else placed there also goes.
                    return ExportResult.FailedToDeleteOutputDir;
                }

                // Clientのファイルを削除
                if (DeleteDirectory(outputDir + @"\Client") == false)
                {
                    return ExportResult.FailedToDeleteOutputDir;
                }

                // Host出力
                var result = IntarnalExportHost(outputDir + @"\Host");
                // By this point the Client subfolder has already been deleted, so a host failure
                // returns with the client side empty and not exported.
                if (result != ExportResult.Success)
                {
                    return result;
                }

                // Client出力
                result = IntarnalExportClient(outputDir + @"\Client");
                if (result != ExportResult.Success)
                {
                    return result;
                }
            }
            catch (Exception)
            {
                // Also catches exceptions thrown during the existence checks, for example when a
                // directory cannot be enumerated.
                return ExportResult.Error;
            }

            return ExportResult.Success;
        }

        /// <summary>
        /// 出力 HOST
        /// </summary>
        /// <param name="outputDir"></param>
        /// <returns></returns>
        public ExportResult ExportHost(string outputDir)
        {
            // Unlike ExportAll, this writes straight into outputDir and removes only the host
            // batch file and the Output subfolder, leaving the rest of outputDir in place.
            try
            {
                // チェック
                if (CheckHostFile() == false)
                {
                    return ExportResult.FileNotFound;
                }
                // These paths match what Export writes: the batch file at the top and the copied
                // settings below Output, since every entry's export path starts with Output.
                var outputBatFile = System.IO.Path.Combine(outputDir, BAT_FILE_HOST_NAME);
                var outputFilesDir = System.IO.Path.Combine(outputDir, OUTPUT);
                // DeleteFile fails when a directory carries the batch file's name, because writing
                // the batch file to that path would then fail.
                if (DeleteFile(outputBatFile) == false)
                {
                    return ExportResult.FailedToDeleteOutputDir;
                }
                if (DeleteDirectory(outputFilesDir) == false)
                {
                    return ExportResult.FailedToDeleteOutputDir;
                }
                return IntarnalExportHost(outputDir);
            }
            catch (Exception)
            {
                return ExportResult.Error;
            }
        }

        /// <summary>
        /// 出力 Client
        /// </summary>
        /// <param name="outputDir"></param>
        /// <returns></returns>
        public ExportResult ExportClient(string outputDir)
        {
            // Both sides share the Output folder name, so a client export into the same outputDir
            // as a host export also deletes the host's copied files.
            try
            {
                // チェック
                if (CheckClientFile() == false)
                {
                    return ExportResult.FileNotFound;
                }

                var outputBatFile = System.IO.Path.Combine(outputDir, BAT_FILE_CLIENT_NAME);
                var outputFilesDir = System.IO.Path.Combine(outputDir, OUTPUT);
                if (DeleteFile(outputBatFile) == false)
                {
                    return ExportResult.FailedToDeleteOutputDir;
                }
                if (DeleteDirectory(outputFilesDir) == false)
                {
                    return ExportResult.FailedToDeleteOutputDir;
                }
                return IntarnalExportClient(outputDir);
            }
            catch (Exception)
            {
                return ExportResult.Error;
            }
        }

        /// <summary>
        /// チェックする
        /// </summary>
        /// <returns></returns>
        private bool CheckHostFile()
        {
            // UserのチェックがOnになっているかつ、存在しない
            if (HostUserSettingCheck && HostUserSettingEnable == false)
            {
                return false;
            }

            // UserMasterのチェックがOnになっているかつ、存在しない
            if (HostUserMasterSettingCheck && HostUserMasterSettingEnable == false)
            {
                return false;
            }

            // CommonのチェックがOnになっているかつ、存在しない
            if (HostCommonSettingCheck && HostCommonSettingEnable == false)
            {
                return false;
            }

            // WebDavのチェックがOnになっているかつ、存在しない
            if (HostWebDavSettingCheck && HostWebDavSettingEnable == false)
            {
                return false;
            }

            // Unchecked types are ignored, so with every host box unchecked this returns true and
            // Export runs with an empty type list.
            return true;
        }

        /// <summary>
        /// チェックする
        /// </summary>
        /// <returns></returns>
        private bool CheckClientFile()
        {
            // UserのチェックがOnになっているかつ、存在しない
            if (ClientUserSettingCheck && ClientUserSettingEnable == false)
            {
                return false;
            }

            // CommonのチェックがOnになっているかつ、存在しない
            if (ClientCommonSettingCheck && ClientCommonSettingEnable == false)
            {
                return false;
            }

            // True unless a checked client type has nothing usable on disk.
            return true;
        }

        /// <summary>
        /// フォルダを丸ごと削除
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool DeleteDirectory(string path)
        {
            // A path that does not exist counts as success, and any exception from the recursive
            // delete is turned into false.
            try
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// ファイルを丸ごと削除
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool DeleteFile(string path)
        {
            try
            {
                // ディレクトリがあった場合はエラーとして取り扱う
                if (Directory.Exists(path))
                {
                    return false;
                }

                // ファイルがあった場合は削除
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception)
            {
                return false;
            }

            // A path with nothing at it also returns true.
            return true;
        }

        /// <summary>
        /// Exportするタイプを取得
        /// </summary>
        /// <returns></returns>
        private List<SettingType> GetHostSettingTypes()
        {
            // The order of additions fixes the order of sections in the batch file: HostUser,
            // HostUserMaster, HostCommon, HostWebDav. A type is included only when it is both
            // checked and enabled.
            List<SettingType> types = new List<SettingType>();

            // UserのチェックがOnになっている
            if (HostUserSettingCheck && HostUserSettingEnable)
            {
                types.Add(SettingType.HostUser);
            }

            // UserMasterのチェックがOnになっている
            if (HostUserMasterSettingCheck && HostUserMasterSettingEnable)
            {
                types.Add(SettingType.HostUserMaster);
            }

            // CommonのチェックがOnになっている
            if (HostCommonSettingCheck && HostCommonSettingEnable)
            {
                types.Add(SettingType.HostCommon);
            }

            // WebDavのチェックがOnになっている
            if (HostWebDavSettingCheck && HostWebDavSettingEnable)
            {
                types.Add(SettingType.HostWebDav);
            }

            return types;
        }

        /// <summary>
        /// Exportするタイプを取得
        /// </summary>
        /// <returns></returns>
        private List<SettingType> GetClientSettingTypes()
        {
            // Client sections follow this order: ClientUser, then ClientCommon.
            List<SettingType> types = new List<SettingType>();

            // UserのチェックがOnになっている
            if (ClientUserSettingCheck && ClientUserSettingEnable)
            {
                types.Add(SettingType.ClientUser);
            }

            // CommonのチェックがOnになっている
            if (ClientCommonSettingCheck && ClientCommonSettingEnable)
            {
                types.Add(SettingType.ClientCommon);
            }

            return types;
        }


        /// <summary>
        /// チェックON・Exportファイルをチェック
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool CheckEnabled(SettingType type)
        {
            // Passing true means an empty directory does not count. Example: HostUser is enabled
            // if either Settings or TabletLearnig is a non-empty folder, yet Export later copies
            // each of the two that exists, even an empty one, because it calls Exists(false).
            return _Settings.Exists(setting => setting.SettingType == type && setting.Exists(true));
        }

        /// <summary>
        /// Hostエクスポート
        /// </summary>
        /// <param name="outputDir"></param>
        /// <returns></returns>
        private ExportResult IntarnalExportHost(string outputDir)
        {
            // Any exception from Export, such as a failed copy or XML load, becomes Error; files
            // copied before it are not removed.
            try
            {
                Export(ApplicationType.Host, GetHostSettingTypes(), outputDir);
            }
            catch (Exception)
            {
                return ExportResult.Error;
            }

            return ExportResult.Success;
        }

        /// <summary>
        /// Clientエクスポート
        /// </summary>
        /// <param name="outputDir"></param>
        /// <returns></returns>
        private ExportResult IntarnalExportClient(string outputDir)
        {
            try
            {
                Export(ApplicationType.Client, GetClientSettingTypes(), outputDir);
            }
            catch (Exception)
            {
                return ExportResult.Error;
            }

            return ExportResult.Success;
        }

        /// <summary>
        /// エクスポート
        /// </summary>
        /// <param name="appType"></param>
        /// <param name="types"></param>
        /// <param name="output"></param>
        private void Export(ApplicationType appType, List<SettingType> types, string output)
        {
            // The batch text is built in memory and written only after every copy and edit has
            // succeeded, so an exception leaves no batch file from this run.
            string batData = string.Empty;
            batData += "@echo off" + Environment.NewLine;
            // %~dp0 expands to the batch file's own drive and folder, so the relative Output paths
            // in the copy lines resolve next to the batch file wherever it is started from.
            batData += "@cd %~dp0" + Environment.NewLine;
            batData += Environment.NewLine;

            // 選択した項目に合ったファイル
            foreach (var type in types)
            {
                // FindAll keeps table order, so the entries of one type appear in the order
                // Initialize lists them.
                foreach (var setting in _Settings.FindAll(setting => setting.SettingType == type))
                {
                    // エクスポート対象のファイルが存在しないかチェック
                    if (setting.Exists(false) == false)
                    {
                        // A source that has vanished since the check is left out of both the copy
                        // and the batch lines.
                        continue;
                    }

                    // The copy has to come first, because the update edits the copy at the same
                    // output-relative path.
                    setting.CopyExportFile(output);
                    setting.UpdataExportedFile(output);
                    batData += setting.GetBatString();
                }
            }

            batData += Environment.NewLine;

            // GUIDの生成
            Guid guid = Guid.NewGuid();
            // A new GUID is made on each run, so the marker files named in batch files from
            // different exports differ.
            var guidDir = GetGuidDirPath(appType);
            var guidFile = System.IO.Path.Combine(guidDir, guid.ToString());

            batData += "@REM GUID" + Environment.NewLine;
            // guidDir still holds the literal %APPDATA%, which cmd expands when the batch runs, so
            // the folder is made under the profile of the user running it.
            batData += "If not exist \"" + guidDir + "\" mkdir \"" + guidDir + "\"" + Environment.NewLine;
            batData += "type nul > \"" + guidFile + "\" /I /Y" + Environment.NewLine;

            // バッチファイルの出力
            System.IO.File.WriteAllText(System.IO.Path.Combine(output, GetBatFileName(appType)), batData);
        }

        /// <summary>
        /// GUIDファイルを格納場所を取得
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetGuidDirPath(ApplicationType type)
        {
            // Path.Combine leaves environment variables unexpanded, so the result keeps the form
            // %APPDATA%\relative path\GUID_DIR_NAME for the batch file. Both application types use
            // %APPDATA%; an unlisted type gives an empty string.
            string dir = string.Empty;

            switch (type)
            {
                case ApplicationType.Host:
                    dir = System.IO.Path.Combine("%APPDATA%", HOST_RELATIVE_PATH, GUID_DIR_NAME);
                    break;

                case ApplicationType.Client:
                    dir = System.IO.Path.Combine("%APPDATA%", CLIENT_RELATIVE_PATH, GUID_DIR_NAME);
                    break;
            }

            return dir;
        }

        /// <summary>
        /// 出力するバッチファイル名
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetBatFileName(ApplicationType type)
        {
            // These names have to match the constants that ExportHost and ExportClient delete
            // before exporting.
            switch (type)
            {
                case ApplicationType.Host:
                    return BAT_FILE_HOST_NAME;

                case ApplicationType.Client:
                    return BAT_FILE_CLIENT_NAME;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// ホストのXMLファイルから個体IDを削除する
        /// </summary>
        /// <param name="xmlPath"></param>
        private void ClearHostDeviceGUID(string xmlPath)
        {
            // Receives the path of the exported copy, for example
            // output\Output\Host\User\CommonSetting.xml, so the file under ProgramData is left
            // unchanged; a missing copy is skipped.
            if (System.IO.File.Exists(xmlPath))
            {
                var xmlDocument = new XmlDocument();
                // A null resolver stops XmlDocument from fetching external DTDs or entities while
                // loading.
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(xmlPath);

                // PC管理画面の端末情報をコピー機能使用時、端末一覧の情報が作り直しされる
                var xmlNodeRoot = xmlDocument.SelectSingleNode("/AdminSettingModel");

                // Absolute paths only match direct children of the root element, so RemoveChild on
                // the root applies to any node found.
                var xmlNodeGUIDUUID = xmlDocument.SelectSingleNode("/AdminSettingModel/GuidOfUUID");
                var xmlNodeGUIDRandom = xmlDocument.SelectSingleNode("/AdminSettingModel/GuidOfRandam");
                if (xmlNodeGUIDUUID != null)
                {
                    // The element is emptied and then removed, so the saved copy contains no
                    // GuidOfUUID element at all.
                    xmlNodeGUIDUUID.InnerText = "";

                    if (xmlNodeRoot != null)
                    {
                        xmlNodeRoot.RemoveChild(xmlNodeGUIDUUID);
                    }
                }

                if (xmlNodeGUIDRandom != null)
                {
                    xmlNodeGUIDRandom.InnerText = "";

                    if (xmlNodeRoot != null)
                    {
                        xmlNodeRoot.RemoveChild(xmlNodeGUIDRandom);
                    }
                }

                // The copy is saved in place, so the batch file later copies this edited version
                // onto the target machine.
                xmlDocument.Save(xmlPath);
            }
        }

        /// <summary>
        /// クライアントのXMLファイルから個体IDを削除する
        /// </summary>
        /// <param name="xmlPath"></param>
        private void ClearClientDeviceGUID(string xmlPath)
        {
            // Unlike the host version, this keeps both identifier elements in DeviceSetting.xml
            // and only empties their text.
            if (System.IO.File.Exists(xmlPath))
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(xmlPath);

                var xmlNodeGUIDUUID = xmlDocument.SelectSingleNode("/DeviceSettingData/GUID_OF_UUID");
                var xmlNodeGUIDRandom = xmlDocument.SelectSingleNode("/DeviceSettingData/GUID_OF_RANDOM");
                if (xmlNodeGUIDUUID != null)
                {
                    xmlNodeGUIDUUID.InnerText = "";
                }

                if (xmlNodeGUIDRandom != null)
                {
                    xmlNodeGUIDRandom.InnerText = "";
                }

                // Overwrites the exported copy; the original under ProgramData keeps its
                // identifiers.
                xmlDocument.Save(xmlPath);
            }
        }
    }
}
