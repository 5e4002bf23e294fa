namespace GamingCenter.CtrlLEDBar.Control
{
    /// <summary>
    /// The start and stop colour pickers of an LED profile. Profile_ViewModel only creates them;
    /// nothing reads a member yet.
    /// </summary>
    public class CustomColorPicker
    {
    }
}
