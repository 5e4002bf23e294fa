/*
 * Starts an external program through the shell with a command-line argument, without waiting for
 * it and without reporting failure.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;
using System.Management;

namespace DragonFanController.Helper
{
    /// <summary>
    /// 进程帮助类
    /// </summary>
    internal class ProcessHelper
    {
        /// <summary>
        /// 启动进程并传递参数
        /// </summary>
        /// <param name="filepath"></param>
        /// <param name="argStr"></param>
        public static void LaunchWithArg(string filepath, string argStr)
        {
            // Any error, such as a missing file, is caught and ignored, so callers cannot tell
            // whether the launch happened.
            try
            {
                // Disposing the Process object releases only this handle; the started program
                // keeps running.
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = filepath;
                    p.StartInfo.UseShellExecute = true;
                    p.StartInfo.RedirectStandardOutput = false;
                    p.StartInfo.RedirectStandardInput = false;
                    p.StartInfo.Arguments = argStr;
                    p.Start();
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
