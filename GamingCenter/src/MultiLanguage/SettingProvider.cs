/*
 * Caches per-language setting strings keyed by the Setting member name. Init first has
 * SettingResource merge the language's setting dictionary, then prefetches every Setting member.
 * FindString fills the cache lazily on a miss. English or an unset language gives empty strings.
 */
using System;
using System.Collections.Generic;

namespace GamingCenter.MultiLanguage
{
	class SettingProvider
	{
		public enum Setting
		{
			SettingDiskLoadingTopMargin = 0,
			SettingMicMuteTopMargin,
			SettingVolMuteTopMargin,
			SettingVolTopMargin,
			SettingHeadsetFontSize,
			MenuSettingApply,
            EZSWAPModeButtonHeight,
            CpuAndSysTitleWidth,
            InternetSharingTitleWidth,
			DeviceSettingTitleWidth,
			DragonFanSwitchButtonHeight,
			CustomSettingPanelFontSize,
			UtilityTitleWidth,
			EZSWAPModeButtonWidth,
			EZSWAPVolumnMuteTopMarge,
			EZProfileCustomSettingFontSize,
			AddGamingProfilePanelTitleFontSize,
			EZProfileCustomHintFontSize,
			EZProfileAddGameHintFontSize
		}



		/// <summary>
		/// Guards insertions into SettingDictionary.
		/// </summary>
		static object lockObj = new object();

		static Dictionary<string, string> SettingDictionary = new Dictionary<string, string>();


		public static bool IsDefaultSetting
		{
			get
			{
				return SettingResource.IsDefault;
			}
		}


		public static bool Init()
		{
			if (SettingResource.Init() == false)
				return false;
			// Prefetches one entry per Setting member, for example the key "MenuSettingApply".
			foreach (SettingProvider.Setting setting in Enum.GetValues(typeof(SettingProvider.Setting)))
				Add(setting);
			return true;
		}


		public static string FindString(SettingProvider.Setting type)
		{
			// English or an unset language returns empty at once, without touching the cache.
			if (LanguageResource.LanguageName == "en" || string.IsNullOrEmpty(LanguageResource.LanguageName))
				return string.Empty;
			try
			{
				// A missing resource is cached as the empty string, so later calls return it
				// without another lookup.
				if (SettingDictionary.ContainsKey(type.ToString()) == false)
				{
					lock (lockObj)
					{
						SettingDictionary.Add(type.ToString(), SettingResource.FindString(type.ToString()));
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure here, such as an ArgumentException from a duplicate Add, yields
				// empty instead of throwing.
				return string.Empty;
			}
			
			return SettingDictionary[type.ToString()];
		}

		private static void Add(SettingProvider.Setting setting)
		{
			try
			{
				// Exceptions are swallowed, so a failed prefetch leaves the key absent for
				// FindString to retry.
				if (SettingDictionary.ContainsKey(setting.ToString()) == false)
				{
					lock (lockObj)
					{
						SettingDictionary.Add(setting.ToString(), SettingResource.FindString(setting.ToString()));
					}
				}
			}
			catch (Exception ex)
			{
				
			}
			
		}
        
    }
}
