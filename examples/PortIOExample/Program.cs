using System;
using PortIO;

namespace PortIOExample
{
    /// <summary>
    /// Writes a byte to an I/O port and reads it back: mono PortIOExample.exe [port] [value]
    /// </summary>
    internal class Program
    {
        private static void Main(string[] args)
        {
            short port = args.Length > 0 ? Convert.ToInt16(args[0], 16) : (short)0x2E;
            short value = args.Length > 1 ? Convert.ToInt16(args[1], 16) : (short)0x87;

            Console.WriteLine("Driver open: " + Inpout.IsInpOutDriverAvailable());
            Console.WriteLine("Write 0x{0:X2} to port 0x{1:X2}: {2}", value, port, Inpout.Write(port, value));
            bool read = Inpout.Read(port, out short data);
            Console.WriteLine("Read port 0x{0:X2}: {1} 0x{2:X2}", port, read, data);
        }
    }
}
