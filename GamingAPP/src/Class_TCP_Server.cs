/*
 * Listens on two loopback ports, one for print messages and one for monitor messages, and sends
 * carriage-return terminated text to the client last accepted on each. TCPServer blocks in its
 * accept loop and so must run on its own thread, while WaitConnected polls every 500 ms until both
 * clients are set and connected. The send methods read the client fields that the accept loop
 * writes. Accepts run in pairs, print first and then monitor, and each new pair replaces the
 * stored clients. Send errors are dropped.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Gaming_APP
{
    public class Class_TCP_Server
    {
        /******************************************************************************/
        // 宣告 - 建立使用的物件
        /******************************************************************************/
        private TcpListener TcpListener_Print = null;
        private TcpListener TcpListener_Monitor = null;
        private TcpClient TcpClient_Print = null;
        /// <summary>
        /// Written by the accept loop and read by the send methods, usually from other threads.
        /// </summary>
        private TcpClient TcpClient_Monitor = null;

        /******************************************************************************/
        // 副程式 - TCP Server
        /******************************************************************************/
        public void TCPServer()
        {
            TcpListener_Print = new TcpListener(IPAddress.Parse("127.0.0.1"), 12682);
            TcpListener_Print.Start();

            TcpListener_Monitor = new TcpListener(IPAddress.Parse("127.0.0.1"), 22682);
            TcpListener_Monitor.Start();

            while (TcpListener_Print != null && TcpListener_Monitor != null)
            {
                try
                {
                    TcpClient_Print = TcpListener_Print.AcceptTcpClient();
                    // This accept waits until a monitor client arrives, so the loop cannot accept
                    // another print client in the meantime.
                    TcpClient_Monitor = TcpListener_Monitor.AcceptTcpClient();
                }
                catch (Exception Server_Ex)
                { }
                // Pause before waiting for the next pair of clients.
                Thread.Sleep(500);
            }
        }

        /******************************************************************************/
        // 副程式 - 等待連線
        /******************************************************************************/
        public void WaitConnected()
        {
            while (true)
            {
                // Connected reflects the last socket operation, so a peer that has gone away can
                // still read as connected here until a send fails.
                if (
                    TcpClient_Print != null &&
                    TcpClient_Print.Connected == true &&
                    TcpClient_Monitor != null &&
                    TcpClient_Monitor.Connected == true)
                    return;

                Thread.Sleep(500);
            }
        }

        /******************************************************************************/
        // 副程式 - 傳送連線訊息
        /******************************************************************************/
        public void SendMsg_Print(string Content)
        {
            // Null or empty content sends nothing.
            if (TcpClient_Print != null &&
                TcpClient_Print.Connected == true &&
                !string.IsNullOrEmpty(Content))
            {
                try
                {
                    NetworkStream TCPStream = TcpClient_Print.GetStream();

                    if (TCPStream.CanWrite == true)
                    {
                        // Encoding.Default uses the system's default code page; each message ends
                        // only with '\r', e.g. "OK" goes out as 'O', 'K', 0x0D.
                        byte[] Buffer = Encoding.Default.GetBytes(Content + '\r');
                        TCPStream.Write(Buffer, 0, Buffer.Length);
                    }
                }
                catch (Exception Server_Ex)
                { }
            }
        }

        /// <summary>
        /// Same as SendMsg_Print but writes to the monitor client.
        /// </summary>
        public void SendMsg_Monitor(string Content)
        {
            if (TcpClient_Monitor != null &&
                TcpClient_Monitor.Connected == true &&
                !string.IsNullOrEmpty(Content))
            {
                try
                {
                    NetworkStream TCPStream = TcpClient_Monitor.GetStream();

                    if (TCPStream.CanWrite == true)
                    {
                        byte[] Buffer = Encoding.Default.GetBytes(Content + '\r');
                        TCPStream.Write(Buffer, 0, Buffer.Length);
                    }
                }
                catch (Exception Server_Ex)
                { }
            }
        }
    }
}
