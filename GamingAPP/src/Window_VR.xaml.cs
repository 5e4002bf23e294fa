/*
 * Runs a window whose on/off switch applies or reverts a VR profile across motherboard, graphics
 * card, audio, power plan and the shared combo window's mode marks. The switch's Checked handler
 * reads SwitchBtn.bSwitch and calls either Set_VR_On or Set_VR_Off. Set_VR_On saves the CPU turbo
 * ratios into ratios and the G-Sync state into bGSyncState before overriding them, and Set_VR_Off
 * restores from those two fields, so restoration depends on an earlier turn-on. Display changes
 * and the first load rescale the view box through App.dScaling, and closing the window only hides
 * it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using System.Diagnostics;
using Microsoft.Win32;

namespace Gaming_APP
{
    public partial class Window_VR : Window
    {
        private App App_Content = null;

        /// <summary>
        /// G-Sync state read when VR is turned on with an initialised NVIDIA card; Set_VR_Off turns
        /// G-Sync back on only when this is true, so it stays false if VR never ran.
        /// </summary>
        private bool bGSyncState = false;
        /// <summary>
        /// Ten turbo ratios saved by Set_VR_On before it overrides them; null until then, and
        /// Set_VR_Off restores them only when non-null.
        /// </summary>
        private byte[] ratios = null;
        /// <summary>
        /// Background thread that hides cvAnimation two seconds after it starts; it is aborted
        /// before a replacement starts and in CloseFunction.
        /// </summary>
        private Thread Thread_Animation=null;

        //======================================================================
        private UserControl_SwitchOnOff SwitchBtn = null;
        //======================================================================
        public Window_VR(App App_Content)
        {
            // Starts in the off look: with skin -1 the OFF label is amber (ff,be,0e), with any
            // other skin it is red (ff,2a,32), and the ON label is white either way.
            InitializeComponent();
            this.App_Content = App_Content;

            SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;

            if (App_Content.Fun_VGA.iColorSkin == -1)
            {
                TextBlock_ON.Foreground = System.Windows.Media.Brushes.White;
                TextBlock_OFF.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xff, 0xbe, 0x0e));
            }
            else
            {
                TextBlock_ON.Foreground = System.Windows.Media.Brushes.White;
                TextBlock_OFF.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xff, 0x2a, 0x32));
            }

            this.SwitchBtn = new UserControl_SwitchOnOff(false);
            // Only Checked is hooked, and the handler picks on or off from SwitchBtn.bSwitch, not
            // from the event arguments.
            this.SwitchBtn.CheckBox_Switch.Checked += CheckBox_Switch_Checked;
            this.Canvas_Main.Children.Add(this.SwitchBtn);
            // Canvas coordinates are in unscaled view units; MainViewBox scales them with the rest
            // of the layout.
            Canvas.SetLeft(this.SwitchBtn, 169);
            Canvas.SetTop(this.SwitchBtn, 192);
        }
        //============================================================================================================
        private void DisplayChangeUpdateUISize()
        {
            // GetResolutionAndDpi must run first because App.dScaling is read right after. For
            // example, a view size of 400 x 300 at a scaling of 1.5 gives a 600 x 450 view box,
            // and the window takes that size.
            App.GetResolutionAndDpi(this);

            this.MainViewBox.Width = App.VRWindowViewSize.Width * App.dScaling;
            this.MainViewBox.Height = App.VRWindowViewSize.Height * App.dScaling;

            this.Width = this.MainViewBox.Width;
            this.Height = this.MainViewBox.Height;

            // The switch receives the same factor so it can scale itself.
            this.SwitchBtn.dScaling = App.dScaling;
        }
        //============================================================================================================
        private void SystemEvents_DisplaySettingsChanged(object sender, System.EventArgs e)
        {
            DisplayChangeUpdateUISize();
        }
        //============================================================================================================
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded does the first sizing; later changes come from DisplaySettingsChanged.
            DisplayChangeUpdateUISize();
        }
        //============================================================================================================
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e) { DragMove(); }
        //============================================================================================================
        public void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Hides the window instead of closing it and clears the Button_VR toggle in the combo
            // window; the VR settings themselves stay as they are. The close-app window is hidden
            // only if it exists.
            App_Content.window_Combo_2.SetToggleBtnState("Button_VR", false);
            if (App_Content.window_CloseAPP != null) App_Content.window_CloseAPP.Visibility = Visibility.Hidden;
            this.Visibility = Visibility.Hidden;
        }
        //============================================================================================================
        public void Set_VR_Off()
        {
            // Switches the labels back to the off look, then reverts each subsystem that Set_VR_On
            // changed.
            if (App_Content.Fun_VGA.iColorSkin == -1)
            {
                TextBlock_ON.Foreground = System.Windows.Media.Brushes.White;
                TextBlock_OFF.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xff, 0xbe, 0x0e));
            }
            else
            {
                TextBlock_ON.Foreground = System.Windows.Media.Brushes.White;
                TextBlock_OFF.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xff, 0x2a, 0x32));
            }

            // The close-app button is shown only while VR is on.
            Button_CloseAPP.Visibility = Visibility.Hidden;
            if (App_Content.window_CloseAPP != null) App_Content.window_CloseAPP.Visibility = Visibility.Hidden;

            // 0 marks VR off; Set_VR_On sets 1 when App.bVR_Detect is true and 2 otherwise.
            App.iVR_Mode = 0;
            App.ActiveX_Option.NAHIMIC.SetNahimicVR(false);
            // The power plan goes to Extreme unless MB_Mode is "Gaming", in which case it stays at
            // the Gaming plan that Set_VR_On set.
            if (!App_Content.MB_Mode.Equals("Gaming"))
            {
                App.ActiveX_Option.STATICBOOST.SetSysPwr(MicroStar.OverClock.ActiveX.method.XStaticBoost.SysPwrType.Extreme);
            }
            // The eye-reset window is reverted only when App.bChangeEyereset is set, which the
            // switch handler does before turning VR on.
            if (App.bChangeEyereset) { App_Content.window_Eyereset.SetUIforVR(false); App_Content.window_Eyereset.LoadData(false); }
            //===============================================================            
            if (App_Content.Support_MB && (App_Content.bOC_Support || ratios != null))
            {
                // Ratios are restored only with motherboard support, either OC support or saved
                // ratios, a nonzero VR_CPU_Ratio and a non-null ratios array. Without the saved
                // array nothing is written back.
                App_Content.LogMessage.WriteErrLog("VR Off Support MB");
                if (App_Content.Fun_MB.VR_CPU_Ratio != 0)
                {
                    if (ratios != null)
                    {
                        App_Content.LogMessage.WriteErrLog("VR Off ratios not null");
                        App_Content.Fun_MB.SetCPUTurboRatio(ratios, true);
                        // Undoes the SetCpuIdle(true) made when the ratios were overridden.
                        App.ActiveX_Option.STATICBOOST.SetCpuIdle(false);
                    }
                }
            }
            // In NVIDIA debug mode only a warning is shown and no mode is applied. Otherwise the
            // VGA_Mode string ("Gaming", "Silent", "None" or "OC") is reapplied to each vendor
            // that is initialised and has a helper, and any other string applies nothing.
            if (App_Content.Support_VGA)
            {
                App_Content.LogMessage.WriteErrLog("VR Off Support VGA");
                App_Content.LogMessage.WriteErrLog("VR Off Set mode");
                //===============================================================
                if (App_Content.Fun_VGA.Init_VGA_NVIDIA_Status && App_Content.Fun_VGA.NDA_FN != null && App_Content.Fun_VGA.NDA_FN.bDebugMode)
                    App_Content.LogMessage.ShowMessageBox("WARNING! Please exit Debug Mode and restart GAMING APP again.");
                else
                {
                    if (App_Content.VGA_Mode.Equals("Gaming"))
                    {
                        if (App_Content.Fun_VGA.Init_VGA_AMD_Status && App_Content.Fun_VGA.ADL_FN != null) App_Content.Fun_VGA.ADL_FN.Set_Gaming_Mode();
                        if (App_Content.Fun_VGA.Init_VGA_NVIDIA_Status && App_Content.Fun_VGA.NDA_FN != null) App_Content.Fun_VGA.NDA_FN.Set_Gaming_Mode();
                    }
                    else if (App_Content.VGA_Mode.Equals("Silent"))
                    {
                        if (App_Content.Fun_VGA.Init_VGA_AMD_Status && App_Content.Fun_VGA.ADL_FN != null) App_Content.Fun_VGA.ADL_FN.Set_Silent_Mode();
                        if (App_Content.Fun_VGA.Init_VGA_NVIDIA_Status && App_Content.Fun_VGA.NDA_FN != null) App_Content.Fun_VGA.NDA_FN.Set_Silent_Mode();
                    }
                    else if (App_Content.VGA_Mode.Equals("None"))
                    {
                        if (App_Content.Fun_VGA.Init_VGA_AMD_Status && App_Content.Fun_VGA.ADL_FN != null) App_Content.Fun_VGA.ADL_FN.Set_None_Mode();
                        if (App_Content.Fun_VGA.Init_VGA_NVIDIA_Status && App_Content.Fun_VGA.NDA_FN != null) App_Content.Fun_VGA.NDA_FN.Set_None_Mode();
                    }
                    else if (App_Content.VGA_Mode.Equals("OC"))
                    {
                        if (App_Content.Fun_VGA.Init_VGA_AMD_Status && App_Content.Fun_VGA.ADL_FN != null) App_Content.Fun_VGA.ADL_FN.Set_OC_Mode();
                        if (App_Content.Fun_VGA.Init_VGA_NVIDIA_Status && App_Content.Fun_VGA.NDA_FN != null) App_Content.Fun_VGA.NDA_FN.Set_OC_Mode();
                    }
                }
                //===============================================================
                App_Content.LogMessage.WriteErrLog("VR Off set G-Sync");
                // G-Sync is turned back on only if it was on when VR started.
                if (App_Content.Support_VGA && App_Content.Fun_VGA.Init_VGA_NVIDIA_Status)
                {
                    if (bGSyncState == true) App_Content.Fun_VGA.Set_G_Sync_State(true);
                }
                //===============================================================
                App_Content.LogMessage.WriteErrLog("VR Off set Zero");
                App_Content.window_ZeroFrozr.Set_For_VR(false);
            }
            //===============================================================
            if (App_Content.Support_VGA && !App_Content.Support_MB)
            {
                // When the graphics card alone is supported, the mode entries are re-enabled from
                // the first adapter's flags, so List_VGA_AdapterSettings must hold at least one
                // entry here. Otherwise all three are enabled.
                if (App_Content.Fun_VGA.List_VGA_AdapterSettings[0].Support_OC) App_Content.window_Combo_2.TextBlock_OC.IsEnabled = true;
                if (App_Content.Fun_VGA.List_VGA_AdapterSettings[0].Support_Gaming) App_Content.window_Combo_2.TextBlock_Gaming.IsEnabled = true;
                if (App_Content.Fun_VGA.List_VGA_AdapterSettings[0].Support_Silent) App_Content.window_Combo_2.TextBlock_Silent.IsEnabled = true;
            }
            else
            {
                App_Content.window_Combo_2.TextBlock_OC.IsEnabled = true;
                App_Content.window_Combo_2.TextBlock_Gaming.IsEnabled = true;
                App_Content.window_Combo_2.TextBlock_Silent.IsEnabled = true;
            }
            //===============================================================
            App_Content.window_Combo_2.CheckBox_CPU_Clock_Caption.IsEnabled = true;
            App_Content.window_Combo_2.CheckBox_GPU_Clock_Caption.IsEnabled = true;
            //===============================================================
            App_Content.window_Combo_2.Image_Mark_ComboMB.Visibility = Visibility.Hidden;
            // Hides the ten marks that Set_VR_On shows; InitialModeMark is then called after all
            // of them are hidden.
            App_Content.window_Combo_2.Image_Mark_MB.Visibility = Visibility.Hidden;
            App_Content.window_Combo_2.Image_Mark_ComboVGA.Visibility = Visibility.Hidden;
            App_Content.window_Combo_2.Image_Mark_VGA.Visibility = Visibility.Hidden;
            App_Content.window_Combo_2.Image_Mark_VGA_Ti.Visibility = Visibility.Hidden;
            App_Content.window_Combo_2.Label_Mark_ComboMB.Visibility = Visibility.Hidden;
            App_Content.window_Combo_2.Label_Mark_MB.Visibility = Visibility.Hidden;
            App_Content.window_Combo_2.Label_Mark_ComboVGA.Visibility = Visibility.Hidden;
            App_Content.window_Combo_2.Label_Mark_VGA.Visibility = Visibility.Hidden;
            App_Content.window_Combo_2.Label_Mark_VGA_Ti.Visibility = Visibility.Hidden;
            App_Content.window_Combo_2.InitialModeMark();
        }

        //============================================================================================================
        public void Set_VR_On()
        {
            // A failed check (no VR support on the graphics card or the motherboard, or
            // App.MemorySize below 4, e.g. 2) opens the alert modally. If App.bVR_Continue comes
            // back false, the switch is reset and the method returns before anything is changed.
            if (App_Content.Fun_VGA.VR_VGA_Support == false || App_Content.Fun_MB.VR_MB_Support == false || App.MemorySize < 4)
            {
                App_Content.window_VR_System_Alert = new Window_VR_System_Alert(App_Content);
                App_Content.window_VR_System_Alert.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                App_Content.window_VR_System_Alert.ShowDialog();

                if (App.bVR_Continue == false)
                {
                    this.SwitchBtn.SetSwitch(false);
                    return;
                }
            }
            //===========================================================
            App_Content.window_CloseAPP.ScanApplication(true);
            App_Content.window_CloseAPP.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            App_Content.window_CloseAPP.ShowDialog();
            //===========================================================
            this.cvAnimation.Visibility = Visibility.Visible;
            // Any earlier animation thread is aborted first, so only the newest one hides the
            // overlay.
            if(Thread_Animation!=null) Thread_Animation.Abort();
            Thread_Animation = new Thread(RunAnimation);
            Thread_Animation.Start();
            //===================================================================
            //=== Change ON/Off color
            if (App_Content.Fun_VGA.iColorSkin == -1)
            {
                // Mirrors the off colours: the ON label takes the skin's highlight and OFF goes
                // white.
                TextBlock_ON.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xff, 0xbe, 0x0e));
                TextBlock_OFF.Foreground = System.Windows.Media.Brushes.White;
            }
            else
            {
                TextBlock_ON.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xff, 0x2a, 0x32));
                TextBlock_OFF.Foreground = System.Windows.Media.Brushes.White;
            }
            //=== Show Close App button
            Button_CloseAPP.Visibility = Visibility.Visible;
            //===================================================================
            App_Content.window_Eyereset.SetUIforVR(true);
            // The gaming scene and the Gaming power plan are applied whether or not a VR device
            // was detected.
            App_Content.scena.EnableGamingScene();
            //===================================================================
            App.ActiveX_Option.STATICBOOST.SetSysPwr(MicroStar.OverClock.ActiveX.method.XStaticBoost.SysPwrType.Gaming);
            //===================================================================
            if (App.bVR_Detect)
            {
                // Only with App.bVR_Detect set are the VR audio mode and the CPU ratio override
                // applied; otherwise the mode is just set to 2.
                App.iVR_Mode = 1;
                App.ActiveX_Option.NAHIMIC.SetNahimicVR(true);
                if (App_Content.Support_MB)
                {
                    if (App_Content.Fun_MB.VR_CPU_Ratio != 0)
                    {
                        // Saves the current ten maximum turbo ratios for Set_VR_Off, then writes
                        // VR_CPU_Ratio into all ten slots. For example, a ratio of 40 gives ten
                        // entries of 40, and the byte cast keeps only the low eight bits.
                        ratios = new byte[10];
                        App_Content.Fun_MB.GetCPUMaxTurboRatio(ratios);
                        App_Content.LogMessage.WriteErrLog("App_Content.Fun_MB.VR_CPU_Ratio : " + App_Content.Fun_MB.VR_CPU_Ratio);
                        byte[] ar = new byte[10];
                        for (int i = 0; i < 10; i++) ar[i] = (byte)App_Content.Fun_MB.VR_CPU_Ratio;
                        App_Content.Fun_MB.SetCPUTurboRatio(ar, false);
                        App.ActiveX_Option.STATICBOOST.SetCpuIdle(true);
                    }
                }
            }
            else
            {
                App.iVR_Mode = 2;
            }
            //===============================================================
            if (App_Content.Support_VGA)
            {
                // The same debug-mode guard as in Set_VR_Off; otherwise both initialised vendors
                // are forced into OC mode.
                if (App_Content.Fun_VGA.Init_VGA_NVIDIA_Status && App_Content.Fun_VGA.NDA_FN != null && App_Content.Fun_VGA.NDA_FN.bDebugMode)
                    App_Content.LogMessage.ShowMessageBox("WARNING! Please exit Debug Mode and restart GAMING APP again.");
                else
                {
                    if (App_Content.Fun_VGA.Init_VGA_AMD_Status && App_Content.Fun_VGA.ADL_FN != null) App_Content.Fun_VGA.ADL_FN.Set_OC_Mode();
                    if (App_Content.Fun_VGA.Init_VGA_NVIDIA_Status && App_Content.Fun_VGA.NDA_FN != null) App_Content.Fun_VGA.NDA_FN.Set_OC_Mode();
                }
                //===============================================================
                if (App_Content.Support_VGA && App_Content.Fun_VGA.Init_VGA_NVIDIA_Status)
                {
                    // The current G-Sync state is read before disabling it, so Set_VR_Off can tell
                    // whether to turn it back on.
                    bGSyncState = App_Content.Fun_VGA.Get_G_Sync_State();
                    if (bGSyncState == true) App_Content.Fun_VGA.Set_G_Sync_State(false);
                }
                //===============================================================
                App_Content.window_ZeroFrozr.Set_For_VR(true);
            }
            //===============================================================
            //--- Set mode mark ---
            App_Content.window_Combo_2.Image_Mark_ComboMB.Visibility = Visibility.Visible;
            // The marks show Gaming for the motherboard and OC for the graphics card, matching the
            // settings applied above.
            App_Content.window_Combo_2.Image_Mark_MB.Visibility = Visibility.Visible;
            App_Content.window_Combo_2.Image_Mark_ComboVGA.Visibility = Visibility.Visible;
            App_Content.window_Combo_2.Image_Mark_VGA.Visibility = Visibility.Visible;
            App_Content.window_Combo_2.Image_Mark_VGA_Ti.Visibility = Visibility.Visible;
            App_Content.window_Combo_2.Label_Mark_ComboMB.Visibility = Visibility.Visible;
            App_Content.window_Combo_2.Label_Mark_MB.Visibility = Visibility.Visible;
            App_Content.window_Combo_2.Label_Mark_ComboVGA.Visibility = Visibility.Visible;
            App_Content.window_Combo_2.Label_Mark_VGA.Visibility = Visibility.Visible;
            App_Content.window_Combo_2.Label_Mark_VGA_Ti.Visibility = Visibility.Visible;
            App_Content.window_Combo_2.Image_Mark_ComboMB.Source = App_Content.window_Combo_2.isModeGaming;
            App_Content.window_Combo_2.Image_Mark_MB.Source = App_Content.window_Combo_2.isModeGaming;
            App_Content.window_Combo_2.Image_Mark_ComboVGA.Source = App_Content.window_Combo_2.isModeOC;
            App_Content.window_Combo_2.Image_Mark_VGA.Source = App_Content.window_Combo_2.isModeOC;
            App_Content.window_Combo_2.Image_Mark_VGA_Ti.Source = App_Content.window_Combo_2.isModeOC;
            App_Content.window_Combo_2.Label_Mark_ComboMB.Content = "Gaming";
            App_Content.window_Combo_2.Label_Mark_MB.Content = "Gaming";
            App_Content.window_Combo_2.Label_Mark_ComboVGA.Content = "OC";
            App_Content.window_Combo_2.Label_Mark_VGA.Content = "OC";
            App_Content.window_Combo_2.Label_Mark_VGA_Ti.Content = "OC";
            // Mode entries and clock captions stay disabled while VR is on; Set_VR_Off enables
            // them again.
            App_Content.window_Combo_2.TextBlock_OC.IsEnabled = false;
            App_Content.window_Combo_2.TextBlock_Gaming.IsEnabled = false;
            App_Content.window_Combo_2.TextBlock_Silent.IsEnabled = false;
            App_Content.window_Combo_2.CheckBox_CPU_Clock_Caption.IsEnabled = false;
            App_Content.window_Combo_2.CheckBox_GPU_Clock_Caption.IsEnabled = false;
        }
        //============================================================================================================
        private void CheckBox_Switch_Checked(object sender, RoutedEventArgs e)
        {
            if (this.SwitchBtn.bSwitch == true)
            {                
                // Setting App.bChangeEyereset lets a later Set_VR_Off revert the eye-reset window;
                // it is not cleared here.
                App.bChangeEyereset = true;
                Set_VR_On();
            }
            else
            {                
                Set_VR_Off();
            }
        }

        /// <summary>
        /// Creates the close-app window on first use. A visible window is just brought forward,
        /// while a hidden one is rescanned and shown modeless, unlike the modal call in Set_VR_On.
        /// </summary>
        private void Button_CloseAPP_Click(object sender, RoutedEventArgs e)
        {
            // A blank log entry separates this click from earlier entries.
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== Click CloseAPP ===");

            if (App_Content.window_CloseAPP == null)
                App_Content.window_CloseAPP = new Window_CloseAPP(App_Content);
            App_Content.window_CloseAPP.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            if (App_Content.window_CloseAPP.Visibility == System.Windows.Visibility.Visible) App_Content.window_CloseAPP.Activate();
            else
            {
                App_Content.window_CloseAPP.ScanApplication(true);
                App_Content.window_CloseAPP.Show();
            }
        }
        //============================================================================================================
        private void RunAnimation()
        {
            // Runs on the background thread. After two seconds, Dispatcher.Invoke moves the hide
            // onto the UI thread, which owns cvAnimation, and blocks until it is done.
            System.Threading.Thread.Sleep(2000);
            Dispatcher.Invoke(new UpdateUI(CloseAnimation));
        }
        //==========================================================================================
        private delegate void UpdateUI();

        public void CloseAnimation()
        {
            this.cvAnimation.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Reverts VR and stops the animation thread. If VR never ran, ratios is null and
        /// bGSyncState is false, so neither restore step acts.
        /// </summary>
        public void CloseFunction()
        {
            Set_VR_Off();
            if (Thread_Animation != null) Thread_Animation.Abort();
        }

        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling keeps the window object alive for reuse; the hide path ignores its null
            // arguments.
            e.Cancel = true;
            Button_Close_Click(null, null);
        }
    }
}
