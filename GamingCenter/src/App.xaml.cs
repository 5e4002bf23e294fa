using GamingCenter.MultiLanguage;
using System.Threading;
using System.Windows;

namespace GamingCenter
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Held while this instance runs; GamingCenterWindow releases it before closing or restarting.
        /// </summary>
        public static Mutex mutex;
        /// <summary>
        /// True when this process created the named mutex, false when another instance holds it.
        /// </summary>
        public static bool isNotRunning;

        protected override void OnStartup(StartupEventArgs e)
        {
            mutex = new Mutex(true, "GamingCenter", out isNotRunning);
            // Another instance holds the mutex: this start ends before any window is created.
            if (isNotRunning == false)
            {
                Shutdown();
                return;
            }

            // The model name, language and setting dictionaries are read before the window builds
            // its pages.
            AppSetting.GetCurrentModeName();
            LanguageProvider.Init();
            SettingProvider.Init();

            base.OnStartup(e);
        }

        /// <summary>
        /// True only when the current token holds the Administrators role.
        /// </summary>
        public static bool IsAdmin()
        {
            System.Security.Principal.WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
            System.Security.Principal.WindowsPrincipal principal = new System.Security.Principal.WindowsPrincipal(identity);
            return principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
        }
    }
}
