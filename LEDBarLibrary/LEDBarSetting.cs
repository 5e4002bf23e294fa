// Part of LEDBarLibrary (see LEDBarMsg.cs): the LED bar settings, one store under
// HKCU\Software\LEDBar that 003 writes and 005 reads. Colours are kept as 0xRRGGBB numbers; the
// per-LED list of 003's static page is kept in the subkey LEDNum, values "1".."6".
using System.Collections.Generic;
using System.Windows.Media;
using Microsoft.Win32;

namespace LEDBarLibrary
{
    /// <summary>
    /// Every accessor opens the key afresh on each call and caches nothing, so a value one program
    /// writes is seen on the other's next read. Only LEDNumList holds state in memory:
    /// LoadLEDNumList fills it and SaveLEDNumList writes it back.
    /// </summary>
    public class LEDBarSetting
    {
        private const string KeyPath = @"Software\LEDBar";
        private const string LEDNumKeyPath = KeyPath + @"\LEDNum";
        /// <summary>
        /// Bounds the 1..6 loops of SyncLEDNumList and LoadLEDNumList. SaveLEDNumList instead
        /// writes whatever keys the dictionary holds.
        /// </summary>
        private const int LED_COUNT = 6;

        /// <summary>
        /// Colour of each LED of 003's static page, keyed "1".."6", as Color.ToString() gives it.
        /// </summary>
        public static Dictionary<string, string> LEDNumList = new Dictionary<string, string>();

        public static int GetMode()
        {
            // A missing key, a missing value, or a value not stored as a DWORD reads as STATIC.
            return GetInt("Mode", (int)LEDBarMsg.Mode.STATIC);
        }

        /// <summary>
        /// An audio mode is also kept as the last audio choice that GetAudioSettingState returns.
        /// </summary>
        public static void SetMode(int mode)
        {
            SetInt("Mode", mode);
            // The range 20..24 covers exactly the five audio effects from AUDIO_SPECTRUM to FPS.
            // For example, SetMode(22) stores 22 under both Mode and AudioMode, while SetMode(3)
            // stores it only under Mode.
            if (mode >= (int)LEDBarMsg.Mode.AUDIO_SPECTRUM && mode <= (int)LEDBarMsg.Mode.FPS)
            {
                SetInt("AudioMode", mode);
            }
        }

        public static bool GetLedBarEnable()
        {
            // The bar counts as enabled until a 0 is stored.
            return GetInt("Enable", 1) != 0;
        }

        public static void SetLedBarEnable(bool enable)
        {
            SetInt("Enable", enable ? 1 : 0);
        }

        public static bool GetS3Mode()
        {
            return GetInt("S3Mode", 0) != 0;
        }

        public static void SetS3Mode(bool on)
        {
            SetInt("S3Mode", on ? 1 : 0);
        }

        /// <summary>
        /// False, and color the default colour, while no colour was selected.
        /// </summary>
        public static bool GetSelectedColor(out Color color)
        {
            int rgb = GetInt("SelectedColor", -1);
            // -1 is the missing-value default. A stored colour is never negative, because
            // SetSelectedColor packs at most 0xFFFFFF.
            if (rgb < 0)
            {
                color = GetDefaultColor();
                return false;
            }
            // Each shift is cut to its low 8 bits by the byte cast, so 0x3366FF gives R 0x33, G
            // 0x66 and B 0xFF.
            color = Color.FromRgb((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
            return true;
        }

        public static void SetSelectedColor(Color color)
        {
            // Alpha is dropped, so a translucent colour reads back fully opaque.
            SetInt("SelectedColor", (color.R << 16) | (color.G << 8) | color.B);
        }

        public static Color GetDefaultColor()
        {
            return Color.FromRgb(255, 0, 0);
        }

        public static int GetDynamicSettingState()
        {
            // Defaults to BREATH (3) until SetDynamicSettingStatus stores a value. SetMode never
            // changes this value.
            return GetInt("DynamicMode", (int)LEDBarMsg.Mode.BREATHING);
        }

        public static void SetDynamicSettingStatus(int mode)
        {
            SetInt("DynamicMode", mode);
        }

        public static int GetAudioSettingState()
        {
            return GetInt("AudioMode", (int)LEDBarMsg.Mode.AUDIO_SPECTRUM);
        }

        /// <summary>
        /// The LED picked on 003's static page, 0 while none was.
        /// </summary>
        public static int GetLedNum()
        {
            int num;
            // A missing, empty or non-numeric value fails TryParse and gives 0.
            return int.TryParse(GetString("LedNum"), out num) ? num : 0;
        }

        public static void SetLedNumber(string num)
        {
            // Stored as a string, unlike the DWORD values; GetLedNum parses it back.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue("LedNum", num);
            }
        }

        public static bool GetLedSelectAll()
        {
            return GetInt("LedSelectAll", 0) != 0;
        }

        public static void SetLedSelectAll(bool all)
        {
            SetInt("LedSelectAll", all ? 1 : 0);
        }

        public static bool GetVRDeviceEnable()
        {
            return GetInt("VRDeviceEnable", 0) != 0;
        }

        /// <summary>
        /// Gives every LED that has no stored colour yet the default colour.
        /// </summary>
        public static void SyncLEDNumList()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(LEDNumKeyPath))
            {
                for (int i = 1; i <= LED_COUNT; i++)
                {
                    // Only absent values are written, so colours already chosen survive. Each
                    // default is red's Color.ToString() text, the same form LEDNumList holds.
                    if (key.GetValue(i.ToString()) == null)
                    {
                        key.SetValue(i.ToString(), GetDefaultColor().ToString());
                    }
                }
            }
        }

        public static void LoadLEDNumList()
        {
            LEDNumList.Clear();
            // CreateSubKey is used rather than OpenSubKey, so the first load creates an empty
            // LEDNum key instead of getting null. The dictionary is cleared first, so values
            // missing from the registry do not linger.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(LEDNumKeyPath))
            {
                for (int i = 1; i <= LED_COUNT; i++)
                {
                    object value = key.GetValue(i.ToString());
                    if (value != null)
                    {
                        LEDNumList[i.ToString()] = value.ToString();
                    }
                }
            }
        }

        public static void SaveLEDNumList()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(LEDNumKeyPath))
            {
                // Keys outside "1".."6" are written too, but LoadLEDNumList reads only those six
                // back.
                foreach (KeyValuePair<string, string> led in LEDNumList)
                {
                    key.SetValue(led.Key, led.Value);
                }
            }
        }

        private static int GetInt(string name, int defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                object value = (key == null) ? null : key.GetValue(name);
                // Only a DWORD value unboxes as int. A string value or a missing one gives the
                // caller's default.
                return (value is int) ? (int)value : defaultValue;
            }
        }

        private static void SetInt(string name, int value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                // CreateSubKey opens the key for writing and creates it on first use.
                key.SetValue(name, value, RegistryValueKind.DWord);
            }
        }

        private static string GetString(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                object value = (key == null) ? null : key.GetValue(name);
                return (value == null) ? string.Empty : value.ToString();
            }
        }
    }
}
