using LEDBarLibrary;

namespace GamingCenter.Interface
{
	/// <summary>
	/// Switches the LED bar to a mode, turning the bar on first.
	/// </summary>
	public interface ILEDBar
	{
		void SwitchLEDMode(LEDBarMsg.Mode mode);
	}
}
