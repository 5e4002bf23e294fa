/*
 * Sets up folders under the system drive root, reads a handle value from a hidden config file, and
 * appends timestamped lines to a log file kept under the working path. The constructor must run
 * first because it builds the log path that both WriteErrLog overloads use. The print methods push
 * text onto two debug text boxes through the application's dispatcher: one waits for the UI thread
 * and the other queues the work. StreamString separately wraps a stream for UTF-16 string reads
 * and writes.
 */
using Gaming_APP.Class;

using System;
using System.Data;
using System.Drawing.Text;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace Gaming_APP
{
	/// <summary>
	/// Error log and message helpers; the constructor also makes sure the shared PELRAVEL settings
	/// folder exists.
	/// </summary>
	public class Class_LogMessage
	{
		/// <summary>
		/// Both directions use UnicodeEncoding, so the other end of the stream must also read and
		/// write UTF-16 little-endian.
		/// </summary>
		public class StreamString
		{
			private Stream ioStream;

			private UnicodeEncoding streamEncoding;

			public StreamString(Stream ioStream)
			{
				this.ioStream = ioStream;
				this.streamEncoding = new UnicodeEncoding();
			}

			/// <summary>
			/// Always reads one fixed 255-byte block, which in UTF-16 is 127 characters plus an odd
			/// byte; only the bytes that Read filled are decoded.
			/// </summary>
			public string ReadString()
			{
				int size = 255;
				byte[] buffer = new byte[size];
				int read = this.ioStream.Read(buffer, 0, size);
				return this.streamEncoding.GetString(buffer, 0, read);
			}

			public int WriteString(string outString)
			{
				byte[] bytes = this.streamEncoding.GetBytes(outString);
				int count = bytes.Length;
				// At most 65535 bytes are written, yet the full encoded length is returned: a
				// 40000-character string encodes to 80000 bytes, writes 65535 and returns 80000.
				if (count > 65535)
				{
					count = 65535;
				}
				this.ioStream.Write(bytes, 0, count);
				this.ioStream.Flush();
				return bytes.Length;
			}
		}

		/// <summary>
		/// The Windows WM_CLOSE message number, 0x0010, as passed to SendMessage.
		/// </summary>
		private const int WM_CLOSE = 16;

		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

		private App App_Content = null;

		private string ProjectName = "";

		private string CurrentWorkPath = "";

		private string Log_File = "";

		/// <summary>
		/// Stays empty unless GMMessage.cfg exists and has a Handle entry in its OSD section.
		/// </summary>
		private string sHandle;

		public bool bClose;

		public Class_LogMessage(App App_Content)
		{
			this.App_Content = App_Content;
			this.ProjectName = App.ProjectName;
			this.CurrentWorkPath = App.CurrentWorkPath;
			this.sHandle = "";
			this.bClose = false;
			// The path root of the system folder, e.g. C:\ for C:\Windows\system32, so the folder
			// becomes C:\PELRAVEL.
			if (!Directory.Exists(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL"))
			{
				Directory.CreateDirectory(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL");
				Directory.CreateDirectory(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL" + "\\" + this.ProjectName);
			}
			// Also covers a PELRAVEL folder that already exists without the project subfolder.
			if (!Directory.Exists(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL" + "\\" + this.ProjectName))
			{
				Directory.CreateDirectory(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL" + "\\" + this.ProjectName);
			}
			// This path uses the literal GamingAPP folder rather than ProjectName. On every
			// construction the file's attributes are replaced by Hidden alone.
			if (File.Exists(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL" + "\\" + "GamingAPP" + "\\" + "GMMessage.cfg"))
			{
				Class_INI class_INI = new Class_INI(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL" + "\\" + "GamingAPP" + "\\" + "GMMessage.cfg");
				this.sHandle = class_INI.IniReadValue("OSD", "Handle");
				File.SetAttributes(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL" + "\\" + "GamingAPP" + "\\" + "GMMessage.cfg", FileAttributes.Hidden);
			}
			// CurrentWorkPath is joined without a separator, so it must end with one: D:\App\
			// gives D:\App\Log\<ProjectName>.txt.
			this.Log_File = this.CurrentWorkPath + "Log" + "\\" + this.ProjectName + ".txt";
		}

		public void WriteErrLog(Exception ex)
		{
			if (!Directory.Exists(Directory.GetParent(this.Log_File).FullName))
			{
				Directory.CreateDirectory(Directory.GetParent(this.Log_File).FullName);
			}
			// 5242880 bytes is 5 MiB. The whole file is dropped and the append below starts it
			// anew; a failed delete is ignored, so writing continues into the large file.
			if (File.Exists(this.Log_File) && new FileInfo(this.Log_File).Length > 5242880L)
			{
				try
				{
					File.Delete(this.Log_File);
				}
				catch (Exception)
				{
				}
			}
			try
			{
				DateTime now = DateTime.Now;
				using (StreamWriter streamWriter = new StreamWriter(this.Log_File, true))
				{
					// Directory creation above can still throw, but any failure in opening or
					// writing the file is swallowed.
					streamWriter.WriteLine(now.ToLocalTime().ToString() + "        " + ex.ToString());
				}
			}
			catch (Exception)
			{
			}
		}

		public void WriteErrLog(string Content)
		{
			if (!Directory.Exists(Directory.GetParent(this.Log_File).FullName))
			{
				Directory.CreateDirectory(Directory.GetParent(this.Log_File).FullName);
			}
			if (File.Exists(this.Log_File) && new FileInfo(this.Log_File).Length > 5242880L)
			{
				try
				{
					File.Delete(this.Log_File);
				}
				catch (Exception)
				{
				}
			}
			try
			{
				DateTime now = DateTime.Now;
				using (StreamWriter streamWriter = new StreamWriter(this.Log_File, true))
				{
					// Each entry gets a carriage return before the newline that WriteLine adds.
					streamWriter.WriteLine(now.ToLocalTime().ToString() + "        " + Content + "\r");
				}
			}
			catch (Exception)
			{
			}
		}

		public void PrintValueLog(string Content)
		{
			// With no debug window the text is silently dropped.
			if (this.App_Content != null && this.App_Content._Window_Debug != null)
			{
				// Invoke blocks the caller until the text is appended on the UI thread, while
				// PrintMonitor's BeginInvoke queues it and returns at once.
				this.App_Content.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
				{
					this.App_Content._Window_Debug.richTextBox_Console.AppendText(Content + '\r');
				}));
			}
		}

		public void PrintMonitor(string Content)
		{
			if (this.App_Content != null && this.App_Content._Window_Debug != null)
			{
				this.App_Content.Dispatcher.BeginInvoke(new Action(() =>
				{
					this.App_Content._Window_Debug.richTextBox_Monitor.AppendText(Content + '\r');
				}));
			}
		}

		public void ShowMessageBox(string Content)
		{
			System.Windows.MessageBox.Show(Content, "PELRAVEL Gaming APP");
		}

		public void DebugCloseAPP()
		{
			Environment.Exit(0);
		}

	}
}
