/*
 * Contract for microphone and speaker volume and mute, device-setting updates, and starting or
 * pausing the manager.
 */
using System;

namespace GamingCenter.Interface
{
	public interface IFnSettingManager
	{
		void ChangeMicValue(int vol);
		void ChangeMicMute(bool isMute);

		bool GetVolumeMute();
		int GetVolumeValue();
		void ChangeVolumeValue(int vol);
		void ChangeVolumeMute(bool isMute);
		bool CheckVolumeAvailable();
		void UpdataDeviceSetting(IntPtr type, int value);
		void StartManager();
		void PauseManager();
	}
}
