using System;
using LEDBarLibrary;

namespace LEDBarSend
{
    /// <summary>
    /// Sends one command to the running LED bar controller the way GamingCenter's LED page does:
    /// mono LEDBarSend.exe MODE      a lighting mode (Default, ChangeAudio, ChangeBreath, GradientChange,
    ///                               CPUTEMP, Off, ...): stored, then sent converted
    /// mono LEDBarSend.exe S3SoftOff|S3Driver|S0Close|N   S3 lighting on, off, turn the bar off, or
    ///                               the raw command value N
    /// mono LEDBarSend.exe disconnect|connect|close       console session change, or close the program
    /// </summary>
    internal class Program
    {
        private const int WM_CLOSE = 0x0010;

        private static int Main(string[] args)
        {
            LEDBarMsg.Mode mode;
            LEDBarMsg.ModeExt ext;
            bool sent;
            string what = args.Length > 0 ? args[0] : "";

            if (what == "disconnect" || what == "connect")
                sent = MsgSender.Send(WtsAPI.WM_WTSSESSION_CHANGE, what == "connect" ? 1 : 2);
            else if (what == "close")
                sent = MsgSender.Send(WM_CLOSE, 0);
            else if (Enum.TryParse(what, out ext))
                sent = MsgSender.Send(LEDBarMsg.GAMIGNCENTER_CMD_LED_RCV_FROM_GC, (int)ext);
            else if (Enum.TryParse(what, out mode))
            {
                LEDBarSetting.SetMode((int)mode);
                sent = MsgSender.Send(LEDBarMsg.GAMIGNCENTER_CMD_LED_RCV_FROM_GC, (int)LEDBarMsg.Convert(mode));
            }
            else
            {
                Console.WriteLine("usage: LEDBarSend MODE | S3SoftOff | S3Driver | S0Close | N | disconnect | connect | close");
                return 2;
            }
            Console.WriteLine(sent ? "sent " + what : "LED bar controller not running");
            return sent ? 0 : 1;
        }
    }
}
