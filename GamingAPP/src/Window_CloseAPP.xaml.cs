/*
 * Lists the user's windowed processes and lets the user kill the ones they tick. The constructor
 * finds a configuration folder in the registry, opens an INI file there, and loads the static
 * dApplication set of executable names to leave out of the list. ScanApplication rebuilds one
 * UserControl_Application row per qualifying process and records each process's start time in
 * dAppStartTime. TextBlock_CloseAPP_Click uses those start times to kill only the same processes
 * that were scanned, then rescans. The close button and the window's Closing event both hide the
 * window, so one instance is kept and reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using System.Drawing;
using System.Windows.Interop;
using System.Windows.Threading;

using System.IO;
using Microsoft.Win32;
using System.Diagnostics;
using System.Management;
using SupportModule;


namespace Gaming_APP
{
    /// <summary>
    /// Window_CloseAPP.xaml 的互動邏輯
    /// </summary>
    public partial class Window_CloseAPP : Window
    {
        App App_Content = null;

        /*Hotkey app*/
        static string sConfigurationPath = Convert.ToString(Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service", "CfgDir", ""));
        /// <summary>
        /// Set by the constructor; LoadAppFilterData reads it, so a window must be constructed
        /// before that static method runs.
        /// </summary>
        static InIFileHelper ApplicationInI = null;
        /// <summary>
        /// Keys are lowercased module file names. ScanApplication only checks whether a key is
        /// present; every entry added here gets the value 5.
        /// </summary>
        public static Dictionary<string, int> dApplication = new Dictionary<string, int>();
        /// <summary>
        /// Maps a process ID to its StartTime at scan time, so a reused ID that now belongs to a
        /// newer process is not killed.
        /// </summary>
        private Dictionary<int, DateTime> dAppStartTime = new Dictionary<int, DateTime>();

        public Window_CloseAPP(App App_Content)
        {
            InitializeComponent();

            this.App_Content = App_Content;

            // Attach the event handler.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            // Convert.ToString turns a missing value into "", which triggers the lookup under the
            // 32-bit registry view path.
            if (sConfigurationPath == "")
            {
                sConfigurationPath = Convert.ToString(Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\PELRAVEL\\ActiveX_Service", "CfgDir", ""));
            }
            ApplicationInI = new InIFileHelper(sConfigurationPath + "\\TriggerModeMonitor.ini");
            
            LoadAppFilterData();
        }
        /// <summary>
        /// Refreshes App's resolution and DPI, then scales the base view size by App.dScaling. For
        /// example, 400x300 at 1.5 gives 600x450, and the window is sized to match the ViewBox.
        /// </summary>
        private void DisplayChangeUpdateUISize()
        {
            App.GetResolutionAndDpi(this);

            // Update UI Size
            MainViewBox.Width = App.CloseAPPWindowViewSize.Width * App.dScaling;
            MainViewBox.Height = App.CloseAPPWindowViewSize.Height * App.dScaling;            

            this.Width = MainViewBox.Width;
            this.Height = MainViewBox.Height;
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            DisplayChangeUpdateUISize();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DisplayChangeUpdateUISize();
        }
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // 點背景，方便移動
            this.DragMove();
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {            
            // Hidden CloseAPPWindow
            this.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Copies the header checkbox state onto every row, and re-enables the close action.
        /// </summary>
        private void CheckBox_All_Click(object sender, RoutedEventArgs e)
        {
            TextBlock_CloseAPP.IsEnabled = true;

            for (int i = 0; i < Canvas_Application_Childs.Children.Count; ++i)
            {
                ((UserControl_Application)Canvas_Application_Childs.Children[i]).CheckBox_APP.IsChecked = CheckBox_All.IsChecked;
            }

        }
        private void TextBlock_CloseAPP_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < Canvas_Application_Childs.Children.Count; ++i)
            {
                // Only ticked rows are acted on; unticked rows stay in the list until the rescan
                // at the end.
                if (((UserControl_Application)Canvas_Application_Childs.Children[i]).CheckBox_APP.IsChecked == true)                
                {
                    try
                    {
                        // GetProcessById throws if the process has already exited, and Kill can be
                        // refused. Either failure is logged and the loop moves on to the next row.
                        int iAppID = ((UserControl_Application)Canvas_Application_Childs.Children[i]).iAppID;
                        Process process = Process.GetProcessById(iAppID);
                        DateTime dtStart;
                        // Kills only when the current start time equals the one recorded at scan
                        // time, which proves the ID still refers to the listed process.
                        if (dAppStartTime.TryGetValue(iAppID, out dtStart) && process.StartTime == dtStart)
                            process.Kill();
                    }
                    catch
                    {
                        Console.WriteLine("Process " + ((UserControl_Application)Canvas_Application_Childs.Children[i]).iAppID + " could not be closed.");
                    }
                }
            }
            // Rebuilds the list so killed processes disappear; all rows come back unchecked.
            ScanApplication(false);
        }

        /// <summary>
        /// A process is listed only if all of these hold: it runs outside session 0, has a
        /// non-empty main window title, the title lacks two fixed keywords (one matched without
        /// regard to case), and its module name is not in dApplication.
        /// </summary>
        public void ScanApplication(bool bAllCheck = false)
        {
            Canvas_Application_Childs.Children.Clear();
            dAppStartTime.Clear();
            TextBlock_CloseAPP.IsEnabled = true;

            CheckBox_All.IsChecked = bAllCheck;

            Process[] appProcesses = Process.GetProcesses();
            foreach (Process prs in appProcesses)
            {
                // Reading MainModule or StartTime can throw for processes this one cannot inspect;
                // such a process is skipped and logged.
                try{
                    if (prs.SessionId != 0)
                    {
                        if (prs.MainWindowTitle != "")
                        {
                            if (prs.MainWindowTitle.IndexOf("PELRAVEL") < 0)
                            {
                                if (prs.MainWindowTitle.ToLowerInvariant().IndexOf("steam") < 0)
                                {
                                    if (!dApplication.ContainsKey(prs.MainModule.ModuleName.ToLowerInvariant()))
                                    {
                                        UserControl_Application user = new UserControl_Application();

                                        // Keeps the text after the last "-", skipping two
                                        // characters. For example, "Notes.txt - Editor" becomes
                                        // "Editor".
                                        if (prs.MainWindowTitle.LastIndexOf("-") >= 0)
                                        {
                                            user.TextBlock_APP_Name.Text = prs.MainWindowTitle.Substring(prs.MainWindowTitle.LastIndexOf("-") + 2);
                                        }
                                        else
                                        {
                                            user.TextBlock_APP_Name.Text = prs.MainWindowTitle;
                                        }

                                        // The path comes from WMI. A null path fails File.Exists
                                        // in GetIcon, which then returns the generic icon.
                                        user.Canvas_App_Icon.Background = new ImageBrush(GetIcon(GetMainModuleFilepath(prs.Id)));

                                        user.iAppID = prs.Id;
                                        // Must use the same StartTime source that the kill check
                                        // compares against.
                                        dAppStartTime[prs.Id] = prs.StartTime;
                                        if (bAllCheck)
                                            user.CheckBox_APP.IsChecked = true;
                                        // Ticking a single row re-enables the close action.
                                        user.CheckBox_APP.Click += new RoutedEventHandler(CheckBox_APP_Click);
                                        Canvas_Application_Childs.Children.Add(user);
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                    Console.WriteLine(prs.ProcessName + " is catched.");
                }
            }

            // Stacks rows 51 units apart and sizes the canvas to fit. For example, three rows sit
            // at 0, 51 and 102, and the canvas height is 153.
            for (int i = 0; i < Canvas_Application_Childs.Children.Count; ++i)
            {
                ((UserControl_Application)Canvas_Application_Childs.Children[i]).Margin = new Thickness(0, i * 51, 0, 0);
                ((UserControl_Application)Canvas_Application_Childs.Children[i]).Visibility = Visibility.Visible;
            }

            Canvas_Application_Childs.Height = Canvas_Application_Childs.Children.Count * 51;

        }

        /// <summary>
        /// Each entry is expected as "name=value". The part before the first '=' is lowercased and
        /// added only when the entry contains "=Gaming", ignoring case. For example,
        /// "Game.EXE=Gaming" adds "game.exe". Names already present are skipped, so repeated calls
        /// do not throw.
        /// </summary>
        public static void LoadAppFilterData()
        {
            String[] sShotCutItems = ApplicationInI.ReadSectionKeys("Application");

            foreach (String sItem in sShotCutItems)
            {
                if (sItem.Length > 0)
                {
                    String sKeyword = sItem.Substring(0, sItem.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).ToLowerInvariant();
                    if (!dApplication.ContainsKey(sKeyword))
                    {                     
                        if (sItem.IndexOf("=Gaming", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {                            
                            dApplication.Add(sKeyword, 5);
                        }
                    }
                }
            }
            // One hard-coded executable is always excluded, whatever the INI contains.
            string sApplication = "TAFS-7.1.exe";
            sApplication = sApplication.ToLowerInvariant();
            if (!dApplication.ContainsKey(sApplication))
            {
                dApplication.Add(sApplication, 5);
            }
        }

        private void CheckBox_APP_Click(object sender, RoutedEventArgs e)
        {
            TextBlock_CloseAPP.IsEnabled = true;
        }

        /// <summary>
        /// Converts the file's associated Win32 icon into a WPF ImageSource at its native size. A
        /// missing file falls back to the system's default application icon.
        /// </summary>
        private ImageSource GetIcon(String fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                System.Drawing.Icon ico = System.Drawing.Icon.ExtractAssociatedIcon(fileName);
                return Imaging.CreateBitmapSourceFromHIcon(
                                            ico.Handle,
                                            new Int32Rect(0, 0, ico.Width, ico.Height),
                                            BitmapSizeOptions.FromEmptyOptions()
                                        );
            }
            else
            {
                return Imaging.CreateBitmapSourceFromHIcon(
                            System.Drawing.SystemIcons.Application.Handle,
                                        new Int32Rect(0, 0, System.Drawing.SystemIcons.Application.Width, System.Drawing.SystemIcons.Application.Height),
                                        BitmapSizeOptions.FromEmptyOptions()
                                    );
            }
        }
        private string GetMainModuleFilepath(int processId)
        {
            // Asks WMI for the process's ExecutablePath by ID.
            string wmiQueryString = "SELECT ProcessId, ExecutablePath FROM Win32_Process WHERE ProcessId = " + processId;
            using (var searcher = new ManagementObjectSearcher(wmiQueryString))
            {
                using (var results = searcher.Get())
                {
                    ManagementObject mo = results.Cast<ManagementObject>().FirstOrDefault();
                    if (mo != null)
                    {
                        // ExecutablePath can itself be null, so callers must accept null from both
                        // return paths.
                        return (string)mo["ExecutablePath"];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Cancels the real close and hides instead, so ScanApplication can be called on this same
        /// instance later.
        /// </summary>
        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            this.Visibility = Visibility.Hidden;
        }
    }

}
