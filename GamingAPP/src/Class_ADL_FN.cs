using System;
using System.Collections.Generic;

namespace Gaming_APP
{
    /// <summary>
    /// AMD side of Class_Fun_VGA, over ADL.dll: matches the supported cards, applies the mode
    /// clocks, drives the fans (SNow boost, zero-fan and the Support.cfg curve) and the lighting,
    /// and reads the monitor values.
    /// </summary>
    public class Class_ADL_FN
    {
        private Class_Fun_VGA Fun_VGA = null;
        /// <summary>
        /// Null until Monitor first runs; entry i belongs to List_Support_Index[i].
        /// </summary>
        public ADL_GraphicsInfo[] Array_GraphicsInfo = null;
        public List<Int32> List_Support_Index = new List<Int32>();
        /// <summary>
        /// The Support.cfg record of each supported card, in List_Support_Index order.
        /// </summary>
        private List<VGA_AdapterSettings> List_AdapterSettings = new List<VGA_AdapterSettings>();
        /// <summary>
        /// Position in Array_GraphicsInfo of the card driving the primary display; -1 for none.
        /// </summary>
        public Int32 MainAdapterIndex = -1;
        /// <summary>
        /// Starts true, so bZero_Fan cards use the default fan until this is cleared.
        /// </summary>
        private Boolean bZeroFrozr = true;
        /// <summary>
        /// Set while SNow holds the fans at 100%, so they are handed back to the default once.
        /// </summary>
        private Boolean bSnow = false;

        public Class_ADL_FN(Class_Fun_VGA Fun_VGA)
        {
            this.Fun_VGA = Fun_VGA;
        }

        /// <summary>
        /// A card is supported when its PNP string (without the instance part) equals a Support.cfg
        /// AMD record's, and that record's BIOS number, if any, equals the card's part number.
        /// </summary>
        public Boolean Init_ADL_Fn()
        {
            Int32 GpuCounts = 0;
            if (!Class_ADL.ADL_Initialize() || !Class_ADL.ADL_GetGPUCounts(out GpuCounts) || GpuCounts <= 0)
                return false;

            foreach (VGA_AdapterSettings settings in Fun_VGA.List_VGA_AdapterSettings)
            {
                String PNPString = settings.PNPString.Substring(0, settings.PNPString.LastIndexOf('\\'));
                for (Int32 i = 0; i < GpuCounts; i++)
                {
                    ADL_GraphicsInfo gInfo;
                    if (PNPString.IndexOf("PCI\\VEN_1002") == 0 && !List_Support_Index.Contains(i) && Class_ADL.ADL_GetGraphicsInfo(i, out gInfo) &&
                        gInfo.Card_PNP != null && gInfo.Card_PNP.ToUpper().StartsWith(PNPString) &&
                        (String.IsNullOrEmpty(settings.BIOSNumber) || settings.BIOSNumber.Equals(gInfo.Card_BIOS_PartNumber)))
                    {
                        List_Support_Index.Add(i);
                        List_AdapterSettings.Add(settings);
                        if (settings.AdapterName.IndexOf("R9") >= 0 || settings.AdapterName.IndexOf("RX") >= 0)
                            Fun_VGA.VR_VGA_Support = true;
                        if (settings.bControlLED)
                            Fun_VGA.Init_AMD_Illumination = true;
                        if (settings.iControlColorLED > 1)
                            Fun_VGA.Color_VGA_Mode = true;
                    }
                }
            }
            return List_Support_Index.Count > 0;
        }

        public void Destroy_ADL_Fn()
        {
            for (int i = 0; i < List_Support_Index.Count; i++)
            {
                Class_ADL.ADL_SetGPUClock(List_Support_Index[i], 0);
                Class_ADL.ADL_SetMemoryClock(List_Support_Index[i], 0);
                Class_ADL.ADL_SetPowerCap(List_Support_Index[i], 100);
                Class_ADL.ADL_SetDefaultFanSpeed(List_Support_Index[i]);
            }
            Class_ADL.ADL_Unload();
        }

        /// <summary>
        /// Refreshes the card readings, then sets each fan: 100% during SNow, back to default once
        /// after it, default while zero-fan is on for a zero-fan card, else the Support.cfg curve
        /// when the card's fan is controlled and the user let the app drive it.
        /// </summary>
        public void Monitor()
        {
            if (!App.App_Status || List_Support_Index.Count == 0)
                return;

            if (Array_GraphicsInfo == null)
                Array_GraphicsInfo = new ADL_GraphicsInfo[List_Support_Index.Count];
            MainAdapterIndex = -1;
            for (int i = 0; i < List_Support_Index.Count; i++)
            {
                ADL_GraphicsInfo gInfo;
                Array_GraphicsInfo[i] = Class_ADL.ADL_GetGraphicsInfo(List_Support_Index[i], out gInfo) ? gInfo : new ADL_GraphicsInfo();
                if (Array_GraphicsInfo[i].IsPrimaryDisplay)
                    MainAdapterIndex = i;
            }

            for (int i = 0; i < List_Support_Index.Count; i++)
            {
                VGA_AdapterSettings settings = List_AdapterSettings[i];
                if (Fun_VGA.Fan_VeryCool_Status)
                    Class_ADL.ADL_SetFanSpeedPercent(List_Support_Index[i], 100);
                else if (bSnow || (settings.bZero_Fan && bZeroFrozr))
                    Class_ADL.ADL_SetDefaultFanSpeed(List_Support_Index[i]);
                else if (App.bVGA_FanMonitor && settings.bControlFan)
                {
                    int iPercent = CurvePercent(settings.VGA_FanSetting, Array_GraphicsInfo[i].GPU_Temperature_Current);
                    if (iPercent == 0)
                        Class_ADL.ADL_SetDefaultFanSpeed(List_Support_Index[i]);
                    else
                        Class_ADL.ADL_SetFanSpeedPercent(List_Support_Index[i], iPercent);
                }
            }
            bSnow = Fun_VGA.Fan_VeryCool_Status;
        }

        /// <summary>
        /// The percent of the last curve point at or below the temperature; 0 below the first
        /// point or without a curve. Points 40℃:30%, 60℃:50% give 30% at 59℃ and 50% at 60℃.
        /// </summary>
        public static int CurvePercent(VGA_FanSetting[] curve, int iTemperature)
        {
            int iPercent = 0;
            if (curve != null)
                foreach (VGA_FanSetting point in curve)
                    if (iTemperature >= point.Temperature)
                        iPercent = point.RPM_Percent;
            return iPercent;
        }

        public void Set_ZeroFrozr(Boolean state)
        {
            bZeroFrozr = state;
        }

        public void Set_OC_Mode()
        {
            SetClocks(s => s.Clock_OC, s => s.Memory_OC, 100);
        }

        public void Set_Gaming_Mode()
        {
            SetClocks(s => s.Clock_Gaming, s => s.Memory_Gaming, 100);
        }

        public void Set_Silent_Mode()
        {
            SetClocks(s => s.Clock_Silent, s => s.Memory_Silent, -1);
        }

        public void Set_None_Mode()
        {
            SetClocks(s => 0, s => 0, 100);
        }

        /// <summary>
        /// A clock of -1 marks the mode unsupported on that card, which is then left alone. A
        /// power cap of -1 takes the card's own iPower_Limit.
        /// </summary>
        private void SetClocks(Func<VGA_AdapterSettings, int> clock, Func<VGA_AdapterSettings, int> memory, float fPowerCap)
        {
            for (int i = 0; i < List_Support_Index.Count; i++)
            {
                if (clock(List_AdapterSettings[i]) == -1)
                    continue;
                Class_ADL.ADL_SetGPUClock(List_Support_Index[i], clock(List_AdapterSettings[i]));
                Class_ADL.ADL_SetMemoryClock(List_Support_Index[i], memory(List_AdapterSettings[i]));
                Class_ADL.ADL_SetPowerCap(List_Support_Index[i], fPowerCap < 0 ? List_AdapterSettings[i].iPower_Limit : fPowerCap);
            }
        }

        public Int32 Get_Performance(Int32 iAdapterIndex)
        {
            float fMax = Array_GraphicsInfo[iAdapterIndex].GPU_Clock_Max;
            float fCurrent = Array_GraphicsInfo[iAdapterIndex].GPU_Clock_Current;
            return (fMax > 0 && fCurrent > 0) ? (Int32)Math.Round(fCurrent * 100 / fMax) : 0;
        }

        public Int32 Get_Temperature(Int32 iAdapterIndex)
        {
            return Array_GraphicsInfo[iAdapterIndex].GPU_Temperature_Current;
        }

        public Int32 Get_GetFanSpeed(Int32 iAdapterIndex)
        {
            return Array_GraphicsInfo[iAdapterIndex].GPU_FanPercent_Current;
        }

        /// <summary>
        /// The noise level is reported as the current fan percent, as on the NVIDIA side.
        /// </summary>
        public Int32 Get_Noise_Level(Int32 iAdapterIndex)
        {
            return Array_GraphicsInfo[iAdapterIndex].GPU_FanPercent_Current;
        }

        /// <summary>
        /// ADL reports no video memory load, so this is always 0.
        /// </summary>
        public Int32 Get_VRAM_Performance(Int32 iAdapterIndex)
        {
            return 0;
        }

        public Single Get_Current_Vol(Int32 iAdapterIndex)
        {
            return Array_GraphicsInfo[iAdapterIndex].GPU_Voltage_Current;
        }

        #region Illumination
        /// <summary>
        /// All means every supported card, GTX1 the first and GTX2 the second; a missing card is
        /// skipped.
        /// </summary>
        public void Set_IlluminationAll(int cmd, int led1, int led2, int ontime = 0, int offtime = 0, int chgtime = 4, int darktime = 0, int duty = 0, bool One = false)
        {
            for (int i = 0; i < List_Support_Index.Count; i++)
                Class_ADL.ADL_SetIllumination(List_Support_Index[i], cmd, led1, led2, ontime, offtime, chgtime, darktime, duty, One);
        }

        public void Set_IlluminationGTX1(int cmd, int led1, int led2, int ontime = 0, int offtime = 0, int chgtime = 4, int darktime = 0, int duty = 0, bool One = false)
        {
            if (List_Support_Index.Count > 0)
                Class_ADL.ADL_SetIllumination(List_Support_Index[0], cmd, led1, led2, ontime, offtime, chgtime, darktime, duty, One);
        }

        public void Set_IlluminationGTX2(int cmd, int led1, int led2, int ontime = 0, int offtime = 0, int chgtime = 4, int darktime = 0, int duty = 0, bool One = false)
        {
            if (List_Support_Index.Count > 1)
                Class_ADL.ADL_SetIllumination(List_Support_Index[1], cmd, led1, led2, ontime, offtime, chgtime, darktime, duty, One);
        }

        public void Set_IlluminationAllColor_RGB(int cmd, int led1, int led2, int ontime, int offtime, int time, int darktime, int bright, int r, int g, int b, bool One)
        {
            for (int i = 0; i < List_Support_Index.Count; i++)
                Class_ADL.ADL_SetIlluminationColor_RGB(List_Support_Index[i], cmd, led1, led2, ontime, offtime, time, darktime, bright, r, g, b, One);
        }

        public void Set_IlluminationGTX1Color_RGB(int cmd, int led1, int led2, int ontime, int offtime, int time, int darktime, int bright, int r, int g, int b, bool One)
        {
            if (List_Support_Index.Count > 0)
                Class_ADL.ADL_SetIlluminationColor_RGB(List_Support_Index[0], cmd, led1, led2, ontime, offtime, time, darktime, bright, r, g, b, One);
        }

        /// <summary>
        /// False when there is no second card or the call fails.
        /// </summary>
        public bool Set_IlluminationGTX2Color_RGB(int cmd, int led1, int led2, int ontime, int offtime, int time, int darktime, int bright, int r, int g, int b, bool One)
        {
            return List_Support_Index.Count > 1 && Class_ADL.ADL_SetIlluminationColor_RGB(List_Support_Index[1], cmd, led1, led2, ontime, offtime, time, darktime, bright, r, g, b, One);
        }

        public void Set_IlluminationAllColor_Music(int led, int bright, int r, int g, int b)
        {
            for (int i = 0; i < List_Support_Index.Count; i++)
                Class_ADL.ADL_SetIlluminationColor_Music(List_Support_Index[i], led, bright, r, g, b);
        }

        public void Set_IlluminationGTX1Color_Music(int led, int bright, int r, int g, int b)
        {
            if (List_Support_Index.Count > 0)
                Class_ADL.ADL_SetIlluminationColor_Music(List_Support_Index[0], led, bright, r, g, b);
        }

        public void Set_IlluminationGTX2Color_Music(int led, int bright, int r, int g, int b)
        {
            if (List_Support_Index.Count > 1)
                Class_ADL.ADL_SetIlluminationColor_Music(List_Support_Index[1], led, bright, r, g, b);
        }

        public bool CheckLEDOneShotOverAll()
        {
            for (int i = 0; i < List_Support_Index.Count; i++)
                if (!OneShotOver(i))
                    return false;
            return true;
        }

        public bool CheckLEDOneShotOverVGA1()
        {
            return OneShotOver(0);
        }

        public bool CheckLEDOneShotOverVGA2()
        {
            return OneShotOver(1);
        }

        private bool OneShotOver(int i)
        {
            bool bOver = false;
            return i < List_Support_Index.Count && Class_ADL.ADL_GetIlluminationOneShotOver(List_Support_Index[i], out bOver) && bOver;
        }
        #endregion
    }
}
