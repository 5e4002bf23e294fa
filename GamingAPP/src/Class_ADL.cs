using System;
using System.Runtime.InteropServices;

namespace Gaming_APP
{
    /// <summary>
    /// Imports of the AMD control library ADL.dll, which ships in Lib beside the program (003
    /// reaches the same file as GamingApp\Lib\ADL.dll). Every call returns true on success.
    /// </summary>
    public static class Class_ADL
    {
        public const string ADL_DLL_FileName = @"Lib\ADL.dll";

        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_Initialize();

        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_Unload();

        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_GetGPUCounts(out Int32 GpuCounts);

        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_GetGraphicsInfo(int iAdapterIndex, out ADL_GraphicsInfo graphicsInfo);

        /// <summary>
        /// A clock of 0 returns the engine or memory to its default clock.
        /// </summary>
        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_SetGPUClock(int iAdapterIndex, int iClock);

        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_SetMemoryClock(int iAdapterIndex, int iClock);

        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_SetPowerCap(int iAdapterIndex, float fPercent);

        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_SetFanSpeedPercent(int iAdapterIndex, int iPercent);

        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_SetDefaultFanSpeed(int iAdapterIndex);

        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_SetIllumination(int iAdapterIndex, int cmd, int led1, int led2, int ontime, int offtime, int chgtime, int darktime, int duty, bool One);

        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_SetIlluminationColor_RGB(int iAdapterIndex, int cmd, int led1, int led2, int ontime, int offtime, int time, int darktime, int bright, int r, int g, int b, bool One);

        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_SetIlluminationColor_Music(int iAdapterIndex, int led, int bright, int r, int g, int b);

        /// <summary>
        /// bOver is true once the last one-shot lighting command has finished on the card.
        /// </summary>
        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_GetIlluminationOneShotOver(int iAdapterIndex, out bool bOver);
    }
}
