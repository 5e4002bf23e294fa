/*
 * Walks the user through a two-page check of an RGB strip on the JLED1 header and records which
 * colour order the strip uses. InitialUI resets the window to the description page. Next switches
 * to the colour page, and with that click and each Red, Green or Blue click, ShowLED writes a step
 * number to CCLED.JLEDStatus and advances iColor. After the third colour, SetStrip turns the
 * clicked order into a code in CCLED.JLEDQueue and the Finish text appears. The close button,
 * Finish and a window close all write status "6" and only hide the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using SupportData;
using SupportData.LanguageResource;
using SupportModule;
using Microsoft.Win32;

namespace Gaming_APP
{
    /// <summary>
    /// Window_LED_JLED.xaml 的互動邏輯
    /// </summary>
    public partial class Window_LED_JLED : Window
    {
        #region Define
        private App App_Content = null;
        /// <summary>
        /// Next step number sent as JLEDStatus; InitialUI sets it to 2, so the Next click sends 2
        /// and the three colour clicks send 3, 4 and 5.
        /// </summary>
        private int iColor = 0;
        /// <summary>
        /// Letters of the colour buttons in the order clicked; each button disables itself when
        /// clicked, so this holds at most one R, one G and one B.
        /// </summary>
        public string sStrip = "";        
        #endregion

        #region "Window UI"
        public Window_LED_JLED(App App_Content)
        {
            this.App_Content = App_Content;
            InitializeComponent();

            // DisplaySettingsChanged is a static system event, so the window is resized on every
            // resolution or DPI change, including while it is hidden.
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            TextBlock_Finish.MouseLeftButtonDown += new MouseButtonEventHandler(TextBlock_Finish_MouseLeftButtonDown);
            TextBlock_Finish.MouseLeftButtonUp += new MouseButtonEventHandler(TextBlock_Finish_MouseLeftButtonUp);
            TextBlock_Finish.MouseEnter += new MouseEventHandler(TextBlock_Finish_MouseEnter);
            TextBlock_Finish.MouseLeave += new MouseEventHandler(TextBlock_Finish_MouseLeave);
        }
        /// <summary>
        /// Re-reads resolution and DPI through App, then sizes the view box to the JLED base size
        /// times App.dScaling times 2, and the window to match; for example, a 300×200 base at
        /// scaling 1.25 gives 750×500.
        /// </summary>
        private void DisplayChangeUpdateUISize()
        {
            App.GetResolutionAndDpi(this);
            this.MainViewBox.Width = App.JLEDWindowViewSize.Width * App.dScaling * 2;
            this.MainViewBox.Height = App.JLEDWindowViewSize.Height * App.dScaling * 2;
            this.Width = MainViewBox.Width;
            this.Height = MainViewBox.Height;
        }        
        void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            DisplayChangeUpdateUISize();            
        }                
        /// <summary>
        /// Must run before each test. It restores the description page and re-enables the colour
        /// buttons left disabled by an earlier run. It also restarts iColor at 2 and clears sStrip.
        /// </summary>
        public void InitialUI()
        {
            string sDescHeader = "";
            sDescHeader = "The extended RGB strip should light up.\nEnsure that you are using an RGB LED strip and that it\nis property connected to JLED1 header.";
        
            rtbDes.Document.Blocks.Clear();

            rtbDes.Document.Blocks.Add(new Paragraph(new Run(sDescHeader)));
            rtbDes.Document.LineHeight = 18;

            rtbDes.Visibility = Visibility.Visible;
            ImageShow.Visibility = Visibility.Visible;
            Button_Next.Visibility = Visibility.Visible;

            lblDes.Visibility = Visibility.Hidden;
            Button_Red.Visibility = Visibility.Hidden;
            Button_Green.Visibility = Visibility.Hidden;
            Button_Blue.Visibility = Visibility.Hidden;
            Button_Red.IsEnabled = true;
            Button_Green.IsEnabled = true;
            Button_Blue.IsEnabled = true;

            TextBlock_Finish.Visibility = Visibility.Hidden;

            iColor = 2;
            sStrip = "";
        }
        #endregion

        #region "Event"
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //---Update the UI size by the desktop resolution---
            DisplayChangeUpdateUISize();
        }
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Status 6 is the same value Finish writes, so closing early and finishing both end
            // the test with that status.
            CCLED.JLEDStatus = "6";
            this.Visibility = Visibility.Hidden;
        }
        private void Button_Next_Click(object sender, RoutedEventArgs e)
        {
            rtbDes.Visibility = Visibility.Hidden;
            ImageShow.Visibility = Visibility.Hidden;
            Button_Next.Visibility = Visibility.Hidden;

            lblDes.Visibility = Visibility.Visible;
            Button_Red.Visibility = Visibility.Visible;
            Button_Green.Visibility = Visibility.Visible;
            Button_Blue.Visibility = Visibility.Visible;

            // This first call sends status 2 and moves iColor to 3 before any colour is chosen.
            ShowLED(iColor);
        }
        private void Button_Red_Click(object sender, RoutedEventArgs e)
        {
            // Disabling the button stops the same letter from being added twice.
            Button_Red.IsEnabled = false;
            sStrip += "R";
            ShowLED(iColor);
        }
        private void Button_Green_Click(object sender, RoutedEventArgs e)
        {
            Button_Green.IsEnabled = false;
            sStrip += "G";
            ShowLED(iColor);
        }
        private void Button_Blue_Click(object sender, RoutedEventArgs e)
        {
            Button_Blue.IsEnabled = false;
            sStrip += "B";
            ShowLED(iColor);
        }
        #endregion

        #region "Function"
        /// <summary>
        /// Writes the step number to CCLED.JLEDStatus as text, then always increments iColor, so
        /// callers pass iColor and the next call gets the next step. At step 5, the third colour
        /// click, the order is saved and Finish replaces the colour buttons.
        /// </summary>
        public void ShowLED(int index)
        {
            CCLED.JLEDStatus = index.ToString();
            if (index == 5)
            {
                SetStrip();
                Button_Red.Visibility = Visibility.Hidden;
                Button_Green.Visibility = Visibility.Hidden;
                Button_Blue.Visibility = Visibility.Hidden;
                TextBlock_Finish.Visibility = Visibility.Visible;
            }
            iColor = iColor + 1;
        }

        /// <summary>
        /// Maps each of the six orders of R, G and B to a code from 0 to 5; for example, clicking
        /// Green, Red, then Blue gives "GRB" and code 2. Any other string leaves JLEDQueue as it
        /// was.
        /// </summary>
        public void SetStrip()
        {
            switch (sStrip)
            {
                case "RGB":
                    CCLED.JLEDQueue = "0";
                    break;
                case "RBG":
                    CCLED.JLEDQueue = "1";
                    break;
                case "GRB":
                    CCLED.JLEDQueue = "2";
                    break;
                case "GBR":
                    CCLED.JLEDQueue = "3";
                    break;
                case "BRG":
                    CCLED.JLEDQueue = "4";
                    break;
                case "BGR":
                    CCLED.JLEDQueue = "5";
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region "Main Window Controller"
        /// <summary>
        /// Replaces the text block's background with a skin-specific image, using the pack URI
        /// Images/ + App.strColorSkin + LED/ + the file name.
        /// </summary>
        private void SetUIBtnStatus(TextBlock sTextBlock, string sImage)
        {
            ImageSource ImageSource_Temp = null;
            ImageSource_Temp = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "LED/" + sImage));
            sTextBlock.Background = new ImageBrush(ImageSource_Temp);
        }
        private void TextBlock_Finish_MouseEnter(object sender, MouseEventArgs e)
        {
            SetUIBtnStatus((TextBlock)sender, "apply_over.png");
        }
        private void TextBlock_Finish_MouseLeave(object sender, MouseEventArgs e)
        {
            SetUIBtnStatus((TextBlock)sender, "apply_default.png");
        }
        private void TextBlock_Finish_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SetUIBtnStatus((TextBlock)sender, "apply_down.png");
        }
        /// <summary>
        /// Releasing the mouse over Finish restores the default image, then ends the test the same
        /// way the close button does.
        /// </summary>
        private void TextBlock_Finish_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SetUIBtnStatus((TextBlock)sender, "apply_default.png");
            CCLED.JLEDStatus = "6";
            this.Visibility = Visibility.Hidden;
        }
        #endregion

        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling keeps the window object alive; the close-button path then only hides it
            // and still writes status 6, so the window can be shown again.
            e.Cancel = true;
            Button_Close_Click(null, null);
        }
    }
}
