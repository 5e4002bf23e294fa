/*
 * Shows a window whose message text comes from the application's "StringFWUpdating" string
 * resource.
 */
using System.Windows;
using System.Windows.Controls;

namespace Gaming_APP
{
    /// <summary>
    /// Window_UpdateFW_Message.xaml 的互動邏輯
    /// </summary>
    public partial class Window_UpdateFW_Message : Window
    {

        public Window_UpdateFW_Message()
        {
            InitializeComponent();         
            TextBlock_UpdateFW_Message.Text = (string)Application.Current.FindResource("StringFWUpdating");
        }
    }
}
