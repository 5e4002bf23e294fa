/*
 * Builds one row for each name in DataCenter.Page_Windows_Item_Name, then adds a single open-file
 * row after them. It fills the rows from the saved Windows and Open hotkeys, and on Apply gathers
 * both kinds into one list for DataCenter.Apply_Hotkeys. All rows are kept in DataCenter fields,
 * so they are created before the saved entries are copied in.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DalteVel
{
    /// <summary>
    /// Windows keys page: a hotkey for each Windows key function, and one hotkey that opens a file.
    /// </summary>
    public partial class UC_Page_Windows : UserControl
    {
        public MainWindow _MainWindow = null;

        public UC_Page_Windows(MainWindow _MainWindow)
        {
            InitializeComponent();
            this._MainWindow = _MainWindow;

            DataCenter._UC_Page_Windows_Item = new UC_Page_Windows_Item[DataCenter.Page_Windows_Item_Name.Length];
            for (int i = 0; i < DataCenter._UC_Page_Windows_Item.Length; i++)
            {
                DataCenter._UC_Page_Windows_Item[i] = new UC_Page_Windows_Item(this, i);
                StackPanel_Items.Children.Add(DataCenter._UC_Page_Windows_Item[i]);
            }
            DataCenter._UC_Page_Windows_Open_Item = new UC_Page_Windows_Open_Item(this);
            StackPanel_Items.Children.Add(DataCenter._UC_Page_Windows_Open_Item);

            // Windows entries use a one-based Type_index, so index 1 fills row 0. An Open entry
            // fills the single open-file row, so if several are saved, the last one wins.
            foreach (DataCenter.MyHotkeysList _MyHotkeys in DataCenter.List_MyHotkeysList)
            {
                if (_MyHotkeys.Type == "Windows")
                    DataCenter._UC_Page_Windows_Item[_MyHotkeys.Type_index - 1].Textbox_Windows_Keys.Text = _MyHotkeys.Hotkey;
                else if (_MyHotkeys.Type == "Open")
                {
                    DataCenter._UC_Page_Windows_Open_Item.TextBox_Open_Key.Text = _MyHotkeys.Hotkey;
                    DataCenter._UC_Page_Windows_Open_Item.Label_Open_Path.Content = _MyHotkeys.FilePath;
                }
            }
        }

        private void Button_Windows_Apply_Click(object sender, RoutedEventArgs e)
        {
            List<DataCenter.MyHotkeysList> _List = new List<DataCenter.MyHotkeysList>();
            for (int i = 0; i < DataCenter._UC_Page_Windows_Item.Length; i++)
            {
                if (DataCenter._UC_Page_Windows_Item[i].Textbox_Windows_Keys.Text != string.Empty)
                    _List.Add(new DataCenter.MyHotkeysList() { Type = "Windows", Type_index = i + 1, Hotkey = DataCenter._UC_Page_Windows_Item[i].Textbox_Windows_Keys.Text });
            }
            UC_Page_Windows_Open_Item _Open = DataCenter._UC_Page_Windows_Open_Item;
            // An Open entry needs both a key and a chosen file; a key with no file, or a file with
            // no key, is left out.
            if (_Open.TextBox_Open_Key.Text != string.Empty && _Open.Label_Open_Path.Content != null)
                _List.Add(new DataCenter.MyHotkeysList() { Type = "Open", Hotkey = _Open.TextBox_Open_Key.Text, FilePath = _Open.Label_Open_Path.Content.ToString() });

            // Both type names are passed because the list holds Windows and Open entries together.
            DataCenter.Apply_Hotkeys(_MainWindow, _List, "Windows", "Open");
            Button_Windows_Apply.IsEnabled = false;
        }
    }
}
