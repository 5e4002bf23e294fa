using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DalteVel
{
    /// <summary>
    /// Hotkeys page: one row per macro (hotkey, keys to send, delay), played by the driver.
    /// </summary>
    public partial class UC_Page_Hotkeys : UserControl
    {
        public MainWindow _MainWindow = null;

        public UC_Page_Hotkeys(MainWindow _MainWindow)
        {
            InitializeComponent();
            this._MainWindow = _MainWindow;

            // The rows are stored in DataCenter, indexed 0 to HotkeysCount - 1. Building this page
            // replaces the array.
            DataCenter._UC_Page_Hotkeys_Item = new UC_Page_Hotkeys_Item[DataCenter.HotkeysCount];
            for (int i = 0; i < DataCenter.HotkeysCount; i++)
            {
                DataCenter._UC_Page_Hotkeys_Item[i] = new UC_Page_Hotkeys_Item(this, i);
                StackPanel_Items.Children.Add(DataCenter._UC_Page_Hotkeys_Item[i]);
            }
            foreach (DataCenter.MyHotkeysList _MyHotkeys in DataCenter.List_MyHotkeysList)
            {
                // Stored records count from 1, so Type_index must be in 1..HotkeysCount. Records
                // of other types are skipped.
                if (_MyHotkeys.Type == "Hotkeys")
                    DataCenter._UC_Page_Hotkeys_Item[_MyHotkeys.Type_index - 1].Set_Hotkey(_MyHotkeys);
            }
            // Loading rows changes their delay selections, and that sets slot 8 and enables Apply.
            // This resets both, so a freshly built page has nothing to apply.
            DataCenter.ComboBoxSelect[8] = 0;
            Button_Hotkeys_Apply.IsEnabled = false;
        }

        private void Button_Hotkeys_Apply_Click(object sender, RoutedEventArgs e)
        {
            List<DataCenter.MyHotkeysList> _List = new List<DataCenter.MyHotkeysList>();
            for (int i = 0; i < DataCenter.HotkeysCount; i++)
            {
                UC_Page_Hotkeys_Item _Item = DataCenter._UC_Page_Hotkeys_Item[i];
                // A row is saved only with both a hotkey and keys to send. Its delay is the combo
                // index from its own ComboBoxSelect slot, so HotkeysCount must stay at 8 or below.
                if (_Item.TextBox_Hotkeys_Key.Text != string.Empty && _Item.TextBox_Hotkeys_Value.Text != string.Empty)
                {
                    _List.Add(new DataCenter.MyHotkeysList()
                    {
                        Type = "Hotkeys",
                        Type_index = i + 1,
                        Hotkey = _Item.TextBox_Hotkeys_Key.Text,
                        Defkey = _Item.TextBox_Hotkeys_Value.Text,
                        DelayTime = DataCenter.ComboBoxSelect[i].ToString()
                    });
                }
            }
            DataCenter.Apply_Hotkeys(_MainWindow, _List, "Hotkeys");
            // WM_SET_DT is sent only when the driver reports hotkey support.
            if (DataCenter.HotKeys_Support)
                DataCenter._ServiceClient.Execute(ServiceCommand.WM_SET_DT);
            DataCenter.ComboBoxSelect[8] = 0;
            Button_Hotkeys_Apply.IsEnabled = false;
        }
    }
}
