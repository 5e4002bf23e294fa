/*
 * Holds the switchable features of a dual mode: localized display names for visual scenes,
 * overclocking and audio effects, a scene lookup, a delayed desktop theme change, pass-through
 * calls to CtrlHelper for scenes, volume, the sound manager and OC, and per-mode settings files.
 * The constructor must localize the static name fields before it builds the scene lookup, because
 * the lookup is keyed by those names and SwitchVisualEffect expects them. The static mode and
 * IsModeOn fields are shared process-wide: SaveUserSetting writes them into every file, and
 * LoadUserSetting overwrites them from the file it reads.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Windows;
using System.Windows.Threading;

namespace GamingCenter.CtrlDaulMonitor
{
    public class ModeFeatures
    {
        #region 支援OC的CPU清單
        public static List<string> SupportCPUOCList = new List<string>()
        {
            "B106",
        };
        #endregion

        #region 初始化

        private GamingCenter.Theme.ThemeManager themeManger;
        private GamingCenter.AudioEffect.AudioEffectSetting audioEffectSetting;
        private string currentThemePath;

        /// <summary>
        /// Delays a theme change by one second. ChangeTheme arms it, and the tick applies whatever
        /// path is stored at that moment, so a second ChangeTheme before the tick replaces the
        /// first path.
        /// </summary>
        protected DispatcherTimer changeThemeTimer = new DispatcherTimer(DispatcherPriority.Normal);

        /// <summary>
        /// Maps a localized scene name, such as the current text of ScenaMaxGamingMode, to its
        /// SceneSelection. InitDictionary fills it once per instance.
        /// </summary>
        Dictionary<string, GamingCenter.ScenaMax.ScenaMaxManager.SceneSelection> VisualEffectDictionary = new Dictionary<string, GamingCenter.ScenaMax.ScenaMaxManager.SceneSelection>();
        private List<GamingCenter.ScenaMax.ScenaMaxManager.SceneSelection> VisualEffectNameList = new List<GamingCenter.ScenaMax.ScenaMaxManager.SceneSelection>()
        {
            GamingCenter.ScenaMax.ScenaMaxManager.SceneSelection.CINEMA,
            GamingCenter.ScenaMax.ScenaMaxManager.SceneSelection.EYECARE,
            GamingCenter.ScenaMax.ScenaMaxManager.SceneSelection.GAMING,
            GamingCenter.ScenaMax.ScenaMaxManager.SceneSelection.STANDARD,
            GamingCenter.ScenaMax.ScenaMaxManager.SceneSelection.CUSTOM,
        };

        /// <summary>
        /// These display names start as English defaults and are replaced with localized text by
        /// initEffectListContent on every construction. Other classes read these statics, so a read
        /// made before the first ModeFeatures is built sees the English defaults.
        /// </summary>
        public static string ScenaMaxGamingMode = "Gaming";
        public static string ScenaMaxStandardMode = "Standard";
        public static string ScenaMaxCinemaMode = "Cinema";
        public static string ScenaMaxEyecareMode = "Eye Care";
        public static string ScenaMaxPersonalMode = "Personal Setting";

        public static string OverClockingOC = "OC";
        public static string OverClockingGaming = "Gaming";
        public static string OverClockingSilent = "Silent";

        public static string NahimicGamingMode = "Gaming";
        public static string NahimicMusicMode = "Music";
        public static string NahimicMovieMode = "Movie";

        public static string DualMode_Working = "working";
        public static string DualMode_Gaming = "gaming";

        /// <summary>
        /// mode starts as DualMode_Working, but LoadUserSetting copies in whatever text the file's
        /// fourth field holds. IsFirstUse stays true until LoadUserSetting finds an existing
        /// settings file.
        /// </summary>
        public static string mode = DualMode_Working;
        public static bool IsModeOn = false;
        public static bool IsFirstUse = true;


        
        public ModeFeatures()
        {
            changeThemeTimer.Interval = TimeSpan.FromSeconds(1);
            changeThemeTimer.Tick += changeThemeTimer_Tick;

            // Order matters: initEffectListContent must run before InitDictionary so the
            // dictionary keys are the localized names rather than the English defaults.
            initEffectListContent();
            initFeatures();
            InitDictionary();
        }

        private void initFeatures()
        {
            themeManger = new Theme.ThemeManager();

            audioEffectSetting = new AudioEffect.AudioEffectSetting();
        }

        private void initEffectListContent()
        {
            ScenaMaxGamingMode = GamingCenter.MultiLanguage.LanguageProvider.FindString(GamingCenter.MultiLanguage.LanguageProvider.ResourceType.ScenaMaxGaming);
            ScenaMaxStandardMode = GamingCenter.MultiLanguage.LanguageProvider.FindString(GamingCenter.MultiLanguage.LanguageProvider.ResourceType.ScenaMaxStandard);
            ScenaMaxCinemaMode = GamingCenter.MultiLanguage.LanguageProvider.FindString(GamingCenter.MultiLanguage.LanguageProvider.ResourceType.ScenaMaxCinema);
            ScenaMaxEyecareMode = GamingCenter.MultiLanguage.LanguageProvider.FindString(GamingCenter.MultiLanguage.LanguageProvider.ResourceType.ScenaMaxEyeCare);
            ScenaMaxPersonalMode = GamingCenter.MultiLanguage.LanguageProvider.FindString(GamingCenter.MultiLanguage.LanguageProvider.ResourceType.ScenaMaxPersonalAdjustment);

            OverClockingOC = GamingCenter.MultiLanguage.LanguageProvider.FindString(GamingCenter.MultiLanguage.LanguageProvider.ResourceType.EZSWAPOC_OC);
            OverClockingGaming = GamingCenter.MultiLanguage.LanguageProvider.FindString(GamingCenter.MultiLanguage.LanguageProvider.ResourceType.EZSWAPOC_Gaming);
            OverClockingSilent = GamingCenter.MultiLanguage.LanguageProvider.FindString(GamingCenter.MultiLanguage.LanguageProvider.ResourceType.EZSWAPOC_Silent);

            NahimicGamingMode = GamingCenter.MultiLanguage.LanguageProvider.FindString(GamingCenter.MultiLanguage.LanguageProvider.ResourceType.EZSWAPAudio_Gaming);
            NahimicMusicMode = GamingCenter.MultiLanguage.LanguageProvider.FindString(GamingCenter.MultiLanguage.LanguageProvider.ResourceType.EZSWAPAudio_Music);
            NahimicMovieMode = GamingCenter.MultiLanguage.LanguageProvider.FindString(GamingCenter.MultiLanguage.LanguageProvider.ResourceType.EZSWAPAudio_Movie);
        }

        /// <summary>
        /// Maps a scene to its current display name. A value outside the five handled cases gives
        /// an empty string.
        /// </summary>
        private string GetVisualModeName(GamingCenter.ScenaMax.ScenaMaxManager.SceneSelection mode)
        {
            switch (mode)
            {
                case GamingCenter.ScenaMax.ScenaMaxManager.SceneSelection.STANDARD:
                    return ScenaMaxStandardMode;
                case GamingCenter.ScenaMax.ScenaMaxManager.SceneSelection.GAMING:
                    return ScenaMaxGamingMode;
                case GamingCenter.ScenaMax.ScenaMaxManager.SceneSelection.CINEMA:
                    return ScenaMaxCinemaMode;
                case GamingCenter.ScenaMax.ScenaMaxManager.SceneSelection.EYECARE:
                    return ScenaMaxEyecareMode;
                case GamingCenter.ScenaMax.ScenaMaxManager.SceneSelection.CUSTOM:
                    return ScenaMaxPersonalMode;
            }
            return string.Empty;
        }

        /// <summary>
        /// Adds one entry per scene in VisualEffectNameList, keyed by display name. The
        /// ContainsValue test skips a repeated scene. Two scenes whose names localize to the same
        /// text would make Add throw, because dictionary keys must be distinct.
        /// </summary>
        private void InitDictionary()
        {
            foreach (GamingCenter.ScenaMax.ScenaMaxManager.SceneSelection item in VisualEffectNameList)
            {
                if (!VisualEffectDictionary.ContainsValue(item))
                {
                    VisualEffectDictionary.Add(GetVisualModeName(item), item);
                }
            }
        }

        /// <summary>
        /// The timer is stopped first so that each ChangeTheme runs only once. The task then blocks
        /// in Dispatcher.Invoke until the UI thread has run ChnageDesktopTheme, so the theme call
        /// itself runs on the UI thread.
        /// </summary>
        private void changeThemeTimer_Tick(object sender, EventArgs e)
        {
            changeThemeTimer.Stop();

            System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(new Action(() =>
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        themeManger.ChnageDesktopTheme(currentThemePath);
                    }));
                }));
            task.Start();
        }

        #endregion

        #region 【公開方法】

        /// <summary>
        /// Expects a localized display name as set by initEffectListContent. A name that is not in
        /// the dictionary is ignored without error.
        /// </summary>
        public void SwitchVisualEffect(string name)
        {
            if (VisualEffectDictionary.ContainsKey(name))
            {
                CtrlHelper.SetScenaMaxEffect(VisualEffectDictionary[name]);
            }
        }

        public void DisableVisualEffect()
        {
            CtrlHelper.DisableScenaMaxEffect();
        }

        public void VolumeSwitch(bool isMute)
        {
            CtrlHelper.SetVolumeMute(isMute);
        }

        public void ChangeVolumeValue(int vol)
        {
            CtrlHelper.SetVolumeValue(vol);
        }

        public bool CheckVolumeAvailable()
        {
            return CtrlHelper.CheckVolumeAvailable();
        }

        public int GetCurrentVolumeValue()
        {
            return CtrlHelper.GetVolumeValue();
        }

        public bool GetCurrentMuteState()
        {
            return CtrlHelper.GetVolumeMuteState();
        }

        public void StartSoundManager()
        {
            CtrlHelper.StartSoundManager();
        }

        public void PauseSoundManager()
        {
            CtrlHelper.PauseSoundManager();
        }

        /// <summary>
        /// Only records the path and starts the one-second timer. changeThemeTimer_Tick applies the
        /// theme later, on the UI thread.
        /// </summary>
        public void ChangeTheme(string path)
        {
            currentThemePath = path;

            changeThemeTimer.Start();
        }

        public string GetThemeName()
        {
            return themeManger.GetDesktopThemeName();
        }

        public void ApplyAudioEffect(string mode)
        {
            audioEffectSetting.SetAudioEffect(mode);
        }

        public void ApplyOCMode(string type)
        {
            CtrlHelper.SetOC(type);
        }

        public void Close()
        {

        }
        #endregion

        #region 【彈性配置】
        /// <summary>
        /// 彈性配置 <para/>
        /// 依name存取到{AppSetting.SettingFolder}/DaulMoniterSetting_{name}.txt
        /// </summary>
        public void SaveUserSetting(GamingCenter.CtrlDaulMonitor.Info.UserSettingInfo info)
        {
            // Each mode name gets its own file inside AppSetting.SettingFolder; for example,
            // ModeName gaming gives DaulMoniterSetting_gaming.txt. The folder is created on the
            // first save.
            string path = AppSetting.SettingFolder + "\\" + "DaulMoniterSetting_" + info.ModeName + ".txt";

            if (!Directory.Exists(AppSetting.SettingFolder))
            {
                Directory.CreateDirectory(AppSetting.SettingFolder);
            }

            string contentString = "";
            // Writes eight comma-separated fields in the order LoadUserSetting reads them: Scene,
            // VolumeMute, Volume, static mode, static IsModeOn, AudioEffect, Theme, OCMode. An
            // example line is Standard,False,40,working,True,Music,Dark,Silent. A field that
            // itself contains a comma would shift every later column on load.
            contentString += info.Scene + "," + 
                info.VolumeMute.ToString() + "," + 
                info.Volume.ToString() + "," + 
                mode.ToString() + "," + 
                IsModeOn.ToString() + "," + 
                info.AudioEffect + "," + 
                info.Theme + "," + 
                info.OCMode;

            // StreamWriter(path) replaces any earlier content of the file.
            using (StreamWriter sw = new StreamWriter(path))
            {
                sw.Write(contentString);
                sw.Close();
            }
        }

        public GamingCenter.CtrlDaulMonitor.Info.UserSettingInfo LoadUserSetting(string name)
        {
            // These defaults are returned when the file is missing or cannot be parsed: the
            // standard scene name, the live mute state and volume, and empty strings for the
            // remaining fields.
            GamingCenter.CtrlDaulMonitor.Info.UserSettingInfo result =
                new Info.UserSettingInfo(
                    name,
                    ModeFeatures.ScenaMaxStandardMode,
                    CtrlHelper.GetVolumeMuteState(),
                    CtrlHelper.GetVolumeValue(),
                    "","","");

            string path = AppSetting.SettingFolder + "\\" + "DaulMoniterSetting_" + name + ".txt";
            string content = "";

            if (File.Exists(path))
            {
                using (StreamReader sr = new StreamReader(path))
                {
                    content = sr.ReadToEnd();
                    sr.Close();
                }

                if (!string.IsNullOrWhiteSpace(content))
                {
                    // Fields are assigned in order, so a short or malformed file keeps the fields
                    // parsed before the failure and the defaults after it. For example, a file
                    // with five fields sets Scene through IsModeOn; tempArray[5] then throws
                    // IndexOutOfRangeException, and AudioEffect, Theme and OCMode stay empty.
                    if (content.Split(',').Length >= 2)
                    {
                        string[] tempArray = content.Split(',');

                        try
                        {
                            result.Scene        = tempArray[0];
                            result.VolumeMute   = bool.Parse(tempArray[1]);
                            result.Volume       = int.Parse(tempArray[2]);
                            mode                = tempArray[3];     //暫存至靜態
                            IsModeOn            = bool.Parse(tempArray[4]);    //暫存至靜態
                            result.AudioEffect  = tempArray[5];
                            result.Theme        = tempArray[6];
                            result.OCMode       = tempArray[7];
                        }
                        catch (FormatException)
                        { }
                        catch (IndexOutOfRangeException)
                        { }
                    }
                }

                // Set whenever the file exists, even if its content was blank or failed to parse.
                IsFirstUse = false;
            }

            return result;
        }
        #endregion
    }
}
