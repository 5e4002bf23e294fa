/*
 * Measures mouse movement as events per second and shows the figure in a PR_Rate control centred
 * on a maximised window. A background thread resets the counter, sleeps one second, then marshals
 * the display update onto the UI thread, looping only while m_thread still refers to that thread.
 * Mouse-move events on the UI thread increment the same counter. CCUIOC decodes two-character
 * setting codes and runs the matching Window_Combo_2 action synchronously on the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Threading;

namespace Gaming_APP
{
    /// <summary>
    /// PR_Test.xaml 的互動邏輯
    /// </summary>
    public partial class PR_Test : Window
    {
        /// <summary>
        /// Mouse-move events since the worker's last reset; incremented on the UI thread and reset
        /// on the worker thread.
        /// </summary>
        private int count;
        private double m_width;
        private double m_height;
        private PR_Rate m_Prate;
        private Thread m_thread;

        public PR_Test()
        {
            InitializeComponent();
            count = 0;
            // The primary screen size is used below to centre the rate control on the maximised
            // window.
            m_width = SystemParameters.PrimaryScreenWidth;
            m_height = SystemParameters.PrimaryScreenHeight;
            this.WindowState = WindowState.Maximized;

            Image m_img_titlebar = new Image();
            // App.strColorSkin is prefixed to the Mouse folder name, so the title bar image comes
            // from the current skin's resources.
            m_img_titlebar.Source = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Mouse/test_title_bar.png"));
            m_img_titlebar.Width = 640;
            m_img_titlebar.Height = 80;
            Canvas.SetLeft(m_img_titlebar, 0);
            Canvas.SetTop(m_img_titlebar, 0);
            this.m_mainCanvas.Children.Add(m_img_titlebar);

            m_Prate = new PR_Rate();
            m_Prate.Width = 362;
            m_Prate.Height = 57;
            // Subtracts half the control's size (181 of 362 wide, 28 of 57 high) to centre it; on
            // a 1920x1080 screen this gives left 779 and top 512.
            Canvas.SetLeft(m_Prate, m_width / 2 - 181);
            Canvas.SetTop(m_Prate, m_height / 2 - 28);

            this.m_mainCanvas.Children.Add(m_Prate);



           
            // Clearing the field on close makes the worker's loop condition false, so it stops
            // after its current sleep.
            this.Closed += (s, e) => this.m_thread = null;
            // The field is still null at this point, so the constructor always starts a new
            // background worker.
            if (m_thread == null || m_thread.IsAlive == false)
            {
                m_thread = new Thread(RunTest);
                m_thread.IsBackground = true;
                m_thread.Start();
            }
        }

        private void RunTest()
        {

            Thread t = Thread.CurrentThread;
            // The loop runs only while m_thread still refers to this thread. Closing the window sets
            // m_thread to null, so the loop ends after the current sleep.
            while (t == m_thread)
            {
                // The reset comes before the sleep, so the value shown afterwards counts the moves
                // made during roughly that one second.
                this.count = 0;
                Thread.Sleep(1000);
                // Invoke blocks the worker until EndTimeDlg has run on the UI thread, because
                // PR_Rate's text can only be changed there.
                this.Dispatcher.Invoke(new TimerEnd(EndTimeDlg));
            }
        }

        private delegate void TimerEnd();

        private void EndTimeDlg()
        {
            m_Prate.m_PR_Value.Text = this.count.ToString();
        }

        /// <summary>
        /// Each mouse-move event adds one to the count for the current one-second window.
        /// </summary>
        private void Window_MouseMove_1(object sender, MouseEventArgs e)
        {
            this.count++;
        }

        private void m_btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Clears the field before closing so the worker loop ends; the Closed handler does the
            // same for other ways of closing.
            this.m_thread = null;
            this.Close();
        }
    }

    static class CCUIOC
    {


        /// <summary>
        /// The first character picks a group and the second an action: 11 toggles CPU clock, 12 GPU
        /// clock, 21 OC mode, 22 Gaming mode, 23 Silent mode, 31 SNow. Empty or whitespace values
        /// and other codes do nothing.
        /// </summary>
        public static void SettingChange(App In_App, string In_Value)
        {
            if (!string.IsNullOrWhiteSpace(In_Value))
            {
                {
                    switch (In_Value.Substring(0, 1))
                    {
                        case "1":
                            // These two checks are independent rather than else-if, but the second
                            // character can match only one, so at most one runs.
                            if (("1").Equals(In_Value.Substring(1, 1)))
                            {
                                Switch_CPU_Function(In_App.window_Combo_2);
                            }

                            if (("2").Equals(In_Value.Substring(1, 1)))
                            {
                                Switch_GPU_Function(In_App.window_Combo_2);
                            }


                            break;

                        case "2":

                            if (("1").Equals(In_Value.Substring(1, 1)))
                            {
                                Control_OC_Mode(In_App);
                            }
                            else if (("2").Equals(In_Value.Substring(1, 1)))
                            {
                                Control_Gaming_Mode(In_App);
                            }
                            else if (("3").Equals(In_Value.Substring(1, 1)))
                            {
                                Control_Silent_Mode(In_App);
                            }
                            break;
                        case "3":

                            if (("1").Equals(In_Value.Substring(1, 1)))
                            {
                                Control_SNow(In_App);
                            }
                            break;
                    }
                }
            }
        }

        internal static void Switch_CPU_Function(Window_Combo_2 In_Window)
        {

            // Dispatcher.Invoke runs the action synchronously on the window's UI thread, so
            // SettingChange can be called from any thread.
            In_Window.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
          (Action)(() =>
          {
              // Passes the inverse of the checkbox's current state, so each call toggles the CPU
              // clock setting.
              In_Window.CheckBox_CPU_Clock_Click(!In_Window.CheckBox_CPU_Clock_Caption.IsChecked.Value,false);
            


          }));

        }

        internal static void Switch_GPU_Function(Window_Combo_2 In_Window)
        {

            In_Window.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
          (Action)(() =>
          {
              // Passes the inverse of the current GPU checkbox state, so each call toggles it.
              In_Window.CheckBox_GPU_Clock_Click(!In_Window.CheckBox_GPU_Clock_Caption.IsChecked.Value);
            


          }));

        }

        internal static void Control_OC_Mode(App In_App)
        {
         
                In_App.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                      (Action)(() =>
                       {
                           // The support flags pick the argument: true only when VGA alone is
                           // supported; motherboard-only or both give false; if neither is
                           // supported nothing happens.
                           if (In_App.Support_MB == true && In_App.Support_VGA == false)
                           {
                               In_App.window_Combo_2.RadioButton_OC_Click(false);
                           }
                           else if (In_App.Support_MB == false && In_App.Support_VGA == true)
                           {
                               In_App.window_Combo_2.RadioButton_OC_Click(true);
                           }
                           else if (In_App.Support_MB == true && In_App.Support_VGA == true)
                           {
                               In_App.window_Combo_2.RadioButton_OC_Click(false);
                           }
                      }));
        }

        internal static void Control_Gaming_Mode(App In_App)
        {

            In_App.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                (Action)(() =>
                  {
                      // Uses the same support-flag mapping as Control_OC_Mode.
                      if (In_App.Support_MB == true && In_App.Support_VGA == false)
                      {
                          In_App.window_Combo_2.RadioButton_Gaming_Click(false);
                      }
                      else if (In_App.Support_MB == false && In_App.Support_VGA == true)
                      {
                          In_App.window_Combo_2.RadioButton_Gaming_Click(true);
                      }
                      else if (In_App.Support_MB == true && In_App.Support_VGA == true)
                      {
                          In_App.window_Combo_2.RadioButton_Gaming_Click(false);
                      }

                  }));
        }

        internal static void Control_Silent_Mode(App In_App)
        {
            In_App.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
           (Action)(() =>
           {
               // Uses the same support-flag mapping as Control_OC_Mode.
               if (In_App.Support_MB == true && In_App.Support_VGA == false)
               {
                   In_App.window_Combo_2.RadioButton_Silent_Click(false);
               }
               else if (In_App.Support_MB == false && In_App.Support_VGA == true)
               {
                   In_App.window_Combo_2.RadioButton_Silent_Click(true);
               }
               else if (In_App.Support_MB == true && In_App.Support_VGA == true)
               {
                   In_App.window_Combo_2.RadioButton_Silent_Click(false);
               }
           }));
        }

        internal static void Control_SNow(App In_App)
        {
            In_App.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
              (Action)(() =>
              {
                  // Acts only when VGA is supported, whether or not the motherboard is; the button
                  // state and the fan status flag are set together.
                  if (In_App.Support_MB == false && In_App.Support_VGA == true)
                  {
                      In_App.window_Combo_2.SetToggleBtnState("Style_Button_SNow",true);
                      In_App.Fun_VGA.Fan_VeryCool_Status = true;
                  }
                  else if (In_App.Support_MB == true && In_App.Support_VGA == true)
                  {
                      In_App.window_Combo_2.SetToggleBtnState("Style_Button_SNow",true);
                      In_App.Fun_VGA.Fan_VeryCool_Status = true;
                  }
              }));
        }
    }
}
