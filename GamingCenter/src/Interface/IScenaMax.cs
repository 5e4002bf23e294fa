/*
 * Contract to apply a ScenaMax scene selection or to disable it.
 */
using GamingCenter.ScenaMax;

namespace GamingCenter.Interface
{
	public interface IScenaMax
	{
		void SetVisualEffect(ScenaMaxManager.SceneSelection mode);
		void Disable();
	}
}
