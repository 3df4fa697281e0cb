/*
 * Describes one setting to export and does three jobs for it: checks that its source exists,
 * copies it into the output tree and produces the batch lines that copy it back. Source paths use
 * this machine's real special folders, while batch paths use the matching environment variables,
 * so the batch file resolves on whichever machine runs it. An optional action given at
 * construction edits the exported copy; ExportData passes device-identifier removers here.
 * CopyExportFile must run before UpdataExportedFile, because the action edits the file the copy
 * created.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SettingExport.Data
{
    /// <summary>
    /// バッチファイル生成するファイル
    /// </summary>
    public class ExportFile
    {
        // ファイル種別（ファイル or ディレクトリ）
        public FileType FileType { get; set; }

        // 設定タイプ
        public SettingType SettingType { get; set; }

        // ルートディレクトリのフォルダ種別
        public RootDirectoryType RootDirectoryType { get; set; }

        // 設定ファイル名
        public string FileName { get; set; }

        // 設定ファイルの相対パス
        public string SettingRelativePath { get; set; }

        // 出力ファイルの相対パス
        public string ExportRelativePath { get; set; }

        // 出力後に実行する処理
        private Action<string> _updataExportedFileAction;

        /// <summary>
        /// The action defaults to null, and UpdataExportedFile then does nothing.
        /// </summary>
        public ExportFile(string fileName,
        FileType fileType,
        SettingType settingType,
        RootDirectoryType rootDirType,
        string settingRelativePath,
        string exportRelativePath,
        Action<string> updataExportedFileAction = null)
        {
            this.FileName = fileName;
            this.FileType = fileType;
            this.SettingType = settingType;
            this.RootDirectoryType = rootDirType;
            this.SettingRelativePath = settingRelativePath;
            this.ExportRelativePath = exportRelativePath;
            _updataExportedFileAction = updataExportedFileAction;
        }

        /// <summary>
        /// ファイル存在チェック
        /// </summary>
        /// <param name="checkEmpty">中にファイルがあるかチェックするかのフラグ（ディレクトリ用）</param>
        /// <returns></returns>
        public bool Exists(bool checkEmpty)
        {
            // checkEmpty matters only for directories; with true, an empty folder counts as
            // missing.
            var filePath = GetSettingFilePath();

            // ファイル判定
            if (this.FileType == FileType.File)
            {
                // The Directory.Exists guard stops a folder that carries the file's name from
                // passing as the file.
                if (System.IO.File.Exists(filePath) && !System.IO.Directory.Exists(filePath))
                {
                    return true;
                }
            }

            // ディレクトリ判定
            else if (this.FileType == FileType.Directory)
            {
                if (System.IO.Directory.Exists(filePath))
                {
                    if (checkEmpty == false)
                    {
                        return true;
                    }

                    if (System.IO.Directory.EnumerateFileSystemEntries(filePath).Count() != 0)
                    {
                        return true;
                    }
                }
            }

            // Also reached for any FileType other than File and Directory.
            return false;
        }

        /// <summary>
        /// 出力処理を行う
        /// </summary>
        /// <param name="outputPath"></param>
        public void CopyExportFile(string outputPath)
        {
            // ファイル判定
            if (this.FileType == FileType.File)
            {
                if (System.IO.File.Exists(GetSettingFilePath()))
                {
                    // Example: output C:\Out with CommonSetting.xml gives
                    // C:\Out\Output\Host\User\CommonSetting.xml.
                    string outputFilePath = System.IO.Path.Combine(outputPath, GetExportRelativePath());

                    // The parent folder is created first because File.Copy does not create
                    // folders; Create also makes any missing ancestors.
                    var outputFileDir = new System.IO.DirectoryInfo(outputFilePath).Parent;
                    if (outputFileDir.Exists == false)
                    {
                        outputFileDir.Create();
                    }

                    System.IO.File.Copy(GetSettingFilePath(), outputFilePath, true);
                }
            }

            // ディレクトリ判定
            else if (this.FileType == FileType.Directory)
            {
                if (System.IO.Directory.Exists(GetSettingFilePath()))
                {
                    // The destination ends in the directory's own name, so Settings is copied to
                    // Output\Host\User\Settings under the output folder.
                    DirectoryCopy(GetSettingFilePath(), System.IO.Path.Combine(outputPath, GetExportRelativePath()));
                }
            }
        }

        /// <summary>
        /// 出力したファイルの内容を書き換える
        /// </summary>
        /// <param name="outputPath"></param>
        public void UpdataExportedFile(string outputPath)
        {
            if (_updataExportedFileAction != null)
            {
                // The action gets the same path CopyExportFile wrote to, so it edits only the
                // copy.
                _updataExportedFileAction(System.IO.Path.Combine(outputPath, GetExportRelativePath()));
            }
        }

        /// <summary>
        /// バッチファイルに記述する文字列を取得する
        /// </summary>
        /// <returns></returns>
        public string GetBatString()
        {
            string outputData = string.Empty;

            // Each section begins with a remark such as "@REM HostUser - Settings", taken from the
            // enum name and the file name.
            outputData += string.Format("@REM {0} - {1}", this.SettingType, this.FileName) + Environment.NewLine;

            // ファイル判定
            if (this.FileType == FileType.File)
            {
                // dirPath is the target folder in environment-variable form; mkdir creates it and
                // any missing parents before the copy.
                var dirPath = System.IO.Path.Combine(GetEnvironmentPath(RootDirectoryType), SettingRelativePath);

                outputData += "If not exist \"" + dirPath + "\" mkdir \"" + dirPath + "\"" + Environment.NewLine;
                // Example: CommonSetting.xml gives copy "Output\Host\User\CommonSetting.xml"
                // "%PROGRAMDATA%\QualaTo\xSync Classroom\Host\Settings\CommonSetting.xml" /Y.
                outputData += string.Format("copy \"{0}\" \"{1}\" /Y", GetExportRelativePath(), GetSetttingEnvironmentPath());
                outputData += Environment.NewLine;
            }

            // ディレクトリ判定
            else if (this.FileType == FileType.Directory)
            {
                // /E copies subfolders, including empty ones; /I treats the target as a folder; /H
                // includes hidden and system files; /R overwrites read-only files; /Y skips
                // prompts. The trailing backslash inside the quotes also marks the target as a
                // folder.
                outputData += string.Format("xcopy \"{0}\" \"{1}\\\" /E /I /H /R /Y", GetExportRelativePath(), GetSetttingEnvironmentPath());
                outputData += Environment.NewLine;
            }

            outputData += Environment.NewLine;
            return outputData;
        }

        private string GetRootPath(RootDirectoryType dirType)
        {
            switch (dirType)
            {
                case RootDirectoryType.ProgramData:
                    // These are real local paths used while exporting on this machine; an unknown
                    // type gives an empty root and so a path relative to the working folder.
                    return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                case RootDirectoryType.Roaming:
                    return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                case RootDirectoryType.Local:
                    return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 環境変数で表記されたルートパスを取得
        /// </summary>
        /// <returns></returns>
        private string GetEnvironmentPath(RootDirectoryType dirType)
        {
            switch (dirType)
            {
                case RootDirectoryType.ProgramData:
                    // The names are written literally into the batch file, so cmd expands them on
                    // the machine that runs it.
                    return @"%PROGRAMDATA%";

                case RootDirectoryType.Roaming:
                    return @"%APPDATA%";

                case RootDirectoryType.Local:
                    return @"%LOCALAPPDATA%";

                default:
                    return string.Empty;
            }
        }

        private string GetSettingFilePath()
        {
            // This source path is read during export, under this machine's real folder.
            return System.IO.Path.Combine(GetRootPath(this.RootDirectoryType), this.SettingRelativePath, this.FileName);
        }

        private string GetExportRelativePath()
        {
            // This path is relative to the output folder, and the batch file uses it unchanged,
            // relying on %~dp0 to locate it.
            return System.IO.Path.Combine(this.ExportRelativePath, this.FileName);
        }

        /// <summary>
        /// 環境変数で表記されたファイルパスを取得
        /// </summary>
        /// <returns></returns>
        private string GetSetttingEnvironmentPath()
        {
            return System.IO.Path.Combine(GetEnvironmentPath(this.RootDirectoryType), this.SettingRelativePath, this.FileName);
        }

        /// <summary>
        /// ディレクトリのコピー
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="dstPath"></param>
        private static void DirectoryCopy(string srcPath, string dstPath)
        {
            // コピー先のディレクトリがなければ作成する
            System.IO.DirectoryInfo srcDir = new System.IO.DirectoryInfo(srcPath);
            System.IO.DirectoryInfo dstDir = new System.IO.DirectoryInfo(dstPath);

            if (dstDir.Exists == false)
            {
                // Create builds the destination and any missing parents, so a deep export path
                // needs no separate setup.
                dstDir.Create();
            }

            // ファイルのコピー
            foreach (System.IO.FileInfo file in srcDir.GetFiles())
            {
                // Existing files at the destination are overwritten, and files there that are
                // absent from the source are kept.
                file.CopyTo(System.IO.Path.Combine(dstDir.FullName, file.Name), true);
            }

            // ディレクトリのコピー（再帰を使用）
            foreach (System.IO.DirectoryInfo dir in srcDir.GetDirectories())
            {
                // Each call handles one folder level, mirroring the source tree under the
                // destination.
                DirectoryCopy(dir.FullName, System.IO.Path.Combine(dstDir.FullName, dir.Name));
            }
        }

    }
}
