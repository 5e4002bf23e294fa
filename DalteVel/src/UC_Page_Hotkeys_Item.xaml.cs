using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalteVel
{
    /// <summary>
    /// One macro row of the Hotkeys page; its index is the record's Type_index - 1.
    /// </summary>
    public partial class UC_Page_Hotkeys_Item : UserControl
    {
        private UC_Page_Hotkeys _UC_Page_Hotkeys = null;
        private int _Index;

        public UC_Page_Hotkeys_Item(UC_Page_Hotkeys _UC_Page_Hotkeys, int _Index)
        {
            InitializeComponent();
            // Both boxes share the KeyInput focus-loss handler.
            TextBox_Hotkeys_Key.LostKeyboardFocus += KeyInput.Lost_Focus;
            TextBox_Hotkeys_Value.LostKeyboardFocus += KeyInput.Lost_Focus;
            this._UC_Page_Hotkeys = _UC_Page_Hotkeys;
            this._Index = _Index;
            // The label is one-based, matching the stored Type_index.
            Label_Index.Content = (_Index + 1).ToString();
            //延遲 x 100 ms
            for (int i = 0; i < 10; i++)
                ComboBox_Delay.Items.Add((i * 100).ToString() + " ms");
            // The stored delay is this index, not milliseconds. Example: index 3 shows 300 ms.
            ComboBox_Delay.SelectedIndex = 0;
        }

        public void Set_Hotkey(DataCenter.MyHotkeysList _MyHotkeys)
        {
            TextBox_Hotkeys_Key.Text = _MyHotkeys.Hotkey;
            TextBox_Hotkeys_Value.Text = _MyHotkeys.Defkey;
            // DelayTime must be an integer string within 0..9. Convert.ToInt32 throws on other
            // text and gives 0 for null.
            ComboBox_Delay.SelectedIndex = Convert.ToInt32(_MyHotkeys.DelayTime);
            Button_Delete.IsEnabled = true;
        }

        private void TextBox_Hotkeys_Key_GotFocus(object sender, RoutedEventArgs e)
        {
            // KeyInput tells the fields apart by this name and the row index.
            KeyInput.Set_Focus("Textbox_Hotkey", _Index);
        }

        private void TextBox_Hotkeys_Value_GotFocus(object sender, RoutedEventArgs e)
        {
            KeyInput.Set_Focus("Textbox_DefKey", _Index);
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            KeyInput.Key_Down(_UC_Page_Hotkeys._MainWindow, e);
        }

        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            KeyInput.Key_Up(e);
        }

        private void ComboBox_Delay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each row keeps its delay in its own slot, and slot 8 marks a pending change.
            DataCenter.ComboBoxSelect[_Index] = ComboBox_Delay.SelectedIndex;
            DataCenter.ComboBoxSelect[8] = 1;
            _UC_Page_Hotkeys.Button_Hotkeys_Apply.IsEnabled = true;
        }

        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            KeyInput.Clear_Key(TextBox_Hotkeys_Key, _UC_Page_Hotkeys.Button_Hotkeys_Apply);
            TextBox_Hotkeys_Value.Text = string.Empty;
            ComboBox_Delay.SelectedIndex = 0;
            // Clears this row's byte count along with its text.
            DataCenter.byteCount[_Index] = 0;
            // Delete stays disabled until Set_Hotkey loads a stored record.
            Button_Delete.IsEnabled = false;
        }
    }
}
