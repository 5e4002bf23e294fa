/*
 * Contract for receiving session connect or disconnect notices as a boolean.
 */
namespace GamingCenter.Interface
{
	interface INotifySessionChanged
	{
		void SessionChanged(bool isConnected);
	}
}
