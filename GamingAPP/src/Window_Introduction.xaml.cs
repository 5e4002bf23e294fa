/*
 * Shows an introduction window with a "never show again" checkbox that appears only when the
 * caller set Show_Never before the window loaded. Confirming with the box checked deletes a file
 * named "Show" in the application's base directory, then closes the window. The window can be
 * dragged by its top thumb and is resized by the App's DPI adjuster on load.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Gaming_APP
{
    public partial class Window_Introduction : Window
    {
        /******************************************************************************/
        // 宣告 - 建立使用的物件
        /******************************************************************************/
        private App App_Content = null;

        /******************************************************************************/
        // 宣告 - 變數
        /******************************************************************************/
        public bool Show_Never = false;

        /******************************************************************************/
        // 副程式 - 初始化
        /******************************************************************************/
        public Window_Introduction(App App_Content)
        {
            InitializeComponent();

            // Kept so Window_Loaded can reach the App's DPI adjuster.
            this.App_Content = App_Content;
        }

        /******************************************************************************/
        // 副程式 - 點選確定鈕
        /******************************************************************************/
        private void Button_Never_OK_Click(object sender, RoutedEventArgs e)
        {
            string Introduction_File;

            // IsChecked is nullable, so comparing with true treats an indeterminate box as
            // unchecked.
            if (CheckBox_Never.IsChecked == true)
            {
                try
                {
                    // BaseDirectory normally ends with a separator, so this names "Show" inside
                    // the application folder.
                    Introduction_File = AppDomain.CurrentDomain.BaseDirectory + "Show";

                    // A missing file needs no action, and any delete error is ignored so the
                    // window still closes.
                    if (System.IO.File.Exists(Introduction_File))
                        System.IO.File.Delete(Introduction_File);
                }
                catch (Exception)
                { }
            }

            // Close rather than Hide, so this instance cannot be shown again after confirming.
            this.Close();
        }

        /******************************************************************************/
        // 副程式 - 載入視窗
        /******************************************************************************/
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            /***** Step 1. 主視窗自動調整大小及語系 *****/
            App_Content.Adjust_UI_DPI.Adjust_UI_Control(Canvas_Main, 2);

            // Show_Never is read only here at load, so setting it later has no effect. Hidden
            // keeps the checkbox's layout space, unlike Collapsed.
            if (Show_Never)
                CheckBox_Never.Visibility = Visibility.Visible;
            else
                CheckBox_Never.Visibility = Visibility.Hidden;
        }

        /******************************************************************************/
        // 副程式 - 拖曳視窗
        /******************************************************************************/
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left mouse button held down when this handler runs.
            DragMove();
        }
    }
}
