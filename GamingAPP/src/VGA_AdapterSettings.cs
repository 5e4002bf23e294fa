using System;

namespace Gaming_APP
{
    /// <summary>
    /// One supported graphics card record from Support.cfg, as Class_Fun_VGA.Compare_Support_VGA
    /// fills it.
    /// </summary>
    public class VGA_AdapterSettings
    {
        public string AdapterName = "";
        public string AdapterType = "";
        public string BIOSNumber = "";
        public string PNPString = "";
        public int Clock_OC, Clock_Gaming, Clock_Silent;
        public int Memory_OC, Memory_Gaming, Memory_Silent;
        public int Voltage_OC, Voltage_Gaming, Voltage_Silent;
        public int iControlColorLED;
        public bool Support_OC, Support_Gaming, Support_Silent;
        public bool bControlFan, bControlLED, bNewClockSetting, bNewVoltageGet, bZero_Fan;
        public VGA_FanSetting[] VGA_FanSetting = null;
        public float iPower_Limit = 100;
    }

    /// <summary>
    /// A fan curve point: the fan percent from this temperature (℃) on.
    /// </summary>
    public class VGA_FanSetting
    {
        public int Temperature;
        public int RPM_Percent;
    }

    /// <summary>
    /// One entry of a card's 100-entry fan table; a struct, so the table's entries are written in
    /// place.
    /// </summary>
    public struct FanSetting
    {
        public int RPM_Percent;
    }

    public class ClockSetting
    {
        public int Clock_OC, Clock_Gaming, Clock_Silent;
    }

    public class VoltageSetting
    {
        public int Voltage_OC, Voltage_Gaming, Voltage_Silent;
    }

    public class MemoryClockSetting
    {
        public int MemoryClock_OC, MemoryClock_Gaming, MemoryClock_Silent;
    }
}
