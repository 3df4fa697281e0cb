/*
 * Code-behind for the export panel. It creates the view model, seeds each section's check flag
 * from whether that section's panel is visible, and binds the view model as the data context. The
 * three export buttons and radio-button changes queue their work on the dispatcher. An export asks
 * for a folder, calls the matching view-model method, and maps the returned result to a localized
 * message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SettingExport.Data;
using SettingExport.Utility.FolderSelect;

namespace SettingExport.View
{
    public partial class SettingExportView : Grid
    {
        private SettingExportViewModel _viewModel;

        public SettingExportView()
        {
            InitializeComponent();

            this.Initialize();
        }

        private void Initialize()
        {
            this._viewModel = new SettingExportViewModel();
            this._viewModel.Initialize();
            // The view model's Initialize already ran UpdateStatus with every check true. These
            // values take effect at export time, because each Export method recomputes the data's
            // checks first; a hidden panel's section is therefore left out.
            this._viewModel.HostCommonSettingCheck = (this.pnlHostCommon.Visibility == Visibility.Visible);
            this._viewModel.HostUserSettingCheck = (this.pnlHostUser.Visibility == Visibility.Visible);
            this._viewModel.HostUserMasterSettingCheck = (this.pnlHostUserMaster.Visibility == Visibility.Visible);
            this._viewModel.HostWebDavSettingCheck = (this.pnlHostWebDav.Visibility == Visibility.Visible);
            this._viewModel.ClientCommonSettingCheck = (this.pnlClientCommon.Visibility == Visibility.Visible);
            this._viewModel.ClientUserSettingCheck = (this.pnlClientUser.Visibility == Visibility.Visible);

            DataContext = this._viewModel;
        }

        private enum ExportType
        {
            All,
            Host,
            Client,
        }
        private void DoExport(ExportType type)
        {
            // The dialog opens in the user's Personal (Documents) folder.
            FolderSelectDialog dlg = new FolderSelectDialog();
            dlg.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            // The MainWindow handle makes the dialog modal to it. When ShowDialog returns false,
            // nothing is exported and no message appears.
            if (dlg.ShowDialog((Window.GetWindow(this) as MainWindow).Handle))
            {
                // Starts as Error, so a type that no case handles still reports failure.
                ExportResult result = ExportResult.Error;
                switch (type)
                {
                    case ExportType.All:
                        result = this._viewModel.ExportAll(dlg.SelectedPath);
                        break;
                    case ExportType.Host:
                        result = this._viewModel.ExportHost(dlg.SelectedPath);
                        break;
                    case ExportType.Client:
                        result = this._viewModel.ExportClient(dlg.SelectedPath);
                        break;
                }

                // Each result picks its own localized text, and every message uses the localized
                // window title as its caption.
                switch (result)
                {
                    case ExportResult.Success:
                        MessageBox.Show(App.GetString("str_dialog_export_complete"), App.GetString("str_window_title"), MessageBoxButton.OK, MessageBoxImage.Information);
                        break;
                    case ExportResult.Error:
                        MessageBox.Show(App.GetString("str_dialog_export_failed"), App.GetString("str_window_title"), MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                    case ExportResult.FileNotFound:
                        MessageBox.Show(App.GetString("str_dialog_export_failed_filenotfound"), App.GetString("str_window_title"), MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                    case ExportResult.FailedToDeleteOutputDir:
                        MessageBox.Show(App.GetString("str_dialog_export_failed_outputclear"), App.GetString("str_window_title"), MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                    // Any other result value falls back to the generic failure text.
                    default:
                        MessageBox.Show(App.GetString("str_dialog_export_failed"), App.GetString("str_window_title"), MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                }
            }
        }

        private void RadioButtonCommonChecked(object sender, RoutedEventArgs e)
        {
            // BeginInvoke queues the refresh to run after the current Checked event has finished,
            // instead of running it inside the event.
            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this._viewModel.UpdateStatus();
                }));
        }

        private void btnOutputHost_Click(object sender, RoutedEventArgs e)
        {
            // Queuing the export lets the click handler return before the modal folder dialog
            // opens and the export runs.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                DoExport(ExportType.Host);
            }));
        }

        private void btnOutputClient_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DoExport(ExportType.Client);
                }));
        }

        private void btnOutputAll_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DoExport(ExportType.All);
                }));
        }
    }
}
