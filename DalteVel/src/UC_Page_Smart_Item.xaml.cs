/*
 * One row of the Smart page holds the key name and a text box for its hotkey. Focus, key presses
 * and deletion are handed to the shared KeyInput helpers, along with this row's index and its
 * page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalteVel
{
    /// <summary>
    /// One Smart key (DataCenter.Page_Smart_Item_Name) and its hotkey.
    /// </summary>
    public partial class UC_Page_Smart_Item : UserControl
    {
        private UC_Page_Smart _UC_Page_Smart = null;
        private int _Index;

        public UC_Page_Smart_Item(UC_Page_Smart _UC_Page_Smart, int _Index)
        {
            InitializeComponent();
            Textbox_Smart_Keys.LostKeyboardFocus += KeyInput.Lost_Focus;
            this._UC_Page_Smart = _UC_Page_Smart;
            this._Index = _Index;
            Label_Smart_Name.Content = DataCenter.Page_Smart_Item_Name[_Index];
        }

        private void Textbox_Smart_Keys_GotFocus(object sender, RoutedEventArgs e)
        {
            // Passes the box kind and this row's index, the same index the page uses in
            // DataCenter._UC_Page_Smart_Item.
            KeyInput.Set_Focus("Textbox_SmartKey", _Index);
        }

        private void Textbox_Smart_Keys_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            KeyInput.Key_Down(_UC_Page_Smart._MainWindow, e);
        }

        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            KeyInput.Clear_Key(Textbox_Smart_Keys, _UC_Page_Smart.Button_Smart_Apply);
        }
    }
}
