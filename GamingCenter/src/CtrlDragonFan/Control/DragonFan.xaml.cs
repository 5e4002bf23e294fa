/*
 * Drives a user control that shows fan curve modes and lets the user pick a predefined mode or
 * edit a two-point custom curve. Construction loads the curve data. If that fails, the controls
 * are disabled. Otherwise the registry flag is written, FanControl loads its settings, and a
 * FanModel built from FanControl's current A and B points is bound as DataContext. Mode buttons
 * call FanControl first and then redraw panels through UpdateUI_SwitchMode. Combo box edits change
 * only the view and FanModel until Apply copies them into FanControl's static points; Cancel
 * rebuilds the combo boxes from those points.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GamingCenter.Interface;
using GamingCenter.CtrlDragonFan.ViewModel;
using GamingCenter.CtrlDragonFan.Fan;
using GamingCenter.MultiLanguage;

namespace GamingCenter.CtrlDragonFan.Control
{
    /// <summary>
    /// DragonFan.xaml 的互動邏輯
    /// </summary>
    public partial class DragonFan : UserControl,IControl
    {
        /// <summary>
        /// Stays null when the curve data cannot be loaded; GetMarkerPos and UpdateUI_CustomPanel
        /// dereference it, so they must only run after init has built it.
        /// </summary>
        FanModel fanModel;
        public DragonFan()
        {
            InitializeComponent();
            init();
        }

        public void Select()
        {
            
        }
        public void Unselect()
        {
            
        }

        public void Close()
        {
           
        }

        /// <summary>
        /// Order matters: the registry flag and FanControl.InitSetting run before FanModel is
        /// built, because the model is seeded from FanControl's current A and B points, and
        /// UpdateUI_Init needs the model to place the markers.
        /// </summary>
        private void init()
        {
            // Not Support by bios(HM90/HM70....)
            if (FanCurveData.LoadData() == false)
            {
                // Leaves fanModel null and DataContext unset, so the control shows only the
                // disabled switch.
                NotSupportDragonFan();
                return;
            }

            // Applly the user or default setting to driver since fan driver will restart.
            DragonFanConfig.SetInitialRegistry();
            FanControl.InitSetting();
            fanModel = new FanModel(FanControl.CurPointATemp, FanControl.CurPointAFanSpeed, FanControl.CurPointBTemp, FanControl.CurPointBFanSpeed);
            DataContext = fanModel;
            UpdateUI_Init();
        }

        /// <summary>
        /// Switches the fan to the default mode: hides every mode panel, locks the mode selector
        /// and records that the chosen mode is not to be kept, so UpdateUI_InitFanModelSetting
        /// takes its else branch while IsKeepSetting stays false.
        /// </summary>
        private void BtnFanModeEnable_Click(object sender, RoutedEventArgs e)
        {
            BtnFanModeEnable.Visibility = Visibility.Collapsed;
            BtnFanModeDisable.Visibility = Visibility.Visible;
            gdSwitchModelPanel.IsEnabled = false;
            DisableAllModeControl();
            FanControl.EnableDefaultMode();
            FanControl.SetKeepSetting(false);
        }

        /// <summary>
        /// Reverses BtnFanModeEnable_Click: re-applies the last stored FanControl.Mode to the fan,
        /// redraws that mode's panel and marks the setting to be kept.
        /// </summary>
        private void BtnFanModeDisable_Click(object sender, RoutedEventArgs e)
        {
            BtnFanModeEnable.Visibility = Visibility.Visible;
            BtnFanModeDisable.Visibility = Visibility.Collapsed;
            gdSwitchModelPanel.IsEnabled = true;

            FanControl.EnablePredefinedMode(FanControl.Mode);
            UpdateUI_SwitchMode(FanControl.Mode);
            FanControl.SetKeepSetting(true);
        }

        /// <summary>
        /// Each mode button first applies the mode through FanControl and then redraws;
        /// UpdateUI_SwitchMode clears all panels before showing the one for this mode.
        /// </summary>
        private void RbtnExtreme_Click(object sender, RoutedEventArgs e)
        {
            FanControl.EnablePredefinedMode(FanEnum.FanMode.MODE_EXTREME);
            UpdateUI_SwitchMode(FanEnum.FanMode.MODE_EXTREME);
        }

        private void RbtnGaming_Click(object sender, RoutedEventArgs e)
        {
            FanControl.EnablePredefinedMode(FanEnum.FanMode.MODE_GAMING);
            UpdateUI_SwitchMode(FanEnum.FanMode.MODE_GAMING);
        }

        private void RbtnStandard_Click(object sender, RoutedEventArgs e)
        {
            FanControl.EnablePredefinedMode(FanEnum.FanMode.MODE_STANDARD);
            UpdateUI_SwitchMode(FanEnum.FanMode.MODE_STANDARD);
        }

        private void RbtnSilent_Click(object sender, RoutedEventArgs e)
        {
            FanControl.EnablePredefinedMode(FanEnum.FanMode.MODE_SILENT);
            UpdateUI_SwitchMode(FanEnum.FanMode.MODE_SILENT);
        }

        /// <summary>
        /// Shows the custom panel; combo box edits made afterwards reach FanControl only through
        /// BtnApply_Click.
        /// </summary>
        private void RbtnCustom_Click(object sender, RoutedEventArgs e)
        {
            FanControl.EnableCustomMode();
            UpdateUI_SwitchMode(FanEnum.FanMode.MODE_CUSTOM);
        }


        /// <summary>
        /// Changing either temperature rebuilds both temperature lists so that A can only be picked
        /// below B and B only above A, then moves the markers and updates FanModel; the Apply panel
        /// is enabled so the edit can be saved or discarded.
        /// </summary>
        private void cbPointBTemperature_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            gdCustomApplyPanel.IsEnabled = true;
            UpdateUI_CusiomSetting(Convert.ToInt32(cbPointATemperature.SelectedItem), Convert.ToInt32(cbPointBTemperature.SelectedItem));
            UpdateUI_CustomPanel();
        }

        private void cbPointATemperature_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            gdCustomApplyPanel.IsEnabled = true;
            UpdateUI_CusiomSetting(Convert.ToInt32(cbPointATemperature.SelectedItem), Convert.ToInt32(cbPointBTemperature.SelectedItem));
            UpdateUI_CustomPanel();
        }

        /// <summary>
        /// Fan speed edits do not narrow any list, so only the markers and FanModel are refreshed.
        /// </summary>
        private void cbPointBFanSpeed_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            gdCustomApplyPanel.IsEnabled = true;
            UpdateUI_CustomPanel();
        }

        private void cbPointAFanSpeed_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            gdCustomApplyPanel.IsEnabled = true;
            UpdateUI_CustomPanel();
        }

        /// <summary>
        /// Order matters: the selected points are copied into FanControl before custom mode is
        /// enabled, so FanControl holds the new values when the mode is switched on.
        /// </summary>
        private void BtnApply_Click(object sender, RoutedEventArgs e)
        {
            gdCustomApplyPanel.IsEnabled = false;
            UpdateCustomModeSetting();
            FanControl.EnablePredefinedMode(FanEnum.FanMode.MODE_CUSTOM);
        }

        /// <summary>
        /// Discards edits by rebuilding every combo box from FanControl's stored points, then
        /// redraws the markers and FanModel from the restored selections.
        /// </summary>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            gdCustomApplyPanel.IsEnabled = false;
            UpdateUI_InitCusiomSetting();
            UpdateUI_CustomPanel();
        }

        #region UI function

        /// <summary>
        /// UI Initial Setting
        /// </summary>
        private void UpdateUI_Init()
        {
            // The combo boxes are filled first because UpdateUI_PlotMarker reads their selected
            // items; with nothing selected, Convert turns null into 0 and the markers would sit at
            // the lower left of the plot.
            UpdateUI_InitCusiomSetting();
            UpdateUI_PlotMarker();
            UpdateUI_InitFanModelSetting();
            UpdateUI_LayoutSetting();
        }

        private void UpdateUI_InitFanModelSetting()
        {
            DisableAllModeControl();
            // When the setting is kept, the stored mode is redrawn and applied to FanControl
            // again; otherwise only the button pair is set, and gdSwitchModelPanel keeps whatever
            // enabled state it already has.
            if (FanControl.IsKeepSetting == true)
            {
                BtnFanModeEnable.Visibility = Visibility.Visible;
                BtnFanModeDisable.Visibility = Visibility.Collapsed;
                gdSwitchModelPanel.IsEnabled = true;
                UpdateUI_SwitchMode(FanControl.Mode);
                FanControl.EnablePredefinedMode(FanControl.Mode);
            }
            else
            {
                BtnFanModeEnable.Visibility = Visibility.Collapsed;
                BtnFanModeDisable.Visibility = Visibility.Visible;
            }
        }

        private void UpdateUI_InitCusiomSetting()
        {
            // Handlers are detached while the lists are refilled, because Clear and setting
            // SelectedIndex raise SelectionChanged, which would enable the Apply panel and rebuild
            // the temperature lists in the middle of this loop.
            cbPointAFanSpeed.SelectionChanged -= cbPointAFanSpeed_SelectionChanged;
            cbPointBFanSpeed.SelectionChanged -= cbPointBFanSpeed_SelectionChanged;
            cbPointATemperature.SelectionChanged -= cbPointATemperature_SelectionChanged;
            cbPointBTemperature.SelectionChanged -= cbPointBTemperature_SelectionChanged;

            cbPointAFanSpeed.Items.Clear();
            cbPointATemperature.Items.Clear();
            cbPointBFanSpeed.Items.Clear();
            cbPointBTemperature.Items.Clear();
            
            // comboBox item will refash selected index settting, so we check "if".
            foreach (int i in FanControl.FanSpeedPercentList)
            {
                bool isPointASpeed = (i == FanControl.CurPointAFanSpeed) ? true : false;
                bool isPointBSpeed = (i == FanControl.CurPointBFanSpeed) ? true : false;
                cbPointAFanSpeed.Items.Add(i.ToString());
                cbPointBFanSpeed.Items.Add(i.ToString());
                // Selecting right after the matching Add makes Count - 1 the index of that value;
                // a current speed missing from FanSpeedPercentList leaves the box with no
                // selection.
                if (isPointASpeed == true)
                {
                    cbPointAFanSpeed.SelectedIndex = cbPointAFanSpeed.Items.Count - 1;
                }
                if (isPointBSpeed == true)
                {
                    cbPointBFanSpeed.SelectedIndex = cbPointBFanSpeed.Items.Count - 1;
                }
            }

            // The A list holds values below CurPointBTemp and the B list holds values above
            // CurPointATemp, so A stays below B. Example: TemperatureList 40, 50, 60, 70 with A 50
            // and B 60 gives an A list of 40, 50 with index 1 selected and a B list of 60, 70 with
            // index 0 selected.
            foreach (int i in FanControl.TemperatureList)
            {
                bool isPointATemp = (i == FanControl.CurPointATemp) ? true : false;
                bool isPointBTemp = (i == FanControl.CurPointBTemp) ? true : false;
                if (isPointBTemp == false && i < FanControl.CurPointBTemp)
                {
                    cbPointATemperature.Items.Add(i.ToString());
                }
                if (isPointATemp == false && i > FanControl.CurPointATemp)
                {
                    cbPointBTemperature.Items.Add(i.ToString());
                }
                // Count - 1 points at the current value only because that value was just added,
                // which requires A to lie below B.
                if (isPointATemp == true)
                {
                    cbPointATemperature.SelectedIndex = cbPointATemperature.Items.Count - 1;
                }
                else if (isPointBTemp == true)
                {
                    cbPointBTemperature.SelectedIndex = cbPointBTemperature.Items.Count - 1;
                }
            }

            // Reattached only after the selections are set, so the handlers react to user changes
            // alone.
            cbPointAFanSpeed.SelectionChanged += cbPointAFanSpeed_SelectionChanged;
            cbPointBFanSpeed.SelectionChanged += cbPointBFanSpeed_SelectionChanged;
            cbPointATemperature.SelectionChanged += cbPointATemperature_SelectionChanged;
            cbPointBTemperature.SelectionChanged += cbPointBTemperature_SelectionChanged;

        }

        /// <summary>
        /// Updating selectable value when any value(A,B) of temperature selected. 
        /// The selectable temperature of A & B will be affect by the selected value of A & B.
        /// </summary>
        /// <param name="temperatureA"></param>
        /// <param name="temperatureB"></param>
        private void UpdateUI_CusiomSetting(int temperatureA, int temperatureB)
        {
            // Detached for the same reason as in UpdateUI_InitCusiomSetting; the fan speed boxes
            // are left untouched.
            cbPointATemperature.SelectionChanged -= cbPointATemperature_SelectionChanged;
            cbPointBTemperature.SelectionChanged -= cbPointBTemperature_SelectionChanged;

            cbPointATemperature.Items.Clear();
            cbPointBTemperature.Items.Clear();

            foreach (int temperature in FanControl.TemperatureList)
            {
                bool isPointATemp = false;
                bool isPointBTemp = false;

                // Example: TemperatureList 40 to 70 in steps of 10, with A at 40 when the user
                // picks B 50. The A list shrinks to 40, and the B list stays 50, 60, 70 with 50
                // selected at index 0.
                if (temperature == temperatureA)
                {
                    isPointATemp = true;
                }
                else if (temperature == temperatureB)
                {
                    isPointBTemp = true;
                }

                if (isPointBTemp == false && temperature < temperatureB)
                {
                    cbPointATemperature.Items.Add(temperature.ToString());
                }
                if (isPointATemp == false && temperature > temperatureA)
                {
                    cbPointBTemperature.Items.Add(temperature.ToString());
                }
                if (isPointATemp == true)
                {
                    cbPointATemperature.SelectedIndex = cbPointATemperature.Items.Count - 1;
                }
                else if (isPointBTemp == true)
                {
                    cbPointBTemperature.SelectedIndex = cbPointBTemperature.Items.Count - 1;
                }

            }

            cbPointATemperature.SelectionChanged += cbPointATemperature_SelectionChanged;
            cbPointBTemperature.SelectionChanged += cbPointBTemperature_SelectionChanged;
        }

        /// <summary>
        /// Update Custom panel Ui
        /// </summary>
        private void UpdateUI_CustomPanel()
        {
            // The markers move first, then FanModel gets the four selected values; an empty
            // selection reaches both as 0.
            UpdateUI_PlotMarker();
            fanModel.UpdateCustomModel(Convert.ToInt32(cbPointATemperature.SelectedItem), Convert.ToInt32(cbPointAFanSpeed.SelectedItem), Convert.ToInt32(cbPointBTemperature.SelectedItem), Convert.ToInt32(cbPointBFanSpeed.SelectedItem));
        }

        /// <summary>
        /// Updating PlotMarker positoin of A & B.
        /// </summary>  
        private void UpdateUI_PlotMarker()
        {
            double x, y;
            // Selected values divided by 100 become fractions of the plot width and height, so a
            // temperature of 50 lands halfway across. GetMarkerPos's first output is horizontal:
            // it is received in local y and written to Left. The second output is vertical: it is
            // received in x and written to Top.
            GetMarkerPos(out y, out x, Convert.ToDouble(cbPointATemperature.SelectedItem) / 100d, Convert.ToDouble(cbPointAFanSpeed.SelectedItem) / 100d);
            // Thickness is a struct, so the margin is copied, edited and assigned back.
            Thickness marginP1 = lbP1.Margin;
            marginP1.Top = x;
            marginP1.Left = y;
            lbP1.Margin = marginP1;

            double x2, y2;
            GetMarkerPos(out y2, out x2, Convert.ToDouble(cbPointBTemperature.SelectedItem) / 100d, Convert.ToDouble(cbPointBFanSpeed.SelectedItem) / 100d);
            Thickness marginP2 = lbP2.Margin;
            marginP2.Top = x2;
            marginP2.Left = y2;
            lbP2.Margin = marginP2;
        }

        /// <summary>
        /// Give the temperature & fan speed of selected,then calculating the marker position.
        /// </summary>
        /// <param name="x"></param> the output of X-axis
        /// <param name="y"></param> the output of Y-axis
        /// <param name="width_Percent"></param> Temperature(A,B) of static data
        /// <param name="height_Percent"></param> Fan speed(A,B) of static data
        private void GetMarkerPos(out double x, out double y, double width_Percent, double height_Percent)
        {
            // Half the marker size: x is moved left by 12 to centre the marker on its point, and y
            // is moved down by 8.
            double halfMarkerWidth = 12;
            double halfMarkerHeight = 8;

            // The plot area is the control size minus plot margins and padding on both sides, and
            // the left offset adds the control's own margin. Example: Width 400, PlotMargins.Left
            // 30, Right 10, no padding and Margin.Left 5 give a plotWidth of 360 and a leftside of
            // 35, so a fraction of 0.5 yields x = 35 + 180 - 12 = 203.
            var plotWidth = PlotCustom.Width - (fanModel.PlotCustomModel.PlotMargins.Left + fanModel.PlotCustomModel.PlotMargins.Right + fanModel.PlotCustomModel.Padding.Left + fanModel.PlotCustomModel.Padding.Right);
            var width = width_Percent;
            var leftside = PlotCustom.Margin.Left + fanModel.PlotCustomModel.PlotMargins.Left + fanModel.PlotCustomModel.Padding.Left;

            // X-axis
            x = leftside + plotWidth * width - halfMarkerWidth;



            // Screen y grows downward, so the fraction is inverted with 1 - height. Example:
            // Height 300, PlotMargins.Top 10, Bottom 30, no padding and Margin.Top 0 give a
            // plotheight of 260 and a topside of 10, so a fan speed fraction of 0.25 yields y = 10
            // + 195 + 8 = 213.
            var plotheight = PlotCustom.Height - (fanModel.PlotCustomModel.PlotMargins.Top + fanModel.PlotCustomModel.PlotMargins.Bottom + fanModel.PlotCustomModel.Padding.Top + fanModel.PlotCustomModel.Padding.Bottom);
            var height = height_Percent;
            var topside = PlotCustom.Margin.Top + fanModel.PlotCustomModel.PlotMargins.Top + fanModel.PlotCustomModel.Padding.Top;

            // Y-axis
            y = topside + plotheight * (1 - height) + halfMarkerHeight;

        }

        /// <summary>
        /// UI layout by the setting of multiLanguage folder & resourse files
        /// </summary>
        private void UpdateUI_LayoutSetting()
        {
            string str = SettingProvider.FindString(SettingProvider.Setting.CpuAndSysTitleWidth);
            if (!str.Equals(string.Empty))
            {
                double width = Convert.ToDouble(str);
                CpuAndSysTitle.Width = width;
                str = string.Empty;
            }
            str = SettingProvider.FindString(SettingProvider.Setting.DragonFanSwitchButtonHeight);
            if (!str.Equals(string.Empty))
            {
                double height = Convert.ToDouble(str);

                // Only the gaming, silent and custom buttons take this height.
                RbtnGaming.Height = height;
                RbtnSilent.Height = height;
                RbtnCustom.Height = height;
                str = string.Empty;
            }
        }

        /// <summary>
        /// When selecting any mode,the background chart of corresponding mode will be display.
        /// </summary>
        /// <param name="mode"></param>
        private void UpdateUI_SwitchMode(FanEnum.FanMode mode)
        {
            // Every panel is hidden first, so at most one mode panel shows afterwards;
            // MODE_DEFAULT shows none but still reveals signPanel.
            DisableAllModeControl();
            switch (mode)
            {
                // Only gaming, silent and custom have radio buttons checked here; extreme and
                // standard get only their panel.
                case FanEnum.FanMode.MODE_GAMING:
                    RbtnGaming.IsChecked = true;
                    GridGamingPanel.Visibility = Visibility.Visible;
                    // Gaming is the only mode whose system fan line visibility comes from
                    // FanModel's isShowGamingSysLine; every other mode hides it.
                    fanModel.IsShowSysFan = fanModel.isShowGamingSysLine;
                    break;
                case FanEnum.FanMode.MODE_EXTREME:
                    GridExtremePanel.Visibility = Visibility.Visible;
                    fanModel.IsShowSysFan = false;
                    break;
                case FanEnum.FanMode.MODE_STANDARD:
                    GridStandardPanel.Visibility = Visibility.Visible;
                    fanModel.IsShowSysFan = false;
                    break;
                case FanEnum.FanMode.MODE_SILENT:
                    RbtnSilent.IsChecked = true;
                    GridSilentPanel.Visibility = Visibility.Visible;
                    fanModel.IsShowSysFan = false;
                    break;
                // Custom also shows the point editors and the Apply panel; whether Apply can be
                // clicked is left to the edit, Apply and Cancel handlers.
                case FanEnum.FanMode.MODE_CUSTOM:
                    RbtnCustom.IsChecked = true;
                    GridCustomPanel.Visibility = Visibility.Visible;
                    gdCustomApplyPanel.Visibility = Visibility.Visible;
                    CustomSettingPanel.Visibility = Visibility.Visible;
                    CustomSettingPanel.IsEnabled = true;
                    fanModel.IsShowSysFan = false;
                    break;
                case FanEnum.FanMode.MODE_DEFAULT:
                    break;
            }
            signPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// To disable all mode panel buffore switching other mode panel.
        /// </summary>
        private void DisableAllModeControl()
        {
            // Mode charts use Hidden so they keep their layout space; the editor, Apply and sign
            // panels use Collapsed and give up their space.
            GridExtremePanel.Visibility = Visibility.Hidden;
            GridGamingPanel.Visibility = Visibility.Hidden;
            GridStandardPanel.Visibility = Visibility.Hidden;
            GridSilentPanel.Visibility = Visibility.Hidden;
            GridCustomPanel.Visibility = Visibility.Hidden;
            gdCustomApplyPanel.Visibility = Visibility.Collapsed;
            CustomSettingPanel.Visibility = Visibility.Collapsed;
            signPanel.Visibility = Visibility.Collapsed;

            RbtnGaming.IsChecked = false;
            RbtnSilent.IsChecked = false;
            RbtnCustom.IsChecked = false;
        }

        /// <summary>
        /// Store the selected custom mode point values.
        /// </summary>
        private void UpdateCustomModeSetting()
        {
            // These static points are what BtnCancel_Click restores the combo boxes from.
            FanControl.CurPointATemp = Convert.ToInt32(cbPointATemperature.SelectedItem);
            FanControl.CurPointAFanSpeed = Convert.ToInt32(cbPointAFanSpeed.SelectedItem);
            FanControl.CurPointBTemp = Convert.ToInt32(cbPointBTemperature.SelectedItem);
            FanControl.CurPointBFanSpeed = Convert.ToInt32(cbPointBFanSpeed.SelectedItem);
        }


        /// <summary>
        /// Used when the curve data cannot be loaded: hides every mode panel and the icons, and
        /// shows the off button disabled so the feature cannot be switched on.
        /// </summary>
        private void NotSupportDragonFan()
        {
            DisableAllModeControl();
            BtnFanModeEnable.Visibility = Visibility.Collapsed;
            BtnFanModeDisable.Visibility = Visibility.Visible;
            oneLinePanel.Visibility = Visibility.Collapsed;
            fanIcon.Visibility = Visibility.Collapsed;
            tempIcon.Visibility = Visibility.Collapsed;
            BtnFanModeDisable.IsEnabled = false;
        }

        #endregion
    }
}
