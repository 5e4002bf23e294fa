namespace GamingCenter.CtrlEZSWAP.Features.AutoUpdate
{
    /// <summary>
    /// The update feature of the EZ Profile page. ModeFeatures only creates it; it has no members
    /// anything calls.
    /// </summary>
    public class Utility
    {
    }
}
