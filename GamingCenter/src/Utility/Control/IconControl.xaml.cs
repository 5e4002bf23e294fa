/*
 * Shows one file as a WPF icon control. Clicking the icon launches the file on a background task,
 * and the close button raises OnClose with this control so its owner can remove it.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.IO;

namespace GamingCenter.Utility.Control
{
    /// <summary>
    /// IconControl.xaml 的互動邏輯
    /// </summary>
    public partial class IconControl : UserControl
    {
        IconControlViewModel IconInfo;

        public delegate void dlg_OnClose(IconControl target);
        public event dlg_OnClose OnClose;

        public string FilePath
        {
            get { return IconInfo != null ? IconInfo.FilePath : string.Empty; }
        }

        public IconControl(string filepath) : base()
        {
            InitializeComponent();

            IconInfo = new IconControlViewModel(filepath);
            DataContext = IconInfo;
        }

        private void BtnIcon_Click_1(object sender, RoutedEventArgs e)
        {
            // Launch runs on a thread-pool task instead of the UI thread.
            Task.Factory.StartNew(() => { this.Launch(IconInfo.FilePath); });
        }

        private void BtnClose_Click_1(object sender, RoutedEventArgs e)
        {
            NotifyCloseEvent();
            // Marks the click handled so it does not bubble to parent elements.
            e.Handled = true;
        }

        private void Launch(string filePath)
        {
            if (String.IsNullOrEmpty(filePath) || !System.IO.File.Exists(filePath))
                return;
            // Sets the process-wide working directory to the file's folder before launching, which
            // affects every thread.
            System.IO.Directory.SetCurrentDirectory(Path.GetDirectoryName(filePath));
            ProcessHelper.Launch(filePath);
        }

        private void NotifyCloseEvent()
        {
            if (OnClose != null)
                OnClose(this);
        }
    }
}
