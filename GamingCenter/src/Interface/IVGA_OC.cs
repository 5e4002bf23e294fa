/*
 * Contract with one method, SetOC, which takes a mode string.
 */
namespace GamingCenter.Interface
{
	public interface IVGA_OC
	{
		void SetOC(string mode);
	}
}
