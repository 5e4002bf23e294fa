/*
 * User control that keeps two sets of per-mode settings, one for working and one for gaming, and
 * applies the chosen set's visual effect, audio effect, CPU overclock mode, volume, mute state and
 * theme through a ModeFeatures instance. On the first Loaded event, init builds the view model,
 * loads both UserSettingInfo objects, creates the floating WidgetWindow, subscribes to its mode
 * events and then lays out the UI. The list, slider and button handlers write each change into
 * whichever info object matches the checked radio button, apply it, and save both objects. Mode
 * state is shared through static ModeFeatures members (mode, IsModeOn, IsFirstUse). The
 * isModeSwitch flag holds back mute resets while UpdateUI_ModeControl pushes an info object into
 * the controls.
 */
using GamingCenter.CtrlDaulMonitor.Info;
using GamingCenter.CtrlDaulMonitor.Resource.Helper;
using GamingCenter.CtrlDaulMonitor.ViewModel;
using GamingCenter.CtrlDaulMonitor.Widget;
using GamingCenter.CtrlVGA_OC.Helper;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GamingCenter.Interface;
using GamingCenter.CtrlEZSWAP.Resource.Helper;
using GamingCenter.MultiLanguage;
using System.Windows.Threading;
using GamingCenter.AudioEffect.APIs;

namespace GamingCenter.CtrlDaulMonitor.Control
{
    /// <summary>
    /// EZSWAP.xaml 的互動邏輯
    /// </summary>
    public partial class DaulMonitorControl : UserControl , IControl
    {
        /// <summary>
        /// Working-mode settings from ModeFeatures.LoadUserSetting; this and GamingInfo are always
        /// saved together.
        /// </summary>
        UserSettingInfo WorkingInfo;
        UserSettingInfo GamingInfo;

        /// <summary>
        /// Mute flag of the mode now shown; CheckVolumeMute copies it into the checked mode's info.
        /// </summary>
        bool isVolumeMute = false;     
        /// <summary>
        /// True only while UpdateUI_ModeControl fills the controls, so the slider's ValueChanged
        /// handler does not reset the mute flag during a mode switch.
        /// </summary>
        bool isModeSwitch = false;
        /// <summary>
        /// Set in init and cleared by the first BtnDualModeDisable_Click, which reloads both infos
        /// once.
        /// </summary>
        bool isInitSetting = false;
        bool isInitControl = false;

        /// <summary>
        /// Static; set when the startup wait timer fires.
        /// </summary>
        public static bool isOnStartUpDone = false;
        protected DispatcherTimer OnStartUpWaitTimer = new DispatcherTimer(DispatcherPriority.Normal);
        DaulMonitroViewModel viewModel;
      
        WidgetWindow dualModeSwitch = null;

        ModeFeatures modeFeatures;

        public DaulMonitorControl()
        {
            InitializeComponent();
            modeFeatures = new ModeFeatures();
        }

        /// <summary>
        /// Acts only for models listed in ModeFeatures.SupportCPUOCList: it disables the overclock
        /// list and starts an 8-second timer that enables it again. AppSetting.CurrentModeName must
        /// already be read, because Equals is called on it. The loop stops at the first match, so
        /// the Tick handler is attached once per call.
        /// </summary>
        void CheckModeName()
        {
            foreach (string s in ModeFeatures.SupportCPUOCList)
            {
                if (AppSetting.CurrentModeName.Equals(s))
                {
                    OCModelist.IsEnabled = false;
                    OnStartUpWaitTimer.Interval = TimeSpan.FromSeconds(8);
                    OnStartUpWaitTimer.Tick += OnStartUpWaitTimer_Tick;
                    OnStartUpWaitTimer.Start();
                    break;
                }
            }
        }

        private void OnStartUpWaitTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire only once.
            OnStartUpWaitTimer.Stop();
            isOnStartUpDone = true;
            OCModelist.IsEnabled = true;

            // The checked mode's overclock setting is applied again only while dual mode is on.
            if (ModeFeatures.IsModeOn)
            {
                if (WorkingRadioButton.IsChecked == true)
                {
                    modeFeatures.ApplyOCMode(WorkingInfo.OCMode);
                }
                else
                {
                    modeFeatures.ApplyOCMode(GamingInfo.OCMode);
                }
            }
        }


        #region IControl implementation
        public void Select()
        {
           
            modeFeatures.StartSoundManager();
          
        }

        public void Unselect()
        {
            modeFeatures.PauseSoundManager();
        }

        public void Close()
        {
            SaveCurrentSetting();
        }
        #endregion
       
        /// <summary>
        /// Runs once per control instance, guarded by isInitControl, because WPF can raise Loaded
        /// again when the control re-enters the visual tree. UpdateUI reads viewModel, both infos
        /// and dualModeSwitch, so it must come last.
        /// </summary>
        void init()
        {
            
            if (!isInitControl)
            {
                isInitControl = true;
                // Marks the infos as loaded at startup so that BtnDualModeDisable_Click reloads
                // them on its first use.
                isInitSetting = true;
                viewModel = new DaulMonitroViewModel();
                this.DataContext = viewModel;
                LoadModeInfo();
                dualModeSwitch = new WidgetWindow();
                dualModeSwitch.OnGamingModeOn += dualModeSwitch_OnGamingModeOn;
                dualModeSwitch.OnWorkingModeOn += dualModeSwitch_OnWorkingModeOn;
                checkSupportFeatures();
                UpdateUI();
            }
        }

        public static bool ShowError = false;
        /// <summary>
        /// Shows the overclock panel only when CheckSupport accepts the current model name, and
        /// hides the Nahimic panel when NahimicAPIs reports no support.
        /// </summary>
        void checkSupportFeatures()
        {
            //CPU-OC
            if (CheckSupport.IsSuppout(AppSetting.CurrentModeName))
            {
                OCPanel.Visibility = Visibility.Visible;
            }

            //Nahimic
            if (!NahimicAPIs.isSupport)
            {
                NahimicPanel.Visibility = Visibility.Collapsed;
            }

            


        }

        /// <summary>
        /// Widget path: the radio button is checked first so that later slider writes land in
        /// WorkingInfo; unlike SwitchMode, it neither saves nor updates the widget button.
        /// </summary>
        private void dualModeSwitch_OnWorkingModeOn(object sender, EventArgs e)
        {
            WorkingRadioButton.IsChecked = true;
            ModeFeatures.mode = ModeFeatures.DualMode_Working;
            SwitchMode_ForWidget(WorkingInfo);
        }

        /// <summary>
        /// Same as the working handler, but for GamingInfo.
        /// </summary>
        private void dualModeSwitch_OnGamingModeOn(object sender, EventArgs e)
        {
            GamingRadioButton.IsChecked = true;
            ModeFeatures.mode = ModeFeatures.DualMode_Gaming;
            SwitchMode_ForWidget(GamingInfo);
        }

        void LoadModeInfo()
        {
            WorkingInfo = modeFeatures.LoadUserSetting(ModeFeatures.DualMode_Working);
            GamingInfo = modeFeatures.LoadUserSetting(ModeFeatures.DualMode_Gaming);
        }

        /// <summary>
        /// Null does nothing. Scene, AudioEffect and OCMode must not be null, since Equals is
        /// called on them; an empty string skips that setting. Volume and mute are applied on every
        /// call, and the theme only when the view model returns a path for its name.
        /// </summary>
        void ApplyUserSetting(UserSettingInfo info)
        {
            if (info != null)
            {
                //Slowly Change 
                if (!info.Scene.Equals(string.Empty))
                modeFeatures.SwitchVisualEffect(info.Scene);
                if (!info.AudioEffect.Equals(string.Empty))
                modeFeatures.ApplyAudioEffect(info.AudioEffect);

                //CPU-OC
                if (CheckSupport.IsSuppout(AppSetting.CurrentModeName) && !info.OCMode.Equals(string.Empty))
                {
                    modeFeatures.ApplyOCMode(info.OCMode);
                }



                //To Directly Change 
                modeFeatures.ChangeVolumeValue(info.Volume);
                modeFeatures.VolumeSwitch(info.VolumeMute);
                if(viewModel.GetThemePath(info.Theme)!=null)
                modeFeatures.ChangeTheme(viewModel.GetThemePath(info.Theme));
            }
        }

        /// <summary>
        /// Radio-button path: it syncs the widget's switch button, shows the widget if it is
        /// collapsed, fills the controls, records the mode, saves both infos and then applies the
        /// chosen info. A ModeName that matches neither constant leaves the widget button as it
        /// was.
        /// </summary>
        void SwitchMode(UserSettingInfo info)
        {
            if (info.ModeName.Equals(ModeFeatures.DualMode_Working))
            {
                dualModeSwitch.UpdateUI_SwitchButton(ModeFeatures.DualMode_Working);
            }
            else if (info.ModeName.Equals(ModeFeatures.DualMode_Gaming))
            {
                dualModeSwitch.UpdateUI_SwitchButton(ModeFeatures.DualMode_Gaming);
            }
            if (dualModeSwitch.Visibility == Visibility.Collapsed)
                dualModeSwitch.Visibility = Visibility.Visible;
            UpdateUI_ModeControl(info);
            ModeFeatures.mode = info.ModeName;
            // Saving after UpdateUI_ModeControl keeps any values that the controls wrote back into
            // the infos.
            SaveCurrentSetting();
            ApplyUserSetting(info);
        }

        void SwitchMode_ForWidget(UserSettingInfo info)
        {
            UpdateUI_ModeControl(info);
            ModeFeatures.mode = info.ModeName;
            ApplyUserSetting(info);
        }

        /// <summary>
        /// Writes both infos, whichever mode changed.
        /// </summary>
        void SaveCurrentSetting()
        {
            modeFeatures.SaveUserSetting(WorkingInfo);
            modeFeatures.SaveUserSetting(GamingInfo);
        }

        void CheckVolumeMute(UserSettingInfo info)
        {
            info.VolumeMute = isVolumeMute;
        }

        /// <summary>
        /// On first use, both modes take the current volume from ModeFeatures and IsFirstUse stays
        /// set; SetModeVolumeMute clears it. Otherwise the slider value is truncated (42.7 becomes
        /// 42), stored in the checked mode and applied.
        /// </summary>
        void SetModeVolumeValue()
        {

            if (ModeFeatures.IsFirstUse)
            {
                //First Use With New Mode
                WorkingInfo.Volume = modeFeatures.GetCurrentVolumeValue();
                GamingInfo.Volume = modeFeatures.GetCurrentVolumeValue();
                modeFeatures.ChangeVolumeValue(modeFeatures.GetCurrentVolumeValue());
            }
            else
            {
                if (WorkingRadioButton.IsChecked == true)
                {
                    WorkingInfo.Volume = (int)sliderSpeakerFn.Value;

                }
                else
                {
                    GamingInfo.Volume = (int)sliderSpeakerFn.Value;
                }
                modeFeatures.ChangeVolumeValue((int)sliderSpeakerFn.Value);
            }
        }

        /// <summary>
        /// On first use, isVolumeMute is replaced by ModeFeatures' current mute state, overriding
        /// what the caller set, and IsFirstUse is cleared. The flag is then copied into the checked
        /// mode's info and applied.
        /// </summary>
        void SetModeVolumeMute()
        {
            //Check If First Use 
            if (ModeFeatures.IsFirstUse)
            {
                isVolumeMute = modeFeatures.GetCurrentMuteState();
                ModeFeatures.IsFirstUse = false;
            }

            if (WorkingRadioButton.IsChecked == true)
            {
                CheckVolumeMute(WorkingInfo);
            }
            else
            {
                CheckVolumeMute(GamingInfo);
            }

            modeFeatures.VolumeSwitch(isVolumeMute);
        }

        void ApplyTheme(string path)
        {
            if (path != null)
            {
                modeFeatures.ChangeTheme(path);
            }
        }
        #region UI Action
        /// <summary>
        /// Applies the chosen overclock item's text and stores it in the checked mode's info before
        /// saving both infos.
        /// </summary>
        private void OCModelist_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem ocMenuItem = OCModelist.SelectedItem as ComboBoxItem;
            modeFeatures.ApplyOCMode(ocMenuItem.Content.ToString());

            if (WorkingRadioButton.IsChecked == true)
            {
                WorkingInfo.OCMode = ocMenuItem.Content.ToString();
            }
            else
            {
                GamingInfo.OCMode = ocMenuItem.Content.ToString();
            }
            SaveCurrentSetting();
        }

        /// <summary>
        /// A null selection is ignored; otherwise the effect is applied, stored in the checked mode
        /// and saved.
        /// </summary>
        private void AudioEffectlist_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {           
            if (AudioEffectlist.SelectedItem == null)
                return;

            modeFeatures.ApplyAudioEffect(AudioEffectlist.SelectedItem.ToString());
            if (WorkingRadioButton.IsChecked == true)
            {
                WorkingInfo.AudioEffect = AudioEffectlist.SelectedItem.ToString();

            }
            else
            {
                GamingInfo.AudioEffect = AudioEffectlist.SelectedItem.ToString();
            }
            SaveCurrentSetting();
        }

        /// <summary>
        /// Updates the preview from the theme's file path, records the theme name in the checked
        /// mode, applies the theme if it has a path, and saves.
        /// </summary>
        private void ThemeList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ThemeInfo item = ThemeList.SelectedItem as ThemeInfo;
            if (item == null)
                return;
        
            ThemePreview.Source = WinAPICodePackHelper.GetFilePreviewImage(viewModel.GetThemePath(item.ThemeName));

            if (WorkingRadioButton.IsChecked == true)
            {
                WorkingInfo.Theme = item.ThemeName;
            }
            else
            {
                GamingInfo.Theme = item.ThemeName;
            }
            ApplyTheme(viewModel.GetThemePath(item.ThemeName));
            SaveCurrentSetting();
        }

        /// <summary>
        /// Stores the effect name in the checked mode before applying it, then saves.
        /// </summary>
        private void VisualEffectlist_Selected(object sender, SelectionChangedEventArgs e)
        {
            if (VisualEffectlist.SelectedItem == null)
                return;

            if (WorkingRadioButton.IsChecked == true)
            {
                WorkingInfo.Scene = VisualEffectlist.SelectedItem.ToString();

            }
            else
            {
                GamingInfo.Scene = VisualEffectlist.SelectedItem.ToString();
            }

            modeFeatures.SwitchVisualEffect(VisualEffectlist.SelectedItem.ToString());
            SaveCurrentSetting();
        }

        /// <summary>
        /// Acts only when ModeFeatures reports the volume available. Every change shows the unmuted
        /// button and stores the new volume. Outside a mode switch it also clears the checked
        /// info's mute and unmutes; while isModeSwitch is true, only the volume write and the save
        /// happen.
        /// </summary>
        private void sliderMicFn_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (modeFeatures.CheckVolumeAvailable())
            {
                BtnMuteOn.Visibility = Visibility.Visible;
                BtnMuteOff.Visibility = Visibility.Hidden;
                SetModeVolumeValue();

                if (!isModeSwitch)
                {
                    if (WorkingRadioButton.IsChecked == true)
                    {
                        WorkingInfo.VolumeMute = false;
                    }
                    else
                    {
                        GamingInfo.VolumeMute = false;
                    }
                    isVolumeMute = false;
                    SetModeVolumeMute();
                }
                SaveCurrentSetting();

            }
        }

        /// <summary>
        /// The buttons swap visibility even when the volume is unavailable; the mute state and the
        /// saved infos change only when it is available.
        /// </summary>
        private void BtnMuteOn_Click(object sender, RoutedEventArgs e)
        {
            BtnMuteOff.Visibility = Visibility.Visible;
            BtnMuteOn.Visibility = Visibility.Hidden;
            if (modeFeatures.CheckVolumeAvailable())
            {
                isVolumeMute = true;            
                SetModeVolumeMute();
                SaveCurrentSetting();

            }
        }

        private void BtnMuteOff_Click(object sender, RoutedEventArgs e)
        {
            BtnMuteOff.Visibility = Visibility.Hidden;
            BtnMuteOn.Visibility = Visibility.Visible;
            if (modeFeatures.CheckVolumeAvailable())
            {
                isVolumeMute = false;               
                SetModeVolumeMute();           
                SaveCurrentSetting();

            }
        }

        /// <summary>
        /// Turns dual mode off: clears IsModeOn, saves, hides the widget and greys out the mode
        /// controls through UpdateUI.
        /// </summary>
        private void BtnDualModeEnable_Click(object sender, RoutedEventArgs e)
        {
            ModeFeatures.IsModeOn = false;
            SaveCurrentSetting();
            dualModeSwitch.Visibility = Visibility.Hidden;
            UpdateUI();
            ApplyUserSetting(null);
        }

        /// <summary>
        /// Turns dual mode on, positions and shows the widget, reloads both infos on the first
        /// enable after init, refreshes the UI and then applies the checked mode's settings.
        /// </summary>
        private void BtnDualModeDisable_Click(object sender, RoutedEventArgs e)
        {
            ModeFeatures.IsModeOn = true;
            SaveCurrentSetting();


            dualModeSwitch.SetWindowLocation();
            dualModeSwitch.SwitchOnWindowAniation();
            dualModeSwitch.Visibility = Visibility.Visible;

            if (isInitSetting)
            {
                isInitSetting = false;
                LoadModeInfo();
            }
            UpdateUI();
            if (WorkingRadioButton.IsChecked == true)
            {
                ApplyUserSetting(WorkingInfo);
            }
            else
            {
                ApplyUserSetting(GamingInfo);
            }

        }
        #endregion

        /// <summary>
        /// Applies the checked mode's stored settings again without saving.
        /// </summary>
        private void ApplyBtn_Click(object sender, RoutedEventArgs e)
        {
            if (WorkingRadioButton.IsChecked == true)
            {
                ApplyUserSetting(WorkingInfo);
            }
            else
            {
                ApplyUserSetting(GamingInfo);
            }
        }

        #region Radio Button
        private void GamingRadioButton_Click_1(object sender, RoutedEventArgs e)
        {         
            SwitchMode(GamingInfo);
        }

        private void WorkingRadioButton_Click_1(object sender, RoutedEventArgs e)
        {          
            SwitchMode(WorkingInfo);
        }
        #endregion


        #region UI Update
        /// <summary>
        /// Applies layout overrides, then sets button visibility, enabled state and the view
        /// model's opacity (1 when on, 0.3 when off) from IsModeOn. When dual mode is on, the
        /// checked radio button and the controls follow ModeFeatures.mode; a value that matches
        /// neither mode leaves them unchanged.
        /// </summary>
        void UpdateUI()
        {
            UpdateUI_LayoutSetting();
            if (ModeFeatures.IsModeOn) // Dual mode enabled state
            {
                BtnDualModeDisable.Visibility = Visibility.Hidden;
                BtnDualModeEnable.Visibility = Visibility.Visible;
                dualModeSwitch.Visibility = Visibility.Visible;
                WorkingRadioButton.IsEnabled = true;
                GamingRadioButton.IsEnabled = true;
                SettingModePanel.IsEnabled = true;
                if (ModeFeatures.mode.Equals(ModeFeatures.DualMode_Working))
                {
                    WorkingRadioButton.IsChecked = true;
                    UpdateUI_ModeControl(WorkingInfo);

                }
                else if (ModeFeatures.mode.Equals(ModeFeatures.DualMode_Gaming))
                {
                    GamingRadioButton.IsChecked = true;
                    UpdateUI_ModeControl(GamingInfo);
                }
                viewModel.ControlDisableOpacity = 1;
            }
            else// Dual mode disabeld state
            {
                BtnDualModeDisable.Visibility = Visibility.Visible;
                BtnDualModeEnable.Visibility = Visibility.Hidden;
                WorkingRadioButton.IsEnabled = false;
                GamingRadioButton.IsEnabled = false;
                SettingModePanel.IsEnabled = false;
                viewModel.ControlDisableOpacity = 0.3;
            }     
        }
       

        /// <summary>
        /// Pushes one info into the controls. Combo text is cleared first so that a value missing
        /// from its list shows blank instead of the previous mode's entry; items are selected only
        /// when the view model's list contains them.
        /// </summary>
        void UpdateUI_ModeControl(UserSettingInfo info)
        {
            
            // isModeSwitch stays true while the slider value is set, so its handler keeps the
            // stored mute flag.
            isModeSwitch = true;        
            VisualEffectlist.Text = "";
            AudioEffectlist.Text = "";
            if (viewModel.VisualEffectNameList.Contains(info.Scene))
                VisualEffectlist.SelectedItem = info.Scene;
            if (viewModel.AudioEffectLIst.Contains(info.AudioEffect))
                AudioEffectlist.SelectedItem = info.AudioEffect;
            if (viewModel.OCModeList.Contains(info.OCMode))
            {
                // Finds the item's position by content; for example, items "A", "B", "C" with
                // OCMode "B" give index 1.
                int index = 0;
                foreach(ComboBoxItem mode in OCModelist.Items)
                {

                    if (mode.Content.Equals(info.OCMode))
                        break;
                    else
                        index++;
                }
                OCModelist.SelectedIndex= index;
            }

            sliderSpeakerFn.Value = info.Volume;        
            isVolumeMute = info.VolumeMute;        
            isModeSwitch = false;
            //Update Theme Preview 
            ThemeList.Text = info.Theme;
            CheckThemePreviewImage(info);
            
                if (isVolumeMute)
                {
                    BtnMuteOff.Visibility = Visibility.Visible;
                    BtnMuteOn.Visibility = Visibility.Hidden;
                }
                else
                {
                    BtnMuteOff.Visibility = Visibility.Hidden;
                    BtnMuteOn.Visibility = Visibility.Visible;
                }
            
                    

        }

        void UpdateUI_LayoutSetting()
        {
            string setting = SettingProvider.FindString(SettingProvider.Setting.EZSWAPModeButtonHeight);
            if (!setting.Equals(string.Empty))
            {
                double value = Convert.ToDouble(setting);
                WorkingRadioButton.Height = value;
                GamingRadioButton.Height = value;
                setting = string.Empty;
            }
            setting = SettingProvider.FindString(SettingProvider.Setting.EZSWAPModeButtonWidth);
            if (!setting.Equals(string.Empty))
            {
                double value = Convert.ToDouble(setting);
                WorkingRadioButton.Tag = value;
                GamingRadioButton.Tag = value;
                setting = string.Empty;
            }



        }

        /// <summary>
        /// Leaves the preview unchanged when the theme has no path.
        /// </summary>
        void CheckThemePreviewImage(UserSettingInfo info)
        {
            if (viewModel.GetThemePath(info.Theme) != null)
                ThemePreview.Source = WinAPICodePackHelper.GetFilePreviewImage(viewModel.GetThemePath(info.Theme));
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            init();
        }



        void checkVGASupportOC()
        {
            if (CheckVGAList.parseCFG())
            {
                if (CheckVGAList.Compare_Support_VGA())
                {
                    VGAOC_OC.Visibility = Visibility.Visible;
                }
            }
        }

    }
}
