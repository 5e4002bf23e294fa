/*
 * Runs the main window of a single-instance hotkey tool. On load it either hands control to a copy
 * that is already running, or it reads the saved entries, builds the tab pages and starts a global
 * keyboard hook. Key events from the hook and key names from the pages go into whichever text box
 * DataCenter.Focus_Item names. DataCenter holds the shared state: focus, byte counts, the hook
 * buffer and the entry lists. A named pipe and a registered window message let other processes
 * bring the window forward, and a polling thread keeps the on/off switch in step with a Lock value
 * in a config file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Threading;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.IO;
using System.IO.Pipes;

namespace DalteVel
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Page controls shared by the tab and key handlers. Each stays null until Init_All_Pages
        /// creates it. The hotkeys and smart pages stay null for good when their tab is hidden.
        /// </summary>
        public UC_Page_Hotkeys _UC_Page_Hotkeys = null;
        public UC_Page_Windows _UC_Page_Windows = null;
        public UC_Page_Login _UC_Page_Login = null;
        public UC_Page_Smart _UC_Page_Smart = null;
        public UC_Page_ShowAll _UC_Page_ShowAll = null;
        public UC_Page_Hotkeys_List _UC_Page_Hotkeys_List = null;
        /// <summary>
        /// RunThread loops only while this field refers to the thread that runs it. Replacing or
        /// clearing the reference lets the loop end after its current 100 ms pass.
        /// </summary>
        private Thread _RunThread;

        //將應用程序引用到另一個進程中
        private const int HWND_BROADCAST = 0xFFFF;
        /// <summary>
        /// PostMessage only queues the message and returns at once, so Window_Loaded can exit the
        /// process right after broadcasting.
        /// </summary>
        [DllImport("user32")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);
        /// <summary>
        /// Every process that registers the same string gets the same message number for the
        /// session. That is how the first instance's WndProc recognises a broadcast from a second
        /// one.
        /// </summary>
        [DllImport("user32")]
        public static extern int RegisterWindowMessage(string message);
        /// <summary>
        /// Computed once when the class is first used, from the same string in both the sending and
        /// the receiving instance, so both hold the same value.
        /// </summary>
        private static readonly int WM_SHOWAPP = RegisterWindowMessage("WM_SHOWAPP_MSIGAMINGHOTKEY");

        /// <summary>
        /// Kept in a field so the pipe listener lives as long as the window.
        /// </summary>
        MainWindow.PipeServer _pipeServer = null;

        /// <summary>
        /// The pipe is opened under a fixed name, and each message it receives is passed to
        /// PipesMessageHandler. The window-message hook has to wait for SourceInitialized, below.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();            
            SourceInitialized += new EventHandler(MainWindow_SourceInitialized);

            _pipeServer = new PipeServer();
            _pipeServer.PipeMessage += new MainWindow.DelegateMessage(PipesMessageHandler);           
            _pipeServer.Listen("gamingkeyboard_pipe");
        }
        #region Pipes
        /// <summary>
        /// Inbound-only named pipe server with a single slot. Each client connection is read once,
        /// reported through PipeMessage and closed, and then a fresh server starts waiting on the
        /// same name.
        /// </summary>
        public class PipeServer
        {
            /// <summary>
            /// Raised from the connection callback, which runs on a thread-pool thread rather than
            /// the UI thread. Subscribers must marshal to the dispatcher before touching controls,
            /// as PipesMessageHandler does.
            /// </summary>
            public event DelegateMessage PipeMessage;
            /// <summary>
            /// Remembered so that the callback and its error path can create a new server under the
            /// same name.
            /// </summary>
            private string _pipeName;
            /// <summary>
            /// Set by Listen and set back to null by Relese.
            /// </summary>
            private NamedPipeServerStream pipeServer = null;

            public PipeServer()
            {
            }
            //創建指定接收消息的PipeServer
            public void Listen(string PipeName)
            {
                // Any exception while the server is created or its wait is started is swallowed.
                // The method then returns with no listener running, and the caller gets no signal.
                try
                {
                    _pipeName = PipeName;
                    // One instance, inbound and byte mode: only one client can be connected at a
                    // time. The Asynchronous option is asked for so that the connection wait can
                    // run through BeginWaitForConnection.
                    pipeServer = new NamedPipeServerStream(_pipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                    // The stream itself is passed as the async state, so the callback ends the
                    // wait on, and closes, the exact instance that was waiting.
                    pipeServer.BeginWaitForConnection(WaitForConnectionCallBack, pipeServer);//開啟異步連接   
                }
                catch (Exception e)
                {
                    return;
                }
            }

            //通知釋放PipeServer     
            public void Relese()
            {
                // A second call finds the field null and does nothing.
                if (pipeServer != null)
                {
                    pipeServer.Close();
                    pipeServer.Dispose();
                    pipeServer = null;
                }
            }
            //接收消息
            private void WaitForConnectionCallBack(IAsyncResult iar)
            {
                try
                {
                    // Taken from the async state rather than the field, so the wait that completed
                    // is ended on its own stream.
                    NamedPipeServerStream pipeServer = (NamedPipeServerStream)iar.AsyncState;//獲取傳輸對象         
                    pipeServer.EndWaitForConnection(iar);//結束異步等待        
                    byte[] buffer = new byte[255];//接收消息        
                    // One Read of at most 255 bytes, so a longer message is cut off. The unused
                    // tail of the zero-filled buffer decodes as '\0' characters. For example, a
                    // client that sends "TOP" gives "TOP" followed by 252 '\0', which the cut
                    // below reduces to "TOP".
                    pipeServer.Read(buffer, 0, 255);
                    string message = System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);
                    // Sometimes there is some extra junk after the \0 that causes problems with matching the exact string
                    // So, remove \0 and everything after:
                    if (message.IndexOf("\0") > -1) message = message.Remove(message.IndexOf("\0"));
                    //把消息推送到界面顯示          
                    PipeMessage(message);
                    //處理接收到的消息
                    pipeServer.Close();//關閉此次連接         
                    pipeServer = null;//釋放pipeServer資源             
                    //重新異步等待監聽        
                    pipeServer = new NamedPipeServerStream(_pipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                    // A closed stream can't be reused, so a new server is made for the next client
                    // and waits in the same way, keeping the name served.
                    pipeServer.BeginWaitForConnection(WaitForConnectionCallBack, pipeServer);
                }
                catch (Exception e)
                {
                    // A failed connection is closed and the next one awaited, as after a message;
                    // only a server that Relese closed stays closed.
                    if (!(e is ObjectDisposedException))
                    {
                        ((NamedPipeServerStream)iar.AsyncState).Close();
                        // Listening starts again under the stored name. If Listen fails, it
                        // returns quietly and no further wait is started.
                        Listen(_pipeName);
                    }
                    return;
                }
            }

        }
        //定義一個委託，或者事件
        public delegate void DelegateMessage(string Reply);

        /// <summary>
        /// 這個事件就是處理pipeServer中新增消息的時間
        /// 當然外面界面是不會直接監聽pipeServer的
        /// </summary>
        /// <param name="message"></param>
        private void PipesMessageHandler(string message)
        {
            //如果反饋的消息是這個，那麼就讓界面窗口顯示在最頂端
            if (message == "TOP")
            {
                // The activation is posted through the window's dispatcher because this handler
                // runs on the pipe callback's thread. The match is exact and case-sensitive, so
                // "top" or "TOP " does nothing.
                this.Dispatcher.BeginInvoke(new Action(() => this.Activate()));
            }
        }

        #endregion
        //程式已經運行情況下，前置窗口
        void MainWindow_SourceInitialized(object sender, EventArgs e)
        {
            // A native window handle exists only from SourceInitialized on, which is why the hook
            // is added here and not in the constructor.
            IntPtr handle = (new WindowInteropHelper(this)).Handle;
            // Puts WndProc into the window's message chain, so a message broadcast by a second
            // instance reaches this one.
            HwndSource.FromHwnd(handle).AddHook(new HwndSourceHook(WndProc));
        }


        /// <summary>
        /// 系統消息處理
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only the registered show message is acted on. Every message, this one included, is
            // left to normal processing: handled stays false and zero is returned.
            if (msg == WM_SHOWAPP)
            {
                this.ShowInTaskbar = false;
                this.Show();
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// The single-instance check runs once the window is loaded. A second copy broadcasts
        /// WM_SHOWAPP and exits at once with code 0, without building any page or hook.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (Check_Running())//已有其他執行緒存在
            {
                PostMessage((IntPtr)HWND_BROADCAST, WM_SHOWAPP, IntPtr.Zero, IntPtr.Zero);
                Environment.Exit(0);
            }
            else
            {
                // ShowInTaskbar stays off while the pages are built and the window is hidden, and
                // is turned back on afterwards. The window starts hidden; WndProc's handling of
                // WM_SHOWAPP is one way it is shown again.
                this.ShowInTaskbar = false;
                Init_All_Pages();
                this.Hide();
                this.ShowInTaskbar = true;
                // The hook is enabled first, then both global handlers are attached. Those
                // handlers act only on state kept in DataCenter.
                KeyboardHook.Enabled = true;
                KeyboardHook.GlobalKeyDown += new EventHandler<KeyboardHook.KeyEventArgs>(KeyboardHook_GlobalKeyDown);
                KeyboardHook.GlobalKeyUp += new EventHandler<KeyboardHook.KeyEventArgs>(KeyboardHook_GlobalKeyUp);
            }
        }
        
        //平移
        private void Thumb_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is held down, which is why it sits in the
            // thumb's preview button-down handler.
            this.DragMove();
        }

        //擷取 Key 
        #region "Keyboard Event Trigger"

        void KeyboardHook_GlobalKeyUp(Object sender, KeyboardHook.KeyEventArgs e)
        {
            // Commits a recorded chord on key release. SetSpecialKey fills
            // DataCenter.List_HookBuffer while keys are pressed. This handler charges the chord's
            // size against the focused row's byte budget, writes the chord into the row's value
            // box and empties the buffer. It acts only while the definition box has focus and no
            // message box is open.
            if (DataCenter.Focus_Item == "Textbox_DefKey")
            {
                if (DataCenter.NoMessageWait == true)
                {
                    //計算容量                 
                    int _byteCount = DataCenter.byteCount[Convert.ToInt32(DataCenter.Focus_Index)];
                    // Cost of the buffered chord: two or more entries cost one per entry plus one,
                    // and a single entry costs 3 when any modifier is held, otherwise 1. An empty
                    // buffer adds nothing. For example, a row at 10 with buffer ["A","B"] goes to
                    // 10 + 2 + 1 = 13.
                    if (DataCenter.List_HookBuffer.Count > 1)
                    {
                        _byteCount = _byteCount + DataCenter.List_HookBuffer.Count + 1;
                    }
                    else if (DataCenter.List_HookBuffer.Count == 1)
                    {
                        //最後一個是否為大寫
                        if (DataCenter.pressLCtrl || DataCenter.pressLShift || DataCenter.pressLAlt || DataCenter.pressRCtrl || DataCenter.pressRShift || DataCenter.pressRAlt)
                            _byteCount = _byteCount + 3;
                        else
                            _byteCount++;
                    }

                    // The test is strictly less than maxBytes, so a total equal to the limit is
                    // refused like a larger one. The stored count changes only on the accepted
                    // path.
                    if (_byteCount < DataCenter.maxBytes) //小於最大值
                    {
                        //儲存容量資訊
                        DataCenter.byteCount[Convert.ToInt32(DataCenter.Focus_Index)] = _byteCount;

                        // The buffered entries are joined with '+': ["A","B"] gives "A+B", and a
                        // single entry such as "LCTRL+A" is kept as it is.
                        DataCenter.DefineOutput = string.Empty;
                        foreach (string _StringBuffer in DataCenter.List_HookBuffer)
                        {
                            if (DataCenter.DefineOutput == string.Empty)
                                DataCenter.DefineOutput = _StringBuffer;
                            else
                                DataCenter.DefineOutput = DataCenter.DefineOutput + "+" + _StringBuffer;
                        }

                        if (DataCenter.DefineOutput != string.Empty)
                        {
                            // The first chord fills an empty value box, and later chords are
                            // appended after ", ": "A+B" then "C" gives "A+B, C". The caret is
                            // then moved to the end of the text.
                            if (DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].TextBox_Hotkeys_Value.Text.Length == 0)
                                DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].TextBox_Hotkeys_Value.Text = DataCenter.DefineOutput;
                            else if (DataCenter.byteCount[Convert.ToInt32(DataCenter.Focus_Index)] < DataCenter.maxBytes)
                                DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].TextBox_Hotkeys_Value.Text = DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].TextBox_Hotkeys_Value.Text + ", " + DataCenter.DefineOutput;
                            DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].TextBox_Hotkeys_Value.CaretIndex = DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].TextBox_Hotkeys_Value.Text.Length;
                        }

                        // Apply is enabled, and ComboBoxSelect slot 8 set to 1, only when the row
                        // has both a hotkey and a value.
                        if (DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].TextBox_Hotkeys_Key.Text != string.Empty &&
                            DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].TextBox_Hotkeys_Value.Text != string.Empty)
                        {
                            _UC_Page_Hotkeys.Button_Hotkeys_Apply.IsEnabled = true;
                            DataCenter.ComboBoxSelect[8] = 1;
                        }

                    }
                    else
                    {
                        // NoMessageWait is cleared while the modal box is open, so every handler
                        // here that checks it ignores key events arriving meanwhile. It is
                        // restored afterwards. The chord is not stored and the count does not
                        // change, but the buffer is still emptied below, as after a stored chord.
                        DataCenter.NoMessageWait = false;
                        MessageBox.Show((string)FindResource("ML_MaxLimit"), _UC_Page_Hotkeys._MainWindow.Title, MessageBoxButton.OK);
                        DataCenter.NoMessageWait = true;
                    }

                    //清除
                    DataCenter.List_HookBuffer.Clear();
                }
            }
        }

        /// <summary>
        /// A new KeyboardCenter is made for each key press. A key goes to Analysis_InputKey only
        /// when hotkeys are on, no input box has focus and stop_hook is false. A true result marks
        /// the event as handled.
        /// </summary>
        void KeyboardHook_GlobalKeyDown(Object sender, KeyboardHook.KeyEventArgs e)
        {
            KeyboardCenter _func = new KeyboardCenter();
            // The PrintScreen flag is set before and apart from every other check, so it is set
            // even while hotkeys are off or a box has focus.
            if (e.Key == System.Windows.Input.Key.Snapshot)
                DataCenter.snapshot = true;

            if (DataCenter.HotKeys_Status)
            {
                if (DataCenter.Focus_Item == string.Empty)
                {
                    if (!DataCenter.stop_hook)
                    {
                        if (_func.Analysis_InputKey(e.Key.ToString()))
                        {
                            e.Handled = true; //將事件標記為已處理
                        }

                    }
                }
            }
        }

        #endregion


        //呼叫驅動程式
        void RunThread()
        {
            // Polling loop that keeps the on/off switch matched to the Lock value in
            // Hotkey\\Hotkeys.cfg. Set_Hotkeys_Status writes that value as "0" for on and "1" for
            // off.
            Thread thread = Thread.CurrentThread;
            while (thread == _RunThread)
            {
                Thread.Sleep(100);
                try
                {
                    //驅動程式檢測
                    string _check_hotkey = DataCenter._IniProcessor.getKeyValue("FUN", "Lock", "0", "Hotkey\\Hotkeys.cfg");
                    // Equal numbers mean the file disagrees with the state in memory. For example,
                    // hotkeys on (1) with Lock read as "1" gives 1 == 1, so Set_Switch_Status
                    // turns hotkeys off and, when HotKeys_Support is set, writes "1". The next
                    // pass then compares 0 with 1 and does nothing. A Lock value that is not a
                    // number throws FormatException and goes to the catch.
                    if (Convert.ToInt32(DataCenter.HotKeys_Status) == Convert.ToInt32(_check_hotkey))
                    {
                        // The toggle is posted to the UI thread because it writes a RadioButton.
                        // BeginInvoke does not wait, so the loop goes straight back to sleeping.
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new SwitchLocks(this.Set_Switch_Status));
                    }
                }
                catch (Exception ex)
                {
                    // Any other exception is printed to the console, and the loop carries on with
                    // its next pass.
                    if (!(ex is ThreadAbortException))
                    {
                        string _Debug_message = string.Format("Exception : {0}", ex.Message);
                        Console.WriteLine(_Debug_message);
                    }
                }
            }

        }

        #region "Hotkeys Switch"        

        /// <summary>
        /// Parameterless delegate type used to post Set_Switch_Status through
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void SwitchLocks();
        internal void Set_Switch_Status()
        {
            Set_Hotkeys_Status(!DataCenter.HotKeys_Status);
        }

        /// <summary>
        /// Sets the shared flag and the switch control, and writes the Lock value only when
        /// HotKeys_Support is true: status true writes "0" and false writes "1". It touches a
        /// control, so code on other threads must reach it through the dispatcher, as RunThread
        /// does.
        /// </summary>
        internal void Set_Hotkeys_Status(bool status)
        {
            DataCenter.HotKeys_Status = status;
            this.RadioButton_Hotkeys_Switch.IsChecked = status;

            if (DataCenter.HotKeys_Support)
            {
                if (status)
                    DataCenter._IniProcessor.setKeyValue("FUN", "Lock", "0", "Hotkey\\Hotkeys.cfg");
                else
                    DataCenter._IniProcessor.setKeyValue("FUN", "Lock", "1", "Hotkey\\Hotkeys.cfg");
            }
        }

        //開關
        private void RadioButton_Hotkeys_Switch_Click(object sender, RoutedEventArgs e)
        {
            // Focus is cleared before the toggle, so no text box keeps taking key names. The lock
            // command goes to the service only when hotkeys are supported, after
            // Set_Hotkeys_Status has written the Lock value.
            DataCenter.Focus_Item = string.Empty;
            DataCenter.Focus_Index = string.Empty;
            Set_Hotkeys_Status(!DataCenter.HotKeys_Status);
            if (DataCenter.HotKeys_Support)
                DataCenter._ServiceClient.Execute(ServiceCommand.WM_SET_LOCK);
        }

        #endregion

        //頁面切換
        private void RadioButton_TabPage_Checked(object sender, RoutedEventArgs e)
        {
            // Switching pages also clears focus, then replaces the single child of Canvas_Sub
            // according to the sender's Name. An unknown name leaves the canvas empty.
            DataCenter.Focus_Item = string.Empty;
            DataCenter.Focus_Index = string.Empty;
            Canvas_Sub.Children.Clear();
            switch ((sender as RadioButton).Name)
            {
                case "RadioButton_Tab_Hotkeys": Canvas_Sub.Children.Add(_UC_Page_Hotkeys); break;
                case "RadioButton_Tab_Windows": Canvas_Sub.Children.Add(_UC_Page_Windows); break;
                case "RadioButton_Tab_Login": Canvas_Sub.Children.Add(_UC_Page_Login); break;
                case "RadioButton_Tab_Smart": Canvas_Sub.Children.Add(_UC_Page_Smart); break;
                default: break;
            }
        }

        //關閉主視窗
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Closing only hides the window. The process, keyboard hook, pipe listener and polling
            // thread keep running, and ShowInTaskbar is turned back on.
            DataCenter.Focus_Item = string.Empty;
            DataCenter.Focus_Index = string.Empty;
            this.Visibility = System.Windows.Visibility.Hidden;
            Hide();
            this.ShowInTaskbar = true;
        }


        #region 熱鍵中加入 Special Key 
        /// <summary>
        /// Takes a key name from the pages. When the definition box has focus, the key, with any
        /// held modifiers, is queued into DataCenter.List_HookBuffer for KeyboardHook_GlobalKeyUp
        /// to commit. Otherwise the key becomes the trigger of the focused hotkey, windows, open,
        /// login or smart field, after a check that it is not already in use.
        /// </summary>
        public void SetSpecialKey(String eString)
        {
            if (DataCenter.Focus_Item == "Textbox_DefKey")
            {
                if (DataCenter.NoMessageWait == true)
                {
                    string key=string.Empty;
                    // GetDefKeyString adds the held modifiers in front: A with left Ctrl held
                    // gives "LCTRL+A".
                    key = GetDefKeyString(eString,ref DataCenter.byteCount[Convert.ToInt32(DataCenter.Focus_Index)]);

                    //會三個BYTE時才可加入List
                    int _byteCount = DataCenter.byteCount[Convert.ToInt32(DataCenter.Focus_Index)] + 1;
                    // The admission test uses the row's stored count plus one. With maxBytes 32, a
                    // stored 30 gives 31 < 32 and the key is queued. A stored 31 gives 32, which
                    // is refused: the buffer is cleared and the limit message shown.
                    if (_byteCount < DataCenter.maxBytes)
                    {
                        //Ctrl, Shift, Alt必須分開，因組合內容太多
                        if (key.IndexOf("+")<0)
                        {
                            //多於3個就不加入了
                            if (DataCenter.List_HookBuffer.Count < 3)
                                DataCenter.List_HookBuffer.Add(key);
                        }
                        else
                        {
                            // A chord with modifiers is queued only into an empty buffer. Plain
                            // keys are queued while fewer than three entries are present, so a
                            // plain key can still follow a chord, and extra keys are dropped
                            // without any message.
                            if (DataCenter.List_HookBuffer.Count < 1)
                                DataCenter.List_HookBuffer.Add(key);   
                        }                    
                    }
                    else
                    {
                        //清除
                        DataCenter.List_HookBuffer.Clear();
                        DataCenter.NoMessageWait = false;
                        MessageBox.Show((string)FindResource("ML_MaxLimit"), _UC_Page_Hotkeys._MainWindow.Title, MessageBoxButton.OK);
                        DataCenter.NoMessageWait = true;
                    }

                    // The row's delete button is enabled and restyled whether or not the key was
                    // queued.
                    DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].Button_Delete.IsEnabled = true;
                    DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].Button_Delete.Style = (Style)DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].Button_Delete.FindResource("Button_Delete");
                }
            }
            else
            {
                // Trigger assignment. A key that matches the DPI or Macro key in
                // Mouse\\Setting.cfg, or that is already in DataCenter.List_Hotkeys_Input, is
                // refused with the already-set message and nothing changes, even when it is the
                // focused field's own current key.
                if (DataCenter.NoMessageWait == true)
                {
                    //可使用檢查
                    bool _str_exit = false;
                    string _Check_string_1 = DataCenter._IniProcessor.getKeyValue("DPI", "Key", "0", "Mouse\\Setting.cfg");
                    string _Check_string_2 = DataCenter._IniProcessor.getKeyValue("Macro", "Key", "0", "Mouse\\Setting.cfg");                    

                    if ((_Check_string_1 == eString) || (_Check_string_2 == eString))
                    {
                        if (DataCenter.NoMessageWait == true)
                        {
                            DataCenter.NoMessageWait = false;
                            MessageBox.Show((string)FindResource("ML_AlreadySet"), this.Title, MessageBoxButton.OK);
                            DataCenter.NoMessageWait = true;
                        }
                        _str_exit = true;
                    }
                    else
                    {
                        foreach (string _string in DataCenter.List_Hotkeys_Input)
                        {
                            string _Check_string = _string;
                            if (_Check_string == eString)
                            {
                                if (DataCenter.NoMessageWait == true)
                                {
                                    DataCenter.NoMessageWait = false;
                                    MessageBox.Show((string)FindResource("ML_AlreadySet"), this.Title, MessageBoxButton.OK);
                                    DataCenter.NoMessageWait = true;
                                }

                                _str_exit = true;
                                break;
                            }
                        }
                    }
                    // No conflict was found. The loop below looks in the list for the focused
                    // field's current trigger, read from the field that Focus_Item and Focus_Index
                    // point at, so that it can be swapped out.
                    if (_str_exit == false)
                    {
                        bool _str_add = false;
                        foreach (string _string in DataCenter.List_Hotkeys_Input)
                        {
                            string _Check_string = _string;
                            if (DataCenter.Focus_Item == "Textbox_Hotkey")
                            {
                                // Remove then Add drops the old key and puts the new one at the
                                // end of the list, keeping one list entry per field. The break
                                // right after ends the loop before it steps over the changed
                                // collection.
                                if (_Check_string == DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].TextBox_Hotkeys_Key.Text)
                                {
                                    //移除 
                                    DataCenter.List_Hotkeys_Input.Remove(_Check_string);

                                    //新增
                                    DataCenter.List_Hotkeys_Input.Add(eString);

                                    //修改
                                    DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].TextBox_Hotkeys_Key.Text = eString;
                                    DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].TextBox_Hotkeys_Key.CaretIndex = DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].TextBox_Hotkeys_Key.Text.Length;
                                    _UC_Page_Hotkeys.Button_Hotkeys_Apply.IsEnabled = true;
                                    // ComboBoxSelect slot 8 is set next to the hotkeys Apply
                                    // button here and on the other hotkeys paths.
                                    DataCenter.ComboBoxSelect[8] = 1;

                                    _str_add = true;
                                    break;
                                }

                            }
                            else if (DataCenter.Focus_Item == "Textbox_WindowsKey")
                            {
                                // Same swap for a windows-key row; only the windows Apply button
                                // is enabled.
                                if (_Check_string == DataCenter._UC_Page_Windows_Item[Convert.ToInt32(DataCenter.Focus_Index)].Textbox_Windows_Keys.Text)
                                {
                                    //移除
                                    DataCenter.List_Hotkeys_Input.Remove(_Check_string);

                                    //新增
                                    DataCenter.List_Hotkeys_Input.Add(eString);

                                    //修改
                                    DataCenter._UC_Page_Windows_Item[Convert.ToInt32(DataCenter.Focus_Index)].Textbox_Windows_Keys.Text = eString;
                                    DataCenter._UC_Page_Windows_Item[Convert.ToInt32(DataCenter.Focus_Index)].Textbox_Windows_Keys.CaretIndex = DataCenter._UC_Page_Windows_Item[Convert.ToInt32(DataCenter.Focus_Index)].Textbox_Windows_Keys.Text.Length;
                                    _UC_Page_Windows.Button_Windows_Apply.IsEnabled = true;

                                    _str_add = true;
                                    break;
                                }
                            }
                            else if (DataCenter.Focus_Item == "Textbox_OpenKey")
                            {
                                // The open field is a single item, so no Focus_Index is used here.
                                if (_Check_string == DataCenter._UC_Page_Windows_Open_Item.TextBox_Open_Key.Text)
                                {
                                    //移除
                                    DataCenter.List_Hotkeys_Input.Remove(_Check_string);

                                    //新增
                                    DataCenter.List_Hotkeys_Input.Add(eString);

                                    //修改
                                    DataCenter._UC_Page_Windows_Open_Item.TextBox_Open_Key.Text = eString;
                                    DataCenter._UC_Page_Windows_Open_Item.TextBox_Open_Key.CaretIndex = DataCenter._UC_Page_Windows_Open_Item.TextBox_Open_Key.Text.Length;
                                    _UC_Page_Windows.Button_Windows_Apply.IsEnabled = true;

                                    _str_add = true;
                                    break;
                                }
                            }
                            else if (DataCenter.Focus_Item == "Textbox_LoginKey")
                            {
                                // The login page has one key box, which is read directly from the
                                // page.
                                if (_Check_string == _UC_Page_Login.TextBox_Hotkey_Text.Text)
                                {
                                    //移除
                                    DataCenter.List_Hotkeys_Input.Remove(_Check_string);

                                    //新增
                                    DataCenter.List_Hotkeys_Input.Add(eString);

                                    //修改
                                    _UC_Page_Login.TextBox_Hotkey_Text.Text = eString;
                                    _UC_Page_Login.TextBox_Hotkey_Text.CaretIndex = _UC_Page_Login.TextBox_Hotkey_Text.Text.Length;

                                    _UC_Page_Login.Button_Login_Apply.IsEnabled = true;

                                    _str_add = true;
                                    break;
                                }

                            }
                            else if (DataCenter.Focus_Item == "Textbox_SmartKey")
                            {
                                // Same swap for a smart-key row. _UC_Page_Smart exists only when
                                // Check_AppVersion returned true, and its tab is hidden otherwise.
                                if (_Check_string == DataCenter._UC_Page_Smart_Item[Convert.ToInt32(DataCenter.Focus_Index)].Textbox_Smart_Keys.Text)
                                {
                                    //移除
                                    DataCenter.List_Hotkeys_Input.Remove(_Check_string);

                                    //新增
                                    DataCenter.List_Hotkeys_Input.Add(eString);
                                    //修改
                                    DataCenter._UC_Page_Smart_Item[Convert.ToInt32(DataCenter.Focus_Index)].Textbox_Smart_Keys.Text = eString;
                                    DataCenter._UC_Page_Smart_Item[Convert.ToInt32(DataCenter.Focus_Index)].Textbox_Smart_Keys.CaretIndex = DataCenter._UC_Page_Smart_Item[Convert.ToInt32(DataCenter.Focus_Index)].Textbox_Smart_Keys.Text.Length;

                                    _UC_Page_Smart.Button_Smart_Apply.IsEnabled = true;

                                    _str_add = true;
                                    break;
                                }
                            }
                        }
                        // No previous trigger was found, so the key is added as new. When
                        // Focus_Item names none of the five fields, nothing is added or changed.
                        if (_str_add == false)
                        {
                            //判斷是哪個焦點
                            if (DataCenter.Focus_Item == "Textbox_Hotkey")
                            {
                                //新增
                                DataCenter.List_Hotkeys_Input.Add(eString);

                                //修改
                                DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].TextBox_Hotkeys_Key.Text = eString;
                                DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].TextBox_Hotkeys_Key.CaretIndex = DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].TextBox_Hotkeys_Key.Text.Length;
                                // A newly set hotkey row also gets its delete button enabled,
                                // while Apply still needs both a key and a value.
                                DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].Button_Delete.IsEnabled = true;
                                DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].Button_Delete.Style = (Style)DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].Button_Delete.FindResource("Button_Delete");

                                if (DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].TextBox_Hotkeys_Key.Text != string.Empty &&
                                     DataCenter._UC_Page_Hotkeys_Item[Convert.ToInt32(DataCenter.Focus_Index)].TextBox_Hotkeys_Value.Text != string.Empty)
                                {
                                    _UC_Page_Hotkeys.Button_Hotkeys_Apply.IsEnabled = true;
                                    DataCenter.ComboBoxSelect[8] = 1;
                                }


                            }
                            else if (DataCenter.Focus_Item == "Textbox_WindowsKey")
                            {
                                DataCenter.List_Hotkeys_Input.Add(eString);
                                DataCenter._UC_Page_Windows_Item[Convert.ToInt32(DataCenter.Focus_Index)].Textbox_Windows_Keys.Text = eString;
                                DataCenter._UC_Page_Windows_Item[Convert.ToInt32(DataCenter.Focus_Index)].Textbox_Windows_Keys.CaretIndex = DataCenter._UC_Page_Windows_Item[Convert.ToInt32(DataCenter.Focus_Index)].Textbox_Windows_Keys.Text.Length;

                                _UC_Page_Windows.Button_Windows_Apply.IsEnabled = true;
                            }
                            else if (DataCenter.Focus_Item == "Textbox_OpenKey")
                            {
                                DataCenter.List_Hotkeys_Input.Add(eString);
                                DataCenter._UC_Page_Windows_Open_Item.TextBox_Open_Key.Text = eString;
                                DataCenter._UC_Page_Windows_Open_Item.TextBox_Open_Key.CaretIndex = DataCenter._UC_Page_Windows_Open_Item.TextBox_Open_Key.Text.Length;

                                // An open entry needs both a key and a non-empty path label before
                                // Apply is enabled; IsEmpty deals with the label's object content.
                                if (!IsEmpty(DataCenter._UC_Page_Windows_Open_Item.TextBox_Open_Key) && !IsEmpty(DataCenter._UC_Page_Windows_Open_Item.Label_Open_Path))
                                    _UC_Page_Windows.Button_Windows_Apply.IsEnabled = true;

                            }
                            else if (DataCenter.Focus_Item == "Textbox_LoginKey")
                            {
                                DataCenter.List_Hotkeys_Input.Add(eString);

                                _UC_Page_Login.TextBox_Hotkey_Text.Text = eString;
                                _UC_Page_Login.TextBox_Hotkey_Text.CaretIndex = _UC_Page_Login.TextBox_Hotkey_Text.Text.Length;

                                _UC_Page_Login.Button_Login_Apply.IsEnabled = true;
                            }
                            else if (DataCenter.Focus_Item == "Textbox_SmartKey")
                            {
                                DataCenter.List_Hotkeys_Input.Add(eString);
                                DataCenter._UC_Page_Smart_Item[Convert.ToInt32(DataCenter.Focus_Index)].Textbox_Smart_Keys.Text = eString;
                                DataCenter._UC_Page_Smart_Item[Convert.ToInt32(DataCenter.Focus_Index)].Textbox_Smart_Keys.CaretIndex = DataCenter._UC_Page_Smart_Item[Convert.ToInt32(DataCenter.Focus_Index)].Textbox_Smart_Keys.Text.Length;

                                _UC_Page_Smart.Button_Smart_Apply.IsEnabled = true;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        //判斷文字方塊是否空白
        private bool IsEmpty(Object _Object)
        {
            // A TextBox counts as empty when its text is null or "". A Label counts as empty when
            // its content is null or turns into "" through ToString. Any other object, including
            // null itself, counts as empty.
            if (_Object is TextBox)
            {
                if (string.IsNullOrEmpty((_Object as TextBox).Text))
                    return true;
                return false;
            }
            else if (_Object is Label)
            {
                if ((_Object as Label).Content == null)
                    return true;
                else if (string.IsNullOrEmpty((_Object as Label).Content.ToString()))
                    return true;
                return false;
            }
            return true;
        }

        #region HotKeys String 

        /// <summary>
        /// Turns a WPF key event into the name shown in the boxes. A key reported as Key.System, as
        /// happens with Alt held, is named by SystemKey instead. Digit and OEM keys map to the
        /// characters listed, number-pad operators get a "NumPad " prefix and Pause becomes
        /// "Break". Browser, mail, media and volume keys map to "", so callers can get an empty
        /// name. Any other key keeps its enum name: Key.F5 gives "F5".
        /// </summary>
        public string GetHotKeyString(System.Windows.Input.KeyEventArgs e)
        {
            string _keyString = string.Empty;
            _keyString = e.Key.ToString();
            switch (e.Key.ToString())
            {
                case "System": _keyString = e.SystemKey.ToString(); break;

                case "Oem3": _keyString = "`"; break;
                case "D1": _keyString = "1"; break;
                case "D2": _keyString = "2"; break;
                case "D3": _keyString = "3"; break;
                case "D4": _keyString = "4"; break;
                case "D5": _keyString = "5"; break;
                case "D6": _keyString = "6"; break;
                case "D7": _keyString = "7"; break;
                case "D8": _keyString = "8"; break;
                case "D9": _keyString = "9"; break;
                case "D0": _keyString = "0"; break;
                case "OemMinus": _keyString = "-"; break;
                case "OemPlus": _keyString = "="; break;
                case "OemOpenBrackets": _keyString = "["; break;
                case "Oem6": _keyString = "]"; break;
                case "Oem5": _keyString = "\\"; break;
                case "Oem1": _keyString = ";"; break;
                case "OemQuotes": _keyString = "'"; break;
                case "OemComma": _keyString = ","; break;
                case "OemPeriod": _keyString = "."; break;
                case "OemQuestion": _keyString = "/"; break;

                case "Divide": _keyString = "NumPad /"; break;
                case "Multiply": _keyString = "NumPad *"; break;
                case "Subtract": _keyString = "NumPad -"; break;
                case "Add": _keyString = "NumPad +"; break;
                case "Decimal": _keyString = "NumPad ."; break;

                case "Pause": _keyString = "Break"; break;
                case "BrowserHome": _keyString = string.Empty; break;
                case "BrowserSearch": _keyString = string.Empty; break;
                case "LaunchMail": _keyString = string.Empty; break;
                case "MediaStop": _keyString = string.Empty; break;
                case "MediaNextTrack": _keyString = string.Empty; break;
                case "MediaPlayPause": _keyString = string.Empty; break;
                case "MediaPreviousTrack": _keyString = string.Empty; break;
                case "VolumeMute": _keyString = string.Empty; break;
                case "VolumeDown": _keyString = string.Empty; break;
                case "VolumeUp": _keyString = string.Empty; break;
                default: break;
            }
            return _keyString;
        }


        /// <summary>
        /// Adds the held modifiers, but only while no message box is open. Prefixes are added
        /// starting from RALT, so the final order is LCTRL, LSHIFT, LALT, RCTRL, RSHIFT, RALT, then
        /// the key. Left Ctrl and right Shift with A gives "RSHIFT+A", then "LCTRL+RSHIFT+A". A
        /// media key that maps to "" gives just "LCTRL+".
        /// </summary>
        public string GetDefKeyString(System.Windows.Input.KeyEventArgs e)
        {
            string _result = string.Empty;
            _result = GetHotKeyString(e);

            if (DataCenter.NoMessageWait == true)
            {
                if (DataCenter.pressLCtrl || DataCenter.pressLShift || DataCenter.pressLAlt || DataCenter.pressRCtrl || DataCenter.pressRShift || DataCenter.pressRAlt)
                {
                    if (DataCenter.pressRAlt)
                        _result = "RALT+" + _result;
                    if (DataCenter.pressRShift)
                        _result = "RSHIFT+" + _result;
                    if (DataCenter.pressRCtrl)
                        _result = "RCTRL+" + _result;
                    if (DataCenter.pressLAlt)
                        _result = "LALT+" + _result;
                    if (DataCenter.pressLShift)
                        _result = "LSHIFT+" + _result;
                    if (DataCenter.pressLCtrl)
                        _result = "LCTRL+" + _result;
                }
            }
            return _result;
        }



        /// <summary>
        /// Same prefixing as the overload above, for a key name that is already a string, as
        /// SetSpecialKey passes in.
        /// </summary>
        public string GetDefKeyString(string eString,ref int byteCount)
        {
            string _result = string.Empty;
            _result = eString;

            if (DataCenter.NoMessageWait == true)
            {
                if (DataCenter.pressLCtrl || DataCenter.pressLShift || DataCenter.pressLAlt || DataCenter.pressRCtrl || DataCenter.pressRShift || DataCenter.pressRAlt)
                {
                    if (DataCenter.pressRAlt)
                        _result = "RALT+" + _result;
                    if (DataCenter.pressRShift)
                        _result = "RSHIFT+" + _result;
                    if (DataCenter.pressRCtrl)
                        _result = "RCTRL+" + _result;
                    if (DataCenter.pressLAlt)
                        _result = "LALT+" + _result;
                    if (DataCenter.pressLShift)
                        _result = "LSHIFT+" + _result;
                    if (DataCenter.pressLCtrl)
                        _result = "LCTRL+" + _result;
                }
            }
            return _result;
        }
        #endregion

        #region APP相關

        #region 程式是否運行
        private bool Check_Running()
        {
            // Counts the processes with this exact name. The running copy counts as one of them,
            // so more than one means another copy is already up.
            Process[] processes = Process.GetProcessesByName("GamingHotkey");
            if (processes.Length > 1)
                return true;
            else
            {
                processes =null;
                return false;
            }
        }

        #endregion


        #region APP 是否存在

        /// <summary>
        /// 檢查更新時間 LiveUpdate :  6.0.019
        /// </summary>
        private bool Check_AppVersion()
        {
            // Reads four AppVersion values under HKLM and sets one DataCenter flag for each
            // component whose version is high enough. It returns true when any of the four flags
            // is true. The method only ever sets flags, never clears them, so a flag already true
            // from before also counts.
            bool _returnValue = false;

            //64 bits
            string CommandCenterKey = string.Empty;
            string GamingAppKey = string.Empty;
            string LiveUpdateKey = string.Empty;
            string FastbootKey = string.Empty;
            // On 64-bit Windows the values are read from the Wow6432Node branch, otherwise from
            // the same keys directly under SOFTWARE.
            if (Environment.Is64BitOperatingSystem)
            {
                CommandCenterKey = CRegistry.GetKeyValue(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Wow6432Node\PELRAVEL\CommandCenter\", "AppVersion");
                GamingAppKey = CRegistry.GetKeyValue(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Wow6432Node\PELRAVEL\GamingApp\", "AppVersion");
                LiveUpdateKey = CRegistry.GetKeyValue(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Wow6432Node\PELRAVEL\Live Update Series\", "AppVersion");
                FastbootKey = CRegistry.GetKeyValue(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Wow6432Node\PELRAVEL\FastBoot\", "AppVersion");
            }
            else
            {
                CommandCenterKey = CRegistry.GetKeyValue(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\PELRAVEL\CommandCenter\", "AppVersion");
                GamingAppKey = CRegistry.GetKeyValue(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\PELRAVEL\GamingApp\", "AppVersion");
                LiveUpdateKey = CRegistry.GetKeyValue(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\PELRAVEL\Live Update Series\", "AppVersion");
                FastbootKey = CRegistry.GetKeyValue(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\PELRAVEL\FastBoot\", "AppVersion");
            }

            if (CommandCenterKey != string.Empty || GamingAppKey != string.Empty || LiveUpdateKey != string.Empty || FastbootKey != string.Empty)
            {
                if (string.Compare(CommandCenterKey, "2.0.0.01") >= 0) //2.0.0.01
                {
                    // When the base board product name read through WMI contains the substring
                    // checked here, slot 2 of the smart-page names is read from a fixed config
                    // path and the flag is set. A lower version or another board leaves the flag
                    // false.
                    string[] BaseBoardModel = PELRAVEL_API.Class_WMI.GetWMIValue("Win32_BaseBoard", "Product");
                    if (BaseBoardModel[0].IndexOf("Z1") >= 0)
                    {
                        DataCenter.Page_Smart_Item_Name[2] = DataCenter._IniProcessor.getKeyValue2("OCGenie", "Name", "0", @"C:\PELRAVEL\Command Center\PELRAVELComm.cfg");
                        DataCenter.CommandCenter = true;
                    }
                }

                if (string.Compare(GamingAppKey, "5.0.0.06") >= 0)
                    DataCenter.GamingAPP = true;

                if (string.Compare(LiveUpdateKey, "6.0.019") >= 0) //6.0.019
                    DataCenter.LiveUpdate = true;

                if (string.Compare(FastbootKey, "1.0.1.7") >= 0) //1.0.1.7                
                    DataCenter.Fastboot = true;

                if (DataCenter.CommandCenter || DataCenter.GamingAPP || DataCenter.LiveUpdate || DataCenter.Fastboot)
                {
                    _returnValue = true;
                }
            }
            return _returnValue;
        }

        #endregion
        #endregion

        #region 網頁相關
        /// <summary>
        /// Initialization All Pages
        /// </summary>
        private void Init_All_Pages()
        {           
            //載入設定檔 Hotkeys List
            ReadFile_Hotkeys_Loaded();

            #region Function Tabs
            // The saved entries are read just above, before any tab or page is built. Tab captions
            // come from localized resources and reach the buttons through their DataContext.
            DataCenter.PageName _PageName_Hotkeys = new DataCenter.PageName() { _PageName = (string)FindResource("ML_Hotkeys") };
            DataCenter.PageName _PageName_Windows = new DataCenter.PageName() { _PageName = (string)FindResource("ML_WindowsKeys") };
            DataCenter.PageName _PageName_Login = new DataCenter.PageName() { _PageName = (string)FindResource("ML_LoginKeys") };
            DataCenter.PageName _PageName_Smart = new DataCenter.PageName() { _PageName = (string)FindResource("ML_SmartKeys") };
            this.RadioButton_Tab_Hotkeys.DataContext = _PageName_Hotkeys;
            this.RadioButton_Tab_Windows.DataContext = _PageName_Windows;
            this.RadioButton_Tab_Login.DataContext = _PageName_Login;
            this.RadioButton_Tab_Smart.DataContext = _PageName_Smart;
            #endregion

            #region Function Contents

            // These four controls are always built. The hotkeys page is built only when support is
            // reported, and the smart page only when Check_AppVersion succeeds.
            _UC_Page_Windows = new UC_Page_Windows(this);
            _UC_Page_Login = new UC_Page_Login(this);
            _UC_Page_Hotkeys_List = new UC_Page_Hotkeys_List(this);
            _UC_Page_ShowAll = new UC_Page_ShowAll(this);

            //Hotkeys 不支援
            string _Output_1 = DataCenter._IniProcessor.getKeyValue("INIT", "Support", "0", "Hotkey\\Hotkeys.cfg");
            // A Support value of "1" in Hotkey\\Hotkeys.cfg turns on the hotkeys tab; any other
            // value hides it.
            if (_Output_1 == "1")
            {
                _UC_Page_Hotkeys = new UC_Page_Hotkeys(this);
                //如果有Hotkeys驅動程式，設定為鎖
                DataCenter._IniProcessor.setKeyValue("FUN", "Lock", "0", "Hotkey\\Hotkeys.cfg");
                // Lock is reset to "0" (on) before the lock command is sent, matching the switch
                // that is turned on at the end of this method. The HK and DT commands then go to
                // the service.
                DataCenter._ServiceClient.Execute(ServiceCommand.WM_SET_LOCK);

                //讀取Hotkeys驅動程式值
                DataCenter._ServiceClient.Execute(ServiceCommand.WM_SET_HK);
                DataCenter._ServiceClient.Execute(ServiceCommand.WM_SET_DT);

                //開啟Hotkeys監聽程式
                if (_RunThread == null || !_RunThread.IsAlive)
                {
                    // The polling thread is started only when none is alive. As a foreground
                    // thread by default, it keeps the process alive until its loop ends.
                    _RunThread = new Thread(RunThread);
                    _RunThread.Start();
                }

                //先啟動第一個Page
                Canvas_Sub.Children.Add(_UC_Page_Hotkeys);
                RadioButton_Tab_Hotkeys.IsChecked = true;
            }
            else
            {
                //調整位置
                DataCenter.HotKeys_Support = false;
                // Without hotkey support, the remaining three tabs move left into fixed slots 165
                // pixels apart (2, 167, 332), and the windows page opens first.
                this.RadioButton_Tab_Hotkeys.Visibility = Visibility.Hidden;
                this.RadioButton_Tab_Windows.Margin = new Thickness(2, 57, 0, 0);
                this.RadioButton_Tab_Login.Margin = new Thickness(167, 57, 0, 0);
                this.RadioButton_Tab_Smart.Margin = new Thickness(332, 57, 0, 0);

                //先啟動第一個Page
                Canvas_Sub.Children.Add(_UC_Page_Windows);
                RadioButton_Tab_Windows.IsChecked = true;
            }

            //檢查是否有 OCGenie => Smart Setting
            if (Check_AppVersion())
                _UC_Page_Smart = new UC_Page_Smart(this);
            else
                this.RadioButton_Tab_Smart.Visibility = Visibility.Hidden;

            #endregion

            #region right Hotkeys List
            // The right-hand list control is placed whether or not hotkeys are supported.
            Canvas_List.Children.Add(_UC_Page_Hotkeys_List);
            #endregion

            //開啟程式，並設為 ON
            RadioButton_Hotkeys_Switch.IsChecked = true;
        }

        #endregion

        #region 加解密
        /// <summary>
        /// encode the string passed in toEncode
        /// </summary>
        /// <param name="toEncode">string to encode</param>
        /// <returns>Base64 encoded string</returns>
        public string EncodeString(string toEncode)
        {
            // Base64 over the UTF-8 bytes: "HK;1" becomes "SEs7MQ==". DecodeString reverses it
            // exactly.
            byte[] toEncodeAsBytes = System.Text.Encoding.UTF8.GetBytes(toEncode);
            return Convert.ToBase64String(toEncodeAsBytes);
        }

        /// <summary>
        /// decode the given string toDecrypt
        /// </summary>
        /// <param name="toDecrypt">Encoded string</param>
        /// <returns>Decoded string</returns>
        public string DecodeString(string toDecrypt)
        {
            // Spaces are turned back into '+' before decoding. Any other character outside Base64
            // makes FromBase64String throw FormatException, which is not caught here, so one bad
            // line in the settings file stops ReadFile_Hotkeys_Loaded.
            byte[] toDecodeAsBytes = Convert.FromBase64String(toDecrypt.Replace(" ", "+"));
            return System.Text.Encoding.UTF8.GetString(toDecodeAsBytes);
        }
        #endregion

        #region 讀寫檔案

        //讀取 Hotkeys List
        private void ReadFile_Hotkeys_Loaded()
        {
            // The settings live in a fixed folder under the root of the drive that holds the
            // executable. An exe under D:\\Tools\\App gives the root "D:\\", then that folder,
            // then Setting.cfg.
            List<string> _FileStringList = new List<string>();
            string getSettingPath = string.Empty;
            getSettingPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            getSettingPath = System.IO.Path.GetPathRoot(getSettingPath);
            getSettingPath = getSettingPath + "PELRAVEL\\GamingAPP\\Hotkey\\";
            // A missing folder is created and nothing is read on this run. Setting.cfg itself is
            // created only on a later start, when the folder exists but the file does not.
            if (!Directory.Exists(getSettingPath)) //判斷檔案是否存在
            {
                //強制建立目錄檔，檔案沒有被鎖定
                Directory.CreateDirectory(getSettingPath);
            }
            else
            {
                getSettingPath = getSettingPath + "Setting.cfg";
                if (!File.Exists(getSettingPath))
                    File.Create(getSettingPath).Close();
                else
                    FileIO.ReadFile(getSettingPath, out _FileStringList);
            }

            // Each line is one entry: Base64 of fields split on ';', with a type tag first. A line
            // that decodes to "HK;1;F5;LCTRL+A;2;7" becomes a hotkeys entry with index 1, trigger
            // F5, output LCTRL+A and delay "2", and sets byteCount[0] to 7.
            foreach (string _FileString in _FileStringList)
            {
                string _TempString = DecodeString(_FileString).Trim();
                string[] _ArrayString = _TempString.Split(';');
                if (_ArrayString != null && _ArrayString.Length > 0)
                {
                    DataCenter.MyHotkeysList _MyHotkeys = new DataCenter.MyHotkeysList();
                    switch (_ArrayString[0])
                    {
                        case "HK":
                            {
                                _MyHotkeys.Type = "Hotkeys";
                                // Type_index is 1-based in the file, so byteCount is addressed
                                // with index - 1. A missing field throws IndexOutOfRangeException
                                // and a non-numeric one throws FormatException.
                                _MyHotkeys.Type_index =Convert.ToInt32( _ArrayString[1]);
                                _MyHotkeys.Hotkey = _ArrayString[2];
                                _MyHotkeys.Defkey = _ArrayString[3];
                                _MyHotkeys.DelayTime = _ArrayString[4];
                                DataCenter.byteCount[_MyHotkeys.Type_index - 1] =Convert.ToInt32(_ArrayString[5]);
                            }
                            break;
                        case "WK":
                            {
                                _MyHotkeys.Type = "Windows";
                                _MyHotkeys.Type_index = Convert.ToInt32(_ArrayString[1]);
                                _MyHotkeys.Hotkey = _ArrayString[2];
                            }
                            break;
                        case "OK":
                            {
                                _MyHotkeys.Type = "Open";
                                // Open and login entries carry no index, so their fields start
                                // right after the tag.
                                _MyHotkeys.Hotkey = _ArrayString[1];
                                _MyHotkeys.FilePath = _ArrayString[2];
                            }
                            break;
                        case "LK":
                            {
                                _MyHotkeys.Type = "Login";
                                _MyHotkeys.Hotkey = _ArrayString[1];
                                _MyHotkeys.DisplayName = _ArrayString[2];
                                _MyHotkeys.ID = _ArrayString[3];
                                _MyHotkeys.TabCount = _ArrayString[4];
                                _MyHotkeys.Password = _ArrayString[5];
                            }
                            break;
                        case "SK":
                            {
                                _MyHotkeys.Type = "Smart";
                                _MyHotkeys.Type_index = Convert.ToInt32(_ArrayString[1]);
                                _MyHotkeys.Hotkey = _ArrayString[2];
                            }
                            break;
                        // An unknown tag still adds an entry, with no fields set here, to both
                        // lists below.
                        default: break;
                    }
                    //加入Input熱鍵
                    DataCenter.List_Hotkeys_Input.Add(_MyHotkeys.Hotkey);
                    //加入資料
                    DataCenter.List_MyHotkeysList.Add(_MyHotkeys);
                }
            }
            _FileStringList.Clear();
        }

        /// <summary>
        /// Writes DataCenter.List_MyHotkeysList back in list order, each entry in the field order
        /// ReadFile_Hotkeys_Loaded expects. A hotkeys entry takes its byte count from
        /// byteCount[Type_index - 1] at the time of saving. Entries whose Type matches none of the
        /// five cases are left out.
        /// </summary>
        public  void WriteFile_Hotkeys_Restore()
        {
            List<string> _FileStringList = new List<string>();
            foreach (DataCenter.MyHotkeysList _MyHotkeys  in DataCenter.List_MyHotkeysList)
            {
                switch (_MyHotkeys.Type)
                {
                    case "Hotkeys":
                        _FileStringList.Add(EncodeString("HK;"+_MyHotkeys.Type_index.ToString()+";"+_MyHotkeys.Hotkey+";"+_MyHotkeys.Defkey+";"+_MyHotkeys.DelayTime+";"+DataCenter.byteCount[_MyHotkeys.Type_index-1].ToString())); break;
                    case "Windows":
                        _FileStringList.Add(EncodeString("WK;"+_MyHotkeys.Type_index.ToString()+";"+_MyHotkeys.Hotkey)); break;
                    case "Open":
                        _FileStringList.Add(EncodeString("OK;" + _MyHotkeys.Hotkey + ";" + _MyHotkeys.FilePath)); break;
                    case "Login":
                        _FileStringList.Add(EncodeString("LK;"+_MyHotkeys.Hotkey+";"+_MyHotkeys.DisplayName+";"+_MyHotkeys.ID+";"+_MyHotkeys.TabCount+";"+_MyHotkeys.Password)); break;
                    case "Smart":
                        _FileStringList.Add(EncodeString("SK;" + _MyHotkeys.Type_index.ToString() + ";" + _MyHotkeys.Hotkey)); break;
                    default: break;
                }
            }

            string getSettingPath = string.Empty;
            getSettingPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            getSettingPath = System.IO.Path.GetPathRoot(getSettingPath);
            getSettingPath = getSettingPath + "PELRAVEL\\GamingAPP\\Hotkey\\";
            // Unlike the reader, this creates the folder and then writes the file in the same
            // call.
            if (!Directory.Exists(getSettingPath)) //判斷檔案是否存在
            {
                //強制建立目錄檔，檔案沒有被鎖定
                Directory.CreateDirectory(getSettingPath);
            }
            getSettingPath = getSettingPath + "Setting.cfg";
            FileIO.WriteFile(getSettingPath, _FileStringList);
        }

        /// <summary>
        /// Reload Hotkeys List
        /// </summary>
        public  void ReLoad_Page_List()
        {
            // Rebuilds the side list from scratch with the newest entries on top. Row i shows
            // entry Count - i - 1, so with three entries rows 0, 1, 2 show entries 2, 1, 0. Tag
            // holds the row number, not the list index.
            _UC_Page_Hotkeys_List.ScrollViewer_Child.Children.Clear();//Clear
            UC_Page_Hotkeys_List_Item[] _UC_Page_Hotkeys_List_Item = new UC_Page_Hotkeys_List_Item[DataCenter.List_MyHotkeysList.Count];
            int _Count = DataCenter.List_MyHotkeysList.Count;
            for (int i = 0; i < _Count; i++)
            {
                _UC_Page_Hotkeys_List_Item[i] = new UC_Page_Hotkeys_List_Item(this);
                // Rows are stacked by a top margin of 32 per row, and the panel height is set to
                // Count × 32 at the end to match.
                _UC_Page_Hotkeys_List_Item[i].Margin = new Thickness(0, i * 32, 0, 0);
                _UC_Page_Hotkeys_List_Item[i].Tag = i;//加入自己的索引                    

                //先取使用第一組出來
                switch (DataCenter.List_MyHotkeysList[_Count - i - 1].Type)
                {
                    case "Hotkeys":
                        {
                            //類型
                            _UC_Page_Hotkeys_List_Item[i].Label_List_Type.Content = (string)FindResource("ML_Type_Hotkey");
                            //熱鍵
                            _UC_Page_Hotkeys_List_Item[i].Label_List_Kay.Content = DataCenter.List_MyHotkeysList[_Count-i-1].Hotkey;
                            //鍵值
                            _UC_Page_Hotkeys_List_Item[i].Label_List_Value.Content = DataCenter.List_MyHotkeysList[_Count - i - 1].Defkey;
                            // The delay is shown by appending "00ms" to the stored value, so "2"
                            // reads " (200ms)". A value of "0" shows no delay.
                            if (DataCenter.List_MyHotkeysList[_Count - i - 1].DelayTime != "0")
                                _UC_Page_Hotkeys_List_Item[i].Label_List_Value.Content += " (" + DataCenter.List_MyHotkeysList[_Count - i - 1].DelayTime + "00ms)";
                            break;
                        }
                    // Windows entries show a localized name, looked up by the resource key found
                    // at Page_Windows_Item_Name[Type_index - 1]. A missing resource key makes
                    // FindResource throw.
                    case "Windows":
                        {
                            //類型
                            _UC_Page_Hotkeys_List_Item[i].Label_List_Type.Content = (string)FindResource("ML_Type_Windows");
                            //熱鍵
                            _UC_Page_Hotkeys_List_Item[i].Label_List_Kay.Content = DataCenter.List_MyHotkeysList[_Count-i-1].Hotkey;
                            //鍵值
                            _UC_Page_Hotkeys_List_Item[i].Label_List_Value.Content = (string)FindResource(DataCenter.Page_Windows_Item_Name[DataCenter.List_MyHotkeysList[_Count - i - 1].Type_index - 1]);
                            break;
                        }
                    case "Open":
                        {
                            //類型
                            _UC_Page_Hotkeys_List_Item[i].Label_List_Type.Content = (string)FindResource("ML_Type_Windows");
                            //熱鍵
                            _UC_Page_Hotkeys_List_Item[i].Label_List_Kay.Content = DataCenter.List_MyHotkeysList[_Count-i-1].Hotkey;
                            //鍵值
                            _UC_Page_Hotkeys_List_Item[i].Label_List_Value.Content = DataCenter.List_MyHotkeysList[_Count - i - 1].FilePath;
                            break;
                        }
                    case "Login":
                        {
                            //類型
                            _UC_Page_Hotkeys_List_Item[i].Label_List_Type.Content = (string)FindResource("ML_Type_Login");
                            //熱鍵
                            _UC_Page_Hotkeys_List_Item[i].Label_List_Kay.Content = DataCenter.List_MyHotkeysList[_Count-i-1].Hotkey;
                            //鍵值
                            _UC_Page_Hotkeys_List_Item[i].Label_List_Value.Content = DataCenter.List_MyHotkeysList[_Count - i - 1].DisplayName;
                            break;
                        }
                    // Smart entries show Page_Smart_Item_Name directly, not through resources.
                    // Check_AppVersion can replace slot 2 of that array.
                    case "Smart":
                        {
                            //類型
                            _UC_Page_Hotkeys_List_Item[i].Label_List_Type.Content = (string)FindResource("ML_Type_Smart");
                            //熱鍵
                            _UC_Page_Hotkeys_List_Item[i].Label_List_Kay.Content = DataCenter.List_MyHotkeysList[_Count - i - 1].Hotkey;
                            //鍵值
                            _UC_Page_Hotkeys_List_Item[i].Label_List_Value.Content = DataCenter.Page_Smart_Item_Name[DataCenter.List_MyHotkeysList[_Count - i - 1].Type_index - 1];
                            break;
                        }
                    default: break;
                }

                _UC_Page_Hotkeys_List.ScrollViewer_Child.Children.Add(_UC_Page_Hotkeys_List_Item[i]);
            }

            //調整 ListBox 大小
            _UC_Page_Hotkeys_List.ScrollViewer_Child.Height = _Count * 32;
        }

        /// <summary>
        /// Reload ShowAll
        /// </summary>
        public void ReLoad_Page_ShowAll()
        {
            // Rebuilds the show-all view grouped by type in five passes, in the order Hotkeys,
            // Windows, Open, Login, Smart. Each pass walks the whole list in order.
            _UC_Page_ShowAll.ScrollViewer_ShowAll_Child.Children.Clear();//Clear

            UC_Page_Hotkeys_List_Item[] _UC_Page_Hotkeys_List_Item = new UC_Page_Hotkeys_List_Item[DataCenter.List_MyHotkeysList.Count];
            int _Count = 0;

            #region 註解的方法加入
            //將熱鍵Hotkeys放前，後放入Login與Smart (排列部份)
            for (int i = 0; i < 5; i++)
            {
                // Stops early once every entry has been placed. Entries of any other type are
                // never placed, so when there are some, all five passes run.
                if (_Count == DataCenter.List_MyHotkeysList.Count)
                {
                    break;
                }

                int _Index = 0;
                foreach (DataCenter.MyHotkeysList _MyHotkeys in DataCenter.List_MyHotkeysList)
                {
                    bool _match = false;
                    // An item is created for the current slot on every step, matched or not. An
                    // unmatched one is overwritten on the next step, because _Count advances only
                    // on a match.
                    _UC_Page_Hotkeys_List_Item[_Count] = new UC_Page_Hotkeys_List_Item(this);
                    _UC_Page_Hotkeys_List_Item[_Count].Margin = new Thickness(0, _Count * 32, 0, 0);
                    // Tag is the entry's position in List_MyHotkeysList, counted afresh in each
                    // pass, whereas in ReLoad_Page_List it is the row number. For the list [Login,
                    // Hotkeys, Smart] the rows are Hotkeys (Tag 1), Login (Tag 0), Smart (Tag 2).
                    _UC_Page_Hotkeys_List_Item[_Count].Tag = _Index++;//加入自己的索引                  

                    if (i == 0 && _MyHotkeys.Type == "Hotkeys")
                    {
                        //類型
                        _UC_Page_Hotkeys_List_Item[_Count].Label_List_Type.Content = (string)FindResource("ML_Type_Hotkey"); ;
                        //熱鍵
                        _UC_Page_Hotkeys_List_Item[_Count].Label_List_Kay.Content = _MyHotkeys.Hotkey;
                        //鍵值
                        _UC_Page_Hotkeys_List_Item[_Count].Label_List_Value.Content = _MyHotkeys.Defkey;
                        _match = true;
                    }
                    else if(i == 1 && _MyHotkeys.Type == "Windows")
                    {
                        //類型
                        _UC_Page_Hotkeys_List_Item[_Count].Label_List_Type.Content = (string)FindResource("ML_Type_Windows");
                        //熱鍵
                        _UC_Page_Hotkeys_List_Item[_Count].Label_List_Kay.Content = _MyHotkeys.Hotkey;
                        //鍵值
                        _UC_Page_Hotkeys_List_Item[_Count].Label_List_Value.Content = (string)FindResource(DataCenter.Page_Windows_Item_Name[_MyHotkeys.Type_index - 1]);
                        _match = true;
                    }
                    else if (i == 2 && _MyHotkeys.Type == "Open")
                    {
                        //類型
                        _UC_Page_Hotkeys_List_Item[_Count].Label_List_Type.Content = (string)FindResource("ML_Type_Windows");
                        //熱鍵
                        _UC_Page_Hotkeys_List_Item[_Count].Label_List_Kay.Content = _MyHotkeys.Hotkey;
                        //鍵值
                        _UC_Page_Hotkeys_List_Item[_Count].Label_List_Value.Content = _MyHotkeys.FilePath;
                        _match = true;
                    }
                    else if (i == 3 && _MyHotkeys.Type == "Login")
                    {
                        //類型
                        _UC_Page_Hotkeys_List_Item[_Count].Label_List_Type.Content = (string)FindResource("ML_Type_Login");
                        //熱鍵
                        _UC_Page_Hotkeys_List_Item[_Count].Label_List_Kay.Content = _MyHotkeys.Hotkey;
                        //鍵值
                        _UC_Page_Hotkeys_List_Item[_Count].Label_List_Value.Content = _MyHotkeys.DisplayName;
                        _match = true;
                    }
                    else if (i == 4 && _MyHotkeys.Type == "Smart")
                    {
                        //類型
                        _UC_Page_Hotkeys_List_Item[_Count].Label_List_Type.Content = (string)FindResource("ML_Type_Smart"); ;
                        //熱鍵
                        _UC_Page_Hotkeys_List_Item[_Count].Label_List_Kay.Content = _MyHotkeys.Hotkey;
                        //鍵值
                        _UC_Page_Hotkeys_List_Item[_Count].Label_List_Value.Content = DataCenter.Page_Smart_Item_Name[_MyHotkeys.Type_index - 1];
                        _match = true;
                    }

                    if (_match)
                    {
                        _UC_Page_ShowAll.ScrollViewer_ShowAll_Child.Children.Add(_UC_Page_Hotkeys_List_Item[_Count++]);
                        if (_Count == DataCenter.List_MyHotkeysList.Count)
                        {
                            break;
                        }
                    }
                }
            }

            #endregion
            // The height uses the full entry count, even when some entries were not placed.
            _UC_Page_ShowAll.ScrollViewer_ShowAll_Child.Height = 32 * DataCenter.List_MyHotkeysList.Count;
        }


        #endregion      
    }
}
