/*
 * Locates three companion executables, launches them, and starts the first one with a command-line
 * switch that applies an overclocking mode. The paths are built once, from environment folders,
 * when the type initializes. CheckXSplitExist can later replace one of them with its fallback
 * location. ApplyOCMode maps a mode name to an OCType and then to an argument. It does nothing
 * when the app is missing or the name is unknown.
 */
using GamingCenter.CtrlDaulMonitor;
using GamingCenter.Helper;
using GamingCenter.Interface;
using GamingCenter.MultiLanguage;
using System;
using System.IO;
using System.Windows;
using System.Threading.Tasks;

namespace GamingCenter.CtrlVGA_OC
{
    internal class VGAOCSetting
    {
        /// <summary>
        /// Static initializers run in textual order. These fields must stay above DragonEyePath,
        /// which reads programFiles; placed below it, that path would be built without its folder
        /// prefix.
        /// </summary>
        private static string programFiles = Environment.ExpandEnvironmentVariables("%ProgramW6432%");
        private static string programFilesX86 = Environment.ExpandEnvironmentVariables("%ProgramFiles(x86)%");

        public static string GamingAppPath = AppSetting.APPFolder + "\\GamingApp\\GamingAPP.exe";
        public static string XSplitPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\SplitmediaLabs\\XSplit Gamecaster\\XSplit.Gamecaster.exe";
        /// <summary>
        /// Fallback location that CheckXSplitExist tries when the file is not under the
        /// ProgramFiles special folder.
        /// </summary>
        public static string XSplit64Path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\SplitmediaLabs\\XSplit Gamecaster\\XSplit.Gamecaster.exe";
        public static string DragonEyePath = programFiles + "\\PELRAVEL\\DragonEye\\DragonEye.exe";

        private static IntPtr currentWindow = IntPtr.Zero;

        /// <summary>
        /// Copies of the mode names taken at type initialization. GetOCType compares incoming modes
        /// against them.
        /// </summary>
        public static string OCMode = ModeFeatures.OverClockingOC;
        public static string GamingMode = ModeFeatures.OverClockingGaming;
        public static string SilentMode = ModeFeatures.OverClockingSilent;

        public enum OCType
        {
            OC,
            Gaming,
            Silent,
            Null
        }

        public static void ApplyOCMode(string mode)
        {
            if (!File.Exists(GamingAppPath))
            {
                return;
            }

            // Example: a mode equal to GamingMode gives OCType.Gaming and the argument -gaming,
            // which is passed to the launch. A mode that matches none of the names gives
            // OCType.Null, an empty argument and an early return. The mode must not be null,
            // because GetOCType calls Equals on it.
            if (GetArguments(GetOCType(mode)) == string.Empty)
            {
                return;
            }

            ProcessHelper.LaunchWithArgForOC(GamingAppPath, GetArguments(GetOCType(mode)));

            Task task = new Task(() => { Win32API.FindWindow(null, "PELRAVEL Gaming APP"); });
            task.Start();
        }

        private static OCType GetOCType(string mode)
        {
            if (mode.Equals(OCMode))
            {
                return OCType.OC;
            }
            else if (mode.Equals(GamingMode))
            {
                return OCType.Gaming;
            }
            else if (mode.Equals(SilentMode))
            {
                return OCType.Silent;
            }

            return OCType.Null;
        }

        private static string GetArguments(OCType mode)
        {
            // OCType.Null falls through the switch and keeps the empty string, which ApplyOCMode
            // treats as no mode.
            string arg = string.Empty;
            switch (mode)
            {
                case OCType.Gaming:
                    arg = "-gaming";
                    break;
                case OCType.OC:
                    arg = "-oc";
                    break;
                case OCType.Silent:
                    arg = "-silent";
                    break;
            }

            return arg;
        }

        public static bool CheckXSplitExist()
        {
            if (File.Exists(XSplitPath))
            {
                return true;
            }
            else if (File.Exists(XSplit64Path))
            {
                // Overwrites the public path so that later LaunchApp calls with XSplitPath use the
                // file that was found. Once replaced, the first location is not checked again.
                XSplitPath = XSplit64Path;
                return true;
            }

            return false;
        }

        public static bool CheckDragonEyeExist()
        {
            if (File.Exists(DragonEyePath))
            {
                return true;
            }

            return false;
        }

        public static bool CheckGamingAppExist()
        {
            if (File.Exists(GamingAppPath))
            {
                return true;
            }

            return false;
        }

        public static void LaunchApp(string path)
        {
            // A missing file is ignored without any message.
            if (File.Exists(path))
            {
                ProcessHelper.Launch(path);
            }
        }

        public static void SetWindowOnTop(string name)
        {
            int hWnd = (int)Win32API.FindWindow(null, name);

            // An hWndInsertAfter of 0 places the window at the top of the z-order. The flags keep
            // its position and size and show it.
            Win32API.SetWindowPos(hWnd, 0, 0, 0, 0, 0, Win32API.SWP_NOMOVE | Win32API.SWP_NOSIZE | Win32API.SWP_SHOWWINDOW);
        }
    }
}
