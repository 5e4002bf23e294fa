/*
 * Builds one row for each name in DataCenter.Page_Smart_Item_Name, shows the saved Smart hotkeys
 * in those rows, and on Apply collects the filled rows into a new list for
 * DataCenter.Apply_Hotkeys. The rows are kept in DataCenter._UC_Page_Smart_Item, so they must
 * exist before the saved keys are copied into them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DalteVel
{
    /// <summary>
    /// Smart keys page: a hotkey for each Gaming APP mode (DataCenter.Page_Smart_Item_Name).
    /// </summary>
    public partial class UC_Page_Smart : UserControl
    {
        public MainWindow _MainWindow = null;

        public UC_Page_Smart(MainWindow _MainWindow)
        {
            InitializeComponent();
            this._MainWindow = _MainWindow;

            DataCenter._UC_Page_Smart_Item = new UC_Page_Smart_Item[DataCenter.Page_Smart_Item_Name.Length];
            for (int i = 0; i < DataCenter._UC_Page_Smart_Item.Length; i++)
            {
                DataCenter._UC_Page_Smart_Item[i] = new UC_Page_Smart_Item(this, i);
                StackPanel_Items.Children.Add(DataCenter._UC_Page_Smart_Item[i]);
            }
            foreach (DataCenter.MyHotkeysList _MyHotkeys in DataCenter.List_MyHotkeysList)
            {
                // A saved Type_index is one-based, so an entry with Type_index 3 fills row 2.
                if (_MyHotkeys.Type == "Smart")
                    DataCenter._UC_Page_Smart_Item[_MyHotkeys.Type_index - 1].Textbox_Smart_Keys.Text = _MyHotkeys.Hotkey;
            }
        }

        private void Button_Smart_Apply_Click(object sender, RoutedEventArgs e)
        {
            List<DataCenter.MyHotkeysList> _List = new List<DataCenter.MyHotkeysList>();
            for (int i = 0; i < DataCenter._UC_Page_Smart_Item.Length; i++)
            {
                // A blank box adds no entry, so a cleared row has no hotkey in the applied list.
                if (DataCenter._UC_Page_Smart_Item[i].Textbox_Smart_Keys.Text != string.Empty)
                    _List.Add(new DataCenter.MyHotkeysList() { Type = "Smart", Type_index = i + 1, Hotkey = DataCenter._UC_Page_Smart_Item[i].Textbox_Smart_Keys.Text });
            }
            DataCenter.Apply_Hotkeys(_MainWindow, _List, "Smart");
            Button_Smart_Apply.IsEnabled = false;
        }
    }
}
