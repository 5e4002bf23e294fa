/*
 * Finds the machine's graphics adapters through WMI and matches each one against caller-supplied
 * support tables to build List_VGA_AdapterSettings with clocks and fan curves. It then creates and
 * drives the vendor helpers ADL_FN and NDA_FN for the PCI vendor IDs 1002 and 10DE.
 * Compare_Support_VGA has to run before Init_VGA, because Init_VGA decides which helper to create
 * only from the adapters that matched. Monitor, the three mode setters, the value getters and
 * Destroy act only on a helper whose init flag is true. Monitor also advances a tick-based
 * VeryCool run/wait cycle, which VeryCool starts and VeryCool_Reset clears.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Threading;
using System.Management;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Gaming_APP
{
    public class Class_Fun_VGA
    {
        /// <summary>
        /// Owning application object, set by the constructor. Its LogMessage, support flags, mode
        /// strings and debug window are dereferenced without null checks in most methods, so it
        /// must not be null.
        /// </summary>
        public App App_Content = null;

        //WMI
        private List<WMI_VGA> List_WMI_VGA = new List<WMI_VGA>();
        /// <summary>
        /// Scratch values for the adapter GetWMI is parsing. After a call they hold the IDs of the
        /// last adapter that passed the token checks.
        /// </summary>
        private string Temp_VID = "";
        private string Temp_DID = "";
        private string Temp_SSID = "";
        private string Temp_SVID = "";
        /// <summary>
        /// Vendor helpers, created only by Init_VGA when a matching adapter was found. Otherwise
        /// they stay null, which is why each use checks the reference together with the matching
        /// status flag.
        /// </summary>
        public Class_ADL_FN ADL_FN = null;
        public Class_NDA_FN NDA_FN = null;
        /// <summary>
        /// Results of the most recent Init_ADL_Fn and Init_NDA_Fn calls. Monitor, the mode setters,
        /// the getters and Destroy call into a helper only while its flag is true.
        /// </summary>
        public bool Init_VGA_AMD_Status = false;
        public bool Init_VGA_NVIDIA_Status = false;

        /// <summary>
        /// VeryCool cycle state, counted in Monitor calls rather than in time. Run counts up to 31
        /// while Fan_VeryCool_Status is set, then a wait phase counts up to 301 while
        /// Fan_VeryCool_WaitNext_Status is set.
        /// </summary>
        public int Fan_VeryCool_Run_Counts = 0;
        public int Fan_VeryCool_WaitNext_Counts = 0;
        public bool Fan_VeryCool_Status = false;
        public bool Fan_VeryCool_WaitNext_Status = false;

        /// <summary>
        /// Overwritten at the start of each Monitor call with the primary screen's device name, cut
        /// at the first null character.
        /// </summary>
        public string Main_Display = "\\\\\\\\.\\\\DISPLAYxx";

        /// <summary>
        /// Adapters that matched a support table. Compare_Support_VGA fills this list, and Init_VGA
        /// reads it to choose vendor helpers.
        /// </summary>
        public List<VGA_AdapterSettings> List_VGA_AdapterSettings = new List<VGA_AdapterSettings>();

        /// <summary>
        /// Serializes Monitor calls so that two callers never run the polling and counter updates
        /// at once.
        /// </summary>
        private object locker = new object();

        public Class_Fun_VGA(App App_Content)
        {
            this.App_Content = App_Content;
        }

        /// <summary>
        /// Rebuilds List_WMI_VGA from Win32_VideoController. A ManagementException is logged and
        /// ends the scan, so the caller gets whatever adapters were added before the failure,
        /// possibly none.
        /// </summary>
        public List<WMI_VGA> GetWMI()
        {
            List_WMI_VGA.Clear();
            try
            {
                ManagementObjectSearcher wmi = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_VideoController");
                foreach (ManagementObject mngobj in wmi.Get())
                {
                    WMI_VGA wmiTemp=new WMI_VGA();
                    // An adapter with a null Name or PNPDeviceID is skipped.
                    if (mngobj["Name"] == null || mngobj["PNPDeviceID"] == null)
                    {
                        continue;
                    }
                    wmiTemp.Name = mngobj["Name"].ToString();
                    wmiTemp.PNPDeviceID = mngobj["PNPDeviceID"].ToString();

                    // The PNP ID is expected to carry VEN_, DEV_ and SUBSYS_ tokens; an adapter
                    // whose ID lacks one of them or is too short to slice is skipped.
                    string Pnp = wmiTemp.PNPDeviceID;
                    if (Pnp.IndexOf("VEN_") < 0 || Pnp.IndexOf("VEN_") + 8 > Pnp.Length
                        || Pnp.IndexOf("DEV_") < 0 || Pnp.IndexOf("DEV_") + 8 > Pnp.Length
                        || Pnp.IndexOf("SUBSYS_") < 0 || Pnp.IndexOf("SUBSYS_") + 15 > Pnp.Length)
                    {
                        continue;
                    }
                    // Each ID is a fixed-width slice after its token. For
                    // "PCI\VEN_1002&DEV_ABCD&SUBSYS_12345678" this gives VID "1002" and DID
                    // "ABCD", and the 8 SUBSYS characters split into SSID "1234" and SVID "5678".
                    Temp_VID = wmiTemp.PNPDeviceID.Substring(wmiTemp.PNPDeviceID.IndexOf("VEN_") + 4, 4);
                    Temp_DID = wmiTemp.PNPDeviceID.Substring(wmiTemp.PNPDeviceID.IndexOf("DEV_") + 4, 4);
                    Temp_SSID = (wmiTemp.PNPDeviceID.Substring(wmiTemp.PNPDeviceID.IndexOf("SUBSYS_") + 7, 8)).Substring(0, 4);
                    Temp_SVID = (wmiTemp.PNPDeviceID.Substring(wmiTemp.PNPDeviceID.IndexOf("SUBSYS_") + 7, 8)).Substring(4, 4);

                    wmiTemp.VID = Temp_VID;
                    wmiTemp.DID = Temp_DID;
                    wmiTemp.SSID = Temp_SSID;
                    wmiTemp.SVID = Temp_SVID;
                    List_WMI_VGA.Add(wmiTemp);
                }
            }
            catch (ManagementException ex)
            {
                App_Content.LogMessage.WriteErrLog(ex);
            }
            // The returned object is the field itself, not a copy, so the next GetWMI call clears
            // and refills the list a caller may still be holding.
            return List_WMI_VGA;
        }

        /// <summary>
        /// Matches every WMI adapter against two tables of '|'-separated lines and returns true
        /// only if at least one adapter produced a valid entry in List_VGA_AdapterSettings.
        /// List_GraphicsNumber is searched only when List_Support is non-null and non-empty,
        /// because both loops sit inside that check.
        /// </summary>
        public bool Compare_Support_VGA(List<string> List_Support, List<string> List_GraphicsNumber)
        {
            List<WMI_VGA> List_WMI = GetWMI();

            //Print Information
            if (List_WMI != null && List_WMI.Count > 0)
            {
                for (int i = 0; i < List_WMI.Count; i++)
                {
                    // Only the vendor IDs 1002 and 10DE are logged here. Adapters from other
                    // vendors are still matched against the tables below.
                    if (List_WMI[i].VID.Equals("1002"))
                    {
                        App_Content.LogMessage.PrintValueLog("Detection Graphics results >> " + (i + 1) + ". Manufacturer : AMD, Name : " + List_WMI[i].Name + ", PNPDeviceID : " + List_WMI[i].PNPDeviceID);
                    }
                    else if (List_WMI[i].VID.Equals("10DE"))
                    {
                        App_Content.LogMessage.PrintValueLog("Detection Graphics results >> " + (i + 1) + ". Manufacturer : NVIDIA, Name : " + List_WMI[i].Name + ", PNPDeviceID : " + List_WMI[i].PNPDeviceID);
                    }
                    
                }
            }

            //Check List_Support
            if (List_WMI != null && List_WMI.Count > 0 && List_Support != null && List_Support.Count > 0)
            {
                string[] temp;
                string PrintSupportGraphics = "";
                VGA_FanSetting[] VGA_FanSetting_Temp;
                int VGA_FanSetting_Length = 0;

                // The list is cleared only when both the WMI list and List_Support are non-empty.
                // On the false path before this point, entries from an earlier call remain.
                List_VGA_AdapterSettings.Clear();
                VGA_AdapterSettings TempAdapter;
                for (int i = 0; i < List_WMI.Count; i++)
                {
                    for (int j = 0; j < List_Support.Count; j++)
                    {
                        // This is a prefix match on "VID|DID|SSID|SVID", so the first four fields
                        // of a table line must equal the adapter's IDs in that order. The first
                        // line that matches and has enough fields wins.
                        if (List_Support[j].IndexOf(List_WMI[i].VID + "|" + List_WMI[i].DID + "|" + List_WMI[i].SSID + "|" + List_WMI[i].SVID) == 0)
                        {
                            temp = List_Support[j].Split('|');
                            PrintSupportGraphics = "";
                            // List_Support layout: 0-3 are IDs, 4 is name, 5-7 are
                            // OC/Gaming/Silent clocks, 8 is type, 9 is fan point count N, then N
                            // Temperature/RPM_Percent pairs. A matching line with fewer than 10
                            // fields is skipped and the search goes on.
                            if (temp.Length >= 10)
                            {
                                TempAdapter = new VGA_AdapterSettings();
                                TempAdapter.BIOSNumber = "";
                                TempAdapter.AdapterName = temp[4];
                                TempAdapter.PNPString = List_WMI[i].PNPDeviceID;
                                // int.Parse throws FormatException on a non-numeric field, and
                                // nothing in this method catches it.
                                TempAdapter.Clock_OC = int.Parse(temp[5]);
                                TempAdapter.Clock_Gaming = int.Parse(temp[6]);
                                TempAdapter.Clock_Silent = int.Parse(temp[7]);
                                TempAdapter.AdapterType = temp[8];
                                PrintSupportGraphics = String.Format("({0} {1} {2})", temp[5], temp[6], temp[7]);

                                VGA_FanSetting_Length = int.Parse(temp[9]);
                                // Despite the name, true means the fan table is usable. It turns
                                // false only when N > 0 and the field count is wrong, so N of 0 or
                                // below adds the adapter with no fan points.
                                bool Error_VGA_FanSetting = true;
                                if (VGA_FanSetting_Length > 0)
                                {
                                    // The line must hold exactly 10 + 2N fields. For N = 2,
                                    // "…|T|2|40|30|80|100" has 14 fields and gives points (40, 30)
                                    // and (80, 100). One extra or missing field rejects the whole
                                    // adapter.
                                    if (temp.Length == 10 + VGA_FanSetting_Length * 2)
                                    {
                                        VGA_FanSetting_Temp = new VGA_FanSetting[VGA_FanSetting_Length];
                                        for (int k = 0; k < VGA_FanSetting_Length; k++)
                                        {
                                            VGA_FanSetting_Temp[k] = new VGA_FanSetting();
                                            VGA_FanSetting_Temp[k].Temperature = int.Parse(temp[10 + 2 * k]);
                                            VGA_FanSetting_Temp[k].RPM_Percent = int.Parse(temp[10 + 2 * k + 1]);
                                        }
                                        TempAdapter.VGA_FanSetting = VGA_FanSetting_Temp;
                                    }
                                    else
                                    {
                                        Error_VGA_FanSetting = false;
                                    }
                                }

                                if (Error_VGA_FanSetting)
                                {
                                    List_VGA_AdapterSettings.Add(TempAdapter);
                                    // Builds the curve text for the log. With the two points
                                    // above, the line ends "(1500 1400 1300) (40℃ : 30%, 80℃ :
                                    // 100%)".
                                    for (int k = 0; TempAdapter.VGA_FanSetting != null && k < TempAdapter.VGA_FanSetting.Length; k++)
                                    {
                                        if (k == 0)
                                        {
                                            PrintSupportGraphics = PrintSupportGraphics +" ("+ TempAdapter.VGA_FanSetting[k].Temperature + "℃ : " + TempAdapter.VGA_FanSetting[k].RPM_Percent + "%, ";
                                        }
                                        else if (k == TempAdapter.VGA_FanSetting.Length - 1)
                                        {
                                            PrintSupportGraphics = PrintSupportGraphics + TempAdapter.VGA_FanSetting[k].Temperature + "℃ : " + TempAdapter.VGA_FanSetting[k].RPM_Percent + "%";
                                        }
                                        else
                                        {
                                            PrintSupportGraphics = PrintSupportGraphics + TempAdapter.VGA_FanSetting[k].Temperature + "℃ : " + TempAdapter.VGA_FanSetting[k].RPM_Percent + "%, ";
                                        }
                                    }
                                    App_Content.LogMessage.PrintValueLog((i + 1) + " : " + TempAdapter.AdapterName + " graphics card support. " + PrintSupportGraphics + ")");
                                }
                                else
                                {
                                    App_Content.LogMessage.PrintValueLog(TempAdapter.AdapterName + " graphics card parameter error.");
                                }
                                // The break sits inside the field-count check, so a valid match
                                // ends the search even when its fan table was rejected.
                                break;
                            }
                        }
                    }

                    //Check GraphicsNumber
                    for (int j = 0; j < List_GraphicsNumber.Count; j++)
                    {
                        // Same process for the second table, whose lines carry an extra field 4
                        // before the name. Every later index is therefore one higher: the minimum
                        // is 11 fields and the fan count is field 10. An adapter found in both
                        // tables is added twice.
                        if (List_GraphicsNumber[j].IndexOf(List_WMI[i].VID + "|" + List_WMI[i].DID + "|" + List_WMI[i].SSID + "|" + List_WMI[i].SVID) == 0)
                        {
                            temp = List_GraphicsNumber[j].Split('|');
                            PrintSupportGraphics = "";
                            if (temp.Length >= 11)
                            {
                                TempAdapter = new VGA_AdapterSettings();
                                TempAdapter.BIOSNumber = temp[4];
                                TempAdapter.AdapterName = temp[5];
                                TempAdapter.PNPString = List_WMI[i].PNPDeviceID;
                                TempAdapter.Clock_OC = int.Parse(temp[6]);
                                TempAdapter.Clock_Gaming = int.Parse(temp[7]);
                                TempAdapter.Clock_Silent = int.Parse(temp[8]);
                                TempAdapter.AdapterType = temp[9];
                                PrintSupportGraphics = String.Format("({0} {1} {2})", temp[6], temp[7], temp[8]);

                                VGA_FanSetting_Length = int.Parse(temp[10]);
                                bool Error_VGA_FanSetting = true;
                                if (VGA_FanSetting_Length > 0)
                                {
                                    // The exact length must be 11 + 2N. For N = 2 that is 15
                                    // fields, with pairs at 11/12 and 13/14.
                                    if (temp.Length == 11 + VGA_FanSetting_Length * 2)
                                    {
                                        VGA_FanSetting_Temp = new VGA_FanSetting[VGA_FanSetting_Length];
                                        for (int k = 0; k < VGA_FanSetting_Length; k++)
                                        {
                                            VGA_FanSetting_Temp[k] = new VGA_FanSetting();
                                            VGA_FanSetting_Temp[k].Temperature = int.Parse(temp[11 + 2 * k]);
                                            VGA_FanSetting_Temp[k].RPM_Percent = int.Parse(temp[11 + 2 * k + 1]);
                                        }
                                        TempAdapter.VGA_FanSetting = VGA_FanSetting_Temp;
                                    }
                                    else
                                    {
                                        Error_VGA_FanSetting = false;
                                    }
                                }

                                if (Error_VGA_FanSetting)
                                {
                                    List_VGA_AdapterSettings.Add(TempAdapter);
                                    for (int k = 0; TempAdapter.VGA_FanSetting != null && k < TempAdapter.VGA_FanSetting.Length; k++)
                                    {
                                        if (k == 0)
                                        {
                                            PrintSupportGraphics = PrintSupportGraphics +" ("+ TempAdapter.VGA_FanSetting[k].Temperature + "℃ : " + TempAdapter.VGA_FanSetting[k].RPM_Percent + "%, ";
                                        }
                                        else if (k == TempAdapter.VGA_FanSetting.Length - 1)
                                        {
                                            PrintSupportGraphics = PrintSupportGraphics + TempAdapter.VGA_FanSetting[k].Temperature + "℃ : " + TempAdapter.VGA_FanSetting[k].RPM_Percent + "%";
                                        }
                                        else
                                        {
                                            PrintSupportGraphics = PrintSupportGraphics + TempAdapter.VGA_FanSetting[k].Temperature + "℃ : " + TempAdapter.VGA_FanSetting[k].RPM_Percent + "%, ";
                                        }
                                    }
                                    App_Content.LogMessage.PrintValueLog((i + 1) + " : " + TempAdapter.AdapterName + " graphics card support. " + PrintSupportGraphics + ")");
                                }
                                else
                                {
                                    App_Content.LogMessage.PrintValueLog(TempAdapter.AdapterName + " graphics card parameter error.");
                                }
                                break;
                            }
                        }
                    }
                   
                }

                // Success depends only on the list having entries, not on how many adapters
                // matched.
                if (List_VGA_AdapterSettings != null && List_VGA_AdapterSettings.Count > 0)
                {
                    return true;
                }
            }
            // This point is also reached when WMI returned nothing or List_Support was empty, so
            // the message covers every false result.
            App_Content.LogMessage.PrintValueLog("No graphics card support.");
            return false;  
        }

        /// <summary>
        /// Creates and initializes a vendor helper for each vendor present in
        /// List_VGA_AdapterSettings. If a vendor has a matched adapter but its helper failed to
        /// initialize, the method shows a driver message, calls CloseAPP and returns false.
        /// </summary>
        public bool Init_VGA()
        {
            if (List_VGA_AdapterSettings != null)
            {
                bool Support_PNP_AMD = false;
                bool Support_PNP_NVIDIA = false;

                for (int i = 0; i < List_VGA_AdapterSettings.Count; i++)
                {
                    // This checks the PNP string prefix, so an entry whose PNPString does not
                    // start with "PCI\VEN_1002" or "PCI\VEN_10DE" gets no helper at all.
                    if (List_VGA_AdapterSettings[i].PNPString.IndexOf(@"PCI\VEN_1002") == 0)
                    {
                        Support_PNP_AMD = true;
                        // A helper that initialized successfully is reused. A failed one is
                        // replaced and retried, once for each matching adapter in the loop.
                        if (ADL_FN == null || (ADL_FN != null && Init_VGA_AMD_Status == false))
                        {
                            ADL_FN = new Class_ADL_FN(this);
                            Init_VGA_AMD_Status = ADL_FN.Init_ADL_Fn();
                            if (Init_VGA_AMD_Status)
                            {
                                App_Content.LogMessage.PrintValueLog("Init_ADL_Fn : True");                                
                            }
                            else
                            {
                                App_Content.LogMessage.PrintValueLog("Init_ADL_Fn : False");                               
                            }
                        }
                    }
                    else if (List_VGA_AdapterSettings[i].PNPString.IndexOf(@"PCI\VEN_10DE") == 0)
                    {
                        Support_PNP_NVIDIA = true;
                        if (NDA_FN == null || (NDA_FN != null && Init_VGA_NVIDIA_Status == false))
                        {
                            NDA_FN = new Class_NDA_FN(this);
                            Init_VGA_NVIDIA_Status = NDA_FN.Init_NDA_Fn();
                            if (Init_VGA_NVIDIA_Status)
                            {
                                App_Content.LogMessage.PrintValueLog("Init_NDA_Fn : True");
                            }
                            else
                            {
                                App_Content.LogMessage.PrintValueLog("Init_NDA_Fn : False");                               
                            }
                        }
                    }
                }

                // AMD is checked first. If both vendors failed, only the AMD message is shown
                // before the app closes.
                if (Support_PNP_AMD == true && Init_VGA_AMD_Status == false)
                {
                    App_Content.LogMessage.ShowMessageBox("Please install the latest AMD Catalyst™ drivers.");
                    App_Content.LogMessage.CloseAPP();
                    return false;
                }
                else if (Support_PNP_NVIDIA == true && Init_VGA_NVIDIA_Status == false)
                {
                    App_Content.LogMessage.ShowMessageBox("Please install the latest NVIDIA GeForce drivers.");
                    App_Content.LogMessage.CloseAPP();
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called repeatedly as a polling tick. It refreshes the main display name, lets each ready
        /// helper poll, and drops VGA support when no helper reports a main adapter. It also
        /// mirrors debug text and advances the VeryCool counters.
        /// </summary>
        public void Monitor()
        {
            try
            {
                // Enter sits inside the try, and Exit in the finally releases the lock even when a
                // helper's Monitor throws.
                System.Threading.Monitor.Enter(locker);
                int Index_Num = 0;

                Main_Display = System.Windows.Forms.Screen.PrimaryScreen.DeviceName;
                // The screen device name may carry a trailing null; the cut keeps every
                // character before it.
                Index_Num = Main_Display.IndexOf('\0');
                if (Index_Num > 0)
                {
                    Main_Display = Main_Display.Substring(0, Index_Num);
                }

                // The helpers poll after Main_Display is refreshed, and the MainAdapterIndex test
                // below reads what they report.
                if (ADL_FN != null && Init_VGA_AMD_Status)
                {
                    ADL_FN.Monitor();
                }

                if (NDA_FN != null && Init_VGA_NVIDIA_Status)
                {
                    NDA_FN.Monitor();
                }

                // This check runs on every call. Once Support_VGA has been set to false, neither
                // branch matches again.
                if ((ADL_FN == null || ADL_FN.MainAdapterIndex <= -1) && (NDA_FN == null || NDA_FN.MainAdapterIndex <= -1))
                {
                    if (App_Content.Support_MB == false && App_Content.Support_VGA == true)
                    {
                        App_Content.LogMessage.PrintValueLog("Monitor VGA MainDisplay : Fail.\r");
                        App_Content.LogMessage.ShowMessageBox("The platform does not support this application.");
                        App_Content.LogMessage.CloseAPP();
                    }
                    else if (App_Content.Support_MB == true && App_Content.Support_VGA == true)
                    {
                        // When the motherboard is supported, the app keeps running without the
                        // graphics features instead of closing.
                        App_Content.Support_VGA = false;
                    }
                }

                //Print Monitor
                if (App_Content._Window_Debug != null && (Init_VGA_AMD_Status == true || Init_VGA_NVIDIA_Status == true) && App_Content._Window_Debug.checkBox_VGA.IsChecked.Value == true)
                {
                    // These lines touch WPF controls, so while the debug window is open this
                    // method has to run on that window's dispatcher thread.
                    App_Content._Window_Debug.richTextBox_Monitor.Document.Blocks.Clear();
                    App_Content._Window_Debug.richTextBox_Monitor.AppendText(App_Content._StringBuilder.ToString());
                }

                if (Fan_VeryCool_Status == true)
                {
                    Fan_VeryCool_Run_Counts++;
                    // The run ends on the 31st call after VeryCool. The wait flag it sets is seen
                    // by the block below in the same call, so the wait count already reaches 1 on
                    // that call.
                    if (Fan_VeryCool_Run_Counts > 30)
                    {
                        Fan_VeryCool_Status = false;
                        Fan_VeryCool_Run_Counts = 0;
                        Fan_VeryCool_WaitNext_Status = true;
                    }

                    if (App_Content._Window_Debug != null && App_Content._Window_Debug.Label_Run_Value != null)
                    {
                        App_Content._Window_Debug.Label_Run_Value.Content = Fan_VeryCool_Run_Counts.ToString();
                    }
                }

                // Wait phase: it ends once the counter passes 300, which is 301 Monitor calls, and
                // then both wait values return to zero.
                if (Fan_VeryCool_WaitNext_Status == true)
                {
                    Fan_VeryCool_WaitNext_Counts++;
                    if (Fan_VeryCool_WaitNext_Counts > 300)
                    {
                        Fan_VeryCool_WaitNext_Counts = 0;
                        Fan_VeryCool_WaitNext_Status = false;
                    }

                    if (App_Content._Window_Debug != null && App_Content._Window_Debug.Label_Wait_Value != null)
                    {
                        App_Content._Window_Debug.Label_Wait_Value.Content = Fan_VeryCool_WaitNext_Counts.ToString();
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(locker);
            }
        }

        /// <summary>
        /// Starts or restarts a run from zero. It does not look at Fan_VeryCool_WaitNext_Status, so
        /// a call during a wait starts a run while the wait keeps counting.
        /// </summary>
        public void VeryCool()
        {
            Fan_VeryCool_Run_Counts = 0;
            Fan_VeryCool_Status = true;
        }

        /// <summary>
        /// Stops both phases and zeroes both counters. Each mode setter calls this before applying
        /// its mode.
        /// </summary>
        public void VeryCool_Reset()
        {
            Fan_VeryCool_Run_Counts = 0;
            Fan_VeryCool_WaitNext_Counts = 0;
            Fan_VeryCool_Status = false;
            Fan_VeryCool_WaitNext_Status = false;
        }

        /// <summary>
        /// Records the mode in App_Content.VGA_Mode first, then forwards it to every initialized
        /// helper. Both vendors receive it if both are initialized. Detect_Afterburner is called
        /// last on every path.
        /// </summary>
        public void Set_OC_Mode()
        {            
            App_Content.VGA_Mode = "OC";
            VeryCool_Reset();
            if (Init_VGA_AMD_Status == true && ADL_FN != null)
            {
                ADL_FN.Set_OC_Mode();
            }
            if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
            {
                NDA_FN.Set_OC_Mode();
            }
            App_Content.Detect_Afterburner();
        }

        /// <summary>
        /// Same sequence as Set_OC_Mode, with the mode string "Gaming".
        /// </summary>
        public void Set_Gaming_Mode()
        {            
            App_Content.VGA_Mode = "Gaming";
            VeryCool_Reset();
            if (Init_VGA_AMD_Status == true && ADL_FN != null)
            {
                ADL_FN.Set_Gaming_Mode();
            }
            if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
            {
                NDA_FN.Set_Gaming_Mode();
            }
            App_Content.Detect_Afterburner();
        }

        /// <summary>
        /// Same sequence as Set_OC_Mode, with the mode string "Silent".
        /// </summary>
        public void Set_Silent_Mode()
        {            
            App_Content.VGA_Mode = "Silent";
            VeryCool_Reset();
            if (Init_VGA_AMD_Status == true && ADL_FN != null)
            {
                ADL_FN.Set_Silent_Mode();
            }
            if (Init_VGA_NVIDIA_Status == true && NDA_FN != null)
            {
                NDA_FN.Set_Silent_Mode();
            }
            App_Content.Detect_Afterburner();
        }

        /// <summary>
        /// The AMD helper takes priority when both have a main adapter. The method returns 0 when
        /// neither is initialized with MainAdapterIndex above -1.
        /// </summary>
        public int GetCurrentGPUClock()
        {
            if (ADL_FN != null && Init_VGA_AMD_Status==true && ADL_FN.MainAdapterIndex > -1)
            {
                return ADL_FN.Array_GraphicsInfo[ADL_FN.MainAdapterIndex].GPU_Clock_Current;
            }
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status == true && NDA_FN.MainAdapterIndex > -1)
            {
                return NDA_FN.Array_GraphicsInfo[NDA_FN.MainAdapterIndex].GPU_Clock_Current;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Same AMD-first choice as GetCurrentGPUClock, returning 0 when no main adapter is
        /// available.
        /// </summary>
        public int Get_Performance()
        {
            if (ADL_FN != null && Init_VGA_AMD_Status == true && ADL_FN.MainAdapterIndex > -1)
            {
                return ADL_FN.Get_Performance(ADL_FN.MainAdapterIndex);
            }
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status == true && NDA_FN.MainAdapterIndex > -1)
            {
                return NDA_FN.Get_Performance(NDA_FN.MainAdapterIndex);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Same AMD-first choice, returning 0 when no main adapter is available.
        /// </summary>
        public int Get_Noise_Level()
        {
            if (ADL_FN != null && Init_VGA_AMD_Status == true && ADL_FN.MainAdapterIndex > -1)
            {
                return ADL_FN.Get_Noise_Level(ADL_FN.MainAdapterIndex);
            }
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status == true && NDA_FN.MainAdapterIndex > -1)
            {
                return NDA_FN.Get_Noise_Level(NDA_FN.MainAdapterIndex);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Tears down only the helpers whose init succeeded. A helper that exists but failed to
        /// initialize is left alone.
        /// </summary>
        public void Destroy()
        {
            if (ADL_FN != null && Init_VGA_AMD_Status)
            {
                ADL_FN.Destroy_ADL_Fn();
            }
            if (NDA_FN != null && Init_VGA_NVIDIA_Status)
            {
                NDA_FN.Destroy_NDA_Fn();
            }
            
        }
    }
}
