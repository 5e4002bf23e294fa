/*
 * Wraps the inpout32.dll native exports for port reads and writes, turning any exception from the
 * native call, including a missing DLL or entry point, into a false result instead of letting it
 * propagate.
 */
using System;
using System.Runtime.InteropServices;

namespace PortIO
{
    public class Inpout
    {
        [DllImport("inpout32.dll", EntryPoint = "IsInpOutDriverOpen")]
        private static extern UInt32 IsInpOutDriverOpen();

        [DllImport("inpout32.dll", EntryPoint = "Out32")]
        private static extern void Out32(short PortAddress, short Data);

        [DllImport("inpout32.dll", EntryPoint = "Inp32")]
        private static extern short Inp32(short PortAddress);

        [DllImport("inpout32.dll", EntryPoint = "DlPortWritePortUshort")]
        private static extern void DlPortWritePortUshort(short PortAddress, UInt16 Data);

        [DllImport("inpout32.dll", EntryPoint = "DlPortReadPortUshort")]
        private static extern UInt16 DlPortReadPortUshort(short PortAddress);

        public static bool IsInpOutDriverAvailable()
        {
            try
            {
                // A closed driver is reported as 0; any nonzero value counts as available.
                if (IsInpOutDriverOpen() == 0)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static bool Write(short portAddr, short data)
        {
            try
            {
                // Success means only that the call did not throw, since Out32 reports nothing
                // back.
                Out32(portAddr, data);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static bool Read(short portAddr, out short data)
        {
            // data is preset to 0 so a failed read still leaves a defined value for callers that
            // ignore the result.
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
