/*
 * Keeps two clients for an on-screen-display service, one for each architecture, that differ only
 * in their default port and request path. Each client turns setter calls into query strings and
 * sends them with the inherited Connection_WebServer. Boolean setters send a request only when the
 * wanted value differs from a locally cached flag, then call CheckResponse, which reads the
 * inherited sResponseData line by line and rewrites the cached flags from "key=value" lines. A
 * flag therefore changes only through a parsed reply, so a request that the reply does not confirm
 * leaves the flag as it was, and the same request is sent again on the next call. The font size,
 * colour and text setters send without reading any reply.
 */
using System;
using System.Drawing;
using System.Net.Sockets;
using Microsoft.Win32;
using MicroStar.OverClock.method;

namespace Gaming_APP
{
    /// <summary>
    /// x64_OSD
    /// </summary>
    public class OSDx64 : WebClient
    {
        /// <summary>
        /// Cached service state: the five booleans are written by CheckResponse, and disp also by
        /// SetInstall, while fontsize, fontcolor and sdispstr hold the last value sent from this
        /// client.
        /// </summary>
        private bool bInstall = false;
        private bool disp = false;
        private bool fps = false;
        private UInt32 fontsize = 20;
        private bool dispcmd = false;
        private bool debugmode = false;
        /// <summary>
        /// The FromArgb arguments are alpha 200, red 255, green 0 and blue 255, in that order.
        /// </summary>
        private Color fontcolor = Color.FromArgb(200, 255, 0, 255);
        private string sdispstr = "";

        /// <summary>
        /// Port and path go into inherited fields before any request can be made; a caller may
        /// override the port, but the path is fixed per class.
        /// </summary>
        public OSDx64(int _iPortNumber = 5682)
        {
            /*======= Set 5682 ========*/
            iPortNumber = _iPortNumber;
            sAbsolutePath = @"/msigamingosd_x64/osd";
        }
        public bool SetInstall(bool _install)
        {
            // A request goes out only on a change: with bInstall already false, SetInstall(false)
            // sends nothing and still returns true, as every boolean setter here does.
            if (bInstall == false && _install == true)
            {
                Connection_WebServer("?install 1");
                CheckResponse();
            }
            else if (bInstall == true && _install == false)
            {
                Connection_WebServer("?install 0");
                CheckResponse();
                // When the reply confirms the uninstall, the display flag is cleared as well, so a
                // later SetDisp(true) sends its request instead of being skipped as already on.
                if (bInstall == false)
                    disp = false;
            }
            // The return value is true on every path, whether or not a request was sent or
            // confirmed.
            return true;
        }
        public bool SetDisp(bool _disp)
        {
            if (disp == false && _disp == true)
            {
                // Sends "?set disp 1" only while the cached flag is off; the flag turns on only if
                // the reply carries a disp= line whose value is exactly 1.
                Connection_WebServer("?set disp 1");
                CheckResponse();
            }
            else if (disp == true && _disp == false)
            {
                Connection_WebServer("?set disp 0");
                CheckResponse();
            }
            return true;
        }
        /// <summary>
        /// Follows the same send-on-change and reply-parse pattern as SetDisp, with the fps= line
        /// driving the cached flag.
        /// </summary>
        public bool SetFPS(bool _fps)
        {
            if (fps == false && _fps == true)
            {
                Connection_WebServer("?set fps 1");
                CheckResponse();
            }
            else if (fps == true && _fps == false)
            {
                Connection_WebServer("?set fps 0");
                CheckResponse();
            }
            return true;
        }
        public bool SetFontSize(UInt32 _fontsize)
        {
            // Accepts 10 to 120 inclusive: 120 is sent as "?set fontsize 120", while 9 or 121
            // returns false, sends nothing and leaves fontsize unchanged.
            if (_fontsize >= 10 && _fontsize <= 120)
            {
                Connection_WebServer(string.Format("?set fontsize {0}", _fontsize.ToString()));
                // No CheckResponse follows, so the cached size comes from the argument, not from a
                // reply.
                fontsize = _fontsize;
            }
            else
            {
                return false;
            }
            return true;
        }
        public bool SetFontColor(Color _fontcolor)
        {
            // Components are sent as decimal A,R,G,B; the default colour would be sent as "?set
            // fontcolor 200,255,0,255".
            Connection_WebServer(string.Format("?set fontcolor {0},{1},{2},{3}", _fontcolor.A.ToString(), _fontcolor.R.ToString(), _fontcolor.G.ToString(), _fontcolor.B.ToString()));
            fontcolor = _fontcolor;
            return true;
        }
        public bool SetDispString(string _sDispStr)
        {
            // The text follows "dispstr " as given; string.Format writes a null argument as an
            // empty value.
            Connection_WebServer(string.Format("?set dispstr {0}", _sDispStr));
            sdispstr = _sDispStr;
            return true;
        }
        public bool SetDispCmd(bool _dispcmd)
        {
            if (dispcmd == false && _dispcmd == true)
            {
                // Same pattern as SetDisp; the dispcmd= reply line decides the cached flag.
                Connection_WebServer("?set dispcmd 1");
                CheckResponse();
            }
            else if (dispcmd == true && _dispcmd == false)
            {
                Connection_WebServer("?set dispcmd 0");
                CheckResponse();
            }
            return true;
        }
        public bool SetDebug(bool _debug)
        {
            if (debugmode == false && _debug == true)
            {
                // Same pattern as SetDisp; the debug= reply line decides the cached flag.
                Connection_WebServer("?set debug 1");
                CheckResponse();
            }
            else if (debugmode == true && _debug == false)
            {
                Connection_WebServer("?set debug 0");
                CheckResponse();
            }
            return true;
        }
        private void CheckResponse()
        {
            // Every reply line is tested against the keys in this order, and a line counts only
            // for the first key found anywhere in it. Keys that are absent from the reply leave
            // their flags unchanged, and lines with no key are ignored.
            string[] sResponse = sResponseData.Split('\n');
            foreach (string sLoop in sResponse)
            {
                if (sLoop.IndexOf("install=", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {

                    // The value is everything after the first '=', with spaces and any further '='
                    // removed: "install= 1" gives "1" and sets true, while "install=0",
                    // "install=yes" or an empty value all set false.
                    string sValue = sLoop.Substring(sLoop.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ", string.Empty).Replace("=", "");
                    if (sValue == "1")
                    {
                        bInstall = true;
                    }
                    else
                    {
                        bInstall = false;
                    }
                }
                else if (sLoop.IndexOf("disp=", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    // A "dispcmd=" line does not match this test, because there "disp" is followed
                    // by 'c' rather than '='.
                    string sValue = sLoop.Substring(sLoop.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ", string.Empty).Replace("=", "");
                    if (sValue == "1")
                    {
                        disp = true;
                    }
                    else
                    {
                        disp = false;
                    }
                }
                else if (sLoop.IndexOf("fps=", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    string sValue = sLoop.Substring(sLoop.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ", string.Empty).Replace("=", "");
                    if (sValue == "1")
                    {
                        fps = true;
                    }
                    else
                    {
                        fps = false;
                    }
                }
                else if (sLoop.IndexOf("dispcmd=", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    // Parsed the same way; only the exact text "1" after cleaning turns the flag
                    // on.
                    string sValue = sLoop.Substring(sLoop.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ", string.Empty).Replace("=", "");
                    if (sValue == "1")
                    {
                        dispcmd = true;
                    }
                    else
                    {
                        dispcmd = false;
                    }
                }
                else if (sLoop.IndexOf("debug=", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    string sValue = sLoop.Substring(sLoop.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ", string.Empty).Replace("=", "");
                    if (sValue == "1")
                    {
                        debugmode = true;
                    }
                    else
                    {
                        debugmode = false;
                    }
                }
            }
        }
    }
    /// <summary>
    /// x86_OSD
    /// </summary>
    public class OSDx86 : WebClient
    {
        /// <summary>
        /// Same cached state and defaults as OSDx64; this client differs only in its default port
        /// and request path.
        /// </summary>
        private bool bInstall = false;
        private bool disp = false;
        private bool fps = false;
        private UInt32 fontsize = 20;
        private bool dispcmd = false;
        private bool debugmode = false;
        private Color fontcolor = Color.FromArgb(200, 255, 0, 255);
        private string sdispstr = "";

        /// <summary>
        /// Every setter and CheckResponse below behaves exactly as its OSDx64 counterpart, against
        /// the x86 path.
        /// </summary>
        public OSDx86(int _iPortNumber = 5681)
        {
            /*======= Set 5681 ========*/
            iPortNumber = _iPortNumber;
            sAbsolutePath = @"/msigamingosd_x86/osd";
        }
        public bool SetInstall(bool _install)
        {
            if (bInstall == false && _install == true)
            {
                Connection_WebServer("?install 1");
                CheckResponse();
            }
            else if (bInstall == true && _install == false)
            {
                Connection_WebServer("?install 0");
                CheckResponse();
                // As in OSDx64, a confirmed uninstall also clears disp, so the next SetDisp(true)
                // sends its request.
                if (bInstall == false)
                    disp = false;
            }
            return true;
        }
        public bool SetDisp(bool _disp)
        {
            if (disp == false && _disp == true)
            {
                Connection_WebServer("?set disp 1");
                CheckResponse();
            }
            else if (disp == true && _disp == false)
            {
                Connection_WebServer("?set disp 0");
                CheckResponse();
            }
            return true;
        }
        public bool SetFPS(bool _fps)
        {
            if (fps == false && _fps == true)
            {
                Connection_WebServer("?set fps 1");
                CheckResponse();
            }
            else if (fps == true && _fps == false)
            {
                Connection_WebServer("?set fps 0");
                CheckResponse();
            }
            return true;
        }
        public bool SetFontSize(UInt32 _fontsize)
        {
            // Same inclusive range of 10 to 120; outside it nothing is sent and false is returned.
            if (_fontsize >= 10 && _fontsize <= 120)
            {
                Connection_WebServer(string.Format("?set fontsize {0}", _fontsize.ToString()));
                fontsize = _fontsize;
            }
            else
            {
                return false;
            }
            return true;
        }
        public bool SetFontColor(Color _fontcolor)
        {
            // Sent in A,R,G,B order, as in OSDx64.
            Connection_WebServer(string.Format("?set fontcolor {0},{1},{2},{3}", _fontcolor.A.ToString(), _fontcolor.R.ToString(), _fontcolor.G.ToString(), _fontcolor.B.ToString()));
            fontcolor = _fontcolor;
            return true;
        }
        public bool SetDispString(string _sDispStr)
        {
            Connection_WebServer(string.Format("?set dispstr {0}", _sDispStr));
            sdispstr = _sDispStr;
            return true;
        }
        public bool SetDispCmd(bool _dispcmd)
        {
            if (dispcmd == false && _dispcmd == true)
            {
                Connection_WebServer("?set dispcmd 1");
                CheckResponse();
            }
            else if (dispcmd == true && _dispcmd == false)
            {
                Connection_WebServer("?set dispcmd 0");
                CheckResponse();
            }
            return true;
        }
        public bool SetDebug(bool _debug)
        {
            if (debugmode == false && _debug == true)
            {
                Connection_WebServer("?set debug 1");
                CheckResponse();
            }
            else if (debugmode == true && _debug == false)
            {
                Connection_WebServer("?set debug 0");
                CheckResponse();
            }
            return true;
        }
        private void CheckResponse()
        {
            // Parses the reply exactly like OSDx64.CheckResponse, so a change to the key tests or
            // the value rule has to be made in both classes for the two clients to stay
            // consistent.
            string[] sResponse = sResponseData.Split('\n');
            foreach(string sLoop in sResponse)
            {
                if (sLoop.IndexOf("install=", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {

                    string sValue = sLoop.Substring(sLoop.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ", string.Empty).Replace("=", "");
                    if (sValue == "1")
                    {
                        bInstall = true;
                    }
                    else
                    {
                        bInstall = false;
                    }
                }
                else if (sLoop.IndexOf("disp=", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    string sValue = sLoop.Substring(sLoop.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ", string.Empty).Replace("=", "");
                    if (sValue == "1")
                    {
                        disp = true;
                    }
                    else
                    {
                        disp = false;
                    }
                }
                else if (sLoop.IndexOf("fps=", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    string sValue = sLoop.Substring(sLoop.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ", string.Empty).Replace("=", "");
                    if (sValue == "1")
                    {
                        fps = true;
                    }
                    else
                    {
                        fps = false;
                    }
                }
                else if (sLoop.IndexOf("dispcmd=", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    string sValue = sLoop.Substring(sLoop.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ", string.Empty).Replace("=", "");
                    if (sValue == "1")
                    {
                        dispcmd = true;
                    }
                    else
                    {
                        dispcmd = false;
                    }
                }
                else if (sLoop.IndexOf("debug=", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    string sValue = sLoop.Substring(sLoop.IndexOf("=", StringComparison.InvariantCultureIgnoreCase)).Replace(" ", string.Empty).Replace("=", "");
                    if (sValue == "1")
                    {
                        debugmode = true;
                    }
                    else
                    {
                        debugmode = false;
                    }
                }
            }
        }
    }
}
