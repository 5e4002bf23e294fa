namespace Gaming_APP
{
    /// <summary>
    /// The items the in-game OSD shows, as chosen in Window_OSD; Clear is set while the OSD is
    /// switched off.
    /// </summary>
    public class osditme
    {
        public bool CPUUsage, CPUFrequency, CPUTemperature, CPUFan, CPUVoltage;
        public bool DRAMUsage, DRAMFrequency;
        public bool VRAMUsage, VRAMFrequency;
        public bool GPUUsage, GPUVol, GPUTemperature, GPUFrequency, GPUFan;
        public bool FPS;
        public bool Clear;
    }
}
