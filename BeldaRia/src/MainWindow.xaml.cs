/*
 * Runs a registration reminder window that identifies the machine by the serial read from WMI,
 * reports it to a registration server on a timer, and keeps its state in an HKLM key whose path
 * depends on process bitness. The constructor reads the serial and the hidden flag, then starts
 * the first of two five-minute DispatcherTimers that hand off to each other: one posts the Base64
 * serial, the other sends a GET with the stored boot date, and each restarts the other. A positive
 * POST reply sets the Register value and clears isCommunicateWithServer, which stops both
 * requests; once the hidden flag is also set, the next tick deletes the scheduled task and shuts
 * the application down. The Now and Later buttons open the registration page in the browser with
 * the serial and a date, and may set the hidden flag and exit. On load the window picks a
 * left-to-right or right-to-left control set by culture and writes a one-time log of the serial,
 * boot date and disk SMART data, held in HDD and Smart.
 */
using System;
using System.Linq;
using System.Windows;
using System.Diagnostics;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using System.Text;
using System.Globalization;
using System.Threading;
using System.Net;
using System.Reflection;
using System.Management;
using System.Collections.Generic;
using System.Security.Principal;
using System.IO;
using System.ComponentModel;
using System.Windows.Markup;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using WinForms = System.Windows.Forms;
using System.Timers;

namespace BeldaRia
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        [DllImport("User32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern bool IsWindowVisible(IntPtr hWnd);

        public delegate bool CallBack(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool EnumThreadWindows(int dwThreadId, CallBack lpfn, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hWnd, int msg, int hParam, int lParam);

        public const int WM_CLOSE = 0x0010;

        [DllImport("user32.Dll")]
        public static extern IntPtr GetWindow(IntPtr hWnd, int wCmd);
        public const int GW_OWNER = 4;

        string languageName = "";
        string barCode = "";
        /// <summary>
        /// HKLM path assigned by readHiddenReg, createReg, SetRegistryForSCMFB and setHiddenReg;
        /// readReg, setReg and checkReg read it without assigning it, so they use whatever path the
        /// last of those calls left, which the constructor's readHiddenReg call sets before any
        /// timer runs.
        /// </summary>
        string subkey = "";
        public bool haveSendBarcodetoServer;
        /// <summary>
        /// The two timers alternate: each tick stops its own timer and starts the other, so at most
        /// one of them runs at a time and a request goes out every five minutes, POST then GET.
        /// </summary>
        public DispatcherTimer timer = new DispatcherTimer();
        public DispatcherTimer timer_send_barcode = new DispatcherTimer();
        string default_log_path = "";
        string txtPath = "";
        bool IsOSWindows7 = false;
        /// <summary>
        /// Starts true and is set false once the server answers a POST positively; after that
        /// neither the POST nor the GET is sent, though the timers keep alternating.
        /// </summary>
        bool isCommunicateWithServer = true;
        string getRegisterBoardProduct = "ms-11";
        /// <summary>
        /// Each tick or GET assigns a new WebClient here, and the completion handlers dispose the
        /// client through these fields.
        /// </summary>
        WebClient client_Post = null;
        WebClient client_Get = null;

        /// <summary>
        /// Reports whether the machine has any internet connection; queryConnected discards the
        /// flags written to connectionDescription.
        /// </summary>
        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int connectionDescription, int reservedValue);

        /// <summary>
        /// Order matters here: crash handlers are hooked first, the single-instance check and the
        /// Windows 7 process check may close the window, and the serial is read and stored before
        /// the timers that send it are started.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            // Unhandled WinForms thread exceptions and AppDomain exceptions both end the process
            // through Environment.Exit in the two handlers below.
            System.Windows.Forms.Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(this.Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += this.CurrentDomain_UnhandledException;
            // IsAlreadyRunning claims a session-local mutex named after the executable; a second
            // copy of the same executable finds the name taken and closes its window.
            if (IsAlreadyRunning)
            {
                this.Close();
            }
            // Only the Win32NT branch with major version 6 and minor version 1 has an effect
            // beyond console output: it sets IsOSWindows7. Every other combination just prints a
            // name or nothing.
            OperatingSystem os = Environment.OSVersion;
            switch (os.Platform)
            {
                case PlatformID.Win32Windows:

                    switch (os.Version.Minor)
                    {
                        case 0:
                            Console.WriteLine("Windows 95");
                            break;
                        case 10:

                            if (os.Version.Revision.ToString() == "2222A")
                                Console.WriteLine("Windows 98 Second Edition");
                            else
                                Console.WriteLine("Windows 98");
                            break;

                        case 90:
                            Console.WriteLine("Windows Me");
                            break;
                    }
                    break;

                case PlatformID.Win32NT:
                    switch (os.Version.Major)
                    {
                        case 3:
                            Console.WriteLine("Windows NT 3.51");
                            break;
                        case 4:
                            Console.WriteLine("Windows NT 4.0");
                            break;
                        case 5:
                            if (os.Version.Minor == 0)
                                Console.WriteLine("Windows 2000");
                            else
                                Console.WriteLine("Windows XP");
                            break;
                        case 6:
                            if (os.Version.Minor == 1)
                            {
                                Console.WriteLine("Windows 7 or Windows 2008 R2");
                                IsOSWindows7 = true;
                            }
                            break;
                    }
                    break;
            }

            // On that OS the constructor blocks the UI thread for six seconds and then closes the
            // window if a process with the given name is running; GetProcessesByName takes the
            // name without the .exe extension.
            if (IsOSWindows7)
            {
                Thread.Sleep(6 * 1000);
                Process[] myProcess = Process.GetProcessesByName("SilentSPInstall");
                if (myProcess.Length > 0)
                {
                    Close();
                }
            }

            // SizeChange runs once now and again on each user preference change, so the window
            // size follows changes to display settings.
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
            SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);
            SizeChange();
            try
            {
                // Reads IdentifyingNumber from Win32_ComputerSystemProduct; if several objects
                // come back the last one wins, and on a ManagementException barCode keeps its
                // initial value.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_ComputerSystemProduct");
                foreach (ManagementObject share in searcher.Get())
                {
                    barCode = share["IdentifyingNumber"].ToString();
                }
            }
            catch (ManagementException)
            {

            }
            // Stored application-wide under the key "barCode" as well as in the field used by the
            // requests and the log.
            Application.Current.Properties["barCode"] = barCode;
            // When the stored unRegisterUI flag is "True" the window starts hidden; the timers
            // still run, so the server exchange continues in the background.
            if (readHiddenReg())
            {
                this.Visibility = Visibility.Hidden;
            }
            // Only the first timer is started here; timer_send_barcode is first started by
            // dispatcherTimer_Tick, so the first POST goes out after five minutes and the first
            // GET five minutes after that.
            timer.Interval = TimeSpan.FromMinutes(5);
            timer.Tick += dispatcherTimer_Tick;
            timer_send_barcode.Interval = TimeSpan.FromMinutes(5);
            timer_send_barcode.Tick += timer_send_barcode_Tick;
            timer.Start();

            // The paths set here are used by log_record, which the Loaded handler calls, so they
            // must be assigned before the window finishes loading.
            CheckLogDefaultPath();
        }

        /// <summary>
        /// Picks the install folder by process bitness: a 64-bit process uses the x86 Program Files
        /// path and a 32-bit process the plain Program Files path; the log file and version file
        /// both live in the chosen folder.
        /// </summary>
        private void CheckLogDefaultPath()
        {
            string pathX86 = @"C:\Program Files (x86)\MSI\PELRAVEL Remind Manager\";
            string path = @"C:\Program Files\PELRAVEL\PELRAVEL Remind Manager\";
            if (Is64Bit())
            {
                default_log_path = pathX86 + "Log_reminder.txt";
                txtPath = pathX86 + "version.txt";
            }
            else
            {
                default_log_path = path + "Log_reminder.txt";
                txtPath = path + "version.txt";
            }
        }

        /// <summary>
        /// Exits with the current Environment.ExitCode, which is zero unless something has set it.
        /// </summary>
        public void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            Environment.Exit(Environment.ExitCode);
        }

        /// <summary>
        /// A ThreadAbortException is let through without exiting; any other unhandled exception
        /// ends the process from the thread that raised it.
        /// </summary>
        public void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is ThreadAbortException == false)
            {
                Environment.Exit(Environment.ExitCode);
            }
        }

        /// <summary>
        /// Second half of the timer cycle: sends the GET only when online and while the server has
        /// not confirmed registration, preferring the stored BootTime and falling back to today's
        /// date, then restarts the first timer whether or not anything was sent.
        /// </summary>
        private void timer_send_barcode_Tick(object sender, EventArgs e)
        {
            timer_send_barcode.Stop();
            if (queryConnected() && isCommunicateWithServer)
            {
                DateTime dateTime = DateTime.Now;
                // The fixed en-US culture keeps the yyyyMMdd text in Gregorian digits whatever
                // culture the user runs.
                string dateNow = dateTime.ToString("yyyyMMdd", new CultureInfo("en-US"));
                string date = readReg();
                // readReg returns a single space as its not-found marker, so the check is against
                // " " rather than null or empty.
                if (date != " ")
                {
                    WebClient_Get(barCode, date);
                }
                else
                {
                    WebClient_Get(barCode, dateNow);
                }
            }
            timer.Stop();
            timer.Start();
        }

        /// <summary>
        /// Returns true only when the key holds unRegisterUI with the exact, case-sensitive string
        /// "True"; a missing key or value gives false. It also assigns subkey, which the other
        /// registry helpers rely on.
        /// </summary>
        private bool readHiddenReg()
        {
            if (Is64Bit())
                subkey = @"SOFTWARE\Wow6432Node\PELRAVEL Remind Manager";
            else
                subkey = @"SOFTWARE\PELRAVEL Remind Manager";
            RegistryKey regHidden = Registry.LocalMachine;
            regHidden = regHidden.OpenSubKey(subkey, true);

            if (regHidden != null && regHidden.GetValue("unRegisterUI") != null)
            {
                if ("True" == regHidden.GetValue("unRegisterUI").ToString())
                {
                    regHidden.Close();
                    return true;
                }
                else
                {
                    regHidden.Close();

                    return false;
                }
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// First half of the timer cycle: when online, posts the Base64-encoded serial as form
        /// field b while isCommunicateWithServer is still true, then starts timer_send_barcode for
        /// the GET five minutes later.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            if (queryConnected())
            {
                client_Post = new WebClient();
                // Routes the request through the system proxy, authenticating with the current
                // user's default network credentials.
                IWebProxy proxy = WebRequest.GetSystemWebProxy();
                proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                client_Post.Proxy = proxy;
                client_Post.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                client_Post.Encoding = Encoding.UTF8;
                client_Post.UploadValuesCompleted += new UploadValuesCompletedEventHandler(client_UploadValuesCompleted);
                NameValueCollection uploadParameter = new NameValueCollection();
                // UploadValues form-encodes the value, so the '+', '/' and '=' characters of the
                // Base64 text are escaped on the wire.
                uploadParameter.Add("b", Base64Encode(barCode));

                { 
                    try
                    {
                        if (isCommunicateWithServer)
                        {
                            // UploadValuesAsync returns at once and the reply arrives in
                            // client_UploadValuesCompleted on the UI thread; the catch blocks only
                            // see errors raised while starting the request.
                            client_Post.UploadValuesAsync(new Uri("https://register.vendor.example/ap_register/nb_check/"), uploadParameter);
                        }
                    }
                    catch (WebException)
                    {

                    }
                    catch (Exception)
                    {

                    }
                }
            }
            // timer_send_barcode is restarted even when offline, so the cycle keeps going without
            // a connection.
            timer_send_barcode.Stop();
            timer_send_barcode.Start();

            // Both conditions hold only after the server confirmed registration and the
            // unRegisterUI flag is "True"; the scheduled task is then removed and the application
            // stops, which ends the timer cycle.
            if (readHiddenReg() && !isCommunicateWithServer)
            {
                DeleteTaskSchedule();
                App.Current.Shutdown();    //-- 停止 WPF 應用程式所有 Windows, 避免堆積

                //--避免Close符合, 會在關閉視窗時詢問,若又否決導致檔案鎖定問題,所以加入這一行
                this.Closing -= MainWindow_Closing;
            }
        }

        /// <summary>
        /// Handles the POST reply. Cancelled or failed requests only dispose the client and leave
        /// isCommunicateWithServer true, so the next cycle posts again.
        /// </summary>
        void client_UploadValuesCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                client_Post.Dispose();
            }
            else if (e.Error != null)
            {
                client_Post.Dispose();
            }
            else
            {
                if (e.Result != null)
                {
                    string result = Encoding.UTF8.GetString(e.Result);
                    // Contains here is the LINQ search for a character in the lowered text, so any
                    // y anywhere in the body counts, e.g. "Yes" lowers to "yes" and matches.
                    if (result.ToLower().Contains('y'))
                    {

                        // Only a machine whose setup ImageState reads IMAGE_STATE_COMPLETE is
                        // marked registered; otherwise the flag stays true and the POST repeats
                        // next cycle. GetValue returns the "" default when the value is missing,
                        // which fails the comparison.
                        if (Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Setup\State", "ImageState", "").ToString() == "IMAGE_STATE_COMPLETE")
                        {
                            setReg();
                            isCommunicateWithServer = false;
                        }
                        client_Post.Dispose();
                    }
                    client_Post.Dispose();
                } 
            }
        }

        /// <summary>
        /// Shows the window again; unlike MessageProc it does not consult the unRegisterUI flag.
        /// </summary>
        private void BeldaRia_NotifyIcon_Click(Object sender, EventArgs e)
        {
            this.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// The hook is added in Loaded because the window has no HWND yet in the constructor. The
        /// Closing handler added here cancels every close request from then on.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            WindowInteropHelper wih = new WindowInteropHelper(this);
            HwndSource hs = HwndSource.FromHwnd(wih.Handle);
            hs.AddHook(MessageProc);
            Closing += new CancelEventHandler(MainWindow_Closing);

        }

        /// <summary>
        /// Of these power events only PBT_APMRESUMESUSPEND is acted on in MessageProc; the rest
        /// pass through unchanged.
        /// </summary>
        private const int WM_POWERBROADCAST = 0x0218;
        private const int PBT_APMPOWERSTATUSCHANGE = 0x000A;    // power status - ac/battery
        private const int PBT_APMSUSPEND = 0x0004;	// suspending
        private const int PBT_APMRESUMESUSPEND = 0x0007;	// suspended resuming
        private const int PBT_POWERSETTINGCHANGE = 0x8013;	// power setting change event    
        private const int PBT_APMRESUMEAUTOMATIC = 0x0012;	// resuming automatically after wakeup event

        /// <summary>
        /// On resume from suspend, a hidden window is shown again unless unRegisterUI is set, so a
        /// user who chose Later without ticking the box sees the reminder after sleep. It leaves
        /// handled false and returns zero, so WPF still processes every message.
        /// </summary>
        private IntPtr MessageProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_POWERBROADCAST)
            {
                int powerEvent = wParam.ToInt32();
                if (powerEvent == PBT_APMRESUMESUSPEND)
                {
                    if (Visibility.Hidden == this.Visibility && !readHiddenReg())
                    {
                        this.Visibility = Visibility.Visible;
                    }


                }
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Cancelling every close keeps the window alive as a hidden reminder, so closing it does
        /// not end the process; the code here ends it through Environment.Exit or
        /// App.Current.Shutdown.
        /// </summary>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Sends the serial in the URL path and the date as query parameter b; the response text is
        /// not read, and the completion handler only disposes the client.
        /// </summary>
        private void WebClient_Get(string barCode, string firstBootTime)
        {
            client_Get = new WebClient();
            IWebProxy proxy = WebRequest.GetSystemWebProxy();
            proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
            client_Get.Proxy = proxy;
            client_Get.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
            client_Get.Encoding = Encoding.UTF8;
            client_Get.DownloadStringCompleted += new DownloadStringCompletedEventHandler(client_DownloadStringCompleted);
            try
            {
                client_Get.DownloadStringAsync(new Uri("https://register.vendor.example/ap_register/nb/" + barCode + "?b=" + firstBootTime));
            }
            catch (WebException)
            {

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The downloaded text is ignored; this GET serves only to deliver the serial and date to
        /// the server.
        /// </summary>
        void client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {

            if (e.Cancelled)
            {
                client_Get.Dispose();
            }
            else if (e.Error != null)
            {
                client_Get.Dispose();
            }
            else
            {

                if (e.Result != null)
                {
                    client_Get.Dispose();
                }
            }
        }

        /// <summary>
        /// UTF-8 bytes to Base64, e.g. "AB" becomes bytes 65 and 66 and then "QUI="; a null input
        /// makes GetBytes throw.
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// Seeds the key with Register=FALSE, BootTime=today, Hidden=FALSE and
        /// SerialNumber=barCode, but only when the setup ImageState is IMAGE_STATE_COMPLETE. Values
        /// already present are kept, so BootTime holds the first day this ran after setup. A
        /// missing key is first created under SOFTWARE or its Wow6432Node, chosen by process
        /// bitness.
        /// </summary>
        private void createReg()
        {
            RegistryKey reg = Registry.LocalMachine;
            RegistryKey regSoftware = Registry.LocalMachine;
            string first_Boot_Time;
            
            DateTime dateTime = DateTime.Now;
            first_Boot_Time = dateTime.ToString("yyyyMMdd", new CultureInfo("en-US"));

            if (Is64Bit())
                subkey = @"SOFTWARE\Wow6432Node\PELRAVEL Remind Manager";
            else
                subkey = @"SOFTWARE\PELRAVEL Remind Manager";

            reg = reg.OpenSubKey(subkey, true);
            if (reg != null)
            {
                if (Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Setup\State", "ImageState", "").ToString() == "IMAGE_STATE_COMPLETE")
                {
                    if (reg.GetValue("Register") == null)
                    {
                        reg.SetValue("Register", "FALSE");
                    }
                    if (reg.GetValue("BootTime") == null)
                    {
                        reg.SetValue("BootTime", first_Boot_Time);
                    }
                    if (reg.GetValue("Hidden") == null)
                    {
                        reg.SetValue("Hidden", "FALSE");
                    }
                    if (reg.GetValue("SerialNumber") == null)
                    {
                        reg.SetValue("SerialNumber", barCode);
                    }
                }
                reg.Close();
            }
            else
            {
                if (Is64Bit())
                    regSoftware = regSoftware.OpenSubKey(@"SOFTWARE\Wow6432Node", true);
                else
                    regSoftware = regSoftware.OpenSubKey(@"SOFTWARE", true);
                RegistryKey newReg = regSoftware.CreateSubKey("PELRAVEL Remind Manager");
                if (Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Setup\State", "ImageState", "").ToString() == "IMAGE_STATE_COMPLETE")
                {
                    newReg.SetValue("Register", "FALSE");
                    newReg.SetValue("BootTime", first_Boot_Time);
                    newReg.SetValue("Hidden", "FALSE");
                    newReg.SetValue("SerialNumber", barCode);
                }
                if (newReg != null)
                    newReg.Close();
                if (regSoftware != null)
                    regSoftware.Close();
            }
        }

        /// <summary>
        /// Asks WinINet whether any connection exists; this says nothing about whether the
        /// registration server is reachable, so requests can still fail and end up in the
        /// completion handlers' error branches.
        /// </summary>
        private bool queryConnected()
        {
            int NetWorkState = 0;
            return InternetGetConnectedState(out NetWorkState, 0);

        }

        private void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            SizeChange();
        }

        /// <summary>
        /// Scales a 1000 by 600 layout designed for 1920 by 1080. In a DPI-aware process Screen
        /// bounds are pixels and SystemParameters device-independent units, so scanX is the DPI
        /// scale and cancels out: Width = 1000 * PrimaryScreenWidth / 1920. E.g. a 1920-pixel
        /// screen at 150% reports 1280 units, scanX = 1.5, and Width = 1000 * 1 / 1.5, about 666.7
        /// units, which is 1000 pixels.
        /// </summary>
        private void SizeChange()
        {
            double min, max;
            double screenWidth, screenHeight, scanX, scanY = 0;

            //簡報模式 or 複制螢幕者會抓到目前螢幕解析度
            screenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            screenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            //簡報模式 or 複制螢幕者會抓到與原生螢幕設定一致之解析度
            max = SystemParameters.PrimaryScreenWidth;
            min = SystemParameters.PrimaryScreenHeight;

            scanX = screenWidth / max;
            scanY = screenHeight / min;

            this.Width = 1000 * (screenWidth / 1920) / scanX;
            this.Height = 600 * (screenHeight / 1080) / scanY;
        }

        /// <summary>
        /// Held in a static field so the mutex object stays referenced for the life of the process
        /// and its name stays taken for later instances.
        /// </summary>
        private static System.Threading.Mutex mutex;
        /// <summary>
        /// Creates or opens a session-local mutex named after the executable file. The first
        /// instance creates it, releases its initial ownership and gets false; a later instance
        /// finds the name taken and gets true. Only the name's existence matters, not ownership.
        /// </summary>
        private static bool IsAlreadyRunning
        {
            get
            {
                string strLoc = Assembly.GetExecutingAssembly().Location;
                FileSystemInfo fileInfo = new FileInfo(strLoc);
                string sExeName = fileInfo.Name;
                bool bCreatedNew;

                mutex = new System.Threading.Mutex(true, "Local\\" + sExeName, out bCreatedNew);
                if (bCreatedNew)
                { mutex.ReleaseMutex(); }

                return !bCreatedNew;
            }
        }

        /// <summary>
        /// Chooses the UI culture and layout: two LCIDs map to sr-Latn-CS, Chinese tags fold into
        /// zh-TW or zh-CN, and then one of two control sets is shown, the plain names for
        /// left-to-right text and the names ending in 1 for Arabic and Hebrew right-to-left text.
        /// It finishes by writing the one-time log.
        /// </summary>
        private void PELRAVELRegister_Loaded(object sender, RoutedEventArgs e)
        {
            CultureInfo cultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
            CulturesHelper.ChangeCulture(cultureInfo);
            languageName = cultureInfo.Name.ToLower();
            // regBenefit_Item4 is hidden for this LCID here and again below for any tag starting
            // with tr.
            if (cultureInfo.LCID == 1055)
            {
                regBenefit_Item4.Visibility = Visibility.Hidden;
            }
            string bcp47;
            if (cultureInfo.LCID == 2074 || cultureInfo.LCID == 9242)
            {
                cultureInfo  = CultureInfo.CreateSpecificCulture("sr-Latn-CS");
                CulturesHelper.ChangeCulture(cultureInfo);
                bcp47 = "sr-Latn-CS";
            }
            else
            {
                // Otherwise the tag comes from CultureInfo.CurrentCulture rather than from the
                // local cultureInfo.
                bcp47 = System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag;
            }
            
            // The comparisons use lowered text, so e.g. zh-HK and ZH-TW both select zh-TW; the two
            // checks cannot both match, because bcp47 is reassigned to a value the second list
            // lacks.
            if (bcp47.ToLower() == "zh-hant" || bcp47.ToLower() == "zh-tw" || bcp47.ToLower() == "zh-hk" || bcp47.ToLower() == "zh-mo" || bcp47.ToLower() == "zh-cht")
            {
                cultureInfo = CultureInfo.CreateSpecificCulture("zh-TW");
                CulturesHelper.ChangeCulture(cultureInfo);
                bcp47 = "zh-TW";
            }
            if (bcp47.ToLower() == "zh-hans" || bcp47.ToLower() == "zh-cn" || bcp47.ToLower() == "zh-chs" || bcp47.ToLower() == "zh-sg")
            {
                cultureInfo = CultureInfo.CreateSpecificCulture("zh-CN");
                CulturesHelper.ChangeCulture(cultureInfo);
                bcp47 = "zh-CN";
            }
            

            // A prefix match on the tag, so ar, ar-SA and he-IL, and any other tag whose first
            // letters are ar or he, pick the right-to-left controls.
            if (bcp47.ToLower().StartsWith("ar") || bcp47.ToLower().StartsWith("he"))
            {
                regDescribeTextBlock.Visibility = System.Windows.Visibility.Hidden;
                regDescribeStackPanel.Visibility = System.Windows.Visibility.Hidden;
                regHaveRegisteredButton.Visibility = System.Windows.Visibility.Hidden;
                regShowNoMoreTextBlock.Visibility = System.Windows.Visibility.Hidden;
                regNowButton.Visibility = System.Windows.Visibility.Hidden;
                regLaterButton.Visibility = System.Windows.Visibility.Hidden;

                //2016/11/03_Default UI for arab other OS's
                regDescribeTextBlock1.Visibility = System.Windows.Visibility.Visible;
                regDescribeTextBlock1.Language = XmlLanguage.GetLanguage(bcp47);
                regDescribeTextBlock1.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                regDescribeStackPanel1.Visibility = System.Windows.Visibility.Visible;
                regHaveRegisteredButton1.Visibility = System.Windows.Visibility.Visible;
                regShowNoMoreTextBlock1.Visibility = System.Windows.Visibility.Visible;
                regShowNoMoreTextBlock1.Language = XmlLanguage.GetLanguage(bcp47);
                regShowNoMoreTextBlock1.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                regNowButton1.Visibility = System.Windows.Visibility.Visible;
                regNowButton1.Language = XmlLanguage.GetLanguage(bcp47);
                regNowButton1.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                regLaterButton1.Visibility = System.Windows.Visibility.Visible;
                regLaterButton1.Language = XmlLanguage.GetLanguage(bcp47);
                regLaterButton1.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            else
            {
                // 2016/11/03 - Default UI for other by other OS, revised the UI will be shown by bcp47 checking is right to left or not 
                regDescribeTextBlock1.Visibility = System.Windows.Visibility.Hidden;
                regDescribeStackPanel1.Visibility = System.Windows.Visibility.Hidden;
                regHaveRegisteredButton1.Visibility = System.Windows.Visibility.Hidden;
                regShowNoMoreTextBlock1.Visibility = System.Windows.Visibility.Hidden;
                regNowButton1.Visibility = System.Windows.Visibility.Hidden;
                regLaterButton1.Visibility = System.Windows.Visibility.Hidden;

                regDescribeTextBlock.Visibility = System.Windows.Visibility.Visible;
                regDescribeTextBlock.Language = XmlLanguage.GetLanguage(bcp47);
                regDescribeTextBlock.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                regDescribeStackPanel.Visibility = System.Windows.Visibility.Visible;
                regHaveRegisteredButton.Visibility = System.Windows.Visibility.Visible;
                regShowNoMoreTextBlock.Visibility = System.Windows.Visibility.Visible;
                regShowNoMoreTextBlock.Language = XmlLanguage.GetLanguage(bcp47);
                regShowNoMoreTextBlock.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                regNowButton.Visibility = System.Windows.Visibility.Visible;
                regNowButton.Language = XmlLanguage.GetLanguage(bcp47);
                regNowButton.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                regLaterButton.Visibility = System.Windows.Visibility.Visible;
                regLaterButton.Language = XmlLanguage.GetLanguage(bcp47);
                regLaterButton.FlowDirection = System.Windows.FlowDirection.LeftToRight;

                // Chinese tags get a dedicated font on the four text-bearing controls of the
                // left-to-right set.
                if (bcp47.ToLower().StartsWith("zh"))
                {
                    regDescribeTextBlock.FontFamily = new FontFamily("Microsoft JhengHei");
                    regShowNoMoreTextBlock.FontFamily = new FontFamily("Microsoft JhengHei");
                    regNowButton.FontFamily = new FontFamily("Microsoft JhengHei");
                    regLaterButton.FontFamily = new FontFamily("Microsoft JhengHei");
                }
                if (bcp47.ToLower().StartsWith("tr"))
                {
                    regBenefit_Item4.Visibility = Visibility.Hidden;
                }
            } 
            log_record();
        }

        //client fix get device HDD information function
        private void log_record()
        {
            // Writes two files, each only when it is absent: version.txt with the product version
            // of the executable beside it, and the log with serial, boot date and a SMART table
            // per disk. Existing files are left alone, and any exception is swallowed.
            if (!File.Exists(txtPath))
            {
                try
                {
                    FileStream f1 = new FileStream(txtPath, FileMode.OpenOrCreate);
                    StreamWriter s1 = new StreamWriter(f1);
                    // The version comes from the executable whose name replaces version.txt in the
                    // same folder path.
                    string path = txtPath.Replace("version.txt", "MSISCMTsk.exe");
                    FileVersionInfo myFileVersion = FileVersionInfo.GetVersionInfo(path);
                    string version = myFileVersion.ProductVersion;
                    s1.WriteLine("Version: " + version);
                    s1.Close();
                    f1.Close();
                }
                catch
                {

                }
            }

            /*  --- check log file is exist ---  */
            if (!File.Exists(default_log_path))
            {
                try
                {
                FileStream f = new FileStream(default_log_path, FileMode.OpenOrCreate);
                StreamWriter s = new StreamWriter(f);
                s.WriteLine("barcode: " + barCode);
                s.WriteLine("bootime: " + readReg());
                // Disks are keyed by their enumeration order in Win32_DiskDrive, starting at 0;
                // the later queries fill these objects in by index or by PNP device id.
                Dictionary<int, HDD> HDDs = new Dictionary<int, HDD>();
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
                int i = 0;
                foreach (ManagementObject share in searcher.Get())
                {
                    HDD oHDD = new HDD();
                    oHDD.Model = share["Model"].ToString().Trim();
                    oHDD.Type = share["InterfaceType"].ToString().Trim();
                    oHDD.PnPId = share["PNPDeviceID"].ToString().Trim();
                    HDDs.Add(i++, oHDD);
                }

                // Serials are matched by position only: the n-th Win32_PhysicalMedia result goes
                // to the n-th drive, extra results are ignored, and a null SerialNumber is written
                // as None.
                ManagementObjectSearcher searcher2 = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
                i = 0;
                foreach (ManagementObject share in searcher2.Get())
                {
                    if (i >= HDDs.Count)
                    {
                        break;
                    }
                    HDDs[i].Serial = (share["SerialNumber"] == null ? "None" : share["SerialNumber"].ToString().Trim());
                    i++;
                }

                ManagementObjectSearcher searcher3 = new ManagementObjectSearcher("Select * from Win32_DiskDrive");
                // The root\wmi scope serves the MSStorageDriver classes; Query is replaced for
                // each of the three passes while the scope stays the same.
                searcher3.Scope = new ManagementScope(@"\root\wmi");

                searcher3.Query = new ObjectQuery("Select * from MSStorageDriver_FailurePredictStatus");
                i = 0;
                foreach (ManagementObject share in searcher3.Get())
                {
                    string InstanceName = share.Properties["InstanceName"].Value.ToString();
                    foreach (KeyValuePair<int, HDD> x in HDDs)
                    {
                        int index = x.Key;
                        HDD y = x.Value;
                        // The last two characters of InstanceName are dropped before a
                        // case-insensitive compare with the drive's PNP id, e.g. an instance name
                        // ending in _0 matches the id without that suffix.
                        if (String.Compare(InstanceName.Substring(0, InstanceName.Length - 2), y.PnPId, true) == 0)
                        {
                            i = index;
                            // The drive's OK or BAD in the log comes from this PredictFailure
                            // flag.
                            HDDs[i].IsOK = !(bool)share.Properties["PredictFailure"].Value;
                        }
                    }
                    i++;
                }

                searcher3.Query = new ObjectQuery("Select * from MSStorageDriver_FailurePredictData");
                i = 0;
                foreach (ManagementObject share in searcher3.Get())
                {
                    // VendorSpecific is read as up to 30 records of 12 bytes, each read from
                    // offset 2 of its slot. For j = 1 the code reads the id at byte 14, flags at
                    // 16, current at 17, the byte stored as Worst at 18, and a 32-bit value from
                    // bytes 19 to 22 stored as Data. Records with id 0 are skipped, and an index
                    // past the array end is caught for that record alone.
                    byte[] bytedata = (byte[])(share.Properties["VendorSpecific"].Value);
                    string InstanceName = share.Properties["InstanceName"].Value.ToString();


                    for (int j = 0; j < 30; j++)
                    {
                        try
                        {
                            byte id = bytedata[j * 12 + 2];
                            byte flags = bytedata[j * 12 + 4];
                            // Bit 0 of the flags byte decides the attribute's status; the
                            // attribute is logged as OK when the bit is clear.
                            bool failureImminent = ((flags & 0x1) == 0x1);

                            byte value = bytedata[j * 12 + 5];
                            byte vendordata = bytedata[j * 12 + 6];
                            int worst = BitConverter.ToInt32(bytedata, j * 12 + 7);

                            if (id == 0) continue;

                            foreach (KeyValuePair<int, HDD> x in HDDs)
                            {
                                int index = x.Key;
                                HDD y = x.Value;
                                if (String.Compare(InstanceName.Substring(0, InstanceName.Length - 2), y.PnPId, true) == 0)
                                {
                                    i = index;

                                    // Attributes is pre-filled for every byte id from 0 to 255, so
                                    // this lookup cannot miss, and Smart is a class, so changes to
                                    // attr update the entry inside the drive's dictionary.
                                    Smart attr = HDDs[i].Attributes[id]; //Get SMART object, contains of attribute identifier number
                                    attr.Current = value;
                                    attr.Worst = vendordata;
                                    attr.Data = worst;
                                    attr.IsOK = !failureImminent;
                                    attr.HasData = true;
                                }
                            }
                        }
                        catch { }
                    }
                    i++;
                }

                searcher3.Query = new ObjectQuery("Select * from MSStorageDriver_FailurePredictThresholds");
                i = 0;
                foreach (ManagementObject share in searcher3.Get())
                {
                    // Uses the same 12-byte record layout, read from the thresholds class; only
                    // the id at offset 2 and the threshold byte at offset 3 of each record are
                    // used.
                    byte[] bytedata = (byte[])(share.Properties["VendorSpecific"].Value);
                    string InstanceName = share.Properties["InstanceName"].Value.ToString();
                    for (int j = 0; j < 30; j++)
                    {
                        try
                        {
                            byte id = bytedata[j * 12 + 2];
                            byte thresh = bytedata[j * 12 + 3];
                            if (id == 0) continue;

                            foreach (KeyValuePair<int, HDD> x in HDDs)
                            {
                                int index = x.Key;
                                HDD y = x.Value;
                                if (String.Compare(InstanceName.Substring(0, InstanceName.Length - 2), y.PnPId, true) == 0)
                                {
                                    i = index;

                                    Smart attr = HDDs[i].Attributes[id]; //Get SMART object, contains of attribute identifier number
                                    attr.Threshold = thresh;
                                }
                            }
                        }
                        catch { }
                    }
                    i++;
                }

                // One block per drive: a header with serial, model, interface type and OK or BAD
                // in place of {0}, then a row for each attribute that received data.
                foreach (KeyValuePair<int, HDD> hdd in HDDs)
                {
                    s.WriteLine("-----------------------------------------------------");
                    s.WriteLine(" DRIVE ({0}): " + hdd.Value.Serial + " - " +
                                        hdd.Value.Model + " - " +
                                        hdd.Value.Type, (hdd.Value.IsOK ? "OK" : "BAD"));
                    s.WriteLine("-----------------------------------------------------");
                    s.WriteLine("");
                    s.WriteLine("ID                   Current  Worst  Threshold  Data  Status");
                    foreach (KeyValuePair<int, Smart> attr in hdd.Value.Attributes)
                    {
                        if (attr.Value.HasData)
                        {
                            // Columns are id, current, the byte stored as Worst, threshold, the
                            // 32-bit Data and the status; a failing attribute gets an empty
                            // status.
                            s.WriteLine("{0}\t {1}\t {2}\t {3}\t " + attr.Value.Data + " " + (attr.Value.IsOK ?  "OK" : ""), attr.Value.Attribute, attr.Value.Current, attr.Value.Worst, attr.Value.Threshold);
                        }
                    }
                    s.WriteLine();
                    s.WriteLine();
                    s.WriteLine();
                }
               
                Console.ReadLine();
                s.Close();
                f.Close();
            }
            catch
            {

            }
            }
        }




        /// <summary>
        /// Register now: marks StartActivate, and when online opens the registration page in the
        /// default browser with the serial and a date, then hides the window; if the
        /// already-registered box is ticked it also sets the hidden flag and exits. Offline, it
        /// only shows the network warning popup.
        /// </summary>
        private void regNowButton_Click(object sender, RoutedEventArgs e)
        {
            SetRegistryForSCMFB();

            if (queryConnected())
            {
                string dateNow;
                DateTime dateTime = DateTime.Now;
                dateNow = dateTime.ToString("yyyyMMdd", new CultureInfo("en-US"));
                Process process = new Process();
                string date = readReg();
                if (regHaveRegisteredButton.IsChecked == true || regHaveRegisteredButton1.IsChecked == true)
                {
                    setHiddenReg();
                }
                // dateNow is scrambled by encodeDateString before use, while a stored BootTime is
                // sent as stored.
                dateNow = encodeDateString(dateNow);
                if (date != " ")
                {
                    // Process.Start with a URL as FileName relies on shell execution, the default
                    // for Process on .NET Framework, to open it in the registered browser.
                    process.StartInfo.FileName = "https://register.vendor.example/ap_register/aio/" + barCode + "?b=" + date;
                }
                else
                {
                    process.StartInfo.FileName = "https://register.vendor.example/ap_register/aio/" + barCode + "?b=" + dateNow;
                }
                try
                {
                    process.Start();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Convert.ToString(ex));
                }
                this.Visibility = Visibility.Hidden; // 2016/11/03 - hide instead of exit
                if (regHaveRegisteredButton.IsChecked == true || regHaveRegisteredButton1.IsChecked == true)
                {
                    // Environment.Exit ends the process at once, so the cancelling Closing handler
                    // plays no part.
                    Environment.Exit(0);
                }
            }
            else
            {
                if (Visibility.Hidden == ucNetworkWarningPop.Visibility)
                {
                    ucNetworkWarningPop.Visibility = Visibility.Visible;
                }
            }


        }

        /// <summary>
        /// Sets StartActivate to "True" only if the value already exists; neither the key nor the
        /// value is created here.
        /// </summary>
        private void SetRegistryForSCMFB()
        {
            RegistryKey regSCM = Registry.LocalMachine;
            if (Is64Bit())
                subkey = @"SOFTWARE\Wow6432Node\PELRAVEL Remind Manager";
            else
                subkey = @"SOFTWARE\PELRAVEL Remind Manager";

            regSCM = regSCM.OpenSubKey(subkey, true);
            if (regSCM != null)
            {
                if (regSCM.GetValue("StartActivate") != null)
                {
                    regSCM.SetValue("StartActivate", "True");
                }
                regSCM.Close();
            }
        }

        /// <summary>
        /// Later without the box ticked only hides the window, so the timers keep running and a
        /// resume from sleep brings the reminder back. With the box ticked it acts like Now: when
        /// online it opens the page, sets the hidden flag and exits; offline it shows the network
        /// warning.
        /// </summary>
        private void regLaterButton_Click(object sender, RoutedEventArgs e)
        {
            SetRegistryForSCMFB();

            string dateNow;
            DateTime dateTime;
            Process process;
            string date;
            if (regHaveRegisteredButton.IsChecked == true || regHaveRegisteredButton1.IsChecked == true)
            {
                if (queryConnected())
                {
                    dateTime = DateTime.Now;
                    dateNow = dateTime.ToString("yyyyMMdd", new CultureInfo("en-US"));
                    process = new Process();
                    date = readReg();
                    dateNow = encodeDateString(dateNow);
                    if (date != " ")
                    {
                        process.StartInfo.FileName = "https://register.vendor.example/ap_register/aio/" + barCode + "?b=" + date;
                    }
                    else
                    {
                        process.StartInfo.FileName = "https://register.vendor.example/ap_register/aio/" + barCode + "?b=" + dateNow;
                    }
                    try
                    {
                        process.Start();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(Convert.ToString(ex));
                    }
                    setHiddenReg();
                    this.Visibility = Visibility.Hidden;
                    Environment.Exit(0);

                }
                else
                {
                    if (Visibility.Hidden == ucNetworkWarningPop.Visibility)
                    {
                        ucNetworkWarningPop.Visibility = Visibility.Visible;
                    }
                }
            }
            else
            {
                this.Visibility = Visibility.Hidden;
            }


        }

        /// <summary>
        /// Like SetRegistryForSCMFB, this changes unRegisterUI only if the value already exists, so
        /// on a machine without it readHiddenReg keeps returning false and the window is not hidden
        /// at start.
        /// </summary>
        private void setHiddenReg()
        {
            RegistryKey regHidden = Registry.LocalMachine;

            if (Is64Bit())
                subkey = @"SOFTWARE\Wow6432Node\PELRAVEL Remind Manager";
            else
                subkey = @"SOFTWARE\PELRAVEL Remind Manager";

            regHidden = regHidden.OpenSubKey(subkey, true);

            if (regHidden != null)
            {
                if (regHidden.GetValue("unRegisterUI") != null)
                {
                    regHidden.SetValue("unRegisterUI", "True");
                }
                regHidden.Close();
            }

        }

        /// <summary>
        /// Starts the relative name setup.exe with silent-mode arguments pointing at a response
        /// file in the install folder, chosen by process bitness as in CheckLogDefaultPath; the
        /// call returns without waiting for the uninstaller.
        /// </summary>
        private void UninstallProcedure()
        {
            string path = @"C:\Program Files (x86)\MSI\PELRAVEL Remind Manager";
            string path2 = @"C:\Program Files\PELRAVEL\PELRAVEL Remind Manager";

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = "setup.exe";


            if (Is64Bit())
            {
                startInfo.Arguments = " /s /f1\"" + path + "\\suninstall.iss\"";
            }
            else
            {
                startInfo.Arguments = " /s /f1\"" + path2 + "\\suninstall.iss\"";
            }

            startInfo.CreateNoWindow = false;
            startInfo.UseShellExecute = false;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;

            Process exeProcess = new Process();
            exeProcess.StartInfo = startInfo;
            exeProcess.Start();
        }

        /// <summary>
        /// FindTask searches every task folder for the name; if the task is found, it is deleted
        /// from the root folder by name, and the using block disposes the TaskService.
        /// </summary>
        private void DeleteTaskSchedule()
        {
            using (TaskService ts = new TaskService())
            {
                var t = ts.FindTask(@"PELRAVEL_OnlineRegister", true);
                if (t != null)
                {
                    ts.RootFolder.DeleteTask(@"PELRAVEL_OnlineRegister");
                }
            }
        }

        /// <summary>
        /// Returns the BootTime value, or a single space when the key or value is missing, which
        /// callers treat as no date. It reads the subkey field, so an earlier call must have set
        /// it.
        /// </summary>
        private string readReg()
        {
            RegistryKey regread = Registry.LocalMachine;
            regread = regread.OpenSubKey(subkey, true);
            if (regread != null)
            {
                if (regread.GetValue("BootTime") != null)
                {
                    string date = regread.GetValue("BootTime").ToString();
                    // NUL characters inside the stored value are removed before it is returned and
                    // placed into a URL.
                    bool isHas = date.Contains('\0');
                    if (isHas)
                        date = date.Replace("\0", "");
                    return date;
                }
                else
                {
                    return " ";
                }
            }
            return " ";
        }

        /// <summary>
        /// Marks the machine registered by changing Register to "TRUE", only when that value
        /// already exists.
        /// </summary>
        private void setReg()
        {
            RegistryKey regwrite = Registry.LocalMachine;
            regwrite = regwrite.OpenSubKey(subkey, true);
            if (regwrite != null)
            {
                if (regwrite.GetValue("Register") != null)
                {
                    regwrite.SetValue("Register", "TRUE");
                }
                regwrite.Close();
            }
        }

        /// <summary>
        /// Returns false only when Register is exactly "FALSE"; a missing key, a missing value or
        /// any other text counts as registered.
        /// </summary>
        private bool checkReg()
        {
            RegistryKey regreg = Registry.LocalMachine;
            regreg = regreg.OpenSubKey(subkey, true);
            if (regreg != null)
            {
                if (regreg.GetValue("Register") != null)
                {
                    if ("FALSE" == regreg.GetValue("Register").ToString())
                    {
                        regreg.Close();
                        return false;
                    }
                    else
                    {
                        regreg.Close();
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return true;
        }


        /// <summary>
        /// Removes the reminder's Run entry for the current user, then deletes the product subkey,
        /// from HKCU in a 64-bit process and from HKLM in a 32-bit one. DeleteValue and
        /// DeleteSubKey throw when the target is absent; the catch swallows that, and the later
        /// steps in the try are skipped.
        /// </summary>
        private void deleteReg()
        {
            string subkey_All_User = @"Software\Microsoft\Windows\CurrentVersion\Run";
            RegistryKey loca_All_User = Registry.CurrentUser.OpenSubKey(subkey_All_User, true);
            try
            {
                if (loca_All_User != null)
                {
                    loca_All_User.DeleteValue("pelravelReminder");
                }
                loca_All_User.Close();


                if (Is64Bit())
                {
                    string subkey2 = @"Software\Microsoft\Windows\CurrentVersion\Run";
                    RegistryKey loca2 = Registry.CurrentUser.OpenSubKey(subkey2, true);
                    if (loca2 != null)
                    {
                        loca2.DeleteValue("pelravelReminder");
                    }
                    loca2.Close();
                    Registry.CurrentUser.DeleteSubKey(@"Software\pelravel\pelravel Remind manager");
                }
                else
                {
                    Registry.LocalMachine.DeleteSubKey(@"Software\pelravel\pelravel Remind manager");
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reports the bitness of the running process, not of Windows: a 32-bit process on 64-bit
        /// Windows returns false.
        /// </summary>
        private bool Is64Bit()
        {
            return (IntPtr.Size == 8);
        }

        /// <summary>
        /// Prefixes a random count from 4 to 8, shifts each digit character up by 16 plus count,
        /// and by 10 more for '0', then appends count random characters with codes 48 to 90. E.g.
        /// with count 5, "10" becomes "5", then '1' (49) + 21 = 'F' and '0' (48) + 31 = 'O', giving
        /// "5FO" followed by five random digits, symbols from ':' to '@', or capitals.
        /// </summary>
        private string encodeDateString(string dateString)
        {
            char[] dataString = dateString.ToCharArray();
            string encodeDataString = "";

            int count = 0;

            Random random = new Random();

            count = random.Next(4, 9);
            encodeDataString = count.ToString();
            foreach (char value in dataString)
            {
                if (value == '0')
                {
                    // The extra 10 moves '0' past the range used by '1' to '9' for the same count:
                    // with count 4, '1' to '9' give 'E' to 'M' and '0' gives 'N'.
                    encodeDataString += ((char)(value + 16 + 10 + (count))).ToString();
                }
                else
                {
                    encodeDataString += ((char)(value + 16 + (count))).ToString();
                }
            }

            for (int i = 0; i < count; i++)
            {
                encodeDataString += ((char)random.Next(48, 91)).ToString();
            }

            return encodeDataString;
        }

        /// <summary>
        /// Changes the Later caption to the close text on whichever control set is visible, since
        /// with the box ticked Later exits the application when online.
        /// </summary>
        private void regHaveRegisteredButton_Checked(object sender, RoutedEventArgs e)
        {
            if (regHaveRegisteredButton.Visibility == System.Windows.Visibility.Visible && regHaveRegisteredButton.IsChecked == true)
            {
                regLaterButton.Content = BeldaRia.Properties.Resources.register_close_text;
            }
            if (regHaveRegisteredButton1.Visibility == System.Windows.Visibility.Visible && regHaveRegisteredButton1.IsChecked == true)
            {
                regLaterButton1.Content = BeldaRia.Properties.Resources.register_close_text;
            }
        }


        /// <summary>
        /// Restores the Later caption when the box is cleared, again only on the visible control
        /// set.
        /// </summary>
        private void regHaveRegisteredButton_Unchecked(object sender, RoutedEventArgs e)
        {
            if (regHaveRegisteredButton.Visibility == System.Windows.Visibility.Visible && regHaveRegisteredButton.IsChecked==false)
            {
                regLaterButton.Content = BeldaRia.Properties.Resources.register_later_text;
            }
            if (regHaveRegisteredButton1.Visibility == System.Windows.Visibility.Visible && regHaveRegisteredButton1.IsChecked==false)
            {
                regLaterButton1.Content = BeldaRia.Properties.Resources.register_later_text;
            }
        }

    }

    /// <summary>
    /// Per-disk record for the log, created from Win32_DiskDrive and filled by the later WMI
    /// passes, which match on PnPId.
    /// </summary>
    public class HDD
    {
        public string Model;
        public string PnPId;
        public string Serial;
        public bool IsOK = true; // --- 只要有1個 Smart 失敗就視為 Fail
        public string Type;
        public Dictionary<int, Smart> Attributes; //--- 依 ID 排序  

        /// <summary>
        /// Pre-creates a Smart entry for every id from 0 to 255, with Attribute holding the id as
        /// text, so each id read from a byte finds an entry and the log prints the id from
        /// Attribute.
        /// </summary>
        public HDD()
        {
            Attributes = new Dictionary<int, Smart>();
            for (var i = 0; i < 256; i++)
            {
                Attributes.Add(i, new Smart() { Attribute = i + "" });
            }
        }
    }

    /// <summary>
    /// SMART資訊
    /// </summary>
    public class Smart
    {
        public string Attribute;
        public byte Value1;
        public byte Value2;
        public byte Value3 = 255;
        public byte Value4;
        public byte Value5;
        /// <summary>
        /// Set when a data record names this id; only entries with it set are printed in the log.
        /// </summary>
        public bool HasData;
        public int Current;
        public int Worst;
        public int Data;
        public int Threshold;
        /// <summary>
        /// Cleared when bit 0 of the record's flags byte is set; the log prints OK only while it
        /// stays true.
        /// </summary>
        public bool IsOK = true;
    }
}
