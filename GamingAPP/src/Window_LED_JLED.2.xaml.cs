/*
 * Runs a small wizard for a strip on the JLED1 header and records the strip's color order.
 * InitialUI resets it to an instruction page. Next moves to a page of Red, Green and Blue buttons.
 * Each step writes a rising status code to CCLED.JLEDStatus. After the third color press, SetStrip
 * turns the press order into a code in CCLED.JLEDQueue and a Finish button appears. Close, Finish
 * and the window's own close button all write status "6" and hide the window, so the same instance
 * can be shown again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using SupportModule;
using Gaming_APP.Class;

//Add 20231219 For LED
namespace Gaming_APP
{
    /// <summary>
    /// Window_LED_JLED.xaml 的互動邏輯
    /// </summary>
    public partial class Window_LED_JLED : Window
    {
       
        private App App_Content = null;
        /// <summary>
        /// Next status code that ShowLED will send. InitialUI sets it to 2, and each ShowLED call
        /// adds one, so Next and the three color presses send 2, 3, 4 and 5 in turn.
        /// </summary>
        int iColor;

        /// <summary>
        /// Letters of the color buttons in the order they were pressed. InitialUI empties it, and
        /// SetStrip reads it once three letters are in.
        /// </summary>
        public string sStrip;

        public Window_LED_JLED(App App_Content)
        {
            this.App_Content = App_Content;
            InitializeComponent();               
            // Resizes the window whenever the system display settings change while it is open.
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            // Finish is a TextBlock used as a button, so its hover and press looks come from
            // swapping background images in these handlers.
            TextBlock_Finish.MouseLeftButtonDown += TextBlock_Finish_MouseLeftButtonDown;
            TextBlock_Finish.MouseLeftButtonUp += TextBlock_Finish_MouseLeftButtonUp;
            TextBlock_Finish.MouseEnter += TextBlock_Finish_MouseEnter;
            TextBlock_Finish.MouseLeave += TextBlock_Finish_MouseLeave;
        }

        /// <summary>
        /// Refreshes App's resolution and DPI values, then sizes the view box to the JLED base size
        /// times the scaling factor times 2, and the window to match. For example, a 400x300 base
        /// at dScaling 1.25 gives 1000x750.
        /// </summary>
        private void DisplayChangeUpdateUISize()
        {
            //更新視窗解析度        
            App.GetResolutionAndDpi(Window_LED_JLED.GetWindow(this));
            MainViewBox.Width = App.JLEDWindowViewSize.Width * App.dScaling * 2;
            MainViewBox.Height = App.JLEDWindowViewSize.Height * App.dScaling* 2;
            this.Width = MainViewBox.Width;
            this.Height = MainViewBox.Height;
        }
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            DisplayChangeUpdateUISize();
        }

        /// <summary>
        /// Puts the wizard back on its first page and re-enables all three color buttons so each
        /// can be pressed once again. Call it before each showing, because nothing else in this
        /// class resets iColor or sStrip.
        /// </summary>
        public void InitialUI()
        {
            string sDesc = "The extended RGB strip should light up."+"\n"+"Ensure that you are using an RGB LED strip and that it" + "\n" + "is property connected to JLED1 header.";

            rtbDes.Document.Blocks.Clear();
            rtbDes.Document.Blocks.Add(new Paragraph(new Run(sDesc)));
            rtbDes.Document.LineHeight = 18;
            rtbDes.Visibility = Visibility.Visible;

            ImageShow.Visibility = Visibility.Visible;
            Button_Next.Visibility = Visibility.Visible;

            lblDes.Visibility = Visibility.Collapsed;
            Button_Red.Visibility = Visibility.Collapsed;
            Button_Green.Visibility = Visibility.Collapsed;
            Button_Blue.Visibility = Visibility.Collapsed;
            Button_Red.IsEnabled = true;
            Button_Green.IsEnabled = true;
            Button_Blue.IsEnabled = true;
            TextBlock_Finish.Visibility = Visibility.Collapsed;

            // Starting at 2 makes the first Next send "2", and the third color press sends 5,
            // which ends the wizard.
            iColor = 2;
            sStrip = "";
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DisplayChangeUpdateUISize();
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Writes the same status "6" as Finish. It hides the window rather than closing it, so
            // the window stays usable.
            CCLED.JLEDStatus = "6";
            this.Visibility = Visibility.Collapsed;
        }

        private void Button_Next_Click(object sender, RoutedEventArgs e)
        {
           
            rtbDes.Visibility = Visibility.Collapsed;
            ImageShow.Visibility = Visibility.Collapsed;
            Button_Next.Visibility = Visibility.Collapsed;
            lblDes.Visibility = Visibility.Visible;
            Button_Red.Visibility = Visibility.Visible;
            Button_Green.Visibility = Visibility.Visible;
            Button_Blue.Visibility = Visibility.Visible;            
            // Sends the first code, "2" after InitialUI, and moves iColor to 3.
            ShowLED(iColor);
        }

        private void Button_Red_Click(object sender, RoutedEventArgs e)
        {
            // Disabling the button lets each letter be added at most once, so after three presses
            // sStrip is one of the six orders of R, G and B.
            Button_Red.IsEnabled = false;
            sStrip += 'R';
            ShowLED(iColor);
        }

        private void Button_Green_Click(object sender , RoutedEventArgs e)
        {
            Button_Green.IsEnabled = false;
            sStrip += 'G';
            ShowLED(iColor);
        }

        private void Button_Blue_Click(object sender, RoutedEventArgs e)
        {
            Button_Blue.IsEnabled = false;
            sStrip += 'B';
            ShowLED(iColor);
        }

        /// <summary>
        /// Writes index to CCLED.JLEDStatus and then adds one to iColor, whatever index was passed.
        /// At 5 it maps the press order and swaps the color buttons for Finish. Trace: Next sends
        /// "2", Red sends "3", Blue sends "4", Green sends "5", and sStrip ends as "RBG".
        /// </summary>
        public void ShowLED(int index)
        {
            CCLED.JLEDStatus = index.ToString();
            if (index == 5)
            {
                SetStrip();
                Button_Red.Visibility = Visibility.Collapsed;
                Button_Green.Visibility = Visibility.Collapsed;
                Button_Blue.Visibility = Visibility.Collapsed;
                TextBlock_Finish.Visibility = Visibility.Visible;
            }
            iColor++;
        }

        public void SetStrip()
        {
            // Maps each of the six possible orders to a queue code from "0" to "5", for example
            // "RBG" to "1". There is no default branch, so any other string leaves JLEDQueue
            // unchanged.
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
            }
        }

        private void SetUIBtnStatus(TextBlock sTextBlock, string sImage)
        {
            ImageSource img = null;       
            // Builds a pack URI from the current skin prefix and the LED image folder, and loads a
            // new bitmap on every call.
            img = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "LED/" + sImage));
            
             sTextBlock.Background = new ImageBrush(img); 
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

        private void TextBlock_Finish_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SetUIBtnStatus((TextBlock)sender, "apply_default.png");
            // After the default image is restored, Finish writes status "6" and hides the window,
            // as Close does.
            CCLED.JLEDStatus = "6";
            this.Visibility = Visibility.Collapsed;     
        }

        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling keeps the window alive for reuse. Passing null sender and args works
            // because Button_Close_Click reads neither.
            e.Cancel = true;
            Button_Close_Click(null, null);
        }

    }
}
