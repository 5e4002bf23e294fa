/*
 * Checks that MainWindow's pipe server keeps reading after its PipeMessage handler throws. Two
 * clients each send TOP, and handling the first one throws. Both messages must still be recorded,
 * in order.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Threading;
using DalteVel;
using Xunit;

namespace GamingSuite.Tests.GamingHotkey
{
    public class PipeTests
    {
        [Fact]
        public void A_message_whose_handling_fails_does_not_stop_the_pipe_from_taking_the_next()
        {
            // A fresh pipe name for each run keeps this server apart from any other listener.
            string pipeName = "gamingkeyboard_pipe_" + Guid.NewGuid().ToString("N");
            var received = new List<string>();
            var server = new MainWindow.PipeServer();
            server.PipeMessage += message =>
            {
                received.Add(message);
                if (received.Count == 1)
                {
                    throw new InvalidOperationException();
                }
            };
            server.Listen(pipeName);

            for (int sent = 1; sent <= 2; sent++)
            {
                using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
                {
                    client.Connect(2000);
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes("TOP");
                    client.Write(bytes, 0, bytes.Length);
                }
                // Waits up to 40 times 50 ms, about 2 seconds, for this message to be handled.
                for (int i = 0; i < 40 && received.Count < sent; i++)
                {
                    Thread.Sleep(50);
                }
                // the server listens again only after the handler returns
                Thread.Sleep(200);
            }
            Assert.Equal(new[] { "TOP", "TOP" }, received);
        }
    }
}
