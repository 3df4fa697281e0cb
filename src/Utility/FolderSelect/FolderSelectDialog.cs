/*
 * Shows a Windows Forms folder browser owned by a raw window handle. ShowDialog seeds the browser
 * with InitialDirectory and wraps the handle in an IWin32Window. It stores the pick in
 * SelectedPath only when the user confirms.
 */
using System;
using System.Windows.Forms;

namespace SettingExport.Utility.FolderSelect
{
    /// <summary>
    /// Lets the user pick the export folder, owned by the window whose handle is passed.
    /// </summary>
    public class FolderSelectDialog
    {
        public string InitialDirectory { get; set; }

        public string SelectedPath { get; private set; }

        public bool ShowDialog(IntPtr owner)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = this.InitialDirectory;
                if (dialog.ShowDialog(new OwnerWindow(owner)) == DialogResult.OK)
                {
                    this.SelectedPath = dialog.SelectedPath;
                    return true;
                }
            }

            // Cancelling leaves SelectedPath at its earlier value.
            return false;
        }

        private class OwnerWindow : IWin32Window
        {
            public OwnerWindow(IntPtr handle)
            {
                this.Handle = handle;
            }

            public IntPtr Handle { get; private set; }
        }
    }
}
