/*
 * Shows up to four function tiles, each a launch toggle plus a pin checkbox, and places them on a
 * fixed 3x2 grid in the order given by window_Combo_2.StringArray. Launch toggles open or activate
 * the matching function window, or set the fan flag for snow, and mirror their checked state onto
 * the main window's toggles. Pin clicks edit the main window's stack of pinned buttons: each one
 * adjusts FuncCount, inserts or removes the style name through ModifyButtonArray, then calls
 * ChangeZone with the new count and array. When the count reaches the stack's length, unchecked
 * pins are disabled, and unchecking the last pinned function is undone. The window rescales from
 * App scaling on load and on display changes, and closing only hides it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Gaming_APP
{
    public partial class Window_Function_Select : Window
    {
        /// <summary>
        /// Top-left margins for the tile canvases: three columns at x 93, 318 and 543 on rows y 172
        /// and 339; initialUI hands them out in order, so a seventh recognised name would index
        /// past the end and throw.
        /// </summary>
        List<Thickness> listPositions;
        /// <summary>
        /// Shared application object through which this window reaches window_Combo_2, the log,
        /// Fun_VGA and the other function windows; set once by the constructor.
        /// </summary>
        private App App_Content = null;

        /// <summary>
        /// Operation codes passed as int to ModifyButtonArray: 0 adds a style name to the pinned
        /// stack, 1 removes it.
        /// </summary>
        private enum ResetBtArray
        {
            Insert = 0,
            Remove = 1,
        }

        /// <summary>
        /// App_Content must be stored and listPositions filled before initialUI runs, because
        /// initialUI reads window_Combo_2 and indexes listPositions; the tooltips are taken from
        /// the main window's GetBtnTip using the same style keys.
        /// </summary>
        public Window_Function_Select(App App_Content)
        {
            InitializeComponent();
            this.App_Content = App_Content;
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            listPositions = new List<Thickness>();
            listPositions.Add(new Thickness(93, 172, 0, 0));
            listPositions.Add(new Thickness(318, 172, 0, 0));
            listPositions.Add(new Thickness(543, 172, 0, 0));
            listPositions.Add(new Thickness(93, 339, 0, 0));
            listPositions.Add(new Thickness(318, 339, 0, 0));
            listPositions.Add(new Thickness(543, 339, 0, 0));
            Button_EyeRest.ToolTip = App_Content.window_Combo_2.GetBtnTip("Style_Button_Eyerest");
            Button_SNow.ToolTip = App_Content.window_Combo_2.GetBtnTip("Style_Button_SNow");
            Button_Zero.ToolTip = App_Content.window_Combo_2.GetBtnTip("Style_Button_ZeroFrozr");
            Button_LED.ToolTip = App_Content.window_Combo_2.GetBtnTip("Style_Button_LED");
            initialUI();
        }

        /// <summary>
        /// App.GetResolutionAndDpi is called before App.dScaling is read, so the size uses values
        /// taken for this window each time; e.g. a base view of 750x500 at dScaling 1.25 gives a
        /// 937.5x625 view box and window.
        /// </summary>
        private void DisplayChangeUpdateUISize()
        {
            App.GetResolutionAndDpi(this);
            MainViewBox.Width = App.MainWindowFunctionViewSize.Width * App.dScaling;
            MainViewBox.Height = App.MainWindowFunctionViewSize.Height * App.dScaling;
            this.Width = MainViewBox.Width;
            this.Height = MainViewBox.Height;
        }

        /// <summary>
        /// Reapplies the scaled size when the display settings change, so the window adapts without
        /// being reopened.
        /// </summary>
        void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            DisplayChangeUpdateUISize();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DisplayChangeUpdateUISize();

        }

        /// <summary>
        /// Lets the user drag the window by the element wired to this handler; DragMove throws
        /// InvalidOperationException if the left mouse button is not down.
        /// </summary>
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Hides rather than closes, so the same instance keeps its pin and toggle state for the
        /// next show; Window_Closing_1 also calls this with null arguments, which is fine because
        /// neither is read.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            //首頁的Function按鈕彈起
            App_Content.window_Combo_2.SetToggleBtnState("Button_Function", false);

            this.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Resets all pins and hides all tiles, then walks StringArray: each recognised name shows
        /// its tile at the next free grid slot, and while fewer than StackButtonArraySize pins are
        /// counted, checks its pin if the name also appears in StackButtonNameArray. Unknown names
        /// take no slot. Example: ["Style_Button_SNow", "Style_Button_LED"] puts SNow at (93,172)
        /// and LED at (318,172).
        /// </summary>
        public void initialUI()
        {
            int UI_Count = 0;
            int Btn_Count = 0;
            pinEyeRest.IsChecked = false;
            pinSNow.IsChecked = false;
            pinZero.IsChecked = false;
            pinLED.IsChecked = false;
            cvEyeRest.Visibility = Visibility.Hidden;
            cvSNow.Visibility = Visibility.Hidden;
            cvZero.Visibility = Visibility.Hidden;
            cvLED.Visibility = Visibility.Hidden;

            for (int i = 0; i < App_Content.window_Combo_2.StringArray.Count; i++)
            {
                switch (App_Content.window_Combo_2.StringArray[i])
                {
                    case "Style_Button_Eyerest":
                        // Once Btn_Count reaches StackButtonArraySize, later tiles are still shown
                        // but their pins stay unchecked; Btn_Count rises once per matching entry
                        // in StackButtonNameArray.
                        if (Btn_Count > App_Content.window_Combo_2.StackButtonArraySize - 1) { }
                        else
                        {
                            foreach (string strValue in App_Content.window_Combo_2.StackButtonNameArray)
                            {
                                if (strValue == "Style_Button_Eyerest")
                                {
                                    pinEyeRest.IsChecked = true;
                                    Btn_Count++;
                                }

                            }
                        }
                        // The tile is shown and placed whether or not its pin was checked;
                        // UI_Count advances once per recognised name, packing tiles left to right,
                        // then top to bottom.
                        cvEyeRest.Visibility = Visibility.Visible;
                        cvEyeRest.Margin = listPositions[UI_Count];
                        UI_Count++;
                        break;
                    case "Style_Button_SNow":
                        if (Btn_Count > App_Content.window_Combo_2.StackButtonArraySize - 1) { }
                        else
                        {
                            foreach (string strValue in App_Content.window_Combo_2.StackButtonNameArray)
                            {
                                if (strValue == "Style_Button_SNow")
                                {
                                    pinSNow.IsChecked = true;
                                    Btn_Count++;
                                }
                            }
                        }
                        cvSNow.Visibility = Visibility.Visible;
                        cvSNow.Margin = listPositions[UI_Count];
                        UI_Count++;
                        break;
                    case "Style_Button_ZeroFrozr":
                        if (Btn_Count > App_Content.window_Combo_2.StackButtonArraySize - 1) { }
                        else
                        {
                            foreach (string strValue in App_Content.window_Combo_2.StackButtonNameArray)
                            {
                                if (strValue == "Style_Button_ZeroFrozr")
                                {
                                    pinZero.IsChecked = true;
                                    Btn_Count++;
                                }

                            }
                        }
                        cvZero.Visibility = Visibility.Visible;
                        cvZero.Margin = listPositions[UI_Count];
                        UI_Count++;
                        break;
                    case "Style_Button_LED":
                        if (Btn_Count > App_Content.window_Combo_2.StackButtonArraySize - 1) { }
                        else
                        {
                            foreach (string strValue in App_Content.window_Combo_2.StackButtonNameArray)
                            {
                                if (strValue == "Style_Button_LED")
                                {
                                    pinLED.IsChecked = true;
                                    Btn_Count++;
                                }

                            }
                        }
                        cvLED.Visibility = Visibility.Visible;
                        cvLED.Margin = listPositions[UI_Count];
                        UI_Count++;
                        break;
                    default:
                        break;
                }

            }
            // When the checked pins fill the stack, e.g. size 3 with 3 pins checked, the unchecked
            // pins are locked so nothing more can be pinned.
            if (Btn_Count > App_Content.window_Combo_2.StackButtonArraySize - 1)
                DisableUnchecked();
        }


        /// <summary>
        /// Creates Window_Eyereset on first use and stores it on App_Content, so later clicks reuse
        /// it; the driver message does not stop the flow, and the window is still shown or brought
        /// forward.
        /// </summary>
        private void Button_EyeRest_Click(object sender, RoutedEventArgs e)
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== Function Click eye care ===");
            if (App_Content.window_Eyereset == null)
                App_Content.window_Eyereset = new Window_Eyereset(App_Content);

            if (App_Content.window_Eyereset.Detect_InstallVGADriver()) //Not Installed VGA Driver
            {
                System.Windows.MessageBox.Show((string)System.Windows.Application.Current.FindResource("StringDataInstallVGAMessage"), "PELRAVEL Gaming APP");
            }
            App_Content.window_Eyereset.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (App_Content.window_Eyereset.Visibility == Visibility.Visible) //if it doesn't has focus, active window
                App_Content.window_Eyereset.Activate();
            else
                App_Content.window_Eyereset.Show();
            // Checks this toggle and the main window's matching toggle so both windows show the
            // function as active.
            Button_EyeRest.IsChecked = true;
            App_Content.window_Combo_2.SetToggleBtnState("Style_Button_Eyerest", true);
        }

        /// <summary>
        /// Opens no window: it only sets Fun_VGA.Fan_VeryCool_Status to true and checks both
        /// toggles; this handler never sets the flag back to false.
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
        /// Same lazy create-then-show-or-activate flow as the eye rest handler, for
        /// Window_ZeroFrozr, without the driver check.
        /// </summary>
        private void Button_Zero_Click(object sender, RoutedEventArgs e)
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== Function Click zero frozr ===");
            if (App_Content.window_ZeroFrozr == null)
                App_Content.window_ZeroFrozr = new Window_ZeroFrozr(App_Content);
            App_Content.window_ZeroFrozr.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (App_Content.window_ZeroFrozr.Visibility == Visibility.Visible) //if it doesn't has focus, active window
                App_Content.window_ZeroFrozr.Activate();
            else
                App_Content.window_ZeroFrozr.Show();
            Button_Zero.IsChecked = true;
            App_Content.window_Combo_2.SetToggleBtnState("Style_Button_ZeroFrozr", true);
        }

        /// <summary>
        /// Same lazy create-then-show-or-activate flow for Window_LED_Function, then syncs the LED
        /// toggle on both windows.
        /// </summary>
        private void Button_LED_Click(object sender, RoutedEventArgs e)
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== Function Click LED ===");
            if (App_Content.window_LED_Function == null)
                App_Content.window_LED_Function = new Window_LED_Function(App_Content);

            App_Content.window_LED_Function.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (App_Content.window_LED_Function.Visibility == Visibility.Visible) //if it doesn't has focus, active window
                App_Content.window_LED_Function.Activate();
            else
                App_Content.window_LED_Function.Show();
            Button_LED.IsChecked = true;
            App_Content.window_Combo_2.SetToggleBtnState("Style_Button_LED", true);
        }

        /// <summary>
        /// Changes whether the snow toggle can be clicked, not its checked state.
        /// </summary>
        public void SetSnowState(bool state)
        {
            Button_SNow.IsEnabled = state;
        }

        /// <summary>
        /// Lets other windows set a toggle's checked state by the shared style key; unknown keys
        /// are ignored.
        /// </summary>
        public void SetToggleBtnState(string btn, bool state)
        {
            switch (btn)
            {
                case "Style_Button_Eyerest":
                    Button_EyeRest.IsChecked = state;
                    break;
                case "Style_Button_SNow":
                    Button_SNow.IsChecked = state;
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
        /// Lets other windows enable or disable a toggle by style key; unknown keys are ignored.
        /// </summary>
        public void SetToggleBtnEnable(string btn, bool state)
        {
            switch (btn)
            {
                case "Style_Button_Eyerest":
                    Button_EyeRest.IsEnabled = state;
                    break;
                case "Style_Button_SNow":
                    Button_SNow.IsEnabled = state;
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
        /// Setting IsChecked in code does not raise Click, so this updates only the pin's look;
        /// FuncCount and the pinned stack are left as they are.
        /// </summary>
        public void SetPinState(string btn, bool state)
        {
            switch (btn)
            {
                case "Style_Button_Eyerest":
                    pinEyeRest.IsChecked = state;
                    break;
                case "Style_Button_SNow":
                    pinSNow.IsChecked = state;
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
        /// Each pin's enabled state becomes its checked state: checked pins stay clickable so they
        /// can be unpinned, and unchecked ones lock. IsChecked.Value would throw if a pin were ever
        /// null (indeterminate).
        /// </summary>
        public void DisableUnchecked()
        {
            pinEyeRest.IsEnabled = pinEyeRest.IsChecked.Value;
            pinSNow.IsEnabled = pinSNow.IsChecked.Value;
            pinZero.IsEnabled = pinZero.IsChecked.Value;
            pinLED.IsEnabled = pinLED.IsChecked.Value;
        }

        /// <summary>
        /// Re-enables every pin only when icount is exactly 4 and otherwise leaves the enabled
        /// states alone; e.g. a drop from 5 to 4 unlocks all pins, while a drop from 3 to 2 changes
        /// nothing.
        /// </summary>
        public void EnableChecked(int icount)
        {
            if (icount == 4)
            {
                pinEyeRest.IsEnabled = true;
                pinSNow.IsEnabled = true;
                pinZero.IsEnabled = true;
                pinLED.IsEnabled = true;
            }
        }

        /// <summary>
        /// Click fires after the toggle, so IsChecked is already the new state. Pinning raises
        /// FuncCount, locks unchecked pins if the count now equals StackButtonArray.Length, and
        /// inserts the name. Unpinning lowers the count and removes the name, unless that would
        /// leave zero pins.
        /// </summary>
        private void pinEyeRest_Click(object sender, RoutedEventArgs e)
        {
            if (pinEyeRest.IsChecked == true)
            {
                App_Content.window_Combo_2.FuncCount++;
                // The lock is decided from FuncCount before the insert, not from the stack's
                // contents.
                if (App_Content.window_Combo_2.FuncCount == App_Content.window_Combo_2.StackButtonArray.Length)
                    DisableUnchecked();

                App_Content.window_Combo_2.ModifyButtonArray((int)ResetBtArray.Insert, "Style_Button_Eyerest");

            }
            else
            {
                App_Content.window_Combo_2.FuncCount--;

                if (App_Content.window_Combo_2.FuncCount == 0)
                {
                    // Undoes unchecking the last pin: with only EyeRest pinned, the count goes 1
                    // to 0, is reset to 1, and the pin is rechecked without touching the stack.
                    App_Content.window_Combo_2.FuncCount = 1;
                    pinEyeRest.IsChecked = true;
                }
                else
                {
                    // Pins are re-enabled before the name is removed from the stack.
                    EnableChecked(App_Content.window_Combo_2.FuncCount);
                    App_Content.window_Combo_2.ModifyButtonArray((int)ResetBtArray.Remove, "Style_Button_Eyerest");
                }
            }
            // ChangeZone runs after every pin click, including the undone case, with the current
            // count and stack.
            App_Content.window_Combo_2.ChangeZone(App_Content.window_Combo_2.FuncCount, App_Content.window_Combo_2.StackButtonArray);
        }

        /// <summary>
        /// Same flow as pinEyeRest_Click for the SNow key.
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
                    // Keeps at least one pin: the last pin is rechecked and the count is restored
                    // to 1.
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
        /// Same flow as pinEyeRest_Click for the ZeroFrozr key.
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
                    // Keeps at least one pin: the last pin is rechecked and the count is restored
                    // to 1.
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
        /// Same flow as pinEyeRest_Click for the LED key.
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
                    // Keeps at least one pin: the last pin is rechecked and the count is restored
                    // to 1.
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
        /// Cancelling the close keeps this window object usable, so later Show calls work; the hide
        /// and the main-window toggle reset go through Button_Close_Click.
        /// </summary>
        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            Button_Close_Click(null, null);
        }
    }
}
