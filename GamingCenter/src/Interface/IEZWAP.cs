namespace GamingCenter.Interface
{
	/// <summary>
	/// Turns the software overclocking on or off.
	/// </summary>
	public interface IEZWAP
	{
		void ApplyOCSetting(bool ocEnable);
	}
}
