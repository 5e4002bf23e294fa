// Stand-in for the HTTP client base of the OC service client library (MicroStar.OverClock.method)
// that the in-game OSD clients derive from. It does a real GET on this machine's loopback:
// http://127.0.0.1:{iPortNumber}{sAbsolutePath}{query}, and keeps the body in sResponseData
// ("" when the server cannot be reached).
using System;
using System.IO;
using System.Net;

namespace MicroStar.OverClock.method
{
    public class WebClient
    {
        protected int iPortNumber;
        protected string sAbsolutePath = "";
        protected string sResponseData = "";

        protected void Connection_WebServer(string query)
        {
            sResponseData = "";
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri("http://127.0.0.1:" + iPortNumber + sAbsolutePath + query));
                request.Timeout = 2000;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    sResponseData = reader.ReadToEnd();
            }
            catch (WebException)
            {
            }
        }
    }
}
