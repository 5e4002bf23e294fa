/*
 * WPF user control that shows the software overclocking state as one of two buttons plus three
 * layers whose opacity marks it as on. On load and on each Select it reads the stored state
 * through its SWOCUtil and sets the visuals at once, with no animation. A click disables both
 * buttons and asks SWOCUtil to apply the opposite state. When SWOCUtil's background wait finishes,
 * CheckOCStatuse is marshalled onto the UI thread to reread the state, re-enable the buttons and
 * fade the layers over three seconds. The enabled flag lives in the SWOCUtil instance and is
 * copied onto both buttons.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using GamingCenter.Helper;
using GamingCenter.Interface;

namespace GamingCenter.CtrlSWOverClocking.Control
{
    /// <summary>
    /// Interaction logic for SWOverClockingControl.xaml
    /// </summary>
    public partial class SWOverClockingControl : UserControl ,IControl
    {
        /// <summary>
        /// One helper per control; it holds the button-enabled flag that disableOCBtn and
        /// enableOCBtn read back, and runs the wait for each apply request.
        /// </summary>
        SWOCUtil ocUtil = new SWOCUtil();

        #region Control

        #region constructor
        public SWOverClockingControl()
        {
            InitializeComponent();
            // Sets the visuals straight to the stored state, so the control opens showing it
            // without replaying a fade.
            UpdateUI_Initialize();
        }
        #endregion

        #region IControl members
        public void Select()
        {
            // Rereads the stored state each time the control is selected, since it may have
            // changed while the control was not shown.
            UpdateUI_Initialize();
        }

        public void Unselect()
        {
            
        }

        public void Close()
        {
            
        }
        #endregion
        #endregion

        #region Event Handler
        /// <summary>
        /// The Off button is visible only while overclocking is off, so clicking it requests
        /// enabling. Both buttons then stay disabled until UpdateUI runs, which happens through
        /// CheckOCStatuse once the controller has answered or the wait in SWOCUtil has ended.
        /// </summary>
        private void OCBtnOff_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            disableOCBtn();
            // The callback runs on SWOCUtil's background thread, so Dispatcher.Invoke is needed
            // before CheckOCStatuse touches any element.
            ocUtil.ApplyOCSetting(true, () => Dispatcher.Invoke(CheckOCStatuse));
        }

        private void OCBtnOn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The On button is visible only while overclocking is on, so clicking it requests
            // disabling.
            disableOCBtn();
            ocUtil.ApplyOCSetting(false, () => Dispatcher.Invoke(CheckOCStatuse));
        }
        #endregion

        #region User Method
        /// <summary>
        /// Receives the state as read back, not the one requested, so if the controller did not
        /// switch within the wait, the buttons return to the old state and that state's animation
        /// plays.
        /// </summary>
        private void UpdateUI(bool ocEnable)
        {
            enableOCBtn();
            if (ocEnable)
            {
                ButtonOnAnimation();
                OCBtnOff.Visibility = System.Windows.Visibility.Hidden;
                OCBtnOn.Visibility = System.Windows.Visibility.Visible;
            }
            else {
                ButtonOffAnimation();
                OCBtnOff.Visibility = System.Windows.Visibility.Visible;
                OCBtnOn.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        public void CheckOCStatuse()
        {
            UpdateUI(ocUtil.GetOCStatus());
        }
        private void UpdateUI_Initialize()
        {
            // Unlike UpdateUI this sets opacity directly, so selecting the control shows the state
            // without the three-second fade.
            if (ocUtil.GetOCStatus())
            {
                totemOn.Opacity = 1;
                CircuitboardOn.Opacity = 1;
                CircuitboardOnLight.Opacity = 1;
                OCBtnOff.Visibility = System.Windows.Visibility.Hidden;
                OCBtnOn.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                totemOn.Opacity = 0;
                CircuitboardOn.Opacity = 0;
                CircuitboardOnLight.Opacity = 0;
                OCBtnOff.Visibility = System.Windows.Visibility.Visible;
                OCBtnOn.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        private void disableOCBtn()
        {
            // The flag is stored in SWOCUtil first and then copied to both buttons, so both always
            // carry one shared enabled value.
            ocUtil.SetButtonDisable();
            OCBtnOn.IsEnabled = ocUtil.GetButtonStatus();
            OCBtnOff.IsEnabled = ocUtil.GetButtonStatus();
        }
        private void enableOCBtn()
        {
            ocUtil.SetButtonEnable();
            OCBtnOn.IsEnabled = ocUtil.GetButtonStatus();
            OCBtnOff.IsEnabled = ocUtil.GetButtonStatus();
        }


        private void ButtonOnAnimation()
        {
            // Fades the circuit board, its light and totemOn from 0 to 1 together over three
            // seconds; Border.OpacityProperty is the inherited UIElement opacity, so it applies to
            // whichever element is targeted.
            Storyboard CircuitboardOnStory = new Storyboard();
            DoubleAnimation donemation = new DoubleAnimation();
            donemation.From = 0;
            donemation.To = 1;
            donemation.Duration = TimeSpan.FromSeconds(3);
            Storyboard.SetTarget(donemation, CircuitboardOn);
            Storyboard.SetTargetProperty(donemation, new System.Windows.PropertyPath(Border.OpacityProperty));

            DoubleAnimation CircuitboardOnLightAnimation = new DoubleAnimation();
            CircuitboardOnLightAnimation.From = 0;
            CircuitboardOnLightAnimation.To = 1;
            CircuitboardOnLightAnimation.Duration = TimeSpan.FromSeconds(3);
            Storyboard.SetTarget(CircuitboardOnLightAnimation, CircuitboardOnLight);
            Storyboard.SetTargetProperty(CircuitboardOnLightAnimation, new System.Windows.PropertyPath(Border.OpacityProperty));

            DoubleAnimation logoanimation = new DoubleAnimation();
            logoanimation.From = 0;
            logoanimation.To = 1;
            logoanimation.Duration = TimeSpan.FromSeconds(3);
            Storyboard.SetTarget(logoanimation, totemOn);
            Storyboard.SetTargetProperty(logoanimation, new System.Windows.PropertyPath(Border.OpacityProperty));

            CircuitboardOnStory.Children.Add(donemation);
            CircuitboardOnStory.Children.Add(CircuitboardOnLightAnimation);
            CircuitboardOnStory.Children.Add(logoanimation);
            CircuitboardOnStory.Begin();
        }

        private void ButtonOffAnimation()
        {
            // Same three elements as ButtonOnAnimation, going from 1 to 0 over three seconds;
            // because From is set, each fade starts at full opacity whatever the current value.
            Storyboard CircuitboardOffStory = new Storyboard();
            DoubleAnimation donemation = new DoubleAnimation();
            donemation.From = 1;
            donemation.To = 0;
            donemation.Duration = TimeSpan.FromSeconds(3);
            Storyboard.SetTarget(donemation, CircuitboardOn);
            Storyboard.SetTargetProperty(donemation, new System.Windows.PropertyPath(Border.OpacityProperty));

            DoubleAnimation CircuitboardOnLightAnimation = new DoubleAnimation();
            CircuitboardOnLightAnimation.From = 1;
            CircuitboardOnLightAnimation.To = 0;
            CircuitboardOnLightAnimation.Duration = TimeSpan.FromSeconds(3);
            Storyboard.SetTarget(CircuitboardOnLightAnimation, CircuitboardOnLight);
            Storyboard.SetTargetProperty(CircuitboardOnLightAnimation, new System.Windows.PropertyPath(Border.OpacityProperty));

            DoubleAnimation logoanimation = new DoubleAnimation();
            logoanimation.From = 1;
            logoanimation.To = 0;
            logoanimation.Duration = TimeSpan.FromSeconds(3);
            Storyboard.SetTarget(logoanimation, totemOn);
            Storyboard.SetTargetProperty(logoanimation, new System.Windows.PropertyPath(Border.OpacityProperty));

            CircuitboardOffStory.Children.Add(donemation);
            CircuitboardOffStory.Children.Add(CircuitboardOnLightAnimation);
            CircuitboardOffStory.Children.Add(logoanimation);
            CircuitboardOffStory.Begin();
        }
        #endregion

    }
}
