using System;
using System.Collections.Generic;
using Microsoft.Win32;
using MicroStar.OverClock.ActiveX.method;

namespace Gaming_APP
{
    /// <summary>
    /// Motherboard front: the board's identity from WMI, its Support.cfg record, the OC, Gaming
    /// and Silent modes (kept in App.MB_Mode and the registry value MB_Mode), the CPU clock boost
    /// and the CPU turbo ratios VR mode changes. The board itself is reached through the OC
    /// service client.
    /// </summary>
    public class Class_Fun_MB
    {
        private App App_Content = null;
        private XOverClock OverClock = new XOverClock();

        public WMI_MB MB_Info = new WMI_MB();
        public int SDK_Version = 0;
        /// <summary>
        /// The turbo ratio VR mode gives every core; 0 leaves the ratios alone.
        /// </summary>
        public int VR_CPU_Ratio = 0;
        public bool VR_MB_Support = false;

        public Class_Fun_MB(App App_Content)
        {
            this.App_Content = App_Content;
            SDK_Version = OverClock.SDKVersion;
            MB_Info.Manufacturer = App.WMIValue("root\\CIMV2", "SELECT Manufacturer FROM Win32_BaseBoard", "Manufacturer", "");
            MB_Info.Product = App.WMIValue("root\\CIMV2", "SELECT Product FROM Win32_BaseBoard", "Product", "");
            MB_Info.Version = App.WMIValue("root\\CIMV2", "SELECT Version FROM Win32_BaseBoard", "Version", "");
        }

        /// <summary>
        /// Support.cfg [Motherboard] records read "Product|OC|VR_CPU_Ratio|OSD": the board product
        /// name, 1 when its OC modes are supported, the VR turbo ratio (0 for none) and 1 when its
        /// CPU and memory readings can go to the OSD. Only the product field is required. Returns
        /// whether this board is listed, and sets App.bMBSupportOSD and App_Content.bOC_Support.
        /// </summary>
        public bool Compare_Support_MB(List<string> List_Motherboard)
        {
            foreach (string sRecord in List_Motherboard)
            {
                string[] Value = sRecord.Split('|');
                if (!string.IsNullOrEmpty(MB_Info.Product) && Value[0].Trim().Equals(MB_Info.Product.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    App_Content.bOC_Support = Value.Length > 1 && Value[1].Trim() == "1";
                    VR_CPU_Ratio = Value.Length > 2 ? int.Parse(Value[2]) : 0;
                    VR_MB_Support = VR_CPU_Ratio > 0;
                    App.bMBSupportOSD = Value.Length > 3 && Value[3].Trim() == "1";
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The board takes the OC mode at its next boot; bRestart tells that the caller restarts
        /// the computer right after.
        /// </summary>
        public void Set_OC_Mode(bool bRestart)
        {
            SetMode("OC");
        }

        public void Set_Gaming_Mode()
        {
            SetMode("Gaming");
        }

        public void Set_Silent_Mode()
        {
            SetMode("Silent");
        }

        /// <summary>
        /// sMode is "OC", "Gaming" or "Silent".
        /// </summary>
        public void SetMode(string sMode)
        {
            App_Content.MB_Mode = sMode;
            App_Content.Registry.SetKeyValue("", "MB_Mode", sMode, RegistryValueKind.String);
            OverClock.SetOCMode(sMode);
        }

        public void Set_CPU_Boost(bool state)
        {
            OverClock.SetCPUBoost(state);
            App_Content.Registry.SetKeyValue("", "CPU_Boost", state.ToString(), RegistryValueKind.String);
        }

        #region "Readings for the OSD"
        public string Get_CPU_Frequency()
        {
            return App.WMIValue("root\\CIMV2", "SELECT CurrentClockSpeed FROM Win32_Processor", "CurrentClockSpeed", "0");
        }

        /// <summary>
        /// The ACPI thermal zone, reported in tenths of a kelvin: 3032 gives 30.
        /// </summary>
        public int Get_CPU_Temperature()
        {
            return (int)Math.Round(Convert.ToDouble(App.WMIValue("root\\WMI", "SELECT CurrentTemperature FROM MSAcpi_ThermalZoneTemperature", "CurrentTemperature", "2732")) / 10 - 273.15);
        }

        public string Get_CPU_Fan()
        {
            return App.WMIValue("root\\CIMV2", "SELECT DesiredSpeed FROM Win32_Fan", "DesiredSpeed", "0");
        }

        /// <summary>
        /// Win32_Processor.CurrentVoltage holds tenths of a volt when bit 7 is set: 0x8C gives 1.2.
        /// </summary>
        public double Get_CPU_Voltage()
        {
            int iValue = Convert.ToInt32(App.WMIValue("root\\CIMV2", "SELECT CurrentVoltage FROM Win32_Processor", "CurrentVoltage", "0"));
            return (iValue & 0x80) != 0 ? (iValue & 0x7F) / 10.0 : 0;
        }

        public int Get_DRAM_Usage()
        {
            double dTotal = Convert.ToDouble(App.WMIValue("root\\CIMV2", "SELECT TotalVisibleMemorySize FROM Win32_OperatingSystem", "TotalVisibleMemorySize", "0"));
            double dFree = Convert.ToDouble(App.WMIValue("root\\CIMV2", "SELECT FreePhysicalMemory FROM Win32_OperatingSystem", "FreePhysicalMemory", "0"));
            return dTotal > 0 ? (int)Math.Round((dTotal - dFree) * 100 / dTotal) : 0;
        }

        public string Get_DRAM_Frequency()
        {
            return App.WMIValue("root\\CIMV2", "SELECT Speed FROM Win32_PhysicalMemory", "Speed", "0");
        }
        #endregion

        /// <summary>
        /// Fills ratios with the current maximum turbo ratio of each active-core count.
        /// </summary>
        public void GetCPUMaxTurboRatio(byte[] ratios)
        {
            OverClock.GetCPUTurboRatio(ratios);
        }

        /// <summary>
        /// bRestore marks ratios saved earlier being put back rather than new ones.
        /// </summary>
        public void SetCPUTurboRatio(byte[] ratios, bool bRestore)
        {
            OverClock.SetCPUTurboRatio(ratios);
            App_Content.LogMessage.WriteErrLog((bRestore ? "Restore" : "Set") + " CPU turbo ratio : " + string.Join(",", ratios));
        }
    }
}
