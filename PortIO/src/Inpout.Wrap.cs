/*
 * Wraps native port I/O calls from inpout32.dll as static methods that catch any exception from
 * the native call and return false instead. The wrapper keeps no state, so callers can check
 * driver availability, then write or read a 16-bit value at a port address in any order.
 */
using System.Runtime.InteropServices;

namespace PortIO 
{
    public class Inpout
    {
        [DllImport("inpout32.dll", EntryPoint = "IsInpOutDriverOpen")]
        private static extern uint IsInpOutDriverOpen();

        [DllImport("inpout32.dll", EntryPoint = "Out32")]
        private static extern void Out32(short PortAddress, short Data);

        [DllImport("inpout32.dll", EntryPoint = "Inp32")]
        private static extern short Inp32(short PortAddress);

        [DllImport("inpout32.dll", EntryPoint = "DlPortWritePortUshort")]
        private static extern void DlPortWritePortUshort(short PortAddress, ushort Data);

        [DllImport("inpout32.dll", EntryPoint = "DlPortReadPortUshort")]
        private static extern ushort DlPortReadPortUshort(short PortAddress);

        public static bool IsInpOutDriverAvailable()
        {
            try
            {
                uint dn = IsInpOutDriverOpen();
                // A zero result counts as the driver not being open; any nonzero value counts as
                // available.
                if (dn == 0)
                    return false;
            }
            catch
            {
                // A failure to load or call the library also reports unavailable.
                return false;
            }

            return true;
        }

        public static bool Write(short portAddr, short data)
        {
            try
            {
                Out32(portAddr, data);
            }
            catch
            {
                // Out32 returns nothing, so true only means no exception was thrown.
                return false;
            }

            return true;
        }

        public static bool Read(short portAddr, out short data)
        {
            // Set before the call so data holds 0 if the read throws.
            data = 0;

            try
            {
                data = Inp32(portAddr);
            }
            catch
            {
                return false;
            }

            return true;
        }

    }
}
