/*
 * Switches the fan mode by first saving it under the per-user DragonFan key and then notifying the
 * controller, by window message or, if its window is absent, by launching it with the mode as an
 * argument. Mode caches the last mode set through EnablePredefinedMode and starts as MODE_GAMING,
 * while ReadSetting recovers the saved mode from the registry.
 */
using System;
using DragonFanController.Communication;
using DragonFanController.Utility;
using DragonFanController.Helper;

namespace DragonFanController.Fan
{
    public class FanControl
    {
        private const string KeyName_Mode = "Mode";
     
        public static FanEnum.FanMode Mode = FanEnum.FanMode.MODE_GAMING;// 风扇模式

        public static bool EnablePredefinedMode(FanEnum.FanMode mode)
        {
            if (WriteSetting(mode))
            {
                // Mode is set only after a successful write, so a failed write leaves Mode
                // unchanged and skips notification.
                Mode = mode;
                return NotifyModeChanged(mode) ;
            }
            return false;
        }
        public static bool EnableDefaultMode()
        {
            // Unlike EnablePredefinedMode, this does not update Mode.
            return WriteSetting(FanEnum.FanMode.MODE_DEFAULT) && NotifyModeChanged(FanEnum.FanMode.MODE_DEFAULT);
        }

        // 读取注册表中保存的风扇模式
        public static FanEnum.FanMode ReadSetting()
        {
            string strValue = RegistryUtil.GetKeyValue(DragonFanConfig.SilentFanSubKeyName, KeyName_Mode);
            FanEnum.FanMode mode = FanEnum.FanMode.MODE_GAMING;

            try
            {
                if (strValue != string.Empty)
                {
                    // The stored value is the enum's integer, e.g. MODE_SILENT '4' is saved as 52
                    // and read back as "52"; an empty value, or text that is not a number (its
                    // exception is swallowed), leaves MODE_GAMING.
                    int modeValue = Convert.ToInt32(strValue);
                    mode = (FanEnum.FanMode)modeValue;
                }
            }
            catch (Exception ex)
            {
            }

            return mode;
        }

        /// <summary>
        /// Always returns true: if the post fails it starts the controller executable from the
        /// app's base directory with the mode's integer as argument, e.g. MODE_DEFAULT '6' becomes
        /// "54", and launch errors are swallowed by ProcessHelper.
        /// </summary>
        private  static bool NotifyModeChanged(FanEnum.FanMode mode)
        {
            // 向controller发送信息
            bool isSuccess = MsgSender.PostMsgToWindow(mode, 0);
            // 发送失败则启动应用程序并传递模式
            if (!isSuccess)
            {
                // 打开SilentFanController.exe, 并传递命令，注册表value在DragonFanController/utility/RegistryUtil类中修改
                ProcessHelper.LaunchWithArg(AppDomain.CurrentDomain.BaseDirectory + DragonFanConfig.ControllerName + ".exe", ((int)mode).ToString());
            }
            
            return true;
        }

        private static bool WriteSetting(FanEnum.FanMode mode)
        {
            bool writeState = false;
            if (RegistryUtil.SetKeyValue(DragonFanConfig.SilentFanSubKeyName, KeyName_Mode, (int)mode))
            {
                writeState = true;
            }

            return writeState;
        }
    }
  
}
