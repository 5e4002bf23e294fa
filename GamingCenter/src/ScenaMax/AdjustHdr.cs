/*
 * Builds 256 byte lookup tables that run from a composed tone curve to the second curve alone, and
 * picks one per image from how much of a 4-byte-per-pixel buffer is dark. One of the InitHdr
 * overloads must run first: it fits cubic curve segments, composes them, blends the first curve
 * toward identity and fills the ratio-to-index map. HdrToTable samples the middle rows, moves a
 * stored index at most 10 places toward the target and copies out that table. HdrToBuffer and
 * HdrToPixels apply the table to pixels, and SetGamma, after InitData, applies it to the display
 * gamma ramp. Preview calls keep their own index and table.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace ScenaMax
{
    //HDR ADJUst

    public static class AdjustHdr
    {
        // Init parameters
        // -------------------------------------

        // LUT curves
        private const int curveLines = 256;
        /// <summary>
        /// Float tone curves indexed by input level 0–255, filled by BuildMappingCurve; the mix
        /// holds table2[table1[i]], the two curves applied one after the other.
        /// </summary>
        private static float[] m_curveTable1 = new float[curveLines];
        private static float[] m_curveTable2 = new float[curveLines];
        private static float[] m_curveTableMix = new float[curveLines];

        // Look Up Tables, graduated from dark view to light view
        private static List<float[]> m_listCurveTables = new List<float[]>();
        /// <summary>
        /// Byte tables chosen by HdrToTable, 256 of them once built: index 0 is the full composed
        /// curve, 255 is curve 2 alone, and the ones in between weaken curve 1 step by step.
        /// </summary>
        private static List<byte[]> m_listHdrTables = new List<byte[]>();
        /// <summary>
        /// These two arrays become the first and last list entries, so a rebuild refills them in
        /// place rather than replacing them.
        /// </summary>
        private static byte[] m_hdrTableDark = new byte[curveLines];
        private static byte[] m_hdrTableLight = new byte[curveLines];
        /// <summary>
        /// Table last chosen by a non-preview call (HdrToBuffer, non-preview HdrToPixels,
        /// SetGamma); GetBufferedTable copies it out.
        /// </summary>
        private static byte[] m_bufferedTable = new byte[curveLines];
        /// <summary>
        /// Table from the preview path, kept apart so a preview does not overwrite the live table.
        /// </summary>
        private static byte[] m_previewBuffered = new byte[curveLines];

        // Control switch of Graduated LUTs
        private const int hdrTableSwitchCount = 10;
        /// <summary>
        /// Maps a dark ratio scaled to 0–1023 onto a table index; filled by BuildDarkMappingIndex.
        /// </summary>
        private static int[] m_darkMappingIndex = new int[1024];
        private static byte luma;
        private static double[] histNorm = new double[3];
        private static int[] histogram = new int[curveLines];
        private static int[] hist = new int[3];
        private static double darkRatio;
        /// <summary>
        /// Index of the table last handed out on the live path, or -1 before the first call and
        /// after ResetIndex; it moves at most hdrTableSwitchCount (10) places per call.
        /// </summary>
        private static int lastIndex = -1;
        /// <summary>
        /// Same role for the preview path; ResetIndex leaves it unchanged.
        /// </summary>
        private static int previewIndex = -1;

        //SetGamma
        private static int m_nScreenWidth = 0;
        private static int m_nScreenHeight = 0;
        /// <summary>
        /// Screen DC, memory DC and bitmap set up by InitData and used by SetGamma to capture the
        /// screen; m_OldObj is the object the bitmap displaced in the memory DC.
        /// </summary>
        private static IntPtr m_hDesktopDC = IntPtr.Zero;
        private static IntPtr m_hMemDC = IntPtr.Zero;
        private static IntPtr m_hMemBmp = IntPtr.Zero;
        private static IntPtr m_OldObj = IntPtr.Zero;
        /// <summary>
        /// Holds width*height*4 bytes of captured screen pixels for HdrToTable to sample.
        /// </summary>
        private static byte[] m_pMemBuffer = null;
        private static GdiAPIs.RAMP m_wSetRamp = new GdiAPIs.RAMP(0);

        // SubFunctions
        //---------------------------------------
        private static void GenerateContrastTable(float x_start, float y_start, float x_dest, float y_dest,
                                             float x_mid1, float y_mid1, float x_mid2, float y_mid2,
                                             float[] contrastTable, int tableSize)
        {
            // Evaluates the cubic Lagrange polynomial through the four given points at each
            // integer from x_start to x_dest. Each ratio is a point's y divided by the product of
            // its x distances to the other three points, so the four x values must differ or a
            // divisor is zero.
            float tmp = 0;
            float tmp1 = (x_start - x_dest) * (x_start - x_mid1);
            float ratio0 = tmp1 * (x_start - x_mid2);
            ratio0 = y_start / ratio0;
            tmp1 = (x_dest - x_start) * (x_dest - x_mid1);
            float ratio1 = tmp1 * (x_dest - x_mid2);
            ratio1 = y_dest / ratio1;
            tmp1 = (x_mid1 - x_start) * (x_mid1 - x_dest);
            float ratio2 = tmp1 * (x_mid1 - x_mid2);
            ratio2 = y_mid1 / ratio2;
            tmp1 = (x_mid2 - x_start) * (x_mid2 - x_dest);
            float ratio3 = tmp1 * (x_mid2 - x_mid1);
            ratio3 = y_mid2 / ratio3;

            // At i = x_start every term but the first has a zero factor and the first reduces to
            // y_start, so the curve meets each point; BuildMappingCurve's first call gives 0 at 0
            // and 144 at 128, within float rounding. Entries outside the range are left alone, so
            // one table is filled piece by piece.
            for (int i = (int)x_start; i <= x_dest && i < tableSize; ++i)
            {
                contrastTable[i] = 0;
                tmp1 = (i - x_dest) * (i - x_mid1);
                tmp1 = tmp1 * (i - x_mid2);
                tmp1 = tmp1 * ratio0;
                tmp = tmp + tmp1;
                tmp1 = (i - x_start) * (i - x_mid1);
                tmp1 = tmp1 * (i - x_mid2);
                tmp1 = tmp1 * ratio1;
                tmp = tmp + tmp1;
                tmp1 = (i - x_start) * (i - x_dest);
                tmp1 = tmp1 * (i - x_mid2);
                tmp1 = tmp1 * ratio2;
                tmp = tmp + tmp1;
                tmp1 = (i - x_start) * (i - x_dest);
                tmp1 = tmp1 * (i - x_mid1);
                tmp1 = tmp1 * ratio3;
                tmp = tmp + tmp1;

                // Clamping to 0–255 keeps every entry usable as an index in UniteCurve and as a
                // byte.
                if (tmp < 0)
                {
                    tmp = 0;
                }
                if (tmp > 255)
                {
                    tmp = 255;
                }

                // The entry was zeroed above, so this is a plain store; tmp is reset for the next
                // i.
                contrastTable[i] += tmp;
                tmp = 0;
            }
        }

        // LUT Curves
        private static void BuildMappingCurve(float[] table1, float[] table2, int tableSize)
        {
            // Table 1 is two segments meeting at 128→144 and 129→145, and table 2 is three
            // segments joined at 128→128 and 190→195; a shared end x is written twice, last by the
            // later segment, with the same y.
            GenerateContrastTable(0, 0, 128, 144, 30, 64, 98, 128, table1, tableSize);
            GenerateContrastTable(129, 145, 255, 255, 162, 162, 250, 249, table1, tableSize);
            GenerateContrastTable(0, 0, 128, 128, 48, 34, 78, 66, table2, tableSize);
            GenerateContrastTable(128, 128, 190, 195, 144, 150, 168, 176, table2, tableSize);
            GenerateContrastTable(190, 195, 255, 255, 210, 212, 230, 231, table2, tableSize);
        }

        private static void BuildMappingCurve(float[] table1, float[] table2, int tableSize, ref List<Point> curve1pts, ref List<Point> curve2pts)
        {
            // Same fixed segment ends as the default overload, with the two middle points per
            // segment taken from the lists, so curve1pts needs at least 4 points and curve2pts at
            // least 6; their X values must differ from the segment ends.
            GenerateContrastTable(0, 0, 128, 144, (float)curve1pts[0].X, (float)curve1pts[0].Y, (float)curve1pts[1].X, (float)curve1pts[1].Y, table1, tableSize);
            GenerateContrastTable(129, 145, 255, 255, (float)curve1pts[2].X, (float)curve1pts[2].Y, (float)curve1pts[3].X, (float)curve1pts[3].Y, table1, tableSize);
            GenerateContrastTable(0, 0, 128, 128, (float)curve2pts[0].X, (float)curve2pts[0].Y, (float)curve2pts[1].X, (float)curve2pts[1].Y, table2, tableSize);
            GenerateContrastTable(128, 128, 190, 195, (float)curve2pts[2].X, (float)curve2pts[2].Y, (float)curve2pts[3].X, (float)curve2pts[3].Y, table2, tableSize);
            GenerateContrastTable(190, 195, 255, 255, (float)curve2pts[4].X, (float)curve2pts[4].Y, (float)curve2pts[5].X, (float)curve2pts[5].Y, table2, tableSize);
        }

        // Create new curve[i] = curve2[curve1[i]]
        private static void UniteCurve(float[] firstTable, float[] secondTable, ref float[] mixedTable, int tableSize)
        {
            // The cast truncates, so firstTable[i] = 63.8 reads secondTable[63]; firstTable values
            // must lie in 0 to tableSize-1, which the clamp in GenerateContrastTable gives.
            for (int i = 0; i < tableSize; ++i)
            {
                mixedTable[i] = secondTable[(int)firstTable[i]];
            }
        }

        private static void BuildCurveTableList()
        {
            // tmpTable is scratch reused at every step; only newTable is stored, so it must be a
            // new array each time.
            float[] tmpTable = new float[curveLines];
            m_listCurveTables.Clear();

            for (int i = 0; i < curveLines; ++i)
            {
                float[] newTable = new float[curveLines];
                for (int j = 0; j < curveLines; ++j)
                {
                    float ratio = (m_curveTable1[j] - j) / 256.0f;
                    // Step i scales curve 1's offset from identity by (256 - i)/256: with the
                    // default table1[30] = 64, i = 0 gives 64, i = 128 gives 47 and i = 255 about
                    // 30.13. Each value lies between j and table1[j], so it stays a valid index.
                    tmpTable[j] = (j + ratio * (curveLines - i));
                }
                // At step 0 tmpTable equals curve 1, so this entry reproduces m_curveTableMix.
                UniteCurve(tmpTable, m_curveTable2, ref newTable, curveLines);
                m_listCurveTables.Add(newTable);
            }
        }

        private static void BuildHdrTableList()
        {
            m_listHdrTables.Clear();
            for (int i = 0; i < curveLines; ++i)
            {
                // The float-to-byte casts truncate; the values already lie within 0–255.
                m_hdrTableDark[i] = (byte)m_curveTableMix[i];
                m_hdrTableLight[i] = (byte)m_curveTable2[i];
            }
            m_listHdrTables.Add(m_hdrTableDark);
            // Entries 1 to 254 come from the blended curves, giving 256 tables with curve 2 alone
            // last.
            for (int i = 1; i < curveLines - 1; ++i)
            {
                byte[] newTable = new byte[curveLines];
                for (int j = 0; j < curveLines; ++j)
                {
                    newTable[j] = (byte)m_listCurveTables[i][j];
                }
                m_listHdrTables.Add(newTable);
            }
            m_listHdrTables.Add(m_hdrTableLight);
        }

        private static void BuildDarkMappingIndex()
        {
            for (int i = 0; i < 1024; ++i)
            {
                // Dividing by 0.0009765625 (1/1024) multiplies by 1024, so the value is 768 - i;
                // after the clamp, i up to 513 maps to 255, i = 600 to 168, and i from 768 on to
                // 0.
                m_darkMappingIndex[i] = curveLines - (int)((i / 1024.0 - 0.5) / 0.0009765625);
                m_darkMappingIndex[i] = Math.Min(Math.Max(m_darkMappingIndex[i], 0), curveLines - 1);
            }
        }

        // Adjust Functions
        //-------------------------------

        internal static void InitHdr()
        {
            // Order matters: the mix needs both curves, the byte list copies the mix and the
            // blended curves, and HdrToTable needs all of this; calling again rebuilds everything.
            BuildMappingCurve(m_curveTable1, m_curveTable2, curveLines);
            UniteCurve(m_curveTable1, m_curveTable2, ref m_curveTableMix, curveLines);
            BuildCurveTableList();
            BuildHdrTableList();
            BuildDarkMappingIndex();
        }

        internal static void InitHdr(ref List<Point> curve1pts, ref List<Point> curve2pts)
        {
            // Same steps in the same order, but with curve points supplied by the caller.
            BuildMappingCurve(m_curveTable1, m_curveTable2, curveLines, ref curve1pts, ref curve2pts);
            UniteCurve(m_curveTable1, m_curveTable2, ref m_curveTableMix, curveLines);
            BuildCurveTableList();
            BuildHdrTableList();
            BuildDarkMappingIndex();
        }

        internal static void HdrToTable(ref byte[] buffer, int width, int height, ref byte[] table, bool isForPreview = false)
        {
            int count = width * 4;         //  not combine the mouse part. Only cut the center part to analysis.
            // Counters start fresh on each call; the buffer holds 4 bytes per pixel, so count is
            // one row.
            histNorm = new double[3];
            histogram = new int[curveLines];
            hist = new int[3];

            //Count Sample
            int i = 0;
            // Samples rows from 3/8 to 5/8 of the height, one pixel in 32 (128 bytes), reading
            // each pixel's second byte; for 1920×1080 that is rows 405–674, 60 samples per row,
            // 16200 in all. As count and 128 are multiples of 4, j stays at a pixel start.
            for (int j = count * (height * 3 / 8); j < count * (height * 5 / 8); j += 128)
            {
                luma = buffer[j + 1];
                histogram[luma]++;
                i++;
            }

            // Adds the counts for levels 0–31, 32–63 and 64–95, so the three shares together give
            // the fraction of samples below 96.
            for (int j = 0; j < 3; ++j)
            {
                for (int k = 0; k < curveLines / 8; ++k)
                {
                    hist[j] += histogram[j * (curveLines / 8) + k];
                }
            }

            // i holds the number of samples taken, so each share becomes a fraction of it.
            double factor = 1.0 / i;
            for (int j = 0; j < 3; ++j)
            {
                histNorm[j] = hist[j] * factor;
            }

            darkRatio = histNorm[0] + histNorm[1] + histNorm[2];
            if (darkRatio > 1)
            {
                darkRatio = 1;
            }

            // Scales the ratio to 0–1023 for the map: 0.5 or less selects table 255, 0.75 (767)
            // table 1 and 1.0 table 0, so darker images get the stronger curve.
            int newIndex = m_darkMappingIndex[(int)(darkRatio * 1023)];

            if (isForPreview)
            {
                // The first call jumps straight to the target; later calls move at most
                // hdrTableSwitchCount places toward it, so the chosen table changes gradually
                // between frames.
                if (previewIndex == -1)
                {
                    previewIndex = newIndex;
                }
                else if (newIndex > previewIndex + hdrTableSwitchCount)
                {
                    previewIndex += hdrTableSwitchCount;
                }
                else if (newIndex < previewIndex - hdrTableSwitchCount)
                {
                    previewIndex -= hdrTableSwitchCount;
                }
                else
                {
                    previewIndex = newIndex;
                }

                if (previewIndex > curveLines - 1)
                {
                    previewIndex = curveLines - 1;
                }
                if (previewIndex < 0)
                {
                    previewIndex = 0;
                }

                // The caller's table must hold at least 256 bytes and receives a copy, not the
                // list entry.
                Array.Copy(m_listHdrTables[previewIndex], table, curveLines);
                return;
            }

            // Same stepping for the live index: from 200 toward a target of 50 it goes 190, 180, …
            // 60 and reaches 50 on the fifteenth call.
            if (lastIndex == -1)
            {
                lastIndex = newIndex;
            }
            else if (newIndex > lastIndex + hdrTableSwitchCount)
            {
                lastIndex += hdrTableSwitchCount;
            }
            else if (newIndex < lastIndex - hdrTableSwitchCount)
            {
                lastIndex -= hdrTableSwitchCount;
            }
            else
            {
                lastIndex = newIndex;
            }

            if (lastIndex > curveLines - 1)
            {
                lastIndex = curveLines - 1;
            }
            if (lastIndex < 0)
            {
                lastIndex = 0;
            }            

            Array.Copy(m_listHdrTables[lastIndex], table, curveLines);
        }

        internal static void HdrToBuffer(ref byte[] buffer, int width, int height)
        {
            // Picks the table from the buffer itself, then maps the first three bytes of each
            // 4-byte pixel in place and leaves the fourth; buffer needs width*height*4 bytes.
            HdrToTable(ref buffer, width, height, ref m_bufferedTable, false);
            int j = 0;
            for (int i = 0; i < width * height; ++i)
            {
                buffer[j] = m_bufferedTable[buffer[j]];
                buffer[j + 1] = m_bufferedTable[buffer[j + 1]];
                buffer[j + 2] = m_bufferedTable[buffer[j + 2]];
                j += 4;
            }
        }

        internal static void HdrToPixels(ref int[] pixels, int width, int height, bool isForPreview = false)
        {
            // Unpacks each int low byte first into a 4-byte pixel and sets the fourth byte to
            // 0xff, dropping the original top byte; width and height must describe pixels for the
            // sampled rows to fall inside the buffer.
            byte[] buffer = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; ++i)
            {
                buffer[i * 4] = (byte)((pixels[i] & 0x000000ff));
                buffer[i * 4 + 1] = (byte)((pixels[i] & 0x0000ff00) >> 8);
                buffer[i * 4 + 2] = (byte)((pixels[i] & 0x00ff0000) >> 16);
                buffer[i * 4 + 3] = (byte)(0xff);
            }

            if (isForPreview)
            {
                HdrToTable(ref buffer, width, height, ref m_previewBuffered, true);
                for (int i = 0; i < pixels.Length; ++i)
                {
                    // All four bytes go through the table, the 0xff too, so the packed top byte is
                    // whatever the table holds at 255; a top byte of 128 or more makes the int
                    // negative.
                    pixels[i] = (int)(m_previewBuffered[buffer[i * 4]] +
                                (m_previewBuffered[buffer[i * 4 + 1]] << 8) +
                                (m_previewBuffered[buffer[i * 4 + 2]] << 16) +
                                (m_previewBuffered[buffer[i * 4 + 3]] << 24));
                }
            }
            else
            {
                // Live path: updates lastIndex and m_bufferedTable.
                HdrToTable(ref buffer, width, height, ref m_bufferedTable);
                for (int i = 0; i < pixels.Length; ++i)
                {
                    pixels[i] = (int)(m_bufferedTable[buffer[i * 4]] +
                                (m_bufferedTable[buffer[i * 4 + 1]] << 8) +
                                (m_bufferedTable[buffer[i * 4 + 2]] << 16) +
                                (m_bufferedTable[buffer[i * 4 + 3]] << 24));
                }
            }
        }

        internal static void GetBufferedTable(ref byte[] table)
        {
            // table needs room for 256 bytes.
            Array.Copy(m_bufferedTable, table, curveLines);
        }

        internal static void GetListCurveTable(float[] table, int index)
        {
            // index must be 0–255, as in the byte table list.
            Array.Copy(m_listCurveTables[index], table, curveLines);
        }

        internal static void ResetIndex()
        {
            // Only the live index restarts, so the next live call jumps straight to its target.
            lastIndex = -1;
        }

        internal static void InitData()
        {
            // Uses the work area size and a 32 bits-per-pixel bitmap, so the captured buffer has
            // the 4 bytes per pixel that HdrToTable expects.
            var info = SystemParameters.WorkArea;
            m_nScreenWidth = (int)info.Width;
            m_nScreenHeight = (int)SystemParameters.WorkArea.Height;

            m_hDesktopDC = User32APIs.GetDC(IntPtr.Zero);
            m_hMemBmp = GdiAPIs.CreateBitmap(m_nScreenWidth, m_nScreenHeight, 1, (uint)32, null);
            m_hMemDC = GdiAPIs.CreateCompatibleDC(m_hDesktopDC);
            // Keeps the displaced object so ClearUp can restore it before deleting the bitmap.
            m_OldObj = GdiAPIs.SelectObject(m_hMemDC, m_hMemBmp);

            m_pMemBuffer = new byte[m_nScreenWidth * m_nScreenHeight * 4];
        }

        internal static void ClearUp()
        {
            // Restores the original object first, since GDI does not delete a bitmap still
            // selected into a DC.
            GdiAPIs.SelectObject(m_hMemDC, m_OldObj);
            GdiAPIs.DeleteObject(m_hMemBmp);
            GdiAPIs.DeleteObject(m_hMemDC);
            m_pMemBuffer = null;
        }

        // SetGamma
        //---------------------------------------------------------------------

        internal static void SetGamma()
        {
            // Runs only after InitData has created the memory DC.
            if (m_hMemDC != IntPtr.Zero)
            {
                // Copies a work-area-sized block from the screen's top left and reads its bits
                // into m_pMemBuffer for sampling on the live path.
                GdiAPIs.BitBlt(m_hMemDC, 0, 0, m_nScreenWidth, m_nScreenHeight, m_hDesktopDC, 0, 0, GdiAPIs.TernaryRasterOperations.SRCCOPY);
                GdiAPIs.GetBitmapBits(m_hMemBmp, (uint)(m_nScreenWidth * m_nScreenHeight * 4), m_pMemBuffer);

                HdrToTable(ref m_pMemBuffer, m_nScreenWidth, m_nScreenHeight, ref m_bufferedTable);
                for (int i = 0; i < curveLines; i++)
                {
                    // Entries 0–255 of each channel become (table value + 1) × 256, capped at
                    // 65535: 0 gives 256, 127 gives 32768 and 255 gives 65535, so the display
                    // applies the curve instead of the pixels.
                    m_wSetRamp.Red[i] = m_wSetRamp.Green[i] = m_wSetRamp.Blue[i] = (ushort)Math.Min(65535, Math.Max(0, m_bufferedTable[i] + 1) * 256);
                }

                GdiAPIs.SetDeviceGammaRamp(m_hDesktopDC, ref m_wSetRamp);
            }
        }
    }
}
