/*
 * Debug output window: a button clears both the monitor and console rich text boxes, and
 * unchecking either the VGA or the MB box clears only the monitor box. An auto-scroll check box
 * decides whether the console follows new text, and closing the window reports to the app's log
 * object.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Timers;
using System.ComponentModel;

namespace Gaming_APP   
{
    /// <summary>
    /// Window_Debug.xaml 的互動邏輯
    /// </summary>
    public partial class Window_Debug : Window
    {
        private App App_Content = null;
        /// <summary>
        /// Set and cleared only by the auto-scroll check box handlers, and read on each console
        /// text change.
        /// </summary>
        private Boolean AutoScroll = false;
        public Window_Debug(App App_Content)
        {
            InitializeComponent();
            this.App_Content = App_Content;
        }

        private void Button_Clear_Click(object sender, RoutedEventArgs e)
        {
            richTextBox_Monitor.Document.Blocks.Clear();
            richTextBox_Console.Document.Blocks.Clear();
        }

        private void checkBox_VGA_Unchecked(object sender, RoutedEventArgs e)
        {
            richTextBox_Monitor.Document.Blocks.Clear();
        }

        private void checkBox_AutoScroll_Checked(object sender, RoutedEventArgs e)
        {
            AutoScroll = true;
        }

        private void checkBox_AutoScroll_Unchecked(object sender, RoutedEventArgs e)
        {
            AutoScroll = false;
        }

        private void checkBox_MB_Unchecked(object sender, RoutedEventArgs e)
        {
            richTextBox_Monitor.Document.Blocks.Clear();
        }

        private void richTextBox_Console_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The scroll happens on each text change, so with the flag off the view stays where
            // the user left it.
            if (AutoScroll)
                richTextBox_Console.ScrollToEnd();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            App_Content.LogMessage.DebugCloseAPP();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

    }
}
