/*
 * Shows a modal confirmation dialog. Its public SetMode flag starts false and turns true only
 * through the Restart button, so the caller reads a false flag as declined.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Gaming_APP
{
    public partial class Window_ReStart_Alert : Window
    {
        private App App_Content = null;
        public bool SetMode = false;

        public Window_ReStart_Alert(App App_Content)
        {
            this.InitializeComponent();
            this.App_Content = App_Content;

        }

       

        private void Button_Restart_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set before Close so it is ready when the caller's ShowDialog returns.
            SetMode = true;
            this.Close();

        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
