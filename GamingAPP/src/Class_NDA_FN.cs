/*
 * Detects the graphics cards that match the configured adapter entries and then drives their
 * clocks, power cap, fans, lighting and sync state through the static Class_NDA calls. Init_NDA_Fn
 * must run first: it pairs GPU indexes with the configuration and fills several parallel lists, so
 * position k in each list always refers to the same card. After that, Monitor runs repeatedly: it
 * refreshes Array_GraphicsInfo and applies a 100-entry temperature-to-percent fan curve or the
 * default fan control. The mode setters, lighting setters and getters all read those lists and
 * that array. Destroy_NDA_Fn resets clocks and fans and unloads the library.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Threading;

namespace Gaming_APP
{
    /// <summary>
    /// Wraps the device library for the cards matched in Init_NDA_Fn. Every per-card list here is
    /// indexed by match position, not by the library's GPU index.
    /// </summary>
    public class Class_NDA_FN
    {
        /// <summary>
        /// Shared application state. The adapter settings list, the status flags and the fan-mode
        /// switches are read from it and written back to it.
        /// </summary>
        private Class_Fun_VGA Fun_VGA = null;
        /// <summary>
        /// Latest info per matched card, in the same order as List_Support_Index. It is null until
        /// the first Monitor pass with at least one matched card, so the getters that index it need
        /// Monitor to have run.
        /// </summary>
        public NDA_GraphicsInfo[] Array_GraphicsInfo = null;
        /// <summary>
        /// Library GPU indexes of the matched cards, in match order. Each GPU appears at most once,
        /// because matching checks Contains before adding.
        /// </summary>
        public List<Int32> List_Support_Index = new List<Int32>();
        /// <summary>
        /// One 100-entry fan curve per matched card; entry n holds the percent for temperature n +
        /// 1.
        /// </summary>
        public List<FanSetting[]> List_FanSetting = new List<FanSetting[]>();

        /// <summary>
        /// Per-card OC, Gaming and Silent core clock values, added in step with List_Support_Index.
        /// Its Count is also what the mode and lighting methods check before they act.
        /// </summary>
        public List<ClockSetting> List_ClockSetting = new List<ClockSetting>();
        public List<VoltageSetting> List_VoltageSetting = new List<VoltageSetting>();
        public List<MemoryClockSetting> List_MemoryClockSetting = new List<MemoryClockSetting>();
        /// <summary>
        /// Registry paths under the video control key whose MatchingDeviceId prefixes a matched
        /// card's PNP string; rebuilt by SearchRegPath.
        /// </summary>
        private List<string> List_SupportRegPath = new List<string>();
        
        /// <summary>
        /// GPU total reported by the library; matching tries the indexes from 0 up to one less than
        /// this value.
        /// </summary>
        private Int64 GpuCounts = 0;
        /// <summary>
        /// Position in Array_GraphicsInfo of the primary display card, recomputed on every Monitor
        /// pass.
        /// </summary>
        public Int32 MainAdapterIndex = 0;
        /// <summary>
        /// Only read by the mode setters and Destroy_NDA_Fn to decide whether to call SetKeepMode.
        /// </summary>
        private Boolean SetKeep = false;
        /// <summary>
        /// Set when any matched card has bControlFan false. It is one flag for all cards, so it
        /// sends every non-zero-fan card to default fan control in Monitor.
        /// </summary>
        private Boolean bNotFanDuty = false;

        /// <summary>
        /// Starts true, so zero-fan cards stay on default fan control until Set_ZeroFrozr(false) is
        /// called.
        /// </summary>
        public Boolean bZeroFrozr = true;
                
        //Debug Mode
        public Boolean bDebugMode = false;

        /// <summary>
        /// Keeps the shared state object; the library is not touched until Init_NDA_Fn.
        /// </summary>
        public Class_NDA_FN(Class_Fun_VGA Fun_VGA)
        {
            this.Fun_VGA = Fun_VGA;
        }

        /// <summary>
        /// Returns false at once if the library fails to initialize. Otherwise it matches each
        /// configured adapter against each GPU and builds the per-card lists. It then replaces the
        /// configured adapter list with the matched entries and searches the registry, and it
        /// returns the NVIDIA init status flag.
        /// </summary>
        public Boolean Init_NDA_Fn()
        {
            Boolean INIT_NDA_STATUS = false;
            Int32 SupportIndex = 0;

            //Initialize
            INIT_NDA_STATUS = Class_NDA.NDA_Initialize();
            // The status flag is only raised here; on failure it is left as it was and the method
            // returns false.
            if (INIT_NDA_STATUS) { Fun_VGA.Init_VGA_NVIDIA_Status = true; }
            else { return false; }

            //Get the total of VGA Counts.
            INIT_NDA_STATUS = Class_NDA.NDA_GetGPUCounts(out GpuCounts);
            // A failed count query lowers the flag, but the GpuCounts check below still decides
            // whether matching runs.
            if (INIT_NDA_STATUS) { Fun_VGA.Init_VGA_NVIDIA_Status = true; }
            else { Fun_VGA.Init_VGA_NVIDIA_Status = false; }

            // With no GPUs reported, the status is set false and no list is filled.
            if (GpuCounts > 0)
            {
                //Check Debug Mode
                Check_DenugMode();

                // PNPString and NewBiosString are declared outside both loops, so they are
                // reassigned on each pass rather than recreated.
                NDA_GraphicsInfo gInfo;
                String Pnp;
                String PNPString = "";
                String NewBiosString = "";
            
                // Holds one LED control value per match, checked after the loops to set
                // Color_VGA_Mode.
                List<Int32> list_led = new List<Int32>();
                // Collects the configured entries that matched, in match order, so they can
                // replace the configured list and line up with List_Support_Index.
                List<VGA_AdapterSettings> temp_VGA_AdapterSettings = new List<VGA_AdapterSettings>();
                temp_VGA_AdapterSettings.Clear();

                // The configuration drives the outer loop, so List_Support_Index follows
                // configuration order, not GPU order.
                for (Int32 list_index = 0; list_index < Fun_VGA.List_VGA_AdapterSettings.Count; list_index++)
                {
                    for (Int32 i = 0; i < GpuCounts; i++)
                    {
                        if (INIT_NDA_STATUS == Class_NDA.NDA_GetGraphicsInfo(i, out gInfo))
                        {
                            // The device id string needs at least 8 characters. Its last four go
                            // into VEN and its first four into DEV; for "ABCD1234" the result is
                            // "PCI\VEN_1234&DEV_ABCD&SUBSYS_...&REV_...".
                            String Device = gInfo.Card_pDeviceId.Substring(4, 4).ToUpper();
                            String DeviceEx = gInfo.Card_pDeviceId.Substring(0, 4).ToUpper();
                            String SubSystem = gInfo.Card_pSubSystemId.ToUpper();
                            String Rev = gInfo.Card_pRevisionId.ToUpper();
                            Pnp = String.Format(@"PCI\VEN_{0}&DEV_{1}&SUBSYS_{2}&REV_{3}", Device, DeviceEx, SubSystem, Rev);
                            // Cuts the configured string at its last backslash so that only the
                            // hardware-id part is compared. A string with no backslash gives
                            // LastIndexOf -1, and Substring then throws.
                            PNPString = Fun_VGA.List_VGA_AdapterSettings[list_index].PNPString;
                            PNPString = PNPString.Substring(0, PNPString.LastIndexOf('\\'));


                            String Bios = "";

                            // Without a part number, Bios stays empty, and the comparison below
                            // can then pass only when no BIOS number is configured or it is empty
                            // after the dots are removed.
                            if (gInfo.Card_BIOS_PartNumber != null)
                            {
                                NewBiosString = gInfo.Card_BIOS_PartNumber.ToUpper();//20150805 Add New Vbios Version Support

                                Fun_VGA.App_Content.LogMessage.WriteErrLog("VGA BIOS Version : " + NewBiosString);

                                // Only the dots are removed and no case change is made, so a
                                // configured value such as "86.04.1E" must equal the uppercased
                                // part number "86041E".
                                Bios = Fun_VGA.List_VGA_AdapterSettings[list_index].BIOSNumber.Replace(".", "");
                            }
                            // A card matches only with the vendor prefix, an equal PNP string, no
                            // earlier match for the same GPU, and either no configured BIOS number
                            // or one that equals the card's part number once its dots are removed.
                            if (PNPString.IndexOf("PCI\\VEN_10DE") == 0 &&
                                PNPString.Equals(Pnp) && !List_Support_Index.Contains(i) &&
                                (String.IsNullOrEmpty(Fun_VGA.List_VGA_AdapterSettings[list_index].BIOSNumber) ||
                                Bios.Equals(NewBiosString)))//20150805 Add New Vbios Version Support
                            {
                                //Add to Mian List
                                List_Support_Index.Add(i);
                                // Each list below gets exactly one entry per match, in this order,
                                // which keeps index k aligned across all of them.
                                temp_VGA_AdapterSettings.Add(Fun_VGA.List_VGA_AdapterSettings[list_index]);

                                // Raises VR_VGA_Support when the adapter name contains "GTX"
                                // together with any of the listed model numbers. Once raised, it
                                // is never cleared here.
                                if ((Fun_VGA.List_VGA_AdapterSettings[list_index].AdapterName.IndexOf("GTX") >= 0 && Fun_VGA.List_VGA_AdapterSettings[list_index].AdapterName.IndexOf("980") >= 0) ||
                                        (Fun_VGA.List_VGA_AdapterSettings[list_index].AdapterName.IndexOf("GTX") >= 0 && Fun_VGA.List_VGA_AdapterSettings[list_index].AdapterName.IndexOf("970") >= 0) ||
                                        (Fun_VGA.List_VGA_AdapterSettings[list_index].AdapterName.IndexOf("GTX") >= 0 && Fun_VGA.List_VGA_AdapterSettings[list_index].AdapterName.IndexOf("1080") >= 0) ||
                                        (Fun_VGA.List_VGA_AdapterSettings[list_index].AdapterName.IndexOf("GTX") >= 0 && Fun_VGA.List_VGA_AdapterSettings[list_index].AdapterName.IndexOf("1070") >= 0) ||
                                        (Fun_VGA.List_VGA_AdapterSettings[list_index].AdapterName.IndexOf("GTX") >= 0 && Fun_VGA.List_VGA_AdapterSettings[list_index].AdapterName.IndexOf("1060") >= 0))
                                {
                                    Fun_VGA.VR_VGA_Support = true;
                                }

                                // Values above 1 switch on Color_VGA_Mode after the loops.
                                list_led.Add(Fun_VGA.List_VGA_AdapterSettings[list_index].iControlColorLED);
                                // Zone 0 lighting control is enabled only when the card reports
                                // support and the configuration allows LED control; zone 1 needs
                                // only card support.
                                if (Class_NDA.NDA_QueryIlluminationSupport(i, 0) && Fun_VGA.List_VGA_AdapterSettings[list_index].bControlLED) { Fun_VGA.Init_NVIDIA_Illumination = true; }
                                if (Class_NDA.NDA_QueryIlluminationSupport(i, 1)) { Fun_VGA.Init_NVIDIA_SLI_Illumination = true; }
                                if (Fun_VGA.List_VGA_AdapterSettings[list_index].bControlFan == false) { bNotFanDuty = true; }

                                //20150710 Add Define Temperature & RPM [Start]
                                VGA_FanSetting[] VGA_FanSetting = Fun_VGA.List_VGA_AdapterSettings[list_index].VGA_FanSetting;
                                // The index is the temperature minus one, covering 1 to 100;
                                // configured temperatures outside that range index out of bounds.
                                FanSetting[] temp_FanSetting = new FanSetting[100];

                                // With a single point, its percent applies from that temperature
                                // up to 100. For 50 °C at 40%, entries 49 to 99 get 40, and the
                                // entries below keep their initial value.
                                if (VGA_FanSetting.Length == 1) 
                                { 
                                    for (int i0 = VGA_FanSetting[0].Temperature - 1; i0 < 100; i0++)
                                        temp_FanSetting[i0].RPM_Percent = VGA_FanSetting[0].RPM_Percent;
                                }
                                else
                                {
                                    // Indexes of the configured points; the steps below assume
                                    // they rise in the configured order.
                                    List<int> list = new List<int>();
                                    for (int i0 = 0; i0 < VGA_FanSetting.Length; i0++)
                                    {
                                        temp_FanSetting[VGA_FanSetting[i0].Temperature - 1].RPM_Percent = VGA_FanSetting[i0].RPM_Percent;
                                        list.Add(VGA_FanSetting[i0].Temperature - 1);
                                    }

                                    float Data = 0;
                                    int step = 0;
                                    float Sect = 0;

                                    // Everything below the first point takes the first point's
                                    // percent.
                                    for (int i0 = 0; i0 < list[0]; i0++)
                                    {
                                        temp_FanSetting[i0].RPM_Percent = VGA_FanSetting[0].RPM_Percent;
                                    }

                                    // Fills the gaps between neighboring points by straight-line
                                    // interpolation. For (40 °C, 30%) and (60 °C, 50%), the
                                    // indexes are 39 and 59 and Sect is 20 / 20 = 1, so index 40
                                    // gets 31, index 41 gets 32, and index 58 gets 49.
                                    for (int i0 = 0; i0 < list.Count - 1; i0++)
                                    {
                                        step = 0;
                                        Data = temp_FanSetting[list[i0]].RPM_Percent;
                                        // The float division keeps fractional slopes: (40, 30%) to
                                        // (50, 35%) gives 0.5 per degree.
                                        Sect = (float)(temp_FanSetting[list[i0 + 1]].RPM_Percent - temp_FanSetting[list[i0]].RPM_Percent) / (float)(list[i0 + 1] - list[i0]);

                                        for (int i1 = list[i0] + 1; i1 < list[i0 + 1]; i1++)
                                        {
                                            step++;
                                            // The cast truncates: with a slope of 0.5 from 30,
                                            // index 40 gets 30 (from 30.5) and index 41 gets 31.
                                            temp_FanSetting[i1].RPM_Percent = (int)(Data + (step * Sect));
                                        }
                                    }

                                    // Everything above the last point repeats the last point's
                                    // percent, up to index 99.
                                    for (int i0 = list[list.Count - 1] + 1; i0 < 100; i0++)
                                        temp_FanSetting[i0].RPM_Percent = temp_FanSetting[list[list.Count - 1]].RPM_Percent;
                                }
                                
                                // Added at the same position as the card's entry in
                                // List_Support_Index, which Monitor relies on when it looks up
                                // List_FanSetting[i].
                                List_FanSetting.Add(temp_FanSetting);
                                //20150710 Add Define Temperature & RPM [End]

                                //20150709 Add New Setting [Start]
                                ClockSetting temp_ClockSetting = new ClockSetting();
                                // The profile values are copied as they are; Set_OC_Mode,
                                // Set_Gaming_Mode and Set_Silent_Mode read them back by match
                                // position.
                                temp_ClockSetting.Clock_OC = Fun_VGA.List_VGA_AdapterSettings[list_index].Clock_OC;
                                temp_ClockSetting.Clock_Gaming = Fun_VGA.List_VGA_AdapterSettings[list_index].Clock_Gaming;
                                temp_ClockSetting.Clock_Silent = Fun_VGA.List_VGA_AdapterSettings[list_index].Clock_Silent;

                                List_ClockSetting.Add(temp_ClockSetting);

                                VoltageSetting temp_VoltageSetting = new VoltageSetting();
                                temp_VoltageSetting.Voltage_OC = Fun_VGA.List_VGA_AdapterSettings[list_index].Voltage_OC;
                                temp_VoltageSetting.Voltage_Gaming = Fun_VGA.List_VGA_AdapterSettings[list_index].Voltage_Gaming;
                                temp_VoltageSetting.Voltage_Silent = Fun_VGA.List_VGA_AdapterSettings[list_index].Voltage_Silent;

                                List_VoltageSetting.Add(temp_VoltageSetting);

                                MemoryClockSetting temp_MemoryClockSetting = new MemoryClockSetting();
                                temp_MemoryClockSetting.MemoryClock_OC = Fun_VGA.List_VGA_AdapterSettings[list_index].Memory_OC;
                                temp_MemoryClockSetting.MemoryClock_Gaming = Fun_VGA.List_VGA_AdapterSettings[list_index].Memory_Gaming;
                                temp_MemoryClockSetting.MemoryClock_Silent = Fun_VGA.List_VGA_AdapterSettings[list_index].Memory_Silent;

                                List_MemoryClockSetting.Add(temp_MemoryClockSetting);
                                //20150709 Add New Setting [End]

                                SupportIndex++;
                            }
                        }
                    }
                }

                // The configured list is replaced only if something matched. With no match, the
                // original list stays while List_Support_Index is empty.
                if (temp_VGA_AdapterSettings.Count > 0)
                {
                    // After this, List_VGA_AdapterSettings[k] describes the GPU at
                    // List_Support_Index[k]; Monitor, the mode setters and Destroy_NDA_Fn index
                    // both lists with the same k.
                    Fun_VGA.List_VGA_AdapterSettings.Clear();
                    Fun_VGA.List_VGA_AdapterSettings = temp_VGA_AdapterSettings;
                }

                // Stops at the first matched card whose LED value is above 1.
                for (Int32 i = 0; i < list_led.Count; i++)
                {
                    if (list_led[i] > 1)
                    {
                        Fun_VGA.Color_VGA_Mode = true; break;
                    }
                }

                // Needs the replaced adapter list, because it compares registry ids against the
                // matched entries' PNP strings.
                SearchRegPath();
            }
            else { Fun_VGA.Init_VGA_NVIDIA_Status = false; }

            // Reflects the GPU count query whenever at least one GPU was reported.
            return Fun_VGA.Init_VGA_NVIDIA_Status;
        }

        /// <summary>
        /// Clocks are reset only when something matched. The fan reset and the unload always run,
        /// and they come after the clock resets, because the library is no longer used once
        /// unloaded.
        /// </summary>
        public void Destroy_NDA_Fn()
        {
            // SetKeepMode(false) runs first, and only if SetKeep is set.
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                if (SetKeep) { SetKeepMode(false); };

                // Cards using the newer clock path get core and memory reset to 0 and the power
                // cap set back to 100. The others get the separate core and memory calls with 0.
                for (Int32 x = 0; x < List_Support_Index.Count; x++)
                {
                    if (Fun_VGA.List_VGA_AdapterSettings[x].bNewClockSetting == true)
                    {
                        Class_NDA.NDA_SetGPUClock_Destroy(List_Support_Index[x], 0);
                        Class_NDA.NDA_SetMemoryClock_2(List_Support_Index[x], 0);
                        Class_NDA.NDA_SetPowerCap(List_Support_Index[x], 100);
                    }
                    else
                    {
                        Class_NDA.NDA_SetGPUClock(List_Support_Index[x], 0);
                        Class_NDA.NDA_SetMemoryClock(List_Support_Index[x], 0);
                    }
                }


            }

            // Takes no card index, so it returns every fan to default control.
            Set_FanSpeedToDefault();
            Class_NDA.NDA_Unload();
        }

        /// <summary>
        /// Library-wide default fan control; the result is passed through but ignored by every
        /// caller shown here.
        /// </summary>
        private Boolean Set_FanSpeedToDefault()
        {
            return Class_NDA.NDA_SetDefaultFanSpeed();
        }

        /// <summary>
        /// Argument is a match position; the library GPU index is read from Array_GraphicsInfo, so
        /// Monitor must have filled it. On a failed query the value left by the out call is
        /// returned.
        /// </summary>
        public Int32 Get_GetFanSpeed(Int32 iAdapterIndex)
        {
            Int32 value = 0;

            Class_NDA.NDA_GetFanSpeed(Array_GraphicsInfo[iAdapterIndex].iAdapterIndex, out value);

            return value;
        }

        /// <summary>
        /// Picks the newer voltage query when the card uses the newer clock path or is flagged for
        /// the newer voltage read.
        /// </summary>
        public Single Get_GetVoltage(Int32 iAdapterIndex)
        {
            Int32 value = 0;

            if (Fun_VGA.List_VGA_AdapterSettings[iAdapterIndex].bNewClockSetting || Fun_VGA.List_VGA_AdapterSettings[iAdapterIndex].bNewVoltageGet)
            {
                Class_NDA.NDA_GetVoltage_2(Array_GraphicsInfo[iAdapterIndex].iAdapterIndex, out value);
            }
            else
            {
                Class_NDA.NDA_GetVoltage(Array_GraphicsInfo[iAdapterIndex].iAdapterIndex, out value);
            }

            // Scales the raw reading down by one million, so 1050000 becomes 1.05.
            return (float)(value * 0.000001);
        }

        /// <summary>
        /// 20150706 Edit For VGA Fan Control NEW Method
        /// </summary>
        public void Monitor()
        {
            // Runs only while App.App_Status is set. It refreshes per-card info, then, unless
            // either of two external fan-control processes is running, sets each card's fan from
            // the very-cool switch, the zero-fan setting, the mode and adapter type, or the fan
            // curve. Last, it writes a text table when the debug window's VGA box is checked.
            if (App.App_Status)
            {
                int GpuIndex = 0;
                if (Fun_VGA.Init_VGA_NVIDIA_Status)
                {
                    if (List_Support_Index.Count > 0)
                    {
                        // Allocated once and sized to the match count; Init_NDA_Fn must not add
                        // matches after this.
                        if (Array_GraphicsInfo == null)
                        {
                            // Since Array_GraphicsInfo is then no longer null, the debug table
                            // below can print even before a successful info query.
                            Array_GraphicsInfo = new NDA_GraphicsInfo[List_Support_Index.Count];
                        }

                        // Reset on each pass so that a primary card that disappears does not keep
                        // its old position.
                        MainAdapterIndex = 0;

                        for (int i = 0; i < List_Support_Index.Count; i++)
                        {
                            GpuIndex = List_Support_Index[i];

                            // The entry is reset before the query, so a failed query leaves
                            // default values such as temperature 0. The fan logic then sends that
                            // card to the default.
                            Array_GraphicsInfo[i] = new NDA_GraphicsInfo();
                            NDA_GraphicsInfo gInfo;

                            if ((Class_NDA.NDA_GetGraphicsInfo(GpuIndex, out gInfo)))
                            {
                                Array_GraphicsInfo[i] = gInfo;
                            }

                            // If several cards report primary, the last one wins.
                            if (Array_GraphicsInfo[i].IsPrimaryDisplay)
                                MainAdapterIndex = i;
                        }
                    }

                    //is gaming for no control
                    if (Process.GetProcessesByName("PELRAVELFanControl").Length == 0 && Process.GetProcessesByName("MSIVGAFanControl").Length == 0)
                    {
                        // Array_GraphicsInfo was sized from List_Support_Index, so index i below
                        // is valid for both.
                        if (List_Support_Index.Count > 0 && Array_GraphicsInfo != null && Array_GraphicsInfo.Length > 0)
                        {
                            int iTemp = 0;

                            for (int i = 0; i < List_Support_Index.Count; i++)
                            {
                                // Very-cool mode forces 100% through both the library call and the
                                // I2C writes, and records this in Fan_Snow so that leaving the
                                // mode resets the fans.
                                if (Fun_VGA.Fan_VeryCool_Status)
                                {
                                    // Every card is forced to 100% on every pass while the switch
                                    // is on.
                                    Class_NDA.NDA_SetFanSpeedPercent(List_Support_Index[i], 100);
                                    Class_NDA.NDA_SetFanSpeedPercentForI2C(List_Support_Index[i], 0x5C, 0x64, 0);
                                    Class_NDA.NDA_SetFanSpeedPercentForI2C(List_Support_Index[i], 0x5C, 0x60, 100);

                                    Fun_VGA.Fan_Snow = true;
                                }
                                else
                                {
                                    // Runs on the first pass after very-cool mode is switched off.
                                    if (Fun_VGA.Fan_Snow)
                                    {
                                        // This library-wide reset repeats once per card; each card
                                        // also gets its own I2C write of 1 to register 0x64.
                                        Set_FanSpeedToDefault();

                                        Class_NDA.NDA_SetFanSpeedPercentForI2C(List_Support_Index[i], 0x5C, 0x64, 1);

                                        // Fan_Snow is cleared only after the last card, so every
                                        // card gets the reset in the same pass.
                                        if (i == List_Support_Index.Count - 1)
                                            Fun_VGA.Fan_Snow = false;
                                    }

                                    // Without this flag, nothing below is applied and the fans
                                    // keep whatever was last set.
                                    if (App.bVGA_FanMonitor)//20150714 Edit For VGA Fan Control Coolman Method
                                    {
                                        // Zero-fan cards follow the bZeroFrozr switch alone. The
                                        // mode, the adapter type and bNotFanDuty are not checked
                                        // for them.
                                        if (Fun_VGA.List_VGA_AdapterSettings[i].bZero_Fan)
                                        {
                                            if (this.bZeroFrozr)
                                            {
                                                Set_FanSpeedToDefault();
                                                Class_NDA.NDA_SetFanSpeedPercentForI2C(List_Support_Index[i], 0x5C, 0x64, 1);
                                            }
                                            else
                                            {
                                                // The temperature comes from this pass's refresh.
                                                // For 45 °C the curve entry read is
                                                // temp_FanSetting[44].
                                                iTemp = Array_GraphicsInfo[i].GPU_Temperature_Current;

                                                // Found by match position, which lines up with
                                                // List_Support_Index because both were filled in the
                                                // same step of Init_NDA_Fn.
                                                FanSetting[] temp_FanSetting = List_FanSetting[i];

                                                // The temperature is used as table index minus one,
                                                // so a reading above 100 falls outside the table. A
                                                // reading below 1, as a failed query leaves, hands
                                                // the fan back to the default.
                                                if (iTemp < 1)
                                                {
                                                    Set_FanSpeedToDefault();
                                                    Class_NDA.NDA_SetFanSpeedPercentForI2C(List_Support_Index[i], 0x5C, 0x64, 1);
                                                }
                                                else
                                                {
                                                    // Writes the curve percent to the card, then 0 to
                                                    // register 0x64 and the same percent to register
                                                    // 0x60 over I2C.
                                                    Class_NDA.NDA_SetFanSpeedPercent(List_Support_Index[i], temp_FanSetting[iTemp - 1].RPM_Percent);
                                                    Class_NDA.NDA_SetFanSpeedPercentForI2C(List_Support_Index[i], 0x5C, 0x64, 0);
                                                    Class_NDA.NDA_SetFanSpeedPercentForI2C(List_Support_Index[i], 0x5C, 0x60, temp_FanSetting[iTemp - 1].RPM_Percent);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // The curve lookup below indexes with the temperature
                                            // minus one, so a reading above 100 falls outside the
                                            // table.
                                            iTemp = Array_GraphicsInfo[i].GPU_Temperature_Current;

                                            FanSetting[] temp_FanSetting = List_FanSetting[i];

                                            // Because the flag is shared, one matched card without
                                            // fan control keeps every non-zero-fan card on the
                                            // default.
                                            if (bNotFanDuty)
                                            {
                                                Set_FanSpeedToDefault();
                                                Class_NDA.NDA_SetFanSpeedPercentForI2C(List_Support_Index[i], 0x5C, 0x64, 1);
                                            }
                                            else
                                            {
                                                // The curve is used only for "OC" mode with adapter
                                                // type "X", or "Gaming" or "Silent" mode with type
                                                // "M". Any other mode and type pair goes to the
                                                // default.
                                                if ((Fun_VGA.App_Content.VGA_Mode.Equals("OC") && Fun_VGA.List_VGA_AdapterSettings[i].AdapterType.Equals("X")) || 
                                                    ((Fun_VGA.App_Content.VGA_Mode.Equals("Gaming") || Fun_VGA.App_Content.VGA_Mode.Equals("Silent")) && Fun_VGA.List_VGA_AdapterSettings[i].AdapterType.Equals("M")))
                                                {
                                                    // A curve value of 0, or a reading below 1, hands
                                                    // the fan back to the default rather than setting 0%.
                                                    if (iTemp < 1 || temp_FanSetting[iTemp - 1].RPM_Percent == 0)
                                                    {
                                                        Set_FanSpeedToDefault();
                                                        Class_NDA.NDA_SetFanSpeedPercentForI2C(List_Support_Index[i], 0x5C, 0x64, 1);
                                                    }
                                                    else
                                                    {
                                                        // The same three writes as the zero-fan curve path.
                                                        Class_NDA.NDA_SetFanSpeedPercent(List_Support_Index[i], temp_FanSetting[iTemp - 1].RPM_Percent);
                                                        Class_NDA.NDA_SetFanSpeedPercentForI2C(List_Support_Index[i], 0x5C, 0x64, 0);
                                                        Class_NDA.NDA_SetFanSpeedPercentForI2C(List_Support_Index[i], 0x5C, 0x60, temp_FanSetting[iTemp - 1].RPM_Percent);
                                                    }
                                                }
                                                else
                                                {
                                                    // Mode and adapter type did not qualify for the
                                                    // curve.
                                                    Set_FanSpeedToDefault();
                                                    Class_NDA.NDA_SetFanSpeedPercentForI2C(List_Support_Index[i], 0x5C, 0x64, 1);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //Debug.... 20150703 : Isolation
                if (Fun_VGA.App_Content._Window_Debug?.checkBox_VGA.IsChecked == true)
                {
                    // Prints the full name and display name only for the primary card; other rows
                    // show asterisks.
                    if (Array_GraphicsInfo != null && Array_GraphicsInfo.Length > 0)
                    {
                        for (int i = 0; i < Array_GraphicsInfo.Length; i++)
                        {
                            // The header is repeated for each card; lines end with a carriage
                            // return only.
                            Fun_VGA.App_Content._StringBuilder.Append("Index   AdapterName                                DisplayName            MemorySize   MainDisplay\r");
                            if (MainAdapterIndex == i)
                                Fun_VGA.App_Content._StringBuilder.AppendFormat("{0,5}   {1,-40}   {2,-20}   {3,7} MB             *\r", i, Array_GraphicsInfo[i].Card_FullName, Array_GraphicsInfo[i].DisplayName, Array_GraphicsInfo[i].Memory_TotalSize);
                            else
                                Fun_VGA.App_Content._StringBuilder.AppendFormat("{0,5}   {1,-40}   {2,-20}   {3,7} MB\r", i, "*****", "*****", Array_GraphicsInfo[i].Memory_TotalSize);

                            Fun_VGA.App_Content._StringBuilder.Append("Temperature   FanSpeed   GPU Usage   EngineClock   Vddc      Performance   Noise Level\r");
                            // Performance and noise level come from the getters below, so they use
                            // this pass's refreshed info.
                            Fun_VGA.App_Content._StringBuilder.AppendFormat("{0,8} ℃   {1, 8}   {2,7} %   {3, 7} Mhz   {4:F3} v   {5,9} %   {6, 9} %\r", Array_GraphicsInfo[i].GPU_Temperature_Current, Array_GraphicsInfo[i].GPU_FanPercent_Current, Array_GraphicsInfo[i].GPU_Usage, Array_GraphicsInfo[i].GPU_Clock_Current, Array_GraphicsInfo[i].GPU_Voltage_Current, Get_Performance(i), Get_Noise_Level(i));
                            Fun_VGA.App_Content._StringBuilder.Append("-----------------------------------------------------------------------------------------------------------------------------------------------------------------\r");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 20160105 : Add Zero Frozr
        /// </summary>
        public void Set_ZeroFrozr(Boolean state)
        {
            // Takes effect on the next Monitor pass, and only for cards whose settings have
            // bZero_Fan.
            bZeroFrozr = state;
        }

        //==============================================================
        public void Check_DenugMode()
        {
        }

        /// <summary>
        /// Applies each card's OC core and memory values. Cards on the newer clock path get one
        /// combined call and a power cap of 100; the others get separate core and memory calls.
        /// Does nothing until Init_NDA_Fn has matched a card.
        /// </summary>
        public void Set_OC_Mode()
        {
            // List_ClockSetting has one entry per match, so this also means List_Support_Index is
            // not empty.
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                //Keep Mode Status
                if (SetKeep == false) { SetKeepMode(true); };

                // The index i is used for the adapter settings, the clock lists and
                // List_Support_Index together, which relies on the alignment made in Init_NDA_Fn.
                for (int i = 0; i < List_Support_Index.Count; i++)
                {
                    if (Fun_VGA.List_VGA_AdapterSettings[i].bNewClockSetting == true)
                    {
                        Class_NDA.NDA_SetGPUClock_2(List_Support_Index[i], List_ClockSetting[i].Clock_OC, List_MemoryClockSetting[i].MemoryClock_OC);
                        Class_NDA.NDA_SetPowerCap(List_Support_Index[i], 100);
                    }
                    else
                    {
                        Class_NDA.NDA_SetGPUClock(List_Support_Index[i], List_ClockSetting[i].Clock_OC);
                        Class_NDA.NDA_SetMemoryClock(List_Support_Index[i], List_MemoryClockSetting[i].MemoryClock_OC);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as Set_OC_Mode, with the Gaming values.
        /// </summary>
        public void Set_Gaming_Mode()
        {
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                //Keep Mode Status
                if (SetKeep == false) { SetKeepMode(true); };

                for (int i = 0; i < List_Support_Index.Count; i++)
                {
                    if (Fun_VGA.List_VGA_AdapterSettings[i].bNewClockSetting == true)
                    {
                        Class_NDA.NDA_SetGPUClock_2(List_Support_Index[i], List_ClockSetting[i].Clock_Gaming, List_MemoryClockSetting[i].MemoryClock_Gaming);
                        Class_NDA.NDA_SetPowerCap(List_Support_Index[i], 100);
                    }
                    else
                    {
                        Class_NDA.NDA_SetGPUClock(List_Support_Index[i], List_ClockSetting[i].Clock_Gaming);
                        Class_NDA.NDA_SetMemoryClock(List_Support_Index[i], List_MemoryClockSetting[i].MemoryClock_Gaming);
                    }
                }
            }
        }

        /// <summary>
        /// Same shape as Set_OC_Mode with the Silent values, except that SetKeepMode(false) is the
        /// call here and newer-path cards get their configured iPower_Limit instead of 100.
        /// </summary>
        public void Set_Silent_Mode()
        {
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                //Keep Mode Status
                if (SetKeep == true) { SetKeepMode(false); };

                for (int i = 0; i < List_Support_Index.Count; i++)
                {
                    if (Fun_VGA.List_VGA_AdapterSettings[i].bNewClockSetting == true)
                    {
                        Class_NDA.NDA_SetGPUClock_2(List_Support_Index[i], List_ClockSetting[i].Clock_Silent, List_MemoryClockSetting[i].MemoryClock_Silent);
                        // This is the only mode setter that takes the power cap from
                        // configuration.
                        Class_NDA.NDA_SetPowerCap(List_Support_Index[i], Fun_VGA.List_VGA_AdapterSettings[i].iPower_Limit);
                    }
                    else
                    {
                        Class_NDA.NDA_SetGPUClock(List_Support_Index[i], List_ClockSetting[i].Clock_Silent);
                        Class_NDA.NDA_SetMemoryClock(List_Support_Index[i], List_MemoryClockSetting[i].MemoryClock_Silent);
                    }
                }
            }
        }

        /// <summary>
        /// Sets every matched card's core and memory values to 0, sets a power cap of 100 on
        /// newer-path cards, and calls SetKeepMode(false) like Set_Silent_Mode.
        /// </summary>
        public void Set_None_Mode()
        {
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                //Keep Mode Status
                if (SetKeep == true) { SetKeepMode(false); };

                for (int i = 0; i < List_Support_Index.Count; i++)
                {
                    if (Fun_VGA.List_VGA_AdapterSettings[i].bNewClockSetting == true)
                    {
                        Class_NDA.NDA_SetGPUClock_2(List_Support_Index[i], 0, 0);
                        Class_NDA.NDA_SetPowerCap(List_Support_Index[i], 100);
                    }
                    else
                    {
                        Class_NDA.NDA_SetGPUClock(List_Support_Index[i], 0);
                        Class_NDA.NDA_SetMemoryClock(List_Support_Index[i], 0);
                    }
                }
            }
        }

        /// <summary>
        /// Returns whatever the library writes to the out value, starting from false.
        /// </summary>
        public Boolean Get_G_Sync_State()
        {
            Boolean state = false;

            Class_NDA.NDA_Get_G_Sync(out state);

            return state;
        }

        /// <summary>
        /// Passed straight to the library; no per-card index is involved.
        /// </summary>
        public void Set_G_Sync_State(Boolean state)
        {
            Class_NDA.NDA_Set_G_Sync(state);
        }


        /// <summary>
        /// Applies a zone 0 lighting value to every matched card. Zone 1 is also set when SLI
        /// lighting is supported and more than one card matched.
        /// </summary>
        public void Set_IlluminationAll(Int32 value)
        {
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                for (int i = 0; i < List_Support_Index.Count; i++)
                {
                    // The SLI condition is checked for each card, but it does not change inside
                    // the loop.
                    if (Fun_VGA.Init_NVIDIA_SLI_Illumination && List_Support_Index.Count > 1) { Class_NDA.NDA_SetIlluminationParm(List_Support_Index[i], 1, value); }
                    Class_NDA.NDA_SetIlluminationParm(List_Support_Index[i], 0, value);
                }
            }
        }

        /// <summary>
        /// Sends the same RGB effect parameters to every matched card. The defaults give brightness
        /// 0, time 4 and 32 for each color.
        /// </summary>
        public void Set_IlluminationAllColor_RGB(Int32 cmd, Int32 led1, Int32 led2, Int32 ontime = 0, Int32 offtime = 0, Int32 time = 4, Int32 darktime = 0, Int32 bright = 0, Int32 r = 32, Int32 g = 32, Int32 b = 32, Boolean One = false)
        {
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                for (int i = 0; i < List_Support_Index.Count; i++)
                {
                    // With SLI lighting and more than one card, each card receives this call twice
                    // with identical arguments.
                    if (Fun_VGA.Init_NVIDIA_SLI_Illumination && List_Support_Index.Count > 1) { Class_NDA.NDA_SetIlluminationParmColor_RGB(List_Support_Index[i], cmd, led1, led2, ontime, offtime, time, darktime, bright, r, g, b, One); }
                    Class_NDA.NDA_SetIlluminationParmColor_RGB(List_Support_Index[i], cmd, led1, led2, ontime, offtime, time, darktime, bright, r, g, b, One);
                }
            }
        }

        /// <summary>
        /// Sends the music-mode color to every matched card, with no SLI check.
        /// </summary>
        public void Set_IlluminationAllColor_Music(Int32 led, Int32 bright, Int32 r, Int32 g, Int32 b)
        {
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                for (int i = 0; i < List_Support_Index.Count; i++)
                {
                    Class_NDA.NDA_SetIlluminationParmColor_Music(List_Support_Index[i], led, bright, r, g, b);
                }
            }
        }


        /// <summary>
        /// Sets only zone 1, and only when the SLI lighting flag was raised during Init_NDA_Fn.
        /// </summary>
        public void Set_IlluminationSLI(Int32 value)
        {
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                if (List_Support_Index.Count > 0)
                {
                    for (int i = 0; i < List_Support_Index.Count; i++)
                    {
                        if (Fun_VGA.Init_NVIDIA_SLI_Illumination) { Class_NDA.NDA_SetIlluminationParm(List_Support_Index[i], 1, value); }
                    }
                }
            }
        }

        /// <summary>
        /// Targets the first matched card, which is first in configuration order, not necessarily
        /// GPU 0.
        /// </summary>
        public void Set_IlluminationGTX1(Int32 value)
        {
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                if (List_Support_Index.Count > 0)
                {
                    // Zone 0 of the first matched card.
                    Class_NDA.NDA_SetIlluminationParm(List_Support_Index[0], 0, value);
                }
            }
        }

        /// <summary>
        /// RPM-effect counterpart of Set_IlluminationGTX1 for the first matched card; the defaults
        /// match the all-card version.
        /// </summary>
        public void Set_IlluminationGTX1Color_RGB(Int32 cmd, Int32 led1, Int32 led2, Int32 ontime = 0, Int32 offtime = 0, Int32 time = 4, Int32 darktime = 0, Int32 bright = 0, Int32 r = 32, Int32 g = 32, Int32 b = 32, Boolean One = false)
        {
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                if (List_Support_Index.Count > 0)
                {
                    Class_NDA.NDA_SetIlluminationParmColor_RGB(List_Support_Index[0], cmd, led1, led2, ontime, offtime, time, darktime, bright, r, g, b, One);
                }
            }
        }

        public void Set_IlluminationGTX1Color_Music(Int32 led, Int32 bright, Int32 r, Int32 g, Int32 b)
        {
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                if (List_Support_Index.Count > 0)
                {
                    Class_NDA.NDA_SetIlluminationParmColor_Music(List_Support_Index[0], led, bright, r, g, b);
                }
            }
        }

        /// <summary>
        /// Targets the second matched card and does nothing unless at least two cards matched.
        /// </summary>
        public void Set_IlluminationGTX2(Int32 value)
        {
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                // Skips the call when only one card matched.
                if (List_Support_Index.Count > 1)
                {
                    Class_NDA.NDA_SetIlluminationParm(List_Support_Index[1], 0, value);
                }
            }
        }

        public void Set_IlluminationGTX2Color_RGB(Int32 cmd, Int32 led1, Int32 led2, Int32 ontime = 0, Int32 offtime = 0, Int32 time = 4, Int32 darktime = 0, Int32 bright = 0, Int32 r = 32, Int32 g = 32, Int32 b = 32, Boolean One = false)
        {
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                if (List_Support_Index.Count > 1)
                {
                    Class_NDA.NDA_SetIlluminationParmColor_RGB(List_Support_Index[1], cmd, led1, led2, ontime, offtime, time, darktime, bright, r, g, b, One);
                }
            }
        }

        public void Set_IlluminationGTX2Color_Music(Int32 led, Int32 bright, Int32 r, Int32 g, Int32 b)
        {
            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                if (List_Support_Index.Count > 1)
                {
                    Class_NDA.NDA_SetIlluminationParmColor_Music(List_Support_Index[1], led, bright, r, g, b);
                }
            }
        }

        /// <summary>
        /// Reads the zone 0 mode of the first matched card. It returns 0 when nothing matched, or
        /// whatever the library writes on a failed query.
        /// </summary>
        public Int32 Get_Illumination()
        {
            Int32 mode = 0;

            if (List_ClockSetting != null && List_ClockSetting.Count > 0)
            {
                Class_NDA.NDA_GetIlluminationParm(List_Support_Index[0], 0, out mode);
            }

            return mode;
        }

        /// <summary>
        /// Reads the core clock of the first matched card; the argument is not used in the body.
        /// </summary>
        public Int32 Get_GPUClock(Int32 iAdapterIndex)
        {
            Int32 value = 0;

            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                Class_NDA.NDA_GetGPUClock(List_Support_Index[0], out value);
            }

            return value;
        }

        /// <summary>
        /// Current clock as a whole percentage of the maximum. For a current of 1500 and a maximum
        /// of 1800, 150000 / 1800 = 83.33, which rounds to 83.3 and converts to 83.
        /// </summary>
        public Int32 Get_Performance(Int32 iAdapterIndex)
        {
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                // The factor of 100 is applied before the division, so the result is already a
                // percentage.
                float temp_Clock_Current = Array_GraphicsInfo[iAdapterIndex].GPU_Clock_Current * 100;
                float temp_Clock_Max = Array_GraphicsInfo[iAdapterIndex].GPU_Clock_Max;

                // Returns 0 when either clock is 0 or negative, which also prevents dividing by
                // zero. Convert.ToInt16 rounds to the nearest even number, so 82.5 becomes 82.
                if ((temp_Clock_Current > 0) && (temp_Clock_Max > 0))
                    return System.Convert.ToInt16(System.Math.Round((temp_Clock_Current / temp_Clock_Max), 1));
            }

            return 0;
        }

        /// <summary>
        /// Values from the last Monitor refresh; the index is a match position, and the array must
        /// already be filled.
        /// </summary>
        public Int32 Get_Temperature(Int32 iAdapterIndex)
        {
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                return Array_GraphicsInfo[iAdapterIndex].GPU_Temperature_Current;
            }

            return 0;
        }

        /// <summary>
        /// 20150707 : Get Current Fan
        /// </summary>
        /// <param name="iAdapterIndex"></param>
        /// <returns></returns>
        public Int32 Get_Current_Fan(Int32 iAdapterIndex)
        {
            // Fan percent from the last Monitor refresh. It is 0 when nothing matched, or when the
            // card's last info query failed.
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                return Array_GraphicsInfo[iAdapterIndex].GPU_FanPercent_Current;
            }

            return 0;
        }

        /// <summary>
        /// 20150707 : Get Current Vol
        /// </summary>
        /// <param name="iAdapterIndex"></param>
        /// <returns></returns>
        public Single Get_Current_Vol(Int32 iAdapterIndex)
        {
            // Voltage as stored by the last Monitor refresh, without the scaling that
            // Get_GetVoltage applies.
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                return Array_GraphicsInfo[iAdapterIndex].GPU_Voltage_Current;
            }

            return 0.000f;
        }

        /// <summary>
        /// VRAM usage from the last Monitor refresh, or 0 when nothing matched.
        /// </summary>
        public Int32 Get_VRAM_Performance(Int32 iAdapterIndex)
        {
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                return Array_GraphicsInfo[iAdapterIndex].VRAM_Usage;
            }

            return 0;
        }

        /// <summary>
        /// Reports the fan percent from the last Monitor refresh as the noise level.
        /// </summary>
        public Int32 Get_Noise_Level(Int32 iAdapterIndex)
        {
            if (List_Support_Index != null && List_Support_Index.Count > 0)
                return Array_GraphicsInfo[iAdapterIndex].GPU_FanPercent_Current;
            else
                return 0;
        }

        #region External

        #region Keep
        /// <summary>
        /// Returns true without using its argument or changing SetKeep.
        /// </summary>
        private Boolean SetKeepMode(Boolean KeepStatus)
        {
            Boolean result = true;

            return result;
        }
        #endregion

        #region Search RegPath
        /// <summary>
        /// 20141118 : Search RegPath
        /// </summary>
        /// <returns></returns>
        private Boolean SearchRegPath()
        {
            // Never reassigned, so the result is false; the outcome is left in
            // List_SupportRegPath.
            Boolean result = false;
            
            // Any registry exception ends the search, leaving the paths found so far in the list.
            try
            {
                // Each subkey of the video control key is one adapter; only its "0000" subkey is
                // examined.
                String[] Adapter = Fun_VGA.App_Content.Registry.GetExternalKeyNames(@"SYSTEM\CurrentControlSet\Control\Video");
                String[] Reg_Path = null;
                String[] Reg_Value = null;
                String Reg_PNP = "";
                // Cleared before the walk, so the list reflects only this search.
                List_SupportRegPath.Clear();
                foreach (String _Adapter in Adapter)
                {
                    Reg_Path = Fun_VGA.App_Content.Registry.GetExternalKeyNames(@"SYSTEM\CurrentControlSet\Control\Video\" + _Adapter);
                    foreach (String _Path in Reg_Path)
                    {
                        // Only subkey "0000" is compared, and only if it has a MatchingDeviceId
                        // value.
                        if (_Path.Equals("0000"))
                        {
                            Reg_Value = Fun_VGA.App_Content.Registry.GetExternalKeyValueNames(@"SYSTEM\CurrentControlSet\Control\Video\" + _Adapter + @"\0000");
                            foreach (String _Value in Reg_Value)
                            {
                                if (_Value.Equals(@"MatchingDeviceId"))
                                {
                                    for (int i = 0; i < List_Support_Index.Count; i++)
                                    {
                                        // Reread for each matched card; uppercasing it makes the
                                        // prefix test match the uppercase PNP strings.
                                        Reg_PNP = Fun_VGA.App_Content.Registry.GetExternalKeyValue(@"SYSTEM\CurrentControlSet\Control\Video\" + _Adapter + @"\0000", @"MatchingDeviceId");
                                        Reg_PNP = Reg_PNP.ToUpper();
                                        // A match needs the registry id to be a prefix of the
                                        // card's PNP string. If two cards share that prefix, the
                                        // same path is added twice.
                                        if (Fun_VGA.List_VGA_AdapterSettings[i].PNPString.IndexOf(Reg_PNP) == 0)
                                            List_SupportRegPath.Add(@"SYSTEM\CurrentControlSet\Control\Video\" + _Adapter + @"\0000");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            { }

            // Init_NDA_Fn calls this once after the adapter list is replaced; its return value is
            // not used there.
            return result;
        }
        #endregion

        #endregion
    }
}
