/*
 * Plain holder for one mode's saved settings: mode name, visual scene, mute flag, volume, audio
 * effect, theme name and overclock mode. The constructor assigns all seven without checks, so null
 * strings pass through, although the control calls Equals on Scene, AudioEffect and OCMode.
 */
namespace GamingCenter.CtrlDaulMonitor.Info
{
    public class UserSettingInfo
    {

        public string ModeName
        {
            get;
            set;
        }

        public string Scene
        {
            get;
            set;
        }

        public bool VolumeMute
        {
            get;
            set;
        }

        public int Volume
        {
            get;
            set;
        }

        public string AudioEffect
        {
            get;
            set;
        }

        public string Theme
        {
            get;
            set;
        }

        public string OCMode
        {
            get;
            set;
        }
        public UserSettingInfo(string name, string scene, bool volMute, int volume,string audio,string theme,string ocMode)
        {
            this.ModeName = name;
            this.Scene = scene;
            this.VolumeMute = volMute;
            this.Volume = volume;
            this.AudioEffect = audio;
            this.Theme = theme;
            this.OCMode = ocMode;
        }

    }
}
