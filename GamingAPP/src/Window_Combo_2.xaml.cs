using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace Gaming_APP
{
    /// <summary>
    /// Main window "PELRAVEL Gaming APP" (003 finds it by this title): the OC, Gaming and Silent
    /// modes of the board and the graphics cards, CPU and GPU clock boost, the marks showing each
    /// device's mode, and the quick bar of pinned tools (pinned in the function window).
    /// </summary>
    public partial class Window_Combo_2 : Window
    {
        private App App_Content = null;
        private static readonly Size ViewSize = new Size(600, 360);

        /// <summary>
        /// Tooltip text of each tool, by its style key.
        /// </summary>
        private static readonly Dictionary<string, string> ButtonTip = new Dictionary<string, string>()
        {
            { "Style_Button_Eyerest", "Eye Rest" },
            { "Style_Button_OSD", "In-game OSD" },
            { "Style_Button_SNow", "SNow" },
            { "Style_Button_DragonEye", "Dragon Eye" },
            { "Style_Button_ZeroFrozr", "Zero Frozr" },
            { "Style_Button_LED", "LED" },
        };

        #region "Quick bar"
        /// <summary>
        /// The tools this machine offers, by style key, in tile order.
        /// </summary>
        public List<string> StringArray = new List<string>();
        public int StackButtonArraySize = 5;
        /// <summary>
        /// The pinned tools in quick bar order, then empty slots; always StackButtonArraySize long.
        /// </summary>
        public string[] StackButtonArray;
        public int FuncCount = 0;

        public IEnumerable<string> StackButtonNameArray
        {
            get { return StackButtonArray.Where(sKey => !string.IsNullOrEmpty(sKey)); }
        }
        #endregion

        public ImageSource isModeOC, isModeGaming, isModeSilent;

        public Window_Combo_2(App App_Content)
        {
            InitializeComponent();
            this.App_Content = App_Content;
            SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;

            isModeOC = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Main/mode_oc.png"));
            isModeGaming = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Main/mode_gaming.png"));
            isModeSilent = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Main/mode_silent.png"));

            StringArray.Add("Style_Button_Eyerest");
            StringArray.Add("Style_Button_OSD");
            if (App_Content.Support_VGA)
            {
                StringArray.Add("Style_Button_SNow");
                StringArray.Add("Style_Button_ZeroFrozr");
            }
            StringArray.Add("Style_Button_DragonEye");
            if (App.bGamingSupportLED)
                StringArray.Add("Style_Button_LED");

            // The saved pins, or the first tools that fit when none are saved.
            string sPinned = App_Content.Registry.GetKeyValue("", "Quick_Function");
            List<string> Pinned = sPinned.Length > 0 ? sPinned.Split(';').Where(StringArray.Contains).ToList() : StringArray;
            StackButtonArray = new string[StackButtonArraySize];
            foreach (string sKey in Pinned.Take(StackButtonArraySize))
                ModifyButtonArray(0, sKey);
            FuncCount = StackButtonNameArray.Count();
            ChangeZone(FuncCount, StackButtonArray);

            CheckBox_CPU_Clock_Caption.IsEnabled = App_Content.Support_MB && App_Content.bOC_Support;
            CheckBox_CPU_Clock_Caption.IsChecked = App_Content.Registry.GetKeyValue("", "CPU_Boost") == "True";
            CheckBox_GPU_Clock_Caption.IsEnabled = App_Content.Support_VGA;
            DisplayLEDBTN(App.bGamingSupportLED);
            InitialModeMark();
        }

        #region "Window"
        private void DisplayChangeUpdateUISize()
        {
            App.GetResolutionAndDpi(this);
            MainViewBox.Width = ViewSize.Width * App.dScaling;
            MainViewBox.Height = ViewSize.Height * App.dScaling;
            this.Width = MainViewBox.Width;
            this.Height = MainViewBox.Height;
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            DisplayChangeUpdateUISize();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DisplayChangeUpdateUISize();
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            App_Content.CloseAPP();
        }

        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            App_Content.CloseAPP();
        }

        /// <summary>
        /// Hides to the tray icon; double-clicking the icon brings the window back.
        /// </summary>
        private void Button_Mini_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            App_Content.notifyIcon.Visible = true;
        }

        private void Button_Info_Click(object sender, RoutedEventArgs e)
        {
            if (!App_Content.window_Information.IsActive)
            {
                App_Content.window_Information.WindowStartupLocation = WindowStartupLocation.Manual;
                App_Content.window_Information.Left = this.Left + (this.Width - App_Content.window_Information.Width) / 2;
                App_Content.window_Information.Top = this.Top + (this.Height - App_Content.window_Information.Height) / 2;
                App_Content.window_Information.Show();
            }
        }

        private void Button_CellPhone_Click(object sender, RoutedEventArgs e)
        {
            if (App_Content.window_CellPhone == null)
                App_Content.window_CellPhone = new Window_CellPhone(App_Content);
            App_Content.window_CellPhone.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            App_Content.window_CellPhone.Show();
            App_Content.window_CellPhone.Activate();
        }

        private void Button_Function_Click(object sender, RoutedEventArgs e)
        {
            ShowTool(App_Content.window_Function_Select);
            Button_Function.IsChecked = true;
        }

        private void Button_VR_Click(object sender, RoutedEventArgs e)
        {
            ShowTool(App_Content.window_VR);
            Button_VR.IsChecked = true;
        }

        private void Button_LED_Click(object sender, RoutedEventArgs e)
        {
            OpenTool("Style_Button_LED");
        }

        private static void ShowTool(Window window)
        {
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (window.Visibility == Visibility.Visible)
                window.Activate();
            else
                window.Show();
        }

        /// <summary>
        /// Readings beside the boost switches, and the SNow buttons released once SNow has run.
        /// </summary>
        public void UpdateMonitor()
        {
            Label_CPU_Clock.Content = App_Content.Fun_MB.Get_CPU_Frequency() + " MHz";
            if (App_Content.Support_VGA)
                Label_GPU_Clock.Content = App_Content.Fun_VGA.GetCurrentGPUClock(0) + " MHz";
            if (!App_Content.Fun_VGA.Fan_VeryCool_Status)
            {
                SetToggleBtnState("Style_Button_SNow", false);
                App_Content.window_Function_Select.SetToggleBtnState("Style_Button_SNow", false);
            }
        }
        #endregion

        #region "Quick bar"
        /// <summary>
        /// op 0 pins sKey after the pinned tools (while a slot is free), op 1 unpins it and closes
        /// the gap. The pins are kept in the registry value Quick_Function.
        /// </summary>
        public void ModifyButtonArray(int op, string sKey)
        {
            List<string> Pinned = StackButtonNameArray.ToList();
            if (op == 0 && !Pinned.Contains(sKey) && Pinned.Count < StackButtonArraySize)
                Pinned.Add(sKey);
            else if (op == 1)
                Pinned.Remove(sKey);
            StackButtonArray = new string[StackButtonArraySize];
            Pinned.CopyTo(StackButtonArray);
            App_Content.Registry.SetKeyValue("", "Quick_Function", string.Join(";", Pinned), RegistryValueKind.String);
        }

        /// <summary>
        /// Redraws the quick bar with the first iCount tools of StackArray.
        /// </summary>
        public void ChangeZone(int iCount, string[] StackArray)
        {
            StackPanel_Zone.Children.Clear();
            for (int i = 0; i < iCount && i < StackArray.Length; i++)
            {
                if (string.IsNullOrEmpty(StackArray[i]))
                    continue;
                ToggleButton Button_Tool = new ToggleButton() { Tag = StackArray[i], Style = TryFindResource(StackArray[i]) as Style, ToolTip = GetBtnTip(StackArray[i]) };
                Button_Tool.Click += (sender, e) => OpenTool((string)((ToggleButton)sender).Tag);
                StackPanel_Zone.Children.Add(Button_Tool);
            }
        }

        public object GetBtnTip(string sKey)
        {
            return new ToolTip() { Content = ButtonTip.ContainsKey(sKey) ? ButtonTip[sKey] : sKey };
        }

        /// <summary>
        /// A quick bar button does what the tool's tile in the function window does.
        /// </summary>
        private void OpenTool(string sKey)
        {
            Window_Function_Select Select = App_Content.window_Function_Select;
            ToggleButton Tile = sKey == "Style_Button_Eyerest" ? Select.Button_EyeRest
                              : sKey == "Style_Button_OSD" ? Select.Button_OSD
                              : sKey == "Style_Button_SNow" ? Select.Button_SNow
                              : sKey == "Style_Button_DragonEye" ? Select.Button_Dragon
                              : sKey == "Style_Button_ZeroFrozr" ? Select.Button_Zero
                              : Select.Button_LED;
            Tile.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
        }

        /// <summary>
        /// Keys are the tools' style keys, Button_Function and Button_VR; the LED key sets the LED
        /// button as well.
        /// </summary>
        public void SetToggleBtnState(string sKey, bool state)
        {
            if (sKey == "Button_Function")
                Button_Function.IsChecked = state;
            else if (sKey == "Button_VR")
                Button_VR.IsChecked = state;
            else if (sKey == "Style_Button_LED")
                Button_LED.IsChecked = state;
            foreach (ToggleButton Button_Tool in StackPanel_Zone.Children)
                if (sKey.Equals(Button_Tool.Tag))
                    Button_Tool.IsChecked = state;
        }

        public void DisplayLEDBTN(bool bShow)
        {
            Button_LED.Visibility = bShow ? Visibility.Visible : Visibility.Hidden;
        }
        #endregion

        #region "Modes"
        /// <summary>
        /// Marks each supported device's mode: board and cards side by side when both are
        /// supported, else the one supported (and the second card's); the mode buttons follow the
        /// board's mode, or the cards' without a supported board.
        /// </summary>
        public void InitialModeMark()
        {
            if (App_Content.Support_MB && App_Content.Support_VGA)
            {
                ShowMark(Image_Mark_ComboMB, Label_Mark_ComboMB, App_Content.MB_Mode);
                ShowMark(Image_Mark_ComboVGA, Label_Mark_ComboVGA, App_Content.VGA_Mode);
            }
            else if (App_Content.Support_MB)
                ShowMark(Image_Mark_MB, Label_Mark_MB, App_Content.MB_Mode);
            else if (App_Content.Support_VGA)
            {
                ShowMark(Image_Mark_VGA, Label_Mark_VGA, App_Content.VGA_Mode);
                if (App_Content.Fun_VGA.List_Support_Index.Count > 1)
                    ShowMark(Image_Mark_VGA_Ti, Label_Mark_VGA_Ti, App_Content.VGA_Mode);
            }

            string sMode = App_Content.Support_MB ? App_Content.MB_Mode : App_Content.VGA_Mode;
            TextBlock_OC.IsChecked = sMode == "OC";
            TextBlock_Gaming.IsChecked = sMode == "Gaming";
            TextBlock_Silent.IsChecked = sMode == "Silent";
        }

        private void ShowMark(Image Image_Mark, Label Label_Mark, string sMode)
        {
            Image_Mark.Source = sMode == "OC" ? isModeOC : sMode == "Gaming" ? isModeGaming : isModeSilent;
            Label_Mark.Content = sMode;
            Image_Mark.Visibility = Label_Mark.Visibility = sMode == "None" ? Visibility.Hidden : Visibility.Visible;
        }

        private void TextBlock_OC_Click(object sender, RoutedEventArgs e)
        {
            RadioButton_OC_Click(App_Content.Support_VGA && !App_Content.Support_MB);
        }

        private void TextBlock_Gaming_Click(object sender, RoutedEventArgs e)
        {
            RadioButton_Gaming_Click(App_Content.Support_VGA && !App_Content.Support_MB);
        }

        private void TextBlock_Silent_Click(object sender, RoutedEventArgs e)
        {
            RadioButton_Silent_Click(App_Content.Support_VGA && !App_Content.Support_MB);
        }

        /// <summary>
        /// bVGAOnly switches the graphics cards alone; otherwise the board (when supported) and
        /// the cards switch together.
        /// </summary>
        public void RadioButton_OC_Click(bool bVGAOnly)
        {
            ChangeMode("OC", bVGAOnly);
        }

        public void RadioButton_Gaming_Click(bool bVGAOnly)
        {
            ChangeMode("Gaming", bVGAOnly);
        }

        public void RadioButton_Silent_Click(bool bVGAOnly)
        {
            ChangeMode("Silent", bVGAOnly);
        }

        /// <summary>
        /// The board enters or leaves OC only at a restart, so that change asks first and restarts
        /// the computer; a refusal keeps every mode. Gaming and Silent switch at once.
        /// </summary>
        private void ChangeMode(string sMode, bool bVGAOnly)
        {
            bool bBoard = !bVGAOnly && App_Content.Support_MB && !App_Content.MB_Mode.Equals(sMode);
            bool bRestart = bBoard && (sMode.Equals("OC") || App_Content.MB_Mode.Equals("OC"));
            if (bRestart && !AskRestart())
            {
                InitialModeMark();
                return;
            }
            if (bBoard)
                App_Content.Fun_MB.SetMode(sMode);
            if (App_Content.Support_VGA)
            {
                App_Content.ApplyVGAMode(sMode, false);
                CheckBox_GPU_Clock_Caption.IsChecked = false;
            }
            InitialModeMark();
            if (bRestart)
                App_Content.ReStart_Computer();
        }

        private bool AskRestart()
        {
            App_Content.window_ReStart_Alert = new Window_ReStart_Alert(App_Content);
            App_Content.window_ReStart_Alert.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            App_Content.window_ReStart_Alert.ShowDialog();
            return App_Content.window_ReStart_Alert.SetMode;
        }
        #endregion

        #region "Clock boost"
        private void CheckBox_CPU_Clock_Caption_Click(object sender, RoutedEventArgs e)
        {
            CheckBox_CPU_Clock_Click(CheckBox_CPU_Clock_Caption.IsChecked == true, true);
        }

        private void CheckBox_GPU_Clock_Caption_Click(object sender, RoutedEventArgs e)
        {
            CheckBox_GPU_Clock_Click(CheckBox_GPU_Clock_Caption.IsChecked == true);
        }

        /// <summary>
        /// The board boosts the CPU clock from its next boot. With bAsk the user confirms and the
        /// computer restarts; a refusal leaves the switch as it was.
        /// </summary>
        public void CheckBox_CPU_Clock_Click(bool bCheck, bool bAsk)
        {
            if (bAsk && !AskRestart())
            {
                CheckBox_CPU_Clock_Caption.IsChecked = !bCheck;
                return;
            }
            CheckBox_CPU_Clock_Caption.IsChecked = bCheck;
            App_Content.Fun_MB.Set_CPU_Boost(bCheck);
            if (bAsk)
                App_Content.ReStart_Computer();
        }

        /// <summary>
        /// Boost runs the cards at their OC clocks without changing the chosen mode; switching it
        /// off puts the mode's clocks back.
        /// </summary>
        public void CheckBox_GPU_Clock_Click(bool bCheck)
        {
            CheckBox_GPU_Clock_Caption.IsChecked = bCheck;
            Class_Fun_VGA Fun_VGA = App_Content.Fun_VGA;
            if (!bCheck)
                App_Content.ApplyVGAMode(App_Content.VGA_Mode, true);
            else
            {
                if (Fun_VGA.Init_VGA_AMD_Status && Fun_VGA.ADL_FN != null) Fun_VGA.ADL_FN.Set_OC_Mode();
                if (Fun_VGA.Init_VGA_NVIDIA_Status && Fun_VGA.NDA_FN != null) Fun_VGA.NDA_FN.Set_OC_Mode();
            }
        }
        #endregion
    }
}
