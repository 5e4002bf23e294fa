using System.Collections.Generic;

namespace DalteVel
{
    /// <summary>
    /// The program's shared state: focus of the edit fields, modifier keys, switch state, the
    /// hotkey list and the page rows.
    /// </summary>
    public static class DataCenter
    {
        public class PageName
        {
            public string _PageName { get; set; }
        }

        public class MyHotkeysList
        {
            public string Type;             //Hotkeys, Windows, Open, Login, Smart
            public int Type_index;
            public string Hotkey;
            public string Defkey;
            public string DelayTime;        //x 100 ms
            public string FilePath;
            public string DisplayName;
            public string ID;
            public string TabCount;
            public string Password;
        }

        //焦點 (edit field that takes keys, row index)
        public static string Focus_Item = string.Empty;
        public static string Focus_Index = string.Empty;
        public static string DefineOutput = string.Empty;
        public static bool NoMessageWait = true;

        public static bool pressLCtrl = false;
        public static bool pressLShift = false;
        public static bool pressLAlt = false;
        public static bool pressRCtrl = false;
        public static bool pressRShift = false;
        public static bool pressRAlt = false;
        public static bool snapshot = false;
        public static bool stop_hook = false;

        //開關 ON at start, as the window shows it
        public static bool HotKeys_Status = true;
        public static bool HotKeys_Support = true;

        //已安裝的程式
        public static bool CommandCenter = false;
        public static bool GamingAPP = false;
        public static bool LiveUpdate = false;
        public static bool Fastboot = false;

        //Macro 容量 (one count per Hotkeys row)
        public const int HotkeysCount = 8;
        public static int maxBytes = 64;
        public static int[] byteCount = new int[HotkeysCount];
        //Delay of each Hotkeys row; [8] = Hotkeys page changed
        public static int[] ComboBoxSelect = new int[HotkeysCount + 1];

        public static List<string> List_HookBuffer = new List<string>();
        public static List<string> List_Hotkeys_Input = new List<string>();
        public static List<MyHotkeysList> List_MyHotkeysList = new List<MyHotkeysList>();

        //Smart keys: display names; the 3rd is renamed by Command Center's OC Genie
        public static string[] Page_Smart_Item_Name = new string[] { "Silent Mode", "Gaming Mode", "OC Mode" };
        //Windows keys: resource keys of App.xaml
        public static string[] Page_Windows_Item_Name = new string[] { "ML_Windows_Desktop", "ML_Windows_Explorer", "ML_Windows_Run", "ML_Windows_Minimize", "ML_Windows_Search" };

        public static IniProcessor _IniProcessor = new IniProcessor();
        public static ServiceClient _ServiceClient = new ServiceClient();

        //頁面的列: the rows (WPF controls) are held in their own class, so that DataCenter loads without WPF
        private static class Rows
        {
            public static UC_Page_Hotkeys_Item[] Hotkeys = null;
            public static UC_Page_Windows_Item[] Windows = null;
            public static UC_Page_Windows_Open_Item Windows_Open = null;
            public static UC_Page_Smart_Item[] Smart = null;
        }
        public static UC_Page_Hotkeys_Item[] _UC_Page_Hotkeys_Item { get { return Rows.Hotkeys; } set { Rows.Hotkeys = value; } }
        public static UC_Page_Windows_Item[] _UC_Page_Windows_Item { get { return Rows.Windows; } set { Rows.Windows = value; } }
        public static UC_Page_Windows_Open_Item _UC_Page_Windows_Open_Item { get { return Rows.Windows_Open; } set { Rows.Windows_Open = value; } }
        public static UC_Page_Smart_Item[] _UC_Page_Smart_Item { get { return Rows.Smart; } set { Rows.Smart = value; } }

        /// <summary>
        /// A page's Apply: puts the page's records in place of the old ones of its types, writes
        /// the list, reloads the side list and tells the service the hotkeys changed.
        /// </summary>
        public static void Apply_Hotkeys(MainWindow _MainWindow, List<MyHotkeysList> _MyHotkeys, params string[] _Types)
        {
            List_MyHotkeysList.RemoveAll(x => System.Array.IndexOf(_Types, x.Type) >= 0);
            List_MyHotkeysList.AddRange(_MyHotkeys);
            _MainWindow.WriteFile_Hotkeys_Restore();
            _MainWindow.ReLoad_Page_List();
            if (HotKeys_Support)
                _ServiceClient.Execute(ServiceCommand.WM_SET_HK);
        }
    }
}
