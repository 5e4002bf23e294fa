/*
 * Loads and saves gamma ramps as text with three lines of comma-separated 16-bit values, in red,
 * green, blue order. A ramp can be read from a resource embedded in the application or imported
 * from a file, and it can be exported to a file in the same format. The ramp passed in must
 * already have allocated arrays, and every method fills or writes ramp.Red.Length entries per
 * channel.
 */
using System;
using System.IO;
using System.Windows;

namespace ScenaMax
{
    static class SceneDataProvider
    {
        /// <summary>
        /// Returns true only when all three lines parse. Any failure, such as a missing resource, a
        /// short line, or text that is not a number from 0 to 65535, is caught and gives false.
        /// Entries parsed before the failure are left in the ramp.
        /// </summary>
        internal static bool ReadResourceRamp(ref GdiAPIs.RAMP ramp, string resourceName)
        {
            try
            {
                var uri = new Uri("pack://application:,,,/CtrlScenaMax/Resource/Scene/" + resourceName, UriKind.Absolute);
                var streamInfo = Application.GetResourceStream(uri);
                string[] aryTemp_r = null;
                string[] aryTemp_g = null;
                string[] aryTemp_b = null;
                using (StreamReader sr = new StreamReader(streamInfo.Stream))
                {
                    aryTemp_r = sr.ReadLine().Split(new char[] { ',' });
                    aryTemp_g = sr.ReadLine().Split(new char[] { ',' });
                    aryTemp_b = sr.ReadLine().Split(new char[] { ',' });
                }

                if (null != aryTemp_r && null != aryTemp_g && null != aryTemp_b)
                {

                    // Reads index i of each line, so a line needs at least as many values as the
                    // ramp has entries; extra values, including the empty one after a trailing
                    // comma, are ignored.
                    for (int i = 0; i < ramp.Red.Length; i++)
                    {
                        ramp.Red[i] = ushort.Parse(aryTemp_r[i]);
                        ramp.Green[i] = ushort.Parse(aryTemp_g[i]);
                        ramp.Blue[i] = ushort.Parse(aryTemp_b[i]);
                    }
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Only a missing file gives false. A file with fewer than three lines, too few values or
        /// an unparsable number throws to the caller, because nothing here catches it.
        /// </summary>
        internal static bool ImportRampData(ref GdiAPIs.RAMP ramp, string filePath)
        {
            if (!File.Exists(filePath))
            {
                return false;
            }

            string[] strTemp = null;
            string[] strTemp2 = null;
            string[] strTemp3 = null;

            using (StreamReader sr = new StreamReader(filePath))
            {
                strTemp = sr.ReadLine().Split(new char[] { ',' });
                strTemp2 = sr.ReadLine().Split(new char[] { ',' });
                strTemp3 = sr.ReadLine().Split(new char[] { ',' });
            }

            if (null != strTemp && null != strTemp2 && null != strTemp3)
            {

                for (int i = 0; i < ramp.Red.Length; i++)
                {
                    ramp.Red[i] = ushort.Parse(strTemp[i]);
                    ramp.Green[i] = ushort.Parse(strTemp2[i]);
                    ramp.Blue[i] = ushort.Parse(strTemp3[i]);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes each channel as one line with a comma after every value, for example
        /// "0,257,514,...,", and overwrites any existing file. The trailing comma gives an empty
        /// last field that ImportRampData and ReadResourceRamp never read, so an exported file
        /// imports back unchanged. Any I/O error gives false.
        /// </summary>
        internal static bool ExportRampData(ref GdiAPIs.RAMP ramp, string filePath)
        {
            try
            {
                string strWrite_r = "";
                string strWrite_g = "";
                string strWrite_b = "";
                // Builds each line by repeated string concatenation, 256 appends per channel for
                // an allocated RAMP.
                for (int i = 0; i < ramp.Red.Length; i++)
                {
                    strWrite_r += (ramp.Red[i] + ",");
                    strWrite_g += (ramp.Green[i] + ",");
                    strWrite_b += (ramp.Blue[i] + ",");
                }

                using (StreamWriter wr = new StreamWriter(filePath, false))
                {
                    wr.WriteLine(strWrite_r);
                    wr.WriteLine(strWrite_g);
                    wr.WriteLine(strWrite_b);

                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
