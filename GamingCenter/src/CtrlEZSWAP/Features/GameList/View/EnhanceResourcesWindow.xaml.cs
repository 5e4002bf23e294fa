using System;
using System.Diagnostics;
using System.Windows;
using GamingCenter.CtrlEZSWAP.Features.EnhanceResources;
using GamingCenter.Helper;
using GamingCenter.MultiLanguage;

namespace GamingCenter.CtrlEZSWAP.Features.GameList.View
{
    /// <summary>
    /// Lists the programs with a window when a game starts, and closes the ones the user checks.
    /// The window is hidden, not closed, so it can be shown again.
    /// </summary>
    public partial class EnhanceResourcesWindow : Window
    {
        /// <summary>
        /// Raised with the profile name as sender when the user turns the function off for that
        /// profile.
        /// </summary>
        public event EventHandler NeverUseFunctionEvent;

        private ViewModel viewModel = new ViewModel();
        private string profileName = string.Empty;

        public EnhanceResourcesWindow()
        {
            InitializeComponent();
            DataContext = viewModel;

            IntroText.Text = LanguageProvider.FindString(LanguageProvider.ResourceType.SystemOptimizerIntro);
            SelectAllCheckBox.Content = LanguageProvider.FindString(LanguageProvider.ResourceType.SystemOptimizerSelectAll);
            HintText.Text = LanguageProvider.FindString(LanguageProvider.ResourceType.SystemOptimizerHint);
            OffBtn.Content = LanguageProvider.FindString(LanguageProvider.ResourceType.SystemOptimizerOff);
        }

        /// <summary>
        /// Callers run on worker threads, so the window is shown through the dispatcher that owns
        /// it.
        /// </summary>
        public void ShowWindow(string name)
        {
            Dispatcher.Invoke(() =>
            {
                profileName = name;
                LoadResourceList();
                SelectAllCheckBox.IsChecked = false;
                Show();
                Activate();
            });
        }

        public void HideWindow()
        {
            Dispatcher.Invoke(() => { Hide(); });
        }

        private void LoadResourceList()
        {
            viewModel.ResourceList.Clear();
            int currentId = Process.GetCurrentProcess().Id;
            foreach (Process process in Process.GetProcesses())
            {
                if (process.Id == currentId || process.MainWindowHandle == IntPtr.Zero)
                {
                    continue;
                }
                viewModel.ResourceList.Add(new ResourceInfo(process, process.ProcessName, false, GetProcessIcon(process)));
            }
        }

        /// <summary>
        /// A process whose file cannot be read, such as one of another user, gets no icon.
        /// </summary>
        private static System.Windows.Media.ImageSource GetProcessIcon(Process process)
        {
            try
            {
                return ImageProvider.GetImage(process.MainModule.FileName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void SelectAllCheckBox_Click(object sender, RoutedEventArgs e)
        {
            bool isChecked = SelectAllCheckBox.IsChecked == true;
            foreach (ResourceInfo info in viewModel.ResourceList)
            {
                info.IsClose = isChecked;
            }
        }

        private void ApplyBtn_Click(object sender, RoutedEventArgs e)
        {
            foreach (ResourceInfo info in viewModel.ResourceList)
            {
                if (info.IsClose)
                {
                    try
                    {
                        info.Resource.Kill();
                    }
                    catch (Exception)
                    {
                        // The process has ended already or may not be closed by this user.
                    }
                }
            }
            Hide();
        }

        private void OffBtn_Click(object sender, RoutedEventArgs e)
        {
            if (NeverUseFunctionEvent != null)
            {
                NeverUseFunctionEvent(profileName, EventArgs.Empty);
            }
            Hide();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }
    }
}
