/*
 * Finds AMD and NVIDIA graphics adapters through WMI and matches their PCI IDs against
 * '|'-separated support records to build per-adapter settings. It then creates the AMD
 * (Class_ADL_FN) or NVIDIA (Class_NDA_FN) control object and passes mode, illumination, fan and
 * sensor calls on to whichever one initialized. The expected order is: construct with the App,
 * call Compare_Support_VGA (which runs GetWMI), then Init_VGA, then Monitor repeatedly, and
 * finally Destroy. The Init_VGA_*_Status flags and the two vendor fields are the shared state that
 * decides where nearly every call goes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Management;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Forms;
namespace Gaming_APP
{
    /// <summary>
    /// Holds the public state that the vendor classes can reach, because Init_VGA passes this
    /// instance to their constructors. Most methods do nothing, or return a fixed fallback, until
    /// Init_VGA has set a vendor status flag to true.
    /// </summary>
    public class Class_Fun_VGA
    {
        #region "Public VGA Function"

        #region " VGA Name" 
        /// <summary>
        /// 80 顯卡名稱
        /// </summary>
        public string VGAName = "";
        /// <summary>
        /// 81 顯卡名稱2
        /// </summary>
        public string VGAName2 = "";
        /// <summary>
        /// 82 顯卡資訊
        /// </summary>
        public List<WMI_VGA> List_WMI_VGA = new List<WMI_VGA>();
        #endregion
        /// <summary>
        /// 83 支援顯卡index
        /// </summary>
        #region " Initial" 
        public List<int> List_Support_Index = new List<int>();
        /// <summary>
        /// Set once by the constructor. GetWMI, Init_VGA, Monitor and the mode setters use it for
        /// logging, resources, the registry and closing the app, so it must be non-null before any
        /// of them run.
        /// </summary>
        public App App_Content = null;
        #endregion
        #region " WMI VGA" 
        /// <summary>
        /// Scratch values that GetWMI overwrites for each adapter it parses. After a call they hold
        /// the IDs of the last adapter that passed the PNP length checks, whether or not that
        /// adapter passed the name filter.
        /// </summary>
        private string Temp_VID = "";
        private string Temp_DID = "";
        private string Temp_SSID = "";
        private string Temp_SVID = "";
        #endregion
        #region " ADL" 
        /// <summary>
        /// AMD 顯卡控制庫
        /// </summary>
        public Class_ADL_FN ADL_FN = null;
        #endregion
        #region " NDA" 
        /// <summary>
        /// Nvidia 顯卡控制庫
        /// </summary>
        public Class_NDA_FN NDA_FN = null;
        #endregion
        #region " Initial" 
        /// <summary>
        /// 121 顯卡初始化狀態
        /// </summary>
        public bool Init_VGA_AMD_Status = false;
        /// <summary>
        /// Set only by Init_VGA from the result of Init_NDA_Fn. Together with NDA_FN being
        /// non-null, this flag gates every NVIDIA call made from this class.
        /// </summary>
        public bool Init_VGA_NVIDIA_Status = false;

        public bool Init_AMD_Illumination = false;
        public bool Init_NVIDIA_Illumination = false;

        public bool Init_NVIDIA_SLI_Illumination = false;
        public bool Init_NVIDIA_RGB_Illumination = false;

        public bool Init_Control_Illumination_All = false;
        public bool Init_Control_Illumination_SLI = false;
        public bool Init_Control_Illumination_GTX1 = false;
        public bool Init_Control_Illumination_GTX1_Back = false;
        public bool Init_Control_Illumination_GTX1_Side = false;
        public bool Init_Control_Illumination_GTX1_Front = false;
        public bool Init_Control_Illumination_GTX2 = false;
        public bool Init_Control_Illumination_GTX2_Back = false;
        public bool Init_Control_Illumination_GTX2_Side = false;
        public bool Init_Control_Illumination_GTX2_Front = false;
        public bool Init_Control_Illumination_MB = false;
        public bool Init_Control_Illumination_Mystic = false;
        public bool Init_Control_Illumination_LOGO = false;
        public bool Init_Control_Illumination_MOS = false;
        public bool Init_Control_Illumination_Audio = false;
        public bool Init_Control_Illumination_PCIE = false;
        public bool Init_Control_Illumination_Extend = false;

        #endregion
        #region " Illumination" 
        /// <summary>
        /// The numeric values are explicit and not in declaration order (Marquee 29 comes after
        /// DoubleFlashing 30). Changing a number changes the value stored in every field of this
        /// type.
        /// </summary>
        public enum illuminationmode
        {
            NoAnimation = 0,
            BlinkOff = 24,
            Breathing = 27,
            Flashing = 28,
            DoubleFlashing = 30,
            Marquee = 29,
            Random = 31,
            Gaming = 64,
            Stack = 65,
            Wave = 66,
            Rainbow = 67,
            Meteor = 68,
            Lightning = 69,
            CPUTemp = 70,
            Music = 71
        }
        /// <summary>
        /// 140 顯卡照明模式
        /// </summary>
        public illuminationmode illuminationmode_all = illuminationmode.NoAnimation;
        /// <summary>
        /// 141 SLI模式
        /// </summary>
        public illuminationmode illuminationmode_sli = illuminationmode.NoAnimation;
        /// <summary>
        /// 142 SLI模式
        /// </summary>
        public illuminationmode illuminationmode_gtx1 = illuminationmode.NoAnimation;
        public illuminationmode illuminationmode_gtx1_all = illuminationmode.NoAnimation;
        public illuminationmode illuminationmode_gtx1_back = illuminationmode.NoAnimation;
        public illuminationmode illuminationmode_gtx1_side = illuminationmode.NoAnimation;
        public illuminationmode illuminationmode_gtx1_front = illuminationmode.NoAnimation;

        /// <summary>
        /// 147 SLI模式
        /// </summary>
        public illuminationmode illuminationmode_gtx2 = illuminationmode.NoAnimation;
        public illuminationmode illuminationmode_gtx2_all = illuminationmode.NoAnimation;
        public illuminationmode illuminationmode_gtx2_back = illuminationmode.NoAnimation;
        public illuminationmode illuminationmode_gtx2_side = illuminationmode.NoAnimation;
        public illuminationmode illuminationmode_gtx2_front = illuminationmode.NoAnimation;

        /// <summary>
        /// 152 主機板燈效
        /// </summary>
        public illuminationmode illuminationmode_mb = illuminationmode.NoAnimation;
        /// <summary>
        /// 153 mystic
        /// </summary>
        public illuminationmode illuminationmode_mystic = illuminationmode.NoAnimation;
        /// <summary>
        /// 154 mystic
        /// </summary>
        public illuminationmode illuminationmode_logo = illuminationmode.NoAnimation;
        /// <summary>
        /// 155 mystic
        /// </summary>
        public illuminationmode illuminationmode_mos = illuminationmode.NoAnimation;
        /// <summary>
        /// 156 mystic
        /// </summary>
        public illuminationmode illuminationmode_audio = illuminationmode.NoAnimation;

        /// <summary>
        /// 157 mystic
        /// </summary>
        public illuminationmode illuminationmode_pcie = illuminationmode.NoAnimation;

        /// <summary>
        /// 158 mystic
        /// </summary>
        public illuminationmode illuminationmode_extend = illuminationmode.NoAnimation;

        public illuminationmode illuminationmode_gaming = illuminationmode.NoAnimation; //GAMING LED
        public illuminationmode illuminationmode_function = illuminationmode.NoAnimation; //Function LED
        public illuminationmode illuminationmode_iocover = illuminationmode.NoAnimation;//IO Cover LED
        public illuminationmode illuminationmode_righttrack = illuminationmode.NoAnimation;//Right Track LED
        public illuminationmode illuminationmode_lefttrack = illuminationmode.NoAnimation;//Left Track LED
        #endregion
        #region "LEDMode"
        /// <summary>
        /// Explicit, non-contiguous values. The default field below starts at ON (21).
        /// </summary>
        public enum LEDMode
        {
            OFF = 19,
            ON=21,
            Play= 33,
            POP= 34,
            Movie= 35,
            RAP = 36,
        }
        /// <summary>
        ///159顯卡燈效
        /// </summary>
        public LEDMode ledmode = LEDMode.ON;
        #endregion

        #region "ColorMode "
        /// <summary>
        /// Rotation is 0 and the single colours run from 1 to 8 in declaration order.
        /// </summary>
        public enum ColorMode
        {
            Rotation=0,
            Red=1,
            Orange=2,
            Yellow=3,
            Green=4,
            Blue=5,
            Indigo=6,
            Purple=7,
            White=8
        }
        #endregion

        #region " VGA Data" 
        /// <summary>
        /// 190 呼吸燈效運作次數
        /// </summary>
        public int Breathing_Illumination_Run_All_Counts = 0;
        /// <summary>
        /// 191 呼吸燈效週期時間
        /// </summary>
        public int Breathing_Illumination_Run_All_Value = 10;
        /// <summary>
        /// 192 呼吸燈效運作次數
        /// </summary>
        public int Breathing_Illumination_Run_SLI_Counts = 0;
        /// <summary>
        /// 193 呼吸燈效週期時間
        /// </summary>
        public int Breathing_Illumination_Run_SLI_Value = 10;

        /// <summary>
        /// 194 呼吸燈效運作次數
        /// </summary>
        public int Breathing_Illumination_Run_GTX1_Counts = 0;
        /// <summary>
        /// 195 呼吸燈效週期時間
        /// </summary>
        public int Breathing_Illumination_Run_GTX1_Value = 10;

        /// <summary>
        /// 196 呼吸燈效運作次數
        /// </summary>
        public int Breathing_Illumination_Run_GTX2_Counts = 0;
        /// <summary>
        /// 197 呼吸燈效週期時間
        /// </summary>
        public int Breathing_Illumination_Run_GTX2_Value = 10;

        /// <summary>
        /// 198 低溫停息運作次數
        /// </summary>
        public int Fan_VeryCool_Run_Counts = 0;
        /// <summary>
        /// 199 低溫停息等待時間
        /// </summary>
        public int Fan_VeryCool_WaitNext_Counts = 0;
        /// <summary>
        /// 200 低溫停息狀態
        /// </summary>
        public bool Fan_VeryCool_Status = false;
        /// <summary>
        /// 201 低溫停息等待時間
        /// </summary>
        public bool Fan_VeryCool_WaitNext_Status = false;
        public bool Fan_Snow = false;

        /// <summary>
        /// 202 允許直通車
        /// </summary>
        public bool Default_GamingMode = false;

        /// <summary>
        /// 203 允許直通車
        /// </summary>
        public bool Default_OCMode = false;

        /// <summary>
        /// 204 彩色顯卡模式
        /// </summary>
        public bool Color_VGA_Mode = false;

        /// <summary>
        /// 205 VR顯卡
        /// </summary>
        public bool VR_VGA_Support = false;

        /// <summary>
        /// 206 切換模式中
        /// </summary>
        public bool Set_Mode_Restart = false;

        /// <summary>
        /// 207 彩虹燈條/雪花版
        /// </summary>
        public int iColorSkin = 0;

        /// <summary>
        /// 208 主螢幕
        /// </summary>
        public string Main_Display = "\\\\\\\\.\\\\DISPLAYxx";

        #region " VGA List Data" 
        /// <summary>
        /// 210 VGA顯示卡顯示一張是否更換NumberBIOS資訊
        /// </summary>
        public List<VGA_AdapterSettings> List_VGA_AdapterSettings = new List<VGA_AdapterSettings>();
        #endregion
        #endregion

        #endregion

        #region "Public 2"
        /// <summary>
        /// The only lock in this class. Monitor holds it for its whole body, so overlapping Monitor
        /// calls run one after another. No other method here takes it.
        /// </summary>
        private object locker = new object();
        #endregion

        #region " Get WMI VGA"
        /// <summary>
        /// Rebuilds and returns List_WMI_VGA itself rather than a new list. A caller that keeps the
        /// returned reference sees the contents change on the next call. As a side effect it
        /// publishes the first two adapter names as the app resources "VGA" and "VGA2".
        /// </summary>
        public List<WMI_VGA> GetWMI()
        {
            // Cleared outside the try block, so a WMI failure returns an empty or partly filled
            // list instead of stale adapters.
            List_WMI_VGA.Clear();
            try
            {
                // Each Win32_VideoController instance is one display adapter known to Windows,
                // including adapters that are not AMD or NVIDIA.
                ManagementObjectSearcher query = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_VideoController");
                foreach (ManagementObject mo in query.Get())
                {
                    WMI_VGA forData = new WMI_VGA();
                    // An adapter with a null Name or PNPDeviceID is skipped.
                    if (mo["Name"] == null || mo["PNPDeviceID"] == null)
                    {
                        continue;
                    }
                    forData.Name = mo["Name"].ToString();
                    forData.PNPDeviceID = mo["PNPDeviceID"].ToString();

                    // For a PNPDeviceID like "PCI\VEN_AAAA&DEV_BBBB&SUBSYS_CCCCDDDD&...", this
                    // yields VID "AAAA", DID "BBBB", SSID "CCCC" and SVID "DDDD". An adapter whose
                    // ID lacks one of the markers or is too short to slice is skipped.
                    string Pnp = forData.PNPDeviceID;
                    // Substring would throw if a marker were too close to the end. VEN_ and DEV_
                    // each need their 4-character marker plus 4 digits (8 characters), and SUBSYS_
                    // needs 7 plus 8 (15). The IndexOf < 0 checks also keep a missing marker from
                    // slicing at position 3 or 6.
                    if (Pnp.IndexOf("VEN_") < 0 || Pnp.IndexOf("VEN_") + 8 > Pnp.Length
                        || Pnp.IndexOf("DEV_") < 0 || Pnp.IndexOf("DEV_") + 8 > Pnp.Length
                        || Pnp.IndexOf("SUBSYS_") < 0 || Pnp.IndexOf("SUBSYS_") + 15 > Pnp.Length)
                    {
                        continue;
                    }
                    Temp_VID = forData.PNPDeviceID.Substring(forData.PNPDeviceID.IndexOf("VEN_") + 4, 4);
                    Temp_DID = forData.PNPDeviceID.Substring(forData.PNPDeviceID.IndexOf("DEV_") + 4, 4);
                    Temp_SSID = forData.PNPDeviceID.Substring(forData.PNPDeviceID.IndexOf("SUBSYS_") + 7, 8).Substring(0, 4);
                    Temp_SVID = forData.PNPDeviceID.Substring(forData.PNPDeviceID.IndexOf("SUBSYS_") + 7, 8).Substring(4, 4);

                    forData.VID = Temp_VID;
                    forData.DID = Temp_DID;
                    forData.SSID = Temp_SSID;
                    forData.SVID = Temp_SVID;

                    // This is a plain substring test on the upper-cased name, so any name
                    // containing "ATI", "AMD", "RADEON" or "NVIDIA" anywhere is kept. The IDs are
                    // parsed before this filter, but only kept adapters reach the list.
                    if (forData.Name.ToUpper().IndexOf("ATI") >= 0 || forData.Name.ToUpper().IndexOf("AMD") >= 0 || forData.Name.ToUpper().IndexOf("RADEON") >= 0 || forData.Name.ToUpper().IndexOf("NVIDIA") >= 0)
                        List_WMI_VGA.Add(forData);
                }
                // Only the first two kept adapters are named. Replace removes every occurrence of
                // the exact text "AMD Radeon (TM) ". Names without it are unchanged.
                if (List_WMI_VGA.Count > 0)
                {
                    VGAName = List_WMI_VGA[0].Name.Replace("AMD Radeon (TM) ", "");

                    // Each call adds a new merged dictionary rather than updating an old one.
                    // Repeated calls stack dictionaries, and in WPF lookup the most recently added
                    // one supplies "VGA".
                    ResourceDictionary dict = new ResourceDictionary();
                    dict.Add("VGA", VGAName);
                    App_Content.Resources.MergedDictionaries.Add(dict);
                    // "VGA2" is published only when a second AMD/NVIDIA adapter exists. Otherwise
                    // VGAName2 keeps whatever it held before.
                    if (List_WMI_VGA.Count > 1)
                    {
                        VGAName2 = List_WMI_VGA[1].Name.Replace("AMD Radeon (TM) ", "");

                        ResourceDictionary dict2 = new ResourceDictionary();
                        dict2.Add("VGA2", VGAName2);
                        App_Content.Resources.MergedDictionaries.Add(dict2);
                    }
                }
            }
            catch (ManagementException e)
            {
                // Only ManagementException is caught. Any other exception from WMI or from parsing
                // propagates to the caller.
                App_Content.LogMessage.WriteErrLog(e);
            }
            // The returned list is the List_WMI_VGA field, already filtered to AMD/NVIDIA names.
            return List_WMI_VGA;
        }
        #endregion

        #region " Constructor" 
        /// <summary>
        /// Only stores the App reference. No detection or vendor initialization happens until
        /// Compare_Support_VGA and Init_VGA are called.
        /// </summary>
        public Class_Fun_VGA(App App_Content)
        {
            this.App_Content = App_Content;
            
        }

        #region " Compare Support VGA" 
        /// <summary>
        /// Matches each detected adapter against two tables of '|'-separated records and fills
        /// List_VGA_AdapterSettings. A record applies when it begins with "VID|DID|SSID|SVID" of
        /// the adapter. In List_Support, field 4 is the name, 5–7 are the OC/Gaming/Silent clocks,
        /// 8 is the type, 9 is the fan point count N, and the pairs start at 10.
        /// List_GraphicsNumber adds a BIOS number at field 4, so every later field moves up by one.
        /// Returns true when at least one setting was built.
        /// </summary>
        public bool Compare_Support_VGA(List<string> List_Support, List<string> List_GraphicsNumber)
        {
            List<WMI_VGA> Temp_List_WMI_VGA = GetWMI();

            if (Temp_List_WMI_VGA != null && Temp_List_WMI_VGA.Count > 0)
            {
                // Logs only adapters whose VID is 1002 or 10DE, numbered by their position in the
                // WMI list. Other kept adapters are still matched below but not logged here.
                for (int i = 0; i < Temp_List_WMI_VGA.Count; i++)
                {
                    if (Temp_List_WMI_VGA[i].VID.Equals("1002"))
                        App_Content.LogMessage.PrintValueLog("Detection Graphics results >> " + (i + 1).ToString() + ". Manufacturer : AMD, Name : " + Temp_List_WMI_VGA[i].Name + ", PNPDeviceID : " + Temp_List_WMI_VGA[i].PNPDeviceID);
                    else if (Temp_List_WMI_VGA[i].VID.Equals("10DE"))
                        App_Content.LogMessage.PrintValueLog("Detection Graphics results >> " + (i + 1).ToString() + ". Manufacturer : NVIDIA, Name : " + Temp_List_WMI_VGA[i].Name + ", PNPDeviceID : " + Temp_List_WMI_VGA[i].PNPDeviceID);
                }
            }


            // With no adapters or an empty/null List_Support, the method logs "No graphics card
            // support." and returns false without clearing List_VGA_AdapterSettings, so the
            // earlier contents remain. List_GraphicsNumber has no null check and must be non-null.
            if (Temp_List_WMI_VGA != null && Temp_List_WMI_VGA.Count > 0 && List_Support != null && List_Support.Count > 0)
            {
                List_VGA_AdapterSettings.Clear();
                // VGA FP
                int NumberVGA = 0;
                for (int j = 0; j < Temp_List_WMI_VGA.Count; j++)
                {
                    NumberVGA = 0;
                    // Compare VGA list VID DID SSID SVID
                    for (int i = 0; i < List_Support.Count; i++)
                    {
                        // IndexOf == 0 means the ID string is a prefix of the record, so
                        // "VVVV|DDDD|SSSS|TTTT|Name|..." matches an adapter with exactly those
                        // four IDs. Every matching record adds its own setting, so one adapter can
                        // get several entries. int.Parse on a malformed field throws
                        // FormatException, which is not caught here.
                        if (List_Support[i].IndexOf(Temp_List_WMI_VGA[j].VID + "|" + Temp_List_WMI_VGA[j].DID + "|" + Temp_List_WMI_VGA[j].SSID + "|" + Temp_List_WMI_VGA[j].SVID) == 0)
                        {
                            string[] Temp_VGA_Value = List_Support[i].Split('|');
                            string Temp_Gaming_Info = "";
                            // Number 
                            if (Temp_VGA_Value.Length > 10)
                            {
                                VGA_AdapterSettings forData = new VGA_AdapterSettings();
                                // Always empty for this table. The duplicate pass below compares
                                // BIOSNumber, so all List_Support entries share the same key
                                // there.
                                forData.BIOSNumber = "";
                                forData.AdapterName = Temp_VGA_Value[4];
                                forData.PNPString = Temp_List_WMI_VGA[j].PNPDeviceID;
                                forData.Clock_OC = int.Parse(Temp_VGA_Value[5]);
                                forData.Clock_Gaming = int.Parse(Temp_VGA_Value[6]);
                                forData.Clock_Silent = int.Parse(Temp_VGA_Value[7]);
                                forData.AdapterType = Temp_VGA_Value[8];

                                // Defaults that stay in place unless the record is long enough to
                                // carry the optional trailing fields below.
                                forData.Memory_OC = 0;
                                forData.Memory_Gaming = 0;
                                forData.Memory_Silent = 0;
                                forData.bZero_Fan = false;
                                forData.iControlColorLED = 0;

                                forData.Support_OC = true;
                                forData.Support_Gaming = true;
                                forData.Support_Silent = true;

                                forData.iPower_Limit = 100;
                                forData.bControlLED = false;
                                // A clock of -1 marks that mode as unsupported for this adapter
                                // only. A clock of 0 instead sets the class-wide
                                // Default_GamingMode / Default_OCMode flags, and nothing in this
                                // class sets them back to false.
                                if (forData.Clock_OC == -1)
                                    forData.Support_OC = false;
                                if (forData.Clock_Gaming == -1)
                                    forData.Support_Gaming = false;
                                if (forData.Clock_Silent == -1)
                                    forData.Support_Silent = false;
                                if (forData.Clock_Gaming == 0)
                                    Default_GamingMode = true;
                                if (forData.Clock_OC == 0)
                                    Default_OCMode = true;

                                // Starts the log summary with the raw clock text, for example
                                // "(1900 1850 -1)".
                                Temp_Gaming_Info = string.Format("({0} {1} {2})", Temp_VGA_Value[5], Temp_VGA_Value[6], Temp_VGA_Value[7]);

                                // Field 9 gives N, and N temperature/percent pairs must follow
                                // from field 10. For N = 3 the record needs at least 16 fields,
                                // with pairs at 10–11, 12–13 and 14–15. N of 0 or less leaves
                                // VGA_FanSetting unset but still counts as valid.
                                NumberVGA = int.Parse(Temp_VGA_Value[9]);
                                bool Support_Status = true;
                                if (NumberVGA > 0)
                                {
                                    // A record too short for its N pairs gets no fan curve and is
                                    // marked as a parameter error. It is still added to the list
                                    // at the Add call below.
                                    if (Temp_VGA_Value.Length >= (10 + NumberVGA * 2))
                                    {
                                        VGA_FanSetting[] forFan = new VGA_FanSetting[NumberVGA];
                                        for (int j1 = 0; j1 < NumberVGA; j1++)
                                        {
                                            forFan[j1] = new VGA_FanSetting();
                                            forFan[j1].Temperature = int.Parse(Temp_VGA_Value[10 + (2 * j1)]);
                                            forFan[j1].RPM_Percent = int.Parse(Temp_VGA_Value[10 + (2 * j1) + 1]);
                                        }
                                        forData.VGA_FanSetting = forFan;
                                    }
                                    else
                                        Support_Status = false;
                                }

                                // These indexes are fixed and do not move with N, so fields 16 and
                                // 17 sit after the curve only when N is at most 3. Field 17 is
                                // stored both per adapter and in the class-wide iColorSkin, so the
                                // last matching record sets iColorSkin.
                                if (Temp_VGA_Value.Length > 17)
                                {
                                    forData.bControlFan = int.Parse(Temp_VGA_Value[16]) == 1;
                                    forData.bControlLED = int.Parse(Temp_VGA_Value[17]) >= 1;
                                    forData.iControlColorLED = int.Parse(Temp_VGA_Value[17]);
                                    iColorSkin = int.Parse(Temp_VGA_Value[17]);
                                }

                                // Memory clocks for the three modes are read only when all of
                                // fields 18–20 are present. Otherwise they stay 0.
                                if (Temp_VGA_Value.Length > 20)
                                {
                                    forData.Memory_OC = int.Parse(Temp_VGA_Value[18]);
                                    forData.Memory_Gaming = int.Parse(Temp_VGA_Value[19]);
                                    forData.Memory_Silent = int.Parse(Temp_VGA_Value[20]);
                                }

                                if (Temp_VGA_Value.Length > 21)
                                {
                                    forData.bNewClockSetting = int.Parse(Temp_VGA_Value[21]) == 1;
                                }

                                if (Temp_VGA_Value.Length > 22)
                                {
                                    forData.bZero_Fan = int.Parse(Temp_VGA_Value[22]) == 1;
                                }
                                if (Temp_VGA_Value.Length > 23)
                                {
                                    // Parsed with App.CultureInfoUS so a value like "105.5" reads
                                    // the same under any system locale. The default power limit is
                                    // 100.
                                    forData.iPower_Limit = float.Parse(Temp_VGA_Value[23],App.CultureInfoUS);
                                }
                                if (Temp_VGA_Value.Length > 24)
                                {
                                    forData.bNewVoltageGet = int.Parse(Temp_VGA_Value[24]) == 1;
                                }

                                // Added whether or not Support_Status is true. Support_Status only
                                // changes which log line is written.
                                List_VGA_AdapterSettings.Add(forData);
                                if (Support_Status)
                                {
                                    // Builds the fan-curve part of the log. For pairs (40,30),
                                    // (60,50), (80,100) it appends " (40℃ : 30%, 60℃ : 50%, 80℃ :
                                    // 100%", and the log call closes it with ")". A single pair
                                    // takes only the first branch and leaves a trailing ", ".
                                    for (int j1 = 0; forData.VGA_FanSetting != null && j1 < forData.VGA_FanSetting.Length; j1++)
                                    {
                                        if (j1 == 0)
                                            Temp_Gaming_Info = Temp_Gaming_Info + " (" + forData.VGA_FanSetting[j1].Temperature + "℃ : " + forData.VGA_FanSetting[j1].RPM_Percent + "%, ";
                                        else if (j1 == forData.VGA_FanSetting.Length - 1)
                                            Temp_Gaming_Info = Temp_Gaming_Info + forData.VGA_FanSetting[j1].Temperature + "℃ : " + forData.VGA_FanSetting[j1].RPM_Percent + "%";
                                        else
                                            Temp_Gaming_Info = Temp_Gaming_Info + forData.VGA_FanSetting[j1].Temperature + "℃ : " + forData.VGA_FanSetting[j1].RPM_Percent + "%, ";
                                    }
                                    // j + 1 is the adapter's position in the WMI list, matching
                                    // the numbering of the detection log above.
                                    App_Content.LogMessage.PrintValueLog((j + 1).ToString() + " : " + forData.AdapterName + " graphics card support. " + Temp_Gaming_Info + ")");
                                }
                                else
                                    App_Content.LogMessage.PrintValueLog(forData.AdapterName + " graphics card parameter error.");
                            }
                        }
                    }


                    // Compare VGA Number VID DID SSID SVID
                    for (int i = 0; i < List_GraphicsNumber.Count; i++)
                    {
                        // The same matching as above against List_GraphicsNumber, which runs for
                        // every adapter even if List_Support already matched it. Every field index
                        // here is one higher than in the first table because field 4 holds
                        // BIOSNumber.
                        if (List_GraphicsNumber[i].IndexOf(Temp_List_WMI_VGA[j].VID + "|" + Temp_List_WMI_VGA[j].DID + "|" + Temp_List_WMI_VGA[j].SSID + "|" + Temp_List_WMI_VGA[j].SVID) == 0)
                        {
                            string[] Temp_VGA_Value = List_GraphicsNumber[i].Split('|');
                            string Temp_Gaming_Info = "";
                            // Number 
                            if (Temp_VGA_Value.Length > 11)
                            {
                                VGA_AdapterSettings forData = new VGA_AdapterSettings();
                                forData.BIOSNumber = Temp_VGA_Value[4];
                                forData.AdapterName = Temp_VGA_Value[5];
                                forData.PNPString = Temp_List_WMI_VGA[j].PNPDeviceID;
                                forData.Clock_OC = int.Parse(Temp_VGA_Value[6]);
                                forData.Clock_Gaming = int.Parse(Temp_VGA_Value[7]);
                                forData.Clock_Silent = int.Parse(Temp_VGA_Value[8]);
                                forData.AdapterType = Temp_VGA_Value[9];

                                // Voltages are reset to 0 only for entries from this table.
                                // Entries from List_Support leave them at the type's default.
                                forData.Voltage_OC = 0;
                                forData.Voltage_Gaming = 0;
                                forData.Voltage_Silent = 0;

                                forData.Memory_OC = 0;
                                forData.Memory_Gaming = 0;
                                forData.Memory_Silent = 0;
                                forData.bZero_Fan = false;
                                forData.iControlColorLED = 0;

                                forData.Support_OC = true;
                                forData.Support_Gaming = true;
                                forData.Support_Silent = true;

                                forData.iPower_Limit = 100;
                                forData.bControlLED = false;
                                if (forData.Clock_OC == -1)
                                    forData.Support_OC = false;
                                if (forData.Clock_Gaming == -1)
                                    forData.Support_Gaming = false;
                                if (forData.Clock_Silent == -1)
                                    forData.Support_Silent = false;
                                if (forData.Clock_Gaming == 0)
                                    Default_GamingMode = true;
                                if (forData.Clock_OC == 0)
                                    Default_OCMode = true;

                                Temp_Gaming_Info = string.Format("({0} {1} {2})", Temp_VGA_Value[6], Temp_VGA_Value[7], Temp_VGA_Value[8]);

                                // N comes from field 10, and the pairs start at 11. For N = 2 the
                                // record needs at least 15 fields (pairs at 11–12 and 13–14).
                                NumberVGA = int.Parse(Temp_VGA_Value[10]);
                                bool Support_Status = true;
                                if (NumberVGA > 0)
                                {

                                    if (Temp_VGA_Value.Length >= (11 + NumberVGA * 2))
                                    {
                                        VGA_FanSetting[] forFan = new VGA_FanSetting[NumberVGA];
                                        for (int j1 = 0; j1 < NumberVGA; j1++)
                                        {
                                            forFan[j1] = new VGA_FanSetting();
                                            forFan[j1].Temperature = int.Parse(Temp_VGA_Value[11 + (2 * j1)]);
                                            forFan[j1].RPM_Percent = int.Parse(Temp_VGA_Value[11 + (2 * j1) + 1]);
                                        }
                                        forData.VGA_FanSetting = forFan;
                                    }
                                    else
                                        Support_Status = false;
                                }
                                // The fan and LED control flags sit at fields 17 and 18, one
                                // position later than in List_Support. This table has no field for
                                // bNewVoltageGet.
                                if (Temp_VGA_Value.Length > 18)
                                {
                                    forData.bControlFan = int.Parse(Temp_VGA_Value[17]) == 1;
                                    forData.bControlLED = int.Parse(Temp_VGA_Value[18]) >= 1;
                                    forData.iControlColorLED = int.Parse(Temp_VGA_Value[18]);
                                    iColorSkin = int.Parse(Temp_VGA_Value[18]);
                                }
                                // Memory clocks come from fields 19–21. The new-clock flag,
                                // zero-fan flag and power limit follow at 22, 23 and 24.
                                if (Temp_VGA_Value.Length > 21)
                                {
                                    forData.Memory_OC = int.Parse(Temp_VGA_Value[19]);
                                    forData.Memory_Gaming = int.Parse(Temp_VGA_Value[20]);
                                    forData.Memory_Silent = int.Parse(Temp_VGA_Value[21]);
                                }
                                if (Temp_VGA_Value.Length > 22)
                                {
                                    forData.bNewClockSetting = int.Parse(Temp_VGA_Value[22]) == 1;
                                }
                                if (Temp_VGA_Value.Length > 23)
                                {
                                    forData.bZero_Fan = int.Parse(Temp_VGA_Value[23]) == 1;
                                }
                                if (Temp_VGA_Value.Length > 24)
                                {
                                    forData.iPower_Limit = float.Parse(Temp_VGA_Value[24], App.CultureInfoUS);
                                }
                                // As in the first table, the entry is added even when its fan
                                // curve was rejected.
                                List_VGA_AdapterSettings.Add(forData);
                                if (Support_Status)
                                {
                                    for (int j1 = 0; forData.VGA_FanSetting != null && j1 < forData.VGA_FanSetting.Length; j1++)
                                    {
                                        if (j1 == 0)
                                            Temp_Gaming_Info = Temp_Gaming_Info + " (" + forData.VGA_FanSetting[j1].Temperature + "℃ : " + forData.VGA_FanSetting[j1].RPM_Percent + "%, ";
                                        else if (j1 == forData.VGA_FanSetting.Length - 1)
                                            Temp_Gaming_Info = Temp_Gaming_Info + forData.VGA_FanSetting[j1].Temperature + "℃ : " + forData.VGA_FanSetting[j1].RPM_Percent + "%";
                                        else
                                            Temp_Gaming_Info = Temp_Gaming_Info + forData.VGA_FanSetting[j1].Temperature + "℃ : " + forData.VGA_FanSetting[j1].RPM_Percent + "%, ";
                                    }
                                    App_Content.LogMessage.PrintValueLog((j + 1).ToString() + " : " + forData.AdapterName + " graphics card support. " + Temp_Gaming_Info + ")");
                                }
                                else
                                    App_Content.LogMessage.PrintValueLog(forData.AdapterName + " graphics card parameter error.");
                            }
                        }
                    }
                }
                // Builds a reduced list. An entry whose PNPString contains VEN_1002 is never
                // copied into it. When at least one other entry exists, the replacement therefore
                // holds no AMD entries. When every entry is AMD, the reduced list is empty and the
                // original list is kept unchanged.
                if (List_VGA_AdapterSettings != null && List_VGA_AdapterSettings.Count > 0)
                {
                    List<VGA_AdapterSettings> Temp_List_VGA_AdapterSettings = new List<VGA_AdapterSettings>();
                    bool refind;
                    for (int i = 0; i < List_VGA_AdapterSettings.Count; i++)
                    {
                        if (List_VGA_AdapterSettings[i].PNPString.IndexOf("VEN_1002")>-1)
                        {
                            continue;
                        }
                        refind = false;
                        for (int j = 0; j < Temp_List_VGA_AdapterSettings.Count; j++)
                        {
                            // Two entries count as the same when their BIOSNumber matches and
                            // their PNP IDs match up to the last backslash, which drops the
                            // instance suffix. Two cards of the same model with the same BIOS
                            // number therefore collapse into the first one found. All List_Support
                            // entries share the empty BIOS number.
                            if (Temp_List_VGA_AdapterSettings[j].BIOSNumber == List_VGA_AdapterSettings[i].BIOSNumber)
                                if (Temp_List_VGA_AdapterSettings[j].PNPString.Substring(0, Temp_List_VGA_AdapterSettings[j].PNPString.LastIndexOf('\\')) == List_VGA_AdapterSettings[i].PNPString.Substring(0, List_VGA_AdapterSettings[i].PNPString.LastIndexOf('\\')))
                                    refind = true;
                        }
                        if (!refind)
                            Temp_List_VGA_AdapterSettings.Add(List_VGA_AdapterSettings[i]);
                    }
                    if (Temp_List_VGA_AdapterSettings.Count > 0)
                    {
                        // The old list object is emptied before the field is pointed at the new
                        // list.
                        List_VGA_AdapterSettings.Clear();
                        List_VGA_AdapterSettings = Temp_List_VGA_AdapterSettings;
                    }
                    // Returns true even if some entries were logged as parameter errors.
                    return true;
                }
            }
            // Reached when no adapter was found, List_Support was empty, or no record produced an
            // entry.
            App_Content.LogMessage.PrintValueLog("No graphics card support.");
            return false;
        }
        #endregion
        #endregion

        #region " Init VGA Pararmeter"
        /// <summary>
        /// Uses List_VGA_AdapterSettings from Compare_Support_VGA to decide which vendor libraries
        /// to start. If a vendor is present but its initialization fails, a localized message is
        /// shown, the app is closed and false is returned; AMD is checked first. It also returns
        /// false when the vendor object reported no supported indexes.
        /// </summary>
        public bool Init_VGA()
        {
            if (List_VGA_AdapterSettings != null)
            {
                bool Have_AMD_Status = false;
                bool Have_Nvidia_Status = false;
                for (int i = 0; i < List_VGA_AdapterSettings.Count; i++)
                {
                    // Unlike the duplicate pass, this requires the PNP ID to start with
                    // "PCI\VEN_1002", so an ID with that text elsewhere is not treated as AMD.
                    if (List_VGA_AdapterSettings[i].PNPString.IndexOf("PCI\\VEN_1002") == 0)
                    {
                        Have_AMD_Status = true;
                        App_Content.LogMessage.WriteErrLog("Found AMD");
                        // Equivalent to "no object yet or the last init failed". A successful
                        // object is reused on later calls, while a failed one is rebuilt on the
                        // next AMD entry or the next call.
                        if (ADL_FN == null || (ADL_FN != null && Init_VGA_AMD_Status == false))
                        {
                            ADL_FN = new Class_ADL_FN(this);
                            App_Content.LogMessage.WriteErrLog("Initial AMD");
                            Init_VGA_AMD_Status = ADL_FN.Init_ADL_Fn();
                            // Overwritten by whichever vendor initializes last. With both AMD and
                            // NVIDIA entries present, the NVIDIA list replaces the AMD list
                            // whenever NVIDIA's init runs later in the loop.
                            List_Support_Index = ADL_FN.List_Support_Index;
                            if (Init_VGA_AMD_Status)
                            {
                                App_Content.LogMessage.WriteErrLog("AMD initial OK");
                                App_Content.LogMessage.PrintValueLog("Init_ADL_Fn : True");
                            }
                            else
                            {
                                App_Content.LogMessage.WriteErrLog("AMD initial fail");
                                App_Content.LogMessage.PrintValueLog("Init_ADL_Fn : False");
                            }
                        }
                    }
                    else if (List_VGA_AdapterSettings[i].PNPString.IndexOf("PCI\\VEN_10DE") == 0)
                    {
                        Have_Nvidia_Status = true;
                        App_Content.LogMessage.WriteErrLog("Found Nvidia");
                        if (NDA_FN == null || (NDA_FN != null && Init_VGA_NVIDIA_Status == false))
                        {
                            NDA_FN = new Class_NDA_FN(this);
                            App_Content.LogMessage.WriteErrLog("Initial Nvidia");
                            Init_VGA_NVIDIA_Status = NDA_FN.Init_NDA_Fn();
                            List_Support_Index = NDA_FN.List_Support_Index;
                            if (Init_VGA_NVIDIA_Status)
                            {
                                App_Content.LogMessage.WriteErrLog("Nvidia initial OK");
                                App_Content.LogMessage.PrintValueLog("Init_NDA_Fn : True");
                            }
                            else
                            {
                                App_Content.LogMessage.WriteErrLog("Nvidia initial fail");
                                App_Content.LogMessage.PrintValueLog("Init_NDA_Fn : False");
                            }
                        }
                    }
                }
                if (Have_AMD_Status && Init_VGA_AMD_Status == false)
                {
                    // FindResource throws if the key is missing from the app resources. The
                    // message is shown before CloseAPP, and false is returned regardless of how
                    // closing proceeds.
                    string Message = (string)System.Windows.Application.Current.FindResource("StringDataAPPMessage4");
                    App_Content.LogMessage.ShowMessageBox(Message);
                    App_Content.CloseAPP();
                    return false;
                }
                else if (Have_Nvidia_Status && Init_VGA_NVIDIA_Status == false)
                {
                    string Message = (string)System.Windows.Application.Current.FindResource("StringDataAPPMessage5");
                    App_Content.LogMessage.ShowMessageBox(Message);
                    App_Content.CloseAPP();
                    return false;
                }
                else if (List_Support_Index.Count == 0)
                {
                    // No message here. This also covers the case where no entry was AMD or NVIDIA
                    // and List_Support_Index kept its previous contents, which are empty on a
                    // first run.
                    return false;
                }
                else
                    return true;
            }
            else
                return false;
        }
        #endregion

        #region " VGA Monitor"
        /// <summary>
        /// Runs once per polling tick under locker. It refreshes the primary display name, lets
        /// each initialized vendor object update its readings, handles the case where no main
        /// adapter was found, refreshes the debug view, and advances the two very-cool counters.
        /// </summary>
        public void Monitor()
        {
            lock (locker)
            {
                if (App.WriteToLog) { App_Content.LogMessage.WriteErrLog("   "); App_Content.LogMessage.WriteErrLog("=== VGA Monitor ==="); };

                int Index = 0;
                // Screen comes from System.Windows.Forms. The name is logged before any trailing
                // NUL is cut off.
                Main_Display = Screen.PrimaryScreen.DeviceName;
                Index = Main_Display.IndexOf('\0');
                if (App.WriteToLog) App_Content.LogMessage.WriteErrLog("Main_Display : " + Main_Display);

                // Keeps the text before the first NUL, so "\\.\DISPLAY1" followed by NULs becomes
                // "\\.\DISPLAY1". A NUL at position 0 (Index 0) leaves the string unchanged.
                if (Index > 0)
                    Main_Display = Main_Display.Substring(0, Index);

                if (ADL_FN != null && Init_VGA_AMD_Status)
                {
                    if (App.WriteToLog) App_Content.LogMessage.WriteErrLog("ADL Monitor");
                    ADL_FN.Monitor();
                }

                if (NDA_FN != null && Init_VGA_NVIDIA_Status)
                {
                    if (App.WriteToLog) App_Content.LogMessage.WriteErrLog("NDA Monitor");
                    NDA_FN.Monitor();
                }

                // True when neither vendor reports a main adapter index above -1. A VGA-only
                // platform then shows a message and closes the app. When the motherboard is also
                // supported, only VGA support is switched off and monitoring continues.
                if (!((ADL_FN != null && ADL_FN.MainAdapterIndex > -1) || (NDA_FN != null && NDA_FN.MainAdapterIndex > -1)))
                {
                    if ((App_Content.Support_MB == false) && App_Content.Support_VGA == true)
                    {
                        App_Content.LogMessage.PrintValueLog("Monitor VGA MainDisplay : Fail.\r");
                        App_Content.LogMessage.ShowMessageBox("The platform does not support this application.");
                        App_Content.CloseAPP();
                    }
                    else if ((App_Content.Support_MB == true) && App_Content.Support_VGA == true)
                        App_Content.Support_VGA = false;
                }


                // DEBUG VGA
                if (App_Content._Window_Debug != null && (Init_VGA_AMD_Status || Init_VGA_NVIDIA_Status) && App_Content._Window_Debug.checkBox_VGA.IsChecked == true)
                {
                    App_Content._Window_Debug.richTextBox_Monitor.Document.Blocks.Clear();
                    App_Content._Window_Debug.richTextBox_Monitor.AppendText(App_Content._StringBuilder.ToString());
                }

                // Run phase: the counter goes up once per Monitor call. After 31 calls it exceeds
                // 30 and switches to the wait phase. Because the wait check follows in the same
                // call, the wait counter already reaches 1 on that tick.
                if (Fan_VeryCool_Status)
                {
                    Fan_VeryCool_Run_Counts++;
                    if (Fan_VeryCool_Run_Counts > 30)
                    {
                        Fan_VeryCool_Status = false;
                        Fan_VeryCool_Run_Counts = 0;
                        Fan_VeryCool_WaitNext_Status = true;
                    }
                    if (App_Content._Window_Debug != null && App_Content._Window_Debug.Label_Run_Value != null)
                        App_Content._Window_Debug.Label_Run_Value.Content = Fan_VeryCool_Run_Counts.ToString();
                }
                // Wait phase: after 301 increments the counter exceeds 300 and both counter and
                // flag are cleared. No other code in this class reads the wait flag.
                if (Fan_VeryCool_WaitNext_Status)
                {
                    Fan_VeryCool_WaitNext_Counts++;
                    if (Fan_VeryCool_WaitNext_Counts > 300)
                    {
                        Fan_VeryCool_WaitNext_Counts = 0;
                        Fan_VeryCool_WaitNext_Status = false;
                    }
                    if (App_Content._Window_Debug != null && App_Content._Window_Debug.Label_Wait_Value != null)
                        App_Content._Window_Debug.Label_Wait_Value.Content = Fan_VeryCool_WaitNext_Counts.ToString();
                }
            }
        }
        #endregion

        #region " VeryCool" 
        /// <summary>
        /// Starts or restarts the run phase that Monitor counts. It does not touch the wait phase,
        /// so both phases can be active together.
        /// </summary>
        public void VeryCool()
        {
            Fan_VeryCool_Run_Counts = 0;
            Fan_VeryCool_Status = true;
        }
        /// <summary>
        /// Clears both phases. The mode setters call it unless bAuto is true.
        /// </summary>
        public void VeryCool_Reset()
        {
            Fan_VeryCool_Run_Counts = 0;
            Fan_VeryCool_WaitNext_Counts = 0;
            Fan_VeryCool_Status = false;
            Fan_VeryCool_WaitNext_Status = false;
        }
        #endregion

        #region " ZeroFrozr" 
        /// <summary>
        /// Sent to every initialized vendor object. Nothing happens when neither is initialized.
        /// </summary>
        public void Set_ZeroFrozr(bool state)
        {
            if (NDA_FN != null && Init_VGA_NVIDIA_Status == true)
                NDA_FN.Set_ZeroFrozr(state);
            if (ADL_FN != null && Init_VGA_AMD_Status == true)
                ADL_FN.Set_ZeroFrozr(state);
        }
        #endregion

        #region " Set Click Function"
        /// <summary>
        /// The mode is stored in App.VGA_Mode and the registry before any hardware call. So while
        /// Set_Mode_Restart is true the mode is still saved even though no vendor call is made.
        /// With bAuto true, both the very-cool reset and the Afterburner check are skipped.
        /// </summary>
        public void Set_OC_Mode(bool bAuto = false)
        {
            App_Content.VGA_Mode = "OC";
            App_Content.Registry.SetKeyValue("", "VGA_Mode", "OC", RegistryValueKind.String);
            if (!bAuto)
                VeryCool_Reset();
            if (!Set_Mode_Restart)
            {
                if (Init_VGA_AMD_Status == true && ADL_FN != null)
                    ADL_FN.Set_OC_Mode();
                if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
                    NDA_FN.Set_OC_Mode();
            }
            if (!bAuto)
                App_Content.Detect_Afterburner();
        }
        /// <summary>
        /// Same sequence as Set_OC_Mode, recording "Gaming" and calling the vendors'
        /// Set_Gaming_Mode.
        /// </summary>
        public void Set_Gaming_Mode(bool bAuto = false)
        {
            App_Content.VGA_Mode = "Gaming";
            App_Content.Registry.SetKeyValue("", "VGA_Mode", "Gaming", RegistryValueKind.String);
            if (!bAuto)
                VeryCool_Reset();
            if (!Set_Mode_Restart)
            {
                if (Init_VGA_AMD_Status == true && ADL_FN != null)
                    ADL_FN.Set_Gaming_Mode();
                if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
                    NDA_FN.Set_Gaming_Mode();
            }
            if (!bAuto)
                App_Content.Detect_Afterburner();
        }
        /// <summary>
        /// Same sequence as Set_OC_Mode, recording "Silent" and calling the vendors'
        /// Set_Silent_Mode.
        /// </summary>
        public void Set_Silent_Mode(bool bAuto = false)
        {
            App_Content.VGA_Mode = "Silent";
            App_Content.Registry.SetKeyValue("", "VGA_Mode", "Silent", RegistryValueKind.String);
            if (!bAuto)
                VeryCool_Reset();
            if (!Set_Mode_Restart)
            {
                if (Init_VGA_AMD_Status == true && ADL_FN != null)
                    ADL_FN.Set_Silent_Mode();
                if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
                    NDA_FN.Set_Silent_Mode();
            }
            if (!bAuto)
                App_Content.Detect_Afterburner();
        }
        /// <summary>
        /// 啟用/停用G-SYNC
        /// </summary>
        public bool Get_G_Sync_State()
        {
            // NVIDIA only. Without an initialized NVIDIA object it returns false, which looks the
            // same as G-SYNC being off.
            if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
            {
                return NDA_FN.Get_G_Sync_State();
            }
            else
                return false;
        }
        /// <summary>
        /// 啟用/停用G-SYNC
        /// </summary>
        /// <param name="state"></param>
        public void Set_G_Sync_State(bool state)
        {
            // NVIDIA only. Without an initialized NVIDIA object the call does nothing.
            if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
                NDA_FN.Set_G_Sync_State(state);
        }
        #region" Set Function Illumination"
        /// <summary>
        /// 206 GPU Illumination
        /// </summary>
        /// <param name="value"></param>
        public void Set_IlluminationAll(int value)
        {
            // The single-int overload goes only to NVIDIA, while the parameter-list overload below
            // goes only to AMD. Callers choose the vendor by which overload they use.
            if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
                NDA_FN.Set_IlluminationAll(value);
        }
        /// <summary>
        /// AMD only, with defaults chgtime 4 and the others 0/false. No NVIDIA call is made from
        /// this overload.
        /// </summary>
        public void Set_IlluminationAll(int cmd,
                               int led1, int led2, int ontime = 0, int offtime = 0,
                               int chgtime = 4, int darktime = 0, int duty = 0, bool One = false)
        {
            if (Init_VGA_AMD_Status == true && ADL_FN != null)
                ADL_FN.Set_IlluminationAll(cmd, led1, led2, ontime, offtime, chgtime, darktime, duty, One);
        }
        /// <param name="cmd">(int)SET_LED_CMD.StaticCon </param>
        /// <param name="led1">Scope is (1..134)</param>
        /// <param name="led2">(20 = Right Track)(24 = Left Track)</param>
        /// <param name="ontime"> Range: 0…255</param>
        /// <param name="offtime"> Range: 0…255</param>
        /// <param name="time">Range: 1…7 (could be use as factor to prolong or shorten/accelerate effect.) </param>
        /// <param name="darktime">Range: 0…255</param>
        /// <param name="One"></param>
        public void Set_IlluminationAllColor_RGB(int cmd,
                                        int led1, int led2, int ontime = 0, int offtime = 0,
                                        int time = 4, int darktime = 0, int bright = 0, int r = 32, int g = 32, int b = 32, bool One = false)
        {
            //Sets the color of GPU and Video Memory with data supplied in cmd.
            if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
                NDA_FN.Set_IlluminationAllColor_RGB(cmd, led1, led2, ontime, offtime, time, darktime, bright, r / 8 + 1, g / 8 + 1, b / 8 + 1, One);
            /*
             * cmd – Illumination Control Blocks Request.
            led1 – Scope is (1..134). (1..134)
            led2 – (20 = Right Track) (24 = Left Track)
            ontime – Range: 0…255. 
            offtime – Range: 0…255. 
            time –Range: 1…7 (could be use as factor to prolong or shorten/accelerate effect.) 
            darktime – Range: 0…255. 
            bright –Range: 0…3.
            r - Range: 0…7 (Red)
            g - Range: 0..7 (Green)
            b - Range: 0..7 (Blue)
            One– Parameter that indicates that GPUs and PSUs programmed, only one time without further following actions. */
            if (Init_VGA_AMD_Status == true && ADL_FN != null)
                ADL_FN.Set_IlluminationAllColor_RGB(cmd, led1, led2, ontime, offtime, time, darktime, bright, r / 8 + 1, g / 8 + 1, b / 8 + 1, One);
        }
        /// <summary>
        /// Each colour is scaled with integer division as value / 8 + 1, so 0 becomes 1, 32 becomes
        /// 5 and 255 becomes 32. The same scaling is applied in every RGB and Music method in this
        /// class. The call is sent to both initialized vendors.
        /// </summary>
        public void Set_IlluminationAllColor_Music(int led, int bright, int r, int g, int b)
        {
            if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
                NDA_FN.Set_IlluminationAllColor_Music(led, bright, r / 8 + 1, g / 8 + 1, b / 8 + 1);
            if (Init_VGA_AMD_Status == true && ADL_FN != null)
                ADL_FN.Set_IlluminationAllColor_Music(led, bright, r / 8 + 1, g / 8 + 1, b / 8 + 1);
        }

        /// <summary>
        /// 212 SLI Illumination
        /// </summary>
        /// <param name="value"></param>
        public void Set_IlluminationSLI(int value)
        {
            // NVIDIA only. This class makes no AMD SLI call.
            if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
                NDA_FN.Set_IlluminationSLI(value);
        }

        /// <summary>
        /// 214 GTX Illumination
        /// </summary>
        /// <param name="value"></param>
        public void Set_IlluminationGTX1(int value)
        {
            // NVIDIA-only overload, paired with the AMD-only parameter-list overload that follows.
            if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
                NDA_FN.Set_IlluminationGTX1(value);
        }
        /// <summary>
        /// AMD only, with the same default timing values as the AMD all-LED overload.
        /// </summary>
        public void Set_IlluminationGTX1(int cmd,
                                int led1, int led2, int ontime = 0, int offtime = 0,
                                int chgtime = 4, int darktime = 0, int duty = 0, bool One = false)
        {
            if (Init_VGA_AMD_Status == true && ADL_FN != null)
                ADL_FN.Set_IlluminationGTX1(cmd, led1, led2, ontime, offtime, chgtime, darktime, duty, One);
        }
        /// <summary>
        /// Sent to both initialized vendors with the colours scaled as value / 8 + 1.
        /// </summary>
        public void Set_IlluminationGTX1Color_RGB(int cmd,
                                         int led1, int led2, int ontime = 0, int offtime = 0,
                                         int time = 4, int darktime = 0, int bright = 0, int r = 32, int g = 32, int b = 32, bool One = false)
        {
            if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
                NDA_FN.Set_IlluminationGTX1Color_RGB(cmd, led1, led2, ontime, offtime, time, darktime, bright, r / 8 + 1, g / 8 + 1, b / 8 + 1, One);
            if (Init_VGA_AMD_Status == true && ADL_FN != null)
                ADL_FN.Set_IlluminationGTX1Color_RGB(cmd, led1, led2, ontime, offtime, time, darktime, bright, r / 8 + 1, g / 8 + 1, b / 8 + 1, One);
        }
        /// <summary>
        /// Music variant for the first card, sent to both initialized vendors.
        /// </summary>
        public void Set_IlluminationGTX1Color_Music(int led, int bright, int r, int g, int b)
        {
            if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
                NDA_FN.Set_IlluminationGTX1Color_Music(led, bright, r / 8 + 1, g / 8 + 1, b / 8 + 1);
            if (Init_VGA_AMD_Status == true && ADL_FN != null)
                ADL_FN.Set_IlluminationGTX1Color_Music(led, bright, r / 8 + 1, g / 8 + 1, b / 8 + 1);
        }


        /// <summary>
        ///216 GTX Illumination
        /// </summary>
        /// <param name="value"></param>
        public void Set_IlluminationGTX2(int value)
        {
            // NVIDIA-only overload for the second card.
            if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
                NDA_FN.Set_IlluminationGTX2(value);
        }
        /// <summary>
        /// AMD-only overload for the second card.
        /// </summary>
        public void Set_IlluminationGTX2(int cmd,
                                int led1, int led2, int ontime = 0, int offtime = 0,
                                int chgtime = 4, int darktime = 0, int duty = 0, bool One = false)
        {
            if (Init_VGA_AMD_Status == true && ADL_FN != null)
                ADL_FN.Set_IlluminationGTX2(cmd, led1, led2, ontime, offtime, chgtime, darktime, duty, One);
        }
        /// <summary>
        /// Unlike its siblings, this has a result and no AMD guard. When NVIDIA is not initialized
        /// it calls ADL_FN directly and returns its result, so ADL_FN must be non-null on that path
        /// or a NullReferenceException is thrown.
        /// </summary>
        public bool Set_IlluminationGTX2Color_RGB(int cmd,
                                         int led1, int led2, int ontime = 0, int offtime = 0,
                                         int time = 4, int darktime = 0, int bright = 0, int r = 32, int g = 32, int b = 32, bool One = false)
        {
            if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
            {
                // The NVIDIA call's outcome is not checked, so this path always returns true.
                NDA_FN.Set_IlluminationGTX2Color_RGB(cmd, led1, led2, ontime, offtime, time, darktime, bright, r / 8 + 1, g / 8 + 1, b / 8 + 1, One);
                return true;
            }
            else
                return ADL_FN.Set_IlluminationGTX2Color_RGB(cmd, led1, led2, ontime, offtime, time, darktime, bright, r / 8 + 1, g / 8 + 1, b / 8 + 1, One);
        }
        /// <summary>
        /// Music variant for the second card, sent to both initialized vendors.
        /// </summary>
        public void Set_IlluminationGTX2Color_Music(int led, int bright, int r, int g, int b)
        {
            if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
                NDA_FN.Set_IlluminationGTX2Color_Music(led, bright, r / 8 + 1, g / 8 + 1, b / 8 + 1);
            if (Init_VGA_AMD_Status == true && ADL_FN != null)
                ADL_FN.Set_IlluminationGTX2Color_Music(led, bright, r / 8 + 1, g / 8 + 1, b / 8 + 1);
        }
        /// <summary>
        /// NVIDIA only. Without an initialized NVIDIA object it returns 100.
        /// </summary>
        public int Get_Illumination()
        {
            if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
                return NDA_FN.Get_Illumination();
            else
                return 100;
        }
        /// <summary>
        /// AMD only. It returns false when AMD is not initialized, which looks the same as a false
        /// result from ADL_FN.
        /// </summary>
        public bool CheckLEDOneShotOverAll()
        {
            if (Init_VGA_AMD_Status == true && ADL_FN != null)
                return ADL_FN.CheckLEDOneShotOverAll();
            else
                return false;
        }
        /// <summary>
        /// Same as CheckLEDOneShotOverAll, for the first card.
        /// </summary>
        public bool CheckLEDOneShotOverVGA1()
        {
            if (Init_VGA_AMD_Status == true && ADL_FN != null)
                return ADL_FN.CheckLEDOneShotOverVGA1();
            else
                return false;
        }
        /// <summary>
        /// Same as CheckLEDOneShotOverAll, for the second card.
        /// </summary>
        public bool CheckLEDOneShotOverVGA2()
        {
            if (Init_VGA_AMD_Status == true && ADL_FN != null)
                return ADL_FN.CheckLEDOneShotOverVGA2();
            else
                return false;
        }
        #endregion
        #endregion

        #region " GetCurrent GPU Clock"
        /// <summary>
        /// AMD is checked first, so with both vendors ready AMD answers. AdapterIndex indexes that
        /// vendor's Array_GraphicsInfo directly, with no bounds check in this method. It returns 0
        /// when neither vendor has a main adapter.
        /// </summary>
        public int GetCurrentGPUClock(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status == true && ADL_FN.MainAdapterIndex > -1)
                return ADL_FN.Array_GraphicsInfo[AdapterIndex].GPU_Clock_Current;
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status == true && NDA_FN.MainAdapterIndex > -1)
                return NDA_FN.Array_GraphicsInfo[AdapterIndex].GPU_Clock_Current;
            else
                return 0;
        }
        #endregion
        #region "Get GPU Clock Set"
        /// <summary>
        /// The AMD path returns the constant 999 without querying the hardware. The NVIDIA path
        /// asks for the clock of its main adapter, and the result is 0 when neither vendor is
        /// ready.
        /// </summary>
        public int GetGPUClockSet()
        {
            if (ADL_FN != null && Init_VGA_AMD_Status == true && ADL_FN.MainAdapterIndex > -1)
                return 999;
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status == true && NDA_FN.MainAdapterIndex > -1)
                return NDA_FN.Get_GPUClock(NDA_FN.MainAdapterIndex);
            else
                return 0;
        }
        #endregion

        #region " Get GPU Status"
        /// <summary>
        /// Same dispatch and fallback as GetCurrentGPUClock, reading GPU_Usage from the vendor's
        /// Array_GraphicsInfo.
        /// </summary>
        public int Get_GPU_Usage(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status == true && ADL_FN.MainAdapterIndex > -1)
                return ADL_FN.Array_GraphicsInfo[AdapterIndex].GPU_Usage;
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status == true && NDA_FN.MainAdapterIndex > -1)
                return NDA_FN.Array_GraphicsInfo[AdapterIndex].GPU_Usage; ;
            return 0;
        }
        /// <summary>
        /// Dispatches the same way but asks the vendor object rather than reading the array
        /// directly.
        /// </summary>
        public int Get_Performance(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status == true && ADL_FN.MainAdapterIndex > -1)
                return ADL_FN.Get_Performance(AdapterIndex);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status == true && NDA_FN.MainAdapterIndex > -1)
                return NDA_FN.Get_Performance(AdapterIndex);
            return 0;
        }
        /// <summary>
        /// Same dispatch. It returns 0 when neither vendor is ready, which cannot be told apart
        /// from a reading of 0.
        /// </summary>
        public int Get_Temperature(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status == true && ADL_FN.MainAdapterIndex > -1)
                return ADL_FN.Get_Temperature(AdapterIndex);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status == true && NDA_FN.MainAdapterIndex > -1)
                return NDA_FN.Get_Temperature(AdapterIndex);
            return 0;
        }
        /// <summary>
        /// Same dispatch, calling each vendor's Get_GetFanSpeed.
        /// </summary>
        public int Get_Current_Fan(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status == true && ADL_FN.MainAdapterIndex > -1)
                return ADL_FN.Get_GetFanSpeed(AdapterIndex);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status == true && NDA_FN.MainAdapterIndex > -1)
                return NDA_FN.Get_GetFanSpeed(AdapterIndex);
            return 0;
        }

        /// <summary>
        /// Returns float, unlike the other getters. The AMD path uses Get_Current_Vol and the
        /// NVIDIA path uses Get_GetVoltage.
        /// </summary>
        public float Get_Current_Vol(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status == true && ADL_FN.MainAdapterIndex > -1)
                return ADL_FN.Get_Current_Vol(AdapterIndex);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status == true && NDA_FN.MainAdapterIndex > -1)
                return NDA_FN.Get_GetVoltage(AdapterIndex);
            return 0;
        }
        /// <summary>
        /// Takes no index and always queries the chosen vendor's main adapter.
        /// </summary>
        public int Get_Noise_Level()
        {
            if (ADL_FN != null && Init_VGA_AMD_Status == true && ADL_FN.MainAdapterIndex > -1)
                return ADL_FN.Get_Noise_Level(ADL_FN.MainAdapterIndex);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status == true && NDA_FN.MainAdapterIndex > -1)
                return NDA_FN.Get_Noise_Level(NDA_FN.MainAdapterIndex);
            return 0;
        }

        /// <summary>
        /// 239 Get CurrentVRAM Clock
        /// </summary>
        /// <param name="AdapterIndex"></param>
        /// <returns></returns>
        public int GetCurrentVRAMClock(int AdapterIndex)
        {

            // The two vendors keep this value under different fields: Memory_Clock for AMD and
            // VRAM_Clock_Current for NVIDIA.
            if (ADL_FN != null && Init_VGA_AMD_Status == true && ADL_FN.MainAdapterIndex > -1)
                return ADL_FN.Array_GraphicsInfo[AdapterIndex].Memory_Clock;
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status == true && NDA_FN.MainAdapterIndex > -1)
                return NDA_FN.Array_GraphicsInfo[AdapterIndex].VRAM_Clock_Current;
            else
                return 0;
        }
        /// <summary>
        /// Same dispatch and 0 fallback as Get_Performance, for video memory.
        /// </summary>
        public int Get_VRAM_Performance(int AdapterIndex)
        {
            if (ADL_FN != null && Init_VGA_AMD_Status == true && ADL_FN.MainAdapterIndex > -1)
                return ADL_FN.Get_VRAM_Performance(AdapterIndex);
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status == true && NDA_FN.MainAdapterIndex > -1)
                return NDA_FN.Get_VRAM_Performance(AdapterIndex);
            return 0;
        }


        #endregion

        #region " Destroy"
        /// <summary>
        /// Releases only libraries whose init succeeded. It does not clear ADL_FN, NDA_FN or the
        /// status flags, so later calls in this class would still be passed on to the released
        /// objects.
        /// </summary>
        public void Destroy()
        {
            if (ADL_FN != null && Init_VGA_AMD_Status == true)
            {
                ADL_FN.Destroy_ADL_Fn();
            }
            if (NDA_FN != null && Init_VGA_NVIDIA_Status == true)
                NDA_FN.Destroy_NDA_Fn();
        }
        #endregion
    }
}
