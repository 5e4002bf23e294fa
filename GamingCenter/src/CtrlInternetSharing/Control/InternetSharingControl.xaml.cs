/*
 * Hosts the WPF panel where the user enters a hotspot SSID and password, picks the connection to
 * share, and starts or stops internet sharing. Init restores the saved values, fills the device
 * list, sets the buttons from the current sharing status and hooks the status updater; Select and
 * Unselect start and pause that updater, and Close unhooks and closes it. A button press disables
 * the main panel, switches to WaitForResponse and starts an async enable or disable whose callback
 * goes through UpdateUI. UpdateUI re-enables the panel, shows the result and returns to Idle;
 * status updates are ignored until then.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

namespace GamingCenter.CtrlInternetSharing.Control
{
    /// <summary>
    /// InternetSharingControl.xaml 的互動邏輯
    /// </summary>
    public partial class InternetSharingControl : UserControl, GamingCenter.Interface.IControl
    {
        /// <summary>
        /// Each value picks the text shown by UpdateUI_DisplayText: the first three invalid-input
        /// values come from CheckInputFormat, the later ones from operation results, and None shows
        /// the waiting text and hides both hints.
        /// </summary>
        private enum MsgType
        {
            None,
            InvalidSSID,
            InvalidPasswordLength,
            InvalidPasswordFormat,

            SetupHotSpotFailed,
            SharingSuccessed,
            SharingFailed,
            StopSharingSuccess,
            StopSharingFailed
        }

        /// <summary>
        /// WaitForResponse is set between a button press and its callback, and while it holds,
        /// status updates do not touch the UI.
        /// </summary>
        private enum State
        {
            Idle,
            WaitForResponse
        }
        
        // Hint ViewModel
        private HintModel HntViewModel = new HintModel();

        // Setting the current state
        private State CurState = State.Idle;

        // Thread Object for check sharing status updating  
        private SharingStatusUpdater StatusUpdater = new SharingStatusUpdater();

        // Thread Object for locking UI status updating 
        private object lockSharingUIStatusObj = new object();

        // Thread Object for locking state updating 
        private object lockStateObj = new object();

        public InternetSharingControl()
        {
            InitializeComponent();
            // XAML bindings resolve against the hint model, so SetHintVisibility calls below show
            // or hide the hints.
            DataContext = HntViewModel;
        }

        #region IControl members
        public void Init()
        {
            // get the setting value of last time
            string sharedDevName = String.Empty;
            string savedSSID        = String.Empty;
            // The password comes back as the return value, while the SSID and shared device name
            // come back through the ref parameters.
            string savedPwd         = InternetSharingSetting.GetPassword(ref savedSSID, ref sharedDevName);
            if (!String.IsNullOrEmpty(savedSSID))
            {
                this.txSSID.Text = savedSSID;
                // The preview text box acts as a placeholder; it is hidden so the restored SSID is
                // visible.
                this.txSSIDPreviewText.Visibility = System.Windows.Visibility.Hidden;
            }
            if (!String.IsNullOrEmpty(savedPwd))
            {
                this.pwbKey.Password = savedPwd;
                this.pwbText.Visibility = System.Windows.Visibility.Hidden;
            }
            // If the saved name matches no listed device, the first device is selected instead.
            this.UpdateUI_SelectSharedDevice(sharedDevName);
            // This passes the saved name as stored, even when the combo box fell back to the first
            // device.
            InternetSharingUtil.SetSharedConnName(sharedDevName);
            // update internet sharing status to UI
            UpdateUI_UpdateSharingStatus(InternetSharingUtil.IsSharing());
            // UI layout setting
            UpdateUI_LayoutSetting();
            // event registering 
            StatusUpdater.OnStatusUpdated += new SharingStatusUpdater.dlg_statusUpdated(StatusUpdater_OnStatusUpdated);
            // The handler is attached here, but the updater only begins reporting after Select
            // calls Start.
            StatusUpdater.Init();
        }

        public void Select()
        {
            // Status is polled only while this panel is selected.
            StatusUpdater.Start();
        }

        public void Unselect()
        {
           StatusUpdater.Pause();
        }

        public void Close()
        {
            // A new delegate instance still removes the handler, because delegate equality
            // compares target and method.
            StatusUpdater.OnStatusUpdated -= new SharingStatusUpdater.dlg_statusUpdated(StatusUpdater_OnStatusUpdated);
            StatusUpdater.Close();
        }
        #endregion

        // press "stop internet sharing" button
        private void btnStop_Click_1(object sender, RoutedEventArgs e)
        {
            // switch state 
            ChangeState(State.WaitForResponse);

            // update UI display 
            this.UpdateUI_MainPanel(false);
            // None shows the waiting text while the disable call runs.
            this.UpdateUI_DisplayText(MsgType.None);

            // disable internet sharing
            InternetSharingUtil.DisableInternetSharingAsync(OnDisableInternetSharingFinished);
        }

        // press "enable internet sharing" button 
        private void btnStart_Click_1(object sender, RoutedEventArgs e)
        {
            // check device is not selected
            if (this.cbSharedDevice.SelectedIndex < 0)
            {
                // With no device selected the click does nothing and shows no message.
                return;
            }

            // check the input format 
            MsgType type = CheckInputFormat();

            // update UI display 
            UpdateUI_DisplayText(type);

            // the input format is incorrect 
            if (type != MsgType.None)
            {
                // On invalid input the panel stays enabled and the state stays Idle, so the user
                // can correct the fields and retry.
                return; 
            }

            // update UI 
            UpdateUI_MainPanel(false);

            // switch state
            ChangeState(State.WaitForResponse);
            
            // Set the connection name to InternetSharingUtilities and save the setting
            InternetSharingUtil.SetSharedConnName(this.cbSharedDevice.SelectedItem.ToString());
            // Settings are saved before enabling starts, so they persist whether or not enabling
            // succeeds.
            InternetSharingSetting.Save(this.txSSID.Text, this.pwbKey.Password, this.cbSharedDevice.SelectedItem.ToString());
            
            // enable internet sharing
            InternetSharingUtil.EnableInternetSharingAsync(
                                                           this.txSSID.Text,
                                                           this.pwbKey.Password,
                                                           this.cbSharedDevice.SelectedItem.ToString(), 
                                                           OnEnableInternetSharingFinished);
        }

        #region UI updating functions
        // update UI status.
        void UpdateUI(MsgType type, bool isSharingEnabled)
        {
            try
            {
                // Callbacks from the async operations can arrive off the UI thread; Invoke runs
                // the update synchronously on the UI thread, and any exception from the dispatch
                // or the update is caught and dropped.
                this.Dispatcher.Invoke((Action)(() =>
                {
                    lock (this.lockSharingUIStatusObj)
                    {
                        this.UpdateUI_DisplayText(type);
                        this.UpdateUI_MainPanel(true);
                        this.UpdateUI_UpdateSharingStatus(isSharingEnabled);
                        // Idle is restored last, so status updates resume only after the result
                        // and buttons are shown.
                        this.ChangeState(State.Idle);
                    }
                }));
            }catch (Exception){
            }
        }

        private void UpdateUI_CheckSharingStatus(bool isSharing)
        {
            try
            {
                this.Dispatcher.Invoke((Action)(() =>
                 {
                     // The state is checked again here on the UI thread, since a button press may
                     // have switched to WaitForResponse after StatusUpdater_OnStatusUpdated
                     // checked it.
                     if (this.CurState != State.Idle)  // not suppose to update UI Status in WaitForResponse state 
                     {
                         return;
                     } 
                     if (isSharing)
                     {
                         // The UI changes only when the buttons disagree with the reported status.
                         // Example: sharing is turned off elsewhere, isSharing is false while Stop
                         // is enabled, so SharingFailed is shown and the buttons flip.
                         if (btnStart.IsEnabled)
                         {
                             UpdateUI(MsgType.SharingSuccessed, true);
                         }
                     }
                     else if (btnStop.IsEnabled)
                     {
                         UpdateUI(MsgType.SharingFailed, false);
                     }
                 }));
            }catch (Exception){
            }
        }

        private void UpdateUI_UpdateSharingStatus(bool isSharing)
        {
            // Start and Stop are always opposite, and the inputs are locked while sharing so the
            // running settings cannot be edited.
            btnStart.IsEnabled = !isSharing;
            btnStop.IsEnabled = isSharing;
            txSSID.IsEnabled = !isSharing;
            pwbKey.IsEnabled = !isSharing;
            cbSharedDevice.IsEnabled = !isSharing;
        }

        private void UpdateUI_SelectSharedDevice(string selectedDevName)
        {
            // clear ComboBox
            if (cbSharedDevice.Items.Count > 0)
            {
                cbSharedDevice.Items.Clear();
            }

            // add device names to ComboBox
            List<string> names = InternetSharingUtil.GetDeviceNames();
            if (names == null)
            {
                return;
            }
            // Example: names ["A","B"] with saved "B" selects 1; an unknown or empty name keeps 0;
            // with duplicate names the last match wins.
            int selectedIdx = 0;
            for(int i = 0; i < names.Count; i++)
            {
                cbSharedDevice.Items.Add(names[i]);
                if (names[i] == selectedDevName)
                {
                    selectedIdx = i;
                }
            }

            cbSharedDevice.SelectedIndex = selectedIdx;
        }

        private void UpdateUI_MainPanel(bool isEnable)
        {
            MainPanel.IsEnabled = isEnable;
        }

        private void UpdateUI_DisplayText(MsgType type)
        {
            switch (type)
            {
                case MsgType.InvalidSSID:
                    {
                        // As the cases use it, the first flag shows the SSID hint and the second
                        // the password hint.
                        HntViewModel.SetHintVisibility(true, false);
                        lbErrorMsg.Text = MultiLanguage.LanguageProvider.FindString(MultiLanguage.LanguageProvider.ResourceType.InternetSharingSSIDRequired);
                        lbResultMsg.Text = String.Empty;
                        break;
                    }

                case MsgType.InvalidPasswordLength:
                case MsgType.InvalidPasswordFormat:
                    {
                        HntViewModel.SetHintVisibility(false, true);
                        lbErrorMsg.Text = MultiLanguage.LanguageProvider.FindString(MultiLanguage.LanguageProvider.ResourceType.InternetSharingPasswordHint);
                        lbResultMsg.Text = String.Empty;
                        break;
                    }
                case MsgType.SetupHotSpotFailed:
                    {
                        // Result messages clear the error text but leave the hint visibility as it
                        // was.
                        lbErrorMsg.Text = String.Empty;
                        lbResultMsg.Text = MultiLanguage.LanguageProvider.FindString(MultiLanguage.LanguageProvider.ResourceType.InternetSharingSetupFailed);
                        break;
                    }
                case MsgType.SharingSuccessed:
                    {
                        lbErrorMsg.Text = String.Empty;
                        lbResultMsg.Text = MultiLanguage.LanguageProvider.FindString(MultiLanguage.LanguageProvider.ResourceType.InternetSharingShareSuccessed);
                        break;
                    }
                case MsgType.SharingFailed:
                    {
                        lbErrorMsg.Text = String.Empty;
                        lbResultMsg.Text = MultiLanguage.LanguageProvider.FindString(MultiLanguage.LanguageProvider.ResourceType.InternetSharingShareFailed);
                        break;
                    }
                case MsgType.StopSharingSuccess:
                    {
                        lbErrorMsg.Text = String.Empty;
                        lbResultMsg.Text = MultiLanguage.LanguageProvider.FindString(MultiLanguage.LanguageProvider.ResourceType.InternetSharingStopSuccessed);
                        break;
                    }
                case MsgType.StopSharingFailed:
                    {
                        lbErrorMsg.Text = String.Empty;
                        lbResultMsg.Text = MultiLanguage.LanguageProvider.FindString(MultiLanguage.LanguageProvider.ResourceType.InternetSharingStopFailed);
                        break;
                    }
                case MsgType.None:
                default:
                    {
                        lbErrorMsg.Text = String.Empty;
                        lbResultMsg.Text = MultiLanguage.LanguageProvider.FindString(MultiLanguage.LanguageProvider.ResourceType.InternetSharingWaiting);
                        HntViewModel.SetHintVisibility(false, false);
                        break;
                    }
            }
        }

        private void UpdateUI_LayoutSetting()
        {
            // set the width of title
            string titleW = MultiLanguage.SettingProvider.FindString(MultiLanguage.SettingProvider.Setting.InternetSharingTitleWidth);
            if (!titleW.Equals(String.Empty))
            {
                double w = Convert.ToDouble(titleW);
                this.titleBorder.Width = w; 
            }
        }

        #endregion  UI updating functions

        // When enable internet sharing is finished, call this function
        private void OnEnableInternetSharingFinished(InternetSharingUtil.ResultType rs)
        {
            MsgType type = MsgType.SetupHotSpotFailed;
            // Any result other than EnableSuccessed maps to SharingFailed, and the sharing flag is
            // true only on success, which disables Start and enables Stop.
            if (rs == InternetSharingUtil.ResultType.EnableSuccessed)
            {
                type = MsgType.SharingSuccessed;
            }
            else
            {
                type = MsgType.SharingFailed; 
            }
            UpdateUI(type, (type == MsgType.SharingSuccessed));
        }

        // When Disable internet sharing is finished, call this function
        private void OnDisableInternetSharingFinished(InternetSharingUtil.ResultType rs)
        {
            MsgType type = MsgType.StopSharingFailed;
            if (rs == InternetSharingUtil.ResultType.DisableSuccessed)
            {
                type = MsgType.StopSharingSuccess;
            }
            // The flag means still sharing: success passes false and re-enables Start, while
            // failure passes true and keeps Stop available.
            UpdateUI(type, type != MsgType.StopSharingSuccess);
        }

        // When check sharing status is updated
        private void StatusUpdater_OnStatusUpdated(bool isSharing)
        {
            // This early check runs on the updater's thread and skips the dispatch while a
            // response is pending.
            if (this.CurState != State.Idle)
            {
                return;
            }
            this.UpdateUI_CheckSharingStatus(isSharing);
        }

        // Update the current state
        private void ChangeState(State state)
        {
            // The lock serializes writes to CurState.
            lock (this.lockStateObj)
            {
                if (this.CurState != state)
                {
                    this.CurState = state; 
                }
            }
        }

        // check the input format is correct
        private MsgType CheckInputFormat()
        {
            MsgType type = MsgType.None;
            // Checks run in order and the first failure wins. "User ID" is the placeholder text,
            // so an untouched field counts as empty. Example: SSID "Home" with password "abc"
            // gives InvalidPasswordLength, and the format check is never reached.
            if (txSSID.Text.Length == 0)
            {
                type = MsgType.InvalidSSID;
            }
            else if (txSSID.Text.Equals("User ID"))
            {
                type = MsgType.InvalidSSID;
            }
            else if (this.pwbKey.Password.Length < 8)
            {
                type = MsgType.InvalidPasswordLength;
            }
            else if (!RegValidation.IsValidPassword(this.pwbKey.Password))
            {
                type = MsgType.InvalidPasswordFormat;
            }
            return type;
        }

        private void pwbText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any text other than "Password" in the placeholder box means the user started typing
            // there, so the password box is cleared and revealed and gets focus.
            if (!pwbText.Text.Equals("Password"))
            {
                pwbKey.Password = "";
                pwbText.Visibility = Visibility.Hidden;
                pwbKey.Focus();
            }
        }

        private void txSSIDPreviewText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same swap for the SSID field: once the placeholder text changes from "User ID", the
            // real SSID box is cleared and gets focus.
            if (!txSSIDPreviewText.Text.Equals("User ID"))
            {
                txSSID.Text = "";
                txSSIDPreviewText.Visibility = Visibility.Hidden;
                txSSID.Focus();
            }
        }
    }
}
