/*
 * One row of the Windows page holds the key function's name and a hotkey box. Focus, key presses
 * and deletion are handed to KeyInput, along with this row's index and its page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalteVel
{
    /// <summary>
    /// One Windows key function (DataCenter.Page_Windows_Item_Name) and its hotkey.
    /// </summary>
    public partial class UC_Page_Windows_Item : UserControl
    {
        private UC_Page_Windows _UC_Page_Windows = null;
        private int _Index;

        public UC_Page_Windows_Item(UC_Page_Windows _UC_Page_Windows, int _Index)
        {
            InitializeComponent();
            Textbox_Windows_Keys.LostKeyboardFocus += KeyInput.Lost_Focus;
            this._UC_Page_Windows = _UC_Page_Windows;
            this._Index = _Index;
            // Unlike the Smart rows, the stored name is a resource key: the label shows the string
            // resource it names, and FindResource throws if no such resource is found.
            Label_Windows_Name.Content = (string)FindResource(DataCenter.Page_Windows_Item_Name[_Index]);
        }

        private void Textbox_Windows_Keys_GotFocus(object sender, RoutedEventArgs e)
        {
            KeyInput.Set_Focus("Textbox_WindowsKey", _Index);
        }

        private void Textbox_Windows_Keys_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            KeyInput.Key_Down(_UC_Page_Windows._MainWindow, e);
        }

        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            KeyInput.Clear_Key(Textbox_Windows_Keys, _UC_Page_Windows.Button_Windows_Apply);
        }
    }
}
