/*
 * Runs an HTTP server on a free loopback port and points the OSD clients at it. A background
 * thread records each request's unescaped URL and answers with the current Reply text. The client
 * reads the install and display states from that text and decides from them which commands to send
 * next. Taken hands each assertion only the requests made since the previous call.
 */
extern alias GamingAPP;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GamingAPP::Gaming_APP;
using Xunit;

namespace GamingSuite.Tests.GamingAPP
{
    /// <summary>
    /// The in-game OSD client against an OSD server the test runs on 127.0.0.1.
    /// </summary>
    public class OSDTests : IDisposable
    {
        /// <summary>
        /// Closed in Dispose, which also ends the serving thread.
        /// </summary>
        private readonly HttpListener Server = new HttpListener();
        /// <summary>
        /// Shared between the serving thread and the test thread, so every access takes a lock on
        /// it.
        /// </summary>
        private readonly List<string> Requests = new List<string>();
        private readonly int Port;
        /// <summary>
        /// The body the server answers with.
        /// </summary>
        private string Reply = "";

        public OSDTests()
        {
            // Binding to port 0 lets the system choose a free port; the probe is stopped so the
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            Server.Start();
            // A background thread does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    // GetContext blocks until a request arrives; once Dispose closes the listener
                    // it throws, and the empty catch ends the loop.
                    HttpListenerContext context = Server.GetContext();
                    lock (Requests)
                        Requests.Add(Uri.UnescapeDataString(context.Request.RawUrl));
                    byte[] body = Encoding.UTF8.GetBytes(Reply);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        private List<string> Taken()
        {
            lock (Requests)
            {
                // Copies and clears the list in one locked step, so a request can never be counted
                // twice or lost between the two.
                var taken = new List<string>(Requests);
                Requests.Clear();
                return taken;
            }
        }

        public void Dispose()
        {
            Server.Close();
        }

        [Fact]
        public void Install_and_display_are_sent_only_when_the_server_state_differs()
        {
            var osd = new OSDx64(Port);
            Reply = "install=1\ndisp=1\n";
            // The first call sends "install 1"; the reply reports install and display as 1, so the
            // repeated install and both display calls send nothing.
            osd.SetInstall(true);
            osd.SetInstall(true);
            osd.SetDisp(true);
            osd.SetDisp(true);
            Assert.Equal(new[] { "/msigamingosd_x64/osd?install 1" }, Taken());

            Reply = "install=0\n";
            // This reply has install=0 and no disp line, and after it SetDisp(true) is sent as
            // "set disp 1".
            osd.SetInstall(false);
            osd.SetDisp(true);
            Assert.Equal(new[] { "/msigamingosd_x64/osd?install 0", "/msigamingosd_x64/osd?set disp 1" }, Taken());
        }

        [Fact]
        public void A_refused_install_is_asked_again_and_the_font_size_stays_within_10_to_120()
        {
            var osd = new OSDx86(Port);
            Reply = "install=0\n";
            // The server keeps answering install=0, so both install calls are sent.
            osd.SetInstall(true);
            osd.SetInstall(true);
            // A size of 9 is refused without a request, and 120 is accepted and sent.
            Assert.False(osd.SetFontSize(9));
            Assert.True(osd.SetFontSize(120));
            osd.SetDispString("CPU Usage : 12 %");
            Assert.Equal(new[]
            {
                "/msigamingosd_x86/osd?install 1",
                "/msigamingosd_x86/osd?install 1",
                "/msigamingosd_x86/osd?set fontsize 120",
                "/msigamingosd_x86/osd?set dispstr CPU Usage : 12 %",
            }, Taken());
        }
    }
}
