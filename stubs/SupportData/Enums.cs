// Stand-in for the enums of the LED support library (SupportData), which is not in the repo. The
// member names are those its callers use. EnumLEDType keeps the water-colour types (Ocean to
// Whirlpool) between Pumping and the rainbow types, because callers test ranges on that order.
namespace SupportData
{
    public enum EnumLEDType
    {
        UnDefine,
        Off,
        Unknown,
        SingleColorStatic,
        SingleColorDynamic,
        SingleColorChasing,
        Rainbow,
        Spectrum_Cycle,
        Spectrum_Bounce,
        Pumping,
        Ocean,
        Ripple,
        AirCondition,
        GlowWorm,
        Whirlpool,
        Rainbow_Cycle,
        Rainbow_Rainbow
    }

    public enum EnumDeviceName
    {
        Audio,
        Logo,
        MB_Function,
        MB_Gaming,
        MB_IOCover,
        MB_MysticLight,
        MB_LeftTrack,
        MB_RightTrack,
        MOS,
        PCIE,
        SLI_16,
        SLI_Bridge,
        Vigor,
        Vigor_1,
        Vigor_2,
        Vigor_3,
        GE75,
        GE72,
        GE62
    }

    public enum EnumStyle
    {
        Trigger_Static,
        Trigger_Pulse,
        Trigger_Flicker,
        Trigger_Steady,
        GE_Steady,
        GF_Steady,
        GT_Steady
    }

    public enum EnumChipest
    {
        NUVOTON_NCT6683,
        NUVOTON_NCT6687,
        REALTEK_ALC4080
    }

    public enum EnumDeviceAction
    {
        Insert,
        Remove
    }
}
