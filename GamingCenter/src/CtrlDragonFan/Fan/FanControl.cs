/*
 * Keeps the fan mode, the two custom curve points and the keep-setting flag as shared static
 * state, saves them as values under one current-user registry subkey, and tells the fan controller
 * about mode changes. At startup InitSetting reads the flag and the custom points, and restores
 * the saved mode only when the flag is on. The predefined, default and custom Enable methods write
 * the registry first and notify the controller only if that write succeeds; EnableExitMode only
 * notifies. The per-mode curve lists are filled by FanCurveData from an XML file and are only held
 * here.
 */
using System;
using System.Collections.Generic;
using GamingCenter.CtrlDragonFan.Utility;
using OxyPlot;
using GamingCenter.CtrlDragonFan.Communication;

namespace GamingCenter.CtrlDragonFan.Fan
{
    class FanControl
    {
        /// <summary>
        /// 散热模式
        /// </summary> 
        public static FanEnum.FanMode Mode = FanEnum.FanMode.MODE_SILENT;

        /// <summary>
        /// Fixed temperature steps (50 to 100 by 10) and fan percentage steps (30 to 100 by 10);
        /// readonly fixes only the list reference, not its contents.
        /// </summary>
        public static readonly List<int> TemperatureList = new List<int> { 50, 60, 70, 80, 90, 100 };
        public static readonly List<int> FanSpeedPercentList = new List<int> { 30, 40, 50, 60, 70, 80, 90, 100 };
        /// <summary>
        /// InitSetting overwrites this from the registry: true when KeepSetting is absent, empty or
        /// nonzero.
        /// </summary>
        public static bool IsKeepSetting = true;

        // 模式1：超频 数据串
        public static List<DataPoint> ExtremeCPUData = new List<DataPoint>();
        /// <summary>
        /// FanCurveData.LoadData replaces each of these lists rather than appending, with X as the
        /// temperature and Y as a fan percentage capped at 99.
        /// </summary>
        public static List<DataPoint> ExtremeSystemData = new List<DataPoint>();
        // 模式2：游戏 数据串
        public static List<DataPoint> GamingCPUData = new List<DataPoint>();
        public static List<DataPoint> GamingSystemData = new List<DataPoint>();
        // 模式3：性能 数据串
        public static List<DataPoint> StandardCPUData = new List<DataPoint>();
        public static List<DataPoint> StandardSystemData = new List<DataPoint>();
        // 模式4：寂静 温度数据串 和 风扇转速数据串
        public static List<DataPoint> SilentCPUData = new List<DataPoint>();
        public static List<DataPoint> SilentSystemData = new List<DataPoint>();

        // 自定义模式A点 （50度，风扇30%）  和 B点 （70度， 风扇40%）
        public static int CurPointATemp = 50;
        /// <summary>
        /// Overwritten from the registry only when all four saved values are present and parse;
        /// WriteCustomValues saves them back.
        /// </summary>
        public static int CurPointAFanSpeed = 30;
        public static int CurPointBTemp = 70;
        public static int CurPointBFanSpeed = 40;

        /// <summary>
        /// Value names under DragonFanConfig.SilentFanSubKeyName in HKEY_CURRENT_USER: Mode holds
        /// the enum's integer, KeepSetting 1 or 0, and the other four hold the custom points.
        /// </summary>
        private const string KeyName_Mode = "Mode";
        private const string KeyName_KeepSetting = "KeepSetting";
        private const string KeyName_FirstTemperature = "FirstTemperature";
        private const string KeyName_FirstFanSpeed = "FirstFanSpeed";
        private const string KeyName_SecondTemperature = "SecondTemperature";
        private const string KeyName_SecondFanSpeed = "SecondFanSpeed";
        /// <summary>
        /// 模式切换
        /// </summary>
        public static bool EnablePredefinedMode(FanEnum.FanMode mode)
        {
            // NotifyModeChanged always returns true, so the result reflects only whether the
            // registry write succeeded.
            if (WriteSetting(mode))
            {
                //更新当前模式值
                Mode = mode;
                return NotifyModeChanged(mode);
            }
            return false;
        }

        /// <summary>
        /// Saves MODE_DEFAULT but leaves Mode unchanged, so a later InitSetting with the keep flag
        /// on reads back MODE_DEFAULT.
        /// </summary>
        public static bool EnableDefaultMode()
        {
            if (WriteSetting(FanEnum.FanMode.MODE_DEFAULT))
            {
                return NotifyModeChanged(FanEnum.FanMode.MODE_DEFAULT);
            }
            return false;
        }

        /// <summary>
        /// Nothing is saved for exit, so the stored mode stays as the last one written; the result
        /// is always true.
        /// </summary>
        public static bool EnableExitMode()
        {
            if (NotifyModeChanged(FanEnum.FanMode.MODE_EXIT))
            {
                return true;
            }
            return false;
        }


        

        public static bool EnableCustomMode()
        {
            // For custom mode WriteSetting also saves the four CurPoint fields, so set them before
            // calling.
            if (WriteSetting(FanEnum.FanMode.MODE_CUSTOM))
            {
                //更新当前模式值
                Mode = FanEnum.FanMode.MODE_CUSTOM;
                return NotifyModeChanged(FanEnum.FanMode.MODE_CUSTOM);
            }
            return false;
        }

        /// <summary>
        /// Starts the controller from the application's base directory with no argument;
        /// NotifyModeChanged uses the same path as its fallback.
        /// </summary>
        public static void LaunchController()
        {
            ProcessHelper.LaunchWithArg(AppDomain.CurrentDomain.BaseDirectory + DragonFanConfig.ControllerName + ".exe", string.Empty);
        }

        public static FanEnum.FanMode ReadSetting()
        {
            // An empty string from a missing subkey or value keeps the silent default; any integer
            // is cast as is, even outside the enum, so a stored 50 gives MODE_GAMING, and a
            // non-number falls back to silent through the catch.
            string mode = RegistryUtil.GetKeyValue(DragonFanConfig.SilentFanSubKeyName, KeyName_Mode);
            FanEnum.FanMode modeEnum = FanEnum.FanMode.MODE_SILENT;
            try
            {
                if (mode != string.Empty)
                {
                    int i = Convert.ToInt32(mode);
                    modeEnum = (FanEnum.FanMode)i;
                }
            }
            catch (Exception)
            {
            }
            return modeEnum;
        }

        public static void InitSetting()
        {
            // The flag must be read before deciding whether to restore the mode; the custom points
            // load either way, and when the flag is off Mode keeps its current value.
            IsKeepSetting = ReadKeepSetting();

            ReadCustomRegistryValue();
            // 保持上次模式设置
            if (!IsKeepSetting)
            {
                return;
            }
            Mode = ReadSetting();
        }

        /// <summary>
        /// Compares by value up to cpuData's length, so an empty cpuData gives true, extra sysData
        /// points are ignored, and sysData must have at least as many points as cpuData.
        /// </summary>
        public static bool IsCpuAndSysValueEqual(List<DataPoint> cpuData, List<DataPoint> sysData)
        {
            for (int i = 0; i < cpuData.Count; i++)
            {
                if (cpuData[i].Equals(sysData[i]) == false)
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// 从注册表中读出上次的自定义模式的A点，B点
        /// </summary>
        private static void ReadCustomRegistryValue()
        {
            string firstTemperature = null;
            string firstFanSpeed = null;
            string secondTemperature = null;
            string secondFanSpeed = null;
            // The && chain stops at the first missing or empty value; the points change only when
            // all four are found.
            bool result = RegistryUtil.TryGetKeyValue(DragonFanConfig.SilentFanSubKeyName, KeyName_FirstTemperature, out firstTemperature) &&
                          RegistryUtil.TryGetKeyValue(DragonFanConfig.SilentFanSubKeyName, KeyName_FirstFanSpeed, out firstFanSpeed) &&
                          RegistryUtil.TryGetKeyValue(DragonFanConfig.SilentFanSubKeyName, KeyName_SecondTemperature, out secondTemperature) &&
                          RegistryUtil.TryGetKeyValue(DragonFanConfig.SilentFanSubKeyName, KeyName_SecondFanSpeed, out secondFanSpeed);

            if(result)
            {
                // All four strings parse before any field is assigned, so one bad value leaves
                // every point unchanged.
                try
                {
                    int firstPointT = Convert.ToInt32(firstTemperature);
                    int firstPointS = Convert.ToInt32(firstFanSpeed);
                    int secondPointT = Convert.ToInt32(secondTemperature);
                    int secondPointS = Convert.ToInt32(secondFanSpeed);

                    FanControl.CurPointATemp = firstPointT;
                    FanControl.CurPointAFanSpeed = firstPointS;
                    FanControl.CurPointBTemp = secondPointT;
                    FanControl.CurPointBFanSpeed = secondPointS;
                }
                catch (Exception)
                {
                }
            }
        }

        public static bool SetKeepSetting(bool isEnable)
        {
            bool result = false;
            // 保存当前选择的自定义模式的A点，B点的温度， 转速值
            if (RegistryUtil.SetKeyValue(DragonFanConfig.SilentFanSubKeyName, KeyName_KeepSetting, isEnable ? 1 : 0))
            {
                // Rewriting the current Mode makes the value InitSetting restores match the mode
                // in use; false if either write fails.
                if (WriteSetting(FanControl.Mode))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// 通过Fn的驱动发送系统信息改变消息
        /// </summary>
        /// <param name="mode"></param>
        private static bool NotifyModeChanged(FanEnum.FanMode mode)
        {
            // The mode goes out with a zero second argument; if posting fails, the controller
            // starts with the mode's integer as its argument, such as "53" for custom. The launch
            // result is not checked.
            if (!MsgSender.PostMsgToWindow(mode, 0))
            {
                // this is hack, but it's only way to let the real dragon fan controller program run in the system session
                ProcessHelper.LaunchWithArg(AppDomain.CurrentDomain.BaseDirectory + DragonFanConfig.ControllerName + ".exe", ((int)mode).ToString());
            }
            return true;
        }


        private static bool ReadKeepSetting()
        {
            bool isKeepSetting = true;
            string extremeModeSupport;

            // Only a value that parses to 0 turns the flag off; missing, unreadable or empty
            // values keep true.
            if (RegistryUtil.TryGetKeyValue(DragonFanConfig.SilentFanSubKeyName, KeyName_KeepSetting, out extremeModeSupport))
            {
                if (extremeModeSupport != string.Empty)
                {
                    int flags = Convert.ToInt32(extremeModeSupport);
                    if (flags == 0)
                    {
                        isKeepSetting = false;
                    }
                }
            }

            return isKeepSetting;
        }

        private static bool WriteSetting(FanEnum.FanMode mode)
        {
            bool result = false;
            // The mode integer is written first; for MODE_CUSTOM success also needs all four point
            // values written. A missing subkey still counts as success, since SetKeyValue returns
            // true when it has nothing to open.
            if (RegistryUtil.SetKeyValue(DragonFanConfig.SilentFanSubKeyName, KeyName_Mode, (int)mode))
            {
                if (mode == FanEnum.FanMode.MODE_CUSTOM)
                {
                    if(WriteCustomValues())
                    {
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }

        private static bool WriteCustomValues()
        {
            // The chain stops at the first failed write, and values written before it stay in the
            // registry.
            if (RegistryUtil.SetKeyValue(DragonFanConfig.SilentFanSubKeyName, KeyName_FirstTemperature, FanControl.CurPointATemp) &&
                RegistryUtil.SetKeyValue(DragonFanConfig.SilentFanSubKeyName, KeyName_FirstFanSpeed, FanControl.CurPointAFanSpeed) &&
                RegistryUtil.SetKeyValue(DragonFanConfig.SilentFanSubKeyName, KeyName_SecondTemperature, FanControl.CurPointBTemp) &&
                RegistryUtil.SetKeyValue(DragonFanConfig.SilentFanSubKeyName, KeyName_SecondFanSpeed, FanControl.CurPointBFanSpeed))
                {
                    return true;
                }
            return false;
        }
    }

}
