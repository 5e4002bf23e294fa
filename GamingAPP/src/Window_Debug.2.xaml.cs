/*
 * Debug window that shows monitor and console text boxes; Class_NDA_FN checks its checkBox_VGA
 * before writing VGA readings. Checkboxes clear the monitor box or switch auto-scroll, which the
 * console box applies on each text change.
 */
using System.Windows;
using System.Windows.Controls;

namespace Gaming_APP
{
    /// <summary>
    /// Window_Debug.xaml 的互動邏輯
    /// </summary>
    public partial class Window_Debug : Window
    {
        //***** Define Global Variable *****
        App App_Content = null;
        //***** Define Global Variable *****
        bool AutoScroll = false;

        //***** Init App Window Application *****
        public Window_Debug(App App_Content)
        {
            InitializeComponent();

            this.App_Content = App_Content;


        }

        //UI Init Button click event
        private void Button_Clear_Click(object sender, RoutedEventArgs e)
        {
            // Clears both boxes, while the unchecked events below clear only the monitor box.
            richTextBox_Monitor.Document.Blocks.Clear();
            richTextBox_Console.Document.Blocks.Clear();
        }

        //Checkbox Unchecked event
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
            if (AutoScroll == true)
                richTextBox_Console.ScrollToEnd();   
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //Write LOG Message
            App_Content.LogMessage.DebugCloseAPP();    
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // DPI adjustment runs on load, after the window's controls exist.
            App_Content.Adjust_UI_DPI.Adjust_UI_Window(this, 2);
        }
    }

}
