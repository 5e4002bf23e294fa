// Stand-in for SilentFanController, the fan controller program that 001, 003 and 005 address by its
// window title and exe name (not in the repo; it drives the fan hardware). A hidden window titled
// "SilentFanController" that records the fan mode it is sent (WM 0x0471) and, when asked to read the
// CPU temperature (WM 0x0472 wParam 0x38), writes it to HKCU\Software\DragonFan\CPUTemperature;
// wParam 0x39 ends the reading.
// Start: SilentFanController.exe [mode] [--temperature N]; N defaults to 50 (°C).
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SilentFanController
{
    public class FanControllerForm : Form
    {
        private const int WM_SETTING_CHANGED_EVENT = 0x0471;
        private const int WM_CMD_EVENT = 0x0472;
        private const int CMD_READ_CPU_TEMPERATURE_ON = 0x38;
        private const int CMD_READ_CPU_TEMPERATURE_OFF = 0x39;

        public FanControllerForm(int mode, int temperature)
        {
            Text = "SilentFanController";
            ShowInTaskbar = false;
            Mode = mode;
            Temperature = temperature;
            CreateHandle();
        }

        /// <summary>
        /// The last fan mode sent (wParam of WM 0x0471), or the one it was started with.
        /// </summary>
        public int Mode { get; private set; }

        public int Temperature { get; private set; }

        /// <summary>
        /// Between a read-temperature ON and OFF command.
        /// </summary>
        public bool Reading { get; private set; }

        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(false);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_SETTING_CHANGED_EVENT)
            {
                Mode = m.WParam.ToInt32();
                Console.WriteLine("SilentFanController: mode " + Mode);
            }
            else if (m.Msg == WM_CMD_EVENT && m.WParam.ToInt32() == CMD_READ_CPU_TEMPERATURE_ON)
            {
                Reading = true;
                WriteTemperature();
            }
            else if (m.Msg == WM_CMD_EVENT && m.WParam.ToInt32() == CMD_READ_CPU_TEMPERATURE_OFF)
            {
                Reading = false;
            }
            base.WndProc(ref m);
        }

        private void WriteTemperature()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\DragonFan"))
            {
                key.SetValue("CPUTemperature", Temperature.ToString());
            }
        }

        [STAThread]
        static void Main(string[] args)
        {
            int mode = 0;
            int temperature = 50;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--temperature" && i + 1 < args.Length)
                {
                    temperature = int.Parse(args[++i]);
                }
                else
                {
                    int.TryParse(args[i], out mode);
                }
            }
            Application.Run(new FanControllerForm(mode, temperature));
        }
    }
}
