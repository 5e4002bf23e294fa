using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalteVel
{
    /// <summary>
    /// The pages' key fields: a focused field takes the pressed key through
    /// MainWindow.SetSpecialKey; in a macro field the modifier keys are held in DataCenter.
    /// </summary>
    public static class KeyInput
    {
        public static void Set_Focus(string _Item, int _Index)
        {
            DataCenter.Focus_Item = _Item;
            DataCenter.Focus_Index = _Index.ToString();
        }

        //離開: a field that lost the keyboard takes no keys, so the hotkeys are performed again
        //(not to the size-limit message box, after which SetSpecialKey still reads the index)
        public static void Lost_Focus(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.NoMessageWait)
                return;
            DataCenter.Focus_Item = string.Empty;
            DataCenter.Focus_Index = string.Empty;
        }

        public static void Key_Down(MainWindow _MainWindow, KeyEventArgs e)
        {
            e.Handled = true;
            if (DataCenter.Focus_Item == "Textbox_DefKey" && Set_Modifier(e, true))
                return;
            string _Key = _MainWindow.GetHotKeyString(e);
            if (_Key != string.Empty)
                _MainWindow.SetSpecialKey(_Key);
        }

        public static void Key_Up(KeyEventArgs e)
        {
            Set_Modifier(e, false);
        }

        private static bool Set_Modifier(KeyEventArgs e, bool _Pressed)
        {
            switch (e.Key == Key.System ? e.SystemKey : e.Key)
            {
                case Key.LeftCtrl: DataCenter.pressLCtrl = _Pressed; return true;
                case Key.LeftShift: DataCenter.pressLShift = _Pressed; return true;
                case Key.LeftAlt: DataCenter.pressLAlt = _Pressed; return true;
                case Key.RightCtrl: DataCenter.pressRCtrl = _Pressed; return true;
                case Key.RightShift: DataCenter.pressRShift = _Pressed; return true;
                case Key.RightAlt: DataCenter.pressRAlt = _Pressed; return true;
                default: return false;
            }
        }

        //刪除: frees the key of a field and enables the page's Apply
        public static void Clear_Key(TextBox _TextBox, Button _Apply)
        {
            DataCenter.List_Hotkeys_Input.Remove(_TextBox.Text);
            _TextBox.Text = string.Empty;
            _Apply.IsEnabled = true;
        }
    }
}
