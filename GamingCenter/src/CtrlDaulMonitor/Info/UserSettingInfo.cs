/*
 * Carries one mode's settings: its name, scene, mute flag, volume, audio effect, theme, OC mode
 * and LED mode. Only ModeName raises PropertyChanged when set. The rest are auto-properties, so a
 * bound view learns of their values only when it first reads them or is rebound.
 */
using System.ComponentModel;

namespace GamingCenter.CtrlDaulMonitor.Info
{
    public class UserSettingInfo:INotifyPropertyChanged
    {
        private string modeName;

        #region 設定值

        public string ModeName
        {
            set
            {
                modeName = value;
                RaisePropertyChanged("ModeName");
            }
            get
            {
                return modeName;
            }
        }

        /// <summary>
        /// Auto-property, so assigning a new scene later raises no PropertyChanged and a bound view
        /// keeps showing the old value.
        /// </summary>
        public string Scene { set; get; }

        public bool VolumeMute { set; get; }

        /// <summary>
        /// Stored as given; nothing here limits the range, so a negative or very large volume is
        /// kept unchanged.
        /// </summary>
        public int Volume { set; get; }

        public string AudioEffect { set; get; }

        public string Theme { set; get; }

        public string OCMode { set; get; }

        public string LEDMode { set; get; }

        #endregion

        public UserSettingInfo(string name,
                                string scene,
                                bool volMute,
                                int volume,
                                string audio,
                                string theme,
                                string ocMode,
                                string ledMode )
        {
            // ModeName goes through its setter and raises an event, but no subscriber can exist
            // yet during construction.
            ModeName= name ;
            Scene = scene;
            VolumeMute = volMute;
            Volume = volume;
            AudioEffect = audio;
            Theme = theme;
            OCMode = ocMode;
            LEDMode = ledMode;
        }

        /// <summary>
        /// 當相關數值改變時，此事件會通知 View 來更新
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 告知 View 有哪個數值需要被更新
        /// </summary>
        /// <param name="propertyName"></param>
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
