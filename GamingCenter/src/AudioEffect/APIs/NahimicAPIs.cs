/*
 * Drives audio-effect profiles through a COM component. The constructor creates the component and
 * reads its profile count, and sets the static isSupport flag only when both steps succeed.
 * Callers turn a mode string into an AudioType with GetModeType and pass it to SetProfile. pCount
 * is read only once, so SetProfile walks only the profiles counted at construction.
 */
using GamingCenter.AudioEffect.APIs;
using GamingCenter.CtrlDaulMonitor;
using NahimicSettingsControlLib;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace GamingCenter.AudioEffect.APIs
{
    public class NahimicAPIs
    {
        static readonly Dictionary<string, bool> SupportModeDictionary = new Dictionary<string, bool>()
        {
            {"B089",true },
            {"B090",true },
            {"B106",true },
            { "7887",false },
            {"7851",false },
            {"AF1C",true },
        };
     
        INSSimpleControl inssSimpleControl;
        INSProfile insProfile;
        int pCount;
        string pName = string.Empty;
        public string MusicMode = ModeFeatures.NahimicMusicMode;
        public string GamingMode = ModeFeatures.NahimicGamingMode;
        public string MovieMode = ModeFeatures.NahimicMovieMode;
        /// <summary>
        /// Static, so one successful construction marks support for every instance; a failure in
        /// init leaves it untouched.
        /// </summary>
        public static bool isSupport = false;

        public NahimicAPIs()
        {
            init();
        }
        private void init()
        {
            // Exceptions from creation or counting are swallowed, leaving pCount at 0 so
            // SetProfile loops zero times.
            try
            {
                inssSimpleControl = (INSSimpleControl)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("91FE738D-615F-424B-B329-028ACFC193E1")));
                inssSimpleControl.GetProfileCount(out pCount);
                isSupport = true;
            }
            catch
            {}
        }
        /// <summary>
        /// Compares each profile name with type.ToString(), so AudioType.Gaming picks a profile
        /// named "Gaming". The first match becomes current and the loop stops; with no match the
        /// current profile stays as it was.
        /// </summary>
        public void SetProfile(AudioType type)
        {
            for (int i = 0; i < pCount; i++)
            {
                inssSimpleControl.GetProfile(i, out insProfile);
                insProfile.GetName(out pName);
                if (pName.Equals(type.ToString()))
                {
                    inssSimpleControl.SetCurrentProfile(insProfile);
                    break;
                }
            }
        }
        /// <summary>
        /// Checks the three mode strings in order and falls back to AudioType.Null; a null name
        /// throws NullReferenceException.
        /// </summary>
        public AudioType GetModeType(string name)
        {
            if(name.Equals(MusicMode))
                return AudioType.Music;
            if(name.Equals(GamingMode))
                return AudioType.Gaming;
            if(name.Equals(MovieMode))
                return AudioType.Movie;
            return AudioType.Null;
        }

        /// <summary>
        /// Only ever clears isSupport: when AppSetting.CurrentModeName is missing from the
        /// dictionary or maps to false.
        /// </summary>
        private void checkSupportByModelName()
        {      
            if (!SupportModeDictionary.ContainsKey(AppSetting.CurrentModeName))
            {
                isSupport = false;
                return;
            }

            if (!SupportModeDictionary[AppSetting.CurrentModeName])
                isSupport = false;
        }

    }

    public enum AudioType
    {
        Music,
        Gaming,
        Movie,
        Null
    }
}
