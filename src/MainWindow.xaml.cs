/*
 * Main window that exposes its Win32 handle, which the export view uses to parent the modal folder
 * dialog.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace SettingExport
{
    public partial class MainWindow : Window
    {
        public IntPtr Handle
        {
            get
            {
                return new WindowInteropHelper(this).Handle;
            }
        }

        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
