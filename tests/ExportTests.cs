/*
 * Runs the export view model end to end against real files. Each test writes sources for chosen
 * catalogue entries into this machine's application data folders, starts a view model and exports
 * into a random temp folder. It then checks the copies, the batch file remarks and how device IDs
 * are handled. The catalogue is read by reflection from ExportData's private _Settings list, so
 * the tests follow whatever entries it holds. Dispose removes every source path, the top folders
 * the tests created and the output folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using SettingExport.Data;
using SettingExport.View;
using Xunit;

namespace SettingExport.Tests
{
    /// <summary>
    /// Drives the view model as the view does, against sources made in this machine's settings
    /// folders; the tests share those folders, so they stay in this one class.
    /// </summary>
    public class ExportTests : IDisposable
    {
        private readonly List<ExportFile> _catalogue;
        /// <summary>
        /// Holds top folders that did not exist before a test wrote into them. Only these are
        /// deleted whole, so folders already on the machine keep their other contents.
        /// </summary>
        private readonly List<string> _createdRoots = new List<string>();
        private readonly string _output = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ExportTests()
        {
            // If ExportData has no private instance field by this name, GetField returns null and
            // the constructor throws on the next line.
            var field = typeof(ExportData).GetField("_Settings", BindingFlags.NonPublic | BindingFlags.Instance);
            _catalogue = (List<ExportFile>)field.GetValue(new ExportData());
            Directory.CreateDirectory(_output);
        }

        public void Dispose()
        {
            // An entry is either a file or a folder, so both kinds are checked at its source path.
            foreach (var setting in _catalogue)
            {
                var path = SourcePath(setting);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
            }
            foreach (var root in _createdRoots.Where(Directory.Exists))
            {
                Directory.Delete(root, true);
            }
            // Deleting the output last also removes the blocked folder that one test makes inside
            // it.
            Directory.Delete(_output, true);
        }

        private static string RootPath(ExportFile setting)
        {
            // Any root type other than ProgramData or Roaming falls to the local application data
            // folder.
            var folder = setting.RootDirectoryType == RootDirectoryType.ProgramData ? Environment.SpecialFolder.CommonApplicationData
                : setting.RootDirectoryType == RootDirectoryType.Roaming ? Environment.SpecialFolder.ApplicationData
                : Environment.SpecialFolder.LocalApplicationData;
            return Environment.GetFolderPath(folder);
        }

        private static string SourcePath(ExportFile setting)
        {
            return Path.Combine(RootPath(setting), setting.SettingRelativePath, setting.FileName);
        }

        private static bool IsHost(ExportFile setting)
        {
            // Host entries are told apart only by the SettingType name prefix, such as HostWebDav,
            // so a host type without the Host prefix would count as client here.
            return setting.SettingType.ToString().StartsWith("Host");
        }

        private void CreateSources(Func<ExportFile, bool> which, bool emptyFolders = false)
        {
            foreach (var setting in _catalogue.Where(which))
            {
                var path = SourcePath(setting);
                // Only the first segment of the relative path is recorded. For a relative path
                // A\B, that is folder A under the root.
                var root = Path.Combine(RootPath(setting), setting.SettingRelativePath.Split('\\')[0]);
                // This check runs before anything is created, so a folder that already existed is
                // never recorded and never deleted.
                if (!Directory.Exists(root) && !_createdRoots.Contains(root))
                {
                    _createdRoots.Add(root);
                }

                if (setting.FileType == FileType.Directory)
                {
                    Directory.CreateDirectory(path);
                    // With emptyFolders a directory entry exists but holds nothing, and the
                    // disable test relies on that.
                    if (!emptyFolders)
                    {
                        File.WriteAllText(Path.Combine(path, "a.txt"), "a");
                    }
                    continue;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // The two device ID files get both ID elements, and CommonSetting also gets a
                // Name, so the tests can see which parts the export removes or empties. Other
                // files get a single empty element.
                File.WriteAllText(path, setting.FileName == "CommonSetting.xml"
                    ? "<AdminSettingModel><GuidOfUUID>u</GuidOfUUID><GuidOfRandam>r</GuidOfRandam><Name>n</Name></AdminSettingModel>"
                    : setting.FileName == "DeviceSetting.xml"
                    ? "<DeviceSettingData><GUID_OF_UUID>u</GUID_OF_UUID><GUID_OF_RANDOM>r</GUID_OF_RANDOM></DeviceSettingData>"
                    : "<Setting />");
            }
        }

        private SettingExportViewModel StartViewModel()
        {
            var viewModel = new SettingExportViewModel();
            // The tests write their sources before this call, and the enable flags they assert are
            // read after Initialize returns.
            viewModel.Initialize();
            return viewModel;
        }

        private string ExportedPath(string output, ExportFile setting)
        {
            return Path.Combine(output, setting.ExportRelativePath, setting.FileName);
        }

        private List<string> RemarkLines(string batFile)
        {
            return File.ReadAllLines(batFile).Where(line => line.StartsWith("@REM ")).ToList();
        }

        private List<string> ExpectedRemarks(IEnumerable<ExportFile> settings)
        {
            // Keeps catalogue order and adds a final GUID remark. For example, an entry of type
            // HostWebDav gives "@REM HostWebDav - " followed by its file name.
            return settings.Select(s => "@REM " + s.SettingType + " - " + s.FileName).Concat(new[] { "@REM GUID" }).ToList();
        }

        private static XmlDocument LoadXml(string path)
        {
            var document = new XmlDocument();
            document.Load(path);
            return document;
        }

        [Fact]
        public void ExportHostCopiesHostEntriesWritesBatchFileAndClearsDeviceIds()
        {
            CreateSources(s => true);

            Assert.Equal(ExportResult.Success, StartViewModel().ExportHost(_output));

            var hosts = _catalogue.Where(IsHost).ToList();
            foreach (var setting in hosts)
            {
                var exported = ExportedPath(_output, setting);
                // Folder entries are checked through the a.txt written inside them.
                Assert.True(setting.FileType == FileType.File ? File.Exists(exported) : File.Exists(Path.Combine(exported, "a.txt")), exported);
            }
            Assert.Equal(ExpectedRemarks(hosts), RemarkLines(Path.Combine(_output, "FileCopy_Host.bat")));

            var common = hosts.Single(s => s.FileName == "CommonSetting.xml");
            var copy = LoadXml(ExportedPath(_output, common));
            // The host copy loses both ID elements but keeps Name, while the source still holds
            // its ID, so only the copy is edited.
            Assert.Null(copy.SelectSingleNode("/AdminSettingModel/GuidOfUUID"));
            Assert.Null(copy.SelectSingleNode("/AdminSettingModel/GuidOfRandam"));
            Assert.Equal("n", copy.SelectSingleNode("/AdminSettingModel/Name").InnerText);
            Assert.Equal("u", LoadXml(SourcePath(common)).SelectSingleNode("/AdminSettingModel/GuidOfUUID").InnerText);
        }

        [Fact]
        public void ExportClientCopiesClientEntriesAndEmptiesDeviceIds()
        {
            CreateSources(s => true);

            Assert.Equal(ExportResult.Success, StartViewModel().ExportClient(_output));

            var clients = _catalogue.Where(s => !IsHost(s)).ToList();
            foreach (var setting in clients)
            {
                Assert.StartsWith(@"Output\Client", setting.ExportRelativePath);
                Assert.True(File.Exists(ExportedPath(_output, setting)), setting.FileName);
            }
            Assert.Equal(ExpectedRemarks(clients), RemarkLines(Path.Combine(_output, "FileCopy_Client.bat")));

            var device = LoadXml(ExportedPath(_output, clients.Single(s => s.FileName == "DeviceSetting.xml")));
            // Client device IDs stay as elements with empty text, unlike the host file, where the
            // elements are removed.
            Assert.Equal("", device.SelectSingleNode("/DeviceSettingData/GUID_OF_UUID").InnerText);
            Assert.Equal("", device.SelectSingleNode("/DeviceSettingData/GUID_OF_RANDOM").InnerText);
        }

        [Fact]
        public void ExportAllWritesHostAndClientIntoTheirOwnFolders()
        {
            CreateSources(s => true);

            Assert.Equal(ExportResult.Success, StartViewModel().ExportAll(_output));

            // ExportAll puts each side in its own Host or Client subfolder, each with its own
            // batch file.
            Assert.True(File.Exists(Path.Combine(_output, "Host", "FileCopy_Host.bat")));
            Assert.True(File.Exists(Path.Combine(_output, "Client", "FileCopy_Client.bat")));
            Assert.True(File.Exists(ExportedPath(Path.Combine(_output, "Host"), _catalogue.First(s => s.FileName == "CommonSetting.xml"))));
            Assert.True(File.Exists(ExportedPath(Path.Combine(_output, "Client"), _catalogue.First(s => s.FileName == "DeviceSetting.xml"))));
        }

        [Fact]
        public void ClearedGroupIsLeftOutOfCopyAndBatchFile()
        {
            CreateSources(s => true);
            var viewModel = StartViewModel();
            // Clearing the check leaves the single WebDav entry out of both the copies and the
            // remark lines.
            viewModel.HostWebDavSettingCheck = false;

            Assert.Equal(ExportResult.Success, viewModel.ExportHost(_output));

            var webDav = _catalogue.Single(s => s.SettingType == SettingType.HostWebDav);
            Assert.False(File.Exists(ExportedPath(_output, webDav)));
            Assert.Equal(ExpectedRemarks(_catalogue.Where(s => IsHost(s) && s != webDav)), RemarkLines(Path.Combine(_output, "FileCopy_Host.bat")));
        }

        [Fact]
        public void GroupWithoutSourceIsDisabledAndHostExportNeedsOneHostSource()
        {
            // The HostUser folders exist but are empty, and no other host source is written. Both
            // host groups checked below are therefore disabled, and host and all exports are
            // blocked, while client export stays available.
            CreateSources(s => s.SettingType == SettingType.HostUser && s.FileType == FileType.Directory, emptyFolders: true);
            CreateSources(s => !IsHost(s));

            var viewModel = StartViewModel();

            Assert.False(viewModel.HostUserSettingEnable);
            Assert.False(viewModel.HostCommonSettingEnable);
            Assert.True(viewModel.ClientCommonSettingEnable);
            Assert.False(viewModel.CanExportHost);
            Assert.True(viewModel.CanExportClient);
            Assert.False(viewModel.CanExportAll);
        }

        [Fact]
        public void MissingSourceOrBlockedBatchFileStopsTheExport()
        {
            CreateSources(s => true);
            var viewModel = StartViewModel();
            Assert.Equal(ExportResult.Success, viewModel.ExportHost(_output));

            // The same view model is reused after this source is gone, and it reports
            // FileNotFound. The batch file from the earlier run is still in the output afterwards.
            File.Delete(SourcePath(_catalogue.Single(s => s.FileName == "CommonSetting.xml")));
            Assert.Equal(ExportResult.FileNotFound, viewModel.ExportHost(_output));
            Assert.True(File.Exists(Path.Combine(_output, "FileCopy_Host.bat")));

            var blocked = Path.Combine(_output, "blocked");
            // A folder takes the batch file's name inside a fresh output folder, and the export
            // reports FailedToDeleteOutputDir.
            Directory.CreateDirectory(Path.Combine(blocked, "FileCopy_Host.bat"));
            // Sources are written again because CommonSetting.xml was deleted above, so a missing
            // source is not what makes this export fail.
            CreateSources(s => true);
            Assert.Equal(ExportResult.FailedToDeleteOutputDir, StartViewModel().ExportHost(blocked));
        }
    }
}
