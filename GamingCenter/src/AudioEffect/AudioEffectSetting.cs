/*
 * Holds one NahimicAPIs instance and applies a mode string as an audio profile, doing nothing
 * unless the static support flag was set during construction.
 */
using GamingCenter.AudioEffect.APIs;

namespace GamingCenter.AudioEffect
{
    public class AudioEffectSetting
    {
        public  NahimicAPIs NAPIs;
        public AudioEffectSetting()
        {
            init();
        }

        private void init()
        {
            NAPIs = new NahimicAPIs();
        }

        public void SetAudioEffect(string mode)
        {
            if (NahimicAPIs.isSupport)
            {
                NAPIs.SetProfile(NAPIs.GetModeType(mode));
            }

        }
    }
}
