using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Management;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Win32;
using GamingCenter.ScenaMax;
using MicroStar.OverClock.ActiveX.method;
using SupportData;

namespace Gaming_APP
{
    /// <summary>
    /// Gaming APP: reads its arguments (-oc, -gaming, -silent, -vr from 003, --debugMM as 010
    /// passes it), finds the supported board and graphics cards in Support.cfg, creates the
    /// windows, the tray icon, the one-second monitor timer and the phone companion web server.
    /// </summary>
    public partial class App : Application
    {
        #region "Static"
        public static string ProjectName = "GamingAPP";
        /// <summary>
        /// The program's folder, ending with a separator.
        /// </summary>
        public static string CurrentWorkPath = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// True from the end of start-up until CloseAPP; the GPU monitors work only while it is.
        /// </summary>
        public static bool App_Status = false;
        /// <summary>
        /// Logs every monitor pass; on in debug mode.
        /// </summary>
        public static bool WriteToLog = false;
        public static CultureInfo CultureInfoUS = new CultureInfo("en-US");
        public static int OS_Major_Version = Environment.OSVersion.Version.Major;
        public static int OS_Minor_Version = Environment.OSVersion.Version.Minor;
        /// <summary>
        /// Installed memory in GB.
        /// </summary>
        public static double MemorySize = 0;

        /// <summary>
        /// Image and skin folder: "" for the red skin, "Snow/" for the snow edition cards
        /// (iColorSkin -1).
        /// </summary>
        public static string strColorSkin = "";
        public static double dScaling = 1;
        public static Size MainWindowFunctionViewSize = new Size(860, 540);
        public static Size EyeResetWindowViewSize = new Size(400, 300);
        public static Size OSDWindowViewSize = new Size(600, 420);
        public static Size VRWindowViewSize = new Size(420, 300);
        public static Size VRAlertWindowViewSize = new Size(600, 460);
        public static Size LEDBigWindowViewSize = new Size(390, 260);
        public static Size UserDefineWindowViewSize = new Size(200, 150);
        public static Size CellPhoneWindowViewSize = new Size(400, 300);
        public static Size CloseAPPWindowViewSize = new Size(400, 460);
        public static Size OSDInfoWindowViewSize = new Size(600, 420);
        public static Size JLEDWindowViewSize = new Size(300, 200);
        public static Size InformationWindowViewSize = new Size(200, 150);

        #region "Display scene"
        public static SceneSelection CurrentScene = SceneSelection.STANDARD;
        public static bool bChangeEyereset = false;
        /// <summary>
        /// Four rows (all, red, green, blue) of gamma, contrast, brightness and level.
        /// </summary>
        public static List<double[]> customSliderValue = new List<double[]>();
        public static RGBSelection customRGBSelection = RGBSelection.ALL;
        public static Gdi32dll.RAMP rampCustom = new Gdi32dll.RAMP(0);
        public static IntPtr DesktopDC = IntPtr.Zero;
        #endregion

        /// <summary>
        /// The OSD server client of the system's bitness.
        /// </summary>
        public static dynamic GamingOSD = Environment.Is64BitOperatingSystem ? (object)new OSDx64() : new OSDx86();
        public static ActiveXOption ActiveX_Option = new ActiveXOption();

        #region "VR"
        /// <summary>
        /// 0 off, 1 on with a VR headset (-vr), 2 on without.
        /// </summary>
        public static int iVR_Mode = 0;
        public static bool bVR_Detect = false;
        public static bool bVR_Continue = false;
        #endregion

        public static bool bMBSupportOSD = false;
        public static bool bGamingSupportLED = false;
        /// <summary>
        /// Whether the app drives the graphics card fans; cleared when the user keeps another fan
        /// tool in charge (Detect_Afterburner).
        /// </summary>
        public static bool bVGA_FanMonitor = true;
        #endregion

        #region "Objects"
        public Class_Adjust_UI_DPI Adjust_UI_DPI = new Class_Adjust_UI_DPI();
        public Class_LogMessage LogMessage = null;
        public Class_Registry Registry = null;
        public Class_Fun_VGA Fun_VGA = null;
        public Class_Fun_MB Fun_MB = null;
        public ScenaMaxManager scena = new ScenaMaxManager();
        public osditme osditme = new osditme();
        public System.Windows.Forms.NotifyIcon notifyIcon = null;
        public StringBuilder _StringBuilder = new StringBuilder();
        public Window_Debug _Window_Debug = null;
        private Class_Web_Server WebServer = null;
        private DispatcherTimer Timer_Monitor = null;
        private PerformanceCounter CPU_Counter = null;
        #endregion

        #region "State"
        /// <summary>
        /// "OC", "Gaming", "Silent" or "None".
        /// </summary>
        public string MB_Mode = "None";
        public string VGA_Mode = "None";
        public bool Support_MB = false;
        public bool Support_VGA = false;
        public bool Support_ASUS_MB = false;
        public bool bOC_Support = false;
        #endregion

        #region "Windows"
        public Window_Combo_2 window_Combo_2 = null;
        public Window_Function_Select window_Function_Select = null;
        public Window_Information window_Information = null;
        public Window_OSD_Info window_OSD_Info = null;
        public Window_LED_JLED window_LED_JLED = null;
        public Window_CloseAPP window_CloseAPP = null;
        public Window_ReStart_Alert window_ReStart_Alert = null;
        public Window_VR_System_Alert window_VR_System_Alert = null;
        public Window_Eyereset window_Eyereset = null;
        public Window_ZeroFrozr window_ZeroFrozr = null;
        public Window_LED_Function window_LED_Function = null;
        public Window_OSD window_OSD = null;
        public Window_VR window_VR = null;
        public Window_CellPhone window_CellPhone = null;
        #endregion

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            string sArgument = e.Args.Length > 0 ? e.Args[0] : "";

            LogMessage = new Class_LogMessage(this);
            Registry = new Class_Registry();
            LogMessage.WriteErrLog("=== Gaming APP start " + sArgument + " ===");

            // 010 allows one Gaming APP per user: it compares running processes with the id kept
            // under the user's name.
            string[] User = WindowsIdentity.GetCurrent().Name.Split('\\');
            Registry.SetKeyValue("", User[User.Length - 1], Process.GetCurrentProcess().Id.ToString(), RegistryValueKind.String);

            if (sArgument.Equals("--debug" + DateTime.Now.ToString("MM")))
            {
                WriteToLog = true;
                _Window_Debug = new Window_Debug(this);
                _Window_Debug.Show();
            }
            bVR_Detect = sArgument.Equals("-vr");

            MemorySize = Convert.ToDouble(WMIValue("root\\CIMV2", "SELECT TotalPhysicalMemory FROM Win32_ComputerSystem", "TotalPhysicalMemory", "0")) / (1024 * 1024 * 1024);

            // Board and graphics cards against Support.cfg.
            Class_Support_Cfg Support_Cfg = new Class_Support_Cfg();
            bool bCfg = Support_Cfg.Load(CurrentWorkPath + "Support.cfg");
            Fun_MB = new Class_Fun_MB(this);
            Fun_VGA = new Class_Fun_VGA(this);
            Support_MB = bCfg && Fun_MB.Compare_Support_MB(Support_Cfg.List_Motherboard);
            Support_ASUS_MB = Fun_MB.MB_Info.Manufacturer.ToUpper().IndexOf("ASUS") >= 0;
            LogMessage.WriteErrLog("Motherboard : " + Fun_MB.MB_Info.Manufacturer + " " + Fun_MB.MB_Info.Product);
            Support_VGA = bCfg && Fun_VGA.Compare_Support_VGA(Support_Cfg.List_Graphics, Support_Cfg.List_GraphicsNumber) && Fun_VGA.Init_VGA();
            strColorSkin = Fun_VGA.iColorSkin == -1 ? "Snow/" : "";
            LogMessage.WriteErrLog("Support MB : " + Support_MB + ", Support VGA : " + Support_VGA);

            MB_Mode = ModeOrNone(Registry.GetKeyValue("", "MB_Mode"));
            VGA_Mode = ModeOrNone(Registry.GetKeyValue("", "VGA_Mode"));
            if (Support_VGA)
                ApplyVGAMode(VGA_Mode.Equals("None") ? (Fun_VGA.Default_OCMode ? "OC" : "Gaming") : VGA_Mode, true);

            // Display scenes: the saved scene and custom sliders come from the scene manager's
            // store, which holds the four default rows even when the screen's ramp cannot be read.
            if (!scena.Init())
                LogMessage.WriteErrLog("Display gamma ramp unavailable.");
            CurrentScene = scena.CurrentScene;
            customSliderValue = ScenaMaxManager.savedCustomSliderValue;
            customRGBSelection = ScenaMaxManager.savedCustomRGBSelection;
            rampCustom = ScenaMaxManager.rampCustom;
            DesktopDC = ScenaMaxManager.DesktopDC;

            // LED parts and the phone companion settings of the support library.
            CLEDParser.LoadData();
            bGamingSupportLED = CLEDParser.List_PartItem.Count > 0;
            SupportModule.DataCenter.FN_LED = bGamingSupportLED;
            SupportModule.DataCenter.FNStatus = new byte[] { 0x01, (byte)(bGamingSupportLED ? 0x01 : 0x00) };
            SupportModule.DataCenter.DisplayName = Registry.GetKeyValue("", "Cell Phone Name");
            SupportModule.DataCenter.VerifyCode = Registry.GetKeyValue("", "Cell Phone Password");

            CreateWindows();

            switch (sArgument)
            {
                case "-oc": window_Combo_2.RadioButton_OC_Click(true); break;
                case "-gaming": window_Combo_2.RadioButton_Gaming_Click(true); break;
                case "-silent": window_Combo_2.RadioButton_Silent_Click(true); break;
                case "-vr": window_VR.Show(); break;
            }

            // The phone companion server: a failure there (no address, port or permission) is
            // logged and leaves the rest of the app running.
            WebServer = new Class_Web_Server(this);
            new Thread(() =>
            {
                try
                {
                    WebServer.StartListener();
                }
                catch (Exception ex)
                {
                    LogMessage.WriteErrLog(ex);
                }
            }) { IsBackground = true }.Start();

            App_Status = true;
            Timer_Monitor = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(1) };
            Timer_Monitor.Tick += Timer_Monitor_Tick;
            Timer_Monitor.Start();
        }

        /// <summary>
        /// The main window first: the function window and the tool windows read it. The tool
        /// windows the VR and OSD windows use are made here too, before anything else reaches them.
        /// </summary>
        private void CreateWindows()
        {
            window_Combo_2 = new Window_Combo_2(this);
            // The older-style windows (information, introduction) are resized by this ratio.
            Adjust_UI_DPI.Detect_Screen_DPI(window_Combo_2, 2);
            window_Function_Select = new Window_Function_Select(this);
            window_Information = new Window_Information(this);
            window_OSD_Info = new Window_OSD_Info(this);
            window_LED_JLED = new Window_LED_JLED(this);
            window_CloseAPP = new Window_CloseAPP(this);
            window_Eyereset = new Window_Eyereset(this);
            window_ZeroFrozr = new Window_ZeroFrozr(this);
            window_OSD = new Window_OSD(this);
            window_VR = new Window_VR(this);
            window_LED_Function = new Window_LED_Function(this);
            WatchUSB("__InstanceCreationEvent");
            WatchUSB("__InstanceDeletionEvent");

            notifyIcon = new System.Windows.Forms.NotifyIcon();
            using (Stream stream = GetResourceStream(new Uri("pack://application:,,,/Resources/GamingAPP.ico")).Stream)
                notifyIcon.Icon = new System.Drawing.Icon(stream);
            notifyIcon.Text = "PELRAVEL Gaming APP";
            notifyIcon.DoubleClick += (sender, e) =>
            {
                notifyIcon.Visible = false;
                window_Combo_2.Visibility = Visibility.Visible;
                window_Combo_2.Activate();
            };

            window_Combo_2.Show();
            if (File.Exists(CurrentWorkPath + "Show"))
                new Window_Introduction(this) { Show_Never = true, WindowStartupLocation = WindowStartupLocation.CenterScreen }.Show();
        }

        /// <summary>
        /// LED parts on USB come and go with their devices.
        /// </summary>
        private void WatchUSB(string sEvent)
        {
            try
            {
                ManagementEventWatcher watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM " + sEvent + " WITHIN 2 WHERE TargetInstance ISA 'Win32_PnPEntity'"));
                watcher.EventArrived += window_LED_Function.USBEventWatcher_EventArrived;
                watcher.Start();
            }
            catch (Exception ex)
            {
                LogMessage.WriteErrLog(ex);
            }
        }

        private static string ModeOrNone(string sMode)
        {
            return (sMode == "OC" || sMode == "Gaming" || sMode == "Silent") ? sMode : "None";
        }

        /// <summary>
        /// Puts the cards in a mode ("None" leaves them alone); with bAuto, as when the mode is
        /// put back rather than chosen, the SNow state is kept and other fan tools are not asked
        /// about.
        /// </summary>
        public void ApplyVGAMode(string sMode, bool bAuto)
        {
            if (sMode.Equals("OC"))
                Fun_VGA.Set_OC_Mode(bAuto);
            else if (sMode.Equals("Gaming"))
                Fun_VGA.Set_Gaming_Mode(bAuto);
            else if (sMode.Equals("Silent"))
                Fun_VGA.Set_Silent_Mode(bAuto);
        }

        private void Timer_Monitor_Tick(object sender, EventArgs e)
        {
            _StringBuilder.Clear();
            Fun_VGA.Monitor();
            if (scena.isHdrEnabled)
                scena.SetHDRGamma();
            if (!osditme.Clear)
            {
                string sOSDText = BuildOSDText();
                if (sOSDText.Length > 0)
                    GamingOSD.SetDispString(sOSDText);
            }
            window_Combo_2.UpdateMonitor();
        }

        /// <summary>
        /// One line for each item chosen in the OSD window, e.g. "CPU Usage : 12 %". FPS is drawn
        /// by the OSD server itself.
        /// </summary>
        private string BuildOSDText()
        {
            List<string> Items = new List<string>();
            if (osditme.CPUUsage)
            {
                if (CPU_Counter == null)
                    CPU_Counter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
                Items.Add(string.Format("CPU Usage : {0:0} %", CPU_Counter.NextValue()));
            }
            if (osditme.CPUFrequency) Items.Add("CPU Frequency : " + Fun_MB.Get_CPU_Frequency() + " MHz");
            if (osditme.CPUTemperature) Items.Add("CPU Temperature : " + Fun_MB.Get_CPU_Temperature() + " ℃");
            if (osditme.CPUFan) Items.Add("CPU Fan : " + Fun_MB.Get_CPU_Fan() + " RPM");
            if (osditme.CPUVoltage) Items.Add("CPU Voltage : " + Fun_MB.Get_CPU_Voltage().ToString("0.000", CultureInfoUS) + " V");
            if (osditme.DRAMUsage) Items.Add("DRAM Usage : " + Fun_MB.Get_DRAM_Usage() + " %");
            if (osditme.DRAMFrequency) Items.Add("DRAM Frequency : " + Fun_MB.Get_DRAM_Frequency() + " MHz");
            if (osditme.VRAMUsage) Items.Add("VRAM Usage : " + Fun_VGA.Get_VRAM_Performance(0) + " %");
            if (osditme.VRAMFrequency) Items.Add("VRAM Frequency : " + Fun_VGA.GetCurrentVRAMClock(0) + " MHz");
            if (osditme.GPUUsage) Items.Add("GPU Usage : " + Fun_VGA.Get_GPU_Usage(0) + " %");
            if (osditme.GPUVol) Items.Add("GPU Voltage : " + Fun_VGA.Get_Current_Vol(0).ToString("0.000", CultureInfoUS) + " V");
            if (osditme.GPUTemperature) Items.Add("GPU Temperature : " + Fun_VGA.Get_Temperature(0) + " ℃");
            if (osditme.GPUFrequency) Items.Add("GPU Frequency : " + Fun_VGA.GetCurrentGPUClock(0) + " MHz");
            if (osditme.GPUFan) Items.Add("GPU Fan : " + Fun_VGA.Get_Current_Fan(0) + " %");
            return string.Join("\n", Items);
        }

        /// <summary>
        /// The first value of a WMI property, as text; sDefault when there is none.
        /// </summary>
        public static string WMIValue(string sScope, string sQuery, string sProperty, string sDefault)
        {
            try
            {
                foreach (ManagementObject mo in new ManagementObjectSearcher(sScope, sQuery).Get())
                    if (mo[sProperty] != null)
                        return mo[sProperty].ToString();
            }
            catch (Exception)
            {
            }
            return sDefault;
        }

        /// <summary>
        /// Tears down once: VR settings and the display scene are put back, the web server,
        /// tray icon and graphics libraries released; then the process ends.
        /// </summary>
        public void CloseAPP()
        {
            if (App_Status)
            {
                App_Status = false;
                Timer_Monitor.Stop();
                if (iVR_Mode != 0)
                    window_VR.CloseFunction();
                window_Eyereset.EndFunction();
                scena.Close();
                WebServer.Dispose();
                notifyIcon.Dispose();
                Fun_VGA.Destroy();
                LogMessage.WriteErrLog("Gaming APP Stop work.");
            }
            Environment.Exit(0);
        }

        public void ReStart_Computer()
        {
            LogMessage.WriteErrLog("Restart computer.");
            Process.Start(new ProcessStartInfo(Path.Combine(Environment.SystemDirectory, "shutdown.exe"), "/r /t 0") { CreateNoWindow = true, UseShellExecute = false });
        }

        /// <summary>
        /// While another graphics OC tool (Afterburner) runs, the user decides whether Gaming APP
        /// still drives the card fans (App.bVGA_FanMonitor).
        /// </summary>
        public void Detect_Afterburner()
        {
            foreach (Process process in Process.GetProcesses())
            {
                if (process.ProcessName.IndexOf("Afterburner", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    AskFanControl();
                    return;
                }
            }
        }

        private void AskFanControl()
        {
            new Window_VGA_FanMonitor_Alert(this) { WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog();
        }

        /// <summary>
        /// dScaling is the height of the window's monitor in device-independent units over 1080,
        /// so a 1920x1080 monitor at 100% gives 1 and a 2560x1440 one 1.33.
        /// </summary>
        public static void GetResolutionAndDpi(Window window)
        {
            System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(window).Handle);
            PresentationSource source = PresentationSource.FromVisual(window);
            double dDeviceScale = source != null ? source.CompositionTarget.TransformToDevice.M22 : 1;
            dScaling = screen.Bounds.Height / dDeviceScale / 1080;
        }

        /// <summary>
        /// Keeps the scene and the custom sliders in the scene manager's store for the next start.
        /// </summary>
        public static void SaveUserData()
        {
            App app = (App)Current;
            app.scena.CurrentScene = CurrentScene;
            ScenaMaxManager.savedCustomSliderValue = customSliderValue;
            ScenaMaxManager.savedCustomRGBSelection = customRGBSelection;
            ScenaMaxManager.rampCustom = rampCustom;
            app.scena.SaveUserSettings();
        }
    }
}
