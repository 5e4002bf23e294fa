/*
 * Runs Class_TCP_Server on a background thread and connects the print client on port 12682 and
 * then the monitor client on port 22682. WaitConnected has 10 seconds to return once both clients
 * are in. Each message arrives followed by "\r", and each goes only to its own client.
 */
extern alias GamingAPP;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GamingAPP::Gaming_APP;
using Xunit;

namespace GamingSuite.Tests.GamingAPP
{
    public class TCPServerTests
    {
        private static TcpClient Connect(int port)
        {
            // Retries while the server thread starts listening: up to 50 failures with 100 ms
            // between them, after which the filter is false and the 51st SocketException
            // propagates.
            for (int i = 0; ; i++)
            {
                try
                {
                    return new TcpClient("127.0.0.1", port);
                }
                catch (SocketException) when (i < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }

        private static string Read(TcpClient client, int length)
        {
            client.ReceiveTimeout = 5000;
            byte[] buffer = new byte[length];
            int read = 0;
            // A single stream Read can return fewer bytes than asked, so the loop reads until the
            // whole length has arrived; ReceiveTimeout bounds each wait at 5 seconds.
            while (read < length)
                read += client.GetStream().Read(buffer, read, length - read);
            return Encoding.Default.GetString(buffer);
        }

        [Fact]
        public void Print_and_monitor_text_reach_their_own_loopback_client()
        {
            var server = new Class_TCP_Server();
            new Thread(server.TCPServer) { IsBackground = true }.Start();
            using (TcpClient print = Connect(12682))
            {
                // Gives the server time to take the print connection before the monitor client
                // connects.
                Thread.Sleep(200);
                using (TcpClient monitor = Connect(22682))
                {
                    Assert.True(Task.Run(() => server.WaitConnected()).Wait(10000));

                    // The empty message sends nothing: the print client's next 20 bytes are
                    // exactly "Bind port index : 0" (19 characters) plus "\r".
                    server.SendMsg_Print("");
                    server.SendMsg_Print("Bind port index : 0");
                    server.SendMsg_Monitor("VGA Monitor");
                    Assert.Equal("Bind port index : 0\r", Read(print, 20));
                    // "VGA Monitor" is 11 characters, plus "\r" makes 12.
                    Assert.Equal("VGA Monitor\r", Read(monitor, 12));
                }
            }
        }
    }
}
