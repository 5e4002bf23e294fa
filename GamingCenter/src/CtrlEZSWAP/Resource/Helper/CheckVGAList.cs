/*
 * Decides whether an installed graphics card appears in the support list. parseCFG must run first:
 * it reads GamingApp\Support.cfg into the static List_Graphics and List_GraphicsNumber, and
 * Compare_Support_VGA returns false while List_Graphics is empty. Compare_Support_VGA then lists
 * adapters through WMI, builds a VID|DID|SSID|SVID key for each, and matches it as a line prefix.
 * It tries the [GraphicsNumber] entries first, which also need a BIOS part number confirmed by the
 * vendor DLL, and then the [Graphics] entries. The first matching entry with enough fields decides
 * the result from its three flag columns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace GamingCenter.CtrlEZSWAP.Resource.Helper
{
    public class CheckVGAList
    {
        #region Def

        /// <summary>
        /// Resolved once, when the type is initialized, from the value of AppSetting.APPFolder at
        /// that moment.
        /// </summary>
        static string cfgPath = AppSetting.APPFolder + "\\GamingApp\\Support.cfg";

        /// <summary>
        /// These are relative paths. A native library is loaded on the first call to one of its
        /// imports, so a missing DLL shows up as DllNotFoundException at that call rather than at
        /// startup.
        /// </summary>
        public const string NDA_DLL_FileName = @"GamingApp\Lib\NDA.dll";
        public const string ADL_DLL_FileName = @"GamingApp\Lib\ADL.dll";

        /// <summary>
        /// Static state shared by all calls: parseCFG fills the first two lists, and GetWMI refills
        /// the third and returns that same list object.
        /// </summary>
        static List<string> List_Graphics = new List<string>();
        static List<string> List_GraphicsNumber = new List<string>();
        static List<WMI_VGA> List_WMI_VGA = new List<WMI_VGA>();

        public struct WMI_VGA
        {
            public string Name { get; set; }
            public string PNPDeviceID { get; set; }
            public string VID { get; set; }
            public string DID { get; set; }
            public string SSID { get; set; }
            public string SVID { get; set; }
        }
        #endregion

        #region ADL_DLL

        /// <summary>
        /// The sequential layout with BSTR strings must mirror the native struct exactly; adding,
        /// removing or reordering a field misreads everything after the change. The layout differs
        /// from NDA_GraphicsInfo, so the two structs cannot be swapped.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct ADL_GraphicsInfo
        {
            internal int iAdapterIndex;
            internal bool IsPrimaryDisplay;

            [MarshalAs(UnmanagedType.BStr)]
            internal string DisplayName;     
            [MarshalAs(UnmanagedType.BStr)]
            internal string Card_PNP;
            [MarshalAs(UnmanagedType.BStr)]
            internal string Card_pDeviceId;
            [MarshalAs(UnmanagedType.BStr)]
            internal string Card_pSubSystemId;
            [MarshalAs(UnmanagedType.BStr)]
            internal string Card_pRevisionId;
            [MarshalAs(UnmanagedType.BStr)]
            internal string Card_FullName;
            [MarshalAs(UnmanagedType.BStr)]
            internal string Card_BIOS_Date;
            [MarshalAs(UnmanagedType.BStr)]
            internal string Card_BIOS_PartNumber;
            [MarshalAs(UnmanagedType.BStr)]
            internal string Card_BIOS_Version;

            internal int GPU_Usage;
            internal int GPU_Clock_Current;
            internal int GPU_Clock_Max;
            internal int GPU_Temperature_Current;
            internal float GPU_Voltage_Current;
            internal int GPU_FanPercent_Current;
            internal int Memory_TotalSize;
            internal int Memory_Clock;
        }

        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_GetGraphicsInfo(int iAdapterIndex, out ADL_GraphicsInfo graphicsInfo);

        /// <summary>
        /// Reports the AMD adapter count. Compare_Support_VGA queries ADL_GetGraphicsInfo for each
        /// adapter index from 0 to count minus 1.
        /// </summary>
        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_GetGPUCounts(out Int32 GpuCounts);

        #endregion

        #region NDA_DLL

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct NDA_GraphicsInfo
        {
            internal int iAdapterIndex;
            internal bool IsPrimaryDisplay;

            [MarshalAs(UnmanagedType.BStr)]
            internal string DisplayName;
            [MarshalAs(UnmanagedType.BStr)]
            internal string Card_PNP;
            [MarshalAs(UnmanagedType.BStr)]
            internal string Card_pDeviceId;
            [MarshalAs(UnmanagedType.BStr)]
            internal string Card_pSubSystemId;
            [MarshalAs(UnmanagedType.BStr)]
            internal string Card_pRevisionId;
            [MarshalAs(UnmanagedType.BStr)]
            internal string Card_FullName;
            [MarshalAs(UnmanagedType.BStr)]
            internal string Card_BIOS_Date;
            [MarshalAs(UnmanagedType.BStr)]
            internal string Card_BIOS_PartNumber;
            [MarshalAs(UnmanagedType.BStr)]
            internal string Card_BIOS_Version;

            internal int GPU_Usage;
            internal int GPU_Clock_Current;
            internal int GPU_Clock_Set;
            internal int GPU_Clock_Max;
            internal int VRAM_Usage;
            internal int VRAM_Clock_Current;
            internal int GPU_Temperature_Current;
            internal float GPU_Voltage_Current;
            internal int GPU_FanPercent_Current;
            internal int Memory_TotalSize;
        }

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetGraphicsInfo(int iAdapterIndex, out NDA_GraphicsInfo graphicsInfo);

        /// <summary>
        /// Get GPU Count (Only support Nvdia)
        /// </summary>
        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetGPUCounts(out Int64 GpuCounts);

        #endregion

        #region Func

        /// <summary>
        /// Returns true only when all three section headers exist as exact, untrimmed lines in the
        /// order [Motherboard], [Graphics], [GraphicsNumber]. When it returns false, the static
        /// lists keep whatever an earlier successful call stored.
        /// </summary>
        public static bool parseCFG()
        {
            if (File.Exists(cfgPath))
            {
                List<string> list = new List<string>();

                using (StreamReader sr = new StreamReader(cfgPath))
                {
                    string content = "";
                    while ((content = sr.ReadLine()) != null)
                    {
                        // Drops empty lines and every line that contains a semicolon anywhere, not
                        // only at its start, so a data line with a semicolon is dropped as well.
                        if (content.Length > 0 && content.IndexOf(";") == -1)//去掉註解行
                        {
                            list.Add(content);
                        }
                    }
                    sr.Close();
                }

                if (list.Count > 0)
                {
                    int Indexof_Motherboard = -1;
                    int Indexof_Graphics = -1;
                    int Indexof_GraphicsNumber = -1;

                    // FindIndex returns the first matching line, or -1 when the header is absent.
                    Indexof_Motherboard = list.FindIndex(Content => Content.Equals("[Motherboard]"));
                    Indexof_Graphics = list.FindIndex(Content => Content.Equals("[Graphics]"));
                    Indexof_GraphicsNumber = list.FindIndex(Content => Content.Equals("[GraphicsNumber]"));

                    if (Indexof_Motherboard != -1 && Indexof_Graphics != -1 && Indexof_GraphicsNumber != -1 && Indexof_Motherboard < Indexof_Graphics && Indexof_Graphics < Indexof_GraphicsNumber)
                    {
                        List_Graphics.Clear();
                        List_GraphicsNumber.Clear();

                        // Example: kept lines [Motherboard], M1, [Graphics], G1, G2,
                        // [GraphicsNumber], N1 give header indexes 0, 2 and 5. List_Graphics gets
                        // G1 and G2, List_GraphicsNumber gets N1, and the [Motherboard] lines are
                        // not stored.
                        for (int i = Indexof_Graphics + 1; i < Indexof_GraphicsNumber; i++)
                        {
                            List_Graphics.Add(list[i]);
                        }

                        for (int j = Indexof_GraphicsNumber + 1; j < list.Count; j++)
                        {
                            List_GraphicsNumber.Add(list[j]);
                        }

                        return true;
                    }
                    return false;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Returns length characters starting offset characters after the first occurrence of tag.
        /// It returns an empty string when the tag is absent or the slice would run past the end;
        /// for example, pnp VEN_10 with tag VEN_ and length 4 needs 8 characters but has 6, so the
        /// result is empty.
        /// </summary>
        private static string GetPnpField(string pnp, string tag, int offset, int length)
        {
            int index = pnp.IndexOf(tag);
            if (index == -1 || index + tag.Length + offset + length > pnp.Length)
            {
                return "";
            }
            return pnp.Substring(index + tag.Length + offset, length);
        }

        //Get GPU info from WMI ,ex : VEN_1002&DEV_683D&SUBSYS_20FE1043&
        public static List<WMI_VGA> GetWMI()
        {
            // The list is cleared before each query, so it holds only the latest enumeration. A
            // ManagementException partway through leaves the adapters read so far.
            List_WMI_VGA.Clear();
            try
            {
                System.Management.ManagementObjectSearcher searcher2 = new System.Management.ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_VideoController");

                foreach (System.Management.ManagementObject share in searcher2.Get())
                {
                    WMI_VGA WMI_VGA = new WMI_VGA();

                    WMI_VGA.Name = share["Name"].ToString();
                    WMI_VGA.PNPDeviceID = share["PNPDeviceID"].ToString();

                    // Each ID is a fixed-width slice after its tag. Example:
                    // "VEN_1002&DEV_683D&SUBSYS_20FE1043&" gives VID 1002, DID 683D, SSID 20FE
                    // (first four of SUBSYS) and SVID 1043 (last four).
                    // A missing or truncated tag leaves that ID empty.
                    string VID = GetPnpField(WMI_VGA.PNPDeviceID, "VEN_", 0, 4);
                    string DID = GetPnpField(WMI_VGA.PNPDeviceID, "DEV_", 0, 4);
                    string SSID = GetPnpField(WMI_VGA.PNPDeviceID, "SUBSYS_", 0, 4);
                    string SVID = GetPnpField(WMI_VGA.PNPDeviceID, "SUBSYS_", 4, 4);

                    WMI_VGA.VID = VID;
                    WMI_VGA.DID = DID;
                    WMI_VGA.SSID = SSID;
                    WMI_VGA.SVID = SVID;

                    List_WMI_VGA.Add(WMI_VGA);
                }

                List_WMI_VGA[0].Name.Replace("AMD Radeon (TM) ", "");

            }
            catch (System.Management.ManagementException)
            {
            }

            return List_WMI_VGA;
        }

        /// <summary>
        /// Returns at the first decisive entry. For each adapter in WMI order, the [GraphicsNumber]
        /// lines are tried before the [Graphics] lines. A matching line with enough fields returns
        /// true if any of its three flags is nonzero and false if all are zero, and later adapters
        /// are not checked. Returns false when nothing matches.
        /// </summary>
        public static bool Compare_Support_VGA()
        {
            List<WMI_VGA> WMI_VGA_DATA = GetWMI();

            ADL_GraphicsInfo ADL_Graphics;
            NDA_GraphicsInfo NDA_Graphics;

            int ADL_Graphics_CNT = 0;
            Int64 NDA_Graphics_CNT = 0;

            // List_Graphics must be non-empty even though the first inner loop reads
            // List_GraphicsNumber.
            if (WMI_VGA_DATA != null && WMI_VGA_DATA.Count > 0 && List_Graphics != null && List_Graphics.Count > 0)
            {
                for (int i = 0; i < WMI_VGA_DATA.Count; i++)//WMI
                {
                    for (int j = 0; j < List_GraphicsNumber.Count; j++)//"VID|DID|SSID|SVID|PartNumber|DATE|PCI(Y/N)|A/FAN(Y/N)|Thermistor(Y/N)"
                    {
                        // IndexOf == 0 is a prefix test: for VID 1002, DID 683D, SSID 20FE and
                        // SVID 1043, the line must begin with 1002|683D|20FE|1043.
                        if (List_GraphicsNumber[j].IndexOf(WMI_VGA_DATA[i].VID + "|" +
                                                     WMI_VGA_DATA[i].DID + "|" +
                                                     WMI_VGA_DATA[i].SSID + "|" +
                                                     WMI_VGA_DATA[i].SVID) == 0)
                        {
                            String[] GraphicsInfo = List_GraphicsNumber[j].Split('|');

                            // Lines with fewer than eleven fields are skipped. Field 4 is the part
                            // number, and fields 6 to 8 are parsed as integers, so a non-numeric
                            // flag throws FormatException, which is not caught in this method.
                            if (GraphicsInfo.Length >= 11)
                            {
                                string PN = GraphicsInfo[4];
                                int PCI = int.Parse(GraphicsInfo[6]);
                                int AorFAN = int.Parse(GraphicsInfo[7]);
                                int Thermistor = int.Parse(GraphicsInfo[8]);

                                // VID 1002 takes the AMD path and 10DE takes the NVIDIA path. A
                                // line for any other vendor cannot match here, so that adapter
                                // falls through to the [Graphics] lines.
                                if (WMI_VGA_DATA[i].VID.Equals("1002"))//AMD
                                {
                                    bool ADL_Graphics_Exec = ADL_GetGPUCounts(out ADL_Graphics_CNT);

                                    if (ADL_Graphics_CNT > 0)
                                    {
                                        for (int k = 0; k < ADL_Graphics_CNT; k++)//AMD Graphics count
                                        {
                                            // On the AMD path, the configured part number must
                                            // match the adapter's BIOS part number exactly,
                                            // including case.
                                            if ((ADL_Graphics_Exec == ADL_GetGraphicsInfo(k, out ADL_Graphics)) && ADL_Graphics.Card_BIOS_PartNumber != null && PN.Equals(ADL_Graphics.Card_BIOS_PartNumber))
                                            {
                                                if (PCI != 0 || AorFAN != 0 || Thermistor != 0)
                                                {
                                                    return true;
                                                }
                                                else
                                                {
                                                    return false;
                                                }
                                            }
                                        }
                                    }
                                }

                                else if (WMI_VGA_DATA[i].VID.Equals("10DE"))//Nvdia
                                {
                                    bool NVIDIA_Graphics_Exec = NDA_GetGPUCounts(out NDA_Graphics_CNT);

                                    string NVIDIA_BIOS_PN = "";

                                    if (NDA_Graphics_CNT > 0)
                                    {
                                        for (int k = 0; k < NDA_Graphics_CNT; k++) //Nvidia Graphics count 
                                        {
                                            if ((NVIDIA_Graphics_Exec == NDA_GetGraphicsInfo(k, out NDA_Graphics)))
                                            {
                                                String Check_BIOS_PN = "";

                                                if (NDA_Graphics.Card_BIOS_PartNumber != null)
                                                {
                                                    // NVIDIA part numbers are compared in a reduced
                                                    // form. The BIOS value is uppercased and, if longer
                                                    // than six characters, cut to its first four plus
                                                    // last two characters. The configured value has its
                                                    // dots removed and is cut the same way, but it is
                                                    // not uppercased. Example: configured ABCD.123.XY
                                                    // becomes ABCD123XY and then ABCDXY, and BIOS
                                                    // abcd9999xy becomes ABCD9999XY and then ABCDXY, so
                                                    // the two match.
                                                    NVIDIA_BIOS_PN = NDA_Graphics.Card_BIOS_PartNumber.ToUpper();

                                                    if (NVIDIA_BIOS_PN.Length > 6)
                                                    {
                                                        NVIDIA_BIOS_PN = NVIDIA_BIOS_PN.Substring(0, 4) + NVIDIA_BIOS_PN.Substring(NVIDIA_BIOS_PN.Length - 2, 2);
                                                    }

                                                    Check_BIOS_PN = PN.Replace(".", "");
                                                    if (Check_BIOS_PN.Length > 6)
                                                    {
                                                        Check_BIOS_PN = Check_BIOS_PN.Substring(0, 4) + Check_BIOS_PN.Substring(Check_BIOS_PN.Length - 2, 2);
                                                    }
                                                }

                                                if (Check_BIOS_PN.Equals(NVIDIA_BIOS_PN))
                                                {
                                                    if (PCI != 0 || AorFAN != 0 || Thermistor != 0)
                                                    {
                                                        return true;
                                                    }
                                                    else
                                                    {
                                                        return false;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Reached when no [GraphicsNumber] line decided the result for this adapter.
                    for (int j = 0; j < List_Graphics.Count; j++)//VID|DID|SSID|SVID|DATE|PCI(Y/N)|A/FAN(Y/N)|Thermistor(Y/N)
                    {
                        if (List_Graphics[j].IndexOf(WMI_VGA_DATA[i].VID + "|" +
                                                     WMI_VGA_DATA[i].DID + "|" +
                                                     WMI_VGA_DATA[i].SSID + "|" +
                                                     WMI_VGA_DATA[i].SVID) == 0)
                        {
                            String[] GraphicsInfo = List_Graphics[j].Split('|');

                            // Lines with fewer than ten fields are skipped. The flags sit at
                            // fields 5 to 7, one position earlier than in [GraphicsNumber] lines.
                            if (GraphicsInfo.Length >= 10)
                            {
                                int PCI = int.Parse(GraphicsInfo[5]);
                                int AorFAN = int.Parse(GraphicsInfo[6]);
                                int Thermistor = int.Parse(GraphicsInfo[7]);

                                if (PCI != 0 || AorFAN != 0 || Thermistor != 0)
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            // Also returned when WMI found no adapter or List_Graphics is empty.
            return false;
        }

        #endregion
    }
}
