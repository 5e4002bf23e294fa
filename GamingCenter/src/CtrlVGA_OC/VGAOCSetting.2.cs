/*
 * Turns overclocking mode names into command-line switches for a bundled program and launches it.
 * Mode names come from ModeFeatures, and GetOCType maps them to OCType. GetArguments maps that to
 * "-oc", "-gaming" or "-silent", with an empty string for any other mode. Launches silently do
 * nothing when the target file is missing. CheckXSplitExist can rewrite the public XSplitPath, so
 * later launches use whichever install it found.
 */
using GamingCenter.CtrlDaulMonitor;
using System;
using System.IO;

namespace GamingCenter.CtrlVGA_OC
{
    class VGAOCSetting
    {
        public static string OCMode = ModeFeatures.OverClockingOC;
        public static string GamingMode = ModeFeatures.OverClockingGaming;
        public static string SilentMode = ModeFeatures.OverClockingSilent;

        /// <summary>
        /// Plain concatenation, so APPFolder must not already end in a backslash or the path will
        /// contain a double one.
        /// </summary>
        public static  string GamingAppPath = AppSetting.APPFolder + @"\GamingApp\GamingAPP.exe";
        /// <summary>
        /// The two streaming-program paths differ only in their base folder: ProgramFiles for this
        /// one and ProgramFilesX86 for the other.
        /// </summary>
        public static string XSplitPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\SplitmediaLabs\XSplit Gamecaster\XSplit.Gamecaster.exe";
        public static string XSplit64Path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\SplitmediaLabs\XSplit Gamecaster\XSplit.Gamecaster.exe";
        static IntPtr currentWindow = IntPtr.Zero;

        public enum OCType
        {
            OC,
            Gaming,
            Silent,
            Null
        }

        /// <summary>
        /// Quietly returns when the program is missing or the mode matches none of the three names,
        /// so callers get no sign of failure.
        /// </summary>
        public static void ApplyOCMode(string mode)
        {
            if (!File.Exists(GamingAppPath))
            {
                return;
            }
            if (GetArguments(GetOCType(mode)).Equals(string.Empty))
            {
                return;
            }
            ProcessHelper.LaunchWithArgForOC(GamingAppPath, GetArguments(GetOCType(mode)));
        }
        /// <summary>
        /// Mode names are compared exactly and case-sensitively. A null mode throws on the first
        /// Equals call.
        /// </summary>
        private static OCType GetOCType(string mode)
        {
            if (mode.Equals(OCMode))
            {
                return OCType.OC;
            }
            if (mode.Equals(GamingMode))
            {
                return OCType.Gaming;
            }
            if (mode.Equals(SilentMode))
            {
                return OCType.Silent;
            }
            return OCType.Null;
        }
        private static string GetArguments(OCType mode)
        {
            string borderType = string.Empty;
            switch (mode)
            {
                case OCType.Gaming:
                    borderType = "-gaming";
                    break;
                case OCType.OC:
                    borderType = "-oc";
                    break;
                case OCType.Silent:
                    borderType = "-silent";
                    break;
                default:
                    break;
            }
            return borderType;
        }

        /// <summary>
        /// On a hit in the second folder, this permanently replaces XSplitPath for the rest of the
        /// process, so the first folder is not checked again on later calls.
        /// </summary>
        public static bool CheckXSplitExist()
        {
            if (File.Exists(XSplitPath))
            {
                return true;
            }
            if (File.Exists(XSplit64Path))
            {
                XSplitPath = XSplit64Path;
                return true;
            }
            return false;
        }

        public static void LaunchApp(string path)
        {
            if (File.Exists(path))
            {
                ProcessHelper.Launch(path);
            }
        }
    }
}
