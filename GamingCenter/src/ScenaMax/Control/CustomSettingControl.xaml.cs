/*
 * A panel of four channel radio buttons (all, red, green, blue) and four sliders for gamma,
 * contrast, brightness and level, whose values drive a ScenaMaxManager preview. Choosing a channel
 * sets the panel background, stores the channel in the manager and loads that channel's four
 * stored values into the sliders; isInColorChange stays true while loading, so the slider handler
 * neither applies nor notifies. After that, slider moves are applied to the preview and raise
 * OnSettingChanged. Calls made from code pass a null event argument, which skips the channel
 * handler's change notification.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GamingCenter.ScenaMax.Control
{
    /// <summary>
    /// CustomSettingControl.xaml 的互動邏輯
    /// </summary>
    public partial class CustomSettingControl : UserControl
    {
        /// <summary>
        /// Backgrounds for the all, red, green and blue channels, in that order.
        /// </summary>
        private readonly string TabBackground_1 = @"pack://application:,,,/GamingCenter;component/CtrlScenaMax/Resource/Image/gaming center_ScenaMax_personal_bg_1.png";
        private readonly string TabBackground_2 = @"pack://application:,,,/GamingCenter;component/CtrlScenaMax/Resource/Image/gaming center_ScenaMax_personal_bg_2.png";
        private readonly string TabBackground_3 = @"pack://application:,,,/GamingCenter;component/CtrlScenaMax/Resource/Image/gaming center_ScenaMax_personal_bg_3.png";
        private readonly string TabBackground_4 = @"pack://application:,,,/GamingCenter;component/CtrlScenaMax/Resource/Image/gaming center_ScenaMax_personal_bg_4.png";

        //Status
        private bool isInColorChange = true;
        /// <summary>
        /// Its _sliderValue holds four values per channel, in the order gamma, contrast,
        /// brightness, level.
        /// </summary>
        private ScenaMaxManager ScenaMngr;

        //dlg
        public delegate void dlg_OnSettingChanged();
        /// <summary>
        /// Raised after a setting change from the UI; may be left null.
        /// </summary>
        public dlg_OnSettingChanged OnSettingChanged;

        // properties
        public double GammaValue { get { return sliderGamma.Value; } }
        public double ContrastValue { get { return sliderContrast.Value; } }
        public double BrightnessValue { get { return sliderBrightness.Value; } }
        public double LevelValue { get { return sliderLevel.Value; } }

        public CustomSettingControl(ScenaMaxManager scenaMngr)
        {
            // isInColorChange starts true, so slider events raised while the XAML sets initial
            // values, before ScenaMngr is assigned, do nothing until a channel is first selected.
            InitializeComponent();
            ScenaMngr = scenaMngr;
        }

        public void UpdateUISetting()
        {
            // Selects the button matching the manager's current channel with a null event, so no
            // change is reported; any other value leaves the UI as it is.
            if(ScenaMngr.GetPreviewCustomSelectionRGB() == ScenaMaxManager.RGBSelection.ALL)
            {
                buttonRGB_Click(buttonRGBAll, null);
            }
            else if (ScenaMngr.GetPreviewCustomSelectionRGB() == ScenaMaxManager.RGBSelection.RED)
            {
                buttonRGB_Click(buttonRGBRed, null);
            }
            else if (ScenaMngr.GetPreviewCustomSelectionRGB() == ScenaMaxManager.RGBSelection.GREEN)
            {
                buttonRGB_Click(buttonRGBGreen, null);
            }
            else if (ScenaMngr.GetPreviewCustomSelectionRGB() == ScenaMaxManager.RGBSelection.BLUE)
            {
                buttonRGB_Click(buttonRGBBlue, null);
            }
        }

        private void buttonRGB_Click(object sender, RoutedEventArgs e)
        {
            // Runs even when sender is null or not a radio button, so the background always
            // follows the chosen button, or the checked one when no button is passed.
            RadioButton btn = sender as RadioButton;
            if(btn == buttonRGBAll || (btn == null && buttonRGBAll.IsChecked == true))
            {
                CustomSettingPanel.Background = new ImageBrush(new BitmapImage(new Uri(TabBackground_1)));
            }
            else if(btn == buttonRGBRed || (btn == null && buttonRGBRed.IsChecked == true))
            {
                CustomSettingPanel.Background = new ImageBrush(new BitmapImage(new Uri(TabBackground_2)));
            }
            else if (btn == buttonRGBGreen || (btn == null && buttonRGBGreen.IsChecked == true))
            {
                CustomSettingPanel.Background = new ImageBrush(new BitmapImage(new Uri(TabBackground_3)));
            }
            else if (btn == buttonRGBBlue || (btn == null && buttonRGBBlue.IsChecked == true))
            {
                CustomSettingPanel.Background = new ImageBrush(new BitmapImage(new Uri(TabBackground_4)));
            }

            // Only the background depends on the checked state; the rest needs a button and a
            // manager.
            if (btn == null || ScenaMngr == null)
            {
                return;
            }

            isInColorChange = true;
            // The button's Tag must hold the channel's enum number as text; the same number
            // indexes _sliderValue.
            ScenaMngr.SetPreviewCustomSelectionRGB((ScenaMaxManager.RGBSelection)int.Parse(btn.Tag.ToString()));
            // Slider events fire during these assignments, but isInColorChange keeps them from
            // applying or notifying.
            sliderGamma.Value = ScenaMngr._sliderValue[(int)ScenaMngr.GetPreviewCustomSelectionRGB()][0];
            sliderContrast.Value = ScenaMngr._sliderValue[(int)ScenaMngr.GetPreviewCustomSelectionRGB()][1];
            sliderBrightness.Value = ScenaMngr._sliderValue[(int)ScenaMngr.GetPreviewCustomSelectionRGB()][2];
            sliderLevel.Value = ScenaMngr._sliderValue[(int)ScenaMngr.GetPreviewCustomSelectionRGB()][3];

            // Detaching the handler while checking the button keeps its Checked event from
            // re-entering this method when the button is selected from code.
            btn.Checked -= buttonRGB_Click;
            btn.IsChecked = true;
            btn.Checked += buttonRGB_Click;
            isInColorChange = false;
            // Applies the loaded values once, since the slider events during loading were
            // suppressed.
            sliderValueChanged();

            if (e != null)
            {
                // caused by user UI changed
                if (ScenaMngr.IsPreviewCustomSettingModified())
                {
                    // Notifies only when the manager reports the preview as modified.
                    NotifySettingChanged();
                }
            }

        }

        private void buttonReset_Click(object sender, RoutedEventArgs e)
        {
            // Defaults are 100 for gamma and 50 for the others; each change raises the slider
            // handler, which applies and notifies unless a channel load is in progress.
            sliderGamma.Value = 100.0;
            sliderContrast.Value = 50.0;
            sliderBrightness.Value = 50.0;
            sliderLevel.Value = 50.0;
            // Hands the four defaults to the manager, then selects the All channel as a code call,
            // which loads that channel's stored values.
            ScenaMngr.SetPreviewCustomValue(sliderGamma.Value, sliderContrast.Value, sliderBrightness.Value, sliderLevel.Value);
            buttonRGB_Click(buttonRGBAll, null);

            if (ScenaMngr.IsPreviewCustomSettingModified())
            {
                NotifySettingChanged();
            }
        }

        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Shared by all four sliders.
            sliderValueChanged();

            if (!isInColorChange)
            {
                NotifySettingChanged();
            }
        }

        private void sliderValueChanged()
        {
            if (isInColorChange)
            {
                return;
            }

            if (ScenaMngr != null)
            {
                // Sends all four slider values together, whichever slider moved.
                ScenaMngr.ApplyPreviewCustomSetting(sliderGamma.Value, sliderContrast.Value, sliderBrightness.Value, sliderLevel.Value);
            }
        }

        private void NotifySettingChanged()
        {
            if (OnSettingChanged != null)
            {
                OnSettingChanged();
            }
        }
    }
}
