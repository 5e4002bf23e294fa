/*
 * Manages the per-profile settings of a WPF panel: a Working profile, per-game Gaming profiles,
 * one optional Custom profile, and a VR profile used while an LED bar device is enabled. Each
 * profile holds visual and audio effect, OC state, volume, mute, theme and LED mode. User handlers
 * copy control values into the current profile through SetFeatureValue, apply them through
 * ModeFeatures, then save the profile list. SwitchMode pushes a profile into the controls and
 * applies it while ModeFeatures.IsModeOn is set. A WMI process-creation watcher, started and
 * stopped by UpdateUI, switches to a game's profile when that game starts. init, run on Loaded,
 * must create the watcher before UpdateUI or Close use it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using GamingCenter.CtrlDaulMonitor.Info;
using System.Management;
using GamingCenter.CtrlEZSWAP.Info;
using GamingCenter.CtrlDaulMonitor.ViewModel;
using GamingCenter.CtrlEZSWAP.Features.GameList;
using GamingCenter.CtrlEZSWAP.Features.GameList.View;

using System.Threading;

using GamingCenter.CtrlDaulMonitor.Resource.Helper;
using GamingCenter.Interface;
using GamingCenter.MultiLanguage;
using Microsoft.Win32;
using GamingCenter.CtrlEZSWAP.Features.EnhanceResources;
using LEDBarLibrary;
using GamingCenter.AudioEffect.APIs;

namespace GamingCenter.CtrlDaulMonitor.Control
{
    /// <summary>
    /// ucDaulMonitor.xaml 的互動邏輯
    /// </summary>
    public partial class DaulMonitorControl : UserControl, IControl, IEZWAP
    {
        /// <summary>
        /// Mode name handed to the enhance-resource window. StartEnhanceResourceThread sets it just
        /// before starting the thread, and ShowEnhanceResourceWindow reads it on that thread.
        /// </summary>
        string pName = string.Empty;
        /// <summary>
        /// Working copy of the mute state. UpdateUI_ModeControl loads it from a profile, the mute
        /// buttons and the slider change it, and SetFeatureValue(Mute) writes it back into the
        /// profile.
        /// </summary>
        bool isVolumeMute;
        /// <summary>
        /// True only while UpdateUI_ModeControl fills the controls from a profile. It stops
        /// sliderMicFn_ValueChanged from clearing mute when the slider is moved by code rather than
        /// by the user.
        /// </summary>
        bool isModeSwitch;
        /// <summary>
        /// Makes init run its setup once, even if Loaded is raised again.
        /// </summary>
        bool isInitControl;
        DaulMonitroViewModel viewModel;
        ModeFeatures modeFeatures;

        /// <summary>
        /// Created in waitProcess during init. UpdateUI starts it while the mode is on and stops it
        /// when the mode is off, and Close stops it.
        /// </summary>
        ManagementEventWatcher processWatcher;
        /// <summary>
        /// Set when BtnDualModeDisable_Click turns the mode on with no VR device. While it stays
        /// set, each UpdateUI in the on state replaces CurrentGProfile with TempProfile. It is
        /// cleared by BtnDualModeEnable_Click and by a detected game.
        /// </summary>
        bool OffByUser;
        /// <summary>
        /// Set by a mouse press on a game list item. GamingProfileList_DropDownClosed uses it once
        /// to mark the chosen profile IsOpenMode, and ItemCheckBox_Unchecked clears it.
        /// </summary>
        bool IsComboboxItemClick;

        /// <summary>
        /// Profile under the pointer, taken from the last list item the mouse entered. The delete,
        /// rename and separator handlers act on it rather than on the selected item.
        /// </summary>
        GamingProfileInfo mouseEnterProfile;

        /// <summary>
        /// Created once in the constructor and reused for every show and hide. Its
        /// NeverUseFunctionEvent turns off enhance resources for one profile.
        /// </summary>
        EnhanceResourcesWindow erWindow;

        /// <summary>
        /// Created anew on each add request in AddGamingProfileApplyBtn_Click. fileDialog_FileOk
        /// reads the chosen file from this field.
        /// </summary>
        OpenFileDialog fileDialog;

        /// <summary>
        /// Combo selection captured on mouse enter, so that a click on a separator row can put the
        /// selection back.
        /// </summary>
        int selectedIndex;

        public DaulMonitorControl()
        {
            // Only objects are built here. Loading profiles, starting the watcher and checking the
            // VR device wait for Loaded, through init.
            InitializeComponent(); //初始化元件

            //資料初始列
            modeFeatures = new ModeFeatures();
            viewModel = new DaulMonitroViewModel();
            // XAML bindings (profile lists, ControlEnabled, ControlDisableOpacity) read from this
            // view model. Assigning lists to it later updates the bound controls.
            this.DataContext = viewModel;
            
            //初始化效率提昇視窗
            erWindow = new EnhanceResourcesWindow();
            // The window raises this when the user declines the feature for a mode; the handler
            // clears IsEnhanceResourceOn on the matching profile.
            erWindow.NeverUseFunctionEvent += erWindow_NeverUseFuntionEvent;
        }

      

        //----------呼叫此方法時，顯示ukControl----------//
        public void Select()
        {

            //啟動Sound Manager
            modeFeatures.StartSoundManager();


            // With the mode off, only the sound manager resumes; the current profile is not
            // reapplied.
            if (ModeFeatures.IsModeOn)
            {

                // Reapplies the current profile in case settings changed while the panel was
                // hidden. SwitchMode also saves.
                SwitchMode(modeFeatures.CurrentGProfile);
            }
        }

        //----------呼叫此方法時，隱藏ukControl----------//
        public void Unselect()
        {
            //在ukControl被隱藏時暫停SoundManaget主程式執行
            modeFeatures.PauseSoundManager();

            // Persists the profile list each time the panel is hidden, so edits survive even if
            // Close is never reached.
            SaveCurrentSetting();
        }

        public void Close()
        {
            //關於LEDBar關閉，執行退出沉浸模式
            if (modeFeatures.SelectedMode == "VR")
            {
                // Leaves VR first, so SelectedMode and CurrentGProfile go back to their pre-VR
                // values before anything is saved.
                UpdateUI_VR(false);
            }

            // Depends on init having created the watcher.
            processWatcher.Stop();
            //如果目前模式不是Working時，確認Temp模式是否為變更前的模式，如果不是時將Current模式指定為Temp模式
            if (!modeFeatures.TempProfile.SettingInfo.ModeName.Equals(modeFeatures.WorkingProfile.SettingInfo.ModeName))
            {
                // Profiles are compared by ModeName, not by reference. When TempProfile is not the
                // Working profile, it becomes current again before the final save.
                modeFeatures.CurrentGProfile = modeFeatures.TempProfile;
            }
            
            SaveCurrentSetting();
        }

        public void ApplyOCSetting(bool ocEnable)
        {
            // Passes the flag straight to ModeFeatures. Unlike the OCSW buttons, it leaves
            // ModeFeatures.SWOCOnOff and the profile's OCMode unchanged.
            modeFeatures.SetSWOCState(ocEnable);
        }

        private void init()
        {
            // The order matters. Profiles must load before the UI reads them, waitProcess must
            // create processWatcher before UpdateUI starts or stops it, and the VR check runs last
            // so it can override the mode set by UpdateUI.
            if (!isInitControl)
            {
                isInitControl = true;


                //----------載入模式資訊 [第一次讀取]----------//

                LoadModeInfo();

                //檢查裝置是否支援顯示的功能
                checkSupportFeatures();

                // 在Gaming模式啟動下，監控是否有支援的程式啟動正在執行
                waitProcess();

                // Builds the on or off state from ModeFeatures.IsModeOn and applies the current
                // profile through SwitchMode.
                UpdateUI();

                //檢查LEDBar是否啟動
                CheckVRDeviceEnable();
            }

        }

        private void checkSupportFeatures()
        {
            // When the Nahimic API is unsupported, its panel is hidden and the profile list panel
            // moves to a fixed margin of 47,118 to fill the gap.
            if (NahimicAPIs.isSupport == false)
            {
                NahimicPanel.Visibility = Visibility.Hidden;
                GamingProfileListPanel.Margin = new Thickness(47, 118, 0, 0);
            }
        }
        #region Init
        /// <summary>
        /// After loading, CurrentGProfile is swapped for the same-named instance in the loaded
        /// list, so later edits reach the object that SaveGamingProfile writes. The loop does not
        /// break, so if names repeat, the last match wins.
        /// </summary>
        private void LoadModeInfo()
        {
            //載入遊戲模式
            viewModel.GamingProfileList = modeFeatures.LoadGamingProfile();

            //判斷目前是哪一個遊戲模式
            foreach (GamingProfileInfo info in viewModel.GamingProfileList)
            {
                // Matching is by ModeName only; if no entry matches, CurrentGProfile keeps its
                // previous object.
                if (modeFeatures.CurrentGProfile.SettingInfo.ModeName.Equals(info.SettingInfo.ModeName))
                {
                    modeFeatures.CurrentGProfile = info;
                }
            }

            //當目前模式更新過後，更新沉浸式模式的目前模式
            modeFeatures.VRTempProfile = modeFeatures.CurrentGProfile;

            //創作自訂模式
            viewModel.CustomProfile = modeFeatures.GetCustomProfile();

        }

        /// <summary>
        /// Applies one profile's settings to the system. A null info does nothing. Empty strings
        /// for Scene, AudioEffect and OCMode skip those parts. Volume and mute are always applied,
        /// and the theme only when its name resolves to a path. LED mode and software OC are
        /// applied only while the VR device is enabled and the current profile is the VR profile.
        /// </summary>
        private void ApplyUserSetting(UserSettingInfo info)
        {
            if (info != null)
            {
                //Update Visual Effect
                if (!info.Scene.Equals(string.Empty))
                    Dispatcher.Invoke(() =>
                    {
                        // Dispatcher.Invoke runs the visual-effect switch on the UI thread and
                        // waits for it to finish.
                        modeFeatures.SwitchVisualEffect(info.Scene);
                    });


                //Update Audio Effect
                if (!info.AudioEffect.Equals(string.Empty))
                    modeFeatures.ApplyAudioEffect(info.AudioEffect);


                //Update OC mode
                if (!info.OCMode.Equals(string.Empty))
                    modeFeatures.ApplyOCMode(info.OCMode);


                //Update Volume
                modeFeatures.ChangeVolumeValue(info.Volume);

                //Update Volume Mute
                modeFeatures.VolumeSwitch(info.VolumeMute);

                //Update Theme
                if (viewModel.GetThemePath(info.Theme) != null)
                    modeFeatures.ChangeTheme(viewModel.GetThemePath(info.Theme));

                //強制判斷，在LEDBar啟動時。當LEDBarOn在使用狀態下，每次切換模式皆會改變LED燈的效果
                if (LEDBarSetting.GetVRDeviceEnable() && modeFeatures.CurrentGProfile.SettingInfo.ModeName.Equals(modeFeatures.VRProfile.SettingInfo.ModeName))
                {
                    //Update LED mode
                    if (!info.LEDMode.Equals(string.Empty))
                        modeFeatures.ApplyLEDMode(info.LEDMode);

                    //Restore SW OC mode
                    
                    if (!info.OCMode.Equals(string.Empty))
                        modeFeatures.SetSWOCState(bool.Parse(info.OCMode));

                }
            }
        }

        /// <summary>
        /// Shows the profile in the controls, records its name in the static ModeFeatures.mode,
        /// saves, and applies it only while the mode is on. Selecting items by code raises the list
        /// selection handlers. While the mode is on, those handlers write into CurrentGProfile,
        /// which every caller sets to info first.
        /// </summary>
        private void SwitchMode(GamingProfileInfo info)
        {

            //更新目前模式UI
            UpdateUI_ModeControl(info);

            // Static field, so every user of ModeFeatures sees the last profile name switched to.
            ModeFeatures.mode = info.SettingInfo.ModeName;


            //每次更新完模式，將參數重新寫入XML
            SaveCurrentSetting();

            // With the mode off, the controls show the profile but the system keeps its current
            // settings.
            if (ModeFeatures.IsModeOn)
                ApplyUserSetting(info.SettingInfo);
        }
        /// <summary>
        /// Same as SwitchMode but without saving, and it applies the settings even when the mode is
        /// off.
        /// </summary>
        private void SwitchMode_ForWidget(GamingProfileInfo info)
        {

            //更新目前模式UI
            UpdateUI_ModeControl(info);

            ModeFeatures.mode = info.SettingInfo.ModeName;
            ApplyUserSetting(info.SettingInfo);
        }
        #endregion

        #region SaveSetting

        /// <summary>
        /// Writes the whole gaming profile list through ModeFeatures. Almost every handler calls it
        /// right after changing a profile.
        /// </summary>
        private void SaveCurrentSetting()
        {
            modeFeatures.SaveGamingProfile(viewModel.GamingProfileList);
        }

        /// <summary>
        /// Copies the mute field into the given settings.
        /// </summary>
        private void CheckVolumeMute(UserSettingInfo info)
        {
            info.VolumeMute = isVolumeMute;
        }

        #endregion

        #region Function

        /// <summary>
        /// The profile is updated before the volume is applied. The cast truncates the slider
        /// value, so 42.7 is stored and applied as 42.
        /// </summary>
        private void SetModeVolumeValue()
        {
            SetFeatureValue(ModeFeatures.FeatureType.Volume, modeFeatures.CurrentGProfile);

            modeFeatures.ChangeVolumeValue((int)sliderSpeakerFn.Value);
        }

        /// <summary>
        /// Stores isVolumeMute in the current profile, then mutes or unmutes the system volume to
        /// match.
        /// </summary>
        private void SetModeVolumeMute()
        {
            SetFeatureValue(ModeFeatures.FeatureType.Mute, modeFeatures.CurrentGProfile);

            modeFeatures.VolumeSwitch(isVolumeMute);
        }


        /// <summary>
        /// A null path, meaning the theme name did not resolve, leaves the theme unchanged.
        /// </summary>
        private void ApplyTheme(string path)
        {
            if (path != null)
                modeFeatures.ChangeTheme(path);
        }

        /// <summary>
        /// Runs only from init, so VR is entered at startup only if the LED bar device is already
        /// enabled.
        /// </summary>
        private void CheckVRDeviceEnable()
        {
            if (LEDBarSetting.GetVRDeviceEnable())
            {

                //更新沉浸式模式UI控制
                UpdateUI_VR(true);
            }
        }

        #endregion

        #region Control Action
        /// <summary>
        /// The OC list's own selection is not stored. SetFeatureValue(OC) records the static
        /// ModeFeatures.SWOCOnOff flag instead.
        /// </summary>
        private void OCModelist_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            //避免模式切換過程偵測到位移而引起更新機制

            if (ModeFeatures.IsModeOn)
            {
                // Skipped while the mode is off, so selection changes made by code during a
                // profile load are not written back.
                SetFeatureValue(ModeFeatures.FeatureType.OC, modeFeatures.CurrentGProfile);

                SaveCurrentSetting();
            }
        }
        private void AudioEffectlist_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ModeFeatures.IsModeOn)
            {
                // A null item comes from a cleared list. Returning here keeps SetFeatureValue from
                // dereferencing it.
                if (AudioEffectlist.SelectedItem == null) return;
                // The effect is applied first and then recorded in the profile.
                modeFeatures.ApplyAudioEffect(AudioEffectlist.SelectedItem.ToString());

                //更新套組觀看模式
                SetFeatureValue(ModeFeatures.FeatureType.AudioEffect, modeFeatures.CurrentGProfile);

                //每次更新完模式，將參數重新寫入XML
                SaveCurrentSetting();
            }
        }

        private void ThemeList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ModeFeatures.IsModeOn)
            {

                // The preview is cleared first, so a failed preview load leaves it empty rather
                // than showing the old theme.
                ThemePreview.Source = null;
                ThemeInfo info = ThemeList.SelectedItem as ThemeInfo;
                // Returns before SetFeatureValue(Theme), which reads ThemeName from the selected
                // item.
                if (info == null) return;

                try
                {
                    // Any exception from building the preview is swallowed and only leaves the
                    // preview empty.
                    ThemePreview.Source = WinAPICodePackHelper.GetFilePreviewImage(viewModel.GetThemePath(info.ThemeName));
                }
                catch { ThemePreview.Source = null; }

                //更新套組觀看模式
                SetFeatureValue(ModeFeatures.FeatureType.Theme, modeFeatures.CurrentGProfile);

                // In Gaming mode, SetFeatureValue above has already copied the theme to the
                // default profile and every game profile, so this one change covers them all.
                ApplyTheme(viewModel.GetThemePath(info.ThemeName));

                //每次更新完模式，將參數重新寫入XML
                SaveCurrentSetting();
            }
        }

        private void VisualEffectlist_Selected(object sender, SelectionChangedEventArgs e)
        {
           if(ModeFeatures.IsModeOn)
            {
                // Returns early on a null selection, because SetFeatureValue(VisualEffect) calls
                // ToString on it.
                if (VisualEffectlist.SelectedItem == null) return;
            //更新套組觀看模式
                SetFeatureValue(ModeFeatures.FeatureType.VisualEffect, modeFeatures.CurrentGProfile);

            // The profile is updated before the effect is switched, the reverse of the audio
            // handler.
            modeFeatures.SwitchVisualEffect(VisualEffectlist.SelectedItem.ToString());

            //每次更新完模式，將參數重新寫入XML
            SaveCurrentSetting();
            }
        }

        private void sliderMicFn_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Reacts only while the mode is on and a volume device is available. Otherwise the
            // slider moves but nothing is stored or applied.
            if (ModeFeatures.IsModeOn && modeFeatures.CheckVolumeAvailable())
            {
                // Any counted slider change shows the unmuted button. During a profile load,
                // UpdateUI_ModeControl sets the buttons again afterwards from the loaded mute
                // state.
                BtnMuteOn.Visibility = Visibility.Visible;
                BtnMuteOff.Visibility = Visibility.Hidden;
                //更改音量數值
                SetModeVolumeValue();

                // Example: loading a profile with Volume 30 and VolumeMute true sets the slider to
                // 30 while isModeSwitch is true, so mute is not cleared here. UpdateUI_ModeControl
                // then sets isVolumeMute to true.
                if (isModeSwitch == false)
                {
                    //當音量有變動時，取消靜音模式
                    isVolumeMute = false;
                    SetModeVolumeMute();
                }

                //每次更新完模式，將參數重新寫入XML
                SaveCurrentSetting();
            }


        }

        /// <summary>
        /// The buttons swap even if no volume device is available; the mute state changes and is
        /// saved only when one is.
        /// </summary>
        private void BtnMuteOn_Click(object sender, RoutedEventArgs e)
        {
            if (ModeFeatures.IsModeOn)
            {

                BtnMuteOff.Visibility = Visibility.Visible;
                BtnMuteOn.Visibility = Visibility.Hidden;

                if (modeFeatures.CheckVolumeAvailable())
                {
                    isVolumeMute = true;
                    SetModeVolumeMute();

                    //每次更新完模式，將參數重新寫入XML
                    SaveCurrentSetting();
                }
            }
        }

        /// <summary>
        /// Mirror of BtnMuteOn_Click: swaps the buttons and unmutes only when a volume device is
        /// available.
        /// </summary>
        private void BtnMuteOff_Click(object sender, RoutedEventArgs e)
        {
            if (ModeFeatures.IsModeOn)
            {

                BtnMuteOff.Visibility = Visibility.Hidden;
                BtnMuteOn.Visibility = Visibility.Visible;

                if (modeFeatures.CheckVolumeAvailable())
                {
                    isVolumeMute = false;
                    SetModeVolumeMute();

                    //每次更新完模式，將參數重新寫入XML
                    SaveCurrentSetting();
                }
            }
        }

        /// <summary>
        /// Despite its name, this turns the mode off. Saving happens before UpdateUI, which then
        /// parks the current profile in TempProfile and switches to Working, unless a VR device is
        /// enabled.
        /// </summary>
        private void BtnDualModeEnable_Click(object sender, RoutedEventArgs e)
        {
            OffByUser = false;
            ModeFeatures.IsModeOn = false;
            SaveCurrentSetting();
            UpdateUI();

            // 0.3 matches the ControlDisableOpacity that UpdateUI sets for the off state.
            ThemePreview.Opacity = 0.3;
        }

        private void BtnDualModeDisable_Click(object sender, RoutedEventArgs e)
        {
            // With a VR device, the off branch of UpdateUI never moved the profile into
            // TempProfile, so nothing is restored from it.
            if (!LEDBarSetting.GetVRDeviceEnable())
            {
                OffByUser = true;
            }
            // Turns the mode on. UpdateUI then restores TempProfile when OffByUser is set and
            // starts the process watcher.
            ModeFeatures.IsModeOn = true;
            ThemePreview.Opacity = 1;
            UpdateUI();
        }

        private void ApplyBtn_Click(object sender, RoutedEventArgs e)
        {
            // Re-runs the full UI and profile refresh without changing any state.
            UpdateUI();
        }


        #endregion

        private void GamingRadioButton_Click_1(object sender, RoutedEventArgs e)
        {
            modeFeatures.SelectedMode = "Gaming";
            // An empty game list falls back to DefaultGProfile and hides the combo. Otherwise the
            // combo entry at LastSelectedIndex becomes current.
            if (viewModel.GamingProfileList.Count == 0)
            {
                modeFeatures.CurrentGProfile = modeFeatures.DefaultGProfile;
                GamingProfileList.Visibility = Visibility.Hidden;
            }
            else
            {
                GamingProfileList.Visibility = Visibility.Visible;
                GamingProfileList.IsEnabled = true;
                // LastSelectedIndex is kept at 0 or above by UpdateUI and
                // GamingProfileList_DropDownClosed before it is used here.
                modeFeatures.CurrentGProfile = viewModel.GamingProfileList[modeFeatures.LastSelectedIndex];
            }
             // The add-game button stays visible even with an empty list, so the first game can be
             // added.
             AddProfileBtn.Visibility = Visibility.Visible;

            SwitchMode(modeFeatures.CurrentGProfile);
        }

        private void WorkingRadioButton_Click_1(object sender, RoutedEventArgs e)
        {
            // Working mode hides the game list and add button and makes WorkingProfile current.
            modeFeatures.SelectedMode = "Working";
            GamingProfileList.Visibility = Visibility.Hidden;
            AddProfileBtn.Visibility = Visibility.Hidden;
            modeFeatures.CurrentGProfile = modeFeatures.WorkingProfile;
            SwitchMode(modeFeatures.CurrentGProfile);
        }

        //檢查LED效果操作
        //提醒使用者，LED功能是沉浸模式下才可使用的
        private void LEDBarModelist_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection made while the mode is off is not stored.
            if (ModeFeatures.IsModeOn)
            {
                if (LEDBarModelist.SelectedItem == null) return;
                // The LED mode is applied and stored only for the VR profile with the device
                // enabled. Any other selection change is ignored.
                if (LEDBarSetting.GetVRDeviceEnable() && modeFeatures.CurrentGProfile.SettingInfo.ModeName.Equals(modeFeatures.VRProfile.SettingInfo.ModeName))
                {

                    modeFeatures.ApplyLEDMode(LEDBarModelist.SelectedItem.ToString());

                    //更新LED燈效果
                    SetFeatureValue(ModeFeatures.FeatureType.LEDBar, modeFeatures.CurrentGProfile);

                    //每次更新完模式，將參數重新寫入XML
                    SaveCurrentSetting();
                }

            }
        }

        /// <summary>
        /// Clicking the visible On button turns software OC off. It works only while the mode is
        /// on, the VR device is enabled, and the VR profile is current.
        /// </summary>
        private void OCSWBtnOn_Click(object sender, RoutedEventArgs e)
        {
            if (ModeFeatures.IsModeOn && LEDBarSetting.GetVRDeviceEnable() && modeFeatures.CurrentGProfile.SettingInfo.ModeName.Equals(modeFeatures.VRProfile.SettingInfo.ModeName))

            {
                OCSWBtnOff.Visibility = Visibility.Visible;
                OCSWBtnOn.Visibility = Visibility.Hidden;
                // The static flag must change before SetFeatureValue(OC), which stores its string
                // form ("False") in the profile.
                ModeFeatures.SWOCOnOff = false;
                modeFeatures.SetSWOCState(false);

                SetFeatureValue(ModeFeatures.FeatureType.OC, modeFeatures.CurrentGProfile);

                SaveCurrentSetting();
            }
        }

        /// <summary>
        /// Turns software OC on under the same conditions as OCSWBtnOn_Click and stores "True" in
        /// the profile.
        /// </summary>
        private void OCSWBtnOff_Click(object sender, RoutedEventArgs e)
        {
            if (ModeFeatures.IsModeOn && LEDBarSetting.GetVRDeviceEnable() && modeFeatures.CurrentGProfile.SettingInfo.ModeName.Equals(modeFeatures.VRProfile.SettingInfo.ModeName))
            {
                OCSWBtnOff.Visibility = Visibility.Hidden;
                OCSWBtnOn.Visibility = Visibility.Visible;
                ModeFeatures.SWOCOnOff = true;
                modeFeatures.SetSWOCState(true);
                SetFeatureValue(ModeFeatures.FeatureType.OC, modeFeatures.CurrentGProfile);

                SaveCurrentSetting();
            }
        }

        /// <summary>
        /// Central refresh. In the on state it enables the panels, restores the game or TempProfile
        /// selection, applies the current profile, sets the radio buttons and starts the watcher.
        /// In the off state it checks Working, stops the watcher, moves to WorkingProfile unless a
        /// VR device is enabled, and disables the panels.
        /// </summary>
        private void UpdateUI()
        {

            // Applies the size overrides from SettingProvider before anything is shown.
            UpdateUI_LayoutSetting();
            //緩慢切換至Daul Monitor控制面版
            if (ModeFeatures.IsModeOn)
            {
                BtnDualModeDisable.Visibility = Visibility.Hidden;
                BtnDualModeEnable.Visibility = Visibility.Visible;
                
                // An empty custom name means no Custom profile exists. Once named, the add button
                // gives way to the Custom radio button and the Gaming button switches to its
                // alternate style.
                if (!modeFeatures.CustomProfile.SettingInfo.ModeName.Equals(string.Empty))
                {
                    AddCustomProfileBtn.Visibility = Visibility.Hidden;
                    CustomRadioButton.Visibility = Visibility.Visible;
                    GamingRadioButton.Style = this.FindResource("GamingModeRbtn2") as Style;
                }

                SettingModePanel.IsEnabled = true;
                GamingProfileList.IsEnabled = true;
                viewModel.ControlEnabled = true;


                //判斷目前開啟的Gaming profile list正確性
                if (Support.GameDictionary.ContainsValue(modeFeatures.LastSelectedGame))
                {

                    // The last game is still known, so the combo is set to its row.
                    UpdateUI_GamingProfileList();
                }
                else
                {
                    // The last game is no longer in GameDictionary, so the combo and
                    // LastSelectedIndex both reset to the first row.
                    modeFeatures.LastSelectedIndex = GamingProfileList.SelectedIndex = 0;
                }

                if(OffByUser)
                {
                    // Restores the profile that was parked when the mode was turned off.
                    modeFeatures.CurrentGProfile = modeFeatures.TempProfile;
                }
                
                // SwitchMode runs before the radio buttons are set, so the profile is applied even
                // if the visibility steps below change nothing.
                SwitchMode(modeFeatures.CurrentGProfile);
                
                // Reference comparison, so the list is hidden only when the Working profile object
                // itself is current.
                if (modeFeatures.CurrentGProfile == modeFeatures.WorkingProfile)
                {
                    GamingProfileList.Visibility = Visibility.Hidden;
                    AddProfileBtn.Visibility = Visibility.Hidden;
                }
                else
                {
                    GamingProfileList.Visibility = Visibility.Visible;
                }
                // SelectedMode holds "Gaming", "Custom" or anything else. Every other value,
                // including "VR", checks the Working radio button.
                if (modeFeatures.SelectedMode.Equals("Gaming"))
                {
                    GamingRadioButton.IsChecked = true;
                    if (viewModel.GamingProfileList.Count == 0)
                    {
                        GamingProfileList.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        GamingProfileList.Visibility = Visibility.Visible;
                    }
                    AddProfileBtn.Visibility = Visibility.Visible;
                }
                else if (modeFeatures.SelectedMode.Equals("Custom"))
                {
                    CustomRadioButton.IsChecked = true;
                    GamingProfileList.Visibility = Visibility.Hidden;
                    AddProfileBtn.Visibility = Visibility.Hidden;
                }
                else
                {
                   WorkingRadioButton.IsChecked = true;
                    GamingProfileList.Visibility = Visibility.Hidden;
                    AddProfileBtn.Visibility = Visibility.Hidden;
                }
                // Full opacity for the controls bound to this view model value.
                viewModel.ControlDisableOpacity = 1;

                // From here on, starting a known game can switch profiles.
                processWatcher.Start();
            }

            //緩慢切換至Working，並隱藏Daul Monitor 控制面版
            else
            {
                // The off state always shows Working and hides the game list, whatever profile
                // stays current.
                WorkingRadioButton.IsChecked = true;
                GamingProfileList.Visibility = Visibility.Hidden;
                AddProfileBtn.Visibility = Visibility.Hidden;
                BtnDualModeDisable.Visibility = Visibility.Visible;
                BtnDualModeEnable.Visibility = Visibility.Hidden;

                // Stops automatic game switching while the mode is off.
                processWatcher.Stop();

                // Without a VR device, the current profile is parked in TempProfile for
                // BtnDualModeDisable_Click to restore later. With one, the VR profile stays
                // current.
                if (!LEDBarSetting.GetVRDeviceEnable())
                {
                    modeFeatures.TempProfile = modeFeatures.CurrentGProfile;
                    modeFeatures.CurrentGProfile = modeFeatures.WorkingProfile;
                    SwitchMode(modeFeatures.CurrentGProfile);
                }
                SettingModePanel.IsEnabled = false;
                GamingProfileList.IsEnabled = false;
                viewModel.ControlEnabled = false;

                // Controls bound to this value are dimmed to match the ThemePreview opacity set by
                // BtnDualModeEnable_Click.
                viewModel.ControlDisableOpacity = 0.3;
            }
        }

        #region UpdateUI_Func
        /// <summary>
        /// 更新介面的操作，但會影響圖表的效能
        /// </summary>
        private void UpdateUI_ModeControl(GamingProfileInfo info)
        {
            // Dispatcher.Invoke lets callers on any thread use this, and it blocks until the
            // controls are set. isModeSwitch covers the whole body, so slider changes made here do
            // not clear mute.
            this.Dispatcher.Invoke(() =>
            {
                //更新模式功能UI
                isModeSwitch = true;
                // The combo texts are cleared so that a name which is not in the list leaves
                // nothing stale shown.
                VisualEffectlist.Text = "";
                AudioEffectlist.Text = "";

                // With no game rows, the combo is hidden elsewhere, so the add button drops its
                // left margin.
                if (viewModel.GamingProfileList.Count == 0)
                {
                    AddProfileBtn.Margin = new Thickness(0);
                }
                else
                {
                    AddProfileBtn.Margin = new Thickness(5, 0, 0, 0);
                }

                //如果model模式名稱沒有在Visual Effect list內時，不進行移動
                if (viewModel.VisualEffectNameList.Contains(info.SettingInfo.Scene))
                {
                    // A name found in the list is selected, an empty name selects the first row,
                    // and any other name leaves the selection as it was. The audio and LED lists
                    // below follow the same rule.
                    VisualEffectlist.SelectedItem = info.SettingInfo.Scene;
                }
                else if (info.SettingInfo.Scene.Equals(string.Empty))
                {
                    VisualEffectlist.SelectedIndex = 0;
                }


                if (viewModel.AudioEffectLIst.Contains(info.SettingInfo.AudioEffect))
                {
                    AudioEffectlist.SelectedItem = info.SettingInfo.AudioEffect;
                }
                else if (info.SettingInfo.AudioEffect.Equals(string.Empty))
                {
                    AudioEffectlist.SelectedIndex = 0;
                }

                //讀取LED Mode的模式
                if (viewModel.LEDModeList.Contains(info.SettingInfo.LEDMode))
                {
                    LEDBarModelist.SelectedItem = info.SettingInfo.LEDMode;
                }
                else if (info.SettingInfo.LEDMode.Equals(string.Empty))
                {
                    LEDBarModelist.SelectedIndex = 0;
                }
                //讀取SW OC mode

                if (!info.SettingInfo.OCMode.Equals(string.Empty))
                {
                    // bool.Parse accepts only "True" or "False", in any letter case. Any other
                    // text throws FormatException, which is swallowed, and the OC buttons stay as
                    // they were.
                    try
                    {
                        if (bool.Parse(info.SettingInfo.OCMode))
                        {
                            OCSWBtnOff.Visibility = Visibility.Hidden;
                            OCSWBtnOn.Visibility = Visibility.Visible;
                        }
                        else if (!bool.Parse(info.SettingInfo.OCMode))
                        {
                            OCSWBtnOff.Visibility = Visibility.Visible;
                            OCSWBtnOn.Visibility = Visibility.Hidden;
                        }
                    }
                    catch
                    {
                    }
                }


                // Raises sliderMicFn_ValueChanged. While the mode is on, it records this value
                // into CurrentGProfile and saves, but cannot clear mute because isModeSwitch is
                // still true.
                sliderSpeakerFn.Value = info.SettingInfo.Volume;
                // Loaded after the slider, so the slider handler's button change is corrected by
                // the mute block below.
                isVolumeMute = info.SettingInfo.VolumeMute;
                // Cleared before the theme and mute steps, which set no slider.
                isModeSwitch = false;

                //但在第一次開啟ICF時，detele掉.xml file，要檢查目前主題，可能會引起crash
                if (info.SettingInfo.Theme.Equals(string.Empty))
                {
                    // A profile with no theme takes the theme currently reported by ModeFeatures
                    // and stores that name in the profile.
                    ThemeList.Text = modeFeatures.GetThemeName();
                    info.SettingInfo.Theme = ThemeList.Text;
                }
                else
                {
                    ThemeList.Text = info.SettingInfo.Theme;
                }

                // Reloads the preview for the theme the profile now names.
                CheckThemePreviewImage(info.SettingInfo);


                //Update Volume Mute UI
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

                // In Gaming mode or with the VR device enabled, the feature panels match the
                // enhance-resource panel's width and the enhance toggle is shown. Without Nahimic
                // support, all of them, the enhance panel included, are fixed at 198.
                if (modeFeatures.SelectedMode.Equals("Gaming") || LEDBarSetting.GetVRDeviceEnable())
                {
                    NahimicPanel.Width = EnhanceRePanel.Width;
                    ScenaMaxPanel.Width = EnhanceRePanel.Width;
                    WallpaperPanel.Width = EnhanceRePanel.Width;
                    VolumnPanel.Width = EnhanceRePanel.Width;
                    OCSWPanel.Width = EnhanceRePanel.Width;
                    LEDBarPanel.Width = EnhanceRePanel.Width;

                    EnhanceRePanel.Visibility = Visibility.Visible;
                    if(NahimicAPIs.isSupport == false)
                    {
                        NahimicPanel.Width = 198;
                        ScenaMaxPanel.Width = 198;
                        WallpaperPanel.Width = 198;
                        VolumnPanel.Width = 198;
                        EnhanceRePanel.Width = 198;
                        OCSWPanel.Width = 198;
                        LEDBarPanel.Width = 198;
                    }

                    //Update Enhance Resource button UI
                    if (!info.IsEnhanceResourceOn)
                    {
                        // The visible button shows the state the profile holds: Off when
                        // IsEnhanceResourceOn is false.
                        EnhanceReBtnOff.Visibility = Visibility.Visible;
                        EnhanceReBtnOn.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        EnhanceReBtnOff.Visibility = Visibility.Hidden;
                        EnhanceReBtnOn.Visibility = Visibility.Visible;
                    }

                    
                }
                else
                {
                    // Outside Gaming and VR, the panels take the 198 width and the
                    // enhance-resource toggle is hidden.
                    NahimicPanel.Width = 198;
                    ScenaMaxPanel.Width = 198;
                    WallpaperPanel.Width = 198;
                    VolumnPanel.Width = 198;
                    OCSWPanel.Width = 198;
                    LEDBarPanel.Width = 198;
                    EnhanceRePanel.Visibility = Visibility.Hidden;

                }

            });
        }
       

        private void UpdateUI_LayoutSetting()
        {
            string btnHeight = SettingProvider.FindString(SettingProvider.Setting.EZSWAPModeButtonHeight);
            if (!btnHeight.Equals(string.Empty))
            {
                double height = Convert.ToDouble(btnHeight);
                WorkingRadioButton.Height = height;
                GamingRadioButton.Height = height;
                CustomRadioButton.Height = height;
                btnHeight = string.Empty;
            }
            string btnWidth = SettingProvider.FindString(SettingProvider.Setting.EZSWAPModeButtonWidth);
            if (!btnWidth.Equals(string.Empty))
            {
                double width = Convert.ToDouble(btnWidth);
                // The width is written to Tag, not to Width.
                WorkingRadioButton.Tag = width;
                GamingRadioButton.Tag = width;
            }
            string muteTopMarge = SettingProvider.FindString(SettingProvider.Setting.EZSWAPVolumnMuteTopMarge);
            if (!muteTopMarge.Equals(string.Empty))
            {
                double margeTop = Convert.ToDouble(muteTopMarge);
                // Only the top margin comes from settings; the left margin stays at 117.
                MuteText.Margin = new Thickness(117, margeTop, 0, 0);
            }
            string customProFontSize = SettingProvider.FindString(SettingProvider.Setting.EZProfileCustomSettingFontSize);
            if (!customProFontSize.Equals(string.Empty))
            {
                double fontSize = Convert.ToDouble(customProFontSize);
                DeleteCustomProfileBtn.FontSize = fontSize;
                RenameCusomProfileBtn.FontSize = fontSize;

                
            }

            string addGameFontSize = SettingProvider.FindString(SettingProvider.Setting.AddGamingProfilePanelTitleFontSize);
            if (!addGameFontSize.Equals(string.Empty))
            {
                double fontSize = Convert.ToDouble(addGameFontSize);
                AddGamingProfilePanelTitle.FontSize = fontSize;
            }

            string hintFontSize = SettingProvider.FindString(SettingProvider.Setting.EZProfileCustomHintFontSize);
            if (!hintFontSize.Equals(string.Empty))
            {
                double fontSize = Convert.ToDouble(hintFontSize);
                CustomHintText.FontSize = fontSize;
            }


            string addGameHintFontSize = SettingProvider.FindString(SettingProvider.Setting.EZProfileAddGameHintFontSize);
            if (!addGameHintFontSize.Equals(string.Empty))
            {
                double fontSize = Convert.ToDouble(addGameHintFontSize);
                AddGamingProfileHintText.FontSize = fontSize;
            }

            
        }

        /// <summary>
        /// Like the theme handler it clears the preview first, but without a try/catch, so an
        /// exception from the preview helper reaches the caller.
        /// </summary>
        private void CheckThemePreviewImage(UserSettingInfo info)
        {
            ThemePreview.Source = null;
            if (viewModel.GetThemePath(info.Theme) != null)
            {
                ThemePreview.Source = WinAPICodePackHelper.GetFilePreviewImage(viewModel.GetThemePath(info.Theme));
            }
        }


        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF raises Loaded whenever the control enters a visual tree. The guard in init keeps
            // setup to the first time.
            init();
        }

        private void waitProcess()
        {

            // WMI query for every new Win32_Process. "WITHIN 3" makes WMI poll every 3 seconds, so
            // a start is reported up to 3 seconds late.
            string queryString =

            "SELECT TargetInstance FROM __InstanceCreationEvent " +

            "WITHIN  3 " +

            "WHERE TargetInstance ISA 'Win32_Process' ";

            // Local machine's default CIMV2 namespace, where Win32_Process lives.
            string scope = @"\\.\root\CIMV2";

            processWatcher = new ManagementEventWatcher(scope, queryString);
            // Subscribes only. UpdateUI calls Start and Stop according to the mode state.
            processWatcher.EventArrived += new EventArrivedEventHandler(ProcessWatcher_EventArrived);

        }

        /// <summary>
        /// Runs on a WMI thread, not the UI thread. GameDictionary keys are process names as
        /// returned by Process.ProcessName, without ".exe". The first profile whose ModeName equals
        /// the mapped value decides the outcome, and a profile with IsOpenMode false stops the
        /// search.
        /// </summary>
        private void ProcessWatcher_EventArrived(Object sender, EventArrivedEventArgs e)
        {
            // TargetInstance carries the created Win32_Process object.
            var instance = (ManagementBaseObject)e.NewEvent.Properties["TargetInstance"].Value;

            string processID = instance["ProcessId"].ToString();

            // Events arrive up to 3 seconds after creation, so the process may have exited already:
            // GetProcessById then throws ArgumentException, ProcessName InvalidOperationException,
            // and the event is skipped.
            string processName;
            try
            {
                processName = System.Diagnostics.Process.GetProcessById(Convert.ToInt32(processID)).ProcessName;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is InvalidOperationException)
            {
                return;
            }

            // An unknown executable is ignored.
            if (Support.GameDictionary.ContainsKey(processName))
            {
                foreach (GamingProfileInfo gameSetting in viewModel.GamingProfileList)
                {
                    if (gameSetting.SettingInfo.ModeName.Equals(Support.GameDictionary[processName]))
                    {
                        // Auto-switching is opt-in per game; the first name match ends the loop
                        // either way.
                        if (!gameSetting.IsOpenMode)
                            break;
                        // Invoke is synchronous, so the watcher thread waits until the UI and
                        // profile are updated.
                        Dispatcher.Invoke(() =>
                           {
                               modeFeatures.CurrentGProfile = gameSetting;
                               // Cleared so that UpdateUI does not replace the detected game's
                               // profile with TempProfile.
                               OffByUser = false;
                               //模式切換至Gaming
                               modeFeatures.SelectedMode = "Gaming";
                               // LastSelectedGame is set before UpdateUI so that its
                               // GameDictionary check passes and the combo selects this game's
                               // row.
                               modeFeatures.LastSelectedGame = modeFeatures.CurrentGProfile.SettingInfo.ModeName;
                               UpdateUI();
                               if (gameSetting.IsEnhanceResourceOn)
                               {

                                   // Shows the enhance-resource window on a background thread for
                                   // this game's mode name.
                                   StartEnhanceResourceThread(gameSetting.SettingInfo.ModeName);
                               }

                           });
                        break;
                    }

                }
            }

        }

        /// <summary>
        /// Copies one control's current value into the given profile's settings. The VisualEffect,
        /// AudioEffect, Theme and LEDBar cases dereference the list's SelectedItem, so callers
        /// return on null first.
        /// </summary>
        private void SetFeatureValue(ModeFeatures.FeatureType fType, GamingProfileInfo Info)
        {
            switch (fType)
            {
                case ModeFeatures.FeatureType.OC:
                    // Stores the static flag as "True" or "False", the form ApplyUserSetting and
                    // UpdateUI_ModeControl later parse.
                    Info.SettingInfo.OCMode = ModeFeatures.SWOCOnOff.ToString();
                    break;
                case ModeFeatures.FeatureType.VisualEffect:
                    Info.SettingInfo.Scene = VisualEffectlist.SelectedItem.ToString();
                    break;
                case ModeFeatures.FeatureType.AudioEffect:
                    Info.SettingInfo.AudioEffect = AudioEffectlist.SelectedItem.ToString();
                    break;
                case ModeFeatures.FeatureType.Volume:
                    // Truncates the slider value; 55.9 becomes 55.
                    Info.SettingInfo.Volume = (int)sliderSpeakerFn.Value;
                    break;
                case ModeFeatures.FeatureType.Mute:
                    Info.SettingInfo.VolumeMute = isVolumeMute;
                    break;
                case ModeFeatures.FeatureType.Theme:
                    var info = ThemeList.SelectedItem as ThemeInfo;
                    Info.SettingInfo.Theme = info.ThemeName;
                    // In Gaming mode a theme choice applies to the default profile and every game
                    // profile, not only to the one given.
                    if (modeFeatures.SelectedMode.Equals("Gaming"))
                    {
                        modeFeatures.DefaultGProfile.SettingInfo.Theme = info.ThemeName;
                        foreach (GamingProfileInfo gameInfo in viewModel.GamingProfileList)
                        {
                            gameInfo.SettingInfo.Theme = info.ThemeName;
                        }
                    }
                    break;
                case ModeFeatures.FeatureType.LEDBar:

                    Info.SettingInfo.LEDMode = LEDBarModelist.SelectedItem.ToString();
                    break;
                default:
                    break;
            }
        }



        private void GamingModeDefList_DropDownClosed(object sender, EventArgs e)
        {
        }

        private void GamingProfileList_DropDownClosed(object sender, EventArgs e)
        {

                try
                {
                    // Unchecking Working marks that a game row is being chosen.
                    WorkingRadioButton.IsChecked = false;
                    //加入例外處理，如果index出現-1時，表示沒有選擇任何遊戲。判斷時假如還是開啟狀態下，收起選單，改變目前的模式成default mode的模式。當切換模式時，順便儲存完成。
                    modeFeatures.CurrentGProfile = viewModel.GamingProfileList[
                        modeFeatures.LastSelectedIndex = GamingProfileList.SelectedIndex];
                }
                catch
                {
                    // Reached when SelectedIndex is -1. The index expression has already stored -1
                    // in LastSelectedIndex before the indexer threw. Example: if LastSelectedGame
                    // sits at row 2, row 2 is reselected. If it is not found, -1 becomes 0 below.
                    for (int i = 0; i < viewModel.GamingProfileList.Count(); i++)
                    {

                        if (viewModel.GamingProfileList[i].SettingInfo.ModeName.Equals(modeFeatures.LastSelectedGame))
                        {
                            modeFeatures.CurrentGProfile = viewModel.GamingProfileList[i];
                            GamingProfileList.SelectedIndex = modeFeatures.LastSelectedIndex = i;
                            break;
                        }
                    }
                    // Catches the -1 left by the failed lookup when no row matched by name.
                    if (modeFeatures.LastSelectedIndex == -1)
                    {
                        modeFeatures.LastSelectedIndex = 0;
                    }

                    // With an empty list, CurrentGProfile stays as it was and only
                    // LastSelectedIndex is reset.
                    if (viewModel.GamingProfileList.Count > 0)
                    {
                        modeFeatures.CurrentGProfile = viewModel.GamingProfileList[modeFeatures.LastSelectedIndex];
                        GamingProfileList.SelectedIndex = modeFeatures.LastSelectedIndex;
                    }
                }

                //用來判斷模式是否為切換
                modeFeatures.LastSelectedGame = modeFeatures.CurrentGProfile.SettingInfo.ModeName;

                // Every game profile picked here takes the default profile's theme.
                modeFeatures.CurrentGProfile.SettingInfo.Theme = modeFeatures.DefaultGProfile.SettingInfo.Theme;
                // IsOpenMode, which the process watcher needs for auto-switching, is granted only
                // when the close followed a click on an item.
                if (IsComboboxItemClick)
                {
                    modeFeatures.CurrentGProfile.IsOpenMode = true;
                    IsComboboxItemClick = false;
                }
                // Applies the chosen profile, which also saves the list.
                SwitchMode(modeFeatures.CurrentGProfile);

        }

        private void ItemCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clearing the flag means the next drop-down close does not grant IsOpenMode.
            IsComboboxItemClick = false;
        }

        private void UpdateUI_GamingProfileList()
        {
            // Selects the combo row whose ModeName matches LastSelectedGame. With no match, both
            // the selection and LastSelectedIndex stay as they were.
            for (int i = 0; i < viewModel.GamingProfileList.Count(); i++)
            {
                if (viewModel.GamingProfileList[i].SettingInfo.ModeName.Equals(modeFeatures.LastSelectedGame))
                {
                    GamingProfileList.SelectedIndex = modeFeatures.LastSelectedIndex = i;
                    break;
                }
            }
        }

        private void DefaultGameModeRbtn_Click(object sender, RoutedEventArgs e)
        {
            // Only changes the combo text.
            GamingProfileList.Text = "For all game";

        }

        private void DefaultGameModeRbtn_Checked(object sender, RoutedEventArgs e)
        {

            // IsChecked is bool?; comparing with true already excludes null.
            if (GamingRadioButton.IsChecked == true && GamingRadioButton.IsChecked != null)
            {
                // Chooses the all-games default profile and records its name as the last game.
                modeFeatures.CurrentGProfile = modeFeatures.DefaultGProfile;
                modeFeatures.LastSelectedGame = modeFeatures.CurrentGProfile.SettingInfo.ModeName;
                GamingProfileList.Text = "For all game";

                SwitchMode(modeFeatures.CurrentGProfile);

            }
        }

        private void ByGameModeRbtn_Checked(object sender, RoutedEventArgs e)
        {
            if (GamingRadioButton.IsChecked == true && GamingRadioButton.IsChecked != null)
            {
                GamingProfileList.Text = "For specific game";
                // Shows the last chosen game's row without switching profiles.
                GamingProfileList.SelectedIndex =
                    modeFeatures.LastSelectedIndex;
            }

        }

        #region Enhance Resources

        /// <summary>
        /// Clicking the visible On button turns enhance resources off for the current profile only,
        /// and saves.
        /// </summary>
        private void EnhanceReBtnOn_Click(object sender, RoutedEventArgs e)
        {
            EnhanceReBtnOff.Visibility = Visibility.Visible;
            EnhanceReBtnOn.Visibility = Visibility.Hidden;
            modeFeatures.CurrentGProfile.IsEnhanceResourceOn = false;
            SaveCurrentSetting();
        }

        /// <summary>
        /// Turns enhance resources on for the current profile. The window itself opens when a
        /// matching game is detected or VR starts.
        /// </summary>
        private void EnhanceReBtnOff_Click(object sender, RoutedEventArgs e)
        {
            EnhanceReBtnOff.Visibility = Visibility.Hidden;
            EnhanceReBtnOn.Visibility = Visibility.Visible;
            modeFeatures.CurrentGProfile.IsEnhanceResourceOn = true;
            SaveCurrentSetting();
        }

        private void ShowEnhanceResourceWindow()
        {
            // Runs on the thread started by StartEnhanceResourceThread and reads the shared pName
            // field at that time.
            erWindow.ShowWindow(pName);
        }

        private void StartEnhanceResourceThread(string name)
        {
            pName = name;
            // A background thread does not keep the process alive when the application exits.
            Thread newThread = new Thread(ShowEnhanceResourceWindow);
            newThread.IsBackground = true;
            newThread.Start();
        }

        private void HideEnhanceResourceWindow()
        {
            // Runs on the calling thread, unlike the show path.
            erWindow.HideWindow();
        }

        private void HideEnhanceResourceThread()
        {
            HideEnhanceResourceWindow();
        }

        #endregion

       

        // 當效能模式頁面詢問要關閉"此模式下"的效能提昇時，做post事件給App做切換，將模式NisableRobust功能設定為false。
        // 但是在NisableRobust沒有啟動的情況下NisableRobust功能會失效，所以存取只會存取到NisableRobust為True的string值，因為每一次切換模式都會重新存取
        // 所以要確認一下，目前存取的模式是在效能模式設定裡面，還是GamingDefault模式下。當模式為Custom時，需另外設定進去
        private void erWindow_NeverUseFuntionEvent(object sender, EventArgs e)
        {
            //sender string：關閉後要執行的動作
            string action = sender as string;

            // The sender carries the mode name. For the current profile the flag is cleared and
            // SwitchMode refreshes and saves. For the default or another game profile only the
            // flag is cleared, and it is saved by the next SaveCurrentSetting.
            if (modeFeatures.CurrentGProfile.SettingInfo.ModeName.Equals(action))
            {
                modeFeatures.CurrentGProfile.IsEnhanceResourceOn = false;
                SwitchMode(modeFeatures.CurrentGProfile);
            }
            else if (modeFeatures.DefaultGProfile.SettingInfo.ModeName.Equals(action))
            {
                modeFeatures.DefaultGProfile.IsEnhanceResourceOn = false;
            }
            else
            {
                foreach (GamingProfileInfo gameInfo in viewModel.GamingProfileList)
                {

                    if (gameInfo.SettingInfo.ModeName.Equals(action))
                    {
                        // Only the first game profile with that name is changed.
                        gameInfo.IsEnhanceResourceOn = false;
                        break;
                    }

                }

            }



        }

        private void AddProfileBtn_Click(object sender, RoutedEventArgs e)
        {


            try
            {
                // Any exception while filling and opening the popup is swallowed, and the popup
                // may then not open.
                AddGamingProfilePanelTitle.Text = LanguageProvider.FindString(LanguageProvider.ResourceType.GamingListAddGames);
                AddGamingProfileHintText.Text = LanguageProvider.FindString(LanguageProvider.ResourceType.GamingListAddHint);

                AddGamingProfileApplyBtn.Content = LanguageProvider.FindString(LanguageProvider.ResourceType.GamingListAddbtn);


                AddGamingProfileInputText.Text = string.Empty;
                AddGamingProfilePanel.PlacementTarget = AddProfileBtn;
                // The popup opens anchored to the add button, with localized texts and an empty
                // input.
                AddGamingProfilePanel.IsOpen = true;
            }
            catch (Exception ex)
            {

            }
        }

        private void DeleteCustomBtn_Click(object sender, RoutedEventArgs e)
        {
            if (mouseEnterProfile != null)
            {
                // Finds the executable key whose mapped name equals the hovered profile's
                // ModeName. Only the first such entry is deleted and removed from the list.
                foreach (KeyValuePair<string, string> kvp in Support.GameDictionary)
                {
                    //改用下方方式判斷刪除Profile
                    if (mouseEnterProfile.SettingInfo.ModeName.Equals(kvp.Value))
                    {
                        try
                        {
                            modeFeatures.DeleteCustomProfile(mouseEnterProfile.SettingInfo.ModeName, string.Empty, kvp.Key);
                            viewModel.GamingProfileList.Remove(mouseEnterProfile);

                            break;
                        }
                        catch (Exception ex)
                        {

                            // A failed delete returns at once, so the empty-list fallback and
                            // separator cleanup below do not run.
                            return;
                        }
                    }
                }


                // Counts the combo's items rather than the view model list. When nothing is left,
                // the default profile becomes current.
                if (GamingProfileList.Items.Count == 0)
                {
                    GamingProfileList.Visibility = Visibility.Hidden;
                    modeFeatures.CurrentGProfile = modeFeatures.DefaultGProfile;
                    SwitchMode(modeFeatures.CurrentGProfile);
                }
                // Removes separator entries from the list after the profile is gone.
                modeFeatures.DeleteSeparator(viewModel.GamingProfileList);
            }
        }
        private void GamingProfileListItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (mouseEnterProfile != null && mouseEnterProfile.IsSeparator)
            {
                // A click on a separator row puts back the selection held before the pointer
                // entered it.
                GamingProfileList.SelectedIndex = selectedIndex;
            }
            IsComboboxItemClick = true;
        }

        private void GamingProfileListItem_PreviewMouseEnter(object sender, MouseEventArgs e)
        {
            // Runs on each mouse enter, so the saved index is the selection just before the click.
            selectedIndex = GamingProfileList.SelectedIndex;
            ComboBoxItem item = sender as ComboBoxItem;
            // The content is cast with as, so an item that is not a GamingProfileInfo leaves
            // mouseEnterProfile null and the delete and rename handlers do nothing.
            mouseEnterProfile = item.Content as GamingProfileInfo;
        }

        private void AddCustomProfileBtn_Click(object sender, RoutedEventArgs e)
        {

            // The same popup serves adding and renaming. Here it is filled with the add texts and
            // an empty input.
            CustomSettingPanel.PlacementTarget = AddCustomProfileBtn;
            CustomPanelTitle.Text = LanguageProvider.FindString(LanguageProvider.ResourceType.EZProfileCustomModeTitle);
            CustomHintText.Text = LanguageProvider.FindString(LanguageProvider.ResourceType.EZProfileCustomModeAddHint);
            CustomSettingInputText.Text = string.Empty;

            CustomSettingApplyBtn.Content = LanguageProvider.FindString(LanguageProvider.ResourceType.GamingListAddbtn);

            CustomSettingPanel.IsOpen = true;
        }

        private void CustomSettingCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Closing clears the input, so the next opening starts empty.
            CustomSettingInputText.Text = string.Empty;
            CustomSettingPanel.IsOpen = false;
        }

        /// <summary>
        /// Used by both add and rename. A non-empty name first deletes the custom mode stored under
        /// the old name, then sets the new name on the view model's and ModeFeatures' custom
        /// profiles. An empty name shows a warning and keeps the popup open. The input is cleared
        /// in both cases.
        /// </summary>
        private void CustomSettingApplyBtn_Click(object sender, RoutedEventArgs e)
        {
            //UI FUNCTION
            if (!CustomSettingInputText.Text.Equals(string.Empty))
            {
                ////用於判斷，在創作時輸入相同名稱時，會誤刪歸類為
                modeFeatures.DeleteCustomMode(viewModel.CustomProfile.SettingInfo.ModeName);


                // Both custom profile objects get the name, the view model's one and ModeFeatures'
                // one.
                viewModel.CustomProfile.SettingInfo.ModeName = CustomSettingInputText.Text;
                modeFeatures.CustomProfile.SettingInfo.ModeName = CustomSettingInputText.Text;

                CustomRadioButton.Visibility = Visibility.Visible;
                AddCustomProfileBtn.Visibility = Visibility.Hidden;
                SaveCurrentSetting();

                GamingRadioButton.Style = this.FindResource("GamingModeRbtn2") as Style;
                CustomSettingPanel.IsOpen = false;
            }
            else if (CustomSettingInputText.Text.Equals(string.Empty))
            {
                // The warning keeps the popup open so another name can be entered.
                MessageBox.Show(LanguageProvider.FindString(LanguageProvider.ResourceType.EZProfileCustomModeNameEmptyWarning));
                CustomSettingPanel.IsOpen = true;
            }

            // Runs in both cases, so a rejected name is not shown again.
            CustomSettingInputText.Text = string.Empty;
        }

        private void CustomSettingInputText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The hint shows only while the input is empty.
            if (CustomSettingInputText.Text.Length > 0)
            {
                CustomHintText.Visibility = Visibility.Hidden;

            }
            else
            {
                CustomHintText.Visibility = Visibility.Visible;
            }
        }

        private void DeleteCustomProfileBtn_Click(object sender, RoutedEventArgs e)
        {
            // Removes the Custom profile and brings back the add button. The Gaming button goes
            // back to its first style.
            CustomRadioButton.Visibility = Visibility.Hidden;
            AddCustomProfileBtn.Visibility = Visibility.Visible;
            CustomSettingChangePanel.IsOpen = false;

            // Empty arguments are passed for the profile name, path and executable.
            modeFeatures.DeleteCustomProfile(string.Empty, string.Empty, string.Empty);
            modeFeatures.DeleteCustomMode(modeFeatures.CustomProfile.SettingInfo.ModeName);

            GamingRadioButton.Style = this.FindResource("GamingModeRbtn") as Style;

            if (modeFeatures.SelectedMode.Equals("Custom"))
            {
                // An empty replacement profile, which UpdateUI reads as no Custom profile
                // existing. If Custom was active, Working becomes current and SwitchMode saves.
                modeFeatures.CustomProfile = modeFeatures.CreateCustomProfile(string.Empty);

                WorkingRadioButton.IsChecked = true;
                modeFeatures.SelectedMode = "Working";
                modeFeatures.CurrentGProfile = modeFeatures.WorkingProfile;
                SwitchMode(modeFeatures.CurrentGProfile);

            }
            else
            {
                // Custom was not active, so only the profile is replaced and the list saved.
                modeFeatures.CustomProfile = modeFeatures.CreateCustomProfile(string.Empty);

                SaveCurrentSetting();
            }
        }

        private void CustomRadioButton_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A right-click opens the rename and delete popup over the Custom radio button.
            CustomSettingChangePanel.PlacementTarget = CustomRadioButton;
            CustomSettingChangePanel.IsOpen = true;

        }

        private void CustomRadioButton_Click(object sender, RoutedEventArgs e)
        {
            // Custom mode hides the game list and makes CustomProfile current.
            modeFeatures.SelectedMode = "Custom";
            GamingProfileList.Visibility = Visibility.Hidden;
            AddProfileBtn.Visibility = Visibility.Hidden;
            modeFeatures.CurrentGProfile = modeFeatures.CustomProfile;
            SwitchMode(modeFeatures.CurrentGProfile);

        }

        private void RenameCusomProfileBtn_Click(object sender, RoutedEventArgs e)
        {
            // Reuses the add popup, filled with the current name. Its apply handler deletes the
            // old custom mode and then stores the new name.
            CustomSettingPanel.PlacementTarget = CustomRadioButton;
            CustomSettingChangePanel.IsOpen = false;

            CustomSettingPanel.IsOpen = true;
            CustomSettingInputText.Text = modeFeatures.CustomProfile.SettingInfo.ModeName;

            CustomPanelTitle.Text = LanguageProvider.FindString(LanguageProvider.ResourceType.EZProfileCustomModeRenameTitle);
            CustomHintText.Text = LanguageProvider.FindString(LanguageProvider.ResourceType.EZProfileCustomModeRenameHint);
            CustomSettingApplyBtn.Content = LanguageProvider.FindString(LanguageProvider.ResourceType.LEDBarApply);
        }

        private void AddGamingProfileInputText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The hint shows only while the input is empty.
            if (AddGamingProfileInputText.Text.Length > 0)
            {
                AddGamingProfileHintText.Visibility = Visibility.Hidden;

            }
            else
            {
                AddGamingProfileHintText.Visibility = Visibility.Visible;
            }
        }

        private void AddGamingProfileCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            AddGamingProfileInputText.Text = string.Empty;
            AddGamingProfilePanel.IsOpen = false;
            // Cancelling also leaves rename mode, so the next apply adds instead.
            modeFeatures.IsRenameProfile = false;
        }

        /// <summary>
        /// Used by both add and rename, switched by IsRenameProfile. The name must be non-empty and
        /// not already a value in GameDictionary; the popup is closed around each warning and
        /// reopened. Add opens a file dialog and fileDialog_FileOk finishes it. Rename re-saves the
        /// profile under the new name with its existing executable. Any exception is swallowed.
        /// </summary>
        private void AddGamingProfileApplyBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Kept so the combo selection can be put back after a rename.
                int rememberedIndex = GamingProfileList.SelectedIndex;



                // A new dialog, with its handler, is made on each click, starting in Program Files
                // and showing only .exe files.
                fileDialog = new OpenFileDialog();
                fileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                fileDialog.Filter = "Execute File|*.exe";


                fileDialog.FileOk += fileDialog_FileOk;

                // An empty name shows a warning and the popup reopens.
                if (AddGamingProfileInputText.Text.Equals(string.Empty))
                {
                    AddGamingProfilePanel.IsOpen = false;
                    MessageBox.Show(LanguageProvider.FindString(LanguageProvider.ResourceType.GamingListNameEmptyWarning));
                    AddGamingProfilePanel.IsOpen = true;
                    return;
                }

                // Names are checked against the mapped mode names, not executable names.
                if (Support.GameDictionary.ContainsValue(AddGamingProfileInputText.Text))
                {
                    AddGamingProfilePanel.IsOpen = false;
                    MessageBox.Show(LanguageProvider.FindString(LanguageProvider.ResourceType.GamingListGameNameExistWarning));
                    AddGamingProfilePanel.IsOpen = true;
                    return;
                }
                AddGamingProfilePanel.IsOpen = false;

                // Adding waits for the dialog; fileDialog_FileOk does the saving.
                if (!modeFeatures.IsRenameProfile)
                {
                    fileDialog.ShowDialog();
                }
                else
                {
                    foreach (KeyValuePair<string, string> kvp in Support.CustomGameDictionary)
                    {
                        if (Support.RenameProfile.SettingInfo.ModeName.Equals(kvp.Value))
                        {
                            string exeName = kvp.Key;
                            // CustomGamePathDictionary is keyed by executable name, like
                            // CustomGameDictionary.
                            string exePath = Support.CustomGamePathDictionary[exeName];
                            modeFeatures.DeleteCustomProfile(Support.RenameProfile.SettingInfo.ModeName, string.Empty, kvp.Key);
                            int index = viewModel.GamingProfileList.IndexOf(Support.RenameProfile);
                            viewModel.GamingProfileList[index] = Support.RenameProfile;
                            // The rename happens after DeleteCustomProfile has removed the entry
                            // under the old name. It is then saved under the new name with the
                            // same executable and path.
                            Support.RenameProfile.SettingInfo.ModeName = AddGamingProfileInputText.Text;
                            modeFeatures.SaveCustomProfile(AddGamingProfileInputText.Text, exePath, exeName, viewModel.GamingProfileList);
                            break;
                        }
                    }

                    SaveCurrentSetting();
                    
                    modeFeatures.IsRenameProfile = false;
                    // Rename mode ends and the combo returns to the row selected before the apply.
                    GamingProfileList.SelectedIndex = rememberedIndex;
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void GameRenameBtn_Click(object sender, RoutedEventArgs e)
        {
            if (mouseEnterProfile != null)
            {
                // The hovered profile is stored in Support.RenameProfile for the apply handler to
                // use.
                Support.RenameProfile = mouseEnterProfile;


                AddGamingProfilePanel.PlacementTarget = AddProfileBtn;
                // StaysOpen false lets a click outside close the popup.
                AddGamingProfilePanel.StaysOpen = false;
                AddGamingProfilePanel.IsOpen = true;

                AddGamingProfilePanelTitle.Text = LanguageProvider.FindString(LanguageProvider.ResourceType.GamingListRenameHint);
                AddGamingProfileHintText.Text = LanguageProvider.FindString(LanguageProvider.ResourceType.GamingListAddHint);
                AddGamingProfileApplyBtn.Content = LanguageProvider.FindString(LanguageProvider.ResourceType.LEDBarApply);

                AddGamingProfileInputText.Text = Support.RenameProfile.SettingInfo.ModeName;
                // Makes the next apply rename instead of add; cancelling resets it.
                modeFeatures.IsRenameProfile = true;
                GamingProfileList.IsDropDownOpen = false;
            }
        }

        private void AddGamingProfilePanel_MouseLeave(object sender, MouseEventArgs e)
        {
            // The popup closes as soon as the pointer leaves it.
            AddGamingProfilePanel.IsOpen = false;
        }

        private void fileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The executable name is everything before the last dot. For example "my.game.exe"
            // splits into my, game and exe, giving "my.game". A file name with no dot gives an
            // empty name and nothing is added.
            string[] split = fileDialog.SafeFileName.Split('.');
            string exeName = string.Empty;
            //Don't add exe lest exe is also a part of exeName
            for (int i = 0; i < split.Count() - 1; i++)
            {
                exeName += split[i];
                if (i < (split.Count() - 2))
                {
                    exeName += ".";
                }
            }

            // A known executable shows a warning, Reset returns the dialog's properties to their
            // defaults, and the name popup reopens.
            if (Support.GameDictionary.ContainsKey(exeName))
            {
                MessageBox.Show(LanguageProvider.FindString(LanguageProvider.ResourceType.GamingListGameExistWarning));
                fileDialog.Reset();
                AddGamingProfilePanel.IsOpen = true;
                return;
            }
            if (!exeName.Equals(string.Empty))
            {


                // Stores the entered name with the chosen full path and derived executable name,
                // then adds a new profile row to the list.
                modeFeatures.SaveCustomProfile(AddGamingProfileInputText.Text, fileDialog.FileName, exeName, viewModel.GamingProfileList);

                viewModel.GamingProfileList.Add(modeFeatures.CreateCustomProfile(AddGamingProfileInputText.Text));
                // The first game added becomes current at once and is marked IsOpenMode, so the
                // watcher switches to it when it starts.
                if (viewModel.GamingProfileList.Count == 1)
                {
                    GamingProfileList.SelectedIndex = 0;
                    modeFeatures.CurrentGProfile = viewModel.GamingProfileList[0];
                    modeFeatures.CurrentGProfile.IsOpenMode = true;
                    SwitchMode(modeFeatures.CurrentGProfile);
                }




                // Shown because the list now has at least one row.
                GamingProfileList.Visibility = Visibility.Visible;
            }

        }

        private void CustomRadioButton_MouseEnter(object sender, MouseEventArgs e)
        {
            // While the pointer is over the Custom button, its popup stays open on outside clicks.
            CustomSettingChangePanel.StaysOpen = true;
        }

        private void CustomRadioButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Off the button, an outside click closes the popup.
            CustomSettingChangePanel.StaysOpen = false;
        }

        /// <summary>
        /// Entering VR stores SelectedMode and the current profile, hides the non-VR panels, shows
        /// the OC and LED panels, and fixes the effect lists to set items. Leaving restores the
        /// stored mode and profile and hides the enhance window. Both paths then apply the current
        /// profile, and the settings panel stays disabled while the mode is off.
        /// </summary>
        public void UpdateUI_VR(bool isDetected)
        {
            //啟動沉浸式
            if (isDetected)
            {
                // The static field keeps the pre-VR mode so that leaving VR can restore it.
                ModeFeatures.VRTempSelectMode = modeFeatures.SelectedMode;
                modeFeatures.SelectedMode = "VR";

                WallpaperPanel.Visibility = Visibility.Hidden;
                VolumnPanel.Visibility = Visibility.Hidden;
                SwitchModePanel.Visibility = Visibility.Hidden;
                GamingProfileListPanel.Visibility = Visibility.Hidden;

                //把OC控制動作轉到軟體控制
                OCSWPanel.Visibility = Visibility.Visible;
                LEDBarPanel.Visibility = Visibility.Visible;

                //AudioEffect 與 Scene Visible 改回Hidden 注意此功能僅提供變色龍模式，所以LED Bar功能不可使用這些panel的UI visibility
                VisualEffectlist.Visibility = Visibility.Hidden;
                AudioEffectlist.Visibility = Visibility.Hidden;
                VRScenaMaxMode.Visibility = Visibility.Visible;
                VRNahimicMode.Visibility = Visibility.Visible;


                //啟動時，儲存目前模式為臨時目前模式，顯示LED Bar的UI。讓UI固定在Visual Mode下，如此一來不然兩經過的程式會指定不同的UIn目前模式狀態。
                modeFeatures.VRTempProfile = modeFeatures.CurrentGProfile;
                // From here on, ApplyUserSetting and the LED and OC handlers see the VR profile as
                // current.
                modeFeatures.CurrentGProfile = modeFeatures.VRProfile;
                if (modeFeatures.VRProfile.IsEnhanceResourceOn && ModeFeatures.IsModeOn)
                {
                    StartEnhanceResourceThread(modeFeatures.CurrentGProfile.SettingInfo.ModeName);
                }
                // Selecting by code raises the selection handlers. While the mode is on, they
                // write these fixed items into the VR profile before the lists are disabled.
                VisualEffectlist.SelectedItem = ModeFeatures.ScenaMaxStandardMode;
                VisualEffectlist.IsEnabled = false;
                AudioEffectlist.SelectedItem = ModeFeatures.NahimicOff;
                AudioEffectlist.IsEnabled = false;
                
            }
            //關閉沉浸式
            else if (!isDetected)
            {


                // Restores the mode stored on entry.
                modeFeatures.SelectedMode = ModeFeatures.VRTempSelectMode;

                WallpaperPanel.Visibility = Visibility.Visible;
                VolumnPanel.Visibility = Visibility.Visible;
                SwitchModePanel.Visibility = Visibility.Visible;
                GamingProfileListPanel.Visibility = Visibility.Visible;

                OCSWPanel.Visibility = Visibility.Hidden;
                LEDBarPanel.Visibility = Visibility.Hidden;

                VisualEffectlist.Visibility = Visibility.Visible;
                AudioEffectlist.Visibility = Visibility.Visible;
                VRScenaMaxMode.Visibility = Visibility.Hidden;
                VRNahimicMode.Visibility = Visibility.Hidden;

                // VRTempProfile also comes from LoadModeInfo, so this is the profile current
                // before VR, or at load if VR was never entered.
                modeFeatures.CurrentGProfile = modeFeatures.VRTempProfile;
                
                // Hides the enhance-resource window shown on entry.
                HideEnhanceResourceThread();
                VisualEffectlist.IsEnabled = true;
                AudioEffectlist.IsEnabled = true;
            }
            SettingModePanel.IsEnabled = true;
            // Enables the settings panel and applies the current profile; with the mode off,
            // SwitchMode only fills the controls and saves.
            SwitchMode(modeFeatures.CurrentGProfile);

            //假如不是在切換模式的模式下，就是在割除掉沉浸式的模式下，那就直接讓切換模式鎖住，僅有效能以上的模式狀態可以切換
            if (!ModeFeatures.IsModeOn)
            {
                // With the mode off, the settings panel, just enabled above, is disabled again
                // after the profile is shown.
                SettingModePanel.IsEnabled = false;
            }
        }
    }
}
