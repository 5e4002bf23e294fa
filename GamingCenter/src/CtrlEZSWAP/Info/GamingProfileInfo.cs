/*
 * Binds one gaming profile to the view: its UserSettingInfo, open-mode and enhance-resource flags,
 * a custom-profile flag, a separator flag and a title. Each property raises PropertyChanged with
 * its own name when set. Changes made inside SettingInfo are reported by that object, not by this
 * one.
 */
using GamingCenter.CtrlDaulMonitor;
using GamingCenter.CtrlDaulMonitor.Info;

using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Shell;
using System.ComponentModel;

namespace GamingCenter.CtrlEZSWAP.Info
{
    public class GamingProfileInfo : INotifyPropertyChanged
    {
        private UserSettingInfo settingInfo;
        private bool isOpenMode;
        private bool isEnhanceResourceOn;
        /// <summary>
        /// Every instance starts with this title, because the constructor does not set it.
        /// </summary>
        private string itemTitle ="For specific game";
        /// <summary>
        /// Public field behind IsCustomProfile. Writing it directly skips PropertyChanged, so views
        /// bound to IsCustomProfile are not refreshed.
        /// </summary>
        public bool isCustomProfile;
        /// <summary>
        /// The constructor does not set this flag, so it stays false until assigned.
        /// </summary>
        private bool isSeparator;

        #region  属性宣告

        public UserSettingInfo SettingInfo
        {
            set
            {
                settingInfo = value;
                RaisePropertyChanged("SettingInfo");
            }
            get
            {
                return settingInfo;
            }
        }

        public bool IsOpenMode
        {
            set
            {
                isOpenMode = value;
                RaisePropertyChanged("IsOpenMode");
            }
            get
            {
                return isOpenMode;
            }
        }

        public bool IsEnhanceResourceOn
        {
            set
            {
                isEnhanceResourceOn = value;
                RaisePropertyChanged("IsEnhanceResourceOn");
            }
            get
            {
                return isEnhanceResourceOn;
            }
        }

        public bool IsCustomProfile
        {
            set
            {
                isCustomProfile = value;
                RaisePropertyChanged("IsCustomProfile");
            }
            get
            {
                return isCustomProfile;
            }
        }

        public bool IsSeparator
        {
            set
            {
                isSeparator = value;
                RaisePropertyChanged("IsSeparator");
            }
            get
            {
                return isSeparator;
            }
        }

        public string ItemTitle
        {
            set
            {
                itemTitle = value;
                RaisePropertyChanged("ItemTitle");
            }
            get
            {
                return itemTitle;
            }
        }
        #endregion

        public GamingProfileInfo(UserSettingInfo _settingInfo,bool _isOpenMode, bool _isEnhanceResourceOn,bool _isCustomProfile )
        {
            // These setters raise events, but no handler can be subscribed while the constructor
            // runs.
            SettingInfo = _settingInfo;
            IsOpenMode = _isOpenMode;
            IsEnhanceResourceOn = _isEnhanceResourceOn;
            IsCustomProfile = _isCustomProfile;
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
            // Raising is skipped when no handler is attached, since invoking a null delegate would
            // throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
