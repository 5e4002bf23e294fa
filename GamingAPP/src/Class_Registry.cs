/*
 * Reads, writes and deletes registry values and keys, all under HKEY_LOCAL_MACHINE. Methods
 * without External in their name prefix the given path with the project key,
 * SOFTWARE\PELRAVEL\<ProjectName> or its Wow6432Node form on 64-bit Windows. External methods
 * instead take a full path below the hive. Every method but GetRegString catches all exceptions
 * and reports failure as an empty string, false or null. Each call stores the key it opened in the
 * shared Registry_Path field, replacing the previous one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Data;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace Gaming_APP
{
	public class Class_Registry
	{
		/// <summary>
		/// Only used as the hBaseKey parameter of GetRegString, which reads LocalMachine whatever
		/// value is passed.
		/// </summary>
		public enum HKEY
		{
			HKEY_LOCAL_MACHINE,
			HKEY_CURRENT_USER
		}

		private string PELRAVEL_Base_Path;

		private string Project_KeyPath;

		/// <summary>
		/// Static and reassigned to LocalMachine by every constructor, so all instances share it.
		/// </summary>
		private static RegistryKey Registry_Base;

		private RegistryKey Registry_Path;

		private RegistryKey pRegKey;

		public Class_Registry()
		{
			// On 64-bit Windows the key lives under Wow6432Node, e.g.
			// SOFTWARE\Wow6432Node\PELRAVEL\ followed by the project name.
			if (Environment.Is64BitOperatingSystem)
			{
				this.PELRAVEL_Base_Path = "SOFTWARE" + "\\" + "Wow6432Node" + "\\" + "PELRAVEL" + "\\";
			}
			else
			{
				this.PELRAVEL_Base_Path = "SOFTWARE" + "\\" + "PELRAVEL" + "\\";
			}
			this.Project_KeyPath = this.PELRAVEL_Base_Path + App.ProjectName;
			Registry_Base = Registry.LocalMachine;
		}

		public string GetExternalKeyValue(string ExternalKeyPath, string KeyName)
		{
			string result;
			try
			{
				string text = "";
				this.Registry_Path = Registry_Base.OpenSubKey(ExternalKeyPath);
				if (this.Registry_Path == null)
				{
					result = "";
				}
				else
				{
					// A missing value makes GetValue return null, and calling ToString on it
					// throws, so the catch below returns an empty string.
					text = this.Registry_Path.GetValue(KeyName).ToString();
					if (text == null)
					{
						result = "";
					}
					else
					{
						result = text;
					}
				}
			}
			catch (Exception)
			{
				result = "";
			}
			return result;
		}

		public bool SetExternalKeyValue(string ExternalKeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
		{
			bool result;
			try
			{
				// Opened writable; when absent, CreateSubKey makes the key along with any missing
				// parent keys. A KeyValue that does not fit Kind makes SetValue throw, which
				// returns false.
				this.Registry_Path = Registry_Base.OpenSubKey(ExternalKeyPath, true);
				if (this.Registry_Path == null)
				{
					this.Registry_Path = Registry_Base.CreateSubKey(ExternalKeyPath);
					if (this.Registry_Path == null)
					{
						result = false;
						return result;
					}
					this.Registry_Path.SetValue(KeyName, KeyValue, Kind);
				}
				else
				{
					this.Registry_Path.SetValue(KeyName, KeyValue, Kind);
				}
				result = true;
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		public bool DeleteExternalSubKeyValue(string ExternalKeyPath, string SubKeyName)
		{
			bool result;
			try
			{
				this.Registry_Path = Registry_Base.OpenSubKey(ExternalKeyPath, true);
				if (this.Registry_Path == null)
				{
					result = false;
				}
				else
				{
					// DeleteSubKeyTree removes the subkey with all its descendants, unlike
					// DeleteExternalKeyName, which fails on a subkey that has children.
					this.Registry_Path.DeleteSubKeyTree(SubKeyName);
					result = true;
				}
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Deletes a value; DeleteExternalKeyName deletes a subkey.
		/// </summary>
		public bool DeleteExternalKeyValue(string ExternalKeyPath, string KeyName)
		{
			bool result;
			try
			{
				this.Registry_Path = Registry_Base.OpenSubKey(ExternalKeyPath, true);
				if (this.Registry_Path == null)
				{
					result = false;
				}
				else
				{
					// DeleteValue throws on a missing value, so a value that does not exist
					// returns false.
					this.Registry_Path.DeleteValue(KeyName);
					result = true;
				}
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		public bool DeleteExternalKeyName(string ExternalKeyPath, string KeyName)
		{
			bool result;
			try
			{
				this.Registry_Path = Registry_Base.OpenSubKey(ExternalKeyPath, true);
				if (this.Registry_Path == null)
				{
					result = false;
				}
				else
				{
					// DeleteSubKey throws when the subkey has children or does not exist, so
					// either case returns false.
					this.Registry_Path.DeleteSubKey(KeyName);
					result = true;
				}
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		public string GetKeyValue(string KeyPath, string KeyName)
		{
			string result;
			try
			{
				string text = "";
				// A KeyPath of Settings opens SOFTWARE\PELRAVEL\<ProjectName>\Settings on 32-bit
				// Windows.
				this.Registry_Path = Registry_Base.OpenSubKey(this.Project_KeyPath + "\\" + KeyPath);
				if (this.Registry_Path == null)
				{
					result = "";
				}
				else
				{
					text = this.Registry_Path.GetValue(KeyName).ToString();
					if (text == null)
					{
						result = "";
					}
					else
					{
						result = text;
					}
				}
			}
			catch (Exception)
			{
				result = "";
			}
			return result;
		}

		public bool SetKeyValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
		{
			bool result;
			try
			{
				this.Registry_Path = Registry_Base.OpenSubKey(this.Project_KeyPath + "\\" + KeyPath, true);
				if (this.Registry_Path == null)
				{
					// Same create-then-set path as SetExternalKeyValue, applied below the project
					// key.
					this.Registry_Path = Registry_Base.CreateSubKey(this.Project_KeyPath + "\\" + KeyPath);
					if (this.Registry_Path == null)
					{
						result = false;
						return result;
					}
					this.Registry_Path.SetValue(KeyName, KeyValue, Kind);
				}
				else
				{
					this.Registry_Path.SetValue(KeyName, KeyValue, Kind);
				}
				result = true;
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		public bool DeleteKeyValue(string KeyPath, string KeyName)
		{
			bool result;
			try
			{
				this.Registry_Path = Registry_Base.OpenSubKey(this.Project_KeyPath + "\\" + KeyPath, true);
				if (this.Registry_Path == null)
				{
					result = false;
				}
				else
				{
					// Missing values throw in DeleteValue and come back as false.
					this.Registry_Path.DeleteValue(KeyName);
					result = true;
				}
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}


		public bool DeleteKeyName(string KeyPath, string KeyName)
		{
			bool result;
			try
			{
				this.Registry_Path = Registry_Base.OpenSubKey(this.Project_KeyPath + "\\" + KeyPath, true);
				if (this.Registry_Path == null)
				{
					result = false;
				}
				else
				{
					// Returns false for a subkey that has children or does not exist.
					this.Registry_Path.DeleteSubKey(KeyName);
					result = true;
				}
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		public string[] GetExternalKeyNames(string ExternalKeyPath)
		{
			string[] result;
			try
			{
				string[] subKeyNames = null;
				this.Registry_Path = Registry_Base.OpenSubKey(ExternalKeyPath);
				if (this.Registry_Path == null)
				{
					// Null, not an empty array, means the key is missing or unreadable; an
					// existing key with no subkeys gives an empty array.
					result = null;
				}
				else
				{
					subKeyNames = this.Registry_Path.GetSubKeyNames();
					result = subKeyNames;
				}
			}
			catch (Exception)
			{
				result = null;
			}
			return result;
		}

		public string[] GetExternalKeyValueNames(string ExternalKeyPath)
		{
			string[] result;
			try
			{
				string[] valueNames = null;
				this.Registry_Path = Registry_Base.OpenSubKey(ExternalKeyPath);
				if (this.Registry_Path == null)
				{
					// As in GetExternalKeyNames, null marks a missing or unreadable key, not an
					// empty list.
					result = null;
				}
				else
				{
					valueNames = this.Registry_Path.GetValueNames();
					result = valueNames;
				}
			}
			catch (Exception)
			{
				result = null;
			}
			return result;
		}

		public string GetRegString(string strKeyName, string strValueName, string strDefault = "", Class_Registry.HKEY hBaseKey = Class_Registry.HKEY.HKEY_LOCAL_MACHINE)
		{
			// Unlike the other methods there is no try block here, so registry errors reach the
			// caller.
			this.pRegKey = Registry.LocalMachine.OpenSubKey(strKeyName);
			if (this.pRegKey != null)
			{
				// When the key exists strDefault is overwritten, so the default only survives a
				// missing key. The cast throws for a non-string value such as a DWORD.
				strDefault = (string)this.pRegKey.GetValue(strValueName);
				if (string.IsNullOrEmpty(strDefault))
				{
					strDefault = "";
				}
				// Cuts the text at the first NUL character, so ABC followed by NUL and more text
				// becomes ABC.
				if (strDefault.IndexOf("\0") > -1)
				{
					strDefault = strDefault.Substring(0, strDefault.IndexOf("\0"));
				}
			}
			return strDefault;
		}

	}
}
