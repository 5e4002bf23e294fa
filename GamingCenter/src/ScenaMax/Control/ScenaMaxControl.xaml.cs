/*
 * Hosts a scene picker for display settings. Five radio buttons preview a scene through a shared
 * ScenaMaxManager, and Confirm or Cancel either commits the preview or goes back to the committed
 * scene. Init must run after construction: it starts the one-second gamma timer, applies the
 * committed scene and selects its radio button before the check handlers are attached. A second
 * one-second timer calls SetHDRGamma and runs only while the cinema scene is previewed or
 * committed. The content panel below the buttons shows either a media player, an image or the
 * custom settings editor, depending on the scene.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GamingCenter.Interface;
using ScenaMax;

namespace GamingCenter.ScenaMax.Control
{
    /// <summary>
    /// Interaction logic for ScenaMaxControl.xaml
    /// </summary>
    public partial class ScenaMaxControl : UserControl, IControl, IScenaMax
    {
        #region Field

        /// <summary>
        /// Both timers tick every 1000 ms. This one starts in Init and runs until Close; the HDR
        /// timer is started and stopped only through StartDynamicHDRTimer and StopDynamicHDRTimer.
        /// </summary>
        DispatcherTimer TimerDetectCurrent = new DispatcherTimer();
        DispatcherTimer TimerDynamicHdr = new DispatcherTimer();

        /// <summary>
        /// The same manager instance is passed to CustomControl, so the custom editor and this
        /// control read and change one shared scene state.
        /// </summary>
        ScenaMaxManager ScenaMngr = new ScenaMaxManager();

        // Custom control
        CustomSettingControl CustomControl;
        /// <summary>
        /// These three child controls are built once and swapped in and out of SceneContentPanel by
        /// UpdateUIContent; they are never rebuilt.
        /// </summary>
        MediaPlayControl MediaControl;
        ShowImageControl ShowImgControl;

        #endregion

        /// <summary>
        /// InitControls must create the child controls before Init, because UpdateUIContent calls
        /// MediaControl.Stop on every scene change.
        /// </summary>
        public ScenaMaxControl()
        {
            InitializeComponent();
            InitControls();
        }

        /// <summary>
        /// The check handlers are attached for the first time in UpdateUI_Init, so Init should run
        /// once; a second call would attach every handler twice.
        /// </summary>
        public void Init()
        {
            ScenaMngr.Init();
            InitTimers();
            SetupScene();
            UpdateUI_Init();
        }

        public void Select()
        {

        }

        public void Unselect()
        {

        }

        /// <summary>
        /// Stops both timers, then calls ApplyScene on the manager before closing it.
        /// </summary>
        public void Close()
        {
            CloseTimers();
            ScenaMngr.ApplyScene();

            ScenaMngr.Close();
        }

        #region UpdateUI

        private void UpdateUI_Init()
        {
            UpdateUI_SelectScene(ScenaMngr.CurrentScene);
            AddRBtnCheckEvent();
        }

        /// <summary>
        /// Detaches the Checked handlers while IsChecked is set in code, so selecting a button here
        /// does not raise OnPreviewScene and start a new preview.
        /// </summary>
        private void UpdateUI_Scene(ScenaMaxManager.SceneSelection scene)
        {
            RemoveRBtnCheckEvent();
            UpdateUI_SelectScene(scene);
            AddRBtnCheckEvent();
        }

        private void UpdateUI_SelectScene(ScenaMaxManager.SceneSelection scene)
        {
            switch (scene)
            {
                case ScenaMaxManager.SceneSelection.STANDARD:
                    RbtnStandard.IsChecked = true;
                    break;
                case ScenaMaxManager.SceneSelection.CINEMA:
                    RbtnCinema.IsChecked = true;
                    break;
                case ScenaMaxManager.SceneSelection.GAMING:
                    RbtnGaming.IsChecked = true;
                    break;
                case ScenaMaxManager.SceneSelection.EYECARE:
                    RbtnEyeCare.IsChecked = true;
                    break;
                case ScenaMaxManager.SceneSelection.CUSTOM:
                    RbtnUserdefine.IsChecked = true;
                    break;
            }
            UpdateUIContent(scene);
        }

        /// <summary>
        /// Clears the panel and stops the media player first, so at most one content control is
        /// shown and playback never continues after leaving cinema. STANDARD adds nothing and
        /// leaves the panel empty; gaming and eye care reuse the one image control with a different
        /// image.
        /// </summary>
        private void UpdateUIContent(ScenaMaxManager.SceneSelection scene)
        {
            SceneContentPanel.Children.Clear();
            MediaControl.Stop();

            switch (scene)
            {
                case ScenaMaxManager.SceneSelection.CINEMA:
                    SceneContentPanel.Children.Add(MediaControl);
                    MediaControl.Play();
                    break;
                case ScenaMaxManager.SceneSelection.GAMING:
                    SceneContentPanel.Children.Add(ShowImgControl);
                    ShowImgControl.ChangeImage(ShowImageControl.ImageType.Gaming);
                    break;
                case ScenaMaxManager.SceneSelection.EYECARE:
                    SceneContentPanel.Children.Add(ShowImgControl);
                    ShowImgControl.ChangeImage(ShowImageControl.ImageType.Eyecare);
                    break;
                case ScenaMaxManager.SceneSelection.CUSTOM:
                    SceneContentPanel.Children.Add(CustomControl);
                    CustomControl.UpdateUISetting();
                    break;
            }
        }

        /// <summary>
        /// Assigns only when the value differs, so repeated calls with the same visibility do not
        /// set the property again.
        /// </summary>
        private void UpdateUI_SettingChanged(Visibility newVisible)
        {
            if (newVisible != SettingChangedPanel.Visibility)
            {
                SettingChangedPanel.Visibility = newVisible;
            }
        }

        #endregion
        #region Timer

        private void InitTimers()
        {
            TimerDetectCurrent.Interval = System.TimeSpan.FromMilliseconds(1000);
            TimerDetectCurrent.Tick += new System.EventHandler(timerDetectCurrent_Tick);
            TimerDetectCurrent.Start();

            TimerDynamicHdr.Interval = System.TimeSpan.FromMilliseconds(1000);
            TimerDynamicHdr.Tick += new System.EventHandler(timerDynamicHdr_Tick);
        }

        private void CloseTimers()
        {
            TimerDynamicHdr.Stop();
            TimerDetectCurrent.Stop();
        }

        /// <summary>
        /// Stopping before the work and starting after it restarts the one-second interval from the
        /// end of SetHDRGamma, so the next tick comes one full interval after the previous call
        /// ends.
        /// </summary>
        void timerDynamicHdr_Tick(object sender, System.EventArgs e)
        {
            TimerDynamicHdr.Stop();

            ScenaMngr.SetHDRGamma();

            TimerDynamicHdr.Start();

        }

        /// <summary>
        /// Same stop, work, start pattern as the HDR tick, here around AdjustGamma.
        /// </summary>
        void timerDetectCurrent_Tick(object sender, System.EventArgs e)
        {
            TimerDetectCurrent.Stop();

            ScenaMngr.AdjustGamma();

            TimerDetectCurrent.Start();

        }

        private void StopDynamicHDRTimer()
        {
            if (ScenaMngr.isHdrEnabled)
            {
                TimerDynamicHdr.Stop();
            }
        }

        private void StartDynamicHDRTimer()
        {
            if (!ScenaMngr.isHdrEnabled)
            {
                TimerDynamicHdr.Start();
            }
        }

        #endregion
        #region Event Handler

        #region RbButton Check Handler

        private void RbtnStandard_Checked_1(object sender, RoutedEventArgs e)
        {
            OnPreviewScene(ScenaMaxManager.SceneSelection.STANDARD);
        }

        private void RbtnCinema_Checked_1(object sender, RoutedEventArgs e)
        {
            OnPreviewScene(ScenaMaxManager.SceneSelection.CINEMA);

        }

        private void RbtnGaming_Checked_1(object sender, RoutedEventArgs e)
        {
            OnPreviewScene(ScenaMaxManager.SceneSelection.GAMING);
        }

        private void RbtnEyeCare_Checked_1(object sender, RoutedEventArgs e)
        {
            OnPreviewScene(ScenaMaxManager.SceneSelection.EYECARE);
        }

        private void RbtnUserdefine_Checked_1(object sender, RoutedEventArgs e)
        {
            OnPreviewScene(ScenaMaxManager.SceneSelection.CUSTOM);
        }

        #endregion
        #region Confirm and Cancel

        /// <summary>
        /// Confirm commits whichever radio button is checked at the moment of the click, as
        /// GetSelectedScene reads it.
        /// </summary>
        private void BtnConfirm_Click_1(object sender, RoutedEventArgs e)
        {
            OnPreviewConfirm();
        }

        private void BtnCancel_Click_1(object sender, RoutedEventArgs e)
        {
            OnPreviewCancel();
        }
        #endregion
        #endregion
        #region Preview Handler

        /// <summary>
        /// Hides the changed-settings panel, resets the preview to STANDARD and reapplies the
        /// committed scene. If the committed scene is CUSTOM, the stored custom values are
        /// reloaded, which discards edits made in the custom editor. The radio buttons are then set
        /// back to the committed scene without raising their handlers.
        /// </summary>
        private void OnPreviewCancel()
        {
            UpdateUI_SettingChanged(Visibility.Hidden);

            ScenaMngr.SetPreviewScene(ScenaMaxManager.SceneSelection.STANDARD);
            SetupScene();

            if (ScenaMngr.CurrentScene == ScenaMaxManager.SceneSelection.CUSTOM)
            {
                ScenaMngr.LoadCustomSetting();
            }
            UpdateUI_Scene(ScenaMngr.CurrentScene);
        }

        /// <summary>
        /// Commits the checked scene, resets the preview to STANDARD, saves custom values when the
        /// new scene is CUSTOM, and applies the scene. SaveUserSettings runs last, after SetupScene
        /// has applied the committed scene.
        /// </summary>
        private void OnPreviewConfirm()
        {
            UpdateUI_SettingChanged(Visibility.Hidden);

            ScenaMngr.SetScene(GetSelectedScene());
            ScenaMngr.SetPreviewScene(ScenaMaxManager.SceneSelection.STANDARD);

            if (ScenaMngr.CurrentScene == ScenaMaxManager.SceneSelection.CUSTOM)
            {
                ScenaMngr.SaveCustomSetting();
            }

            SetupScene();

            ScenaMngr.SaveUserSettings();
        }

        /// <summary>
        /// Does the same as the parameterless overload, but commits the given scene instead of
        /// reading the radio buttons, so callers outside the UI can commit a scene.
        /// </summary>
        private void OnPreviewConfirm(ScenaMaxManager.SceneSelection scene)
        {
            UpdateUI_SettingChanged(Visibility.Hidden);

            ScenaMngr.SetScene(scene);
            ScenaMngr.SetPreviewScene(ScenaMaxManager.SceneSelection.STANDARD);

            if (ScenaMngr.CurrentScene == ScenaMaxManager.SceneSelection.CUSTOM)
            {
                ScenaMngr.SaveCustomSetting();
            }

            SetupScene();

            ScenaMngr.SaveUserSettings();
        }

        /// <summary>
        /// Shows the changed-settings panel only when the previewed scene differs from the
        /// committed one. For example, with CurrentScene CINEMA, checking GAMING shows the panel
        /// and checking CINEMA again hides it. Only CINEMA asks for the HDR timer; every other
        /// scene asks to stop it.
        /// </summary>
        private void OnPreviewScene(ScenaMaxManager.SceneSelection scene)
        {
            if (scene != ScenaMngr.CurrentScene)
            {
                UpdateUI_SettingChanged(Visibility.Visible);
            }
            else
            {
                UpdateUI_SettingChanged(Visibility.Hidden);
            }

            ScenaMngr.SetPreviewScene(scene);
            switch (scene)
            {
                case ScenaMaxManager.SceneSelection.STANDARD:
                    StopDynamicHDRTimer();
                    ScenaMngr.EnableStandardScene();
                    break;
                case ScenaMaxManager.SceneSelection.CINEMA:
                    StartDynamicHDRTimer();
                    ScenaMngr.EnableCinemaScene();
                    break;
                case ScenaMaxManager.SceneSelection.GAMING:
                    StopDynamicHDRTimer();
                    ScenaMngr.EnableGamingScene();

                    break;
                case ScenaMaxManager.SceneSelection.EYECARE:
                    StopDynamicHDRTimer();
                    ScenaMngr.EnableEyeCareScene();
                    break;
                case ScenaMaxManager.SceneSelection.CUSTOM:
                    StopDynamicHDRTimer();

                    ScenaMngr.PreviewCustomScene();

                    // Refreshes the editor from the manager after PreviewCustomScene, so it shows
                    // the custom values being previewed.
                    CustomControl.UpdateUISetting();
                    break;
            }

            UpdateUIContent(scene);
        }

        /// <summary>
        /// Raised by CustomControl when the user edits a custom value. It marks the preview as
        /// unconfirmed even though the selected scene has not changed.
        /// </summary>
        private void OnPreviewCustomSettingChanged()
        {
            UpdateUI_SettingChanged(Visibility.Visible);
        }

        #endregion

        private void InitControls()
        {
            CustomControl = new CustomSettingControl(ScenaMngr);
            CustomControl.OnSettingChanged += OnPreviewCustomSettingChanged;

            MediaControl = new MediaPlayControl();

            ShowImgControl = new ShowImageControl(ShowImageControl.ImageType.None);
        }

        /// <summary>
        /// Checks the buttons in a fixed order and returns the first checked one. If none of the
        /// four non-standard buttons is checked, the result is STANDARD, including when no button
        /// is checked at all.
        /// </summary>
        private ScenaMaxManager.SceneSelection GetSelectedScene()
        {
            if (this.RbtnCinema.IsChecked == true)
            {
                return ScenaMaxManager.SceneSelection.CINEMA;
            }
            if (this.RbtnGaming.IsChecked == true)
            {
                return ScenaMaxManager.SceneSelection.GAMING;
            }
            if (this.RbtnUserdefine.IsChecked == true)
            {
                return ScenaMaxManager.SceneSelection.CUSTOM;
            }
            if (this.RbtnEyeCare.IsChecked == true)
            {
                return ScenaMaxManager.SceneSelection.EYECARE;
            }
            return ScenaMaxManager.SceneSelection.STANDARD;
        }

        /// <summary>
        /// Decides the HDR timer from the committed scene (CINEMA asks for it to start, any other
        /// scene asks for it to stop) and then applies that scene through the manager.
        /// </summary>
        private void SetupScene()
        {
            if (ScenaMngr.CurrentScene == ScenaMaxManager.SceneSelection.CINEMA)
            {
                StartDynamicHDRTimer();
            }
            else
            {
                StopDynamicHDRTimer();
            }
            ScenaMngr.ApplyScene();
        }

        private void AddRBtnCheckEvent()
        {
            this.RbtnStandard.Checked += new RoutedEventHandler(this.RbtnStandard_Checked_1);
            this.RbtnCinema.Checked += new RoutedEventHandler(this.RbtnCinema_Checked_1);
            this.RbtnGaming.Checked += new RoutedEventHandler(this.RbtnGaming_Checked_1);
            this.RbtnEyeCare.Checked += new RoutedEventHandler(this.RbtnEyeCare_Checked_1);
            this.RbtnUserdefine.Checked += new RoutedEventHandler(this.RbtnUserdefine_Checked_1);
        }

        private void RemoveRBtnCheckEvent()
        {
            this.RbtnStandard.Checked -= new RoutedEventHandler(this.RbtnStandard_Checked_1);
            this.RbtnCinema.Checked -= new RoutedEventHandler(this.RbtnCinema_Checked_1);
            this.RbtnGaming.Checked -= new RoutedEventHandler(this.RbtnGaming_Checked_1);
            this.RbtnEyeCare.Checked -= new RoutedEventHandler(this.RbtnEyeCare_Checked_1);
            this.RbtnUserdefine.Checked -= new RoutedEventHandler(this.RbtnUserdefine_Checked_1);
        }


        /// <summary>
        /// Previews and commits the given mode, then syncs the radio buttons. The check handlers
        /// stay attached here, so a radio button that changes state runs OnPreviewScene once more
        /// for the same mode.
        /// </summary>
        public void SetVisualEffect(ScenaMaxManager.SceneSelection mode)
        {
            OnPreviewScene(mode);
            OnPreviewConfirm(mode);

            UpdateUI_SelectScene(mode);
        }

        /// <summary>
        /// Resets the control to the STANDARD scene in the same three steps as SetVisualEffect.
        /// </summary>
        public void Disable()
        {
            OnPreviewScene(ScenaMaxManager.SceneSelection.STANDARD);
            OnPreviewConfirm(ScenaMaxManager.SceneSelection.STANDARD);

            UpdateUI_SelectScene(ScenaMaxManager.SceneSelection.STANDARD);
        }

    }
}
