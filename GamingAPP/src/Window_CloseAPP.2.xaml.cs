/*
 * Runs a hideable window that lists processes owning a visible main window in a user session and
 * lets the user kill the checked ones. A static filter dictionary, filled from the Application
 * section of an INI file whose folder comes from the registry, removes listed executables from the
 * scan, and entries are only ever added to it. ScanApplication rebuilds the rows from scratch,
 * with each row keeping its process id, and the close action kills the checked ids and then
 * rescans. The window size follows display changes through the application's scaling factor, and
 * closing only hides the window so the same instance can be shown again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using System.Drawing;
using System.Windows.Interop;
using System.Windows.Media.Animation;

namespace Gaming_APP
{
    /// <summary>
    /// Window_CloseAPP.xaml
    /// </summary>
    public partial class Window_CloseAPP : Window
    {
        /// <summary>
        /// Registry.GetValue returns null for a missing key and Convert.ToString turns that into
        /// "", which the constructor treats as the cue to try the Wow6432Node path.
        /// </summary>
        private static string sConfigurationPath = Convert.ToString(Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE" + "\\SOFTWARE\\PELRAVEL\\ActiveX_Service", "CfgDir", ""));
        private App App_Content = null;
        /// <summary>
        /// Static and replaced by every constructor call; LoadAppFilterData reads through it, so it
        /// has to be assigned before that method runs.
        /// </summary>
        private static InIFileHelper ApplicationInI = null;
        /********** Application Filter Dictionary ***********/
        /// <summary>
        /// The Key is the lower-case module name of a filtered application
        /// The Value is the application mode
        /// </summary>
        public static Dictionary<string, int> dApplication = new Dictionary<string, int>();

        /// <summary>
        /// Subscribes to the static display-change event and fills the shared filter; because
        /// LoadAppFilterData skips keys it already holds, constructing a second window adds only
        /// new entries.
        /// </summary>
        public Window_CloseAPP(App App_Content)
        {
            InitializeComponent();

            this.App_Content = App_Content;
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            if (sConfigurationPath == "")
            {
                sConfigurationPath = Convert.ToString(Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE" + "\\SOFTWARE\\Wow6432Node\\PELRAVEL\\ActiveX_Service", "CfgDir", ""));
            }
            ApplicationInI = new InIFileHelper(sConfigurationPath + @"\TriggerModeMonitor.ini");
            LoadAppFilterData();
        }
        private void DisplayChangeUpdateUISize()
        {
            // Runs before App.dScaling is read below, so any scaling it updates is the one
            // applied.
            App.GetResolutionAndDpi(this);

            /********** Reset Resolution ***********/
            MainViewBox.Width = App.CloseAPPWindowViewSize.Width * App.dScaling;
            // Both sides scale by the same factor; for example, a base height of 400 at a scaling
            // of 1.5 gives 600.
            MainViewBox.Height = App.CloseAPPWindowViewSize.Height * App.dScaling;

            // The window takes the view box size, so its outer bounds follow the scaled content.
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
            // Pressing on the top thumb drags the window; DragMove works only while the left mouse
            // button is down.
            this.DragMove();
        }
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Hides instead of closing so the instance stays usable; Window_Closing_1 does the
            // same for other close requests.
            this.Visibility = Visibility.Hidden;
        }
        private void CheckBox_All_Click(object sender, RoutedEventArgs e)
        {
            TextBlock_CloseAPP.IsEnabled = true;
            // Copies the header box state onto every row; setting IsChecked from code does not
            // raise a row's Click, so the close action is enabled here directly.
            for (int i = 0; i < Canvas_Application_Childs.Children.Count; i++)
                ((UserControl_Application)Canvas_Application_Childs.Children[i]).CheckBox_APP.IsChecked = CheckBox_All.IsChecked;
        }
        private void TextBlock_CloseAPP_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < Canvas_Application_Childs.Children.Count; i++)
            {
                Process target;
                // Only rows ticked exactly true are killed; a null (indeterminate) state counts as
                // unchecked.
                if (((UserControl_Application)Canvas_Application_Childs.Children[i]).CheckBox_APP.IsChecked == true)
                {
                    // Get Process By App_ID.
                    try
                    {
                        // GetProcessById throws if the process has already exited, and Kill can
                        // fail, for example when access is denied; either error is written to the
                        // console and the loop moves on to the next row.
                        target = Process.GetProcessById(((UserControl_Application)Canvas_Application_Childs.Children[i]).iAppID);
                        target.Kill();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            }
            // The list is then rebuilt with every box cleared, which drops the rows of processes
            // that were killed.
            ScanApplication(false);
        }
        /// <summary>
        /// Rebuilds the rows from the current process list, with bAllCheck setting the header box
        /// and every new row. Rows are then stacked 51 units apart and the canvas height is set to
        /// the row count times 51, so three rows sit at offsets 0, 51 and 102 in a height of 153.
        /// </summary>
        public void ScanApplication(bool bAllCheck = false)
        {
            // Clear
            Canvas_Application_Childs.Children.Clear();
            TextBlock_CloseAPP.IsEnabled = true;
            CheckBox_All.IsChecked = bAllCheck;

            Process[] process = Process.GetProcesses();

            foreach (Process item in process)
            {
                try
                {
                    // Skips session 0 and any process without a main window title.
                    if (item.SessionId != 0)
                    {
                        //the loop will skip the process with non-visual 
                        if (item.MainWindowTitle != "")
                        {
                            // Titles that contain the first fixed word (matched case-sensitively)
                            // or the second fixed word (matched case-insensitively through
                            // lower-casing) are not listed.
                            if (item.MainWindowTitle.IndexOf("PELRAVEL") >= 0)
                            {
                                continue;
                            }
                            else
                            {
                                if (item.MainWindowTitle.ToLowerInvariant().IndexOf("steam") >= 0)
                                {
                                    continue;
                                }
                                else
                                {
                                    // Executables in the filter are left out; reading MainModule
                                    // can throw for processes this app cannot open, and the catch
                                    // below turns that into a skipped process.
                                    if (dApplication.ContainsKey(item.MainModule.ModuleName.ToLowerInvariant()) == false)
                                    {
                                        UserControl_Application uc_item = new UserControl_Application();
                                        // The label is the text after the last '-', skipping that
                                        // hyphen and one following character: "notes.txt - Editor"
                                        // gives "Editor". A title ending in '-' makes Substring
                                        // throw, and the catch drops that process.
                                        if (item.MainWindowTitle.LastIndexOf("-") >= 0)
                                            uc_item.TextBlock_APP_Name.Text = item.MainWindowTitle.Substring(item.MainWindowTitle.LastIndexOf("-") + 2);
                                        else
                                            uc_item.TextBlock_APP_Name.Text = item.MainWindowTitle;
                                        // The icon path comes from a WMI lookup; when that returns
                                        // null or names a missing file, GetIcon falls back to the
                                        // system application icon.
                                        uc_item.Canvas_App_Icon.Background = new ImageBrush(GetIcon(GetMainModuleFilepath(item.Id)));
                                        // This id is what TextBlock_CloseAPP_Click later passes to
                                        // GetProcessById.
                                        uc_item.iAppID = item.Id;
                                        if (bAllCheck)
                                            uc_item.CheckBox_APP.IsChecked = true;
                                        uc_item.CheckBox_APP.Click += new RoutedEventHandler(CheckBox_APP_Click);
                                        Canvas_Application_Childs.Children.Add(uc_item);
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // Any failure for one process, such as denied module access or the process
                    // exiting mid-scan, skips only that process.
                    Console.WriteLine(item.ProcessName + " is catched.");
                }
            }
            /*************** Sort ***********/
            for (int i = 0; i < Canvas_Application_Childs.Children.Count; i++)
            {
                ((UserControl_Application)Canvas_Application_Childs.Children[i]).Margin = new Thickness(0, i * 51, 0, 0);
                ((UserControl_Application)Canvas_Application_Childs.Children[i]).Visibility = System.Windows.Visibility.Visible;
            }
            // SetScroll
            Canvas_Application_Childs.Height = Canvas_Application_Childs.Children.Count * 51;
        }
        /// <summary>
        /// Load App_Filter Data
        /// </summary>
        public static void LoadAppFilterData()
        {
            // Each entry is read as "name=value": the text before the first '=' becomes the
            // lower-cased key, and only entries containing "=Gaming" in any case are added, with
            // mode 5. For example, "Game.EXE=gaming" adds "game.exe", while "Tool.exe=Other" adds
            // nothing.
            string[] sAppItem = ApplicationInI.ReadSectionKeys("Application");
            foreach (string sItem in sAppItem)
            {
                if (sItem.Length > 0)
                {
                    string key = sItem.Substring(0, sItem.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).ToLowerInvariant();
                    // Known keys are skipped, so repeated loads, one for each constructed window,
                    // do not throw on Add.
                    if (dApplication.ContainsKey(key) == false)
                    {
                        if (sItem.IndexOf("=Gaming", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            dApplication.Add(key, 5);
                        }
                    }
                }
            }

            /********** Append Self ***********/
            String sAppName = "TAFS-7.1.exe";
            // The fixed executable name is lower-cased like the INI keys, so a process with that
            // module name is never listed.
            sAppName = sAppName.ToLowerInvariant();
            if (dApplication.ContainsKey(sAppName) == false)
            {
                dApplication.Add(sAppName, 5);
            }
        }
        /// <summary>
        /// Select CheckBox, Change CloseAPP is enable
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_APP_Click(object sender, RoutedEventArgs e)
        {
            // Any row click re-enables the close action, whatever the row's new state.
            TextBlock_CloseAPP.IsEnabled = true;
        }
        /// <summary>
        /// // 取得Icon
        /// </summary>
        /// <param name="fileName">  取得Icon的檔名</param>
        /// <returns></returns>
        private System.Windows.Media.ImageSource GetIcon(string fileName)
        {
            // File.Exists is false for a null or missing path, so the system application icon is
            // used instead.
            if (File.Exists(fileName))
            {
                Icon myIcon = System.Drawing.Icon.ExtractAssociatedIcon(fileName);
                // The bitmap covers the icon's full width and height, taken from its handle.
                return Imaging.CreateBitmapSourceFromHIcon(
                    myIcon.Handle,
                    new System.Windows.Int32Rect(0, 0, myIcon.Width, myIcon.Height),
                    BitmapSizeOptions.FromEmptyOptions());
            }
            else
            {
                return Imaging.CreateBitmapSourceFromHIcon(
                    SystemIcons.Application.Handle,
                    new System.Windows.Int32Rect(0, 0, SystemIcons.Application.Width, SystemIcons.Application.Height),
                    BitmapSizeOptions.FromEmptyOptions());
            }
        }
        private string GetMainModuleFilepath(int processId)
        {
            // Looks the process up through WMI by id and returns the first match's ExecutablePath,
            // or null when no row matches.
            string wmiQueryString = "SELECT ProcessId, ExecutablePath FROM Win32_Process WHERE ProcessId = " + processId;
            using (var searcher = new ManagementObjectSearcher(wmiQueryString))
            {
                using (var results = searcher.Get())
                {
                    ManagementObject mo = results.Cast<ManagementObject>().FirstOrDefault();
                    if (mo != null)
                    {
                        return (string)mo["ExecutablePath"];
                    }
                }
            }
            return null;
        }

        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling keeps the window alive so it can be shown again, since a closed WPF
            // window cannot be reopened.
            e.Cancel = true;
            this.Visibility = Visibility.Hidden;
        }
    }
}
