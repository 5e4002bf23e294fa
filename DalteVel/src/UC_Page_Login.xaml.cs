using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalteVel
{
    /// <summary>
    /// Login keys page: the hotkey types the ID, the tabs and the password.
    /// </summary>
    public partial class UC_Page_Login : UserControl
    {
        public MainWindow _MainWindow = null;

        public UC_Page_Login(MainWindow _MainWindow)
        {
            InitializeComponent();
            // Focus loss is handled by the shared KeyInput handler.
            TextBox_Hotkey_Text.LostKeyboardFocus += KeyInput.Lost_Focus;
            this._MainWindow = _MainWindow;
            for (int i = 0; i < 10; i++)
                ComboBox_TabCount.Items.Add(i.ToString());
            // Defaults to one tab until a stored record says otherwise.
            ComboBox_TabCount.SelectedIndex = 1;

            // Only the first Login record is used.
            DataCenter.MyHotkeysList _Login = DataCenter.List_MyHotkeysList.Find(x => x.Type == "Login");
            if (_Login != null)
            {
                TextBox_Hotkey_Text.Text = _Login.Hotkey;
                TextBox_Name.Text = _Login.DisplayName;
                TextBox_ID.Text = _Login.ID;
                // TabCount must equal one of the item strings "0" to "9" to be selected.
                ComboBox_TabCount.SelectedItem = _Login.TabCount;
                PasswordBox_Password.Password = _Login.Password;
            }
            // Loading stored values does not count as a change, so Apply starts disabled.
            Button_Login_Apply.IsEnabled = false;
        }

        private void TextBox_Hotkey_Text_GotFocus(object sender, RoutedEventArgs e)
        {
            KeyInput.Set_Focus("Textbox_LoginKey", 0);
        }

        private void TextBox_Hotkey_Text_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            KeyInput.Key_Down(_MainWindow, e);
        }

        private void Login_Changed(object sender, RoutedEventArgs e)
        {
            Button_Login_Apply.IsEnabled = true;
        }

        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            KeyInput.Clear_Key(TextBox_Hotkey_Text, Button_Login_Apply);
        }

        private void Button_Login_Apply_Click(object sender, RoutedEventArgs e)
        {
            List<DataCenter.MyHotkeysList> _List = new List<DataCenter.MyHotkeysList>();
            // With no hotkey, an empty list is still passed on for the Login type.
            if (TextBox_Hotkey_Text.Text != string.Empty)
            {
                // The tab count is stored as the item string. SelectedItem is set in the
                // constructor, so ToString has a value.
                _List.Add(new DataCenter.MyHotkeysList()
                {
                    Type = "Login",
                    Hotkey = TextBox_Hotkey_Text.Text,
                    DisplayName = TextBox_Name.Text,
                    ID = TextBox_ID.Text,
                    TabCount = ComboBox_TabCount.SelectedItem.ToString(),
                    Password = PasswordBox_Password.Password
                });
            }
            DataCenter.Apply_Hotkeys(_MainWindow, _List, "Login");
            Button_Login_Apply.IsEnabled = false;
        }
    }
}
