/*
 * Loads Resource\Setting\<language>.xaml into the application's merged resources and reads string
 * values from application resources. IsDefault stays true until that merge succeeds.
 */
using System;

using System.Resources;
using System.Windows;


namespace GamingCenter.MultiLanguage
{
	class SettingResource
	{

		private const string FileExtention = ".xaml";
		private const string ResourceFolderPath = @"Resource\Setting\";

		private static bool IsDefaultSetting = true;

		public static bool IsDefault
		{
			get
			{
				return IsDefaultSetting;
			}
		}

		/// <summary>
		/// Returns false for English or no language, when the existence probe fails, or when this
		/// second load throws. On success it merges the dictionary and clears IsDefaultSetting; for
		/// example, "de" loads Resource\Setting\de.xaml.
		/// </summary>
		public static bool Init()
		{
			if (LanguageResource.LanguageName == "en" || string.IsNullOrEmpty(LanguageResource.LanguageName))
				return false;
			if (IsResourceExist(LanguageResource.LanguageName) == false)
				return false;
			
				ResourceDictionary targetResource = new ResourceDictionary();
			try
			{
				targetResource.Source = new Uri(ResourceFolderPath + LanguageResource.LanguageName + FileExtention, UriKind.Relative);
				if (targetResource.Source != null)
				{
					Application.Current.Resources.MergedDictionaries.Add(targetResource);
					IsDefaultSetting = false;
				}
			}
			catch (Exception ex)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Assigning Source loads and parses the dictionary, so any exception counts as missing;
		/// Init therefore loads the file twice.
		/// </summary>
		private static bool IsResourceExist(string filename)
		{
			bool isExist = true;
			try
			{
				ResourceDictionary targetResource = new ResourceDictionary();
				targetResource.Source = new Uri(ResourceFolderPath + filename + FileExtention, UriKind.Relative);
			}
			catch (Exception ex)
			{
				isExist = false;
			}
			return isExist;
		}

		/// <summary>
		/// Returns empty both for a missing key and for a resource that isn't a string, because the
		/// failed cast falls into the general catch.
		/// </summary>
		public static string FindString(string data)
		{
			string str = string.Empty;
			try
			{
				str = (string)Application.Current.FindResource(data);
			}
			catch (System.Windows.ResourceReferenceKeyNotFoundException ex2)
			{
			}
			catch (Exception ex)
			{

			}

			
			return str;
		}
    }
}
