/*
 * Starts the hidden controller form unless another copy already holds the single-instance mutex.
 */
using System;
using System.Windows.Forms;

namespace LEDBarController
{
    static class Program
    {
        /// <summary>
        /// Kept in a static field so the owned mutex stays alive for the process lifetime and
        /// MainForm.FreeMutex can release it on close.
        /// </summary>
        public static System.Threading.Mutex mutex;
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            bool createdNew;
            string mutex_name = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

            // The assembly name serves as the mutex name; createdNew is false when another
            // instance owns it, and this one exits.
            mutex = new System.Threading.Mutex(true, mutex_name, out createdNew);
            if (!createdNew)
            {
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
