/*
 * Lets the user pick a display scene (standard, eye care, gaming, cinema or custom) and applies it
 * through the app's scene object, recording the choice in App.CurrentScene and saving user data.
 * At construction LoadData restores the saved scene through StartFunction, which reuses the same
 * per-scene functions the button handlers call. Button handlers also set App.bChangeEyereset,
 * which EndFunction checks before going back to the standard scene. Custom values are edited in
 * one UserDefine dialog shown modally, closing only hides the window, and the window resizes
 * whenever display settings change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Management;
using Microsoft.Win32;


namespace Gaming_APP
{
    /// <summary>
    /// Window_Eyereset.xaml 的互動邏輯
    /// </summary>
    public partial class Window_Eyereset : Window
    {
        private App App_Content = null;
        /// <summary>
        /// Local copy of the active scene; each scene function sets it before writing it to
        /// App.CurrentScene.
        /// </summary>
        private SceneSelection status = SceneSelection.STANDARD;
        /// <summary>
        /// A single custom-settings dialog, created once and reused by LoadData, the standard scene
        /// functions and the customize handler.
        /// </summary>
        UserDefine userdefine = null;


        public Window_Eyereset(App App_Content)
        {
            this.App_Content = App_Content;
            InitializeComponent();

            // Keeps the window size in step with resolution or DPI changes made while the app
            // runs.
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            // Debug
            this.App_Content.LogMessage.WriteErrLog("Initial window Eyereset.");

            userdefine = new UserDefine(this.App_Content);
            userdefine.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            LoadData(true);
        }

        public void LoadData(bool bStartUp = false)
        {

            status = App.CurrentScene;
            // At startup a saved STANDARD scene is skipped and nothing is reapplied; any other
            // scene, or any call made later, runs StartFunction. Custom values are loaded first
            // because the CUSTOM case in StartFunction only checks its radio button.
            if (!bStartUp || status != SceneSelection.STANDARD)
            {
                if (status == SceneSelection.CUSTOM) userdefine.loadUserDefine(true);
                StartFunction();
            }
        }

        public void StartFunction()
        {
            switch (status)
            {
                case SceneSelection.EYECARE:
                    App.bChangeEyereset = true;
                    App_Content.LogMessage.WriteErrLog("Start Function EYECARE.");
                    RadioButton_EyeRest.IsChecked = true;
                    EyeCareFunction();
                    break;
                case SceneSelection.GAMING:
                    App.bChangeEyereset = true;
                    App_Content.LogMessage.WriteErrLog("Start Function GAMING.");
                    RadioButton_Gaming2.IsChecked = true;
                    GamingFunction();
                    break;
                case SceneSelection.CINEMA:
                    App.bChangeEyereset = true;
                    App_Content.LogMessage.WriteErrLog("Start Function CINEMA.");
                    RadioButton_Movie.IsChecked = true;
                    CinemaFunction();
                    break;
                case SceneSelection.CUSTOM:
                    App.bChangeEyereset = true;
                    App_Content.LogMessage.WriteErrLog("Start Function CUSTOM.");
                    RadioButton_Customize.IsChecked = true;
                    break;
                // The only case that does not set App.bChangeEyereset; StandardFunction itself
                // clears every radio button.
                case SceneSelection.STANDARD:
                    App_Content.LogMessage.WriteErrLog("Start Function STANDARD.");
                    StandardFunction();
                    break;
            }
        }
        // Check installed VGA driver
        public bool Detect_InstallVGADriver()
        {
            // Returns true at the first video controller whose upper-cased name contains none of
            // ATI, AMD, RADEON, INTEL or NVIDIA and whose resolution string is non-empty. For
            // example, a name such as "Intel UHD" is skipped, while a name without any of those
            // five substrings ends the loop with true. With no controllers, or only listed
            // vendors, the result stays false.
            bool bRevalue = false;
            string VGAName = string.Empty;
            string VGAReso = string.Empty;
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_VideoController");

            foreach (ManagementObject VideoDevices in searcher.Get())
            {
                VGAName = VideoDevices["Name"].ToString();
                try
                {
                    VGAReso = VideoDevices["CurrentHorizontalResolution"].ToString();
                }
                catch
                {
                    // If reading the resolution throws, this fallback keeps the string non-empty,
                    // so the name test alone decides.
                    VGAReso = "800";
                }
                if ((VGAName.ToUpper().IndexOf("ATI") < 0) &&
                    (VGAName.ToUpper().IndexOf("AMD") < 0) &&
                    (VGAName.ToUpper().IndexOf("RADEON") < 0) &&
                    (VGAName.ToUpper().IndexOf("INTEL") < 0) &&
                    (VGAName.ToUpper().IndexOf("NVIDIA") < 0) &&
                    VGAReso != string.Empty)
                {
                    bRevalue = true;
                    break;
                }
            }

            return bRevalue;
        }

        private void DisplayChangeUpdateUISize()
        {
            // Called before the sizing values are read, so they are taken after it runs. For
            // example, a stored view width of 400 with App.dScaling 1.5 gives a view box and
            // window 600 wide.
            App.GetResolutionAndDpi(this);

            MainViewBox.Width = App.EyeResetWindowViewSize.Width * App.dScaling;
            MainViewBox.Height = App.EyeResetWindowViewSize.Height * App.dScaling;
            this.Width = MainViewBox.Width;
            this.Height = MainViewBox.Height;
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            DisplayChangeUpdateUISize();
        }

        // Add for RC v6.1.0.54, Dragmove only can be actived by clicking on top thumb.
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Sizes the window once on load; later changes arrive through the display settings
            // event.
            DisplayChangeUpdateUISize();

        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the primary mouse button is pressed, and this mouse button
            // handler relies on that.
            DragMove();
        }
        // Add for RC v6.1.0.54, END

        // close Win Event
        public void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Clears the eye rest toggle in the two other windows, then hides instead of closing,
            // so the same instance can be shown again.
            App_Content.window_Combo_2.SetToggleBtnState("Style_Button_Eyerest", false);
            App_Content.window_Function_Select.SetToggleBtnState("Style_Button_Eyerest", false);
            this.Visibility = Visibility.Hidden; 
        }

        // Add for RC v6.1.0.54, halt eyecare mode when you shutdown the windows
        public void EndFunction()
        {
            // Resets to the standard scene only if a scene was started or chosen since launch.
            // App.CurrentScene is set, but unlike the scene functions, user data is not saved
            // here.
            if (App.bChangeEyereset)
            {
                // add for disable Eyecare engine.
                App.CurrentScene = SceneSelection.STANDARD;
                App_Content.scena.EnableStandardScene();
            }
        }

        public void SetUIforVR(bool on)
        {
            // Only true changes anything: the gaming radio button is checked without calling
            // GamingFunction, and false leaves the buttons as they are.
            if (on)
            {
                RadioButton_EyeRest.IsChecked = false;
                RadioButton_Gaming2.IsChecked = true;
                RadioButton_Movie.IsChecked = false;
                RadioButton_Customize.IsChecked = false;
            }

        }
        // end

        private void StandardButton(object sender, RoutedEventArgs e)
        {
            // Same steps as StandardFunction, plus setting the change flag so EndFunction will
            // act.
            App.bChangeEyereset = true;
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== Click Standard ===");
            status = SceneSelection.STANDARD;
            App_Content.scena.EnableStandardScene();
            userdefine.InitValue();
            userdefine.ApplayValue();
            App.CurrentScene = status;
            App.SaveUserData();

            RadioButton_EyeRest.IsChecked = false;
            RadioButton_Gaming2.IsChecked = false;
            RadioButton_Movie.IsChecked = false;
            RadioButton_Customize.IsChecked = false;
        }
        private void StandardFunction()
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== Click Standard ===");
            status = SceneSelection.STANDARD;
            // The scene is switched first, then the dialog's custom values are reset and applied,
            // and only then is STANDARD recorded and saved.
            App_Content.scena.EnableStandardScene();
            userdefine.InitValue();
            userdefine.ApplayValue();
            App.CurrentScene = status;
            App.SaveUserData();

            // Standard has no radio button of its own, so all four are cleared.
            RadioButton_EyeRest.IsChecked = false;
            RadioButton_Gaming2.IsChecked = false;
            RadioButton_Movie.IsChecked = false;
            RadioButton_Customize.IsChecked = false;
        }

        private void CinemaButton(object sender, RoutedEventArgs e)
        {
            // Each scene button sets the change flag itself, then calls the shared function that
            // StartFunction also uses.
            App.bChangeEyereset = true;
            CinemaFunction();
        }
        private void CinemaFunction()
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== Click Cinema ===");
            status = SceneSelection.CINEMA;
            App_Content.scena.EnableCinemaScene();
            // App.CurrentScene is updated before SaveUserData is called, the same order used in
            // every scene function.
            App.CurrentScene = status;
            App.SaveUserData();
        }

        private void EyeCareButton(object sender, RoutedEventArgs e)
        {
            App.bChangeEyereset = true;
            EyeCareFunction();
        }
        private void EyeCareFunction()
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== Click EyeCare ===");
            status = SceneSelection.EYECARE;
            App_Content.scena.EnableEyeCareScene();
            App.CurrentScene = status;
            App.SaveUserData();
        }

        private void GamingButton(object sender, RoutedEventArgs e)
        {
            App.bChangeEyereset = true;
            GamingFunction();
        }
        public void GamingFunction()
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== Click Gaming ===");
            status = SceneSelection.GAMING;
            App_Content.scena.EnableGamingScene();
            App.CurrentScene = status;
            App.SaveUserData();
        }

        private void CustomizeButton(object sender, RoutedEventArgs e)
        {
            App.bChangeEyereset = true;
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== Click Customize ===");
            status = SceneSelection.CUSTOM;
            // Dynamic HDR is turned off before the custom values are loaded and the dialog is
            // shown.
            App_Content.scena.DisableDynamicHdr();
            App.CurrentScene = status;
            userdefine.loadUserDefine(true);
            // ShowDialog blocks until the dialog closes, so SaveUserData runs only after that.
            userdefine.ShowDialog();
            App.SaveUserData();
        }


        #region Window Handling
        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close keeps the window alive. Button_Close_Click does not read its
            // arguments, so nulls are passed.
            e.Cancel = true;
            Button_Close_Click(null, null);
        }

        
    }
    #endregion
}
