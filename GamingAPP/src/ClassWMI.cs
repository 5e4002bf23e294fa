/*
 * Two plain value types that only hold strings and have no logic of their own: one carries five
 * motherboard description fields, and the other carries a PNP device ID and four more identifier
 * strings.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Management;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Gaming_APP
{
	public struct WMI_MB
	{
		public string Manufacturer
		{
			get;
			set;
		}

		public string Product
		{
			get;
			set;
		}

		public string Version
		{
			get;
			set;
		}

		public string Chipest_Type
		{
			get;
			set;
		}

		public string Market
		{
			get;
			set;
		}
	}

	public struct WMI_Audio
	{
		public string PNPDeviceID
		{
			get;
			set;
		}

		public string VID
		{
			get;
			set;
		}

		public string DID
		{
			get;
			set;
		}

		public string SSID
		{
			get;
			set;
		}

		public string SVID
		{
			get;
			set;
		}
	}

}
