/*
 * A WPF window that shows up to six feature tiles, places the visible ones on a three-by-two grid
 * in the order given by window_Combo_2.StringArray, and lets the user pin features and open them.
 * Its state is shared through App_Content.window_Combo_2: StringArray, StackButtonNameArray,
 * StackButtonArraySize, StackButtonArray and FuncCount. A pin click changes FuncCount, calls
 * ModifyButtonArray and then ChangeZone, with at least one pin kept checked. A feature click opens
 * or activates a window kept on App_Content, sets a flag or starts an executable, then marks the
 * toggle checked here and in window_Combo_2. Closing only hides the window, so one instance is
 * reused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Diagnostics;
using Microsoft.Win32;





namespace Gaming_APP
{
    public partial class Window_Function_Select : Window
    {
        /// <summary>
        /// Top-left margins for the tile grid: three columns at x 93, 318 and 543 and two rows at y
        /// 172 and 339. Tiles take these slots one by one, in the order their names appear in
        /// StringArray.
        /// </summary>
        private List<Thickness> listPositions;

        /// <summary>
        /// Shared application object; every cross-window read and write in this class goes through
        /// it, mostly through its window_Combo_2 member.
        /// </summary>
        private App App_Content = null;

        public Window_Function_Select(App App_Content)
        {
            InitializeComponent();

            // Stored before the tooltip lookups and initialUI below, which both read
            // window_Combo_2 through this field.
            this.App_Content = App_Content;

            // Re-sizes the window whenever the display resolution or scaling changes, using the
            // same routine as the Loaded handler.
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            // Must be filled before initialUI runs, because initialUI indexes this list for every
            // tile it shows.
            listPositions = new List<Thickness>();
            listPositions.Add(new Thickness(93, 172, 0, 0));
            listPositions.Add(new Thickness(318, 172, 0, 0));
            listPositions.Add(new Thickness(543, 172, 0, 0));
            listPositions.Add(new Thickness(93, 339, 0, 0));
            listPositions.Add(new Thickness(318, 339, 0, 0));
            listPositions.Add(new Thickness(543, 339, 0, 0));

            // Tooltips come from window_Combo_2.GetBtnTip, keyed by the same style-name strings
            // used in every switch in this class.
            Button_EyeRest.ToolTip = App_Content.window_Combo_2.GetBtnTip("Style_Button_Eyerest");
            Button_OSD.ToolTip = App_Content.window_Combo_2.GetBtnTip("Style_Button_OSD");
            Button_SNow.ToolTip = App_Content.window_Combo_2.GetBtnTip("Style_Button_SNow");
            Button_Dragon.ToolTip = App_Content.window_Combo_2.GetBtnTip("Style_Button_DragonEye");
            Button_Zero.ToolTip = App_Content.window_Combo_2.GetBtnTip("Style_Button_ZeroFrozr");
            Button_LED.ToolTip = App_Content.window_Combo_2.GetBtnTip("Style_Button_LED");
            initialUI();
               
        }
        /// <summary>
        /// Sizes the view box and the window to the base view size times App.dScaling. For example,
        /// a base of 800 by 600 with dScaling 1.25 gives 1000 by 750. App.GetResolutionAndDpi(this)
        /// is called before dScaling is read.
        /// </summary>
        private void DisplayChangeUpdateUISize()
        {
            App.GetResolutionAndDpi(this);
            MainViewBox.Width = App.MainWindowFunctionViewSize.Width * App.dScaling;
            MainViewBox.Height = App.MainWindowFunctionViewSize.Height * App.dScaling;
            // The window takes the view box's size so the outer frame matches the scaled content.
            this.Width = MainViewBox.Width;
            this.Height = MainViewBox.Height;
        }

        void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            DisplayChangeUpdateUISize();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DisplayChangeUpdateUISize();
        }

        /// <summary>
        /// DragMove lets the user move the borderless window by its top area; WPF requires the left
        /// mouse button to be down when it is called.
        /// </summary>
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Clears the "Button_Function" toggle on window_Combo_2 and hides this window rather than
        /// closing it, so the same instance can be shown again.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            App_Content.window_Combo_2.SetToggleBtnState("Button_Function", false);
            this.Visibility = Visibility.Hidden;
        }

                

        /// <summary>
        /// Rebuilds the tile layout and pin states from window_Combo_2. It first unchecks every pin
        /// and hides every tile, then walks StringArray. Each recognised name shows its tile in the
        /// next free grid slot (iCount) whether or not it is pinned. Unrecognised names take no
        /// slot.
        /// </summary>
        public void initialUI()
        {
            // iCount counts tiles placed so far and indexes listPositions; iTotal counts pins
            // checked so far against StackButtonArraySize.
            int iCount = 0;
            int iTotal = 0;

            pinEyeRest.IsChecked = false;
            pinOSD.IsChecked = false;
            pinSNow.IsChecked = false;
            pinDragon.IsChecked = false;
            pinZero.IsChecked = false;
            pinLED.IsChecked = false;

            cvEyeRest.Visibility = Visibility.Hidden;
            cvOSD.Visibility = Visibility.Hidden;
            cvSNow.Visibility = Visibility.Hidden;
            cvDragon.Visibility = Visibility.Hidden;
            cvZero.Visibility = Visibility.Hidden;
            cvLED.Visibility = Visibility.Hidden;

            // Example: StackButtonArraySize 3, five names in StringArray, the first three also in
            // StackButtonNameArray. Those three set their pins and bring iTotal to 3. The last two
            // are placed but skip the pin scan, since 3 is not at most 2. Finally 3 > 2 calls
            // DisableUnchecked.
            for (int iSingle = 0; iSingle < App_Content.window_Combo_2.StringArray.Count; iSingle++)
            {
                String strName;
                switch (App_Content.window_Combo_2.StringArray[iSingle])
                {
                    case "Style_Button_Eyerest":
                        // Pins are checked only while fewer than StackButtonArraySize have been
                        // checked. Each match in StackButtonNameArray adds one to iTotal, so a
                        // name listed twice there counts twice.
                        if (iTotal <= App_Content.window_Combo_2.StackButtonArraySize - 1)
                        {
                            foreach (String i in App_Content.window_Combo_2.StackButtonNameArray)
                            {
                                strName = i;
                                if (strName == "Style_Button_Eyerest")
                                {
                                    pinEyeRest.IsChecked = true;
                                    iTotal++;
                                }
                            }

                        }
                        // The tile is shown and placed even when its pin stayed unchecked; pinning
                        // affects only the pin toggle, not visibility.
                        cvEyeRest.Visibility = Visibility.Visible;
                        cvEyeRest.Margin = listPositions[iCount];
                        iCount++;
                        break;

                    case "Style_Button_OSD":
                        if (iTotal <= App_Content.window_Combo_2.StackButtonArraySize - 1)
                        {
                            foreach (String i in App_Content.window_Combo_2.StackButtonNameArray)
                            {
                                strName = i;
                                if (strName == "Style_Button_OSD")
                                {
                                    pinOSD.IsChecked = true;
                                    iTotal++;
                                }
                            }
                        }
                        cvOSD.Visibility = Visibility.Visible;
                        cvOSD.Margin = listPositions[iCount];
                        iCount++;
                        break;

                    case "Style_Button_SNow":
                        if (iTotal <= App_Content.window_Combo_2.StackButtonArraySize - 1)
                        {
                            foreach (String i in App_Content.window_Combo_2.StackButtonNameArray)
                            {
                                strName = i;
                                if (strName == "Style_Button_SNow")
                                {
                                    pinSNow.IsChecked = true;
                                    iTotal++;
                                }
                            }
                        }
                        cvSNow.Visibility = Visibility.Visible;
                        cvSNow.Margin = listPositions[iCount];
                        iCount++;
                        break;

                    case "Style_Button_DragonEye":
                        if (iTotal <= App_Content.window_Combo_2.StackButtonArraySize - 1)
                        {
                            foreach (String i in App_Content.window_Combo_2.StackButtonNameArray)
                            {
                                strName = i;
                                if (strName == "Style_Button_DragonEye")
                                {
                                    pinDragon.IsChecked = true;
                                    iTotal++;
                                }
                            }
                        }
                        cvDragon.Visibility = Visibility.Visible;
                        cvDragon.Margin = listPositions[iCount];
                        iCount++;
                        break;

                    case "Style_Button_ZeroFrozr":
                        if (iTotal <= App_Content.window_Combo_2.StackButtonArraySize - 1)
                        {
                            foreach (String i in App_Content.window_Combo_2.StackButtonNameArray)
                            {
                                strName = i;
                                if (strName == "Style_Button_ZeroFrozr")
                                {
                                    pinZero.IsChecked = true;
                                    iTotal++;
                                }
                            }
                        }
                        cvZero.Visibility = Visibility.Visible;
                        cvZero.Margin = listPositions[iCount];
                        iCount++;
                        break;

                    case "Style_Button_LED":
                        if (iTotal <= App_Content.window_Combo_2.StackButtonArraySize - 1)
                        {
                            foreach (String i in App_Content.window_Combo_2.StackButtonNameArray)
                            {
                                strName = i;
                                if (strName == "Style_Button_LED")
                                {
                                    pinLED.IsChecked = true;
                                    iTotal++;
                                }
                            }
                        }
                        cvLED.Visibility = Visibility.Visible;
                        cvLED.Margin = listPositions[iCount];
                        iCount++;                        
                        break;
                    default:
                        break;
                }
            }

            // Once the pin limit is reached, the unchecked pins are disabled so that no more can
            // be added until one is removed.
            if (iTotal > App_Content.window_Combo_2.StackButtonArraySize - 1)
                DisableUnchecked();
        }
        
        /// <summary>
        /// Creates the eye-rest window on first use and keeps it on App_Content; later clicks
        /// activate it if visible or show it again. The toggle is forced checked here and in
        /// window_Combo_2, whatever state the click left it in.
        /// </summary>
        private void Button_EyeRest_Click(object sender, RoutedEventArgs e)
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== Function Click eye care ===");

            if (App_Content.window_Eyereset == null)
                 App_Content.window_Eyereset = new Window_Eyereset(App_Content);

            // When Detect_InstallVGADriver returns true, a message from the resource
            // StringDataInstallVGAMessage is shown first; the eye-rest window is still opened
            // afterwards.
            if (App_Content.window_Eyereset.Detect_InstallVGADriver())
                MessageBox.Show((String)Application.Current.FindResource("StringDataInstallVGAMessage"), "PELRAVEL Gaming APP");

            // WPF applies WindowStartupLocation when a window is first shown, so this centres the
            // window only on its first Show.
            App_Content.window_Eyereset.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (App_Content.window_Eyereset.Visibility == System.Windows.Visibility.Visible)
                App_Content.window_Eyereset.Activate();
            else
                App_Content.window_Eyereset.Show();
                       
            Button_EyeRest.IsChecked = true;
            App_Content.window_Combo_2.SetToggleBtnState("Style_Button_Eyerest", true);
        }

        /// <summary>
        /// Same flow as the eye-rest click for the OSD window, without the driver check.
        /// </summary>
        private void Button_OSD_Click(object sender, RoutedEventArgs e)
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== Function Click OSD ===");

            if (App_Content.window_OSD == null)
                App_Content.window_OSD = new Window_OSD(App_Content);

            App_Content.window_OSD.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (App_Content.window_OSD.Visibility == System.Windows.Visibility.Visible)
                App_Content.window_OSD.Activate();
            else
                App_Content.window_OSD.Show();

            Button_OSD.IsChecked = true;
            App_Content.window_Combo_2.SetToggleBtnState("Style_Button_OSD", true);
        }

        /// <summary>
        /// Unlike the other features, this opens no window. It sets Fun_VGA.Fan_VeryCool_Status to
        /// true and syncs the toggle state.
        /// </summary>
        private void Button_SNow_Click(object sender, RoutedEventArgs e)
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== Function Click snow ===");

                App_Content.Fun_VGA.Fan_VeryCool_Status = true;

            Button_SNow.IsChecked = true;
            App_Content.window_Combo_2.SetToggleBtnState("Style_Button_SNow", true);
        }

        /// <summary>
        /// Starts an external executable from a fixed path under the 64-bit Program Files folder
        /// and marks the toggle checked whether or not the start succeeds.
        /// </summary>
        private void Button_Dragon_Click(object sender, RoutedEventArgs e)
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== Function Click dragon eye ===");
            
            // %ProgramW6432% names the 64-bit Program Files folder; if the variable is not
            // defined, ExpandEnvironmentVariables returns the text unchanged and the start below
            // will fail.
            string RootPath = Environment.ExpandEnvironmentVariables(@"%ProgramW6432%");
            String Path = System.IO.Path.Combine(RootPath, @"PELRAVEL\DragonEye\DragonEye.exe");
            Process myProcess = new Process();

            myProcess.StartInfo.FileName = Path;
            myProcess.StartInfo.CreateNoWindow = false;
            // With UseShellExecute false, the file is started directly as an executable rather
            // than through the shell.
            myProcess.StartInfo.UseShellExecute = false;

            try
            {
                // Any exception from Start, such as a missing file, is logged and reported in a
                // message box; the click then carries on to the toggle update.
                myProcess.Start();   
            }
            catch
            {
                App_Content.LogMessage.WriteErrLog("   ");
                App_Content.LogMessage.WriteErrLog("Running Dragon failed.");
                MessageBox.Show("Running Dragon failed.");
            }
            
            Button_Dragon.IsChecked = true;
            App_Content.window_Combo_2.SetToggleBtnState("Style_Button_DragonEye", true);
        }

        /// <summary>
        /// Same lazy create, then activate or show, flow as the eye-rest click, for the ZeroFrozr
        /// window.
        /// </summary>
        private void Button_Zero_Click(object sender, RoutedEventArgs e)
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== Function Click zero frozr ===");

            if (App_Content.window_ZeroFrozr == null)
                App_Content.window_ZeroFrozr = new Window_ZeroFrozr(App_Content);

            App_Content.window_ZeroFrozr.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (App_Content.window_ZeroFrozr.Visibility == System.Windows.Visibility.Visible)
                App_Content.window_ZeroFrozr.Activate();
            else
                App_Content.window_ZeroFrozr.Show();

            
            Button_Zero.IsChecked = true;
            App_Content.window_Combo_2.SetToggleBtnState("Style_Button_ZeroFrozr", true);
        }

        /// <summary>
        /// Same lazy create, then activate or show, flow as the eye-rest click, for the LED window.
        /// </summary>
        private void Button_LED_Click(object sender, RoutedEventArgs e)
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== Function Click LED ===");

            if (App_Content.window_LED_Function == null)
                App_Content.window_LED_Function = new Window_LED_Function(App_Content);

            App_Content.window_LED_Function.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (App_Content.window_LED_Function.Visibility == System.Windows.Visibility.Visible)
                App_Content.window_LED_Function.Activate();
            else
                App_Content.window_LED_Function.Show();


            Button_LED.IsChecked = true;
            App_Content.window_Combo_2.SetToggleBtnState("Style_Button_LED", true);
        }

        /// <summary>
        /// Enables or disables only the SNow feature button; its pin is left untouched.
        /// </summary>
        public void SetSnowState(Boolean state)
        {
            Button_SNow.IsEnabled = state;
        }
        /// <summary>
        /// Maps a shared style-name key to this window's feature toggle and sets its checked state.
        /// Unknown names fall to default and change nothing.
        /// </summary>
        public void SetToggleBtnState(string btn, Boolean state)
        {
            switch (btn)
            {
                case "Style_Button_Eyerest":
                    Button_EyeRest.IsChecked = state;
                    break;

                case "Style_Button_OSD":
                    Button_OSD.IsChecked = state;
                    break;

                case "Style_Button_SNow":
                    Button_SNow.IsChecked = state;
                    break;

                case "Style_Button_DragonEye":
                    Button_Dragon.IsChecked = state;
                    break;

                case "Style_Button_ZeroFrozr":
                    Button_Zero.IsChecked = state;
                    break;

                case "Style_Button_LED":
                    Button_LED.IsChecked = state;
                    break;
                default:
                    break;
            }


        }
        
        /// <summary>
        /// Same name-to-toggle mapping as SetToggleBtnState, but sets IsEnabled instead of
        /// IsChecked.
        /// </summary>
        public void SetToggleBtnEnable(string btn, Boolean state)
        {
            switch (btn)
            {
                case "Style_Button_Eyerest":
                    Button_EyeRest.IsEnabled = state;
                    break;

                case "Style_Button_OSD":
                    Button_OSD.IsEnabled = state;
                    break;

                case "Style_Button_SNow":
                    Button_SNow.IsEnabled = state;
                    break;

                case "Style_Button_DragonEye":
                    Button_Dragon.IsEnabled = state;
                    break;

                case "Style_Button_ZeroFrozr":
                    Button_Zero.IsEnabled = state;
                    break;

                case "Style_Button_LED":
                    Button_LED.IsEnabled = state;
                    break;
                default:
                    break;
            }


        }
        

        /// <summary>
        /// Same name mapping, applied to the pin toggles rather than the feature buttons. It sets
        /// IsChecked only and does not touch FuncCount or the button array.
        /// </summary>
        public void SetPinState(string btn, Boolean state)
        {
            switch (btn)
            {
                case "Style_Button_Eyerest":
                    pinEyeRest.IsChecked = state;
                    break;

                case "Style_Button_OSD":
                    pinOSD.IsChecked = state;
                    break;

                case "Style_Button_SNow":
                    pinSNow.IsChecked = state;
                    break;

                case "Style_Button_DragonEye":
                    pinDragon.IsChecked = state;
                    break;

                case "Style_Button_ZeroFrozr":
                    pinZero.IsChecked = state;
                    break;

                case "Style_Button_LED":
                    pinLED.IsChecked = state;
                    break;
                default:
                    break;
            }


        }

        /// <summary>
        /// Each pin stays enabled only if it is checked, so the user can unpin but not pin more.
        /// Unpinning re-enables the others through EnableChecked.
        /// </summary>
        public void DisableUnchecked()
        {
            pinEyeRest.IsEnabled = (bool)pinEyeRest.IsChecked;
            pinOSD.IsEnabled = (bool)pinOSD.IsChecked;
            pinSNow.IsEnabled = (bool)pinSNow.IsChecked;
            pinDragon.IsEnabled = (bool)pinDragon.IsChecked;
            pinZero.IsEnabled = (bool)pinZero.IsChecked;
            pinLED.IsEnabled = (bool)pinLED.IsChecked;
        }

        /// <summary>
        /// Re-enables all six pins only when the count passed is exactly 4; any other value leaves
        /// enablement as it is. Pin handlers call it after a decrement, so going from 5 pinned to 4
        /// unlocks every pin.
        /// </summary>
        public void EnableChecked(int iCount)
        {
            if (iCount == 4)
            {
                pinEyeRest.IsEnabled = true;
                pinOSD.IsEnabled = true;
                pinSNow.IsEnabled = true;
                pinDragon.IsEnabled = true;
                pinZero.IsEnabled = true;
                pinLED.IsEnabled = true;
            }
        }

        /// <summary>
        /// WPF has already flipped IsChecked when Click fires, so the branch reflects the new
        /// state. A check increments FuncCount, locks the unchecked pins once FuncCount equals
        /// StackButtonArray.Length, then inserts the name. An uncheck decrements FuncCount.
        /// ChangeZone runs in every case with the final count and array.
        /// </summary>
        private void pinEyeRest_Click(object sender, RoutedEventArgs e)
        {
            if (pinEyeRest.IsChecked == true)
            {

                App_Content.window_Combo_2.FuncCount++;

                if (App_Content.window_Combo_2.FuncCount == App_Content.window_Combo_2.StackButtonArray.Length)
                    DisableUnchecked();

                App_Content.window_Combo_2.ModifyButtonArray((int)ResetBtArray.Insert, "Style_Button_Eyerest");
            }
            else
            {
                App_Content.window_Combo_2.FuncCount--;
                // Undoing the last pin is refused: the count goes back to 1 and the pin is
                // re-checked, so at least one feature stays pinned. No Remove is sent in that
                // case.
                if (App_Content.window_Combo_2.FuncCount == 0)
                {
                    App_Content.window_Combo_2.FuncCount = 1;
                    pinEyeRest.IsChecked = true;                    
                }
                else
                {
                    // EnableChecked runs on the already-decremented count, then the name is
                    // removed from window_Combo_2's button array.
                    EnableChecked(App_Content.window_Combo_2.FuncCount);
                    App_Content.window_Combo_2.ModifyButtonArray((int)ResetBtArray.Remove, "Style_Button_Eyerest");
                }
            }


            App_Content.window_Combo_2.ChangeZone(App_Content.window_Combo_2.FuncCount, App_Content.window_Combo_2.StackButtonArray);

          
        }

        /// <summary>
        /// Same check and uncheck flow as pinEyeRest_Click, with "Style_Button_OSD" as the key.
        /// </summary>
        private void pinOSD_Click(object sender, RoutedEventArgs e)
        {
            if (pinOSD.IsChecked == true)
            {
                App_Content.window_Combo_2.FuncCount++;

                if (App_Content.window_Combo_2.FuncCount == App_Content.window_Combo_2.StackButtonArray.Length)
                    DisableUnchecked();

                App_Content.window_Combo_2.ModifyButtonArray((int)ResetBtArray.Insert, "Style_Button_OSD");
            }
            else
            {
                App_Content.window_Combo_2.FuncCount--;
                if (App_Content.window_Combo_2.FuncCount == 0)
                {
                    App_Content.window_Combo_2.FuncCount = 1;
                    pinOSD.IsChecked = true;
                    
                }
                else
                {
                    EnableChecked(App_Content.window_Combo_2.FuncCount);
                    App_Content.window_Combo_2.ModifyButtonArray((int)ResetBtArray.Remove, "Style_Button_OSD");
                }
            }

            App_Content.window_Combo_2.ChangeZone(App_Content.window_Combo_2.FuncCount, App_Content.window_Combo_2.StackButtonArray);
        }

        /// <summary>
        /// Same check and uncheck flow as pinEyeRest_Click, with "Style_Button_SNow" as the key.
        /// </summary>
        private void pinSNow_Click(object sender, RoutedEventArgs e)
        {
            if (pinSNow.IsChecked == true)
            {
                App_Content.window_Combo_2.FuncCount++;

                if (App_Content.window_Combo_2.FuncCount == App_Content.window_Combo_2.StackButtonArray.Length)
                    DisableUnchecked();

                App_Content.window_Combo_2.ModifyButtonArray((int)ResetBtArray.Insert, "Style_Button_SNow");
            }
            else
            {
                App_Content.window_Combo_2.FuncCount--;
                if (App_Content.window_Combo_2.FuncCount == 0)
                {
                    App_Content.window_Combo_2.FuncCount = 1;
                    pinSNow.IsChecked = true;                    
                }
                else
                {
                    EnableChecked(App_Content.window_Combo_2.FuncCount);
                    App_Content.window_Combo_2.ModifyButtonArray((int)ResetBtArray.Remove, "Style_Button_SNow");
                }
            }

            App_Content.window_Combo_2.ChangeZone(App_Content.window_Combo_2.FuncCount, App_Content.window_Combo_2.StackButtonArray);
        }

        /// <summary>
        /// Same check and uncheck flow as pinEyeRest_Click, with "Style_Button_DragonEye" as the
        /// key.
        /// </summary>
        private void pinDragon_Click(object sender, RoutedEventArgs e)
        {
            if (pinDragon.IsChecked == true)
            {
                App_Content.window_Combo_2.FuncCount++;

                if (App_Content.window_Combo_2.FuncCount == App_Content.window_Combo_2.StackButtonArray.Length)
                    DisableUnchecked();

                App_Content.window_Combo_2.ModifyButtonArray((int)ResetBtArray.Insert, "Style_Button_DragonEye");
            }
            else
            {
                App_Content.window_Combo_2.FuncCount--;
                if (App_Content.window_Combo_2.FuncCount == 0)
                {
                    App_Content.window_Combo_2.FuncCount = 1;
                    pinDragon.IsChecked = true;                 
                }
                else
                {
                    EnableChecked(App_Content.window_Combo_2.FuncCount);
                    App_Content.window_Combo_2.ModifyButtonArray((int)ResetBtArray.Remove, "Style_Button_DragonEye");
                }
            }

            App_Content.window_Combo_2.ChangeZone(App_Content.window_Combo_2.FuncCount, App_Content.window_Combo_2.StackButtonArray);
        }

        /// <summary>
        /// Same check and uncheck flow as pinEyeRest_Click, with "Style_Button_ZeroFrozr" as the
        /// key.
        /// </summary>
        private void pinZero_Click(object sender, RoutedEventArgs e)
        {
            if (pinZero.IsChecked == true)
            {
                App_Content.window_Combo_2.FuncCount++;

                if (App_Content.window_Combo_2.FuncCount == App_Content.window_Combo_2.StackButtonArray.Length)
                    DisableUnchecked();

                App_Content.window_Combo_2.ModifyButtonArray((int)ResetBtArray.Insert, "Style_Button_ZeroFrozr");
            }
            else
            {
                App_Content.window_Combo_2.FuncCount--;
                if (App_Content.window_Combo_2.FuncCount == 0)
                {
                    App_Content.window_Combo_2.FuncCount = 1;
                    pinZero.IsChecked = true;
                   
                }
                else
                {
                    EnableChecked(App_Content.window_Combo_2.FuncCount);
                    App_Content.window_Combo_2.ModifyButtonArray((int)ResetBtArray.Remove, "Style_Button_ZeroFrozr");
                }
            }


            App_Content.window_Combo_2.ChangeZone(App_Content.window_Combo_2.FuncCount, App_Content.window_Combo_2.StackButtonArray);

        }

        /// <summary>
        /// Same check and uncheck flow as pinEyeRest_Click, with "Style_Button_LED" as the key.
        /// </summary>
        private void pinLED_Click(object sender, RoutedEventArgs e)
        {
            if (pinLED.IsChecked == true)
            {
                App_Content.window_Combo_2.FuncCount++;

                if (App_Content.window_Combo_2.FuncCount == App_Content.window_Combo_2.StackButtonArray.Length)
                    DisableUnchecked();

                App_Content.window_Combo_2.ModifyButtonArray((int)ResetBtArray.Insert, "Style_Button_LED");
            }
            else
            {
                App_Content.window_Combo_2.FuncCount--;
                if (App_Content.window_Combo_2.FuncCount == 0)
                {
                    App_Content.window_Combo_2.FuncCount = 1;
                    pinLED.IsChecked = true;                  
                }
                else
                {
                    EnableChecked(App_Content.window_Combo_2.FuncCount);
                    App_Content.window_Combo_2.ModifyButtonArray((int)ResetBtArray.Remove, "Style_Button_LED");
                }
            }


            App_Content.window_Combo_2.ChangeZone(App_Content.window_Combo_2.FuncCount, App_Content.window_Combo_2.StackButtonArray);

        }
        /// <summary>
        /// Cancels the close so the window object survives, then takes the close-button path to
        /// hide it and clear the Function toggle. Passing null arguments is fine because that
        /// handler does not read them.
        /// </summary>
        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            Button_Close_Click(null, null);
        }


        /// <summary>
        /// Passed as int to ModifyButtonArray; with default numbering Insert is 0 and Remove is 1,
        /// so reordering these members changes the values sent.
        /// </summary>
        private enum ResetBtArray
        {
            Insert, Remove
        }

    }
}
