using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace Gaming_APP
{
    public partial class Window_Information : Window
    {
        /******************************************************************************/
        // 宣告 - 建立使用的物件
        /******************************************************************************/
        private App App_Content = null;

        /******************************************************************************/
        // 副程式 - 初始化
        /******************************************************************************/
        public Window_Information(App App_Content)
        {
            // Must run first, since it creates Label_Copyright and the other XAML controls used
            // below.
            InitializeComponent();

            this.App_Content = App_Content;

            /***** 抓取SW version 及set進Window Label裏面 *****/
            string sw_version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Label_Copyright.Content = string.Format("Version: {0}\nCopyright © 2014\nExample Systems Co.,\nAll Rights Reserved.", sw_version);
        }

        /******************************************************************************/
        // 副程式 - 點選取消鈕
        /******************************************************************************/
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Hide keeps the window object alive so it can be shown again without being rebuilt.
            this.Hide();
        }

        /******************************************************************************/
        // 副程式 - 拖曳視窗
        /******************************************************************************/
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left mouse button is down, so this handler must stay
            // on a mouse-down event.
            DragMove();
        }

        /******************************************************************************/
        // 副程式 - 超連結
        /******************************************************************************/
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Passes the link's absolute URI to the shell so the system's default handler opens
            // it.
            System.Diagnostics.Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marks the event handled so the window does not try to navigate itself.
            e.Handled = true;
        }

        /******************************************************************************/
        // 副程式 - 載入視窗
        /******************************************************************************/
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            /***** Step 1. 主視窗自動調整大小及語系 *****/
            App_Content.Adjust_UI_DPI.Adjust_UI_Control(Canvas_Main, 2);
        }
    }
}
