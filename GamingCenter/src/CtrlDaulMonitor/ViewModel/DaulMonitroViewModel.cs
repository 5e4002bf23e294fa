/*
 * Supplies the bindable lists and flags for the dual monitor settings view. The constructor fills
 * the scene, audio effect, OC and LED lists from ModeFeatures' static display names, so these
 * lists show localized text only if a ModeFeatures was built first. It also scans the desktop
 * theme folders into ThemeNameList. ThemeDictionary keeps each listed theme's file path, so
 * GetThemePath can turn a selected name back into a .theme path. Each property setter raises
 * PropertyChanged with its own name.
 */
using GamingCenter.CtrlDaulMonitor.Info;
using GamingCenter.CtrlEZSWAP.Info;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.IO;

namespace GamingCenter.CtrlDaulMonitor.ViewModel
{
    class DaulMonitroViewModel : INotifyPropertyChanged
    {
        private string selectedThemeName;
        private ObservableCollection<string> ocModeList;
        private ObservableCollection<string> audioEffectList;
        private ObservableCollection<ThemeInfo> themeNameList;
        private ObservableCollection<string> visualEffectNameList;
        private ObservableCollection<string> ledModeList;
        /// <summary>
        /// gamingProfileList starts as an empty collection, while the constructor assigns the other
        /// lists. customProfile starts null.
        /// </summary>
        private ObservableCollection<GamingProfileInfo> gamingProfileList = new ObservableCollection<GamingProfileInfo>();
        private GamingProfileInfo customProfile;
        private bool controlEnabled = true;
        private double controlDisableOpacity = 1d;

        /// <summary>
        /// Maps a theme's base name to the full path of its .theme file. The first file found for a
        /// name wins.
        /// </summary>
        private Dictionary<string, string> ThemeDictionary = new Dictionary<string, string>();

        #region inti methods
        public DaulMonitroViewModel()
        {
            initVisualEffectNameList();
            initThemeNameList();
            initAudioEffectList();
            initOCEffectList();
            initLEDModeList();
        }

        #endregion

        #region public Instance methods
        public double ControlDisableOpacity
        {
            get { return controlDisableOpacity; }
            set
            {
                controlDisableOpacity = value;
                RaisePropertyChanged("ControlDisableOpacity");
            }
        }

        public string SelectedThemeName
        {
            get { return selectedThemeName; }
            set
            {
                selectedThemeName = value;
                RaisePropertyChanged("SelectedThemeName");
            }
        }

        public ObservableCollection<string> OCModeList
        {
            get { return ocModeList; }
            set
            {
                ocModeList = value;
                RaisePropertyChanged("OCModeList");
            }
        }

        /// <summary>
        /// The string passed to RaisePropertyChanged must match the property name exactly,
        /// including the LIst casing, or bound views are not refreshed.
        /// </summary>
        public ObservableCollection<string> AudioEffectLIst
        {
            get { return audioEffectList; }
            set
            {
                audioEffectList = value;
                RaisePropertyChanged("AudioEffectLIst");
            }
        }

        public ObservableCollection<ThemeInfo> ThemeNameList
        {
            get { return themeNameList; }
            set
            {
                themeNameList = value;
                RaisePropertyChanged("ThemeNameList");
            }
        }

        public ObservableCollection<string> VisualEffectNameList
        {
            get { return visualEffectNameList; }
            set
            {
                visualEffectNameList = value;
                RaisePropertyChanged("VisualEffectNameList");
            }
        }

        public ObservableCollection<string> LEDModeList
        {
            get { return ledModeList; }
            set
            {
                ledModeList = value;
                RaisePropertyChanged("LEDModeList");
            }
        }

        public ObservableCollection<GamingProfileInfo> GamingProfileList
        {
            get { return gamingProfileList; }
            set
            {
                gamingProfileList = value;
                RaisePropertyChanged("GamingProfileList");
            }
        }

        public GamingProfileInfo CustomProfile
        {
            get { return customProfile; }
            set
            {
                customProfile = value;
                RaisePropertyChanged("CustomProfile");
            }
        }

        /// <summary>
        /// False while mode switching is off and the settings are locked.
        /// </summary>
        public bool ControlEnabled
        {
            get { return controlEnabled; }
            set
            {
                controlEnabled = value;
                RaisePropertyChanged("ControlEnabled");
            }
        }
        #endregion

        #region GetDataList
        /// <summary>
        /// 取得VisualEffect的ListBox<string>
        /// </summary>
        private void initVisualEffectNameList()
        {
            // These entries are the same static names that ModeFeatures uses as dictionary keys,
            // so a selected entry can be passed to SwitchVisualEffect as long as both classes read
            // the names after localization.
            ObservableCollection<string> dataList = new ObservableCollection<string>()
            {
                ModeFeatures.ScenaMaxStandardMode,
                ModeFeatures.ScenaMaxGamingMode,
                ModeFeatures.ScenaMaxCinemaMode,
                ModeFeatures.ScenaMaxEyecareMode,
                ModeFeatures.ScenaMaxPersonalMode,
            };
            VisualEffectNameList = dataList;
        }

        /// <summary>
        /// 取得ThemeList的ListBox<string>
        /// </summary>
        private void initThemeNameList()
        {
            GetThemes();
        }

        /// <summary>
        /// 取得AudioEffect的ListBox<string>
        /// </summary>
        private void initAudioEffectList()
        {
            ObservableCollection<string> dataList = new ObservableCollection<string>()
            {
                ModeFeatures.NahimicGamingMode,
                ModeFeatures.NahimicMusicMode,
                ModeFeatures.NahimicMovieMode,
            };
            AudioEffectLIst = dataList;
        }

        /// <summary>
        /// 取得,設定OC的ListBox<string>
        /// </summary>
        private void initOCEffectList()
        {
            // Offers only the Gaming and Silent overclocking names; OverClockingOC is not listed.
            ObservableCollection<string> dataList = new ObservableCollection<string>()
            {
                ModeFeatures.OverClockingGaming,
                ModeFeatures.OverClockingSilent,
            };
            OCModeList = dataList;
        }


        /// <summary>
        /// 取得LED模式的ListBox<string>
        /// </summary>
        private void initLEDModeList()
        {
            ObservableCollection<string> dataList = new ObservableCollection<string>()
            {
                ModeFeatures.LEDStaticMode,
                ModeFeatures.LEDBreathingMode,
                ModeFeatures.LEDAudioMode,
                ModeFeatures.LEDGradientMode,
                ModeFeatures.LEDRandomMode,
                ModeFeatures.LEDRainbowMode,
                ModeFeatures.LEDMeteorMode,
                ModeFeatures.LEDLightningMode,
                ModeFeatures.LEDMarqueeMode,
            };
            LEDModeList = dataList;
        }
        #endregion

        #region
        /// <summary>
        /// Scans the per-user Themes folder before the Windows resources folder, both recursively,
        /// so a user theme shadows a system theme with the same base name. The name is the text
        /// before the first dot: blue.theme gives blue, and my.dark.theme gives my, which would
        /// then block a later my.light.theme.
        /// </summary>
        private void GetThemes()
        {
            string themeFolderLocation = Environment.GetEnvironmentVariable("windir") + @"\resources";
            string desktopThemes = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                               @"\Microsoft\Windows\Themes";          

            ObservableCollection<ThemeInfo> data = new ObservableCollection<ThemeInfo>();
            

            if (Directory.Exists(desktopThemes))
            {
                DirectoryInfo info1 = new DirectoryInfo(desktopThemes);

                foreach (FileInfo file in info1.GetFiles("*.theme",SearchOption.AllDirectories))
                {
                    string[] array = file.Name.Split('.');
                    if (!ThemeDictionary.ContainsKey(array[0]))
                    {
                        ThemeDictionary.Add(array[0], file.FullName);
                        // A shell thumbnail is loaded for each accepted file during construction,
                        // so construction takes longer as the number of themes grows.
                        data.Add(new ThemeInfo(array[0], Resource.Helper.WinAPICodePackHelper.GetFilePreviewImage(file.FullName)));
                    }

                }
            }

            if (Directory.Exists(themeFolderLocation))
            {
                DirectoryInfo info2 = new DirectoryInfo(themeFolderLocation);
                foreach (FileInfo file in info2.GetFiles("*.theme", SearchOption.AllDirectories))
                {
                    string[] array = file.Name.Split('.');
                    if (!ThemeDictionary.ContainsKey(array[0]))
                    {
                        ThemeDictionary.Add(array[0], file.FullName);
                        data.Add(new ThemeInfo(array[0], Resource.Helper.WinAPICodePackHelper.GetFilePreviewImage(file.FullName)));
                    }
                }
            }

            // Assigning the list once at the end raises a single PropertyChanged for the whole
            // list.
            ThemeNameList = data;
        }

        /// <summary>
        /// Returns null for a name that GetThemes did not find, such as one that did not come from
        /// ThemeNameList.
        /// </summary>
        public string GetThemePath(string name)
        {
            if (!ThemeDictionary.ContainsKey(name))
                return null;
            return ThemeDictionary[name];
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null check covers the case of no subscribers, where invoking the event would throw
        /// NullReferenceException.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
