/*
 * Manages the dual-monitor mode profiles: each profile bundles a scene, volume and mute, audio
 * effect, theme, OC and LED setting, and the individual settings are applied through CtrlHelper,
 * the theme manager and the audio effect helper. Profiles are kept in GamingProfile.xml under the
 * app folder, which has three parts: a ModeList for the fixed modes (working, default gaming,
 * custom, VR), a ProfileList for per-game profiles, and a SettingInfo block of Name/Value pairs. A
 * separate comma-separated text file per mode holds simpler user settings. CurrentGProfile must be
 * set, as LoadGamingProfile does, before SaveGamingProfile is called. The mode-name strings are
 * static and are replaced by localized text whenever an instance is built, so all name lookups
 * compare against that display text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml;
using LEDBarLibrary;
using System.Threading.Tasks;
using GamingCenter.MultiLanguage;
using GamingCenter.AudioEffect;
using GamingCenter.CtrlDaulMonitor.Info;
using GamingCenter.CtrlEZSWAP;
using GamingCenter.CtrlEZSWAP.Info;
using GamingCenter.ScenaMax;
using GamingCenter.CtrlEZSWAP.Features.GameList;
using GamingCenter.CtrlEZSWAP.Features.AutoUpdate;

using GamingCenter.CtrlEZSWAP.Features.OverClocking;
using GamingCenter.Theme;
using SceneSelection = GamingCenter.ScenaMax.ScenaMaxManager.SceneSelection;

namespace GamingCenter.CtrlDaulMonitor
{
    /// <summary>
    /// Instance state holds the profiles and the last selection, while the static fields (mode,
    /// IsModeOn, IsFirstUse, the mode names) are shared by every instance and are also read and
    /// written by the load and save methods.
    /// </summary>
    public class ModeFeatures
    {
        /// <summary>
        /// Instance used to add and remove entries in the custom game list; the game dictionaries
        /// and the separator flag are read through Support's static members instead.
        /// </summary>
        private Support GProfileFeatures = new Support();

        /// <summary>
        /// Gets or sets th profile for current profile
        /// </summary>
        public GamingProfileInfo CurrentGProfile;

        /// <summary>
        /// Gets or sets th profile for Default Gaming profile
        /// </summary>
        public GamingProfileInfo DefaultGProfile;

        /// <summary>
        /// Gets or sets the profile for Working profile
        /// </summary>
        public GamingProfileInfo WorkingProfile;

        /// <summary>
        /// Gets or sets th profile for Custom Game profile
        /// </summary>
        public GamingProfileInfo CustomProfile;

        /// <summary>
        /// Gets or sets th profile for VR profile
        /// </summary>
        public GamingProfileInfo VRProfile;

        /// <summary>
        /// Gets or sets th profile for VR temp profile
        /// </summary>
        public GamingProfileInfo VRTempProfile;

        public GamingProfileInfo TempProfile;

        public static string VRTempSelectMode = string.Empty;

        #region Timer
        /// <summary>
        /// One-shot delay for theme changes: ChangeTheme starts it and the tick stops it before
        /// applying the theme, so the theme is applied about one second after the request.
        /// </summary>
        protected DispatcherTimer changeThemeTimer = new DispatcherTimer(DispatcherPriority.Normal);
        #endregion //Timer

        #region Dictionary
        /// <summary>
        /// Maps a localized scene display name to its scene value; filled by InitDictionary and
        /// used by SwitchVisualEffect.
        /// </summary>
        private Dictionary<String, SceneSelection> VisualEffectDictionary = new Dictionary<String, SceneSelection>();
        #endregion //Dictionary

        #region Property
        /// <summary>
        /// Compared with the static mode in LoadGamingProfile to decide whether to fall back to the
        /// default gaming profile; persisted as the LastSelectedGame setting.
        /// </summary>
        public string LastSelectedGame = " ";
        public int LastSelectedIndex = -1;
        /// <summary>
        /// Persisted as the SelectedMode setting and read back by ReadSettingInfo.
        /// </summary>
        public string SelectedMode = "Working";

        /// <summary>
        /// These literal values only last until the first constructor call, when
        /// initEffectListContent overwrites them with localized strings for every instance.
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
        public static string NahimicComMode = "Com";
        public static string NahimicShooterMode = "Shooter";
        public static string NahimicStrategyMode = "Strategy";
        public static string NahimicRoleplayMode = "Roleplay";
        public static string NahimicRacingMode = "Racing";
        /// <summary>
        /// Not reassigned in initEffectListContent, so it keeps this literal value;
        /// GetVRDefaultGProfile uses it as the VR audio effect.
        /// </summary>
        public static string NahimicOff = "Off";

        public static string LEDStaticMode = "Static";
        public static string LEDAudioMode = "Audio";
        public static string LEDBreathingMode = "Breathing";
        public static string LEDGradientMode = "Gradient";
        public static string LEDRandomMode = "Random";
        public static string LEDRainbowMode = "Rainbow";
        public static string LEDMeteorMode = "Meteor";
        public static string LEDLightningMode = "Lightning";
        public static string LEDMarqueeMode = "Marquee";
        #endregion //Property

        /// <summary>
        /// Source list for InitDictionary; the dictionary gets one key per distinct scene value
        /// listed here.
        /// </summary>
        private List<SceneSelection> VisualEffectNameList = new List<SceneSelection>()
        {
            SceneSelection.CINEMA,
            SceneSelection.EYECARE,
            SceneSelection.GAMING,
            SceneSelection.STANDARD,
            SceneSelection.CUSTOM,
        };

        public static string DualMode_Working = "working";
        public static string DualMode_Gaming = "gaming";
        /// <summary>
        /// Name of the last used profile; it is read from LastUsingProfile or the user setting
        /// file, and matched against profile names to pick CurrentGProfile. The initial value
        /// matches the working profile's name.
        /// </summary>
        public static string mode = "WorkingMode";
        public static bool IsModeOn = false;
        /// <summary>
        /// Cleared by LoadUserSetting once a user setting file is found.
        /// </summary>
        public static bool IsFirstUse = true;

        public bool IsRenameProfile;

        private Theme.ThemeManager themeManger;
        private AudioEffectSetting audioEffectSetting;
        private CtrlEZSWAP.Features.AutoUpdate.Utility autoUpdate;
        private String currentThemePath;
        public static bool SWOCOnOff = false;


        #region Constructor
        /// <summary>
        /// The order matters: mode names are localized first because InitDictionary keys on them
        /// and the VR default profile uses the localized standard scene and static LED names.
        /// </summary>
        public ModeFeatures()
        {
            changeThemeTimer.Interval = TimeSpan.FromSeconds(1.0);
            changeThemeTimer.Tick += new EventHandler(changeThemeTimer_Tick);

            initEffectListContent();
            initFeatures();
            InitDictionary();
            // The default profiles take the system's current volume and mute state at construction
            // time.
            initDefaultProfile();

            autoUpdate = new CtrlEZSWAP.Features.AutoUpdate.Utility();
        }

        private void initDefaultProfile()
        {
            // The custom profile starts with an empty name, which ReadSettingInfo replaces from
            // the CustomProfileName setting before LoadGamingProfile matches ModeList entries.
            WorkingProfile = GetDefaultGProfile("WorkingMode", false);
            DefaultGProfile = GetDefaultGProfile("DefaultGamingMode", false);
            CustomProfile = GetDefaultGProfile("", true);
            VRProfile = GetVRDefaultGProfile("VRMode", false);
        }

        private void initFeatures()
        {
            themeManger = new Theme.ThemeManager();
            audioEffectSetting = new AudioEffectSetting();
        }

        private void initEffectListContent()
        {
            #region VE Mode
            // Each lookup replaces a static shared by all instances; stored profile strings and
            // incoming mode arguments are later compared with these exact texts.
            ScenaMaxGamingMode = LanguageProvider.FindString(LanguageProvider.ResourceType.ScenaMaxGaming);
            ScenaMaxStandardMode = LanguageProvider.FindString(LanguageProvider.ResourceType.ScenaMaxStandard);
            ScenaMaxCinemaMode = LanguageProvider.FindString(LanguageProvider.ResourceType.ScenaMaxCinema);
            ScenaMaxEyecareMode = LanguageProvider.FindString(LanguageProvider.ResourceType.ScenaMaxEyeCare);
            ScenaMaxPersonalMode = LanguageProvider.FindString(LanguageProvider.ResourceType.ScenaMaxPersonalAdjustment);
            #endregion //VE Mode

            #region OC Mode
            OverClockingOC = LanguageProvider.FindString(LanguageProvider.ResourceType.EZSWAPOC_OC);
            OverClockingGaming = LanguageProvider.FindString(LanguageProvider.ResourceType.EZSWAPOC_Gaming);
            OverClockingSilent = LanguageProvider.FindString(LanguageProvider.ResourceType.EZSWAPOC_Silent);
            #endregion //OC Mode

            #region Nahimic Mode
            NahimicGamingMode = LanguageProvider.FindString(LanguageProvider.ResourceType.EZSWAPAudio_Gaming);
            NahimicMusicMode = LanguageProvider.FindString(LanguageProvider.ResourceType.EZSWAPAudio_Music);
            NahimicMovieMode = LanguageProvider.FindString(LanguageProvider.ResourceType.EZSWAPAudio_Movie);
            NahimicComMode = LanguageProvider.FindString(LanguageProvider.ResourceType.EZSWAPAudio_Com);
            NahimicShooterMode = LanguageProvider.FindString(LanguageProvider.ResourceType.EZSWAPAudio_Shooter);
            NahimicStrategyMode = LanguageProvider.FindString(LanguageProvider.ResourceType.EZSWAPAudio_Strategy);
            NahimicRoleplayMode = LanguageProvider.FindString(LanguageProvider.ResourceType.EZSWAPAudio_Roleplay);
            NahimicRacingMode = LanguageProvider.FindString(LanguageProvider.ResourceType.EZSWAPAudio_Racing);
            #endregion //Nahimic Mode

            #region LED Mode
            LEDStaticMode = LanguageProvider.FindString(LanguageProvider.ResourceType.LEDBarModeStatic);
            LEDAudioMode = LanguageProvider.FindString(LanguageProvider.ResourceType.LEDBarModeAudio);
            LEDBreathingMode = LanguageProvider.FindString(LanguageProvider.ResourceType.LEDBarModeBreathing);
            LEDGradientMode = LanguageProvider.FindString(LanguageProvider.ResourceType.LEDBarModeGradient);
            LEDRandomMode = LanguageProvider.FindString(LanguageProvider.ResourceType.EightMysticLightRandom);
            LEDRainbowMode = LanguageProvider.FindString(LanguageProvider.ResourceType.EightMysticLightRainbow);
            LEDMeteorMode = LanguageProvider.FindString(LanguageProvider.ResourceType.EightMysticLightMeteor);
            LEDLightningMode = LanguageProvider.FindString(LanguageProvider.ResourceType.EightMysticLightLightning);
            LEDMarqueeMode = LanguageProvider.FindString(LanguageProvider.ResourceType.EightMysticLightMarquee);
            #endregion //LED Mode
        }

        /// <summary>
        /// Returns the localized display name for a scene value, or an empty string for any value
        /// not listed.
        /// </summary>
        private String GetVisualModeName(SceneSelection mode)
        {
            switch (mode)
            {
                case SceneSelection.STANDARD:
                    return ModeFeatures.ScenaMaxStandardMode;
                case SceneSelection.GAMING:
                    return ModeFeatures.ScenaMaxGamingMode;
                case SceneSelection.CINEMA:
                    return ModeFeatures.ScenaMaxCinemaMode;
                case SceneSelection.EYECARE:
                    return ModeFeatures.ScenaMaxEyecareMode;
                case SceneSelection.CUSTOM:
                    return ModeFeatures.ScenaMaxPersonalMode;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive against the localized LED names, checked in this
        /// order. Any other string, including an empty one, gives Off. For example, an empty LED
        /// field in a default profile turns the bar off.
        /// </summary>
        private LEDBarMsg.Mode ConvertToLEDMode(string mode)
        {
            if (mode.Equals(LEDStaticMode))
                return LEDBarMsg.Mode.Static;
            else if (mode.Equals(LEDBreathingMode))
                return LEDBarMsg.Mode.Breathing;
            else if (mode.Equals(LEDAudioMode))
                return LEDBarMsg.Mode.Audio;
            else if (mode.Equals(LEDGradientMode))
                return LEDBarMsg.Mode.Gradient;
            else if (mode.Equals(LEDLightningMode))
                return LEDBarMsg.Mode.Lightning;
            else if (mode.Equals(LEDMarqueeMode))
                return LEDBarMsg.Mode.Marquee;
            else if (mode.Equals(LEDMeteorMode))
                return LEDBarMsg.Mode.Meteor;
            else if (mode.Equals(LEDRainbowMode))
                return LEDBarMsg.Mode.Rainbow;
            else if (mode.Equals(LEDRandomMode))
                return LEDBarMsg.Mode.Random;
            else
                return LEDBarMsg.Mode.Off;
        }

        /// <summary>
        /// Keys are display names and values are scene enums. A scene already present as a value is
        /// skipped, so each listed scene is added at most once.
        /// </summary>
        private void InitDictionary()
        {
            foreach (SceneSelection visualModeName in VisualEffectNameList)
            {
                if (!VisualEffectDictionary.ContainsValue(visualModeName))
                    VisualEffectDictionary.Add(GetVisualModeName(visualModeName), visualModeName);
            }
        }
        #endregion //Constructor

        #region Event
        /// <summary>
        /// Stopping first makes the timer fire once per ChangeTheme call. The theme change is sent
        /// back to the UI dispatcher with Invoke, so it runs on the UI thread while the task waits
        /// for it. The path is read at tick time, so a path set before the tick replaces the
        /// earlier one.
        /// </summary>
        private void changeThemeTimer_Tick(object sender, EventArgs e)
        {
            changeThemeTimer.Stop();

            Task t = new Task(() =>
            {
                App.Current.Dispatcher.Invoke((System.Action)(() =>
                {
                if (currentThemePath != null)
                themeManger.ChnageDesktopTheme(currentThemePath);
                }));
            });

            t.Start();

        }
        #endregion //Event

        #region Method
        /// <summary>
        /// Only names present in the dictionary (localized scene names) take effect; a null or
        /// unknown name does nothing.
        /// </summary>
        public void SwitchVisualEffect(String name)
        {
            if (name != null)
            {
                if (VisualEffectDictionary.ContainsKey(name))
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
        { return CtrlHelper.GetVolumeValue(); }

        public bool GetCurrentMuteState()
        { return CtrlHelper.GetVolumeMuteState(); }

        public void StartSoundManager()
        {
            CtrlHelper.StartSoundManager();
        }

        public void PauseSoundManager()
        {
            CtrlHelper.PauseSoundManager();
        }

        /// <summary>
        /// Stores the path and defers the change to changeThemeTimer_Tick instead of applying it at
        /// once.
        /// </summary>
        public void ChangeTheme(String path)
        {
            currentThemePath = path;
            changeThemeTimer.Start();
        }

        public String GetThemeName()
        {
            return themeManger.GetTheme();
        }

        /// <summary>
        /// A null mode is ignored; any other string is passed to the audio effect setting as is.
        /// </summary>
        public void ApplyAudioEffect(String mode)
        {
            if (mode != null)
            {
                audioEffectSetting.SetAudioEffect(mode);
            }
        }

        public void ApplyOCMode(String type)
        {
            CtrlHelper.SetOC(type);
        }

        /// <summary>
        /// A null mode is ignored; any non-null string that matches no localized LED name switches
        /// the bar to Off.
        /// </summary>
        public void ApplyLEDMode(String mode)
        {
            if (mode != null)
            {
                CtrlHelper.SwitchLEDBarMode(ConvertToLEDMode(mode));
            }
        }

        public void SetSWOCState(bool state)
        {
            CtrlEZSWAP.Features.OverClocking.Utility.SetSWOCOnOff(state);
        }

        public void Close()
        {

        }

        /// <summary>
        /// Writes one file per mode, named after info.ModeName and overwriting any previous
        /// contents. The eight comma-separated fields must stay in the order LoadUserSetting reads
        /// them. Fields four and five come from the static mode and IsModeOn, not from info. A
        /// comma inside any value would split it into extra fields on load.
        /// </summary>
        public void SaveUserSetting(UserSettingInfo info)
        {
            string FilePath = AppSetting.SettingFolder + "\\DaulMoniterSetting_" + info.ModeName + ".txt";
            if (!Directory.Exists(AppSetting.SettingFolder))
            {
                Directory.CreateDirectory(AppSetting.SettingFolder);
            }

            string data = String.Empty;
            data = info.Scene + "," +
                       info.VolumeMute.ToString() + "," +
                       info.Volume.ToString() + "," +
                       mode.ToString() + "," +
                       IsModeOn.ToString() + "," +
                      info.AudioEffect + "," +
                      info.Theme + "," +
                      info.OCMode;

            using (StreamWriter writer = new StreamWriter(FilePath))
            {
                writer.Write(data);
                writer.Close();
            }
        }

        /// <summary>
        /// Starts from defaults: the standard scene, the current system mute and volume, and empty
        /// strings for the rest; stored values then replace them. Loading also overwrites the
        /// static mode and IsModeOn, which are shared by all instances.
        /// </summary>
        public UserSettingInfo LoadUserSetting(string name)
        {
            UserSettingInfo info = new UserSettingInfo(name, ModeFeatures.ScenaMaxStandardMode, CtrlHelper.GetVolumeMuteState(), CtrlHelper.GetVolumeValue(), String.Empty, String.Empty, String.Empty, String.Empty);
            string filepath = AppSetting.SettingFolder + "\\DaulMoniterSetting_" + name + ".txt";
            string data = String.Empty;

            if (File.Exists(filepath))
            {
                using (StreamReader sr = new StreamReader(filepath))
                {
                    data = sr.ReadToEnd();
                    sr.Close();
                }
                if (!string.IsNullOrWhiteSpace(data))
                {
                    // A file with no comma at all keeps every default.
                    if (data.Split(',').Length >= 2)
                    {
                        string[] strArr = data.Split(',');
                        // Fields are assigned one by one. On a FormatException or a missing field,
                        // fields read before it keep their parsed values and the rest keep the defaults.
                        try
                        {
                            info.Scene = strArr[0];
                            info.VolumeMute = Boolean.Parse(strArr[1]);
                            info.Volume = Int32.Parse(strArr[2]);
                            ModeFeatures.mode = strArr[3];
                            ModeFeatures.IsModeOn = Boolean.Parse(strArr[4]);
                            info.AudioEffect = strArr[5];
                            info.Theme = strArr[6];
                            info.OCMode = strArr[7];
                        }
                        catch (FormatException) { }
                        catch (IndexOutOfRangeException) { }
                    }
                }
                
                // Runs whenever the file exists, even if it is empty or fails to parse.
                ModeFeatures.IsFirstUse = false;
            }
            
            return info;
        }

        /// <summary>
        /// Upserts the four fixed profiles into ModeList and each non-separator game profile into
        /// ProfileList, matching by Name, then rewrites the five SettingInfo values and saves.
        /// Entries whose names are not passed in stay in the file. CurrentGProfile must be non-null
        /// and the file must have a SettingInfo element, since WriteSettingInfo dereferences it.
        /// </summary>
        public void SaveGamingProfile(ObservableCollection<GamingProfileInfo> gpData)
        {
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;

            if (!Directory.Exists(AppSetting.APPFolder + "\\GamingProfile"))
            {
                Directory.CreateDirectory(AppSetting.APPFolder + "\\GamingProfile");
            }

            // A missing file is created and saved by CreateDefaultXmlFile, and the Load below then
            // reads that saved copy back.
            if (!File.Exists(AppSetting.APPFolder + "\\GamingProfile\\GamingProfile.xml"))
            {
                CreateDefaultXmlFile(xml);
            }

            xml.Load(AppSetting.APPFolder + "\\GamingProfile\\GamingProfile.xml");
            XmlNode Root = xml.SelectSingleNode("GamingProfile");
            XmlElement ModeList = (XmlElement)Root.SelectSingleNode("ModeList");

            // A missing ModeList is added here because InputModeData looks it up and would
            // otherwise fail on a null element.
            if (ModeList is null)
            {
                XmlElement ModeListElement = xml.CreateElement("ModeList");
                Root.AppendChild(ModeListElement);
            }

            InputModeData(this.WorkingProfile, xml);
            InputModeData(this.DefaultGProfile, xml);
            InputModeData(this.CustomProfile, xml);
            InputModeData(this.VRProfile, xml);

            XmlElement GameList = (XmlElement)Root.SelectSingleNode("ProfileList");

            if (GameList is null)
            {
                XmlElement GameListElement = xml.CreateElement("ProfileList");
                Root.AppendChild(GameListElement);
            }

            foreach (GamingProfileInfo data in gpData)
            {
                // Separator rows exist only in the in-memory list and are never written to the
                // file.
                if (!data.IsSeparator)
                    InputProfileData(data, xml);
            }

            WriteSettingInfo(xml, "LastUsingProfile", this.CurrentGProfile.SettingInfo.ModeName);
            WriteSettingInfo(xml, "LastSelectedGame", this.LastSelectedGame);
            WriteSettingInfo(xml, "SelectedMode", this.SelectedMode);
            WriteSettingInfo(xml, "IsModeOn", IsModeOn.ToString());
            WriteSettingInfo(xml, "CustomProfileName", CustomProfile.SettingInfo.ModeName);

            xml.Save(AppSetting.APPFolder + "\\GamingProfile\\GamingProfile.xml");
        }

        /// <summary>
        /// Updates the first ProfileList element whose Name equals the profile's name, or appends a
        /// new Profile element. The flag is set true when a match was updated. Name matching is
        /// exact and case-sensitive.
        /// </summary>
        private void InputProfileData(GamingProfileInfo Info, XmlDocument xml)
        {
            XmlNode Root = xml.SelectSingleNode("GamingProfile");
            XmlElement GameList = (XmlElement)Root.SelectSingleNode("ProfileList");
            bool isNoModeFound = false;
            foreach (XmlElement element in GameList.ChildNodes)
            {
                if (Info.SettingInfo.ModeName.Equals(element.GetAttribute("Name")))
                {
                    SetXmlAttribute(element, Info);
                    isNoModeFound = true;
                    break;
                }
            }

            if (!isNoModeFound)
            {
                XmlElement Modelement = xml.CreateElement("Profile");
                SetXmlAttribute(Modelement, Info);
                GameList.AppendChild(Modelement);
            }
        }

        /// <summary>
        /// Same upsert as InputProfileData but on ModeList, so the fixed modes and the game
        /// profiles are kept in separate lists even if names collide.
        /// </summary>
        private void InputModeData(GamingProfileInfo Info, XmlDocument xml)
        {
            XmlNode Root = xml.SelectSingleNode("GamingProfile");
            XmlElement ModeList = (XmlElement)Root.SelectSingleNode("ModeList");

            bool isNoModeFound = false;
            foreach (XmlElement element in ModeList.ChildNodes)
            {
                if (Info.SettingInfo.ModeName.Equals(element.GetAttribute("Name")))
                {
                    SetXmlAttribute(element, Info);
                    isNoModeFound = true;
                    break;
                }
            }

            if (!isNoModeFound)
            {
                XmlElement Profileelement = xml.CreateElement("Profile");
                SetXmlAttribute(Profileelement, Info);
                ModeList.AppendChild(Profileelement);
            }
        }

        /// <summary>
        /// Writes every field as a string attribute; booleans use ToString, giving True or False,
        /// which GetXmlAttribute reads back with Convert.ToBoolean.
        /// </summary>
        private void SetXmlAttribute(XmlElement element, GamingProfileInfo data)
        {
            element.SetAttribute("Name", data.SettingInfo.ModeName);
            element.SetAttribute("Scene", data.SettingInfo.Scene);
            element.SetAttribute("Mute", data.SettingInfo.VolumeMute.ToString());
            element.SetAttribute("Volume", data.SettingInfo.Volume.ToString());
            element.SetAttribute("Audio", data.SettingInfo.AudioEffect);
            element.SetAttribute("Theme", data.SettingInfo.Theme);
            element.SetAttribute("OC", data.SettingInfo.OCMode);
            element.SetAttribute("LED", data.SettingInfo.LEDMode);
            element.SetAttribute("ModeOn", data.IsOpenMode.ToString());
            element.SetAttribute("EnhanceResource", data.IsEnhanceResourceOn.ToString());
            element.SetAttribute("Custom", data.IsCustomProfile.ToString());
        }

        /// <summary>
        /// Rebuilds a profile from the attributes that SetXmlAttribute writes. GetAttribute returns
        /// an empty string for a missing attribute, and Convert.ToBoolean or Convert.ToInt16 throws
        /// on that. A Volume outside the Int16 range also throws. In any of these cases the whole
        /// profile is replaced by the fallback below.
        /// </summary>
        private GamingProfileInfo GetXmlAttribute(XmlElement element, string name)
        {
            try
            {
                UserSettingInfo info = new UserSettingInfo(
                element.GetAttribute("Name"),
                element.GetAttribute("Scene"),
                    Convert.ToBoolean(element.GetAttribute("Mute")),
                    Convert.ToInt16(element.GetAttribute("Volume")),
                    element.GetAttribute("Audio"),
                    element.GetAttribute("Theme"),
                    element.GetAttribute("OC"),
                    element.GetAttribute("LED"));
                GamingProfileInfo profile = new GamingProfileInfo(info,
                    Convert.ToBoolean(element.GetAttribute("ModeOn")),
                    Convert.ToBoolean(element.GetAttribute("EnhanceResource")),
                    Convert.ToBoolean(element.GetAttribute("Custom")));

                return profile;
            }
            catch
            {
                // The fallback keeps only the given name, uses the current system mute and volume,
                // and leaves scene and all flags empty or false.
                UserSettingInfo info = new UserSettingInfo(name, string.Empty, CtrlHelper.GetVolumeMuteState(), CtrlHelper.GetVolumeValue(), String.Empty, String.Empty, String.Empty, String.Empty);
                GamingProfileInfo profile = new GamingProfileInfo(info, false, false, false);
                return profile;
            }
        }

        /// <summary>
        /// Builds a blank profile named gameName with the system's current mute and volume and all
        /// other settings empty. It is used for the fixed modes, new custom profiles, missing games
        /// and separator rows.
        /// </summary>
        private GamingProfileInfo GetDefaultGProfile(string gameName, bool isCustom)
        {
            UserSettingInfo info = new UserSettingInfo(gameName, String.Empty, CtrlHelper.GetVolumeMuteState(), CtrlHelper.GetVolumeValue(), String.Empty, String.Empty, String.Empty, String.Empty);
            GamingProfileInfo profile = new GamingProfileInfo(info, false, false, isCustom);

            return profile;
        }

        /// <summary>
        /// The VR default sets the standard scene, the audio effect value held in NahimicOff, an OC
        /// field of the string True, the static LED mode and the enhance-resource flag.
        /// </summary>
        private GamingProfileInfo GetVRDefaultGProfile(string gameName, bool isCustom)
        {
            UserSettingInfo info = new UserSettingInfo(gameName, ScenaMaxStandardMode, CtrlHelper.GetVolumeMuteState(), CtrlHelper.GetVolumeValue(), NahimicOff, String.Empty, "True", LEDStaticMode);
            GamingProfileInfo profile = new GamingProfileInfo(info, false, true, isCustom);

            return profile;
        }

        /// <summary>
        /// Rebuilds the in-memory state from GamingProfile.xml. SettingInfo is read first, because
        /// it sets mode and the custom profile's name that the ModeList matching below depends on.
        /// The fixed profiles are then refreshed and the game list is built, with any game missing
        /// from the file filled in with a default profile. Each call builds a new list.
        /// </summary>
        public ObservableCollection<GamingProfileInfo> LoadGamingProfile()
        {
            int GameNumber = 0;
            ObservableCollection<GamingProfileInfo> gpData = new ObservableCollection<GamingProfileInfo>();
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            if (!Directory.Exists(AppSetting.APPFolder + "\\GamingProfile"))
            {
                Directory.CreateDirectory(AppSetting.APPFolder + "\\GamingProfile");
            }

            if (!File.Exists(AppSetting.APPFolder + "\\GamingProfile\\GamingProfile.xml"))
            {
                CreateDefaultXmlFile(xml);
            }

            try
            {
                xml.Load(AppSetting.APPFolder + "\\GamingProfile\\GamingProfile.xml");
            }
            catch 
            {
                CreateDefaultXmlFile(xml);
            }
            
            XmlNode Root = xml.SelectSingleNode("GamingProfile");
            try
            {
                ReadSettingInfo(xml, Root);
            }
            catch
            {
                // On a read failure, such as an IsModeOn value that Boolean.Parse rejects, the old
                // SettingInfo is replaced by one built from the current in-memory values and read again.
                XmlNode badSetting = Root.SelectSingleNode("SettingInfo");
                if (badSetting != null)
                    Root.RemoveChild(badSetting);
                CreateSettingInfo(xml, (XmlElement)Root);
                ReadSettingInfo(xml, Root);
            }

            // Each ModeList element replaces the fixed profile with the same name. A match against
            // mode also makes it current, except for VR, which is never chosen as CurrentGProfile
            // here.
            XmlElement ModeList = (XmlElement)Root.SelectSingleNode("ModeList");

            if (ModeList != null)
            {
                foreach (XmlElement element in ModeList.ChildNodes)
                {
                    if (this.WorkingProfile.SettingInfo.ModeName.Equals(element.GetAttribute("Name")))
                    {
                        this.WorkingProfile = GetXmlAttribute(element, element.GetAttribute("Name"));
                        if (ModeFeatures.mode.Equals(this.WorkingProfile.SettingInfo.ModeName))
                            this.CurrentGProfile = this.WorkingProfile;
                    }
                    else if (this.DefaultGProfile.SettingInfo.ModeName.Equals(element.GetAttribute("Name")))
                    {
                        this.DefaultGProfile = GetXmlAttribute(element, element.GetAttribute("Name"));
                        if (ModeFeatures.mode.Equals(this.DefaultGProfile.SettingInfo.ModeName))
                            this.CurrentGProfile = this.DefaultGProfile;
                    }
                        else if (this.CustomProfile.SettingInfo.ModeName.Equals(element.GetAttribute("Name")))
                    {
                        this.CustomProfile = GetXmlAttribute(element, element.GetAttribute("Name"));
                        if (ModeFeatures.mode.Equals(this.CustomProfile.SettingInfo.ModeName))
                            this.CurrentGProfile = this.CustomProfile;
                    }
                    else if (this.VRProfile.SettingInfo.ModeName.Equals(element.GetAttribute("Name")))
                    {
                        this.VRProfile = GetXmlAttribute(element, element.GetAttribute("Name"));
                    }
                }
            }
            

            // Only games still present in the Support dictionaries are loaded, and custom games
            // are checked first. Built-in games are inserted at index 0 and counted in GameNumber,
            // so they end up before the appended custom games. A profile chosen as current is a
            // separate object from the one added to the list.
            XmlElement GameList = (XmlElement)Root.SelectSingleNode("ProfileList");

            if (GameList != null)
            {
                foreach (XmlElement element in GameList.ChildNodes)
                {
                    if (Support.CustomGameDictionary.ContainsValue(element.GetAttribute("Name")))
                    {
                        gpData.Add(GetXmlAttribute(element, element.GetAttribute("Name")));
                        if (ModeFeatures.mode.Equals(element.GetAttribute("Name")))
                            this.CurrentGProfile = GetXmlAttribute(element, element.GetAttribute("Name"));
                    }
                    else if (Support.GameDictionary.ContainsValue(element.GetAttribute("Name")))
                    {
                        gpData.Insert(0, GetXmlAttribute(element, element.GetAttribute("Name")));
                        GameNumber++;
                        if (ModeFeatures.mode.Equals(element.GetAttribute("Name")))
                            this.CurrentGProfile = GetXmlAttribute(element, element.GetAttribute("Name"));
                    }
                    
                }
            }

            // If the last selected game is the current mode and no supported game exists, the
            // current profile falls back to the default gaming profile and mode is renamed to
            // match. Otherwise any unresolved current profile becomes the working profile.
            if (LastSelectedGame.Equals(ModeFeatures.mode) && !Support.haveGameSupported())
            {
                this.CurrentGProfile = DefaultGProfile;
                ModeFeatures.mode = DefaultGProfile.SettingInfo.ModeName;
            }
            else if (this.CurrentGProfile == null)
                this.CurrentGProfile = WorkingProfile;

            // Games known to Support but missing from the file get blank profiles, placed with the
            // same rule as above: custom ones at the end, others at the front.
            foreach (KeyValuePair<string, string> data in Support.GameDictionary)
            {
                if (gpData.Where(u => u.SettingInfo.ModeName.Equals(data.Value)).Count() == 0)
                {
                    if (Support.CustomGameDictionary.ContainsValue(data.Value))
                        gpData.Add(GetDefaultGProfile(data.Value,true));
                    else
                    {
                        gpData.Insert(0, GetDefaultGProfile(data.Value,false));
                        GameNumber++;
                    }
                }
                
            }

            // The separator goes at GameNumber, between the built-in and custom games. For
            // example, three built-in and two custom games give GameNumber 3, so the list becomes
            // three games, the separator, then two custom games. The flag lets SaveCustomProfile
            // avoid adding a second separator.
            if (Support.CustomGameDictionary.Count > 0 && Support.GameDictionary.Count > Support.CustomGameDictionary.Count)
            {
                GamingProfileInfo info =GetDefaultGProfile("Separator",false);
                info.IsSeparator = true;
                gpData.Insert(GameNumber, info);
                Support.AddSeparator = true;
            }

            return gpData;
        }
       
        /// <summary>
        /// Builds a skeleton document with SettingInfo, a ModeList holding blank working and
        /// default-gaming entries, and an empty ProfileList, then saves it. The names come from the
        /// current fixed profiles, so it needs initDefaultProfile to have run. The custom and VR
        /// entries are added by the next save.
        /// </summary>
        private void CreateDefaultXmlFile(XmlDocument xml)
        {
            XmlElement Root = xml.CreateElement("GamingProfile");
            xml.AppendChild(Root);


            CreateSettingInfo(xml, Root);

            XmlElement ModeListElement = xml.CreateElement("ModeList");
            Root.AppendChild(ModeListElement);

            XmlElement ModeElement = xml.CreateElement("Profile");
            SetXmlAttribute(ModeElement, GetDefaultGProfile(this.WorkingProfile.SettingInfo.ModeName, false));
            ModeListElement.AppendChild(ModeElement);

            ModeElement = xml.CreateElement("Profile");
            SetXmlAttribute(ModeElement, GetDefaultGProfile(this.DefaultGProfile.SettingInfo.ModeName, false));
            ModeListElement.AppendChild(ModeElement);

            XmlElement GameListElement = xml.CreateElement("ProfileList");
            Root.AppendChild(GameListElement);

            xml.Save(AppSetting.APPFolder + "\\GamingProfile\\GamingProfile.xml");
        }

        /// <summary>
        /// The values come from the current in-memory state. LastUsingProfile is always the working
        /// profile's name, so a freshly created block makes the next read select the working
        /// profile.
        /// </summary>
        private void CreateSettingInfo(XmlDocument xml, XmlElement root)
        {
            XmlElement SettingElement = xml.CreateElement("SettingInfo");
            root.AppendChild(SettingElement);

            SetSettingInfoAttribute(xml, SettingElement, "LastUsingProfile", this.WorkingProfile.SettingInfo.ModeName);
            SetSettingInfoAttribute(xml, SettingElement, "LastSelectedGame", this.LastSelectedGame);
            SetSettingInfoAttribute(xml, SettingElement, "SelectedMode", this.SelectedMode);
            SetSettingInfoAttribute(xml, SettingElement, "IsModeOn", ModeFeatures.IsModeOn.ToString());
            SetSettingInfoAttribute(xml, SettingElement, "CustomProfileName", this.CustomProfile.SettingInfo.ModeName);
        }

        private void SetSettingInfoAttribute(XmlDocument xml, XmlElement settingInfo,string name,string value)
        {
            XmlElement element = xml.CreateElement("Setting");
            element.SetAttribute("Name", name);
            element.SetAttribute("Value", value);
            settingInfo.AppendChild(element);
        }

        /// <summary>
        /// Updates the Value of the first Setting whose Name matches, or appends a new Setting; the
        /// SettingInfo element must already exist.
        /// </summary>
        private void WriteSettingInfo(XmlDocument xml, string name, string value)
        {
            XmlElement Root = (XmlElement)xml.SelectSingleNode("GamingProfile");
            XmlElement setting = (XmlElement)Root.SelectSingleNode("SettingInfo");
            bool isExist = false;
            foreach (XmlElement child in setting.ChildNodes)
            {
                if(child.GetAttribute("Name").Equals(name))
                {
                    child.SetAttribute("Value", value);
                    isExist = true;
                    break;
                }
            }

            if(!isExist)
            {
                SetSettingInfoAttribute(xml, setting, name, value);
            }
        }

        /// <summary>
        /// Copies the known Name/Value pairs into mode, LastSelectedGame, SelectedMode, IsModeOn
        /// and the custom profile's name, and ignores unknown names. A missing SettingInfo block is
        /// created from current values and saved to disk immediately. Boolean.Parse throws on a
        /// non-boolean IsModeOn, after any earlier pairs have already been applied.
        /// </summary>
        private void ReadSettingInfo(XmlDocument xml, XmlNode Root)
        {
            XmlElement setting = (XmlElement)Root.SelectSingleNode("SettingInfo");

            if(setting == null)
            {
                CreateSettingInfo(xml, (XmlElement)Root);
                xml.Save(AppSetting.APPFolder + "\\GamingProfile\\GamingProfile.xml");

                setting = (XmlElement)Root.SelectSingleNode("SettingInfo");
            }

            foreach (XmlElement child in setting.ChildNodes)
            {
                if (child.GetAttribute("Name").Equals("LastUsingProfile"))
                {
                    mode = child.GetAttribute("Value");
                }
                else if (child.GetAttribute("Name").Equals("LastSelectedGame"))
                {
                    LastSelectedGame = child.GetAttribute("Value");
                    if (LastSelectedGame is null)
                    {
                        LastSelectedGame = string.Empty;
                    }
                }
                else if (child.GetAttribute("Name").Equals("SelectedMode"))
                {
                    SelectedMode = child.GetAttribute("Value");
                }
                else if (child.GetAttribute("Name").Equals("IsModeOn"))
                {
                    IsModeOn = Boolean.Parse(child.GetAttribute("Value"));
                }
                else if (child.GetAttribute("Name").Equals("CustomProfileName"))
                {
                    this.CustomProfile.SettingInfo.ModeName = child.GetAttribute("Value");
                }
            }
        }

        /// <summary>
        /// The new profile is flagged custom but is not stored anywhere until it is saved.
        /// </summary>
        public GamingProfileInfo CreateCustomProfile(string name)
        {
            return GetDefaultGProfile(name,true);
        }

        public GamingProfileInfo GetCustomProfile()
        {
            return CustomProfile;
        }

        /// <summary>
        /// When a supported game exists and no separator has been added yet, a separator row is
        /// appended to the end of the list before the custom game is recorded through Support.
        /// </summary>
        public void SaveCustomProfile(string name, string path, string executeFileName, ObservableCollection<GamingProfileInfo> gpData)
        {
            if (Support.haveSupportGameExist && !Support.AddSeparator)
            {
                Support.AddSeparator = true;
                GamingProfileInfo info = GetDefaultGProfile("Separator",false);
                info.IsSeparator = true;
                gpData.Add(info);
            }

            GProfileFeatures.SaveCustomGameList(name, path, executeFileName);
        }

        /// <summary>
        /// Removes the game from Support's list first, then removes matching ProfileList entries
        /// from the XML file and saves it. If the file does not exist, only the list is changed.
        /// </summary>
        public void DeleteCustomProfile(string name, string path, string executeFileName)
        {
            GProfileFeatures.DeleteCustomProfileFromList(name, path, executeFileName);

            if (File.Exists(AppSetting.APPFolder + "\\GamingProfile\\GamingProfile.xml"))
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                xml.Load(AppSetting.APPFolder + "\\GamingProfile\\GamingProfile.xml");
                XmlNode Root = xml.SelectSingleNode("GamingProfile");
                XmlNodeList GameList = Root.SelectSingleNode("ProfileList").ChildNodes;
                
                foreach (XmlNode node in GameList)
                {
                    XmlElement element = (XmlElement)node;
                    if(name.Equals(element.GetAttribute("Name")))
                    {
                        xml.SelectSingleNode("GamingProfile").SelectSingleNode("ProfileList").RemoveChild(element);
                    }
                }
                xml.Save(AppSetting.APPFolder + "\\GamingProfile\\GamingProfile.xml");
            }
        }

        /// <summary>
        /// Removes ModeList entries whose Name equals name and saves the file; nothing happens if
        /// the file does not exist.
        /// </summary>
        public void DeleteCustomMode(string name)
        {
            if (File.Exists(AppSetting.APPFolder + "\\GamingProfile\\GamingProfile.xml"))
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                xml.Load(AppSetting.APPFolder + "\\GamingProfile\\GamingProfile.xml");
                XmlNode Root = xml.SelectSingleNode("GamingProfile");
                XmlNodeList GameList = Root.SelectSingleNode("ModeList").ChildNodes;

                foreach (XmlNode node in GameList)
                {
                    XmlElement element = (XmlElement)node;
                    if (name.Equals(element.GetAttribute("Name")))
                    {
                        xml.SelectSingleNode("GamingProfile").SelectSingleNode("ModeList").RemoveChild(element);
                    }
                }
                xml.Save(AppSetting.APPFolder + "\\GamingProfile\\GamingProfile.xml");
            }
        }

        /// <summary>
        /// Acts only once no custom games remain. It removes the first separator row and clears the
        /// shared flag so a later custom game can add a new one. The break stops the enumeration
        /// right after the removal, since the collection has just changed. Any exception is
        /// swallowed.
        /// </summary>
        public void DeleteSeparator(ObservableCollection<GamingProfileInfo> gpData)
        {
            try
            {
                if (Support.CustomGameDictionary.Count == 0)
                {
                    foreach (GamingProfileInfo data in gpData)
                    {
                        if (data.IsSeparator)
                        {
                            gpData.Remove(data);
                            break;
                        }
                    }

                    Support.AddSeparator = false;
                }
            }
            catch (Exception)
            {
                
            }
        }

        public GamingProfileInfo GetVRProfile()
        {
            return VRProfile;
        }

        #endregion //Method

        public enum FeatureType
        {
            OC,
            VisualEffect,
            AudioEffect,
            Theme,
            Volume,
            Mute,
            LEDBar
        }
    }
}
