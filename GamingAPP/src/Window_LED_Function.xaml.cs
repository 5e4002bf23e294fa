/*
 * Lists the LED-capable parts in CLEDParser.List_PartItem as radio-button rows, lets the user edit
 * the selected part through combo boxes and a color palette, and writes the edits back when Apply
 * is pressed. Checking a row runs three steps in order. SynchronizeListData copies the part into
 * CurrentStatus and the palette, SynchronizeMainUI refills and presets the combos through
 * SetComboBoxItems, and SynchronizeColorPalette picks the palette mode. Combo changes only touch
 * CurrentStatus until Button_Apply_Click runs SynchronizeApplyData and saves. WMI handlers reload
 * the data or add and remove rows on LED and USB events, and they queue all UI work on the
 * dispatcher. The public plug-in methods spread music and steady settings across the sibling parts
 * of some boards before ParseColorValue runs.
 */
using System;
using System.Management;
using System.ServiceProcess;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using SupportModule;
using SupportData;
using Microsoft.Win32;

namespace Gaming_APP
{
    /// <summary>
    /// Window_LED_Function.xaml 的互動邏輯
    /// </summary>
    public partial class Window_LED_Function : Window
    {
        private static String ClassName = "PELRAVEL Gaming APP";

        /// <summary>
        /// Set by Canvas_Loaded only after the rows exist; the event handlers check it before
        /// touching StackPanel_Item, so events that arrive earlier update only the parser data. It
        /// is static, so every instance of this window shares it.
        /// </summary>
        private static bool WIsLoaded = false;
        /// <summary>
        /// Worker thread that hides cvAnimation after a one-second delay. It is kept so that a new
        /// enable can abort a pending thread before starting another, leaving one timer in charge
        /// of the overlay.
        /// </summary>
        Thread Thread_Animation = null;
        App App_Content = null;

        /// <summary>
        /// BeginInvoke takes a Delegate, so lambdas and methods are wrapped in this parameterless
        /// type before they are queued on the dispatcher.
        /// </summary>
        private delegate void UpdateUI();

        /// <summary>
        /// Holds the edits for the shown part that have not been applied. Nothing is written to
        /// CLEDParser until Apply. ControlByPELRAVEL uses 1 for "On" and 2 for "Off", not the combo
        /// index.
        /// </summary>
        private class CCurrentStatus
        {
            /// <summary>
            /// Copied from the part on selection but never written back by SynchronizeApplyData.
            /// </summary>
            public String ItemType
            {
                get;
                set;
            }
            /// <summary>
            /// Copied from the part on selection; the ControlByPELRAVEL combo overwrites it
            /// whenever its selection changes.
            /// </summary>
            public int ControlByPELRAVEL
            {
                get;
                set;
            }
            /// <summary>
            /// Gates the Style, ExtendEffects and ExtendStyle combos, and both the extend branch
            /// and the normal-style branch of the palette choice.
            /// </summary>
            public bool LEDEffects
            {
                get;
                set;
            }
            public int StyleIndex
            {
                get;
                set;
            }
            /// <summary>
            /// Above 0 means a music style is active. It then outranks the normal style in the
            /// palette choice and disables the effects and style combos.
            /// </summary>
            public int MusicStyleIndex
            {
                get;
                set;
            }
            /// <summary>
            /// Read together with LEDEffects: the extend branch of the palette choice needs both to
            /// be true.
            /// </summary>
            public bool ExtendEffects
            {
                get;
                set;
            }
            /// <summary>
            /// Indexes the part's ExtendStyle lists. When it is non-zero, the Style combo is forced
            /// back to its first entry, so the two selections exclude each other.
            /// </summary>
            public int ExtendIndex
            {
                get;
                set;
            }
            /// <summary>
            /// LogoSwitch, DPISwitch, Intensity and LightingEffects are used only for the DS300
            /// part, and each one holds the raw SelectedIndex of its combo.
            /// </summary>
            public int LogoSwitch
            {
                get;
                set;
            }
            public int DPISwitch
            {
                get;
                set;
            }
            public int Intensity
            {
                get;
                set;
            }
            public int LightingEffects
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Replaced with a fresh instance every time a row is checked, so values left over from the
        /// previous part never reach Apply.
        /// </summary>
        private CCurrentStatus CurrentStatus = new CCurrentStatus();

        /// <summary>
        /// List_PartItem index of the part shown in the controls. It can differ from
        /// CLEDParser.SelectIndex until Apply copies it across.
        /// </summary>
        private int CurrentIndex = 0;

        /// <summary>
        /// Raised when a music or steady setting has been spread to sibling parts. A later call to
        /// SynchronizeApplyAllEffectData with a non-steady style clears it and resets those
        /// siblings to defaults.
        /// </summary>
        private bool bNoSingleType = false;

        /// <summary>
        /// Keeps the App reference for reaching the sibling windows, subscribes to display changes,
        /// and merges a combo-box dictionary chosen by the color skin.
        /// </summary>
        public Window_LED_Function(App App_Content)
        {
            InitializeComponent();
            this.App_Content = App_Content;
            // Reg dispaly setting change event.
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            // Read Color Resource.
            ResourceDictionary ColorSkinResource = new ResourceDictionary();
            // The path puts App.strColorSkin in front of the file name, e.g. a skin value of
            // "Dark" gives Resources/DarkComboBox_LED.xaml. If assigning Source throws, the
            // constructor returns without merging, and the window keeps only its own resources.
            try
            {
                ColorSkinResource.Source = new Uri("Resources/" + App.strColorSkin + "ComboBox_LED.xaml", UriKind.RelativeOrAbsolute);
            }
            catch (Exception) { return; }
            if (ColorSkinResource.Source != null)
            {
                this.Resources.MergedDictionaries.Add(ColorSkinResource);
            }
        }

        /// <summary>
        /// Move window.
        /// </summary>
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left mouse button is down, so this must be called from
            // a left-button press handler.
            this.DragMove();
        }

        #region Base Fucntion
        /// <summary>
        /// Sets the master switch from CCLED before the rows exist. If that assignment raises
        /// Checked, WIsLoaded is still false, so the one-second overlay does not run during the
        /// first load.
        /// </summary>
        private void Canvas_Loaded(object sender, RoutedEventArgs e)
        {
            CheckBox_EnableSwitch.IsChecked = CCLED.AllSwitch;
            // Builds the rows and checks the stored part, which fires RadioButton_Checked and
            // loads that part into the controls before the handlers are allowed to touch the
            // panel.
            ParseDataToUI();
            WIsLoaded = true;
        }
        /// <summary>
        /// Process operating while the window is closing.
        /// </summary>
        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is cancelled, so the window is only hidden and can be shown again with its
            // rows intact. Button_Close_Click does not read its arguments, which is why nulls are
            // passed.
            e.Cancel = true;
            Button_Close_Click(null, null);
        }

        /// <summary>
        /// Real time change MainViewBox size while display setting change.
        /// </summary>
        private void DisplayChangeUpdateUISize()
        {
            // Refreshes App's resolution and DPI values first, because the sizes below read
            // App.dScaling. The view box is twice the base size times the scale, e.g. a base width
            // of 400 at scaling 1.25 gives 400 × 1.25 × 2 = 1000. The window then takes the same
            // width and height.
            App.GetResolutionAndDpi(this);
            this.MainViewBox.Width = App.LEDBigWindowViewSize.Width * App.dScaling * 2;
            this.MainViewBox.Height = App.LEDBigWindowViewSize.Height * App.dScaling * 2;
            this.Width = MainViewBox.Width;
            this.Height = MainViewBox.Height;

        }
        /// <summary>
        /// Recomputes the window size whenever the resolution or DPI changes, using the same path
        /// as Window_Loaded.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            DisplayChangeUpdateUISize();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DisplayChangeUpdateUISize();
        }

        /// <summary>
        /// Runs on the WMI watcher thread and does nothing unless DataCenter.FN_LED is set. The
        /// parser reloads here, off the UI thread. If the rows already exist, a queued step then
        /// syncs the master switch and re-checks the stored part, so the controls show the reloaded
        /// values.
        /// </summary>
        internal void RegEvent_LEDWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            if (DataCenter.FN_LED)
            {
                Console.WriteLine("RegEvent_LEDWatcher_EventArrived");
                CLEDParser.LoadData();
                if (WIsLoaded)
                {
                    Application.Current.Dispatcher.BeginInvoke(new UpdateUI(() =>
                    {
                        CheckBox_EnableSwitch.IsChecked = CCLED.AllSwitch;
                        // The row is looked up by Tag, not by position, because some parts have no
                        // row. A negative result means the stored part is not listed and nothing
                        // is re-selected.
                        int SelectRow = FindRowPosition(CLEDParser.SelectIndex);
                        if (SelectRow > -1)
                        {
                            if (StackPanel_Item.Children[SelectRow] is RadioButton)
                            {
                                // Setting IsChecked on a row that is already checked raises no
                                // Checked event. In that case the event is raised by hand, which
                                // forces RadioButton_Checked to re-read the part.
                                if ((StackPanel_Item.Children[SelectRow] as RadioButton).IsChecked.Value)
                                    (StackPanel_Item.Children[SelectRow] as RadioButton).RaiseEvent(new RoutedEventArgs(RadioButton.CheckedEvent));
                                else
                                    (StackPanel_Item.Children[SelectRow] as RadioButton).IsChecked = true;
                            }
                            else if (StackPanel_Item.Children[SelectRow] is Canvas)
                            {
                                // Extend parts sit inside a Canvas whose first child is the radio
                                // button, as ParseDataToUI builds them.
                                if ((StackPanel_Item.Children[SelectRow] as Canvas).Children[0] is RadioButton)
                                {
                                    if (((StackPanel_Item.Children[SelectRow] as Canvas).Children[0] as RadioButton).IsChecked.Value)
                                        ((StackPanel_Item.Children[SelectRow] as Canvas).Children[0] as RadioButton).RaiseEvent(new RoutedEventArgs(RadioButton.CheckedEvent));
                                    else
                                        ((StackPanel_Item.Children[SelectRow] as Canvas).Children[0] as RadioButton).IsChecked = true;
                                }
                            }
                        }
                    }));
                }
                // Called on the watcher thread straight after the UI step is queued, so it can run
                // before that step does.
                CCLED.NotifyChange();
            }
        }

        /// <summary>
        /// Handles USB plug and unplug events from WMI. DyamicVerifyDevice updates List_PartItem
        /// for the device ID and returns the affected index. A negative result skips all UI work.
        /// </summary>
        internal void USBEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            int UIndex = -1;
            // The WMI class name tells creation apart from deletion; any other event class falls
            // through to the default case and is ignored.
            switch (e.NewEvent.ClassPath.ClassName)
            {
                case "__InstanceCreationEvent":
                    {
                        // UIndex1 and UIndex2 are separate locals so that each queued lambda
                        // captures its own index rather than the shared UIndex.
                        int UIndex1 = UIndex = CLEDParser.DyamicVerifyDevice(EnumDeviceAction.Insert, CWatcher.GetUSBPNPDeviceID(e));
                        if (UIndex > -1) //NewEvent is has into List_PartItem
                        {
                            Application.Current.Dispatcher.BeginInvoke(new UpdateUI(() =>
                            {
                                // Runs only when App.bGamingSupportLED is set and at least one
                                // part exists. If the first part's ItemType contains an M or a V,
                                // FNStatus marks LED support on and the LED button on
                                // window_Combo_2 is shown.
                                if (App.bGamingSupportLED && CLEDParser.List_PartItem.Count > 0)
                                {
                                    if (CLEDParser.List_PartItem[0].ItemType.IndexOf("M") > -1 || CLEDParser.List_PartItem[0].ItemType.IndexOf("V") > -1)
                                    {
                                        DataCenter.FNStatus = new byte[] { 0x01, 0x01 };
                                        App_Content.window_Combo_2.DisplayLEDBTN(true);
                                    }
                                }
                                // Only when the rows exist, a new row is appended at the end with
                                // its Tag set to the returned index. It is added as a bare radio
                                // button even if the part's name contains Extend, unlike in
                                // ParseDataToUI.
                                if (WIsLoaded)
                                {
                                    RadioButton RadioButton_Item;
                                    switch (CWatcher.GetUSBPNPDeviceID(e))
                                    {
                                        // For these two device IDs the row is visible only while a
                                        // process named cue is running, which matches
                                        // ParseDataToUI leaving such parts out when no such
                                        // process exists.
                                        case "VID_1B1C&PID_1B20":
                                        case "VID_1B1C&PID_1B1E":
                                            RadioButton_Item = CreateRadioButton(UIndex1);
                                            RadioButton_Item.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                            if (Process.GetProcessesByName("cue").Length != 0)
                                                RadioButton_Item.Visibility = Visibility.Visible;
                                            else
                                                RadioButton_Item.Visibility = Visibility.Collapsed;
                                            StackPanel_Item.Children.Add(RadioButton_Item);
                                            break;
                                        default:
                                            RadioButton_Item = CreateRadioButton(UIndex1);
                                            RadioButton_Item.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                            StackPanel_Item.Children.Add(RadioButton_Item);
                                            break;
                                    }
                                }
                                // Runs at the end of the queued step, after any new row has been
                                // added.
                                CCLED.NotifyChange();
                            }));
                        }
                    }
                    break;
                case "__InstanceDeletionEvent":
                    {
                        int UIndex2 = UIndex = CLEDParser.DyamicVerifyDevice(EnumDeviceAction.Remove, CWatcher.GetUSBPNPDeviceID(e));
                        if (UIndex > -1) //NewEvent is has into List_PartItem
                        {
                            Application.Current.Dispatcher.BeginInvoke(new UpdateUI(() =>
                            {
                                // With no parts left, FNStatus marks the LED feature off and the
                                // LED button on window_Combo_2 is hidden; no rows are touched in
                                // this branch.
                                if (CLEDParser.List_PartItem.Count == 0)
                                {
                                    // Need notice GameZone be close LED function.
                                    DataCenter.FNStatus = new byte[] { 0x01, 0x00 };
                                    App_Content.window_Combo_2.DisplayLEDBTN(false);
                                }
                                else
                                {
                                    // Both the window and the parser fall back to the first part,
                                    // because the removed part may have been the selected one.
                                    CurrentIndex = CLEDParser.SelectIndex = 0;
                                    if (WIsLoaded)
                                    {
                                        // The removed part's row is found by its old Tag before
                                        // the Tags are renumbered below. If the part had no row,
                                        // nothing is removed.
                                        int RemoveRow = FindRowPosition(UIndex2);
                                        if (RemoveRow > -1)
                                            StackPanel_Item.Children.RemoveAt(RemoveRow);
                                        // List_PartItem lost the entry at UIndex2, so every row
                                        // Tag above it drops by one and again matches its
                                        // List_PartItem index.
                                        for (int i = 0; i < StackPanel_Item.Children.Count; i++)
                                            if (StackPanel_Item.Children[i] is RadioButton && Convert.ToInt32((StackPanel_Item.Children[i] as RadioButton).Tag) > UIndex2)
                                                (StackPanel_Item.Children[i] as RadioButton).Tag = Convert.ToInt32((StackPanel_Item.Children[i] as RadioButton).Tag) - 1;
                                        // Panel child 0 is re-checked. Raising Checked by hand
                                        // covers a row that is already checked, so that
                                        // RadioButton_Checked reloads CurrentStatus for it.
                                        if ((StackPanel_Item.Children[0] as RadioButton).IsChecked.Value)
                                            (StackPanel_Item.Children[0] as RadioButton).RaiseEvent(new RoutedEventArgs(RadioButton.CheckedEvent));
                                        else
                                            (StackPanel_Item.Children[0] as RadioButton).IsChecked = true;
                                    }
                                    // Runs whether or not the rows exist, after SelectIndex has
                                    // been reset to 0.
                                    CLEDParser.ParseColorValue();
                                }
                                CCLED.NotifyChange();
                            }));
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// If the window has loaded, shows cvAnimation for one second. It then lifts Canvas_Mask
        /// off the controls and sets CCLED.AllSwitch. With Support_ASUS_MB, the first V01 part
        /// whose LED effects are on has its stored color sent through MB.
        /// </summary>
        private void CheckBox_EnableSwitch_Checked(object sender, RoutedEventArgs e)
        {
            if (WIsLoaded)
            {
                cvAnimation.Visibility = Visibility.Visible;
                // Any pending hide thread is aborted before a new one starts, so rapid toggling
                // does not leave several threads racing to hide the overlay.
                if (Thread_Animation != null)
                    Thread_Animation.Abort();
                Thread_Animation = new Thread(RunAnimation);
                Thread_Animation.Start();
            }
            Canvas_Mask.Visibility = Visibility.Collapsed;
            CCLED.AllSwitch = true;
            if (App_Content.Support_ASUS_MB)
            {
                for (int i = 0; i < CLEDParser.List_PartItem.Count; i++)
                {
                    if (CLEDParser.List_PartItem[i].ItemType == "V01" && CLEDParser.List_PartItem[i].LEDEffect)
                    {
                        // The service is stopped if it is running. Any exception, such as a
                        // missing service, is swallowed, and the MB call below still runs.
                        ServiceController sequenceTask = new ServiceController("AsRogAuraService");
                        try
                        {
                            if (sequenceTask.Status.Equals(ServiceControllerStatus.Running))
                                sequenceTask.Stop();
                        }
                        catch { }
                        // Maps the part's selected style to an MB call with CurrentR, CurrentG and
                        // CurrentB cast to byte, e.g. 255,0,0 stays 255,0,0. Styles other than
                        // these three send nothing.
                        switch (CLEDParser.List_PartItem[i].Style.Style[CLEDParser.List_PartItem[i].Style.SelectIndex])
                        {
                            case EnumStyle.Trigger_Static:
                                MB.AuraNoanimation((byte)CLEDParser.List_PartItem[i].CurrentR, (byte)CLEDParser.List_PartItem[i].CurrentG, (byte)CLEDParser.List_PartItem[i].CurrentB);
                                break;
                            case EnumStyle.Trigger_Pulse:
                                MB.AuraBreathing((byte)CLEDParser.List_PartItem[i].CurrentR, (byte)CLEDParser.List_PartItem[i].CurrentG, (byte)CLEDParser.List_PartItem[i].CurrentB);
                                break;
                            case EnumStyle.Trigger_Flicker:
                                MB.AuraFlashing((byte)CLEDParser.List_PartItem[i].CurrentR, (byte)CLEDParser.List_PartItem[i].CurrentG, (byte)CLEDParser.List_PartItem[i].CurrentB);
                                break;
                        }
                        // This break leaves the for loop, so at most one part is sent.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread. The sleep sets how long cvAnimation stays visible, and the
        /// hide is queued on this window's dispatcher because WPF elements may only be changed on
        /// their own thread.
        /// </summary>
        private void RunAnimation()
        {
            Thread.Sleep(1000);
            this.Dispatcher.BeginInvoke(new UpdateUI(ShowAnimation), null);
        }

        public void ShowAnimation()
        {
            cvAnimation.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Covers the controls with Canvas_Mask and turns AllSwitch off. With Support_ASUS_MB, MB
        /// is given 0,0,0, which blanks the color instead of stopping the service.
        /// </summary>
        private void CheckBox_EnableSwitch_Unchecked(object sender, RoutedEventArgs e)
        {
            Canvas_Mask.Visibility = Visibility.Visible;
            CCLED.AllSwitch = false;
            if (App_Content.Support_ASUS_MB)
                MB.AuraNoanimation(0, 0, 0);
        }

        #endregion

        #region data control function

        /// <summary>
        /// The Tag holds the List_PartItem index. CurrentStatus has to be loaded first, because the
        /// combo presets in SynchronizeMainUI fire ComboBoxMain_SelectionChanged, which writes into
        /// CurrentStatus. The palette mode is picked last, from the settled values, and only then
        /// is the color view redrawn.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            SynchronizeListData(Convert.ToInt32((sender as RadioButton).Tag));
            SynchronizeMainUI();
            SynchronizeColorPalette();
            ColorPalette.UpdateColorView();
        }

        private void Button_JLED_Click(object sender, RoutedEventArgs e)
        {
            SetCalibration();
        }

        /// <summary>
        /// Sets CCLED.JLEDStatus to "1" and places the calibration dialog 190 pixels right of and
        /// 137 below this window's top-left corner. InitialUI runs before ShowDialog, which blocks
        /// until the dialog closes.
        /// </summary>
        public void SetCalibration()
        {
            CCLED.JLEDStatus = "1";
            App_Content.window_LED_JLED.Left = this.Left + 190;
            App_Content.window_LED_JLED.Top = this.Top + 137;
            App_Content.window_LED_JLED.InitialUI();
            App_Content.window_LED_JLED.ShowDialog();
        }

        /// <summary>
        /// One handler serves every combo and branches on the control's Name, so a renamed combo
        /// needs matching case strings here and in SetComboBoxItems. A SelectedIndex of -1, which
        /// Items.Clear in SetComboBoxItems produces, is ignored, so CurrentStatus keeps its value.
        /// </summary>
        private void ComboBoxMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as ComboBox).SelectedIndex > -1)
            {
                switch ((sender as ComboBox).Name)
                {
                    case "ComboBox_ControlByPELRAVEL":
                        switch ((sender as ComboBox).SelectedIndex)
                        {
                            // The first entry disables the effects and style combos; the second
                            // enables effects again, and enables Style only if it has items and
                            // LED effects are on.
                            case 0:
                                this.CurrentStatus.ControlByPELRAVEL = 2;
                                ComboBox_LEDEffects.IsEnabled = false;
                                ComboBox_Style.IsEnabled = false;
                                break;
                            case 1:
                                this.CurrentStatus.ControlByPELRAVEL = 1;
                                ComboBox_LEDEffects.IsEnabled = true;
                                if (ComboBox_Style.Items.Count > 0)
                                    ComboBox_Style.IsEnabled = this.CurrentStatus.LEDEffects;
                                break;
                        }
                        break;
                    case "ComboBox_LEDEffects":
                        switch ((sender as ComboBox).SelectedIndex)
                        {
                            // Effects off disables Style and both extend combos. Effects on
                            // enables Style when it has items and ExtendEffects always, while
                            // ExtendStyle follows the extend switch.
                            case 0:
                                this.CurrentStatus.LEDEffects = false;
                                ComboBox_Style.IsEnabled = false;
                                ComboBox_ExtendStyle.IsEnabled = false;
                                ComboBox_ExtendEffects.IsEnabled = false;
                                break;
                            case 1:
                                this.CurrentStatus.LEDEffects = true;
                                if (ComboBox_Style.Items.Count > 0)
                                    ComboBox_Style.IsEnabled = true;
                                ComboBox_ExtendStyle.IsEnabled = this.CurrentStatus.ExtendEffects;
                                ComboBox_ExtendEffects.IsEnabled = true;
                                break;
                        }
                        break;
                    // Any style after the first resets the extend style to its first entry, and a
                    // non-zero extend style resets Style to 0. The second handler then sees index
                    // 0, so the pair settles after one round.
                    case "ComboBox_Style":
                        this.CurrentStatus.StyleIndex = (sender as ComboBox).SelectedIndex;
                        if (this.CurrentStatus.StyleIndex > 0)
                            ComboBox_ExtendStyle.SelectedIndex = 0;
                        break;
                    // A music index above 0 locks the effects and style combos. Index 0 unlocks
                    // effects, and Style follows the LED effects setting.
                    case "ComboBox_MusicStyle":
                        this.CurrentStatus.MusicStyleIndex = (sender as ComboBox).SelectedIndex;
                        if (this.CurrentStatus.MusicStyleIndex > 0)
                        {
                            ComboBox_LEDEffects.IsEnabled = false;
                            ComboBox_Style.IsEnabled = false;
                        }
                        else
                        {
                            ComboBox_LEDEffects.IsEnabled = true;
                            ComboBox_Style.IsEnabled = this.CurrentStatus.LEDEffects;
                        }
                        break;
                    // The extend switch only enables or disables ExtendStyle; the palette reads
                    // the new value below.
                    case "ComboBox_ExtendEffects":
                        switch ((sender as ComboBox).SelectedIndex)
                        {
                            case 0:
                                this.CurrentStatus.ExtendEffects = false;
                                ComboBox_ExtendStyle.IsEnabled = false;
                                break;
                            case 1:
                                this.CurrentStatus.ExtendEffects = true;
                                ComboBox_ExtendStyle.IsEnabled = true;
                                break;
                        }
                        break;
                    case "ComboBox_ExtendStyle":
                        this.CurrentStatus.ExtendIndex = (sender as ComboBox).SelectedIndex;
                        if (this.CurrentStatus.ExtendIndex != 0)
                            ComboBox_Style.SelectedIndex = 0;
                        break;
                    // The four DS300 combos store their raw indices, e.g. Fast in the lighting
                    // list is stored as 3.
                    case "ComboBox_DSMouseLogo":
                        this.CurrentStatus.LogoSwitch = (sender as ComboBox).SelectedIndex;
                        break;
                    case "ComboBox_DSMouseDPI":
                        this.CurrentStatus.DPISwitch = (sender as ComboBox).SelectedIndex;
                        break;
                    case "ComboBox_DSMouseIntensity":
                        this.CurrentStatus.Intensity = (sender as ComboBox).SelectedIndex;
                        break;
                    case "ComboBox_DSMouseLightingEffects":
                        this.CurrentStatus.LightingEffects = (sender as ComboBox).SelectedIndex;
                        break;
                }
                // Every accepted change re-picks the palette mode, e.g. turning LED effects off
                // can leave the palette disabled.
                SynchronizeColorPalette();
            }
        }
        #endregion
        #region Button Apply & Close & Initial UI
        /// <summary>
        /// Writes CurrentStatus and the palette values into the parser, then redraws the color view
        /// except for the DS300 part, then saves. With Support_ASUS_MB, the selected part's color
        /// goes to MB when that part is the first V01 or V02 in the list.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            this.SynchronizeApplyData();
            if (CLEDParser.SelectIndex != CLEDParser.DS300Index)
                ColorPalette.UpdateColorView();
            CLEDParser.SaveData();
            if (App_Content.Support_ASUS_MB)
            {
                for (int i = 0; i < CLEDParser.List_PartItem.Count; i++)
                {
                    // Only the first V01 or V02 part is examined. If it is not the selected part
                    // nothing is sent, and the break still ends the loop.
                    if (CLEDParser.List_PartItem[i].ItemType == "V01" || CLEDParser.List_PartItem[i].ItemType == "V02")
                    {
                        if (i == CLEDParser.SelectIndex)
                        {
                            ServiceController sequenceTask = new ServiceController("AsRogAuraService");
                            try
                            {
                                if (sequenceTask.Status.Equals(ServiceControllerStatus.Running))
                                    sequenceTask.Stop();
                            }
                            catch (Exception) { }
                            // With LED effects off the board is sent 0,0,0. With effects on, only
                            // the three listed styles send anything.
                            if (CLEDParser.List_PartItem[i].LEDEffect)
                            {
                                switch (CLEDParser.List_PartItem[i].Style.Style[CLEDParser.List_PartItem[i].Style.SelectIndex])
                                {
                                    case EnumStyle.Trigger_Static:
                                        MB.AuraNoanimation((byte)CLEDParser.List_PartItem[i].CurrentR, (byte)CLEDParser.List_PartItem[i].CurrentG, (byte)CLEDParser.List_PartItem[i].CurrentB);
                                        break;
                                    case EnumStyle.Trigger_Pulse:
                                        MB.AuraBreathing((byte)CLEDParser.List_PartItem[i].CurrentR, (byte)CLEDParser.List_PartItem[i].CurrentG, (byte)CLEDParser.List_PartItem[i].CurrentB);
                                        break;
                                    case EnumStyle.Trigger_Flicker:
                                        MB.AuraFlashing((byte)CLEDParser.List_PartItem[i].CurrentR, (byte)CLEDParser.List_PartItem[i].CurrentG, (byte)CLEDParser.List_PartItem[i].CurrentB);
                                        break;
                                }
                            }
                            else
                                MB.AuraNoanimation(0, 0, 0);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Both toggle buttons for this window are reset so they match the hidden state; the window
        /// is hidden, not closed.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            App_Content.window_Combo_2.SetToggleBtnState("Style_Button_LED", false);
            App_Content.window_Function_Select.SetToggleBtnState("Style_Button_LED", false);
            Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Fills the fixed combos, builds one row per listed part, and checks the stored selection.
        /// The DS300 combos are filled only here, by appending, so this method expects to run once
        /// per window. StackPanel_Item, by contrast, is cleared first.
        /// </summary>
        public void ParseDataToUI()
        {
            StackPanel_Item.Children.Clear();
            ComboBox_ControlByPELRAVEL.Items.Add(Convert.ToString(TryFindResource("StringDataOff")));
            ComboBox_ControlByPELRAVEL.Items.Add(Convert.ToString(TryFindResource("StringDataOn")));
            ComboBox_LEDEffects.Items.Add(Convert.ToString(TryFindResource("StringDataOff")));
            ComboBox_LEDEffects.Items.Add(Convert.ToString(TryFindResource("StringDataOn")));
            ComboBox_ExtendEffects.Items.Add(Convert.ToString(TryFindResource("StringDataOff")));
            ComboBox_ExtendEffects.Items.Add(Convert.ToString(TryFindResource("StringDataOn")));
            ComboBox_DSMouseLogo.Items.Add(Convert.ToString(TryFindResource("StringDataOff")));
            ComboBox_DSMouseLogo.Items.Add(Convert.ToString(TryFindResource("StringDataOn")));
            ComboBox_DSMouseDPI.Items.Add(Convert.ToString(TryFindResource("StringDataOff")));
            ComboBox_DSMouseDPI.Items.Add(Convert.ToString(TryFindResource("StringDataOn")));
            // These labels are literal rather than resources, and their positions are the stored
            // DS300 values, e.g. Low is 2.
            ComboBox_DSMouseIntensity.Items.Add("High");
            ComboBox_DSMouseIntensity.Items.Add("Middle");
            ComboBox_DSMouseIntensity.Items.Add("Low");
            ComboBox_DSMouseLightingEffects.Items.Add("Steady");
            ComboBox_DSMouseLightingEffects.Items.Add("Slow");
            ComboBox_DSMouseLightingEffects.Items.Add("Middle");
            ComboBox_DSMouseLightingEffects.Items.Add("Fast");
            this.ColorPalette.SetColorText(Convert.ToString(TryFindResource("StringDataLEDNew")), Convert.ToString(TryFindResource("StringDataLEDCurrent")));
            // The palette starts with circle radius 0 and brightness offset 0.5 with RGB display
            // off, the same values used elsewhere for a disabled palette.
            this.ColorPalette.SetColorData(true, 0, 0.5, false, false);

            for (int i = 0; i < CLEDParser.List_PartItem.Count; i++)
            {
                // Parts with these two device IDs get no row unless a cue process is running. This
                // is one reason row positions and List_PartItem indices can differ.
                if (CLEDParser.List_PartItem[i].MainDevice == "VID_1B1C&PID_1B20" || CLEDParser.List_PartItem[i].MainDevice == "VID_1B1C&PID_1B1E")
                {
                    if (Process.GetProcessesByName("cue").Length == 0)
                        continue;
                }
                RadioButton RadioButton_Item = CreateRadioButton(i);
                // Parts whose ShowName contains "Extend" are wrapped in a 195-by-39 Canvas with a
                // calibration button. The radio button must stay the Canvas's first child, because
                // FindRowPosition and the event handlers read Children[0].
                if (CLEDParser.List_PartItem[i].ShowName.Contains("Extend"))
                {
                    Canvas Canvas_Item = new Canvas() { Width = 195, Height = 39, Margin = new Thickness(45, 2, 0, 0) };
                    Canvas_Item.Children.Add(RadioButton_Item);
                    Button Button_JLED = new Button() { Style = FindResource("Style_Button_JLED") as System.Windows.Style };
                    Button_JLED.Click += new RoutedEventHandler(Button_JLED_Click);
                    Canvas_Item.Children.Add(Button_JLED);
                    StackPanel_Item.Children.Add(Canvas_Item);
                }
                else
                {
                    RadioButton_Item.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    StackPanel_Item.Children.Add(RadioButton_Item);
                }
            }
            // If the stored selection has no row, both SelectIndex and the row fall back to 0.
            // Checking the row fires RadioButton_Checked, which loads that part into the controls.
            int SelectRow = FindRowPosition(CLEDParser.SelectIndex);
            if (SelectRow < 0)
            {
                CLEDParser.SelectIndex = 0;
                SelectRow = 0;
            }
            if (StackPanel_Item.Children[SelectRow] is RadioButton)
                (StackPanel_Item.Children[SelectRow] as RadioButton).IsChecked = true;
            else if (StackPanel_Item.Children[SelectRow] is Canvas)
            {
                if ((StackPanel_Item.Children[SelectRow] as Canvas).Children[0] is RadioButton)
                    ((StackPanel_Item.Children[SelectRow] as Canvas).Children[0] as RadioButton).IsChecked = true;
            }
        }

        /// <summary>
        /// Returns the StackPanel_Item position of the row whose Tag is the given List_PartItem
        /// index, or -1 when that part has no row.
        /// </summary>
        private int FindRowPosition(int ListIndex)
        {
            for (int i = 0; i < StackPanel_Item.Children.Count; i++)
            {
                RadioButton Row = StackPanel_Item.Children[i] as RadioButton;
                // A Canvas row is searched through its first child, and an empty Canvas is
                // skipped.
                if (Row == null && StackPanel_Item.Children[i] is Canvas && (StackPanel_Item.Children[i] as Canvas).Children.Count > 0)
                    Row = (StackPanel_Item.Children[i] as Canvas).Children[0] as RadioButton;
                if (Row != null && Convert.ToInt32(Row.Tag) == ListIndex)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Every row shares the same GroupName, so checking one unchecks the rest. The style is
        /// chosen from the part's first DeviceName, and a few cases also change the size, e.g.
        /// SLI_16 drops its margin to 0, and GE rows are 240 wide at a left margin of 25.5.
        /// </summary>
        private RadioButton CreateRadioButton(int TagIndex)
        {
            RadioButton RadioButton_Item = new RadioButton() { Width = 161, Height = 39, Margin = new Thickness(66, 2, 0, 0), GroupName = "RadioButtonItem" };
            RadioButton_Item.Tag = TagIndex;
            RadioButton_Item.Checked += new RoutedEventHandler(RadioButton_Checked);
            switch (CLEDParser.List_PartItem[TagIndex].DeviceName[0])
            {
                case EnumDeviceName.Audio:
                    RadioButton_Item.Style = this.FindResource("Style_RadioButton_Audio") as System.Windows.Style;
                    break;
                case EnumDeviceName.Logo:
                    RadioButton_Item.Style = this.FindResource("Style_RadioButton_Logo") as System.Windows.Style;
                    break;
                case EnumDeviceName.MB_Function:
                    RadioButton_Item.Style = this.FindResource("Style_RadioButton_MBFunction") as System.Windows.Style;
                    break;
                case EnumDeviceName.MB_Gaming:
                    RadioButton_Item.Style = this.FindResource("Style_RadioButton_MBGaming") as System.Windows.Style;
                    break;
                case EnumDeviceName.MB_IOCover:
                    RadioButton_Item.Style = this.FindResource("Style_RadioButton_MBIOCover") as System.Windows.Style;
                    break;
                case EnumDeviceName.MB_MysticLight:
                    RadioButton_Item.Style = this.FindResource("Style_RadioButton_MBMysticLight") as System.Windows.Style;
                    break;
                case EnumDeviceName.MB_LeftTrack:
                    RadioButton_Item.Style = this.FindResource("Style_RadioButton_MBLeftTrack") as System.Windows.Style;
                    break;
                case EnumDeviceName.MB_RightTrack:
                    RadioButton_Item.Style = this.FindResource("Style_RadioButton_MBRightTrack") as System.Windows.Style;
                    break;
                case EnumDeviceName.MOS:
                    RadioButton_Item.Style = this.FindResource("Style_RadioButton_MOS") as System.Windows.Style;
                    break;
                case EnumDeviceName.PCIE:
                    RadioButton_Item.Style = this.FindResource("Style_RadioButton_PCIE") as System.Windows.Style;
                    break;
                case EnumDeviceName.SLI_16:
                    RadioButton_Item.Margin = new Thickness(0);
                    RadioButton_Item.Style = this.FindResource("Style_RadioButton_ExtendLED") as System.Windows.Style;
                    break;
                case EnumDeviceName.SLI_Bridge:
                    RadioButton_Item.Style = this.FindResource("Style_RadioButton_SLI") as System.Windows.Style;
                    break;
                case EnumDeviceName.Vigor:
                case EnumDeviceName.Vigor_1:
                case EnumDeviceName.Vigor_2:
                case EnumDeviceName.Vigor_3:
                    // Vigor parts pick a style by ItemType prefix: a leading V gives Normal, and a
                    // leading SV gives a 111-wide Mini row at a left margin of 91. Any other
                    // prefix sets no style.
                    if (CLEDParser.List_PartItem[TagIndex].ItemType.IndexOf("V") == 0)
                        RadioButton_Item.Style = this.FindResource("Style_RadioButton_Normal") as System.Windows.Style;
                    else if (CLEDParser.List_PartItem[TagIndex].ItemType.IndexOf("SV") == 0)
                    {
                        RadioButton_Item.Width = 111;
                        RadioButton_Item.Margin = new Thickness(91, 2, 0, 0);
                        RadioButton_Item.Style = this.FindResource("Style_RadioButton_Mini") as System.Windows.Style;
                    }
                    break;
                case EnumDeviceName.GE75:
                case EnumDeviceName.GE72:
                case EnumDeviceName.GE62:
                    //Make ui fit, need change while new product add.
                    RadioButton_Item.Width = 240;
                    RadioButton_Item.Margin = new Thickness(25.5, 2, 0, 0);
                    RadioButton_Item.Style = this.FindResource("Style_RadioButton_Large") as System.Windows.Style;
                    break;
                default:
                    RadioButton_Item.Style = this.FindResource("Style_RadioButton_Normal") as System.Windows.Style;
                    break;
            }
            // Spaces, dots and hyphens are stripped because an element Name must be a valid
            // identifier, e.g. "Part A-1.2" gives RadioButton_PartA12.
            RadioButton_Item.Name = "RadioButton_" + CLEDParser.List_PartItem[TagIndex].ShowName.Replace(" ", "").Replace(".", "").Replace("-", "");
            RadioButton_Item.Content = CLEDParser.List_PartItem[TagIndex].ShowName;
            return RadioButton_Item;
        }

        /// <summary>
        /// CurrentStatus is replaced rather than reused, so any field a branch does not set stays
        /// 0, false or null. For the DS300 part only its four switches and the palette radius and
        /// brightness are copied, while other parts also bring their style indices, switches, RGB
        /// flags and grid index.
        /// </summary>
        private void SynchronizeListData(int In_CurrentIndex)
        {
            this.CurrentIndex = In_CurrentIndex;
            this.CurrentStatus = new CCurrentStatus();
            if (CurrentIndex == CLEDParser.DS300Index)
            {
                this.CurrentStatus.LogoSwitch = CLEDParser.DS300.LogoSwitch;
                this.CurrentStatus.DPISwitch = CLEDParser.DS300.DPISwitch;
                this.CurrentStatus.Intensity = CLEDParser.DS300.Intensity;
                this.CurrentStatus.LightingEffects = CLEDParser.DS300.LightingEffects;
                this.ColorPalette.CurrentCircleR = CLEDParser.List_PartItem[CLEDParser.DS300Index].CurrentCircleR;
                this.ColorPalette.BrightnessOffest = CLEDParser.List_PartItem[CLEDParser.DS300Index].BrightnessOffest;
            }
            else
            {
                this.CurrentStatus.ItemType = CLEDParser.List_PartItem[this.CurrentIndex].ItemType;
                this.CurrentStatus.ControlByPELRAVEL = CLEDParser.List_PartItem[this.CurrentIndex].ControlByPELRAVEL;
                this.CurrentStatus.LEDEffects = CLEDParser.List_PartItem[this.CurrentIndex].LEDEffect;
                this.CurrentStatus.StyleIndex = CLEDParser.List_PartItem[this.CurrentIndex].Style.SelectIndex;
                this.CurrentStatus.MusicStyleIndex = CLEDParser.List_PartItem[this.CurrentIndex].MusicStyle.SelectIndex;
                this.CurrentStatus.ExtendEffects = CLEDParser.List_PartItem[this.CurrentIndex].ExtendEffects;
                this.CurrentStatus.ExtendIndex = CLEDParser.List_PartItem[this.CurrentIndex].ExtendStyle.SelectIndex;
                this.ColorPalette.CurrentCircleR = CLEDParser.List_PartItem[this.CurrentIndex].CurrentCircleR;
                this.ColorPalette.BrightnessOffest = CLEDParser.List_PartItem[this.CurrentIndex].BrightnessOffest;
                this.ColorPalette.ShowColorRGB = CLEDParser.List_PartItem[this.CurrentIndex].ShowColorRGB;
                this.ColorPalette.ColorRGBStatus = CLEDParser.List_PartItem[this.CurrentIndex].ColorRGBStatus;
                this.ColorPalette.GridViewSelectIndex = CLEDParser.List_PartItem[this.CurrentIndex].GridViewSelectIndex;
            }
        }

        /// <summary>
        /// For the DS300 part, its four combos are preset and its panel replaces the main one;
        /// ExtendStyle is still refilled for it. Other parts go through SetComboBoxItems in a fixed
        /// order.
        /// </summary>
        private void SynchronizeMainUI()
        {
            if (CurrentIndex == CLEDParser.DS300Index)
            {
                this.ComboBox_DSMouseLogo.SelectedIndex = this.CurrentStatus.LogoSwitch;
                this.ComboBox_DSMouseDPI.SelectedIndex = this.CurrentStatus.DPISwitch;
                this.ComboBox_DSMouseIntensity.SelectedIndex = this.CurrentStatus.Intensity;
                this.ComboBox_DSMouseLightingEffects.SelectedIndex = this.CurrentStatus.LightingEffects;
                this.StackPanel_MainControl.Visibility = Visibility.Collapsed;
                this.StackPanel_DSControl.Visibility = Visibility.Visible;
                this.SetComboBoxItems(ComboBox_ExtendStyle, CLEDParser.List_PartItem[CurrentIndex].ExtendStyle.Text, CurrentIndex);
            }
            else
            {
                // Keep this order. LEDEffects goes first so Style and ExtendEffects see its new
                // index, and ExtendEffects comes before ExtendStyle because ExtendStyle's
                // IsEnabled reads it. ControlByPELRAVEL comes last so that "Off" there can disable
                // LEDEffects and Style after the earlier calls enabled them.
                this.SetComboBoxItems(ComboBox_LEDEffects, new System.Collections.Generic.List<String>() { Convert.ToString(TryFindResource("StringDataOff")), Convert.ToString(TryFindResource("StringDataOn")) }, CurrentIndex);
                this.SetComboBoxItems(ComboBox_Style, CLEDParser.List_PartItem[CurrentIndex].Style.Text, CurrentIndex);
                // A music style list of exactly two entries is shown with the Off and On labels
                // instead of its own names.
                if (CLEDParser.List_PartItem[CurrentIndex].MusicStyle.Style.Count == 2)
                    this.SetComboBoxItems(ComboBox_MusicStyle, new System.Collections.Generic.List<String>() { Convert.ToString(TryFindResource("StringDataOff")), Convert.ToString(TryFindResource("StringDataOn")) }, CurrentIndex);
                else
                    this.SetComboBoxItems(ComboBox_MusicStyle, CLEDParser.List_PartItem[CurrentIndex].MusicStyle.Text, CurrentIndex);
                this.SetComboBoxItems(ComboBox_ExtendEffects, new System.Collections.Generic.List<String>() { Convert.ToString(TryFindResource("StringDataOff")), Convert.ToString(TryFindResource("StringDataOn")) }, CurrentIndex);
                this.SetComboBoxItems(ComboBox_ExtendStyle, CLEDParser.List_PartItem[CurrentIndex].ExtendStyle.Text, CurrentIndex);
                // Only T01 and T03 parts show the ControlByPELRAVEL switch. Hidden keeps its
                // 40-pixel slot in the stack.
                if (CLEDParser.List_PartItem[CurrentIndex].ItemType.Equals("T01") || CLEDParser.List_PartItem[CurrentIndex].ItemType.Equals("T03"))
                    this.SetComboBoxItems(ComboBox_ControlByPELRAVEL, new System.Collections.Generic.List<String>() { Convert.ToString(TryFindResource("StringDataOff")), Convert.ToString(TryFindResource("StringDataOn")) }, CurrentIndex);
                else
                    this.Canvas_ControlByPELRAVEL.Visibility = Visibility.Hidden;
                // The main panel is shown and the DS300 panel collapsed after all combos are
                // filled.
                this.StackPanel_MainControl.Visibility = Visibility.Visible;
                this.StackPanel_DSControl.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Picks the palette mode from the unapplied settings in CurrentStatus. Precedence is
        /// extend style (only when LED effects and extend effects are both on), then music style
        /// (index above 0), then the normal style. ControlByPELRAVEL == 2 means "Off", so the type
        /// stays UnDefine and the palette is shown disabled.
        /// </summary>
        private void SynchronizeColorPalette()
        {
            // The DS300 part always gets an enabled palette with its stored radius and brightness
            // and RGB display off.
            if (CurrentIndex == CLEDParser.DS300Index)
            {
                this.ColorPalette.SetColorData(true, this.ColorPalette.CurrentCircleR, this.ColorPalette.BrightnessOffest, false, false);
            }
            else
            {
                EnumLEDType tmpLEDType = EnumLEDType.UnDefine;
                if (this.CurrentStatus.ControlByPELRAVEL != 2)
                {
                    if (this.CurrentStatus.LEDEffects && this.CurrentStatus.ExtendEffects)
                    {
                        // ExtendIndex 2 leaves the type undefined so that the fallback below
                        // applies. Indices 0 and 1 read the extend style's own LED type table.
                        if (this.CurrentStatus.ExtendIndex == 2)
                            tmpLEDType = EnumLEDType.UnDefine;
                        else if (this.CurrentStatus.ExtendIndex == 1)
                            tmpLEDType = CLEDParser.List_PartItem[CurrentIndex].ExtendStyle.LEDType[this.CurrentStatus.ExtendIndex];
                        else if (this.CurrentStatus.ExtendIndex == 0)
                            tmpLEDType = CLEDParser.List_PartItem[CurrentIndex].ExtendStyle.LEDType[0];
                    }
                    else if (CLEDParser.List_PartItem[CurrentIndex].MusicStyle.Style.Count > 0 && this.CurrentStatus.MusicStyleIndex > 0)
                        tmpLEDType = CLEDParser.List_PartItem[CurrentIndex].MusicStyle.LEDType[this.CurrentStatus.MusicStyleIndex];
                    else if (this.CurrentStatus.LEDEffects && CLEDParser.List_PartItem[CurrentIndex].Style.IsEnabled && this.CurrentStatus.StyleIndex > -1)
                        tmpLEDType = CLEDParser.List_PartItem[CurrentIndex].Style.LEDType[this.CurrentStatus.StyleIndex];
                    // Fallback when nothing was chosen: the first normal style's type is used if
                    // the style list is enabled, then mapped to a static palette, e.g.
                    // SingleColorDynamic becomes SingleColorStatic and Rainbow_Cycle becomes
                    // Rainbow. The range checks here and below depend on the declaration order of
                    // EnumLEDType.
                    if (tmpLEDType.Equals(EnumLEDType.UnDefine))
                    {
                        if (CLEDParser.List_PartItem[CurrentIndex].Style.IsEnabled)
                            tmpLEDType = CLEDParser.List_PartItem[CurrentIndex].Style.LEDType[0];
                        if (tmpLEDType.Equals(EnumLEDType.SingleColorDynamic))
                            tmpLEDType = EnumLEDType.SingleColorStatic;
                        else if (tmpLEDType.Equals(EnumLEDType.Rainbow_Cycle) || tmpLEDType.Equals(EnumLEDType.Rainbow_Rainbow))
                            tmpLEDType = EnumLEDType.Rainbow;
                        else if (tmpLEDType.Equals(EnumLEDType.Spectrum_Bounce))
                            tmpLEDType = EnumLEDType.Spectrum_Cycle;
                        else if (tmpLEDType >= EnumLEDType.Ocean && tmpLEDType <= EnumLEDType.Rainbow_Rainbow)
                            tmpLEDType = EnumLEDType.Pumping;
                    }
                    // Off and Unknown disable the palette. With LED effects off, any type from
                    // Ocean to Whirlpool shows the pumping palette instead of its animated one.
                    if (tmpLEDType.Equals(EnumLEDType.Off) || tmpLEDType.Equals(EnumLEDType.Unknown))
                        tmpLEDType = EnumLEDType.UnDefine;
                    else if (!this.CurrentStatus.LEDEffects && tmpLEDType >= EnumLEDType.Ocean && tmpLEDType <= EnumLEDType.Whirlpool)
                        tmpLEDType = EnumLEDType.Pumping;
                }
                // Each type selects a palette layout. Paired types share a grid and differ only in
                // the second argument, e.g. Rainbow and Rainbow_Cycle both use RainbowStatic.
                switch (tmpLEDType)
                {
                    case EnumLEDType.UnDefine:
                        this.ColorPalette.SetColorData(false, 0, 0.5, false, false);
                        break;
                    #region Single Color
                    case EnumLEDType.SingleColorStatic:
                        // Vigor_2 parts get a disabled palette with default values even for a
                        // static single color.
                        if (CLEDParser.List_PartItem[CurrentIndex].DeviceName[0].Equals(EnumDeviceName.Vigor_2))
                            this.ColorPalette.SetColorData(false, 0, 0.5, false, false);
                        else
                            this.ColorPalette.SetColorData(false, this.ColorPalette.CurrentCircleR, this.ColorPalette.BrightnessOffest, this.ColorPalette.ShowColorRGB, this.ColorPalette.ColorRGBStatus);
                        break;
                    case EnumLEDType.SingleColorDynamic:
                        // With both the first style and no music style, RGB display and its status
                        // are cleared. Otherwise ShowColorRGB follows the part's stored flag.
                        if (this.CurrentStatus.StyleIndex == 0 && this.CurrentStatus.MusicStyleIndex == 0)
                        {
                            this.ColorPalette.ShowColorRGB = false;
                            this.ColorPalette.ColorRGBStatus = false;
                        }
                        else
                            this.ColorPalette.ShowColorRGB = CLEDParser.List_PartItem[CurrentIndex].ShowColorRGB;
                        this.ColorPalette.SetColorData(true, this.ColorPalette.CurrentCircleR, this.ColorPalette.BrightnessOffest, this.ColorPalette.ShowColorRGB, this.ColorPalette.ColorRGBStatus);
                        break;
                    case EnumLEDType.SingleColorChasing:
                        // Same clearing rule as the dynamic case, but SetColorData below is always
                        // passed true for RGB display.
                        if (this.CurrentStatus.StyleIndex == 0 && this.CurrentStatus.MusicStyleIndex == 0)
                        {
                            this.ColorPalette.ShowColorRGB = false;
                            this.ColorPalette.ColorRGBStatus = false;
                        }
                        else
                            this.ColorPalette.ShowColorRGB = true;
                        this.ColorPalette.SetColorData(true, this.ColorPalette.CurrentCircleR, this.ColorPalette.BrightnessOffest, true, this.ColorPalette.ColorRGBStatus);
                        break;
                    #endregion
                    #region Rainbow
                    case EnumLEDType.Rainbow:
                        this.ColorPalette.SetColorData(EnumColorGridViewData.RainbowStatic, false, this.ColorPalette.GridViewSelectIndex);
                        break;
                    case EnumLEDType.Rainbow_Cycle:
                    case EnumLEDType.Rainbow_Rainbow:
                        this.ColorPalette.SetColorData(EnumColorGridViewData.RainbowStatic, true, this.ColorPalette.GridViewSelectIndex);
                        break;
                    #endregion
                    #region Speedy
                    case EnumLEDType.Spectrum_Cycle:
                        this.ColorPalette.SetColorData(EnumColorGridViewData.SpeedyStatic, false, this.ColorPalette.GridViewSelectIndex);
                        break;
                    case EnumLEDType.Spectrum_Bounce:
                        this.ColorPalette.SetColorData(EnumColorGridViewData.SpeedyStatic, true, this.ColorPalette.GridViewSelectIndex);
                        break;
                    #endregion
                    #region WaterColor
                    case EnumLEDType.Pumping:
                        this.ColorPalette.SetColorData(EnumColorGridViewData.WaterColorStatic, false, this.ColorPalette.GridViewSelectIndex);
                        break;
                    case EnumLEDType.Ocean:
                        this.ColorPalette.SetColorData(EnumColorGridViewData.WaterColorStatic, true, this.ColorPalette.GridViewSelectIndex);
                        break;
                    case EnumLEDType.Ripple:
                        this.ColorPalette.SetColorData(EnumColorGridViewData.WaterColorDynamic, true, this.ColorPalette.GridViewSelectIndex);
                        break;
                    case EnumLEDType.AirCondition:
                        this.ColorPalette.SetColorData(EnumColorGridViewData.WaterColorColorful, true, this.ColorPalette.GridViewSelectIndex);
                        break;
                    case EnumLEDType.GlowWorm:
                        this.ColorPalette.SetColorData(EnumColorGridViewData.WaterColorBlastOff, true, this.ColorPalette.GridViewSelectIndex);
                        break;
                    case EnumLEDType.Whirlpool:
                        this.ColorPalette.SetColorData(EnumColorGridViewData.WaterColorStarlit, true, this.ColorPalette.GridViewSelectIndex);
                        break;
                    #endregion
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Replaces the items, then either shows the parent Canvas and presets the selection from
        /// List_PartItem[In_Index], or hides the parent and disables the combo when the list is
        /// null or empty. The presets fire ComboBoxMain_SelectionChanged with the stored values.
        /// The parent must be a Canvas, because the cast result is used directly.
        /// </summary>
        private void SetComboBoxItems(ComboBox ComboBoxTarget, System.Collections.Generic.List<String> In_StringData, int In_Index)
        {
            ComboBoxTarget.Items.Clear();
            if (In_StringData != null && In_StringData.Count > 0)
            {
                foreach (String tmpItem in In_StringData)
                    ComboBoxTarget.Items.Add(tmpItem);
            }
            if (ComboBoxTarget.Items.Count > 0)
            {
                (ComboBoxTarget.Parent as Canvas).Visibility = Visibility.Visible;
                ComboBoxTarget.IsEnabled = true;
                switch (ComboBoxTarget.Name)
                {
                    case "ComboBox_ControlByPELRAVEL":
                        // A stored 1 selects the second entry; any other value, including 0 from
                        // an unset part, selects the first.
                        ComboBoxTarget.SelectedIndex = CLEDParser.List_PartItem[In_Index].ControlByPELRAVEL == 1 ? 1 : 0;
                        break;
                    case "ComboBox_LEDEffects":
                        ComboBoxTarget.SelectedIndex = CLEDParser.List_PartItem[In_Index].LEDEffect ? 1 : 0;
                        break;
                    case "ComboBox_Style":
                        ComboBoxTarget.SelectedIndex = CLEDParser.List_PartItem[In_Index].Style.SelectIndex;
                        // Style is enabled from the part's stored LEDEffect, not from the current
                        // LEDEffects combo.
                        ComboBoxTarget.IsEnabled = CLEDParser.List_PartItem[In_Index].LEDEffect;
                        break;
                    case "ComboBox_MusicStyle":
                        ComboBoxTarget.SelectedIndex = CLEDParser.List_PartItem[In_Index].MusicStyle.SelectIndex;
                        break;
                    case "ComboBox_ExtendEffects":
                        // The extend switch is shown only when both the style and extend lists
                        // start with Rainbow. When both start with Rainbow_Cycle, or both with
                        // Rainbow_Rainbow, it is hidden but set to On. Other pairings leave it
                        // visible with nothing selected. With no extend styles, the parent is
                        // hidden and the switch set Off.
                        if (CLEDParser.List_PartItem[In_Index].ExtendStyle.Style.Count > 0)
                        {
                            if (CLEDParser.List_PartItem[In_Index].Style.LEDType[0].Equals(EnumLEDType.Rainbow)
                                && CLEDParser.List_PartItem[In_Index].ExtendStyle.LEDType[0].Equals(EnumLEDType.Rainbow))
                            {
                                Canvas_ExtendEffects.Visibility = Visibility.Visible;
                                ComboBoxTarget.IsEnabled = ComboBox_LEDEffects.SelectedIndex == 1;
                                ComboBoxTarget.SelectedIndex = CLEDParser.List_PartItem[In_Index].ExtendEffects ? 1 : 0;
                            }
                            else if ((CLEDParser.List_PartItem[In_Index].Style.LEDType[0].Equals(EnumLEDType.Rainbow_Cycle)
                                && CLEDParser.List_PartItem[In_Index].ExtendStyle.LEDType[0].Equals(EnumLEDType.Rainbow_Cycle))
                                || (CLEDParser.List_PartItem[In_Index].Style.LEDType[0].Equals(EnumLEDType.Rainbow_Rainbow)
                                && CLEDParser.List_PartItem[In_Index].ExtendStyle.LEDType[0].Equals(EnumLEDType.Rainbow_Rainbow)))
                            {
                                Canvas_ExtendEffects.Visibility = Visibility.Collapsed;
                                ComboBoxTarget.SelectedIndex = 1;
                            }
                        }
                        else
                        {
                            (ComboBoxTarget.Parent as Canvas).Visibility = Visibility.Collapsed;
                            ComboBoxTarget.SelectedIndex = 0;
                        }
                        break;
                    case "ComboBox_ExtendStyle":
                        ComboBoxTarget.SelectedIndex = CLEDParser.List_PartItem[In_Index].ExtendStyle.SelectIndex;
                        // ExtendStyle is enabled only when both the LEDEffects and ExtendEffects
                        // combos are on, so those two must be filled first, as SynchronizeMainUI
                        // does.
                        ComboBoxTarget.IsEnabled = ComboBox_LEDEffects.SelectedIndex != 0 && ComboBox_ExtendEffects.SelectedIndex != 0;
                        break;
                }
            }
            else
            {
                (ComboBoxTarget.Parent as Canvas).Visibility = Visibility.Collapsed;
                ComboBoxTarget.IsEnabled = false;
            }
        }

        /// <summary>
        /// Makes the shown part the parser's selection, then writes CurrentStatus and the palette
        /// values into it. For DS300, only its four switches and the palette radius and brightness
        /// are written. ShowColorRGB is read from the part but never written back here.
        /// </summary>
        private void SynchronizeApplyData()
        {
            CLEDParser.SelectIndex = CurrentIndex;
            if (CLEDParser.SelectIndex != CLEDParser.DS300Index)
            {
                CLEDParser.List_PartItem[CLEDParser.SelectIndex].ControlByPELRAVEL = this.CurrentStatus.ControlByPELRAVEL;
                CLEDParser.List_PartItem[CLEDParser.SelectIndex].LEDEffect = this.CurrentStatus.LEDEffects;
                CLEDParser.List_PartItem[CLEDParser.SelectIndex].Style.SelectIndex = this.CurrentStatus.StyleIndex;
                CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex = this.CurrentStatus.MusicStyleIndex;
                CLEDParser.List_PartItem[CLEDParser.SelectIndex].ExtendEffects = this.CurrentStatus.ExtendEffects;
                CLEDParser.List_PartItem[CLEDParser.SelectIndex].ExtendStyle.SelectIndex = this.CurrentStatus.ExtendIndex;
                CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentCircleR = this.ColorPalette.CurrentCircleR;
                CLEDParser.List_PartItem[CLEDParser.SelectIndex].BrightnessOffest = this.ColorPalette.BrightnessOffest;
                CLEDParser.List_PartItem[CLEDParser.SelectIndex].ColorRGBStatus = this.ColorPalette.ColorRGBStatus;
                CLEDParser.List_PartItem[CLEDParser.SelectIndex].GridViewSelectIndex = this.ColorPalette.GridViewSelectIndex;
            }
            else
            {
                CLEDParser.DS300.LogoSwitch = CurrentStatus.LogoSwitch;
                CLEDParser.DS300.DPISwitch = CurrentStatus.DPISwitch;
                CLEDParser.DS300.Intensity = CurrentStatus.Intensity;
                CLEDParser.DS300.LightingEffects = CurrentStatus.LightingEffects;
                CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentCircleR = this.ColorPalette.CurrentCircleR;
                CLEDParser.List_PartItem[CLEDParser.SelectIndex].BrightnessOffest = this.ColorPalette.BrightnessOffest;
            }
        }

        /// <summary>
        /// Keeps music settings consistent across the sibling parts of one board, chosen by chipset
        /// and MainDevice. The fixed loop counts expect those siblings to be the first entries of
        /// List_PartItem, e.g. for 7A20 the first five parts all take the selected part's music
        /// index and color.
        /// </summary>
        private void SynchronizeApplyMusicData()
        {
            switch (CLEDParser.List_PartItem[CLEDParser.SelectIndex].Chipest[0])
            {
                case EnumChipest.NUVOTON_NCT6687:
                    // NCT6687 pairs parts 0 and 1: music off on part 0 turns it off on part 1, and
                    // music on for part 1 sets part 0 to index 1.
                    if (CLEDParser.SelectIndex == 0 && CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex == 0)
                        CLEDParser.List_PartItem[1].MusicStyle.SelectIndex = 0;
                    else if (CLEDParser.SelectIndex == 1 && CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex != 0)
                        CLEDParser.List_PartItem[0].MusicStyle.SelectIndex = 1;
                    break;
                case EnumChipest.REALTEK_ALC4080:
                    // Only a music index above 0 is spread, and bNoSingleType records that
                    // siblings were overwritten.
                    if (CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex > 0)
                    {
                        bNoSingleType = true;
                        switch (CLEDParser.List_PartItem[CLEDParser.SelectIndex].MainDevice)
                        {
                            case "7A20":
                                for (int i = 0; i < 5; i++)
                                {
                                    CLEDParser.List_PartItem[i].MusicStyle.SelectIndex = CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex;
                                    if (CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex > 0)
                                    {
                                        CLEDParser.List_PartItem[i].CurrentCircleR = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentCircleR;
                                        CLEDParser.List_PartItem[i].BrightnessOffest = CLEDParser.List_PartItem[CLEDParser.SelectIndex].BrightnessOffest;
                                        CLEDParser.List_PartItem[i].CurrentR = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentR;
                                        CLEDParser.List_PartItem[i].CurrentG = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentG;
                                        CLEDParser.List_PartItem[i].CurrentB = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentB;
                                    }
                                }
                                break;
                            // Selecting part 2 sets parts 0 and 1 to index 1. Selecting part 0 or
                            // 1 copies its index to both and puts part 2 on index 3 with the
                            // selected color.
                            case "7A21":
                            case "7A16":
                                if (CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex == 0)
                                {
                                    for (int i = 0; i < 3; i++)
                                        CLEDParser.List_PartItem[i].MusicStyle.SelectIndex = CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex;
                                }
                                else if (CLEDParser.SelectIndex == 2)
                                {
                                    CLEDParser.List_PartItem[0].MusicStyle.SelectIndex = 1;
                                    CLEDParser.List_PartItem[1].MusicStyle.SelectIndex = 1;
                                }
                                else
                                {
                                    CLEDParser.List_PartItem[0].MusicStyle.SelectIndex = CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex;
                                    CLEDParser.List_PartItem[1].MusicStyle.SelectIndex = CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex;
                                    CLEDParser.List_PartItem[2].MusicStyle.SelectIndex = 3;
                                    CLEDParser.List_PartItem[2].CurrentCircleR = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentCircleR;
                                    CLEDParser.List_PartItem[2].BrightnessOffest = CLEDParser.List_PartItem[CLEDParser.SelectIndex].BrightnessOffest;
                                    CLEDParser.List_PartItem[2].CurrentR = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentR;
                                    CLEDParser.List_PartItem[2].CurrentG = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentG;
                                    CLEDParser.List_PartItem[2].CurrentB = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentB;
                                }
                                break;
                            // Selecting part 1 sets part 0 to index 1. Selecting part 0 puts part
                            // 1 on index 3 with the selected color.
                            case "7A54GAMING":
                                if (CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex == 0)
                                {
                                    for (int i = 0; i < 2; i++)
                                        CLEDParser.List_PartItem[i].MusicStyle.SelectIndex = CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex;
                                }
                                else if (CLEDParser.SelectIndex == 1)
                                    CLEDParser.List_PartItem[0].MusicStyle.SelectIndex = 1;
                                else
                                {
                                    CLEDParser.List_PartItem[1].MusicStyle.SelectIndex = 3;
                                    CLEDParser.List_PartItem[1].CurrentCircleR = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentCircleR;
                                    CLEDParser.List_PartItem[1].BrightnessOffest = CLEDParser.List_PartItem[CLEDParser.SelectIndex].BrightnessOffest;
                                    CLEDParser.List_PartItem[1].CurrentR = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentR;
                                    CLEDParser.List_PartItem[1].CurrentG = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentG;
                                    CLEDParser.List_PartItem[1].CurrentB = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentB;
                                }
                                break;
                            case "7992":
                                for (int i = 0; i < 3; i++)
                                {
                                    CLEDParser.List_PartItem[i].MusicStyle.SelectIndex = CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex;
                                    if (CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex > 0)
                                    {
                                        CLEDParser.List_PartItem[i].CurrentCircleR = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentCircleR;
                                        CLEDParser.List_PartItem[i].BrightnessOffest = CLEDParser.List_PartItem[CLEDParser.SelectIndex].BrightnessOffest;
                                        CLEDParser.List_PartItem[i].CurrentR = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentR;
                                        CLEDParser.List_PartItem[i].CurrentG = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentG;
                                        CLEDParser.List_PartItem[i].CurrentB = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentB;
                                    }
                                }
                                break;
                        }

                    }
                    break;
                case EnumChipest.NUVOTON_NCT6683:
                    if (CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex > 0)
                    {
                        bNoSingleType = true;
                        // Sibling count per board is 5 or 2. An unlisted MainDevice gives 0, so
                        // nothing is copied although the flag is already set.
                        int insertItemCount = 0;
                        switch (CLEDParser.List_PartItem[CLEDParser.SelectIndex].MainDevice)
                        {
                            case "Z270 GAMING PRO CARBON":
                            case "7A63":
                            case "X370 GAMING PRO CARBON":
                                insertItemCount = 5;
                                break;
                            case "Z270I GAMING PRO CARBON AC":
                                insertItemCount = 2;
                                break;
                        }
                        for (int i = 0; i < insertItemCount; i++)
                        {
                            CLEDParser.List_PartItem[i].MusicStyle.SelectIndex = CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex;
                            if (CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex > 0)
                            {
                                CLEDParser.List_PartItem[i].CurrentCircleR = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentCircleR;
                                CLEDParser.List_PartItem[i].BrightnessOffest = CLEDParser.List_PartItem[CLEDParser.SelectIndex].BrightnessOffest;
                                CLEDParser.List_PartItem[i].CurrentR = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentR;
                                CLEDParser.List_PartItem[i].CurrentG = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentG;
                                CLEDParser.List_PartItem[i].CurrentB = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentB;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns at once while music is on. A steady style with LED effects on is spread with its
        /// color to the siblings and sets bNoSingleType. Otherwise, if that flag is set, it is
        /// cleared and each sibling except the selected part is reset to LED on, first style, no
        /// music, radius 0, brightness 0.5 and color 255,0,0.
        /// </summary>
        private void SynchronizeApplyAllEffectData()
        {
            if (CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex > 0)
                return;
            if ((CLEDParser.List_PartItem[CLEDParser.SelectIndex].Style.Style[CLEDParser.List_PartItem[CLEDParser.SelectIndex].Style.SelectIndex].Equals(EnumStyle.Trigger_Steady)
                || CLEDParser.List_PartItem[CLEDParser.SelectIndex].Style.Style[CLEDParser.List_PartItem[CLEDParser.SelectIndex].Style.SelectIndex].Equals(EnumStyle.GE_Steady)
                || CLEDParser.List_PartItem[CLEDParser.SelectIndex].Style.Style[CLEDParser.List_PartItem[CLEDParser.SelectIndex].Style.SelectIndex].Equals(EnumStyle.GF_Steady)
                || CLEDParser.List_PartItem[CLEDParser.SelectIndex].Style.Style[CLEDParser.List_PartItem[CLEDParser.SelectIndex].Style.SelectIndex].Equals(EnumStyle.GT_Steady))
                && CLEDParser.List_PartItem[CLEDParser.SelectIndex].LEDEffect)
            {
                bNoSingleType = true;
                switch (CLEDParser.List_PartItem[CLEDParser.SelectIndex].Chipest[0])
                {
                    case EnumChipest.REALTEK_ALC4080:
                        switch (CLEDParser.List_PartItem[CLEDParser.SelectIndex].MainDevice)
                        {
                            case "7A20":
                                for (int i = 0; i < 5; i++)
                                {
                                    CLEDParser.List_PartItem[i].Style.SelectIndex = CLEDParser.List_PartItem[CLEDParser.SelectIndex].Style.SelectIndex;
                                    CLEDParser.List_PartItem[i].MusicStyle.SelectIndex = 0;
                                    CLEDParser.List_PartItem[i].LEDEffect = true;
                                    CLEDParser.List_PartItem[i].CurrentCircleR = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentCircleR;
                                    CLEDParser.List_PartItem[i].BrightnessOffest = CLEDParser.List_PartItem[CLEDParser.SelectIndex].BrightnessOffest;
                                    CLEDParser.List_PartItem[i].CurrentR = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentR;
                                    CLEDParser.List_PartItem[i].CurrentG = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentG;
                                    CLEDParser.List_PartItem[i].CurrentB = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentB;
                                }
                                break;
                            // For these boards only parts 0 and 1 change, to style 0 with effects
                            // on, and no color is copied.
                            case "7A21":
                            case "7A16":
                                for (int i = 0; i < 2; i++)
                                {
                                    CLEDParser.List_PartItem[i].MusicStyle.SelectIndex = 0;
                                    CLEDParser.List_PartItem[i].Style.SelectIndex = 0;
                                    CLEDParser.List_PartItem[i].LEDEffect = true;
                                }
                                break;
                            // Only part 0 changes here, again without copying the color.
                            case "7A54GAMING":
                                CLEDParser.List_PartItem[0].MusicStyle.SelectIndex = 0;
                                CLEDParser.List_PartItem[0].Style.SelectIndex = 0;
                                CLEDParser.List_PartItem[0].LEDEffect = true;
                                break;
                            case "7992":
                                for (int i = 0; i < 3; i++)
                                {
                                    CLEDParser.List_PartItem[i].Style.SelectIndex = CLEDParser.List_PartItem[CLEDParser.SelectIndex].Style.SelectIndex;
                                    CLEDParser.List_PartItem[i].MusicStyle.SelectIndex = 0;
                                    CLEDParser.List_PartItem[i].LEDEffect = true;
                                    CLEDParser.List_PartItem[i].CurrentCircleR = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentCircleR;
                                    CLEDParser.List_PartItem[i].BrightnessOffest = CLEDParser.List_PartItem[CLEDParser.SelectIndex].BrightnessOffest;
                                    CLEDParser.List_PartItem[i].CurrentR = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentR;
                                    CLEDParser.List_PartItem[i].CurrentG = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentG;
                                    CLEDParser.List_PartItem[i].CurrentB = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentB;
                                }
                                break;
                        }
                        break;
                    case EnumChipest.NUVOTON_NCT6683:
                        int insertItemCount = 0;
                        switch (CLEDParser.List_PartItem[CLEDParser.SelectIndex].MainDevice)
                        {
                            case "Z270 GAMING PRO CARBON":
                            case "7A63":
                            case "X370 GAMING PRO CARBON":
                                insertItemCount = 5;
                                break;
                            case "Z270I GAMING PRO CARBON AC":
                                insertItemCount = 2;
                                break;
                        }
                        for (int i = 0; i < insertItemCount; i++)
                        {
                            CLEDParser.List_PartItem[i].Style.SelectIndex = CLEDParser.List_PartItem[CLEDParser.SelectIndex].Style.SelectIndex;
                            CLEDParser.List_PartItem[i].MusicStyle.SelectIndex = 0;
                            CLEDParser.List_PartItem[i].LEDEffect = true;
                            CLEDParser.List_PartItem[i].CurrentCircleR = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentCircleR;
                            CLEDParser.List_PartItem[i].BrightnessOffest = CLEDParser.List_PartItem[CLEDParser.SelectIndex].BrightnessOffest;
                            CLEDParser.List_PartItem[i].CurrentR = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentR;
                            CLEDParser.List_PartItem[i].CurrentG = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentG;
                            CLEDParser.List_PartItem[i].CurrentB = CLEDParser.List_PartItem[CLEDParser.SelectIndex].CurrentB;
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                if (bNoSingleType)
                {
                    bNoSingleType = false;
                    // The reset counts per MainDevice match the counts used when spreading. An
                    // unlisted board resets nothing, but the flag is still cleared.
                    int insertItemCount = 0;
                    switch (CLEDParser.List_PartItem[CLEDParser.SelectIndex].MainDevice)
                    {
                        case "7A20":
                        case "Z270 GAMING PRO CARBON":
                        case "7A63":
                        case "X370 GAMING PRO CARBON":
                            insertItemCount = 5;
                            break;
                        case "7A21":
                        case "7A16":
                        case "7992":
                            insertItemCount = 3;
                            break;
                        case "7A54GAMING":
                        case "Z270I GAMING PRO CARBON AC":
                            insertItemCount = 2;
                            break;
                    }
                    for (int i = 0; i < insertItemCount; i++)
                    {
                        if (i == CLEDParser.SelectIndex)
                            continue;
                        CLEDParser.List_PartItem[i].LEDEffect = true;
                        CLEDParser.List_PartItem[i].Style.SelectIndex = 0;
                        CLEDParser.List_PartItem[i].MusicStyle.SelectIndex = 0;
                        CLEDParser.List_PartItem[i].CurrentCircleR = 0;
                        CLEDParser.List_PartItem[i].BrightnessOffest = 0.5;
                        CLEDParser.List_PartItem[i].CurrentR = 255;
                        CLEDParser.List_PartItem[i].CurrentG = 0;
                        CLEDParser.List_PartItem[i].CurrentB = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when no parts exist. Otherwise it turns ColorRGBStatus on for the selected
        /// part when that part shows RGB and both its style and music indices are 0, then runs
        /// ParseColorValue.
        /// </summary>
        public void LoadDataPlugIn()
        {
            if (CLEDParser.List_PartItem.Count > 0)
            {
                if (CLEDParser.List_PartItem[CLEDParser.SelectIndex].ShowColorRGB
                    && CLEDParser.List_PartItem[CLEDParser.SelectIndex].Style.SelectIndex == 0
                    && CLEDParser.List_PartItem[CLEDParser.SelectIndex].MusicStyle.SelectIndex == 0)
                    CLEDParser.List_PartItem[CLEDParser.SelectIndex].ColorRGBStatus = true;
                CLEDParser.ParseColorValue();
            }
        }
        /// <summary>
        /// Runs the music sync for the three listed chipsets, then the effect sync for ALC4080 and
        /// NCT6683 only, and ParseColorValue last so it sees the spread values. The effect sync
        /// returns early while music is on, so the music sync always has the final say on music
        /// indices.
        /// </summary>
        public void SaveDataPlugIn()
        {
            if (CLEDParser.List_PartItem.Count > 0)
            {
                if (CLEDParser.List_PartItem[CLEDParser.SelectIndex].Chipest[0] == EnumChipest.NUVOTON_NCT6687
                    || CLEDParser.List_PartItem[CLEDParser.SelectIndex].Chipest[0] == EnumChipest.REALTEK_ALC4080
                    || CLEDParser.List_PartItem[CLEDParser.SelectIndex].Chipest[0] == EnumChipest.NUVOTON_NCT6683)
                {
                    SynchronizeApplyMusicData();
                }
                if (CLEDParser.List_PartItem[CLEDParser.SelectIndex].Chipest[0] == EnumChipest.REALTEK_ALC4080
                    || CLEDParser.List_PartItem[CLEDParser.SelectIndex].Chipest[0] == EnumChipest.NUVOTON_NCT6683)
                {
                    SynchronizeApplyAllEffectData();
                }
                CLEDParser.ParseColorValue();
            }
        }
        #endregion
    }
}
