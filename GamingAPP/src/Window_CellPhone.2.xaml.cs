/*
 * Edits a display name and a password for a cell phone link, checks their lengths, and writes the
 * name and a GetMD5 digest of the password to DataCenter and, through App_Content.Registry, to
 * string registry values. Closing only hides the window, so one instance is reused, and ResetUI
 * can refill the fields from sName and sPassWd, the values from the last apply or clear. Any edit
 * enables Apply. Each programmatic fill, apply or clear leaves Apply disabled, and Cancel wipes
 * the stored values. The window is resized from App scaling when it loads and on every display
 * settings change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SupportModule;
using Microsoft.Win32;

namespace Gaming_APP
{
    /// <summary>
    /// Window_CellPhone.xaml
    /// </summary>
    public partial class Window_CellPhone : Window
    {
        /// <summary>
        /// Set from the constructor argument. The close and cancel handlers, and a valid apply, all
        /// reach LogMessage or Registry through it.
        /// </summary>
        private App App_Content = null;

        /// <summary>
        /// Hold the last applied or cleared values for ResetUI. sPassWd keeps the typed text, while
        /// DataCenter.VerifyCode gets its digest.
        /// </summary>
        private string sName = "";
        private string sPassWd = "";

        public Window_CellPhone(App App_Content)
        {
            InitializeComponent();

            this.App_Content = App_Content;

            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            m_editName.ToolTip = (String)Application.Current.FindResource("StringPhoneNameLength");
            m_editPasswdbox.ToolTip = (String)Application.Current.FindResource("StringPhonePasswordLength");

            m_editName.Text = DataCenter.DisplayName;
            m_editPasswdbox.Password = DataCenter.VerifyCode;
            sName = m_editName.Text;
            sPassWd = m_editPasswdbox.Password;
            // Setting Text and Password above raises the change handlers, which enable Apply, so
            // it is turned off last and nothing starts out pending.
            TextBlock_Apply.IsEnabled = false;
        }
        private void DisplayChangeUpdateUISize()
        {
            // Called before App.dScaling is read. For example, a base view of 400 by 300 at
            // scaling 1.5 sizes both the view box and the window to 600 by 450.
            App.GetResolutionAndDpi(this);

            /********** Reset Resolution ***********/
            MainViewBox.Width = App.CellPhoneWindowViewSize.Width * App.dScaling;
            MainViewBox.Height = App.CellPhoneWindowViewSize.Height * App.dScaling;

            this.Width = MainViewBox.Width;
            this.Height = MainViewBox.Height;
        }
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            DisplayChangeUpdateUISize();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DisplayChangeUpdateUISize();
        }
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left mouse button is down, so this handler must stay
            // bound to a left-button press.
            this.DragMove();
        }
        public void ResetUI()
        {
            m_editName.Text = sName;
            m_editPasswdbox.Password = sPassWd;
            // Cancel has something to clear only when a name or a password is saved. Both empty
            // disables it.
            if (sName == "" && sPassWd == "")
                TextBlock_Cancel.IsEnabled = false;
            else
                TextBlock_Cancel.IsEnabled = true;
            // Comes after the refills, whose change events would otherwise leave Apply enabled.
            TextBlock_Apply.IsEnabled = false;
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== Cell Phone set Click close ===");
            this.Visibility = Visibility.Hidden;
        }
        private void Button_Apply_Click()
        {
            // The name must be 1 to 16 characters and the password 8 to 16. For example, a
            // 7-character password shows the message and nothing is saved.
            if (m_editName.Text.Length >= 1 && m_editName.Text.Length <= 16 && (m_editPasswdbox.Password.Length >= 8 && m_editPasswdbox.Password.Length <= 16))
            {
                App_Content.LogMessage.WriteErrLog("   ");
                App_Content.LogMessage.WriteErrLog("=== Cell Phone set Click apply ===");
                DataCenter.DisplayName = m_editName.Text;
                // Only the digest goes to DataCenter and the registry. sPassWd below keeps the
                // plain text so ResetUI can show it again.
                DataCenter.VerifyCode = CAPI.GetMD5(m_editPasswdbox.Password);
                sName = m_editName.Text;
                sPassWd = m_editPasswdbox.Password;
                App_Content.Registry.SetKeyValue("", "Cell Phone Name", m_editName.Text, Microsoft.Win32.RegistryValueKind.String);
                App_Content.Registry.SetKeyValue("", "Cell Phone Password", DataCenter.VerifyCode, Microsoft.Win32.RegistryValueKind.String);
                TextBlock_Apply.IsEnabled = false;
                TextBlock_Cancel.IsEnabled = true;
            }
            else
            {
                MessageBox.Show((String)Application.Current.FindResource("StringPhoneLengthIncorrect"));
            }
        }
        private void Button_Cancel_Click()
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== Cell Phone set Click cancel ===");
            // Clearing the fields raises the change handlers, which enable Apply again until the
            // last lines turn it off.
            m_editName.Text = "";
            m_editPasswd.Text = "";
            m_editPasswdbox.Password = "";
            
            DataCenter.DisplayName = m_editName.Text;
            DataCenter.VerifyCode = m_editPasswdbox.Password;
            sName = m_editName.Text;
            sPassWd = m_editPasswdbox.Password;
            App_Content.Registry.SetKeyValue("", "Cell Phone Name", m_editName.Text, Microsoft.Win32.RegistryValueKind.String);
            // Writes empty strings rather than removing the values, so the cleared state is what
            // persists.
            App_Content.Registry.SetKeyValue("", "Cell Phone Password", m_editPasswdbox.Password, Microsoft.Win32.RegistryValueKind.String);
            TextBlock_Apply.IsEnabled = false;
            TextBlock_Cancel.IsEnabled = false;
        }

        private void m_editPasswdbox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Mirrors every password change into m_editPasswd, including the changes made by
            // ResetUI and by clearing.
            m_editPasswd.Text = m_editPasswdbox.Password;
            TextBlock_Apply.IsEnabled = true;
        }
        private void m_editName_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBlock_Apply.IsEnabled = true;
        }

        private void TextBlock_Apply_Click(object sender, RoutedEventArgs e)
        {
            Button_Apply_Click();
        }

        private void TextBlock_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Button_Cancel_Click();
        }

        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close keeps this instance alive so it can be shown again; the window
            // is only hidden.
            e.Cancel = true;
            this.Visibility = Visibility.Hidden;
        }

    }
}
