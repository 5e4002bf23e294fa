namespace DragonFanController.Fan
{
    public class FanEnum
    {
        /// <summary>
        /// 风扇模式
        /// </summary>
        public enum FanMode
        {
            NONE = 0x99,
            /// <summary>
            /// Modes use character codes: '1' is 49 and '@' is 64. These are the integers stored
            /// and sent, and ReadSetting expects the same.
            /// </summary>
            MODE_EXTREME = '1',
            MODE_GAMING = '2',
            MODE_STANDARD = '3',
            MODE_SILENT = '4',
            MODE_CUSTOM = '5', // like same as general
            MODE_DEFAULT = '6',
            MODE_EXIT = '7',
            MODE_OC = '@',
        }

        /// <summary>
        /// 命令类型
        /// </summary>
        public enum CMDType
        {
            CMD_READ_CPU_TEMPERATURE_ON = '8', // read the cpu temperature on dragon center
            CMD_READ_CPU_TEMPERATURE_OFF = '9', //read the cpu temperature off dragon center
        }

        public enum WndMsgType
        {
            /// <summary>
            /// Both message numbers are above WM_USER (0x400), which keeps them out of the system
            /// message range.
            /// </summary>
            WM_SETTING_CHANGED_EVENT = 0x00000471,
            WM_CMD_EVENT = 0x00000472,
        }
    }
}
