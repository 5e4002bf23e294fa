/*
 * Builds a family of 256 brightness-mapping tables from hand-set cubic curves, then picks one per
 * frame from how dark the middle band of a captured image is. InitHdr (either overload) must run
 * first: it fills the two base curves, composes them, derives the blended table list and the
 * dark-share-to-index map. HdrToTable samples green bytes from a 32-bit BGRA buffer, turns the
 * share of dark samples into a table index, and limits how far that index moves per call.
 * HdrToBuffer, HdrToPixels and SetGamma then apply the chosen table to pixels or to the display
 * gamma ramp. SetGamma captures the screen through the DC and bitmap that InitData creates and
 * ClearUp releases.
 */
using System;
using System.Collections.Generic;
using System.Windows;


namespace Gaming_APP
{
	//=============
	public static class AdjustHdr
	{
		#region 变量
		/// <summary>
		/// Base curves: table1 is the two-segment curve and table2 the three-segment one; indices
		/// and values both span 0..255.
		/// </summary>
		private static float[] m_curveTable1 = new float[curveLines];
		private static float[] m_curveTable2 = new float[curveLines];
		/// <summary>
		/// table1 followed by table2 (mix[i] = table2[table1[i]]), the strongest combined mapping.
		/// </summary>
		private static float[] m_curveTableMix = new float[curveLines];
		/// <summary>
		/// Byte copies that become the first (index 0) and last (index 255) entries of
		/// m_listHdrTables; the list holds these arrays themselves, so a re-init refills them in
		/// place.
		/// </summary>
		private static byte[] m_hdrTableDark = new byte[curveLines];
		private static byte[] m_hdrTableLight = new byte[curveLines];
		/// <summary>
		/// Last table chosen by the non-preview path, kept for GetBufferedTable; the preview path
		/// writes m_previewBuffered instead, so it does not overwrite this one.
		/// </summary>
		private static byte[] m_bufferedTable = new byte[curveLines];
		private static byte[] m_previewBuffered = new byte[curveLines];
		private static List<float[]> m_listCurveTables = new List<float[]>();
		/// <summary>
		/// 256 byte tables indexed by HdrToTable's table index, from 0 (full mix) to 255 (table2
		/// alone).
		/// </summary>
		private static List<byte[]> m_listHdrTables = new List<byte[]>();
		/// <summary>
		/// Maps the dark share scaled to 0..1023 onto a table index; see BuildDarkMappingIndex.
		/// </summary>
		private static int[] m_darkMappingIndex = new int[1024];

		/// <summary>
		/// Reallocated on every HdrToTable call; hist counts samples in the luma bands 0-31, 32-63
		/// and 64-95.
		/// </summary>
		private static double[] histNorm = new double[3];
		private static int[] histogram = new int[curveLines];
		private static int[] hist = new int[3];

		//last table index, used to control the frequency changes of the table.
		private static int lastIndex = -1;
		//the same with lastIndex, but for preview
		private static int previewIndex = -1;

        /// <summary>
        /// Scratch values shared across HdrToTable calls.
        /// </summary>
        private static byte luma;
        private static double darkRatio;

        //设置的屏幕数据
        private static int m_nScreenWidth = 0;
		private static int m_nScreenHeight = 0;
		/// <summary>
		/// GDI handles created by InitData: the screen DC, a memory DC, the 32-bit bitmap selected
		/// into it, and the object it replaced so ClearUp can restore it.
		/// </summary>
		private static IntPtr m_hDesktopDC = IntPtr.Zero;
		private static IntPtr m_hMemDC = IntPtr.Zero;
		private static IntPtr m_hMemBmp = IntPtr.Zero;
		private static IntPtr m_OldObj = IntPtr.Zero;
		private static byte[] m_pMemBuffer = null;
		/// <summary>
		/// Gamma ramp reused by every SetGamma call; only entries 0..255 of each channel are
		/// written.
		/// </summary>
		private static Gdi32dll.RAMP m_wSetRamp = new Gdi32dll.RAMP(0); 

		private const int curveLines = 256;
        /// <summary>
        /// Largest change of the selected table index per HdrToTable call.
        /// </summary>
        private const int hdrTableSwitchCount = 10;

        #endregion
        #region 计算色彩映射
        /// <summary>
        /// 通过三点生成函数生成色彩映射关系
        /// </summary>
        private static void GenerateContrastTable(float x_start, float y_start, float x_dest, float y_dest, float x_mid1, float y_mid1, float x_mid2, float y_mid2, float[] contrastTable, int tableSize)
        {
            float result = 0;
            // Lagrange cubic through the four points (start, dest, mid1, mid2): a, b, c and d are
            // each point's y divided by the product of its x distances to the other three, so the
            // polynomial passes exactly through all four; the four x values must all differ or a
            // denominator is zero.
            float numerator = (x_start - x_dest) * (x_start - x_mid1);
            float denominator = numerator * (x_start - x_mid2);
            float a = y_start / denominator;
            numerator = (x_dest - x_start) * (x_dest - x_mid1);
            denominator = numerator * (x_dest - x_mid2);
            float b = y_dest / denominator;
            numerator = (x_mid1 - x_start) * (x_mid1 - x_dest);
            denominator = numerator * (x_mid1 - x_mid2);
            float c = y_mid1 / denominator;
            numerator = (x_mid2 - x_start) * (x_mid2 - x_dest);
            denominator = numerator * (x_mid2 - x_mid1);
            float d = y_mid2 / denominator;
            // Only integer x from start to dest inclusive are written, so each call fills one
            // segment and leaves the rest of the table alone; a later call covering the same index
            // overwrites it, as at 128 and 190 in table2, where the shared endpoint yields the
            // same value.
            for (int i = (int)x_start; i <= x_dest && i < tableSize; i++)
            {
                contrastTable[i] = 0;
                numerator = (i - x_dest) * (i - x_mid1);
                numerator *= (i - x_mid2);
                numerator *= a;
                result += numerator;
                numerator = (i - x_start) * (i - x_mid1);
                numerator *= (i - x_mid2);
                numerator *= b;
                result += numerator;
                numerator = (i - x_start) * (i - x_dest);
                numerator *= (i - x_mid2);
                numerator *= c;
                result += numerator;
                numerator = (i - x_start) * (i - x_dest);
                numerator *= (i - x_mid1);
                numerator *= d;
                result += numerator;
                // Clamp to the byte range, because a cubic can overshoot between its points.
                if (result < 0)
                    result = 0;
                if (result > 255)
                    result = 255f;
                contrastTable[i] += result;
                result = 0;
            }
        }
        /// <summary>
        /// 创建色彩映射关系
        /// </summary>
        private static void BuildMappingCurve(float[] table1, float[] table2, int tableSize)
        {
            // Default control points: table1 lifts darks (30 maps to 64, 128 to 144) and eases
            // into 255 above; table2 pulls darks down (48 to 34) and lifts mid-highs (168 to 176).
            GenerateContrastTable(0, 0, 128, 144, 30, 64, 98, 128, table1, tableSize);//暗部
            GenerateContrastTable(129, 145, 255, 255, 162, 162, 250, 249, table1, tableSize);//亮部
            GenerateContrastTable(0, 0, 128, 128, 48, 34, 78, 66, table2, tableSize);//暗部
            GenerateContrastTable(128, 128, 190, 195, 144, 150, 168, 176, table2, tableSize);//中部
            GenerateContrastTable(190, 195, 255, 255, 210, 212, 230, 231, table2, tableSize);//中间亮部
        }
        private static void BuildMappingCurve(float[] table1, float[] table2, int tableSize, ref List<Point> curve1pts, ref List<Point> curve2pts)
        {
            // Same segment endpoints as the default overload, but the middle points come from the
            // caller: curve1pts needs at least 4 points and curve2pts at least 6, used in pairs
            // per segment, and each X must differ from its segment's ends and from its partner.
            GenerateContrastTable(0, 0, 128, 144, (float)curve1pts[0].X, (float)curve1pts[0].Y, (float)curve1pts[1].X, (float)curve1pts[1].Y, table1, tableSize);//暗部
            GenerateContrastTable(129, 145, 255, 255, (float)curve1pts[2].X, (float)curve1pts[2].Y, (float)curve1pts[3].X, (float)curve1pts[3].Y, table1, tableSize); ;//亮部
            GenerateContrastTable(0, 0, 128, 128, (float)curve2pts[0].X, (float)curve2pts[0].Y, (float)curve2pts[1].X, (float)curve2pts[1].Y, table2, tableSize);//暗部
            GenerateContrastTable(128, 128, 190, 195, (float)curve2pts[2].X, (float)curve2pts[2].Y, (float)curve2pts[3].X, (float)curve2pts[3].Y, table2, tableSize);//中部
            GenerateContrastTable(190, 195, 255, 255, (float)curve2pts[4].X, (float)curve2pts[4].Y, (float)curve2pts[5].X, (float)curve2pts[5].Y, table2, tableSize);//中间亮部
        }
        /// <summary>
        /// 混合两个表结构，用于将整个色彩表只输出亮色表或暗色表的其中一张
        /// </summary>
        private static void UniteCurve(float[] firstTable, float[] secondTable, ref float[] mixedTable, int tableSize)
        {
            for (int i = 0; i < tableSize; i++)
            {
                // Composition: each first-table value, truncated, indexes the second table, so
                // first-table values must lie within 0..tableSize-1.
                mixedTable[i] = secondTable[(int)firstTable[i]];
            }
        }
        //最终的动态色彩表
        private static void BuildCurveTableList()
        {
            float[] tempTable = new float[curveLines];
            m_listCurveTables.Clear();
            float ratio;
            for (int i = 0; i < curveLines; i++)
            {
                float[] curveTable = new float[curveLines];
                for (int j = 0; j < curveLines; j++)
                {
                    // tempTable moves from table1 (i = 0, full weight) toward the identity (i =
                    // 255, weight 1/256). E.g. if table1[j] = j + 32, then i = 128 gives j + 16.
                    // Each result lies between j and table1[j], so it stays a valid index into
                    // table2.
                    ratio = (m_curveTable1[j] - j) / 256f;
                    tempTable[j] = j + ratio * (curveLines - i);
                }
                // Each stored curve is that partial table1 followed by table2; tempTable is
                // reused, while curveTable is new for every i.
                UniteCurve(tempTable, m_curveTable2, ref curveTable, curveLines);
                m_listCurveTables.Add(curveTable);
            }
        }
        private static void BuildHdrTableList()
        {
            m_listHdrTables.Clear();
            for (int i = 0; i < curveLines; i++)
            {
                // Index 0 is the full mix and index 255 is table2 alone; entries 1..254 come from
                // the blended list, whose own entries 0 and 255 are not used.
                m_hdrTableDark[i] = (byte)m_curveTableMix[i];
                m_hdrTableLight[i] = (byte)m_curveTable2[i];
            }
            m_listHdrTables.Add(m_hdrTableDark);
            for (int i = 1; i < curveLines - 1; i++)
            {
                byte[] hdrTable = new byte[curveLines];
                for (int j = 0; j < curveLines; j++)
                {
                    hdrTable[j] = (byte)m_listCurveTables[i][j];
                }
                m_listHdrTables.Add(hdrTable);
            }
            m_listHdrTables.Add(m_hdrTableLight);
        }
        private static void BuildDarkMappingIndex()
        {
            for (int i = 0; i < 1024; i++)
            {
                // Roughly curveLines - (i - 512): i up to 512 clamps to 255, i = 640 gives 128,
                // and i from 768 gives 0 or less, clamped to 0. So a dark share at or below about
                // one half picks the table2-only end, and one at or above about three quarters
                // picks the full mix.
                m_darkMappingIndex[i] = curveLines - (int)((i / 1024.0 - 0.5) / (1.0 / 1024));
                m_darkMappingIndex[i] = Math.Min(Math.Max(m_darkMappingIndex[i], 0), 255);
            }
        }
        #endregion
        #region 初始化
        internal static void InitHdr()
		{
			// Order matters: the mix and the blended list read the base curves, and the byte list
			// reads both.
			BuildMappingCurve(m_curveTable1, m_curveTable2, curveLines);
			UniteCurve(m_curveTable1, m_curveTable2, ref m_curveTableMix, curveLines);
			BuildCurveTableList();
			BuildHdrTableList();
            BuildDarkMappingIndex();
        }
        internal static void InitHdr(ref List<Point> curve1pts, ref List<Point> curve2pts)
        {
            BuildMappingCurve(m_curveTable1, m_curveTable2, curveLines, ref curve1pts, ref curve2pts);
            UniteCurve(m_curveTable1, m_curveTable2, ref m_curveTableMix, curveLines);
            BuildCurveTableList();
            BuildHdrTableList();
            BuildDarkMappingIndex();
        }
        #endregion
        internal static void HdrToTable(ref byte[] buffer, int width, int height, ref byte[] table, bool isForPreview = false)
		{
			// Bytes per row of a 32-bit pixel buffer; buffer must hold at least width*height*4
			// bytes.
			int stepX = width * 4;

            // Fresh arrays each call, so counts never carry over between frames.
            histNorm = new double[3];
            histogram = new int[curveLines];
            hist = new int[3];

            int count = 0;
			// Samples only the rows from 3/8 to 5/8 of the height, every 128 bytes (every 32nd
			// pixel), reading byte 1 of each pixel, green in BGRA order, as luma. E.g. 1920x1080
			// covers rows 405 to 674 with 60 samples per row.
			for (int i = stepX * (3 * height / 8); i < stepX * (5 * height / 8); i += 128)
			{
				luma = buffer[i + 1];
				histogram[luma]++;
				count++;
			}
			// Sums the three lowest 32-wide bands, so only green values 0..95 count as dark.
			for (int i = 0; i < 3; i++)
			{
				for (int j = 32 * i; j < 32 * (i + 1); j++)
				{
					hist[i] += histogram[j];
				}
			}
			double factor = 1.0 / count;
			for (int i = 0; i < 3; i++)
			{
				histNorm[i] = hist[i] * factor;
			}

            // Share of dark samples, 0..1; the clamp holds it at 1.
            darkRatio = (histNorm[0] + histNorm[1] + histNorm[2]);
            if (darkRatio > 1) darkRatio = 1;

            // Scaled to 0..1023 for the index map: e.g. a dark share of 0.625 gives 639, about
            // table index 129.
            int tableIndex = (int)m_darkMappingIndex[(int)(darkRatio * 1023)];
		
			if (isForPreview)
			{
				// The first call after start adopts the target directly; later calls move at most
				// hdrTableSwitchCount toward it. E.g. previous 100, target 150: 110 now, 120 on
				// the next call.
				if (previewIndex == -1)
				{
					previewIndex = tableIndex;
				}
				else
				{
					if (tableIndex > previewIndex + hdrTableSwitchCount)
						previewIndex += hdrTableSwitchCount;
					else if (tableIndex < previewIndex - hdrTableSwitchCount)
						previewIndex -= hdrTableSwitchCount;
					else
						previewIndex = tableIndex;
				}
				if (previewIndex > 255) previewIndex = 255;
				if (previewIndex < 0) previewIndex = 0;
				// Copies into the caller's table, which must hold at least 256 bytes, so later
				// index changes don't alter it.
				Array.Copy(m_listHdrTables[previewIndex], table, curveLines);
			}
			else
			{
				// Same smoothing with its own state, so previews don't disturb the live sequence;
				// ResetIndex restarts only this one.
				if (lastIndex == -1)
				{
					lastIndex = tableIndex;
				}
				else
				{
					if (tableIndex > lastIndex + hdrTableSwitchCount)
						lastIndex += hdrTableSwitchCount;
					else if (tableIndex < lastIndex - hdrTableSwitchCount)
						lastIndex -= hdrTableSwitchCount;
					else
						lastIndex = tableIndex;
				}
				if (lastIndex > 255) lastIndex = 255;
				if (lastIndex < 0) lastIndex = 0;
				Array.Copy(m_listHdrTables[lastIndex], table, curveLines);
			}
		}
		// Transfer to buffer directly
		internal static void HdrToBuffer(ref byte[] buffer, int width, int height)
		{
			// Picks the table from this buffer, then maps B, G and R of every pixel in place,
			// leaving byte 3 (alpha) as is. Each write lands on the byte just read, because the
			// left index is evaluated before index++ runs.
			HdrToTable(ref buffer, width, height, ref m_bufferedTable, false);
			int index = 0;
			for (int i = 0; i < width * height; i++)
			{
				buffer[index] = m_bufferedTable[buffer[index++]];
				buffer[index] = m_bufferedTable[buffer[index++]];
				buffer[index] = m_bufferedTable[buffer[index++]];
				index++;
			}
		}
		// Transfer to another Pixels Build by Smart Scan
		internal static void HdrToPixels(ref Int32[] pixels, int width, int height, bool isForPreview = false)
		{
			// Unpacks each 0xAARRGGBB int into B, G, R bytes with alpha set to 255, matching the
			// layout HdrToTable samples.
			byte[] buffer = new byte[pixels.Length * 4];

			for (int i = 0; i < pixels.Length; i++)
			{
				buffer[i * 4] = (byte)(pixels[i] & 0xFF);
				buffer[i * 4 + 1] = (byte)((pixels[i] & 0xFF00) >> 8);
				buffer[i * 4 + 2] = (byte)((pixels[i] & 0xFF0000) >> 16);
				buffer[i * 4 + 3] = (byte)255;
			}

			if (isForPreview)
			{
				HdrToTable(ref buffer, width, height, ref m_previewBuffered, true);
				for (int i = 0; i < pixels.Length; i++)
				{
					// Repacks in base 256: B + G*256 + R*65536 + A*16777216, with alpha also
					// passed through the table, so it becomes table[255].
					pixels[i] = m_previewBuffered[buffer[i * 4]] + m_previewBuffered[buffer[i * 4 + 1]] * curveLines +
						m_previewBuffered[buffer[i * 4 + 2]] * curveLines * curveLines +
					   m_previewBuffered[buffer[i * 4 + 3]] * curveLines * curveLines * curveLines;
				}
			}
			else
			{
				HdrToTable(ref buffer, width, height, ref m_bufferedTable, false);
				for (int i = 0; i < pixels.Length; i++)
				{
					pixels[i] = m_bufferedTable[buffer[i * 4]] + m_bufferedTable[buffer[i * 4 + 1]] * curveLines +
						m_bufferedTable[buffer[i * 4 + 2]] * curveLines * curveLines +
					   m_bufferedTable[buffer[i * 4 + 3]] * curveLines * curveLines * curveLines;
				}
			}
		}
		/// <summary>
		/// Returns a copy of the last non-preview table.
		/// </summary>
		internal static void GetBufferedTable(ref byte[] table)
		{
			Array.Copy(m_bufferedTable, table, curveLines);
		}
		/// <summary>
		/// Copies one float curve from the blended list; index must be 0..255.
		/// </summary>
		internal static void GetListCurveTable(float[] table, int index)
		{
			Array.Copy(m_listCurveTables[index], table, curveLines);
		}
		/// <summary>
		/// Only the live index is reset; the preview index keeps its state.
		/// </summary>
		internal static void ResetIndex()
		{
			lastIndex = -1;
		}

        internal static void InitData()
		{
			// Size comes from the WPF work area; the buffer holds 4 bytes per pixel to match the
			// 32-bit bitmap.
			m_nScreenWidth = (int)SystemParameters.WorkArea.Width;
			m_nScreenHeight = (int)SystemParameters.WorkArea.Height;
			m_hDesktopDC = User32dll.GetDC(IntPtr.Zero);
			m_hMemBmp = Gdi32dll.CreateBitmap(m_nScreenWidth, m_nScreenHeight, 1, 32, null);//create memory bitmap
			m_hMemDC = Gdi32dll.CreateCompatibleDC(m_hDesktopDC);//create memory DC for desktop
			m_OldObj = Gdi32dll.SelectObject(m_hMemDC, m_hMemBmp);//select bmp that we create to draw 
			m_pMemBuffer = new byte[m_nScreenWidth * m_nScreenHeight * 4];
		}
        internal static void ClearUp()
		{
			// The original object is selected back first, since GDI does not delete a bitmap that
			// is still selected into a DC.
			Gdi32dll.SelectObject(m_hMemDC, m_OldObj);//select old bmp to memory DC
			Gdi32dll.DeleteObject(m_hMemBmp);
			Gdi32dll.DeleteObject(m_hMemDC);
			m_pMemBuffer = null;
		}
        internal static void SetGamma()
		{
			// Runs only once InitData has created the memory DC.
			if (m_hMemDC != IntPtr.Zero)
			{
				// Copies the screen into the memory bitmap, reads its bits into m_pMemBuffer and
				// picks a table with the live smoothing state.
				Gdi32dll.BitBlt(m_hMemDC, 0, 0, m_nScreenWidth, m_nScreenHeight, m_hDesktopDC, 0, 0, (uint)Gdi32dll.SRCCOPY);
				Gdi32dll.GetBitmapBits(m_hMemBmp, (uint)(m_nScreenWidth * m_nScreenHeight * 4), m_pMemBuffer);
				HdrToTable(ref m_pMemBuffer, m_nScreenWidth, m_nScreenHeight, ref m_bufferedTable, false);
				for (int i = 0; i < curveLines; i++)
				{
					// Scales each 8-bit output to the 16-bit ramp for all three channels: (t + 1)
					// * 256, so t = 0 gives 256 and t = 255 gives 65536, clamped to 65535.
					m_wSetRamp.Red[i] = m_wSetRamp.Green[i] = m_wSetRamp.Blue[i] = (ushort)Math.Min(65535, (m_bufferedTable[i] + 1) * curveLines);
				}
				Gdi32dll.SetDeviceGammaRamp(m_hDesktopDC, ref m_wSetRamp);
			}
		}
	}
}
