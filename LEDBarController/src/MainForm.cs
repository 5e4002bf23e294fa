/*
 * Hosts the controller in a hidden form whose window handle receives command messages and session
 * notifications. The constructor sets up the LED bar through CmdReceiver, then subscribes to power
 * events and registers for session-change notifications. From then on, window messages and power
 * events become Receive or ChangeStatus calls: suspend and console disconnect stop all effects,
 * while resume and reconnect reapply the saved mode. Closing releases the single-instance mutex,
 * closes the receiver and removes both subscriptions.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Resources;
using LEDBarLibrary;

namespace LEDBarController
{
    public partial class MainForm : Form
    {
        private const int WS_EX_TRANSPARENT = 0x20;
        private const int WTS_CONSOLE_CONNECT = 0x1;
        private const int WTS_CONSOLE_DISCONNECT = 0x2;
        /// <summary>
        /// Private message number on which LED commands arrive; wParam carries the command value.
        /// </summary>
        private const int WM_CMD_EVENT = 0x04AB;

        enum Status
        {
            None,
            Connected,
            Disconnect
        }

        CmdReceiver Receiver = new CmdReceiver();

        /// <summary>
        /// Starts as Connected, so a resume before any session event reapplies the mode.
        /// </summary>
        private Status CurStatus = Status.Connected;

        public MainForm()
        {
            InitializeComponent();

            this.Visible = false;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;

            // The bar is set up before notifications are registered, so no event reaches the
            // receiver earlier.
            Receiver.Init();
            Init();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                createParams.ExStyle |= WS_EX_TRANSPARENT;

                return createParams;
            }
        }

        private void Init()
        {
            Microsoft.Win32.SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
            // Reading Handle creates the window if needed; flag 0 asks for this session's
            // notifications only.
            WtsAPI.WTSRegisterSessionNotification(this.Handle, 0);

        }


        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Resume)
            {
                // While the console is disconnected a resume does nothing, and the later connect
                // message reapplies the mode.
                if (CurStatus == Status.Connected)
                {
                    // Software control is re-enabled before ChangeStatus reapplies the mode, the
                    // same order CmdReceiver.Init uses.
                    LEDUtil.EnableSWControl();

                    Receiver.ChangeStatus(true);
                }
            }
            else if (e.Mode == PowerModes.Suspend)
            {
                Receiver.ChangeStatus(false);
            }
        }



      

        public static void FreeMutex()
        {
            // Exceptions from disposing the mutex are swallowed so closing continues.
            try
            {
                if (Program.mutex != null)
                {
                    Program.mutex.Dispose();
                }
            }catch(Exception)
            {

            }
            
        }

        protected override void DefWndProc(ref Message m)
        {
            // Only messages that reach default processing are seen here, and the handled ones are
            // not passed to the base.
            switch (m.Msg)
            {
                case WtsAPI.WM_WTSSESSION_CHANGE:
                    // WParam holds the session event code; only console connect and disconnect are
                    // acted on, and other codes are consumed without effect.
                    int value = m.WParam.ToInt32();
                    if (value == WTS_CONSOLE_CONNECT)
                    {
                        CurStatus = Status.Connected;
                        Receiver.ChangeStatus(true);
                    }
                    else if (value == WTS_CONSOLE_DISCONNECT)
                    {
                        CurStatus = Status.Disconnect;
                        Receiver.ChangeStatus(false);
                    }
                    break;
                case WM_CMD_EVENT:

                    try
                    {
                        var CommandValue = m.WParam;
                        // ToInt32 throws OverflowException for a 64-bit value that does not fit,
                        // and the catch swallows it.
                        int cmdVal = CommandValue.ToInt32();
                        Receiver.Receive(cmdVal);
                    }
                    catch(Exception)
                    {

                    }


                    break;
          
                default:
                    base.DefWndProc(ref m);
                    break;
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Releasing the mutex first lets a new instance start even if closing the receiver
            // throws.
            FreeMutex();

            Receiver.Close();
            Microsoft.Win32.SystemEvents.PowerModeChanged -= new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
            WtsAPI.WTSUnRegisterSessionNotification(this.Handle);
        }

        /// <summary>
        /// The first call creates the handle but keeps the form invisible. This keeps the hidden
        /// form able to receive messages from the start. A later show (Application.Run's) is undone
        /// at once, so the form has loaded, which timers need under Mono, but never stays visible.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (!this.IsHandleCreated)
            {
                this.CreateHandle();
                value = false;
            }
            base.SetVisibleCore(value);
            if (value)
            {
                base.SetVisibleCore(false);
            }
        }
    }
}
