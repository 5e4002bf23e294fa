/*
 * Writes timestamped error entries to a text file under the working path's Log folder, mirrors
 * short markers and values into a debug window's text boxes, shows message boxes and shuts the app
 * down. The constructor reads the project name and working path from the App once and builds the
 * log path from them, so later changes to those App values are not picked up here. Each
 * WriteErrLog call creates the log folder if it is missing, deletes the log once it passes 5 MB,
 * then appends one line, and write errors are dropped. Debug window output happens only while the
 * App has a debug window set. CloseAPP and DebugCloseAPP tear down the VGA part, and CloseAPP also
 * the tray icon, before ending the process.
 */
using System;
using System.IO;
using System.Windows;

namespace Gaming_APP
{
    public class Class_LogMessage
    {
        /******************************************************************************/
        // 宣告 - 建立使用的物件
        /******************************************************************************/
        private App App_Content = null;             // 主要 APP Class

        /******************************************************************************/
        // 宣告 - 變數
        /******************************************************************************/
        private string ProjectName = "";            // 存放專案名稱
        private string CurrentWorkPath = "";        // 存放目前工作的路徑
        /// <summary>
        /// Fixed at construction and shared by both WriteErrLog overloads.
        /// </summary>
        private string Log_File = "";               // 存放 Log 檔案的路徑及檔名字串

        /******************************************************************************/
        // 副程式 - 初始化
        /******************************************************************************/
        public Class_LogMessage(App App_Content)
        {
            this.App_Content = App_Content;
            ProjectName = this.App_Content.ProjectName;
            CurrentWorkPath = this.App_Content.CurrentWorkPath;
            // Example: CurrentWorkPath "C:\App\" with ProjectName "Game" gives
            // "C:\App\Log\Game.txt". CurrentWorkPath is joined as is, so it needs a trailing
            // backslash or the folder name runs into it.
            Log_File = CurrentWorkPath + "Log\\" + ProjectName + ".txt";
        }

        /******************************************************************************/
        // 副程式 - 寫出 Log - Exception型態
        /******************************************************************************/
        public void WriteErrLog(Exception ex)
        {
            /***** 有無開啟 Debug Console *****/
            if (App_Content != null)
            {
                // Dispatcher.Invoke makes the caller wait until the UI thread has appended the
                // marker, so the debug window line is in place before the file write starts.
                if (App_Content._Window_Debug != null)
                    App_Content.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        // Only the fixed marker "AA" goes to the console box; the exception text
                        // goes only to the file.
                        App_Content._Window_Debug.richTextBox_Console.AppendText("AA" + '\r');
                    }));
            }

            DateTime backupTime;

            /***** Step 1. 確認資料夾存在 *****/
            if (Directory.Exists(Directory.GetParent(Log_File).FullName) == false)
                Directory.CreateDirectory(Directory.GetParent(Log_File).FullName);

            /***** Step 2. 如果 Log 檔超過 5 MB 則刪除 *****/
            if (File.Exists(Log_File) == true)
            {
                // The limit is 1024*1024*5 = 5,242,880 bytes. The whole file is deleted rather
                // than trimmed, so the next write starts a fresh log.
                if (new FileInfo(Log_File).Length > (1024 * 1024 * 5))
                {
                    // If the delete fails the error is ignored and the entry is still appended to
                    // the oversized file.
                    try { File.Delete(Log_File); }
                    catch (Exception e) { }
                }
            }

            /***** Step 1. 建立並開啟一個檔案進行寫出資料 *****/
            try
            {
                backupTime = DateTime.Now;

                // Append mode creates the file when it does not exist. Any error in this block,
                // including a null exception argument, is caught and dropped, so a failed write
                // returns silently.
                using (StreamWriter sw = new StreamWriter(Log_File, true))
                {
                    // DateTime.Now is already local time, so ToLocalTime leaves it unchanged. The
                    // line is the timestamp, eight spaces, then ex.ToString(), which includes the
                    // message and stack trace.
                    sw.WriteLine(backupTime.ToLocalTime() + "        " + ex.ToString());
                    sw.Close();
                }
            }
            catch (Exception e)
            { }
        }

        /******************************************************************************/
        // 副程式 - 寫出 Log - String型態
        /******************************************************************************/
        public void WriteErrLog(string Content)
        {
            /***** 有無開啟 Debug Console *****/
            if (App_Content != null)
            {
                if (App_Content._Window_Debug != null)
                    App_Content.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        // Same flow as the exception overload, with the marker "BB" in the console
                        // box.
                        App_Content._Window_Debug.richTextBox_Console.AppendText("BB" + '\r');
                    }));
            }

            DateTime backupTime;

            /***** Step 1. 確認資料夾存在 *****/
            if (Directory.Exists(Directory.GetParent(Log_File).FullName) == false)
                Directory.CreateDirectory(Directory.GetParent(Log_File).FullName);

            /***** Step 2. 如果 Log 檔超過 5 MB 則刪除 *****/
            if (File.Exists(Log_File) == true)
            {
                if (new FileInfo(Log_File).Length > (1024*1024*5))
                {
                    try { File.Delete(Log_File); }
                    catch (Exception e) { }
                }
            }

            /***** Step 1. 建立並開啟一個檔案進行寫出資料 *****/
            try
            {
                backupTime = DateTime.Now;

                using (StreamWriter sw = new StreamWriter(Log_File, true))
                {
                    // The added '\r' comes before WriteLine's own line ending, so each string
                    // entry carries an extra carriage return.
                    sw.WriteLine(backupTime.ToLocalTime() + "        " + Content + '\r');
                    sw.Close();
                }
            }
            catch (Exception e)
            { }
        }

        /******************************************************************************/
        // 副程式 - 寫出 Value 偵錯訊息
        /******************************************************************************/
        public void PrintValueLog(string Content)
        {
            if (App_Content != null)
            {
                if (App_Content._Window_Debug != null)
                    App_Content.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        // Synchronous like the WriteErrLog markers: the caller waits until the
                        // text is in the console box.
                        App_Content._Window_Debug.richTextBox_Console.AppendText(Content + '\r');
                    }));
            }
        }

        /******************************************************************************/
        // 副程式 - 寫出 Value 遠端偵錯訊息
        /******************************************************************************/
        public void PrintMonitor(string Content)
        {
            if (App_Content != null)
            {
                // BeginInvoke only queues the append and returns at once, so monitor text may
                // appear after the caller has moved on.
                if (App_Content._Window_Debug != null)
                    App_Content.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        App_Content._Window_Debug.richTextBox_Monitor.AppendText(Content + '\r');
                    }));
            }
        }

        /******************************************************************************/
        // 副程式 - Popup MessageBox
        /******************************************************************************/
        public void ShowMessageBox(string Content)
        {
            MessageBox.Show(Content, "PELRAVEL Gaming APP");
        }

        /******************************************************************************/
        // 副程式 - 關閉 APP
        /******************************************************************************/
        public void CloseAPP()
        {
            if (App_Content != null)
            {
                // App_Status guards the teardown, so a second call skips disposal and only reaches
                // the exit check.
                if (App_Content.App_Status == true)
                {
                    /***** Step 1. 關閉功能 *****/
                    App_Content.notifyIcon.Dispose();

                    if (App_Content.Support_VGA == true)
                        App_Content.Fun_VGA.Destroy();

                    /***** Step 2. 儲存狀態 *****/
                    App_Content.App_Status = false;

                    // Logged after App_Status is cleared, through the debug console only.
                    PrintValueLog("Gaming APP Stop work.");
                }
            }


            // In debug mode the process stays alive after teardown; with no App or debug mode off
            // it ends at once with code 0.
            if (App_Content == null || App_Content.DebugMode == false)
                System.Environment.Exit(0);
        }

        /******************************************************************************/
        // 副程式 - Debug 模式下關閉 APP
        /******************************************************************************/
        public void DebugCloseAPP()
        {
            // Unlike CloseAPP this ignores App_Status and DebugMode, leaves the tray icon alone
            // and always exits.
            if (App_Content != null)
            {
                /***** Step 1. 關閉功能 *****/
                if (App_Content.Support_VGA == true)
                    App_Content.Fun_VGA.Destroy();

                /***** Step 2. 儲存狀態 *****/
                App_Content.App_Status = false;
            }

            System.Environment.Exit(0);
        }
    }
}
