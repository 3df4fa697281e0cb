/*
 * View model for the export panel. For each of six setting groups it holds a user check flag and
 * an availability flag, plus three export-button flags, all raising change notifications through
 * SetProperty. Initialize creates the ExportData and pulls availability from it, and UpdateStatus
 * re-reads it whenever the view asks. During each refresh and before every export, each group's
 * check is ANDed with its availability and the result is sent to ExportData. The export result is
 * returned to the view unchanged.
 */
using SettingExport.Data;

namespace SettingExport.View
{
    public class SettingExportViewModel : ViewModelBase
    {
        SettingExport.Data.ExportData _data;

        /// <summary>
        /// Check flags default to true, so every available group stays selected until the user
        /// clears it.
        /// </summary>
        private bool _HostUserSettingCheck = true;
        public bool HostUserSettingCheck { get { return _HostUserSettingCheck; } set { SetProperty(ref _HostUserSettingCheck, value); } }
        private bool _HostUserMasterSettingCheck = true;
        public bool HostUserMasterSettingCheck { get { return _HostUserMasterSettingCheck; } set { SetProperty(ref _HostUserMasterSettingCheck, value); } }
        private bool _HostCommonSettingCheck = true;
        public bool HostCommonSettingCheck { get { return _HostCommonSettingCheck; } set { SetProperty(ref _HostCommonSettingCheck, value); } }
        private bool _HostWebDavSettingCheck = true;
        public bool HostWebDavSettingCheck { get { return _HostWebDavSettingCheck; } set { SetProperty(ref _HostWebDavSettingCheck, value); } }
        private bool _ClientUserSettingCheck = true;
        public bool ClientUserSettingCheck { get { return _ClientUserSettingCheck; } set { SetProperty(ref _ClientUserSettingCheck, value); } }
        private bool _ClientCommonSettingCheck = true;
        public bool ClientCommonSettingCheck { get { return _ClientCommonSettingCheck; } set { SetProperty(ref _ClientCommonSettingCheck, value); } }

        /// <summary>
        /// Enable flags default to false and are filled only from ExportData by UpdateStatus.
        /// </summary>
        private bool _HostUserSettingEnable;
        public bool HostUserSettingEnable { get { return _HostUserSettingEnable; } set { SetProperty(ref _HostUserSettingEnable, value); } }
        private bool _HostUserMasterSettingEnable;
        public bool HostUserMasterSettingEnable { get { return _HostUserMasterSettingEnable; } set { SetProperty(ref _HostUserMasterSettingEnable, value); } }
        private bool _HostCommonSettingEnable;
        public bool HostCommonSettingEnable { get { return _HostCommonSettingEnable; } set { SetProperty(ref _HostCommonSettingEnable, value); } }
        private bool _HostWebDavSettingEnable;
        public bool HostWebDavSettingEnable { get { return _HostWebDavSettingEnable; } set { SetProperty(ref _HostWebDavSettingEnable, value); } }
        private bool _ClientUserSettingEnable;
        public bool ClientUserSettingEnable { get { return _ClientUserSettingEnable; } set { SetProperty(ref _ClientUserSettingEnable, value); } }
        private bool _ClientCommonSettingEnable;
        public bool ClientCommonSettingEnable { get { return _ClientCommonSettingEnable; } set { SetProperty(ref _ClientCommonSettingEnable, value); } }

        /// <summary>
        /// Export-button flags start true and are overwritten from ExportData by the first
        /// UpdateStatus, which Initialize triggers.
        /// </summary>
        private bool _CanExportAll = true;
        public bool CanExportAll { get { return _CanExportAll; } set { SetProperty(ref _CanExportAll, value); } }
        private bool _CanExportHost = true;
        public bool CanExportHost { get { return _CanExportHost; } set { SetProperty(ref _CanExportHost, value); } }
        private bool _CanExportClient = true;
        public bool CanExportClient { get { return _CanExportClient; } set { SetProperty(ref _CanExportClient, value); } }

        public void Initialize()
        {
            this._data = new ExportData();
            // UpdateStatus dereferences _data, so Initialize must run before it and before any
            // Export call.
            UpdateStatus();
        }

        public void UpdateStatus()
        {
            HostUserSettingEnable = this._data.HostUserSettingEnable;
            HostUserMasterSettingEnable = this._data.HostUserMasterSettingEnable;
            HostCommonSettingEnable = this._data.HostCommonSettingEnable;
            HostWebDavSettingEnable = this._data.HostWebDavSettingEnable;
            ClientUserSettingEnable = this._data.ClientUserSettingEnable;
            ClientCommonSettingEnable = this._data.ClientCommonSettingEnable;

            // Runs after the Enable properties are refreshed, because it reads them. The CanExport
            // flags are read from ExportData only after it has received the new checks.
            UpdateExportCheck();

            CanExportAll = this._data.CanExportAll;
            CanExportHost = this._data.CanExportHost;
            CanExportClient = this._data.CanExportClient;
        }

        private void UpdateExportCheck()
        {
            // Example: a group that is checked but reported unavailable by ExportData is sent as
            // false, so a leftover tick never exports a disabled group.
            this._data.HostUserSettingCheck = HostUserSettingEnable && HostUserSettingCheck;
            this._data.HostUserMasterSettingCheck = HostUserMasterSettingEnable && HostUserMasterSettingCheck;
            this._data.HostCommonSettingCheck = HostCommonSettingEnable && HostCommonSettingCheck;
            this._data.HostWebDavSettingCheck = HostWebDavSettingEnable && HostWebDavSettingCheck;
            this._data.ClientUserSettingCheck = ClientUserSettingEnable && ClientUserSettingCheck;
            this._data.ClientCommonSettingCheck = ClientCommonSettingEnable && ClientCommonSettingCheck;
        }

        public ExportResult ExportAll(string outputDir)
        {
            // Recomputes the selection at export time, because the check setters only call
            // SetProperty and never push their new value to ExportData.
            UpdateExportCheck();

            return this._data.ExportAll(outputDir);
        }

        public ExportResult ExportHost(string outputDir)
        {
            UpdateExportCheck();

            return this._data.ExportHost(outputDir);
        }

        public ExportResult ExportClient(string outputDir)
        {
            UpdateExportCheck();

            return this._data.ExportClient(outputDir);
        }
    }
}
