/*
 * Starts external processes: relaunching the application with elevation, launching a file either
 * directly or, on 64-bit Windows, through a cmd session with WOW64 file-system redirection turned
 * off, launching with arguments, and registering a DLL with regsvr32. Most launch paths catch and
 * ignore failures, so only LaunchWithArgForOC tells the caller that a start failed.
 */
using System;

using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using System.Runtime.InteropServices;

namespace GamingCenter
{
    class ProcessHelper
    {
        /// <summary>
        /// Turns off WOW64 file-system redirection for the calling thread and stores the previous
        /// state in ptr, which must be passed to the revert call below on the same thread.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool Wow64DisableWow64FsRedirection(ref IntPtr ptr);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool Wow64RevertWow64FsRedirection(IntPtr ptr);

        /// <summary>
        /// With shell execute, the runas verb asks Windows to start a new copy of the current
        /// executable with administrator rights. A refusal or failed start is swallowed, and the
        /// current process is not ended here.
        /// </summary>
        public static void RestartElevated()
        {
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.UseShellExecute = true;
            psi.CreateNoWindow = true;
            psi.WorkingDirectory = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            // Only the file name is passed, so it resolves against the working directory set
            // above.
            psi.FileName = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
            psi.Verb = "runas";

            try
            {
                Process.Start(psi);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// filepath是文件绝对路径（如tasklist.exe等）
        /// 关注旧版本win7 32bit的适配
        /// </summary>
        /// <param name="filepath"></param>
        public static void Launch(string filepath)
        {
            try
            {
                // On 64-bit Windows the launch goes through cmd with redirection disabled, so a
                // 32-bit process reaches files under the real System32 folder instead of SysWOW64.
                if (Environment.Is64BitOperatingSystem)
                {
                    LaunchFromCMD(filepath);
                }
                else
                {
                    // Disposing the Process object after Start releases only this process's
                    // handle; the launched program keeps running.
                    using(Process p = new Process())
                    {
                        p.StartInfo.FileName = filepath;
                        p.StartInfo.UseShellExecute = true;
                        p.StartInfo.RedirectStandardOutput = false;
                        p.StartInfo.RedirectStandardInput = false;
                        p.Start();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 使用cmd方式启动，只在64bit OS下使用
        /// </summary>
        /// <param name="filepath"></param>
        private static void LaunchFromCMD(string filepath)
        {
            string dirPath = Path.GetDirectoryName(filepath);//文件间接路径（目录）
            string fileName = Path.GetFileName(filepath);//文件名（不包含目录）

            string strDisk = Path.GetPathRoot(filepath);//直接路径等包含的磁盘路径
            IntPtr ptr = IntPtr.Zero;

            // Removing the backslash turns a root such as C:\ into C:, which cmd accepts as a
            // drive switch; a relative path has an empty root and ends the method.
            string strTargetDisk = strDisk.Replace("\\", "");

            if (string.IsNullOrEmpty(strTargetDisk))
            {
                return;
            }

            // If redirection cannot be disabled, nothing is launched and no error is raised.
            if (Wow64DisableWow64FsRedirection(ref ptr))
            {
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = @"cmd.exe";
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.UseShellExecute = false;
                    // Output is not redirected: nothing reads it, and a full pipe would stall cmd.
                    p.StartInfo.RedirectStandardOutput = false;
                    p.StartInfo.RedirectStandardInput = true;
                    p.Start();
                    // cd\ moves to the root of the current drive, the drive line switches drives,
                    // and cd enters the folder, so the quoted file name runs from its own
                    // directory. For example, C:\Windows\System32\tasklist.exe becomes C:, cd
                    // "C:\Windows\System32" and "tasklist.exe".
                    p.StandardInput.WriteLine(@"cd\");
                    p.StandardInput.WriteLine(strTargetDisk);
                    p.StandardInput.WriteLine(@"cd """ + dirPath + @"""");
                    p.StandardInput.WriteLine(@"""" + fileName + @"""");
                    p.StandardInput.WriteLine(@"exit");
                    // Waits for cmd to exit, which for a console program also means waiting for
                    // that program to finish; redirection is reverted only after this.
                    p.WaitForExit();
                    p.StandardInput.Close();
                    Wow64RevertWow64FsRedirection(ptr);
                }
            }
        }

        /// <summary>
        /// Starts the file through the shell with the given argument string; any failure is
        /// swallowed.
        /// </summary>
        public static void LaunchWithArg(string filepath, string argStr)
        {
            try
            {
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
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the process handle, or IntPtr.Zero if the start fails. The Process object is
        /// not disposed, so the handle stays open for the caller.
        /// </summary>
        public static IntPtr LaunchWithArgForOC(string filepath, string argStr)
        {
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = filepath;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.RedirectStandardOutput = false;
                p.StartInfo.RedirectStandardInput = false;

                p.StartInfo.Arguments = argStr;
                p.Start();
                return p.Handle;
            }
            catch (Exception)
            {
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Runs regsvr32 in silent mode on the DLL in the application folder through a hidden cmd
        /// session and waits for it to exit. The path is quoted so that spaces in the folder name
        /// survive. Nothing here catches exceptions, so a failed start reaches the caller.
        /// </summary>
        public static void RegistyDll()
        {
            using (Process p = new Process())
            {
                p.StartInfo.FileName = @"cmd.exe";
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardInput = true;
                p.Start();
                p.StandardInput.WriteLine(@"regsvr32 /s """ + AppSetting.APPFolder + @"\NAHIMICV2NSControl.dll""");
                p.StandardInput.WriteLine(@"exit");
                p.WaitForExit();
                p.StandardInput.Close();
                p.StandardOutput.Close();
            }
        }
    }
}
