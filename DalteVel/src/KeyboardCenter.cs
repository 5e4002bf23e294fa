using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace DalteVel
{
    /// <summary>
    /// Runs the hotkey bound to a pressed key: a Windows key function, opening a file, typing a
    /// login, or a Smart key (a Gaming APP mode). Macros ("Hotkeys") are played by the driver.
    /// The work runs on a pool thread, so that the keyboard hook returns at once.
    /// </summary>
    public class KeyboardCenter
    {
        //鍵名: the hook's key names as the list stores them (MainWindow.GetHotKeyString)
        private static readonly Dictionary<string, string> KeyNames = new Dictionary<string, string>
        {
            { "Oem3", "`" }, { "D1", "1" }, { "D2", "2" }, { "D3", "3" }, { "D4", "4" }, { "D5", "5" },
            { "D6", "6" }, { "D7", "7" }, { "D8", "8" }, { "D9", "9" }, { "D0", "0" },
            { "OemMinus", "-" }, { "OemPlus", "=" }, { "OemOpenBrackets", "[" }, { "Oem6", "]" },
            { "Oem5", "\\" }, { "Oem1", ";" }, { "OemQuotes", "'" }, { "OemComma", "," },
            { "OemPeriod", "." }, { "OemQuestion", "/" },
            { "Divide", "NumPad /" }, { "Multiply", "NumPad *" }, { "Subtract", "NumPad -" },
            { "Add", "NumPad +" }, { "Decimal", "NumPad ." }, { "Pause", "Break" }
        };

        //Windows 鍵功能 (Win + key), in the order of DataCenter.Page_Windows_Item_Name
        private static readonly byte[] WindowsKeys = new byte[] { 0x44, 0x45, 0x52, 0x4D, 0x53 };
        //Smart 鍵: Gaming APP modes, in the order of DataCenter.Page_Smart_Item_Name
        private static readonly string[] SmartArguments = new string[] { "-silent", "-gaming", "-oc" };

        private static readonly string[] Performed = new string[] { "Windows", "Open", "Login", "Smart" };

        private const byte VK_LWIN = 0x5B;
        private const uint KEYEVENTF_KEYUP = 0x0002;
        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        public bool Analysis_InputKey(string keyName)
        {
            string _Hotkey;
            if (!KeyNames.TryGetValue(keyName, out _Hotkey))
                _Hotkey = keyName;

            foreach (DataCenter.MyHotkeysList _MyHotkeys in DataCenter.List_MyHotkeysList)
            {
                if (_MyHotkeys.Hotkey == _Hotkey && Array.IndexOf(Performed, _MyHotkeys.Type) >= 0)
                {
                    ThreadPool.QueueUserWorkItem(_ => Run_Hotkey(_MyHotkeys));
                    return true;
                }
            }
            return false;
        }

        private void Run_Hotkey(DataCenter.MyHotkeysList _MyHotkeys)
        {
            try
            {
                switch (_MyHotkeys.Type)
                {
                    case "Windows":
                        {
                            byte _Key = WindowsKeys[_MyHotkeys.Type_index - 1];
                            keybd_event(VK_LWIN, 0, 0, UIntPtr.Zero);
                            keybd_event(_Key, 0, 0, UIntPtr.Zero);
                            keybd_event(_Key, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                            keybd_event(VK_LWIN, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                            break;
                        }
                    case "Open":
                        Process.Start(_MyHotkeys.FilePath);
                        break;
                    case "Login":
                        {
                            string _Keys = Escape(_MyHotkeys.ID);
                            for (int i = 0; i < Convert.ToInt32(_MyHotkeys.TabCount); i++)
                                _Keys += "{TAB}";
                            System.Windows.Forms.SendKeys.SendWait(_Keys + Escape(_MyHotkeys.Password));
                            break;
                        }
                    case "Smart":
                        Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GamingAPP.exe"), SmartArguments[_MyHotkeys.Type_index - 1]);
                        break;
                }
            }
            catch (Exception ex)
            {
                string _Debug_message = string.Format("Exception : {0}", ex.Message);
                Console.WriteLine(_Debug_message);
            }
        }

        //SendKeys 特殊字元
        private static string Escape(string _Text)
        {
            string _Result = string.Empty;
            foreach (char _Char in _Text ?? string.Empty)
                _Result += "+^%~(){}[]".IndexOf(_Char) >= 0 ? "{" + _Char + "}" : _Char.ToString();
            return _Result;
        }
    }
}
