/*
 * Controls Windows Internet Connection Sharing together with the netsh hosted network. Enabling
 * runs on a background task. It configures and starts the hotspot through a hidden cmd.exe, waits,
 * turns off sharing on every connection that has it, waits again, then makes the chosen connection
 * the public side and hosted-network adapters the private side. It passes a ResultType to the
 * callback. Disabling only stops the hotspot. IsSharing and GetDeviceNames read live state through
 * the NETCONLib NetSharingManager COM enumeration; GetDeviceNames filters against a netsh
 * interface listing cached in a static field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using NETCONLib;

namespace GamingCenter.CtrlInternetSharing
{
    class InternetSharingUtil
    {
        public enum ResultType { None, SetupHotSpotFailed, EnableSuccessed, EnableFailed, DisableSuccessed, DisableFailed }
        /// <summary>
        /// Invoked from the background task started by the Async methods, not on the caller's
        /// thread.
        /// </summary>
        public delegate void dlg_reportResult(ResultType rs);
        /// <summary>
        /// Raw output of the netsh interface listing, filled by UpdateNetInterface. Once it is
        /// non-empty it is never refreshed, so connections added later are not offered by
        /// GetDeviceNames. An empty result is retried on the next call.
        /// </summary>
        private static string ShowInterfaceResult = String.Empty;
        /// <summary>
        /// Name IsSharing expects on the public side. Only SetSharedConnName sets it;
        /// EnableInternetSharingAsync does not, and while it is empty IsSharing returns false.
        /// </summary>
        private static string SharedConnectionName = String.Empty;

        public static void SetSharedConnName(string devname)
        {
            InternetSharingUtil.SharedConnectionName = devname;
        }

        /// <summary>
        /// True only when one enumeration finds both a connected hosted-network adapter with
        /// private sharing enabled and the connection named SharedConnectionName with public
        /// sharing enabled. A COM exception ends the scan silently, and the result uses whatever
        /// the flags held by then.
        /// </summary>
        public static bool IsSharing()
        {
            if(String.IsNullOrEmpty(SharedConnectionName))
            {
                return false;
            }

            bool isEnablePrivate = false;
            bool isEnablePublic = false;

            try
            {
                NetSharingManager netSharingManager = new NetSharingManager();
                INetSharingEveryConnectionCollection everyConn = netSharingManager.EnumEveryConnection;

                foreach (INetConnection connection in everyConn)
                {
                    INetConnectionProps props = netSharingManager.get_NetConnectionProps(connection);
                    INetSharingConfiguration config = netSharingManager[connection];

                    // The private side must also be connected; the public side is matched by
                    // exact, case-sensitive name alone, with no status check.
                    if (NetshCommand.IsPrivateSharingDevice(props.DeviceName) && props.Status == tagNETCON_STATUS.NCS_CONNECTED &&
                        config.SharingEnabled && config.SharingConnectionType == tagSHARINGCONNECTIONTYPE.ICSSHARINGTYPE_PRIVATE)
                    {
                        isEnablePrivate = true;
                    }
                    else if (config.SharingConnectionType == tagSHARINGCONNECTIONTYPE.ICSSHARINGTYPE_PUBLIC && config.SharingEnabled)
                    {
                        if (props.Name == SharedConnectionName)
                        {
                            isEnablePublic = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            if (isEnablePrivate && isEnablePublic)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Lists connection names for the public side: those IsPrivateSharingDevice rejects whose
        /// name appears in the cached netsh listing. Returns null, not an empty list, if the COM
        /// enumeration throws.
        /// </summary>
        public static List<string> GetDeviceNames()
        {
            UpdateNetInterface();

            List<string> allNames = new List<string>();

            try
            {
                NetSharingManager netSharingManager = new NetSharingManager();
                INetSharingEveryConnectionCollection everyConn = netSharingManager.EnumEveryConnection;

                foreach (INetConnection connection in everyConn)
                {
                    INetConnectionProps props = netSharingManager.get_NetConnectionProps(connection);

                    // The listing test is a substring search over the whole output text, so a
                    // connection named Ethernet also passes when the listing only shows Ethernet
                    // 2.
                    if (NetshCommand.IsPrivateSharingDevice(props.DeviceName) == false && ShowInterfaceResult.Contains(props.Name))
                    {
                        allNames.Add(props.Name);
                    }
                }
            }
            catch (Exception)
            {
                allNames = null;
            }

            return allNames;
        }

        /// <summary>
        /// Returns at once; the work takes at least 6 seconds because of the two pauses. The result
        /// of DisablePrevSharing is not checked, so step 3 runs even if clearing old sharing threw.
        /// A non-null report is called once at the end.
        /// </summary>
        public static void EnableInternetSharingAsync(string ssid, string password, string sharedConnectionName, dlg_reportResult report)
        {
            Task.Factory.StartNew(() =>
            {
                // Reported when SetupHotspot fails; then neither sharing step runs and existing
                // sharing is left as it was.
                ResultType rs = ResultType.SetupHotSpotFailed;

                /* 1. 設定WiFi HotSpot */
                if (SetupHotspot(ssid, password, true))
                {
                    Thread.Sleep(3000);

                    /* 2. 關閉原本的分享設定 */
                    DisablePrevSharing();

                    Thread.Sleep(3000);

                    /* 3. 設定分享 */
                    if (EnableSharingConnection(sharedConnectionName))
                    {
                        rs = ResultType.EnableSuccessed;
                    }
                    else
                    {
                        rs = ResultType.EnableFailed;
                    }
                }

                if (report != null)
                {
                    report(rs);
                }
            });
        }

        /// <summary>
        /// Stops the hosted network only; the ICS public and private settings on the connections
        /// stay as they are.
        /// </summary>
        public static void DisableInternetSharingAsync(dlg_reportResult report)
        {
            Task.Factory.StartNew(() =>
            {
                ResultType rs = ResultType.DisableFailed;

                /* 1. 關閉WiFi HotSpot */
                if (SetupHotspot(String.Empty, String.Empty, false))
                {
                    rs = ResultType.DisableSuccessed;
                }

                if (report != null)
                {
                    report(rs);
                }
            });
        }

        /// <summary>
        /// Runs the netsh interface listing in a hidden cmd.exe and returns all of its standard
        /// output, or an empty string if starting or reading the process throws.
        /// </summary>
        public static string ShowInterface()
        {
            string rsStr = String.Empty;

            ProcessStartInfo info = new ProcessStartInfo("cmd.exe");
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.CreateNoWindow = true;
            info.UseShellExecute = false;

            try
            {
                using (Process process = Process.Start(info))
                {
                    process.StandardInput.WriteLine(NetshCommand.GetShowInterfaceCmd());
                    process.StandardInput.WriteLine("exit");
                    // The exit line written above lets cmd.exe end, so WaitForExit returns and the
                    // output is read in one ReadToEnd.
                    process.WaitForExit();

                    rsStr = process.StandardOutput.ReadToEnd();

                    process.StandardInput.Close();
                    process.StandardOutput.Close();
                }
            }
            catch (Exception)
            {
            }

            return rsStr;
        }

        private static void UpdateNetInterface()
        {
            if (String.IsNullOrEmpty(InternetSharingUtil.ShowInterfaceResult) == false)
            {
                return;
            }

            InternetSharingUtil.ShowInterfaceResult = InternetSharingUtil.ShowInterface();
        }

        /// <summary>
        /// Judges success only by searching the netsh output for a stored message, so output in a
        /// wording NetshCommand does not hold counts as failure, as does any exception.
        /// </summary>
        private static bool SetupHotspot(string ssid, string key, bool isEnable)
        {
            ProcessStartInfo info = new ProcessStartInfo("cmd.exe");
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.CreateNoWindow = true;
            info.UseShellExecute = false;

            try
            {
                using (Process process = Process.Start(info))
                {
                    if (isEnable)
                    {
                        // Set and start go through one session, so the single output string holds
                        // both results that CheckHotspotEnable requires.
                        process.StandardInput.WriteLine(NetshCommand.GetSetupCmd(ssid, key));
                        process.StandardInput.WriteLine(NetshCommand.GetStartCMD());
                    }
                    else
                    {
                        process.StandardInput.WriteLine(NetshCommand.GetStopCMD());
                    }

                    process.StandardInput.WriteLine("exit");
                    process.WaitForExit();

                    string rsStr = process.StandardOutput.ReadToEnd();

                    process.StandardInput.Close();
                    process.StandardOutput.Close();

                    if (isEnable)
                    {
                        return NetshCommand.CheckHotspotEnable(rsStr);
                    }
                    else
                    {
                        return NetshCommand.CheckHotspotDisable(rsStr);
                    }
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Turns off sharing on every connection that has it enabled, public or private, before new
        /// settings are applied. The first exception stops the loop and returns false, leaving
        /// later connections unchanged.
        /// </summary>
        private static bool DisablePrevSharing()
        {
            /* 把現在有在分享的的Adapter停掉 */
            try
            {
                NetSharingManager netSharingManager = new NetSharingManager();
                INetSharingEveryConnectionCollection everyConn = netSharingManager.EnumEveryConnection;

                /*把共用停掉*/
                foreach (INetConnection connection in everyConn)
                {
                    INetSharingConfiguration config = netSharingManager[connection];

                    if (config.SharingEnabled)
                    {
                        config.DisableSharing();
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets public sharing on the connection named sharedConnectionName and private sharing on
        /// every other connection IsPrivateSharingDevice accepts. On the first exception it returns
        /// false, keeping changes already made.
        /// </summary>
        private static bool EnableSharingConnection(string sharedConnectionName)
        {
            bool creationSuccessed = true;

            try
            {
                NetSharingManager netSharingManager = new NetSharingManager();
                INetSharingEveryConnectionCollection everyConn = netSharingManager.EnumEveryConnection;

                /*ポートをSharedにする */
                foreach (INetConnection connection in everyConn)
                {
                    INetConnectionProps props = netSharingManager.get_NetConnectionProps(connection);
                    INetSharingConfiguration config = netSharingManager[connection];

                    // Checked first, so the chosen connection becomes the public side even if
                    // IsPrivateSharingDevice would also accept it.
                    if (props.Name == sharedConnectionName)
                    {
                        config.EnableSharing(tagSHARINGCONNECTIONTYPE.ICSSHARINGTYPE_PUBLIC);
                    }
                    else if (NetshCommand.IsPrivateSharingDevice(props.DeviceName))
                    {
                        config.EnableSharing(tagSHARINGCONNECTIONTYPE.ICSSHARINGTYPE_PRIVATE);
                    }
                }
            }
            catch (Exception)
            {
                creationSuccessed = false;
            }

            return creationSuccessed;
        }
    }
}
