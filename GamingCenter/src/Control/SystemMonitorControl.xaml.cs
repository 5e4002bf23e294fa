/*
 * Hosts a system-monitor view whose XAML bindings read from the updater's model, and forwards the
 * IControl lifecycle to that updater: Select starts it, Unselect pauses it and Close closes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using GamingCenter.CtrlSystemMonitor;
using GamingCenter.MultiLanguage;

using GamingCenter.Interface;

namespace GamingCenter.Control
{
    /// <summary>
    /// SystemMonitorControl.xaml 的交互逻辑
    /// </summary>
    public partial class SystemMonitorControl : UserControl, IControl
    {
        SystemMonitorUpdater SysInfoMngr = new SystemMonitorUpdater();

        public SystemMonitorControl()
        {
            InitializeComponent();

            // Bindings resolve against the updater's model object, so the view shows whatever
            // values that model holds.
            DataContext = SysInfoMngr.SysInfoModel;

            SysInfoMngr.Init();

            UpdateUI_Init();
        }

        public void Select()
        {
            SysInfoMngr.Start();
        }

        public void Unselect()
        {
            SysInfoMngr.Pause();
        }

        public void Close()
        {
            SysInfoMngr.Close();
        }

        #region UI_Init
        private void UpdateUI_Init()
        {
            UpdateUI_CultureSetting();
        }

        private void UpdateUI_CultureSetting()
        {
            // When default settings are in use, the margin setting is never looked up.
            if (SettingProvider.IsDefaultSetting)
            {
                return;
            }

            // A missing or non-numeric value ends in the empty catch, so a bad setting cannot make
            // the constructor fail.
            try
            {
                string strLoadingMarginTemp = SettingProvider.FindString(SettingProvider.Setting.SettingDiskLoadingTopMargin);

                if (!strLoadingMarginTemp.Equals(string.Empty))
                {
                    double lbDiskLoadingMarginTop = Convert.ToDouble(strLoadingMarginTemp);
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
}
