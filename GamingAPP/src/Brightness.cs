/*
 * Reads and sets display brightness through the WMI classes WmiMonitorBrightness and
 * WmiMonitorBrightnessMethods in root\WMI. InitBrightness reads the current level and the
 * supported levels, recording in IsEnabled whether that worked. GetBrightness refreshes
 * CurrentBrightness, and SetBrightness asks the first returned monitor to change level. Every
 * method catches all exceptions, reports failure as false, and disposes its searcher and results.
 */
using System;

using System.Management;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace Gaming_APP
{
	public  static class Brightness
	{
		/// <summary>
		/// 0xff doubles as a not-read marker: the read loops stop at the first instance that
		/// returns another value, and success means such a value was found.
		/// </summary>
		public static byte CurrentBrightness = 0xff;
		public static byte[] BrightnessLevel = null;
		public static bool IsEnabled = false;
		public static bool InitBrightness()
		{
			bool result = false;
			//win8的亮度
			ManagementScope scope = new ManagementScope("root\\WMI");
			SelectQuery query = new SelectQuery("WmiMonitorBrightness");
			ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
			ManagementObjectCollection moc = null;
			try
			{
				moc = searcher.Get();
				foreach (ManagementObject mo in moc)
				{ 
					CurrentBrightness = (Byte)mo.GetPropertyValue("CurrentBrightness");
					uint levelCount = (uint)mo.GetPropertyValue("Levels");
					BrightnessLevel = new Byte[levelCount];
					// Level holds the brightness values the monitor supports, one per step.
					BrightnessLevel = (Byte[])mo.GetPropertyValue("Level");
					if (CurrentBrightness != 0xff && BrightnessLevel != null) break;
				}
				if (CurrentBrightness != 0xff && BrightnessLevel != null) result = true;
				else result = false;
			}
			catch (Exception)
			{
				result = false;
			}
			finally
			{
				if(moc != null) moc.Dispose();
				searcher.Dispose();
			}
			IsEnabled = result;
			return result;
		}
		/// <summary>
		/// Created on first use and shared by GetBrightness and SetBrightness.
		/// </summary>
		private static ManagementScope _scope;
        private static SelectQuery _queryCurrentBrightness;
        private static SelectQuery _queryBrightnessMethod;
		public static bool GetBrightness()
		{
			bool result = true;
			//win8的亮度
			if (_scope == null) _scope = new ManagementScope("root\\WMI");
			if (_queryCurrentBrightness == null) _queryCurrentBrightness = new SelectQuery("WmiMonitorBrightness");
			ManagementObjectSearcher searcher = new ManagementObjectSearcher(_scope, _queryCurrentBrightness);
			ManagementObjectCollection moc = null;
			try
			{
				moc = searcher.Get();
				foreach (ManagementObject mo in moc)
				{
					CurrentBrightness = (Byte)mo.GetPropertyValue("CurrentBrightness");
					if(CurrentBrightness != 0xff) break;
				}
				if (CurrentBrightness != 0xff) result = true;
				else result = false;
			}
			catch (Exception)
			{
				result = false;
			}
			finally
			{
				if(moc != null) moc.Dispose();
				searcher.Dispose();
			}
			return result;
		}
		public static bool SetBrightness(int value)
		{
			bool result = true;
			//win8的亮度
			if (_scope == null) _scope = new ManagementScope("root\\WMI");
			if (_queryBrightnessMethod == null) _queryBrightnessMethod = new SelectQuery("WmiMonitorBrightnessMethods");
			ManagementObjectSearcher searcher = new ManagementObjectSearcher(_scope, _queryBrightnessMethod);
			ManagementObjectCollection moc = null;
			try
			{
				moc = searcher.Get();
				foreach (ManagementObject mo in moc)
				{
					// WmiSetBrightness takes a timeout and a byte level; value is cast, so 300
					// wraps to 44. Only the first instance is changed, and true is returned even
					// if the query returns none.
					mo.InvokeMethod(
								"WmiSetBrightness",
								new Object[] { UInt32.MaxValue, (Byte)value });
					break;
				}
				result = true;
			}
			catch (Exception)
			{
				result = false;
			}
			finally
			{
				if(moc != null) moc.Dispose();
				searcher.Dispose();
			}
			return result;
		}
	}
}
