/*
 * Shows and drives laptop function switches (webcam, wireless, fingerprint, charger,
 * earphone/speaker) and the microphone and speaker volume and mute controls, with every hardware
 * read and write going through one FnSettingManager field. Device notifications enter through
 * Update: before the manager reports itself initialized, only types that IsDevStatusRequired
 * accepts are handled, and they trigger Init; after that, each notification goes to UpdateSetting.
 * Volume and microphone changes reported by the manager come back through callbacks that re-read
 * the state on the UI thread. Clicks and slider moves call the private On* handlers, which write
 * to the manager and then redraw. Whenever the code sets a slider, it first detaches that slider's
 * ValueChanged handler, so the new value is not written back to the device.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GamingCenter.Interface;
using WMIHookFnLib;
using System.Windows.Threading;
using GamingCenter.MultiLanguage;

namespace GamingCenter.Control
{
    /// <summary>
    /// FnSettingControl.xaml 的交互逻辑
    /// </summary>
    public partial class FnSettingControl : UserControl, IControl, IFnSettingManager
    {
        /// <summary>
        /// The single manager instance that every member uses. It is created with the field, so it
        /// already exists when the constructor's UI initialization reads microphone and volume
        /// state from it.
        /// </summary>
        private FnSettingManager FnSettingMnger = new FnSettingManager();
        
        public FnSettingControl()
        {
            // This must come before UpdateUI_Init, because that method sets properties on the
            // sliders, buttons and borders that the XAML creates.
            InitializeComponent();

            //初始化UI
            UpdateUI_Init();

            //初始化音量调节回调函数
            FnSettingMnger.SetVolumeChangedCallback(OnVolValueChanged);
            // Both the device-changed callback and the value-changed callback end up in
            // InitVolume, so the volume row is fully re-read rather than patched.
            FnSettingMnger.SetVolumeDeviceChangedCallback(OnVolDeviceChanged);

            //初始化麦克风调节回调函数
            FnSettingMnger.SetMicValueChangedCallback(OnMicValueChanged);
            // The status request is made last, after every callback is registered.
            FnSettingMnger.RequestDevStatusAsync();
        }

        #region IControl 实现

        //(Interface.IControl成员)
        public void Update(IntPtr type, int fnValue)
        {
            // Any exception from the IntPtr cast, the manager or the UI update is swallowed, so a
            // bad notification leaves the UI as it was instead of reaching the caller.
            try
            {
                //将对象转换成枚举类型
                WMIHookFnType fnType = (WMIHookFnType)(int)type;

                //初始化
                if (FnSettingMnger.IsInitialized)
                {
                    //更新UI 设备状态反馈
                    UpdateSetting(fnType, fnValue);
                }
                else
                {
                    //初始化
                    if (FnSettingManager.IsDevStatusRequired(fnType))
                        Init(fnType, fnValue);
                }
            }
            catch (Exception ex) { }
        }

        //接口成员 控件被选中
        public void Select()
        {
            //开始监听设备状态改变
            FnSettingMnger.Start();

            //UI
            UpdateUI_UpdateSetting();
        }

        //接口成员 控件取消选中
        public void Unselect()
        {
            //停止监听设备状态改变
            FnSettingMnger.Pause();
        }

        //接口成员 窗口关闭
        public void Close()
        {
            //释放资源
            FnSettingMnger.Close();
        }


        #endregion

        #region IFnSettingManager 实现

        //改变设备麦克风增益值
        public void ChangeMicValue(int vol)
        {
            // This reuses the slider path, so a value equal to the manager's current microphone
            // value does nothing.
            OnMicValueChanged(vol);
        }

        //改变设备麦克风静音状态
        public void ChangeMicMute(bool isMute)
        {
            // The first argument, !isMute, chooses which of BtnMicOn and BtnMicOff is shown after
            // a successful write. For example, isMute false shows BtnMicOn.
            OnMicSwitch(!isMute, isMute);
        }

        //当前设备静音状态
        public bool GetVolumeMute()
        {
            int mute = FnSettingMnger.GetVolumeMuteState();
            // Maps the manager's integer to a bool: 1 gives false, and any other value, including
            // a negative one, gives true.
            if (mute == 1)
                return false;
            else
                return true;
        }


        //当前设备音量
        public int GetVolumeValue()
        {
            return FnSettingMnger.GetVolume();
        }

        //改变设备音量
        public void ChangeVolumeValue(int vol)
        {
            OnVolValueChanged(vol);
        }

        //改变设备静音状态
        public void ChangeVolumeMute(bool isMute)
        {
            OnVolSwitch(!isMute, isMute);
        }

        //检查音频服务是否正常工作
        public bool CheckVolumeAvailable()
        {
            return FnSettingMnger.IsVolumeAvailable();
        }

        /// <summary>
        /// Forwards to Update, so the same rule applies: this is ignored before initialization
        /// unless the type requires a status request.
        /// </summary>
        public void UpdataDeviceSetting(IntPtr type, int value)
        {
            Update(type, value);
        }

        //开始设备监听
        public void StartManager()
        {
            // Select also re-enumerates devices and refreshes the microphone and volume rows, not
            // only starting the listener.
            Select();
        }

        //暂停监听
        public void PauseManager()
        {
            Unselect();
        }

        #endregion

        #region 业务实现

        //初始化Fn控制器
        private void Init(WMIHookFnType type, int value)
        {
            // After the manager initializes, the triggering value, the charger status and the
            // earphone status are pushed through UpdateSetting, so those rows are drawn once at
            // startup.
            FnSettingMnger.Init();

            //处理部分设备
            if (FnSettingManager.IsDevStatusRequired(type))
            {
                FnSettingMnger.DevStatusUpdated(type);
            }

            //更新设备Fn按键状态
            UpdateSetting(type, value);

            //内置模块状态
            UpdateSetting(WMIHookFnType.FUNC_CHARGER, SuperCharger.GetChargerStatus());

            //设备初始化的时候查询一次耳机状态
            UpdateSetting(WMIHookFnType.FUNC_EARPHONESWITCH, EarphoneSwitch.GetSwitchStatus());
        }


        //根据标志位更新功能
        private void UpdateSetting(WMIHookFnType type, int fnValue)
        {
            //仅有一套声音设置 与具体设备无关
            if (type == WMIHookFnType.FUNC_VOLUME)
            {
                //若底部设备未初始化完成 则先初始化底部设备栏
                InitVolume();
            }
            else
            {
                //发送的信息是设备
                if (FnSettingMnger != null)
                {
                    //部分设备需要特殊硬件支持 需要发送控制码检测权限
                    if (FnSettingManager.IsDevStatusRequired(type))
                    {
                        // After the manager is updated, fnValue decides the row: a negative value
                        // hides and disables it, 0 shows Off, and any positive value shows On. For
                        // example, -1 collapses the row and 2 shows BtnXxxOn enabled.
                        FnSettingMnger.DevStatusUpdated(type);
                    }

                    //检查Fn是否可用
                    FnSettingMnger.SetFnAvailable(type, fnValue);
                }

                //更新界面UI
                UpdateUI_FnStatus(type, fnValue >= 0, (fnValue != 0), (fnValue >= 0));
            }
        }

        //按键按下以后 发送控制信息给硬件
        private void OnFnSwitch(WMIHookFnType fnType, bool curStatus)
        {
            //更新UI 并且根据新输入的状态发送设置命令
            UpdateUI_FnStatus(fnType, false, curStatus);

            //发送控制标志位
            FnSettingManager.FnSwitchStatus(fnType, !curStatus);
        }

        //初始化麦克风状态
        private void InitMicrophone()
        {
            // The microphone row is enabled only when the manager reports the microphone available
            // and the mute query returns zero or more. Otherwise the slider is disabled and
            // BtnMicOn is shown, while the slider still shows the manager's value.
            if (FnSettingMnger.IsMicAvailable())
            {
                //重新查询设备状态
                FnSettingMnger.UpdateMicrophone();

                //获取当前状态
                int muteStatus = FnSettingMnger.GetMicMuteState();
                // A negative mute state counts as a failed query and falls through to the reset
                // below.
                if (muteStatus >= 0)
                {
                    // A mute state of 1 shows BtnMicOn, and 0 shows BtnMicOff.
                    UpdateUI_Microphone(true, (muteStatus == 1), FnSettingMnger.GetMicrophone());
                    // Returning here skips the disabled reset at the end of the method.
                    return;
                }
            }

            //将按键状态复位
            UpdateUI_Microphone(false, true, FnSettingMnger.GetMicrophone());
        }

        //麦克风状态改变
        private void OnMicSwitch(bool status, bool isMute)
        {
            //已知当前设备可用
            if (FnSettingMnger.IsMicAvailable())
            {
                // Only a positive result counts as success. A result of 0 or less leaves the
                // buttons and slider as they were.
                int muteStatus = FnSettingMnger.SetMicMuteState(isMute);

                //设置成功
                if (muteStatus > 0)
                {
                    // The button shown comes from the caller's status argument. The slider value
                    // is re-read from the manager.
                    UpdateUI_Microphone(true, status, FnSettingMnger.GetMicrophone());
                }
            }
        }

        //麦克风状态改变回调
        private void OnMicValueChanged()
        {
            // Invoke runs InitMicrophone on the control's dispatcher thread and blocks the caller
            // until it finishes, so this callback can be raised from any thread.
            this.Dispatcher.Invoke(() =>
            {
                InitMicrophone();
            });
        }

        //麦克风增益值
        private void OnMicValueChanged(int newMicValue)
        {
            // The write is skipped when the value equals the manager's current value or the
            // microphone is unavailable. For example, if the slider moves to 40 while the manager
            // already reports 40, nothing is written.
            if (newMicValue != FnSettingMnger.GetMicrophone() && FnSettingMnger.IsMicAvailable())
            {
                // Exceptions from the write or the redraw are swallowed, which leaves the row in
                // its previous state.
                try
                {
                    //已知默认设备可用 则设置音量
                    int status = FnSettingMnger.SetMicrophone(newMicValue);

                    // The button follows SetMicrophone's result (1 shows BtnMicOn), and the slider
                    // keeps the requested value rather than a re-read one.
                    UpdateUI_Microphone(true, (status == 1), newMicValue);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Steps down by one and floors at 0: 5 becomes 4, 0 stays 0, and any negative value
        /// becomes 0.
        /// </summary>
        private void OnMicDecreased(int curValue)
        {
            if (curValue <= 0)
                curValue = 0;
            else
                --curValue;

            OnMicValueChanged(curValue);
        }

        /// <summary>
        /// Steps up by one and caps at 100: 40 becomes 41, 99 becomes 100, and 100 or more becomes
        /// 100.
        /// </summary>
        private void OnMicIncreased(int curValue)
        {
            if (curValue + 1 > 100)
                curValue = 100;
            else
                ++curValue;

            OnMicValueChanged(curValue);
        }

        //初始化音量状态
        private void InitVolume()
        {
            //已知当前设备可用
            if (FnSettingMnger.IsVolumeAvailable())
            {
                //重新查询当前设备音量
                FnSettingMnger.UpdateVolume();

                //获取当前状态
                int muteStatus = FnSettingMnger.GetVolumeMuteState();
                // A negative mute state means the query failed, so the row falls through to the
                // disabled reset.
                if (muteStatus >= 0)
                {
                    // A mute state of 1 shows BtnVolOn, and 0 shows BtnVolOff. The slider takes
                    // the freshly re-read volume.
                    UpdateUI_Volume(true, (muteStatus == 1), FnSettingMnger.GetVolume());
                    // Returning here skips the disabled reset below.
                    return;
                }

            }

            //将按键状态复位
            UpdateUI_Volume(false, true, FnSettingMnger.GetVolume());
        }

        //音量状态改变
        private void OnVolSwitch(bool status, bool isMute)
        {
            //已知当前设备可用
            if (FnSettingMnger.IsVolumeAvailable())
            {
                // Exceptions from the mute write or the redraw are swallowed.
                try
                {
                    //清除音量改变回调，此处有防止递归调用静音，故清除回调
                    FnSettingMnger.ClearVolumeChangedCallback();
                    // Only a positive result is treated as success.
                    int muteStatus = FnSettingMnger.SetVolumeMuteState(isMute);

                    //恢复音量改变回调
                    FnSettingMnger.SetVolumeChangedCallback(OnVolValueChanged);

                    //设置成功
                    if (muteStatus > 0)
                    {
                        // The volume is re-read after the mute write, and the caller's status
                        // picks the visible button.
                        UpdateUI_Volume(true, status, FnSettingMnger.GetVolume());
                    }
                }
                catch
                {
                }
            }
        }

        //默认设备改变回调
        private void OnVolDeviceChanged()
        {
            // Invoke runs InitVolume on the dispatcher thread and blocks the notifying thread
            // until the row is redrawn.
            this.Dispatcher.Invoke(() =>
            {
                InitVolume();
            });
        }

        //音量状态改变回调
        private void OnVolValueChanged()
        {
            // The same handling as a device change: the whole volume row is re-read on the UI
            // thread.
            this.Dispatcher.Invoke(() =>
            {
                InitVolume();
            });
        }


        //声音调节
        private void OnVolValueChanged(int newValue)
        {
            // Writes only when the value differs from the manager's current volume and the audio
            // service is available, so a repeated value causes no write.
            if (newValue != FnSettingMnger.GetVolume() && FnSettingMnger.IsVolumeAvailable())
            {
                try
                {
                    //清除音量控制 否则会引起死锁
                    FnSettingMnger.ClearVolumeChangedCallback();
                    // The write happens while the change callback is detached. The callback is
                    // re-registered before the UI is updated.
                    int status = FnSettingMnger.SetVolume(newValue);

                    //恢复音量改变回调
                    FnSettingMnger.SetVolumeChangedCallback(OnVolValueChanged);

                    // The button follows SetVolume's result (1 shows BtnVolOn), and the slider
                    // keeps the requested value.
                    UpdateUI_Volume(true, (status == 1), newValue);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Steps down by one and floors at 0: 10 becomes 9, and 0 or less becomes 0.
        /// </summary>
        private void OnVolDecreased(int curValue)
        {
            if (curValue <= 0)
                curValue = 0;
            else
                --curValue;

            OnVolValueChanged(curValue);
        }

        /// <summary>
        /// Steps up by one and caps at 100: 99 becomes 100, and 100 or more stays 100.
        /// </summary>
        private void OnVolIncreased(int curValue)
        {
            if (curValue + 1 > 100)
                curValue = 100;
            else
                ++curValue;

            OnVolValueChanged(curValue);
        }


        #endregion

        #region 初始化UI和用户交互
        
        /// <summary>
        /// Microphone and volume state are read first, then the language strings, configuration
        /// overrides and layout width are applied.
        /// </summary>
        private void UpdateUI_Init()
        {
            //麦克风按键状态
            InitMicrophone();

            //音频按键状态
            InitVolume();

            //更新文化UI
            UpdateUI_Culture();

            //读取配置文件
            UpdateUI_CultureSetting();

            //布局
            UpdateUI_LayoutSetting();
        }

        /// <summary>
        /// Devices are re-enumerated before the reads, so InitMicrophone and InitVolume query the
        /// current device list.
        /// </summary>
        private void UpdateUI_UpdateSetting()
        {
            //重新遍历设备
            FnSettingMnger.InitDevices();

            //麦克风UI
            InitMicrophone();

            //音频按键状态
            InitVolume();
        }

        //UI文化初始化
        private void UpdateUI_Culture()
        {
            // A failed string lookup is swallowed, so construction continues.
            try
            {
                   LanguageProvider.FindString(LanguageProvider.ResourceType.DevSettingSpeaker);
                   LanguageProvider.FindString(LanguageProvider.ResourceType.DevSettingEarphone);
            }
            catch (Exception ex) { }
        }

        //UI界面中的语言文化配置读取
        private void UpdateUI_CultureSetting()
        {
            // With the default setting, none of the overrides below are read.
            if (SettingProvider.IsDefaultSetting)
                return;

            #region 麦克风

            //麦克风静音状态外边距距离
            try
            {
                string margin = SettingProvider.FindString(SettingProvider.Setting.SettingMicMuteTopMargin);
                if (!margin.Equals(string.Empty))
                {
                    Convert.ToDouble(margin);
                }
            }
            catch (Exception ex) { }

            #endregion

            #region 音量

            //静音状态外边距距离
            try
            {
                string margin = SettingProvider.FindString(SettingProvider.Setting.SettingVolMuteTopMargin);
                if (!margin.Equals(string.Empty))
                {
                    Convert.ToDouble(margin);
                }
            }
            catch (Exception ex) { }

            //音量按键 外边距
            try
            {
                string margin = SettingProvider.FindString(SettingProvider.Setting.SettingVolTopMargin);
                if (!margin.Equals(string.Empty))
                {
                    Convert.ToDouble(margin);
                }
            }
            catch (Exception ex) { }

            #endregion

            #region 耳机
            //耳机按键 文字尺寸
            try
            {
                // The font size is parsed with the current culture and applied to both earphone
                // buttons, so On and Off match. A value that does not parse leaves both unchanged.
                string fontSize = SettingProvider.FindString(SettingProvider.Setting.SettingHeadsetFontSize);
                if (!fontSize.Equals(string.Empty))
                {
                    double size = Convert.ToDouble(fontSize);
                    this.BtnEarphoneSwitchFnOn.FontSize = size;
                    this.BtnEarphoneSwitchFnOff.FontSize = size;
                }
            }
            catch (Exception ex) { }
            #endregion
        }

        //更新Fn按键状态
        private void UpdateUI_FnStatus(WMIHookFnType type, bool isEnable, bool status, bool isVisible = true)
        {
            // Types the manager does not report as available are left exactly as they are, both
            // visibility and enabled state.
            if (!FnSettingMnger.IsFnAvailable(type))
                return;

            //是否显示该设备按键
            Visibility isShow = isVisible ? Visibility.Visible : Visibility.Collapsed;
            // showOn and showOff are always opposites, so exactly one of each On/Off button pair
            // is visible.
            Visibility showOn = status ? Visibility.Visible : Visibility.Collapsed;
            Visibility showOff = status ? Visibility.Collapsed : Visibility.Visible;

            //查找部件
            switch (type)
            {
                // Each case pairs a grid row with its On/Off buttons. A type not listed here
                // changes nothing.
                case WMIHookFnType.FUNC_WEBCAM:
                    {
                        gdWebcam.Visibility = isShow;
                        gdWebcam.IsEnabled = isEnable;
                        BtnWebcamOn.Visibility = showOn;
                        BtnWebcamOff.Visibility = showOff;
                        break;
                    }
                case WMIHookFnType.FUNC_WIRELESS:
                    {
                        gdWireless.Visibility = isShow;
                        gdWireless.IsEnabled = isEnable;
                        BtnWirelessOn.Visibility = showOn;
                        BtnWirelessOff.Visibility = showOff;
                        break;
                    }
                case WMIHookFnType.FUNC_FINGERPRINT:
                    {
                        gdTouch.Visibility = isShow;
                        gdTouch.IsEnabled = isEnable;
                        BtnTouchOn.Visibility = showOn;
                        BtnTouchOff.Visibility = showOff;
                        break;
                    }
                case WMIHookFnType.FUNC_CHARGER:
                    {
                        gdCharger.Visibility = isShow;
                        gdCharger.IsEnabled = isEnable;
                        BtnChargerOn.Visibility = showOn;
                        BtnChargerOff.Visibility = showOff;
                        break;
                    }
                case WMIHookFnType.FUNC_EARPHONESWITCH:
                    {
                        gdEarphoneSwitch.Visibility = isShow;
                        gdEarphoneSwitch.IsEnabled = isEnable;
                        BtnEarphoneSwitchFnOn.Visibility = showOn;
                        BtnEarphoneSwitchFnOff.Visibility = showOff;
                        break;
                    }
            }
        }

        //UI界面 麦克风状态
        private void UpdateUI_Microphone(bool isEnable, bool status, int value)
        {
            //是否可用
            sliderMicFn.IsEnabled = isEnable;

            //状态
            BtnMicOn.Visibility = status ? Visibility.Visible : Visibility.Collapsed;
            BtnMicOff.Visibility = status ? Visibility.Collapsed : Visibility.Visible;

            //当前值
            sliderMicFn.ValueChanged -= sliderMicFn_ValueChanged_1;
            // The handler is detached while Value is set, so this assignment does not call
            // OnMicValueChanged and write the value back to the device.
            sliderMicFn.Value = value;
            // The handler is re-attached, so user drags write to the device again.
            sliderMicFn.ValueChanged += sliderMicFn_ValueChanged_1;
        }

        private void UpdateUI_Volume(bool isEnable, bool status, int value)
        {
            //是否可用
            sliderVolFn.IsEnabled = isEnable;

            //状态
            BtnVolOn.Visibility = status ? Visibility.Visible : Visibility.Collapsed;
            BtnVolOff.Visibility = status ? Visibility.Collapsed : Visibility.Visible;

            //当前值
            sliderVolFn.ValueChanged -= sliderVolFn_ValueChanged_1;
            // The handler is detached during the assignment to stop it from calling
            // OnVolValueChanged, which would write the value back to the device.
            sliderVolFn.Value = value;
            sliderVolFn.ValueChanged += sliderVolFn_ValueChanged_1;
         }

        //UI界面布局控制
        private void UpdateUI_LayoutSetting()
        {
            //设备状态
            string width = SettingProvider.FindString(SettingProvider.Setting.DeviceSettingTitleWidth);
            // This runs even with the default setting. The parse here has no try, so a non-numeric
            // width throws out of this method and out of the constructor.
            if (!width.Equals(string.Empty))
            {
                double val = Convert.ToDouble(width);
                this.TitleBorder.Width = val;
            }
        }

        #endregion

        #region Fn设备用户交互

        //摄像头启用按键按下
        private void BtnWebcamOn_Click_1(object sender, RoutedEventArgs e)
        {
            // BtnWebcamOn is shown while the webcam is on, so clicking it passes true and
            // OnFnSwitch sends false. The row stays disabled until a later update with a value of
            // 0 or more re-enables it.
            OnFnSwitch(WMIHookFnType.FUNC_WEBCAM, true);
        }

        //摄像头禁用按键按下
        private void BtnWebcamOff_Click_1(object sender, RoutedEventArgs e)
        {
            // Clicking Off passes false, so OnFnSwitch sends true and leaves the row disabled
            // until the next status update.
            OnFnSwitch(WMIHookFnType.FUNC_WEBCAM, false);
        }

        //无线启用按键按下
        private void BtnWirelessOn_Click_1(object sender, RoutedEventArgs e)
        {
            // The same pattern: the visible On button is clicked, and false is sent.
            OnFnSwitch(WMIHookFnType.FUNC_WIRELESS, true);
        }

        //无线禁用按键按下
        private void BtnWirelessOff_Click_1(object sender, RoutedEventArgs e)
        {
            OnFnSwitch(WMIHookFnType.FUNC_WIRELESS, false);
        }

        //指纹启用按键按下
        private void BtnTouchOn_Click_1(object sender, RoutedEventArgs e)
        {
            // The fingerprint row uses the gdTouch and BtnTouch* controls.
            OnFnSwitch(WMIHookFnType.FUNC_FINGERPRINT, true);
        }

        //指纹禁用按键按下
        private void BtnTouchOff_Click_1(object sender, RoutedEventArgs e)
        {
            OnFnSwitch(WMIHookFnType.FUNC_FINGERPRINT, false);
        }

        //超级充电启用按键按下
        private void BtnChargerOn_Click_1(object sender, RoutedEventArgs e)
        {
            // The charger row starts from SuperCharger.GetChargerStatus in Init and is then driven
            // by notifications.
            OnFnSwitch(WMIHookFnType.FUNC_CHARGER, true);
        }

        //超级充电禁用按键按下
        private void BtnChargerOff_Click_1(object sender, RoutedEventArgs e)
        {
            OnFnSwitch(WMIHookFnType.FUNC_CHARGER, false);
        }

        //耳机启用按键按下
        private void BtnEarphoneSwitchFnOn_Click_1(object sender, RoutedEventArgs e)
        {
            OnFnSwitch(WMIHookFnType.FUNC_EARPHONESWITCH, true);
        }

        //耳机禁用按键按下
        private void BtnEarphoneSwitchFnOff_Click_1(object sender, RoutedEventArgs e)
        {
            OnFnSwitch(WMIHookFnType.FUNC_EARPHONESWITCH, false);
        }

        //麦克风启用按键按下
        private void BtnMicOn_Click_1(object sender, RoutedEventArgs e)
        {
            // This mutes the microphone, and after a successful write BtnMicOff becomes visible.
            OnMicSwitch(false, true);
        }

        //麦克风禁用按键按下
        private void BtnMicOff_Click_1(object sender, RoutedEventArgs e)
        {
            OnMicSwitch(true, false);
        }

        //麦克风降低按键按下
        private void BtnMicDec_Click_1(object sender, RoutedEventArgs e)
        {
            // The slider value is truncated to an int before stepping, so 40.7 becomes 40 and then
            // 39.
            OnMicDecreased((int)sliderMicFn.Value);
        }

        //麦克风增加按键按下
        private void BtnMicInc_Click_1(object sender, RoutedEventArgs e)
        {
            // The step starts from the slider's truncated value, not from the manager's value.
            OnMicIncreased((int)sliderMicFn.Value);
        }

        //音量启用按键按下
        private void BtnVolOn_Click_1(object sender, RoutedEventArgs e)
        {
            // This mutes the speaker volume, and after a successful write BtnVolOff becomes
            // visible.
            OnVolSwitch(false, true);
        }

        //音量禁用按键按下
        private void BtnVolOff_Click_1(object sender, RoutedEventArgs e)
        {
            OnVolSwitch(true, false);
        }

        //音量降低按键按下
        private void BtnVolDec_Click_1(object sender, RoutedEventArgs e)
        {
            // The step starts from the slider's truncated value, not from the manager's value.
            OnVolDecreased((int)sliderVolFn.Value);
        }

        //音量增加按键按下
        private void BtnVolInc_Click_1(object sender, RoutedEventArgs e)
        {
            OnVolIncreased((int)sliderVolFn.Value);
        }

        //麦克风游标
        private void sliderMicFn_ValueChanged_1(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // This fires only for user changes, because the code detaches this handler whenever it
            // sets the slider itself.
            OnMicValueChanged((int)sliderMicFn.Value);
        }

        //音量游标
        private void sliderVolFn_ValueChanged_1(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The value is truncated to an int, so moving from 39.6 to 39.9 gives 39 both times
            // and the second move writes nothing.
            OnVolValueChanged((int)sliderVolFn.Value);
        }

        //外放启用按键按下
        private void BtnSpeakerSwitchFnOff_Click_1(object sender, RoutedEventArgs e)
        {
            // The speaker buttons reuse the earphone-switch type with the opposite arguments to
            // the earphone buttons.
            OnFnSwitch(WMIHookFnType.FUNC_EARPHONESWITCH, true);
        }

        //外放禁用按键按下
        private void BtnSpeakerSwitchFnOn_Click_1(object sender, RoutedEventArgs e)
        {
            OnFnSwitch(WMIHookFnType.FUNC_EARPHONESWITCH, false);
        }

        //耳机启用按键按下
        private void BtnEarphoneSwitchFnOff_Click_2(object sender, RoutedEventArgs e)
        {
            // Handlers with the _2 suffix send the opposite arguments to the same-named _1
            // handlers for the earphone switch.
            OnFnSwitch(WMIHookFnType.FUNC_EARPHONESWITCH, false);
        }

        //耳机禁用按键按下
        private void BtnEarphoneSwitchFnOn_Click_2(object sender, RoutedEventArgs e)
        {
            OnFnSwitch(WMIHookFnType.FUNC_EARPHONESWITCH, true);
        }

        #endregion
    }
}

namespace GamingCenter
{
    //百分比数据转换器
    class PercentageValueConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// A null value gives "0%". Any other value is its ToString followed by "%", so 45.0
        /// becomes "45%", and a fractional value keeps its culture-dependent decimal separator.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                return value.ToString() + "%";
            }
            return "0%";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The conversion is one way only. Binding this converter TwoWay would throw when the
            // target writes back.
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
