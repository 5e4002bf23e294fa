using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using LEDBarController;
using LEDBarLibrary;
using Microsoft.Win32;
using Xunit;

namespace GamingSuite.Tests.LEDBarController
{
    /// <summary>
    /// LEDBarController started as its own program (its Main) on a UI thread of the test process.
    /// Commands reach its window as posted window messages through LEDBarLibrary.MsgSender, the way
    /// GamingCenter sends them; what the bar was told is read from the LED stand-in.
    /// </summary>
    internal sealed class LEDBarProgram : IDisposable
    {
        private const string Title = "PELRAVEL LED Bar Controller";
        private const int WM_CLOSE = 0x0010;
        private readonly Thread ui;
        private MainForm form;

        [DllImport("User32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Starts the program on a fresh LED settings store; setup writes the store before the start.
        /// </summary>
        public LEDBarProgram(Action<RegistryKey> setup = null)
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\LEDBar", false);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\LEDBar"))
            {
                setup?.Invoke(key);
            }
            lock (LEDUtil.Written)
            {
                LEDUtil.Written.Clear();
            }
            Failure = null;
            ui = new Thread(() =>
            {
                try
                {
                    typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
                }
                catch (TargetInvocationException e)
                {
                    Failure = e.InnerException;
                }
            });
            ui.IsBackground = true;
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // A window of an earlier run in this process may linger in the X server until the display
            // is flushed again, so only a live form counts.
            for (int i = 0; i < 200 && (form == null || form.IsDisposed); i++)
            {
                Thread.Sleep(50);
                form = Control.FromHandle(FindWindow(null, Title)) as MainForm;
            }
            Assert.True(form != null, "the program did not start; " + Failure);
            // Returns once the program's message loop runs.
            form.Invoke(new MethodInvoker(() => { }));
        }

        /// <summary>
        /// The exception that ended the program, if one did.
        /// </summary>
        public static Exception Failure;

        public static List<string> Written
        {
            get
            {
                lock (LEDUtil.Written)
                {
                    return new List<string>(LEDUtil.Written);
                }
            }
        }

        public static void Post(int msg, int wParam)
        {
            Assert.True(MsgSender.Send(msg, wParam));
        }

        /// <summary>
        /// Sends a command value as GamingCenter's pages do.
        /// </summary>
        public static void Send(int command)
        {
            Post(LEDBarMsg.GAMIGNCENTER_CMD_LED_RCV_FROM_GC, command);
        }

        /// <summary>
        /// Stores the mode and sends it converted, as GamingCenter's LED page switches modes.
        /// </summary>
        public static void Send(LEDBarMsg.Mode mode)
        {
            LEDBarSetting.SetMode((int)mode);
            Send((int)LEDBarMsg.Convert(mode));
        }

        /// <summary>
        /// Waits until the bar was told these lines one after another, after the first `from` lines.
        /// </summary>
        public static void WaitFor(int from, params string[] lines)
        {
            for (int i = 0; i < 100; i++)
            {
                List<string> written = Written.Skip(from).ToList();
                for (int at = 0; at + lines.Length <= written.Count; at++)
                {
                    if (written.Skip(at).Take(lines.Length).SequenceEqual(lines))
                    {
                        return;
                    }
                }
                Thread.Sleep(50);
            }
            Assert.Fail("not told " + string.Join(", ", lines) + "; told " + string.Join(", ", Written.Skip(from)) + "; " + Failure);
        }

        /// <summary>
        /// True when the bar is told nothing for the given time.
        /// </summary>
        public static bool StaysQuiet(int milliseconds)
        {
            int count = Written.Count;
            Thread.Sleep(milliseconds);
            return Written.Count == count;
        }

        /// <summary>
        /// What the bar is told for a column of one of the program's colormaps (middle row).
        /// </summary>
        public static string ColorAt(string colormap, int column)
        {
            ResourceManager resources = new ResourceManager("LEDBarController.Properties.Resources", typeof(MainForm).Assembly);
            using (Bitmap bitmap = (Bitmap)resources.GetObject(colormap))
            {
                Color c = bitmap.GetPixel(column, bitmap.Height / 2);
                return "SetColor(" + c.R + ", " + c.G + ", " + c.B + ")";
            }
        }

        public bool Visible
        {
            get { return (bool)form.Invoke(new Func<bool>(() => form.Visible)); }
        }

        /// <summary>
        /// A power event, handed to the form's handler on its thread (Mono raises none).
        /// </summary>
        public void Power(PowerModes mode)
        {
            MethodInfo handler = typeof(MainForm).GetMethod("SystemEvents_PowerModeChanged", BindingFlags.Instance | BindingFlags.NonPublic);
            form.Invoke(new MethodInvoker(() => handler.Invoke(form, new object[] { null, new PowerModeChangedEventArgs(mode) })));
        }

        /// <summary>
        /// Closes the window as Windows would; true when the program has ended.
        /// </summary>
        public bool Close()
        {
            if (ui.IsAlive)
            {
                MsgSender.Send(WM_CLOSE, 0);
            }
            return ui.Join(10000);
        }

        public void Dispose()
        {
            Close();
            Assert.Null(Failure);
        }
    }
}
