/*
 * Declares the entry points of NDA.dll for P/Invoke. They cover start and unload, adapter count
 * and info, fan, clock and voltage readings, G-Sync, lighting, fan speed, clock offsets and power
 * cap. Every call takes an adapter index first except start, unload, the count, the G-Sync pair
 * and the default fan speed. Results come back through out parameters and the bool return. By
 * default the marshaller treats each bool, whether returned or passed, as a four-byte Win32 BOOL.
 */
using System;
using System.Runtime.InteropServices;

namespace Gaming_APP
{
    /// <summary>
    /// Imports of the NVIDIA control library NDA.dll, which ships in Lib beside the program (003
    /// reaches the same file as GamingApp\Lib\NDA.dll). Every call returns true on success.
    /// </summary>
    public static class Class_NDA
    {
        /// <summary>
        /// Every import below names this constant, so moving the library means changing only this
        /// string.
        /// </summary>
        public const string NDA_DLL_FileName = @"Lib\NDA.dll";

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_Initialize();

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_Unload();

        /// <summary>
        /// The count comes back as a 64-bit Int64, unlike the int adapter indexes the other calls
        /// take, so a caller narrows it before using it as a loop bound.
        /// </summary>
        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetGPUCounts(out Int64 GpuCounts);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetGraphicsInfo(int iAdapterIndex, out NDA_GraphicsInfo graphicsInfo);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_QueryIlluminationSupport(int iAdapterIndex, int iZone);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetFanSpeed(int iAdapterIndex, out int iPercent);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetGPUClock(int iAdapterIndex, out int iClock);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetVoltage(int iAdapterIndex, out int iMicroVolt);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetVoltage_2(int iAdapterIndex, out int iMicroVolt);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_Get_G_Sync(out bool bState);

        /// <summary>
        /// The G-Sync pair takes no adapter index, and the getter's out bool is marshalled as a
        /// four-byte BOOL, like the returns.
        /// </summary>
        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_Set_G_Sync(bool bState);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetIlluminationParm(int iAdapterIndex, int iZone, out int iValue);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_SetIlluminationParm(int iAdapterIndex, int iZone, int iValue);

        /// <summary>
        /// The parameter order matches Class_ADL.ADL_SetIlluminationColor_RGB as Class_ADL_FN calls
        /// it, so the same values can be passed to either vendor's library.
        /// </summary>
        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_SetIlluminationParmColor_RGB(int iAdapterIndex, int cmd, int led1, int led2, int ontime, int offtime, int time, int darktime, int bright, int r, int g, int b, bool One);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_SetIlluminationParmColor_Music(int iAdapterIndex, int led, int bright, int r, int g, int b);

        /// <summary>
        /// Unlike NDA_SetFanSpeedPercent, this takes no adapter index, so the call cannot name a
        /// single card.
        /// </summary>
        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_SetDefaultFanSpeed();

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_SetFanSpeedPercent(int iAdapterIndex, int iPercent);

        /// <summary>
        /// Writes iValue to register iReg of the fan controller at I2C address iAddress.
        /// </summary>
        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_SetFanSpeedPercentForI2C(int iAdapterIndex, int iAddress, int iReg, int iValue);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_SetGPUClock(int iAdapterIndex, int iClockOffset);

        /// <summary>
        /// Sets the GPU and memory clock offsets in one call, where NDA_SetGPUClock and
        /// NDA_SetMemoryClock set them separately.
        /// </summary>
        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_SetGPUClock_2(int iAdapterIndex, int iClockOffset, int iMemoryClockOffset);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_SetGPUClock_Destroy(int iAdapterIndex, int iClockOffset);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_SetMemoryClock(int iAdapterIndex, int iClockOffset);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_SetMemoryClock_2(int iAdapterIndex, int iClockOffset);

        /// <summary>
        /// The cap is a float percent, matching the float iPower_Limit of VGA_AdapterSettings that
        /// the AMD side passes when a mode asks for the card's own limit.
        /// </summary>
        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_SetPowerCap(int iAdapterIndex, float fPercent);
    }
}
