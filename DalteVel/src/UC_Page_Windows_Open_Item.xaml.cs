/*
 * The single open-file row of the Windows page holds a hotkey box and a file path chosen through a
 * file dialog. Apply on the page saves the pair only when both are set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalteVel
{
    /// <summary>
    /// The hotkey that opens a file, and the file.
    /// </summary>
    public partial class UC_Page_Windows_Open_Item : UserControl
    {
        private UC_Page_Windows _UC_Page_Windows = null;

        public UC_Page_Windows_Open_Item(UC_Page_Windows _UC_Page_Windows)
        {
            InitializeComponent();
            TextBox_Open_Key.LostKeyboardFocus += KeyInput.Lost_Focus;
            this._UC_Page_Windows = _UC_Page_Windows;
        }

        private void Button_Browse_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog _Dialog = new Microsoft.Win32.OpenFileDialog();
            if (_Dialog.ShowDialog() == true)
            {
                Label_Open_Path.Content = _Dialog.FileName;
                // Apply is enabled only when a key is already present, since a path alone produces
                // no entry.
                if (TextBox_Open_Key.Text != string.Empty)
                    _UC_Page_Windows.Button_Windows_Apply.IsEnabled = true;
            }
        }

        private void TextBox_Open_Key_GotFocus(object sender, RoutedEventArgs e)
        {
            // Index 0 is used because the page has only this one open-file row.
            KeyInput.Set_Focus("Textbox_OpenKey", 0);
        }

        private void TextBox_Open_Key_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            KeyInput.Key_Down(_UC_Page_Windows._MainWindow, e);
        }

        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            KeyInput.Clear_Key(TextBox_Open_Key, _UC_Page_Windows.Button_Windows_Apply);
            // The path is cleared along with the key, so the page finds neither and applies no
            // Open entry.
            Label_Open_Path.Content = null;
        }
    }
}
