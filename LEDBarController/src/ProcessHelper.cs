/*
 * Static helpers for starting processes: launching a file through the shell, relaunching this
 * executable elevated, checking administrator membership and opening a folder in Explorer. Launch,
 * RestartElevated and OpenFolder swallow every start failure, so callers get no signal.
 */
using System;
using System.Diagnostics;

namespace LEDBarController
{
    class ProcessHelper
    {
        public static void Launch(string filepath, string argStr)
        {
            try
            {
                // Disposing the Process object releases only its handle; the started program keeps
                // running.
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

        public static void RestartElevated()
        {
            ProcessStartInfo proc = new ProcessStartInfo();
            proc.UseShellExecute = true;
            proc.CreateNoWindow = true;
            proc.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Only the file name is used, resolved against the working directory set just above.
            proc.FileName = System.IO.Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
            // The runas verb requests elevation; a declined prompt throws and is swallowed, and
            // the current process keeps running either way.
            proc.Verb = "runas";
            
            try
            {
                Process.Start(proc);
            }
            catch
            {
                
            }
        }

        public static bool IsAdmin()
        {
            System.Security.Principal.WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
            System.Security.Principal.WindowsPrincipal principal = new System.Security.Principal.WindowsPrincipal(identity);
            // Under UAC, an unelevated administrator token reports false here.
            return principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);

        }


        public static void OpenFolder(string directoryPath)
        {
            try
            {
                string explorerPath = System.Environment.GetEnvironmentVariable("WINDIR");
                Process p = new Process();
                p.StartInfo.FileName = explorerPath + @"\explorer.exe";
                p.StartInfo.Arguments = directoryPath;
                p.Start();
            }
            catch (Exception)
            {

            }
        }
    }
}
