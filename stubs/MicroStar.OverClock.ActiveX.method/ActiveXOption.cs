// Stand-in for the client objects of the OC service ("ActiveX_Service", not in the repo): the
// power plan, CPU idle and Nahimic VR switches, and the board OC mode, CPU boost and turbo ratios.
// No service or board is driven; each object keeps what it was last given.
namespace MicroStar.OverClock.ActiveX.method
{
    public class ActiveXOption
    {
        public XNahimic NAHIMIC = new XNahimic();
        public XStaticBoost STATICBOOST = new XStaticBoost();
    }

    public class XNahimic
    {
        public bool VR { get; private set; }

        public void SetNahimicVR(bool on)
        {
            VR = on;
        }
    }

    public class XStaticBoost
    {
        public enum SysPwrType
        {
            Extreme,
            Gaming
        }

        public SysPwrType SysPwr { get; private set; } = SysPwrType.Extreme;
        public bool CpuIdle { get; private set; }

        public void SetSysPwr(SysPwrType type)
        {
            SysPwr = type;
        }

        public void SetCpuIdle(bool on)
        {
            CpuIdle = on;
        }
    }

    /// <summary>
    /// Board side of the service: the OC mode for the next boot, the CPU clock boost and the ten
    /// CPU turbo ratios (kept as given; a fresh board reports 40 for each).
    /// </summary>
    public class XOverClock
    {
        public int SDKVersion { get; } = 3;
        public string OCMode { get; private set; } = "";
        public bool CPUBoost { get; private set; }
        private readonly byte[] TurboRatio = { 40, 40, 40, 40, 40, 40, 40, 40, 40, 40 };

        public void SetOCMode(string mode)
        {
            OCMode = mode;
        }

        public void SetCPUBoost(bool on)
        {
            CPUBoost = on;
        }

        public void GetCPUTurboRatio(byte[] ratios)
        {
            System.Array.Copy(TurboRatio, ratios, System.Math.Min(ratios.Length, TurboRatio.Length));
        }

        public void SetCPUTurboRatio(byte[] ratios)
        {
            System.Array.Copy(ratios, TurboRatio, System.Math.Min(ratios.Length, TurboRatio.Length));
        }
    }
}
