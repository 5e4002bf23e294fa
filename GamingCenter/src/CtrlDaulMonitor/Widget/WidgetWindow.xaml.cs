/*
 * Shows a small mode-switch widget pinned to the top-right corner of the work area. The widget
 * fades to 0.2 opacity 5 s after its hide timer starts. Mouse entry, presses and
 * SwitchOnWindowAniation bring it back to full opacity. Pressing and moving past the system drag
 * threshold drags the window. A plain click raises the event for the mode opposite to
 * ModeFeatures.mode, and UpdateUI_SwitchButton lets the caller sync the toggle afterwards.
 */
using GamingCenter.CtrlDaulMonitor;
using GamingCenter.MultiLanguage;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace GamingCenter.CtrlDaulMonitor.Widget
{
    /// <summary>
    /// WidgetWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WidgetWindow : Window
    {
        /// <summary>
        /// Raised with null sender and arguments; the window never changes ModeFeatures.mode
        /// itself, so subscribers must switch modes.
        /// </summary>
        public EventHandler OnGamingModeOn;
        public EventHandler OnWorkingModeOn;

        /// <summary>
        /// Press position relative to WidgetButton, compared in PreviewMouseMove to tell a click
        /// from a drag.
        /// </summary>
        private Point startPoint;
        private bool isMove;
        private bool isUp = true;
        /// <summary>
        /// Fires once per start because its tick stops it, so every path that shows the window
        /// stops it and something must start it again for the window to fade.
        /// </summary>
        protected DispatcherTimer timerHideWidget = new DispatcherTimer(DispatcherPriority.Normal);

        public WidgetWindow()
        {
            InitializeComponent();
            init();
        }

        public void UpdateUI_SwitchButton(string mode)
        {
            // Mode strings matching neither known value leave the toggle as it is.
            if (mode.Equals(ModeFeatures.DualMode_Gaming))
            {
                WidgetButton.IsChecked = true;
            }
            else if (mode.Equals(ModeFeatures.DualMode_Working))
            {
                WidgetButton.IsChecked = false;
            }
        }


        private void widget_MainGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ShowWindowAniation();
            try
            {
                // DragMove throws unless the left button is down, as on a right click that opens
                // the context menu, so the catch keeps that from escaping.
                this.DragMove();
            }
            catch
            {
                //accroding to mouse up butten
            }
        }

        private void init()
        {
            SetWindowLocation();

            MenuItem muExit = new MenuItem();
            muExit.Header = LanguageProvider.FindString(LanguageProvider.ResourceType.Quit);
            muExit.Click += muExit_Click;
            this.ContextMenu = new ContextMenu();
            this.ContextMenu.Items.Add(muExit);

            // Any mode other than Working checks the button, the gaming state.
            if (ModeFeatures.mode.Equals(ModeFeatures.DualMode_Working))
            {
                WidgetButton.IsChecked = false;
            }
            else
            {
                WidgetButton.IsChecked = true;
            }
            timerHideWidget.Interval = TimeSpan.FromSeconds(5);
            timerHideWidget.Tick += timerShowWidget_Tick;
            timerHideWidget.Start();
        }

        private void timerShowWidget_Tick(object sender, EventArgs e)
        {
            timerHideWidget.Stop();
            // No From value is set, so the fade starts from whatever opacity the window has now.
            System.Windows.Media.Animation.DoubleAnimation viewAnimationAction = new System.Windows.Media.Animation.DoubleAnimation();
            viewAnimationAction.To = 0.2;
            viewAnimationAction.Duration = new Duration(TimeSpan.FromSeconds(0.5));
            this.BeginAnimation(WidgetWindow.OpacityProperty, viewAnimationAction);
        }


        void muExit_Click(object sender, RoutedEventArgs e)
        {
            // Hides rather than closes, since Window_Closing cancels every close.
            this.Visibility = Visibility.Hidden;
        }

        private void WidgetButton_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Point nowPoint = e.GetPosition(WidgetButton);
            if (e.LeftButton == MouseButtonState.Pressed && WidgetButton.IsMouseCaptured)
            {
                // With both minimums at 4 px, a press at (10,10) and a move to (13,16) gives a Y
                // offset of 6 > 4, so it becomes a drag.
                if (Math.Abs(nowPoint.X - startPoint.X) >
                        SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(nowPoint.Y - startPoint.Y) >
                        SystemParameters.MinimumVerticalDragDistance)
                {
                    isMove = true;
                    // Capture is released first so DragMove can take the mouse for the window.
                    WidgetButton.ReleaseMouseCapture();
                    this.DragMove();
                }
            }
            // isMove is true only while DragMove runs, which returns once the button is released.
            isMove = false;
        }

        private void WidgetButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowWindowAniation();
            startPoint = e.GetPosition(WidgetButton);
        }

        private void WidgetButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (isMove == false)
            {
                if (isUp)
                {
                    // The event raised is the opposite of the current mode, so each click asks for
                    // a toggle.
                    if (ModeFeatures.mode.Equals(ModeFeatures.DualMode_Working))
                    {
                        if (OnGamingModeOn != null)
                        {
                            OnGamingModeOn(null, null);
                        }
                    }
                    else
                    {
                        if (OnWorkingModeOn != null)
                        {
                            OnWorkingModeOn(null, null);
                        }
                    }
                }
            }
        }

        private void widget_MainGrid_MouseEnter_1(object sender, MouseEventArgs e)
        {
            ShowWindowAniation();
        }

        private void widget_MainGrid_MouseLeave_1(object sender, MouseEventArgs e)
        {

            // Restarts the 5 s countdown, since entering stopped it.
            timerHideWidget.Start();
        }

        public void SetWindowLocation()
        {
            Rect r = SystemParameters.WorkArea;
            // With a work area right edge of 1920 and Width 200, Left is 1720.
            Left = (r.Right - Width);
            Top = (r.Top);
        }

        void ShowWindowAniation()
        {
            timerHideWidget.Stop();
            System.Windows.Media.Animation.DoubleAnimation viewAnimationAction = new System.Windows.Media.Animation.DoubleAnimation();
            viewAnimationAction.To = 1;
            viewAnimationAction.Duration = new Duration(TimeSpan.FromSeconds(0.5));
            this.BeginAnimation(WidgetWindow.OpacityProperty, viewAnimationAction);
        }

        public void SwitchOnWindowAniation()
        {
            timerHideWidget.Stop();
            System.Windows.Media.Animation.DoubleAnimation viewAnimationAction = new System.Windows.Media.Animation.DoubleAnimation();
            // With zero duration, opacity jumps to 1 at once and Completed restarts the hide
            // timer, so the widget fades again 5 s later.
            viewAnimationAction.Completed += widgetShowAnimation_Completed;
            viewAnimationAction.To = 1;
            viewAnimationAction.Duration = new Duration(TimeSpan.FromSeconds(0));
            this.BeginAnimation(WidgetWindow.OpacityProperty, viewAnimationAction);
        }

        private void widgetShowAnimation_Completed(object sender, EventArgs e)
        {
            timerHideWidget.Start();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
        }
    }
}
