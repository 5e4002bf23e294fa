/*
 * Launches helper processes at startup and then exits without ever showing a window. It reads the
 * processor id through WMI, and when the id carries a fixed marker and two registry flags read
 * "0", it starts GamingHotkey.exe. It then checks the OS major and minor version and refuses a
 * second instance, either for any user or per user; in the per-user case a registry value named
 * after the user holds that user's earlier process id and a token file records the user name. If
 * the GamingApp_Service service is running, it sends a custom command for debug or normal mode and
 * starts OSD\TestScreenshot.exe. Every path ends in Environment.Exit(0), and any exception is
 * shown in a message box first.
 */
using System;
using System.IO;
using System.ServiceProcess;
using System.Windows;
using System.Diagnostics;
using System.Management;
using Microsoft.Win32;
using System.Windows.Media.Animation;
using System.Threading;
using System.Reflection;
using Microsoft.Win32.SafeHandles;
using Gaming_APP.Class;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Start_GamingAPP
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Helper for values under the project key in HKLM; it is created first in OnStartup
        /// because the processor check and the per-user check both read through it.
        /// </summary>
        private Class_Registry Registry = null;
        /// <summary>
        /// Set only when the single argument matches the month-stamped debug switch; it selects
        /// command 201 instead of 202 and a visible screenshot window.
        /// </summary>
        private bool DebugMode = false;
        /// <summary>
        /// Used for the TestScreenshot launch; the GamingHotkey launch creates its own local
        /// Process instead.
        /// </summary>
        private Process process = new Process();

        /// <summary>
        /// Base directory of the app domain, which ends in a separator, so
        /// "OSD\\TestScreenshot.exe" is appended without adding one.
        /// </summary>
        public string CurrentWorkPath = "";
        private Class_INI class_ini = null;
        /// <summary>
        /// True when any processor reports the marker at characters 11 to 14 of its id; the
        /// GamingHotkey launch requires it.
        /// </summary>
        private bool Is100 = false;

        protected override void OnStartup(StartupEventArgs e)
        {            
            //讀取註冊碼
            Registry = new Class_Registry(this);            
            CurrentWorkPath = AppDomain.CurrentDomain.BaseDirectory;

            try
            {
                ManagementObjectSearcher managementObjectSearcher;
                // Queries every processor; with several processors one match is enough, because
                // Is100 is never reset to false.
                managementObjectSearcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_Processor");
                foreach (ManagementObject current in managementObjectSearcher.Get())
                {
                    if (current["ProcessorId"] != null)
                    {
                        CurrentWorkPath = AppDomain.CurrentDomain.BaseDirectory;
                        // Trimmed and upper-cased so case does not matter; an id shorter than 15
                        // characters makes Substring throw, which reaches the outer catch and
                        // shows the exception before exiting.
                        string data = current["ProcessorId"].ToString().Trim().ToUpper();
                        if (data.Substring(11, 4).Equals("506E"))
                        {
                            Is100 = true;
                        }
                    }

                }
                // Both flags must read exactly "0"; a missing value makes GetKeyValue return "",
                // so the helper is then not started.
                if (Is100 == true && Registry.GetKeyValue("", "GamingAppWorking") == "0" && Registry.GetKeyValue("", "UpdateFW") == "0")
                {
                    // This local shadows the field: the helper is looked up beside the entry
                    // assembly, while the later OSD path still uses the field's base directory.
                    string CurrentWorkPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

                    Process process = new Process();
                    process.StartInfo.FileName = "" + CurrentWorkPath + "\\" + "GamingHotkey.exe";
                    process.StartInfo.Arguments = "--normal";
                    process.StartInfo.CreateNoWindow = false;
                    process.StartInfo.UseShellExecute = false;
                    process.Start();
                }
                string Local = Thread.CurrentThread.CurrentCulture.LCID.ToString();

                // The debug switch carries the current two-digit month, so in March only
                // "--debug03" enables DebugMode, and any second argument leaves it off.
                if (e.Args != null && e.Args.Length == 1 && e.Args[0].Equals("--debug" + DateTime.Now.ToString("MM")))
                    DebugMode = true;

                //實作檢查執行別
                OperatingSystem os = Environment.OSVersion;
                // build receives Version.Major and servicePack receives Version.Minor; version 6.1
                // gives 6 and 1.
                Int32 build = os.Version.Major, servicePack = os.Version.Minor;

                // Takes the drive root of WINDIR, e.g. "C:\Windows" gives "C:\PELRAVEL\".
                string PELRAVEL_Temp_Path = Environment.GetEnvironmentVariable("WINDIR").Substring(0, 3) + @"PELRAVEL\";
                // Created before the version checks so the token file written below has a folder.
                if (!Directory.Exists(PELRAVEL_Temp_Path))
                    Directory.CreateDirectory(PELRAVEL_Temp_Path);

                // For major version 5 and for 6.0 or 6.1, any running GamingAPP process, whoever
                // owns it, ends this launcher.
                if (build == 5 || (build == 6 && (servicePack == 0 || servicePack == 1)))
                {
                    Process[] recordList = System.Diagnostics.Process.GetProcessesByName("GamingAPP");
                    if (recordList.Length > 0)
                        Environment.Exit(0);
                }
                else if (build == 6 && (servicePack == 2 || servicePack == 3))
                {
                    string Token_File_Path = PELRAVEL_Temp_Path + "MUN.txt";                //讀檔路徑

                    string CurrentUser = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                    string[] CurrentUser_SplitList = CurrentUser.Split(new char[] { '\\' });

                    string REG_File = "";
                    string PID = "";

                    Process[] recordList = System.Diagnostics.Process.GetProcessesByName("GamingAPP");

                    if (CurrentUser_SplitList != null && CurrentUser_SplitList.Length == 2)
                    {
                        REG_File = CurrentUser_SplitList[1];

                        if (!string.IsNullOrEmpty(REG_File))
                        {
                            // The registry value named after the user holds the process id
                            // recorded for that user's GamingAPP; it is compared as text with each
                            // running process's Id.
                            PID = Registry.GetKeyValue("", REG_File);

                            if (!string.IsNullOrEmpty(PID))
                            {
                                foreach (Process x in recordList)
                                {
                                    if (x.Id.ToString().Equals(PID))
                                        Environment.Exit(0);//同一使用者已啟動 結束程式
                                }
                            }

                            if (File.Exists(Token_File_Path))
                                File.Delete(Token_File_Path);//檢查檔案是否存在 此為防範使用者強制終止程序 而尚有.txt存放於此路徑 所作的防護

                            // Writes the token file with just the user name, after any stale copy
                            // has been removed.
                            using (StreamWriter sw = new StreamWriter(Token_File_Path))
                            {
                                sw.WriteLine(REG_File);
                            }
                        }
                        else
                            Environment.Exit(0); //結束程式
                    }
                    else
                        Environment.Exit(0);//結束程式
                }
                else//結束程式
                    Environment.Exit(0);

                // Reached only when no version check exited; if the service is not installed,
                // reading Status throws and the outer catch shows the error.
                ServiceController controller = new ServiceController("GamingApp_Service");

                //若服務已啟動
                if (controller != null && controller.Status == ServiceControllerStatus.Running)
                {
                    if (DebugMode)            //若為啟動狀態 則判斷是否為Debug
                    {
                        //是則呼叫Debug
                        controller.ExecuteCommand(201);  //201 ：Debug 模式

                        try
                        {
                            // The debug launch passes "--debuge" and shows a window; a start
                            // failure is ignored so the launcher still reaches its exit.
                            process.StartInfo.FileName = CurrentWorkPath + "OSD\\TestScreenshot.exe";
                            process.StartInfo.Arguments = "--debuge";
                            process.StartInfo.CreateNoWindow = false;
                            process.StartInfo.UseShellExecute = false;
                            process.Start();
                        }
                        catch (Exception)
                        {

                        }

                        
                        
                    }
                    else
                    {
                        controller.ExecuteCommand(202);  //202 ：Normal 模式
                        try
                        {
                            // Normal mode starts the same tool with no arguments and no window.
                            process.StartInfo.FileName = CurrentWorkPath + "OSD\\TestScreenshot.exe";
                            process.StartInfo.CreateNoWindow = true;
                            process.StartInfo.UseShellExecute = false;
                            process.Start();
                        }
                        catch (Exception)
                        {

                        }

                    }
                }                
            }
            catch (Exception ex)
            {
                // Exceptions from WMI, the registry, file or service access all end up here, after
                // which the launcher still exits below.
                MessageBox.Show(ex.ToString());
            }

            Environment.Exit(0);                 //結束程式
        }
    }
}
