/*
 * Shows a notice while firmware updates, taking its text from the StringFWUpdating application
 * resource, which FindResource requires to exist.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace Gaming_APP
{
    /// <summary>
    /// Window_UpdateFW_Message.xaml 的互動邏輯
    /// </summary>
    public partial class Window_UpdateFW_Message : Window
    {
        #region "Constructor"
        public Window_UpdateFW_Message()
        {                        
            InitializeComponent();
            this.TextBlock_UpdateFW_Message.Text = (string)Application.Current.FindResource("StringFWUpdating");
        }        
        #endregion
    }
}
