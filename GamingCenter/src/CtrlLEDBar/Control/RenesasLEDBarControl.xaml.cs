/*
 * Hosts the LED bar page: an enable check box, four category radio buttons (audio, static, dynamic
 * and profile) and a content panel that shows the child control for the chosen category. State is
 * read from and written to LEDBarSetting, and changes are sent through MsgSender. SyncLEDStatus
 * rebuilds the page from stored settings at start-up, on Select and on reconnect. Clicks on the
 * category buttons restore each category's last mode and swap the panel. CurrentMode follows the
 * children through their CheckcurrentMode events, and whenever the code sets the radio buttons
 * itself it first detaches their handlers.
 */
using GamingCenter.Interface;
using LEDBarLibrary;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace GamingCenter.CtrlLEDBar.Control
{
    /// <summary>
    /// RenesasLEDBarControl.xaml 的互動邏輯
    /// </summary>
    public partial class RenesasLEDBarControl : UserControl, IControl, ILEDBar
    {
        /// <summary>
        /// Holds the chip-specific static settings view, built by InitStaticmodeControl and placed
        /// in the panel whenever STATIC is shown.
        /// </summary>
        public FrameworkElement StaticControl
        {
            get
            {
                return _staticcontorl;
            }

            set
            {
                _staticcontorl = value;
            }
        }

        /// <summary>
        /// Raised with the mode boxed as sender, in the same way the child controls raise theirs.
        /// </summary>
        public event EventHandler CheckcurrentMode;


        /// <summary>
        /// Holds the mode the page takes as active. The profile and static handlers compare against
        /// it to skip repeated writes, and the child events update it.
        /// </summary>
        public LEDBarMsg.Mode CurrentMode
        {
            get
            {
                return _currentMode;
            }

            set
            {
                _currentMode = value;
            }
        }
        private FrameworkElement _staticcontorl;
        /// <summary>
        /// The child views are created once in InitControls and reused, and only one at a time sits
        /// in ContentPanel.
        /// </summary>
        private DynamicSettingControl DynamicControl;
        private AudioSettingControl AudioControl;
        private UserDefineSettingControl UserdefineControl;
        private LEDBarMsg.Mode _currentMode;

        public RenesasLEDBarControl()
        {
            InitializeComponent();
            InitControls();
                // Runs after InitControls because UpdateUI may place a child control in the panel,
                // and it also attaches the category handlers for the first time.
                SyncLEDStatus();
        }

        public void SessionChanged(bool isConnected)
        {
            if (isConnected)
                Dispatcher.Invoke(() =>
                {
                    SyncLEDStatus();
                });
        }

        public void Select()
        {
            SyncLEDStatus();
        }

        public void Unselect()
        {

        }

        public void Close()
        {

        }

        public void SwitchLEDMode(LEDBarMsg.Mode mode)
        {
            // Enables the bar in settings first, but the enable check box itself is not updated by
            // this path.
            LEDBarSetting.SetLedBarEnable(true);
            SwitchMode(mode);
        }

        private void InitControls()
        {
            InitStaticmodeControl();
            DynamicControl = new DynamicSettingControl();
            AudioControl = new AudioSettingControl();
            UserdefineControl = new UserDefineSettingControl();
            // Only the dynamic and audio children report their mode back, and the user-defined
            // child gets no subscription here.
            DynamicControl.CheckcurrentMode += DynamicControl_CheckcurrentMode;
            AudioControl.CheckcurrentMode += AudioControl_CheckcurrentMode;
        }

        private void SyncLEDStatus()
        {
            // Handlers are detached while buttons are set from stored state, so restoring the page
            // does not run the per-category click logic.
            RemoveLedModeCheckedEvent();
            // Both branches read the stored mode and redraw the same way, and differ only in the
            // enable state shown on the check box and MainPanel.
            if (!LEDBarSetting.GetLedBarEnable())
            {
                UpdateUI_LEDControl(false);
                CurrentMode = (LEDBarMsg.Mode)LEDBarSetting.GetMode();
                UpdateUI(CurrentMode);
            }
            else
            {
                UpdateUI_LEDControl(true);
                CurrentMode = (LEDBarMsg.Mode)LEDBarSetting.GetMode();
                UpdateUI(CurrentMode);
            }
            AddLedModeCheckedEvent();
        }
        
        protected virtual void OnCheckcurrentmode(LEDBarMsg.Mode currentmode)
        {
            if (CheckcurrentMode != null)
                CheckcurrentMode(currentmode, EventArgs.Empty);
        }

        private void AudioControl_CheckcurrentMode(object sender, EventArgs e)
        {
            // sender carries the mode the child selected, so the page's CurrentMode follows
            // changes made inside the child.
            CurrentMode = (LEDBarMsg.Mode)sender;

        }

        private void DynamicControl_CheckcurrentMode(object sender, EventArgs e)
        {
            CurrentMode = (LEDBarMsg.Mode)sender;
        }

        private void cbEnableLED_Click_1(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, and only true enables, so an indeterminate state
            // counts as off.
            var enable = cbEnableLED.IsChecked == true;
            LEDBarSetting.SetLedBarEnable(enable);
            // The page is resynced to the new flag first. When the bar is enabled the stored mode
            // is sent again, and when it is disabled a fixed code is sent in place of a mode.
            SyncLEDStatus();
            if (enable)
            {
                MsgSender.Send(LEDBarMsg.GAMIGNCENTER_CMD_LED_RCV_FROM_GC, (int)LEDBarMsg.Convert((LEDBarMsg.Mode)LEDBarSetting.GetMode()));
            }
            else
            {
                MsgSender.Send(LEDBarMsg.GAMIGNCENTER_CMD_LED_RCV_FROM_GC, 12);
            }
        }

        private void RbtnProfile_Checked(object sender, RoutedEventArgs e)
        {
            // The guard skips storing and sending when profile is already active, but the panel is
            // still swapped and the event still raised.
            if (CurrentMode != LEDBarMsg.Mode.PROFILE)
            {
                CurrentMode = LEDBarMsg.Mode.PROFILE;
                LEDBarSetting.SetMode((int)LEDBarMsg.Mode.PROFILE);
                MsgSender.Send(LEDBarMsg.GAMIGNCENTER_CMD_LED_RCV_FROM_GC, (int)LEDBarMsg.Convert(LEDBarMsg.Mode.PROFILE));
            }
            ContentPanel.Children.Clear();
            ContentPanel.Children.Add(UserdefineControl);
            OnCheckcurrentmode(CurrentMode);
        }

        private void RbtnDynamic_Checked(object sender, RoutedEventArgs e)
        {
            // Restores the last animated mode that DynamicSettingControl stored. Its SelectMode
            // stores and sends that mode again and raises the child's event, which also sets
            // CurrentMode here.
            CurrentMode = (LEDBarMsg.Mode)LEDBarSetting.GetDynamicSettingState();
            DynamicControl.SelectMode(CurrentMode);
            ContentPanel.Children.Clear();
            ContentPanel.Children.Add(DynamicControl);
            OnCheckcurrentmode(CurrentMode);
        }

        private void RbtnStatic_Checked(object sender, RoutedEventArgs e)
        {
            if (CurrentMode != LEDBarMsg.Mode.STATIC)
            {
                CurrentMode = LEDBarMsg.Mode.STATIC;
                LEDBarSetting.SetMode((int)LEDBarMsg.Mode.STATIC);
                // Unlike the other categories, the STATIC value is sent as is rather than through
                // LEDBarMsg.Convert.
                MsgSender.Send(LEDBarMsg.GAMIGNCENTER_CMD_LED_RCV_FROM_GC, (int)LEDBarMsg.Mode.STATIC);
            }
            // Passing STATIC to the dynamic child stores nothing there and unchecks all its
            // buttons, so no animated mode looks selected while static is active.
            DynamicControl.SelectMode(LEDBarMsg.Mode.STATIC);
            AudioControl.SelectMode(LEDBarMsg.Mode.STATIC);
            ContentPanel.Children.Clear();
            ContentPanel.Children.Add(StaticControl);
            OnCheckcurrentmode(CurrentMode);

        }

        private void RbtnAudio_Checked(object sender, RoutedEventArgs e)
        {
            // Restores the last audio mode from settings and lets the audio child apply it before
            // the panel shows that child.
            CurrentMode = (LEDBarMsg.Mode)LEDBarSetting.GetAudioSettingState();
            AudioControl.SelectMode(CurrentMode);
            ContentPanel.Children.Clear();
            ContentPanel.Children.Add(AudioControl);
            OnCheckcurrentmode(CurrentMode);
        }


        private void UpdateUI_LEDControl(bool isEnable)
        {
            cbEnableLED.IsChecked = isEnable;
            // Disabling MainPanel disables every element inside it while the bar is off.
            MainPanel.IsEnabled = isEnable;
        }

        private void Init()
        {
            
           
        }

        /// <summary>
        /// Must mirror RemoveLedModeCheckedEvent one for one. Every caller detaches first, so
        /// unequal pairs would leave a handler doubled or missing.
        /// </summary>
        private void AddLedModeCheckedEvent()
        {
            RbtnAudio.Checked += RbtnAudio_Checked;
            RbtnStatic.Checked += RbtnStatic_Checked;
            RbtnDynamic.Checked += RbtnDynamic_Checked;
            RbtnProfile.Checked += RbtnProfile_Checked;
        }

        private void RemoveLedModeCheckedEvent()
        {
            RbtnAudio.Checked -= RbtnAudio_Checked;
            RbtnStatic.Checked -= RbtnStatic_Checked;
            RbtnDynamic.Checked -= RbtnDynamic_Checked;
            RbtnProfile.Checked -= RbtnProfile_Checked;
        }

        private void SwitchMode(LEDBarMsg.Mode mode)
        {

            // The mode is stored and sent before the redraw. UpdateUI then picks the category, and
            // Update_ContentPanel shows the matching child, which may store and send again for its
            // own state.
            LEDBarSetting.SetMode((int)mode);
            MsgSender.Send(LEDBarMsg.GAMIGNCENTER_CMD_LED_RCV_FROM_GC, (int)LEDBarMsg.Convert(mode));
            RemoveLedModeCheckedEvent();
            UpdateUI(mode);
            AddLedModeCheckedEvent();
        }

        /// <summary>
        /// Maps each mode to its category button. A mode in none of these lists checks no button,
        /// and Update_ContentPanel then leaves the panel empty.
        /// </summary>
        private void UpdateUI(LEDBarMsg.Mode mode)
        {
            switch (mode)
            {
                case LEDBarMsg.Mode.AUDIO_SPECTRUM:
                case LEDBarMsg.Mode.MUSIC_STREAM:
                case LEDBarMsg.Mode.GAME_MODE:
                case LEDBarMsg.Mode.COD:
                case LEDBarMsg.Mode.FPS:
                    RbtnAudio.IsChecked = true;
                    break;
                case LEDBarMsg.Mode.BREATHING:
                case LEDBarMsg.Mode.RANDOM:
                case LEDBarMsg.Mode.RAINBOW:
                case LEDBarMsg.Mode.METEOR:
                case LEDBarMsg.Mode.LIGHTING:
                case LEDBarMsg.Mode.WAVE:
                case LEDBarMsg.Mode.STACK:
                case LEDBarMsg.Mode.FLASHING:
                case LEDBarMsg.Mode.DOUBLE_FLASHING:
                    RbtnDynamic.IsChecked = true;
                    break;
                case LEDBarMsg.Mode.PROFILE:
                    RbtnProfile.IsChecked = true;
                    break;
                case LEDBarMsg.Mode.STATIC:
                    RbtnStatic.IsChecked = true;
                    break;
            }
            Update_ContentPanel(mode);
        }

        private void Update_ContentPanel(LEDBarMsg.Mode mode)
        {
            // Cleared first because a WPF element can have only one parent, so a reused child must
            // be removed before it is added again, and only one child is ever shown.
            ContentPanel.Children.Clear();
            switch (mode)
            {
                case LEDBarMsg.Mode.AUDIO_SPECTRUM:
                case LEDBarMsg.Mode.MUSIC_STREAM:
                case LEDBarMsg.Mode.GAME_MODE:
                case LEDBarMsg.Mode.COD:
                case LEDBarMsg.Mode.FPS:
                    AudioControl.SelectMode(mode);
                    ContentPanel.Children.Add(AudioControl);
                    break;
                case LEDBarMsg.Mode.STATIC:
                    // Showing static also stores and sends STATIC, so restoring a static page
                    // re-applies it through settings and MsgSender.
                    LEDBarSetting.SetMode((int)LEDBarMsg.Mode.STATIC);
                    MsgSender.Send(LEDBarMsg.GAMIGNCENTER_CMD_LED_RCV_FROM_GC, (int)LEDBarMsg.Mode.STATIC);
                    ContentPanel.Children.Add(StaticControl);
                    break;
                case LEDBarMsg.Mode.BREATHING:
                case LEDBarMsg.Mode.RANDOM:
                case LEDBarMsg.Mode.RAINBOW:
                case LEDBarMsg.Mode.METEOR:
                case LEDBarMsg.Mode.LIGHTING:
                case LEDBarMsg.Mode.WAVE:
                case LEDBarMsg.Mode.STACK:
                case LEDBarMsg.Mode.FLASHING:
                case LEDBarMsg.Mode.DOUBLE_FLASHING:
                    DynamicControl.SelectMode(mode);
                    ContentPanel.Children.Add(DynamicControl);
                    break;
                case LEDBarMsg.Mode.PROFILE:
                    // Showing the profile view likewise stores PROFILE and sends a fixed code.
                    LEDBarSetting.SetMode((int)LEDBarMsg.Mode.PROFILE);
                    MsgSender.Send(LEDBarMsg.GAMIGNCENTER_CMD_LED_RCV_FROM_GC, 25);
                    ContentPanel.Children.Add(UserdefineControl);
                    break;
            }
                
        }

        private FrameworkElement InitStaticmodeControl()
        {
            // Chooses the static view by the chip type string from LEDUtil, and an unrecognised
            // type falls back to StaticSettingControl. The result is kept in _staticcontorl, which
            // StaticControl exposes.
            var chiptype = LEDUtil.GetChipType();
            switch (chiptype)
            {
                case "Renesas_R5F104":
                    _staticcontorl = new StaticSettingControl();
                    break;
                case "Renesas_B909":
                    _staticcontorl = new StaticSettingControl_B909();
                    break;
                default:
                    _staticcontorl = new StaticSettingControl();
                    break;
            }
            return _staticcontorl;
        }
    }
}
