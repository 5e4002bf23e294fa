/*
 * Declares gdi32 functions for reading and writing a display's gamma ramp and for creating,
 * copying and reading bitmaps, along with the RAMP layout that the gamma functions use. Callers
 * pass device-context and bitmap handles, which they own and must release with DeleteDC and
 * DeleteObject.
 */
using System;
using System.Runtime.InteropServices;

namespace ScenaMax
{
    public static class GdiAPIs
    {
        #region GDI_Method
        /// <summary>
        /// Takes the ramp by ref so the three arrays are marshalled inline as 3 × 256 16-bit
        /// values. Returns false when the device does not accept the ramp.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool SetDeviceGammaRamp(IntPtr hDC, ref RAMP lpRamp);

        [DllImport("gdi32.dll")]
        public static extern bool GetDeviceGammaRamp(IntPtr hDC, ref RAMP lpRamp);

        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr CreateBitmap(int width, int height, uint planes, uint bitCount, byte[] lpvBits);

        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr CreateCompatibleDC(IntPtr hSrcDC);

        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        public static extern bool DeleteDC(IntPtr hDC);

        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObj);

        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        public static extern bool DeleteObject(IntPtr hObj);

        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        public static extern bool BitBlt(IntPtr hDestDC, int destX, int destY, int width, int height, IntPtr hSrcDC, int srcX, int srcY, uint dwRop);

        /// <summary>
        /// Same native BitBlt, typed with the raster-operation enum; both overloads pass a 32-bit
        /// value.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        public static extern bool BitBlt(IntPtr hDestDC, int destX, int destY, int width, int height, IntPtr hSrcDC, int srcX, int srcY, TernaryRasterOperations dwRop);

        /// <summary>
        /// cbBuffer is the number of bytes to copy, so lpvBits must be at least that long.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetBitmapBits(IntPtr hBmp, uint cbBuffer, byte[] lpvBits);

        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        public static extern bool SetBitmapBits(IntPtr hBmp, uint cbBuffer, byte[] lpvBits);
        #endregion

        #region Struct
        /// <summary>
        /// Holds one 16-bit output level for each of the 256 input levels per channel, in the red,
        /// green, blue order that the gamma functions expect.
        /// </summary>
        public struct RAMP
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public UInt16[] Red;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public UInt16[] Green;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public UInt16[] Blue;

            /// <summary>
            /// Use an explicit argument such as new RAMP(0): for a struct, new RAMP() and
            /// default(RAMP) run no constructor and leave all three arrays null.
            /// </summary>
            public RAMP(int init = 0)
            {
                Red = new UInt16[256];
                Green = new UInt16[256];
                Blue = new UInt16[256];
            }
        }
        #endregion

        #region Define
        public static long SRCCOPY = 0x00CC0020;       // dest = source

        /// <summary>
        /// Raster operations for BitBlt.
        /// </summary>
        public enum TernaryRasterOperations : uint
        {
            SRCCOPY = 0x00CC0020
        }
        #endregion
    }
}
