/*
 * Discovers NVIDIA GPUs through the Class_NDA SDK wrapper and pairs each one with an entry from
 * Fun_VGA.List_VGA_AdapterSettings. It also builds a 100-slot fan curve and a clock triple for
 * each pair, then drives fan speed and clocks from them. Init_NDA_Fn must run first: it fills four
 * lists that share one position per matched card, and Monitor and the Set_*_Mode methods index
 * them in step. Monitor is called repeatedly; it refreshes Array_GraphicsInfo, applies the fan
 * curve for the current temperature and mode, and writes a debug table. Destroy_NDA_Fn restores
 * clocks and fans before unloading the SDK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Threading;

namespace Gaming_APP
{
    public class Class_NDA_FN
    {
        /// <summary>
        /// Shared settings and status object; Init_NDA_Fn writes Init_VGA_NVIDIA_Status on it, and
        /// Monitor reads the mode strings and debug window through it.
        /// </summary>
        private Class_Fun_VGA Fun_VGA = null;
        /// <summary>
        /// Latest SDK readings, one per matched card, in the same order as List_Support_Index;
        /// Monitor allocates it on its first pass and refreshes it on each pass.
        /// </summary>
        public NDA_GraphicsInfo[] Array_GraphicsInfo = null;
        /// <summary>
        /// SDK GPU index of each matched card; position n here lines up with position n in
        /// List_FanSetting, List_ClockSetting and List_Support_SettingIndex.
        /// </summary>
        public List<int> List_Support_Index = new List<int>();
        /// <summary>
        /// One 100-entry fan table per matched card, indexed by temperature minus one.
        /// </summary>
        public List<FanSetting[]> List_FanSetting = new List<FanSetting[]>();
        public List<ClockSetting> List_ClockSetting = new List<ClockSetting>();
        private List<string> List_SupportRegPath = new List<string>();
        /// <summary>
        /// For each matched card, the position of its entry in Fun_VGA.List_VGA_AdapterSettings, so
        /// per-card settings can be read again later.
        /// </summary>
        private List<int> List_Support_SettingIndex = new List<int>();
        private Int64 GpuCounts = 0;
        /// <summary>
        /// Position within the matched-card lists, not an SDK index, of the card reporting itself
        /// as primary display.
        /// </summary>
        public int MainAdapterIndex = 0;
        private bool SetKeep = false;

        public Class_NDA_FN(Class_Fun_VGA Fun_VGA)
        {
            this.Fun_VGA = Fun_VGA;
        }

        //Init NVIDIA SDK
        public bool Init_NDA_Fn()
        {
            bool bResult = false;

            // A successful initialise sets the status true, but the GPU-count result below
            // overwrites it either way, so the count call decides the status.
            bResult = Class_NDA.NDA_Initialize();
            if (bResult)
                Fun_VGA.Init_VGA_NVIDIA_Status = true;

            bResult = Class_NDA.NDA_GetGPUCounts(out GpuCounts);
            if (bResult)
                Fun_VGA.Init_VGA_NVIDIA_Status = true;
            else
                Fun_VGA.Init_VGA_NVIDIA_Status = false;


            if (GpuCounts > 0)
            {
                NDA_GraphicsInfo Temp_GraphicsInfo;

                string Adapter_HDID = "";
                // Get the graphics card information...
                string Adapter_SID = "";
                string Adapter_PIN = "";
                string Adapter_RID = "";
                string Adapter_SVFN = "";
                string Bios_PartNumber = "";

                // Outer loop walks the configured adapter entries and the inner loop walks the SDK
                // GPUs; the break after a match pairs each configured entry with at most one GPU.
                for (Int64 i = 0; i < Fun_VGA.List_VGA_AdapterSettings.Count; i++)
                {
                    for (int j = 0; j < GpuCounts; j++)
                    {
                        if (bResult == Class_NDA.NDA_GetGraphicsInfo(j, out Temp_GraphicsInfo))
                        {
                            // Characters 4–7 of the device id go into VEN and characters 0–3 into
                            // DEV, forming a PNP-style string to compare with the configured
                            // PNPString.
                            Adapter_HDID = Temp_GraphicsInfo.Card_pDeviceId.Substring(4, 4).ToUpper();
                            Adapter_PIN = Temp_GraphicsInfo.Card_pDeviceId.Substring(0, 4).ToUpper();
                            Adapter_SID = Temp_GraphicsInfo.Card_pSubSystemId.ToUpper();
                            Adapter_RID = Temp_GraphicsInfo.Card_pRevisionId.ToUpper();
                            Adapter_SVFN = "PCI\\VEN_" + Adapter_HDID + "&DEV_" + Adapter_PIN + "&SUBSYS_" + Adapter_SID + "&REV_" + Adapter_RID;

                            Adapter_HDID = Fun_VGA.List_VGA_AdapterSettings[(int)i].PNPString;
                            // Drops everything from the last backslash on, so only the leading ID
                            // part of the configured PNPString is compared with the built string.
                            Adapter_HDID = Adapter_HDID.Substring(0, Adapter_HDID.LastIndexOf('\\'));

                            if (Temp_GraphicsInfo.Card_BIOS_PartNumber != null)
                            {
                                Bios_PartNumber = Temp_GraphicsInfo.Card_BIOS_PartNumber.ToUpper();
                                // Part numbers longer than six characters are shortened to the
                                // first four plus the last two, e.g. "ABCDEFGH" becomes "ABCDGH",
                                // before comparing with BIOSNumber.
                                if (Bios_PartNumber.Length > 6)
                                    Bios_PartNumber = Bios_PartNumber.Substring(0, 4) + Bios_PartNumber.Substring(Bios_PartNumber.Length - 2, 2);    //Old BIOS P/N 80.04.23.00.09 Ver B
                            }

                            // A card matches when the configured PNP string has the fixed vendor
                            // prefix and equals the built string exactly, or when the shortened
                            // BIOS part number equals the configured one.
                            if ((Adapter_HDID.IndexOf("PCI\\VEN_10DE") == 0 && Adapter_HDID.Equals(Adapter_SVFN)) ||
                                (Fun_VGA.List_VGA_AdapterSettings[(int)i].BIOSNumber.Equals(Bios_PartNumber)))
                            {
                                // These two adds and the fan and clock adds below must stay
                                // together so that all four lists keep the same length and order.
                                List_Support_Index.Add(j);
                                List_Support_SettingIndex.Add((int)i);

                                #region ***** Create Fan Speed Array *****

                                VGA_FanSetting[] TempSetting = Fun_VGA.List_VGA_AdapterSettings[(int)i].VGA_FanSetting;                               
                                // Slot k holds the fan percent for temperature k+1 °C, so the
                                // table covers 1–100 °C.
                                FanSetting[] Temp_FanSetting = new FanSetting[100];

                                //Only have one item
                                if (TempSetting.Length == 1)
                                {
                                    // With one point, every slot from that temperature to 100 °C
                                    // gets its percent; slots below it are not assigned, and in
                                    // Monitor a 0 percent falls back to default fan control.
                                    for (int k = TempSetting[0].Temperature - 1; k < 100; k++)
                                        Temp_FanSetting[k].RPM_Percent = TempSetting[0].RPM_Percent;
                                }
                                else
                                {
                                    List<int> TempIndex_List = new List<int>();

                                    for (int k = 0; k < TempSetting.Length; k++)
                                    {
                                        // Each configured point is placed at slot temperature-1,
                                        // and its slot is recorded in configuration order; the
                                        // steps below treat that order as rising temperature.
                                        Temp_FanSetting[(TempSetting[k].Temperature) - 1].RPM_Percent = TempSetting[k].RPM_Percent;
                                        TempIndex_List.Add((TempSetting[k].Temperature) - 1);
                                       
                                    }

                                    float First_Setting_RPM = 0;
                                    int First_Setting_Index = 0;
                                    float Value = 0;

                                    // Slots below the first point copy the first point's percent.
                                    for (int k = 0; k < TempIndex_List[0]; k++)
                                    {
                                        Temp_FanSetting[k].RPM_Percent = TempSetting[0].RPM_Percent;
                                    }

                                    for (int k = 0; k < TempIndex_List.Count - 1; k++)
                                    {
                                        First_Setting_Index = 0;
                                        First_Setting_RPM = Temp_FanSetting[TempIndex_List[k]].RPM_Percent;

                                        // Straight-line step per degree between two points, e.g.
                                        // (40 °C, 30%) to (60 °C, 50%) gives slots 39 and 59 and a
                                        // step of 20/20 = 1.0, so slot 40 gets 31 and slot 58 gets
                                        // 49.
                                        Value = (float)(Temp_FanSetting[TempIndex_List[k + 1]].RPM_Percent - Temp_FanSetting[TempIndex_List[k]].RPM_Percent) / (float)(TempIndex_List[k + 1] - TempIndex_List[k]);
                                        for (int m = ((int)TempIndex_List[k]) + 1; m < TempIndex_List[k + 1]; m++)
                                        {
                                            First_Setting_Index += 1;
                                            // Truncation by the int cast rounds each interpolated
                                            // percent down.
                                            Temp_FanSetting[m].RPM_Percent = (int)(First_Setting_RPM + (First_Setting_Index * Value));
                                        }
                                    }

                                    // Slots above the last point hold the last point's percent up
                                    // to 100 °C.
                                    for (int k = TempIndex_List[TempIndex_List.Count - 1] + 1; k < 100; k++)
                                        Temp_FanSetting[k].RPM_Percent = Temp_FanSetting[TempIndex_List[TempIndex_List.Count - 1]].RPM_Percent;
                                }

                                List_FanSetting.Add(Temp_FanSetting);

                                #endregion

                                #region ***** Create Clock Setting Array *****
                                // Clock values for the three modes are copied from the matched
                                // configuration entry; Set_*_Mode picks one field by the same list
                                // position.
                                ClockSetting Temp_ClockSetting = new ClockSetting();

                                Temp_ClockSetting.Clock_OC = Fun_VGA.List_VGA_AdapterSettings[(int)i].Clock_OC;
                                Temp_ClockSetting.Clock_Gaming = Fun_VGA.List_VGA_AdapterSettings[(int)i].Clock_Gaming;
                                Temp_ClockSetting.Clock_Silent = Fun_VGA.List_VGA_AdapterSettings[(int)i].Clock_Silent;

                                List_ClockSetting.Add(Temp_ClockSetting);
                                #endregion
                                break;
                            }
                        }
                    }
                }

                //****** For 1.5.2.7 after ******//
                SearchRegPath();       

            }
            else
                Fun_VGA.Init_VGA_NVIDIA_Status = false;

            // True only when the GPU-count call succeeded and reported at least one GPU.
            return Fun_VGA.Init_VGA_NVIDIA_Status;
        }

        //DeInit NVIDIA SDK
        public void Destroy_NDA_Fn()
        {
            // Resume the clocks for all the GPUs...
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                // Keep mode is turned off before the clocks are reset, matching Set_Silent_Mode's
                // order.
                if (SetKeep)
                    SetKeepMode(false);

                // Each matched GPU is sent clock value 0, the same value used when restoring
                // clocks on exit.
                for (Int64 i = 0; i < List_Support_Index.Count; i++)
                    Class_NDA.NDA_SetGPUClock(List_Support_Index[(int)i], 0);
            }

            //調整風扇回到預設值
            Set_FanSpeedToDefault();

            //DeInit NVIDIA SDK
            Class_NDA.NDA_Unload();
        }

        //Set Fan mode to Nvidia Default
        private bool Set_FanSpeedToDefault()
        {
            // Takes no GPU index, so each call resets fan control without naming a particular
            // card.
            return Class_NDA.NDA_SetDefaultFanSpeed();
        }

        // Monitor Current GPU Temperature
        public void Monitor()
        {
                // Nothing runs, not even the debug output, unless the application status flag is
                // set.
                if (Fun_VGA.App_Content.App_Status == true)
                {
                    int Adapter_ID = 0;
                    NDA_GraphicsInfo temp;
                    int GPU_Temperature = 0;

                    // Update the graphics card info every second...
                    //***** Update GraphicsInfo struct every loop *****
                    if (Fun_VGA.Init_VGA_NVIDIA_Status == true)
                    {
                        // Get the graphics card information...

                        if (List_Support_Index.Count > 0)
                        {
                            if (Array_GraphicsInfo == null)
                                Array_GraphicsInfo = new NDA_GraphicsInfo[List_Support_Index.Count];

                            // Reset on each pass so that, when no card reports primary, position 0
                            // is used; when several do, the last one wins.
                            MainAdapterIndex = 0;

                            for (Int64 i = 0; i < List_Support_Index.Count; i++)
                            {
                                Adapter_ID = List_Support_Index[(int)i];
                                // A fresh entry is stored first so a failed SDK read leaves
                                // default values instead of the previous pass's data.
                                Array_GraphicsInfo[(int)i] = new NDA_GraphicsInfo();

                                if (Class_NDA.NDA_GetGraphicsInfo(Adapter_ID, out temp))
                                    Array_GraphicsInfo[(int)i] = temp;

                                if (Array_GraphicsInfo[(int)i].IsPrimaryDisplay)
                                    MainAdapterIndex = (int)i;
                            }
                        }

                        if (List_Support_Index.Count > 0 && Array_GraphicsInfo != null && Array_GraphicsInfo.Length > 0)
                        {
                            //***** Fan Control start *****
                            for (int i = 0; i < List_Support_Index.Count; i++)
                            {
                                // Very-cool mode forces 100% on every matched GPU and skips the
                                // curve.
                                if (Fun_VGA.Fan_VeryCool_Status == true)
                                    Class_NDA.NDA_SetFanSpeedPercent(List_Support_Index[i], 100);//GPU SetFanSpeed is 100%
                                else
                                {
                                    // The lookup below uses GPU_Temperature - 1, so a reading
                                    // above 100 falls outside the 100-slot array and throws. A
                                    // reading below 1 gets the default fan behaviour.
                                    GPU_Temperature = Array_GraphicsInfo[i].GPU_Temperature_Current;
                                    if (GPU_Temperature < 1)
                                    {
                                        Set_FanSpeedToDefault();
                                        continue;
                                    }
                                    // The curve is taken from the same list position as the GPU,
                                    // which holds because Init_NDA_Fn adds to both lists together.
                                    FanSetting[] Temp_FanSetting = List_FanSetting[i];

                                    // The curve is used only in OC mode on type "X" cards, or in
                                    // Gaming or Silent mode on type "M" cards; every other pairing
                                    // gets default fan control.
                                    if (Fun_VGA.App_Content.VGA_Mode.Equals("OC")
                                        &&
                                        Fun_VGA.List_VGA_AdapterSettings[List_Support_SettingIndex[i]].AdapterType.Equals("X"))
                                    {
                                        // A zero in the table, such as an unset slot below a
                                        // single point, hands control back to the default fan
                                        // behaviour.
                                        if (Temp_FanSetting[GPU_Temperature - 1].RPM_Percent == 0)
                                            Set_FanSpeedToDefault();
                                        else
                                            Class_NDA.NDA_SetFanSpeedPercent(List_Support_Index[i], Temp_FanSetting[GPU_Temperature - 1].RPM_Percent);
                                    }
                                    else if ((Fun_VGA.App_Content.VGA_Mode.Equals("Gaming")
                                              ||
                                              Fun_VGA.App_Content.VGA_Mode.Equals("Silent"))
                                              &&
                                              Fun_VGA.List_VGA_AdapterSettings[List_Support_SettingIndex[i]].AdapterType.Equals("M"))
                                    {
                                        if (Temp_FanSetting[GPU_Temperature - 1].RPM_Percent == 0)
                                            Set_FanSpeedToDefault();
                                        else
                                            Class_NDA.NDA_SetFanSpeedPercent(List_Support_Index[i], Temp_FanSetting[GPU_Temperature - 1].RPM_Percent);

                                    }
                                    else
                                        Set_FanSpeedToDefault();
                                }
                            }
                            //***** Fan Control end *****
                        }
                    }

                    // The debug table is written only while the debug window exists and its VGA
                    // box is checked.
                    if (Fun_VGA.App_Content._Window_Debug != null &&
                        Fun_VGA.App_Content._Window_Debug.checkBox_VGA.IsChecked == true)
                    {
                        if (Array_GraphicsInfo != null && Array_GraphicsInfo.Length > 0)
                        {
                            // Appends to the application's shared builder, which other code holds;
                            // lines end in a carriage return only.
                            StringBuilder StringBuilder_Console = Fun_VGA.App_Content._StringBuilder;

                            for (int i = 0; i < Array_GraphicsInfo.Length; i++)
                            {
                                StringBuilder_Console.Append("Index   AdapterName                                DisplayName            MemorySize   MainDisplay\r");
                                // Only the primary card's row shows its name and display name;
                                // other rows show asterisks there.
                                if (MainAdapterIndex == i)
                                    StringBuilder_Console.AppendFormat("{0,5}   {1,-40}   {2,-20}   {3,7} MB             *\r",
                                                                        i, Array_GraphicsInfo[i].Card_FullName,
                                                                        Array_GraphicsInfo[i].DisplayName,
                                                                        Array_GraphicsInfo[i].Memory_TotalSize);
                                else
                                    StringBuilder_Console.AppendFormat("{0,5}   {1,-40}   {2,-20}   {3,7} MB\r", i, "*****", "*****",
                                                                        Array_GraphicsInfo[i].Memory_TotalSize);

                                StringBuilder_Console.Append("Temperature   FanSpeed   GPU Usage   EngineClock   Vddc      Performance   Noise Level\r");
                                StringBuilder_Console.AppendFormat("{0,8} ℃   {1, 8}   {2,7} %   {3, 7} Mhz   {4:F3} v   {5,9} %   {6, 9} %\r",
                                                                   Array_GraphicsInfo[i].GPU_Temperature_Current,
                                                                   Array_GraphicsInfo[i].GPU_FanPercent_Current,
                                                                   Array_GraphicsInfo[i].GPU_Usage,
                                                                   Array_GraphicsInfo[i].GPU_Clock_Current,
                                                                   Array_GraphicsInfo[i].GPU_Voltage_Current,
                                                                   Get_Performance(i),//Estimates
                                                                   Get_Noise_Level(i));//Estimates

                                StringBuilder_Console.Append("-----------------------------------------------------------------------------------------------------------------------------------------------------------------\r");
                                
                            }
                            
                        }
                    }
                }
                
        }

        /// <summary>
        /// OC and Gaming request keep mode on before setting clocks, and Silent requests it off;
        /// each applies the chosen clock to every matched GPU by list position.
        /// </summary>
        public void Set_OC_Mode()
        {
            // Setting OC mode...
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                if (!SetKeep)
                    SetKeepMode(true);

                for (Int64 i = 0; i < List_Support_Index.Count; i++)
                    Class_NDA.NDA_SetGPUClock(List_Support_Index[(int)i], List_ClockSetting[(int)i].Clock_OC);
            }
        }

        public void Set_Gaming_Mode()
        {
            // Setting Gaming mode...
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                if (!SetKeep)
                    SetKeepMode(true);

                for (Int64 i = 0; i < List_Support_Index.Count; i++)
                    Class_NDA.NDA_SetGPUClock
                        (List_Support_Index[(int)i], List_ClockSetting[(int)i].Clock_Gaming);
            }
        }

        public void Set_Silent_Mode()
        {
            // Setting Silent mode...
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                if (SetKeep)
                    SetKeepMode(false);

                for (Int64 i = 0; i < List_Support_Index.Count; i++)
                    Class_NDA.NDA_SetGPUClock(List_Support_Index[(int)i], List_ClockSetting[(int)i].Clock_Silent);
            }
        }

        //Get Performance value
        public int Get_Performance(int iAdapterIndex)
        {
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                // Percent of maximum clock, rounded to one decimal and then converted to a whole
                // number, e.g. 1500 of 2000 gives 150000 / 2000 = 75.0, so 75; a zero or negative
                // clock returns 0.
                float GPU_Clock_Value = Array_GraphicsInfo[iAdapterIndex].GPU_Clock_Current * 100;
                float GPU_Clock_MaxValue = Array_GraphicsInfo[iAdapterIndex].GPU_Clock_Max;

                if (GPU_Clock_Value > 0 && GPU_Clock_MaxValue > 0)
                    return Convert.ToInt16(Math.Round((double)(GPU_Clock_Value / GPU_Clock_MaxValue), 1));         
            }

            return 0;
        }

        //Get Noise Level Percentage
        public int Get_Noise_Level(int iAdapterIndex)
        {
            // Reports the current fan percent as the noise level; iAdapterIndex is a position in
            // Array_GraphicsInfo, so Monitor must have filled it first.
            if (List_Support_Index != null && List_Support_Index.Count > 0)               
                return Array_GraphicsInfo[iAdapterIndex].GPU_FanPercent_Current;

            return 0;
        }


        /// <summary>
        /// Returns true and reads no input, so callers' results do not depend on KeepStatus.
        /// </summary>
        private bool SetKeepMode(bool KeepStatus)
        {
            bool _Result = true;

            return _Result;
        }

        /// <summary>
        /// Collects the registry path of each display adapter's "0000" subkey whose
        /// MatchingDeviceId is a leading part of a matched card's configured PNPString.
        /// </summary>
        private bool SearchRegPath()
        {
            bool _Result = false;

            try
            {
                string[] Adapter = Fun_VGA.App_Content.Registry.GetExternalKeyNames(@"SYSTEM\CurrentControlSet\Control\Video");
                string[] Reg_Path = null;
                string[] Reg_Value = null;
                string Reg_PNP = "";

                // Cleared first so a repeated call does not add the same paths again.
                List_SupportRegPath.Clear();

                //Search VGA PNPDeviceID
                foreach (string _Adapter in Adapter)
                {
                    Reg_Path = Fun_VGA.App_Content.Registry.GetExternalKeyNames(@"SYSTEM\CurrentControlSet\Control\Video\" + _Adapter);
                    foreach (string _Path in Reg_Path)
                    {
                        if (_Path.Equals("0000"))
                        {
                            Reg_Value = Fun_VGA.App_Content.Registry.GetExternalKeyValueNames(@"SYSTEM\CurrentControlSet\Control\Video\" + _Adapter + @"\0000");
                            foreach (string _Value in Reg_Value)
                            {
                                if (_Value.Equals("MatchingDeviceId"))
                                {
                                    for (int i = 0; i < List_Support_Index.Count; i++)//VGA Counter
                                    {
                                        // The value is read and uppercased on each card pass, then
                                        // compared against the start of that card's configured
                                        // PNPString.
                                        Reg_PNP = Fun_VGA.App_Content.Registry.GetExternalKeyValue(@"SYSTEM\CurrentControlSet\Control\Video\" + _Adapter + @"\0000", "MatchingDeviceId").ToUpper();

                                        // Each supported card's own setting is read, and the same
                                        // path is added once for each card that matches.
                                        if (Fun_VGA.List_VGA_AdapterSettings[List_Support_SettingIndex[i]].PNPString.IndexOf(Reg_PNP) == 0)
                                            List_SupportRegPath.Add(@"SYSTEM\CurrentControlSet\Control\Video\" + _Adapter + @"\0000");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Any registry exception is swallowed, leaving List_SupportRegPath with only the paths
            // found before it, and the method returns false in every case.
            return _Result;
        }

    }
}
