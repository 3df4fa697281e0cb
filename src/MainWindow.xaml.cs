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
                // Handle is zero until the window's native handle exists.
                var helper = new WindowInteropHelper(this);
                return helper.Handle;
            }
        }

        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
