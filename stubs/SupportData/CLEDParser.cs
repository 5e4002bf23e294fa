// Stand-in for the LED parser of the LED support library (SupportData). The real library reads
// the lit parts from the board and USB controllers; here the parts come from an XML file beside
// the program (LEDData.xml, written by SaveData). USB parts (MainDevice "VID_...") stay listed
// only while plugged in, and colours are derived from each part's hue and lightness.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace SupportData
{
    public static class CLEDParser
    {
        public class LEDData
        {
            public List<PartItem> Parts = new List<PartItem>();
            public List<PartItem> Unplugged = new List<PartItem>();
            public int SelectIndex;
            public DS300Item DS300 = new DS300Item();
        }

        public static string DataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LEDData.xml");

        public static List<PartItem> List_PartItem = new List<PartItem>();
        public static DS300Item DS300 = new DS300Item();
        public static int DS300Index = -1;
        public static int SelectIndex = 0;
        /// <summary>
        /// Board parts come first; USB parts start at this index.
        /// </summary>
        public static int ThirdPartyStartIndex = 0;

        private static List<PartItem> List_Unplugged = new List<PartItem>();

        public static void LoadData()
        {
            LEDData data = new LEDData();
            if (File.Exists(DataPath))
            {
                using (FileStream stream = File.OpenRead(DataPath))
                    data = (LEDData)new XmlSerializer(typeof(LEDData)).Deserialize(stream);
            }
            List_PartItem = data.Parts.FindAll(item => !IsUSBPart(item));
            ThirdPartyStartIndex = List_PartItem.Count;
            List_PartItem.AddRange(data.Parts.FindAll(IsUSBPart));
            List_Unplugged = data.Unplugged;
            SelectIndex = data.SelectIndex;
            DS300 = data.DS300;
            DS300Index = List_PartItem.FindIndex(item => item.ItemType == "DS300");
            ParseColorValue();
        }

        public static void SaveData()
        {
            ParseColorValue();
            LEDData data = new LEDData { Parts = List_PartItem, Unplugged = List_Unplugged, SelectIndex = SelectIndex, DS300 = DS300 };
            using (FileStream stream = File.Create(DataPath))
                new XmlSerializer(typeof(LEDData)).Serialize(stream, data);
        }

        /// <summary>
        /// Returns the list index of the USB part that was plugged in or pulled out, or -1 when
        /// the device is no known LED part.
        /// </summary>
        public static int DyamicVerifyDevice(EnumDeviceAction action, string pnpId)
        {
            if (action == EnumDeviceAction.Insert)
            {
                int unplugged = List_Unplugged.FindIndex(item => item.MainDevice == pnpId);
                if (unplugged < 0)
                    return -1;
                List_PartItem.Add(List_Unplugged[unplugged]);
                List_Unplugged.RemoveAt(unplugged);
                DS300Index = List_PartItem.FindIndex(item => item.ItemType == "DS300");
                return List_PartItem.Count - 1;
            }
            int index = List_PartItem.FindIndex(ThirdPartyStartIndex, item => item.MainDevice == pnpId);
            if (index < 0)
                return -1;
            List_Unplugged.Add(List_PartItem[index]);
            List_PartItem.RemoveAt(index);
            DS300Index = List_PartItem.FindIndex(item => item.ItemType == "DS300");
            return index;
        }

        /// <summary>
        /// Sets each part's red, green and blue from its hue (CurrentCircleR, degrees) and
        /// lightness (BrightnessOffest) at full saturation: hue 0 at 0.5 gives 255, 0, 0.
        /// </summary>
        public static void ParseColorValue()
        {
            foreach (PartItem item in List_PartItem)
            {
                double lightness = Math.Max(0, Math.Min(1, item.BrightnessOffest));
                double chroma = (1 - Math.Abs(2 * lightness - 1));
                double hue = ((item.CurrentCircleR % 360) + 360) % 360 / 60;
                double x = chroma * (1 - Math.Abs(hue % 2 - 1));
                double[] rgb = hue < 1 ? new[] { chroma, x, 0 } : hue < 2 ? new[] { x, chroma, 0 } : hue < 3 ? new[] { 0, chroma, x }
                             : hue < 4 ? new[] { 0, x, chroma } : hue < 5 ? new[] { x, 0, chroma } : new[] { chroma, 0, x };
                double m = lightness - chroma / 2;
                item.CurrentR = (int)Math.Round((rgb[0] + m) * 255);
                item.CurrentG = (int)Math.Round((rgb[1] + m) * 255);
                item.CurrentB = (int)Math.Round((rgb[2] + m) * 255);
            }
        }

        private static bool IsUSBPart(PartItem item)
        {
            return item.MainDevice.StartsWith("VID_", StringComparison.OrdinalIgnoreCase);
        }
    }
}
