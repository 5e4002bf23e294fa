// Part of LEDBarLibrary, the LED bar library that 003 (GamingCenter, the sender) and 005
// (LEDBarController, the receiver) share. The values are the message contract between the two
// programs: each name 003 uses shares its number with the 005 name it means.
namespace LEDBarLibrary
{
    public class LEDBarMsg
    {
        /// <summary>
        /// Window message the LED commands travel in; wParam is a CmdType (or ModeExt) value.
        /// </summary>
        public const int GAMIGNCENTER_CMD_LED_RCV_FROM_GC = 0x04AB;

        /// <summary>
        /// The lighting mode, as LEDBarSetting stores it.
        /// </summary>
        public enum Mode
        {
            Off = 0,
            STATIC = 1,
            Default = STATIC,
            Static = STATIC,
            AUDIO = 2,
            ChangeAudio = AUDIO,
            Audio = AUDIO,
            BREATH = 3,
            ChangeBreath = BREATH,
            Breathing = BREATH,
            BREATHING = BREATH,
            GRADIENTCOLOR = 4,
            GradientChange = GRADIENTCOLOR,
            Gradient = GRADIENTCOLOR,
            CPUTEMP = 5,
            random = 6,
            Random = random,
            RANDOM = random,
            rainbow = 7,
            Rainbow = rainbow,
            RAINBOW = rainbow,
            comet = 8,
            Meteor = comet,
            METEOR = comet,
            lightning = 9,
            Lightning = lightning,
            LIGHTING = lightning,
            marquee = 10,
            Marquee = marquee,
            WAVE = 15,
            STACK = 16,
            FLASHING = 17,
            DOUBLE_FLASHING = 18,
            AUDIO_SPECTRUM = 20,
            MUSIC_STREAM = 21,
            GAME_MODE = 22,
            COD = 23,
            FPS = 24,
            PROFILE = 25
        }

        /// <summary>
        /// The command sent as wParam. TOBII (1) is the static colour.
        /// </summary>
        public enum CmdType
        {
            TOBII = 1,
            AUDIO = 2,
            BREATH = 3,
            GRADIENTCOLOR = 4,
            CPUTEMP = 5,
            TURNOFF_LED = 12,
            S3MODE_ON = 13,
            S3MODE_OFF = 14
        }

        /// <summary>
        /// Commands that are no lighting mode, under the names 003 sends them with.
        /// </summary>
        public enum ModeExt
        {
            S0Close = CmdType.TURNOFF_LED,
            S3SoftOff = CmdType.S3MODE_ON,
            S3Driver = CmdType.S3MODE_OFF
        }

        /// <summary>
        /// The command that asks for a mode: STATIC is sent as TOBII and Off as TURNOFF_LED; every
        /// other mode keeps its number.
        /// </summary>
        public static CmdType Convert(Mode mode)
        {
            switch (mode)
            {
                case Mode.STATIC:
                    return CmdType.TOBII;
                case Mode.Off:
                    return CmdType.TURNOFF_LED;
                default:
                    return (CmdType)mode;
            }
        }

        /// <summary>
        /// The mode a lighting command asks for: the four effects keep their number, TOBII and
        /// anything else is the static colour.
        /// </summary>
        public static Mode Convert(CmdType cmd)
        {
            switch (cmd)
            {
                case CmdType.AUDIO:
                case CmdType.BREATH:
                case CmdType.GRADIENTCOLOR:
                case CmdType.CPUTEMP:
                    return (Mode)cmd;
                default:
                    return Mode.STATIC;
            }
        }
    }
}
