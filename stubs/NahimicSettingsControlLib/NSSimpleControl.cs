// Stand-in for the interop library of the Nahimic audio driver's COM control. The driver is not
// rebuilt: these are the interfaces its callers use, and no COM server here implements them, so
// callers find the audio effects unsupported.
namespace NahimicSettingsControlLib
{
    public interface INSSimpleControl
    {
        void GetProfileCount(out int count);
        void GetProfile(int index, out INSProfile profile);
        void SetCurrentProfile(INSProfile profile);
    }

    public interface INSProfile
    {
        void GetName(out string name);
    }
}
