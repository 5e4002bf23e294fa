/*
 * Numeric codes for fan modes, window messages and commands. FanControl saves a FanMode's integer
 * in the registry, casts it back on load and sends it to the controller, so renumbering changes
 * how saved settings read.
 */
namespace GamingCenter.CtrlDragonFan.Fan
{
    public class FanEnum
    {
        public enum FanMode
        {
            NONE = 153,
            MODE_EXTREME = 49,  // gaming pro
            MODE_GAMING = 50,   // gaming
            MODE_STANDARD = 51, //standard
            MODE_SILENT = 52,   //silent
            MODE_CUSTOM = 53,   //custom
            MODE_DEFAULT = 54,  //default
            MODE_EXIT = 55,
        }

        public enum WndMsgType
        {
            WM_SETTING_CHANGED_EVENT = 1137,
            WM_CMD_EVENT = 1138
        }

        public enum CMDType
        {
            CMD_READ_CPU_TEMPERATURE_ON = 56,
            CMD_READ_CPU_TEMPERATURE_OFF = 57,
        }
    }
}
