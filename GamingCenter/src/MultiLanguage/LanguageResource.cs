/*
 * Chooses the UI language from the current culture and merges the matching XAML resource
 * dictionary into the application's resources. FindString searches those resources by key, so it
 * finds language strings only after Init has merged the dictionary.
 */
using System;
using System.Globalization;
using System.Windows;

namespace GamingCenter.MultiLanguage
{
    internal class LanguageResource
    {
        // Default Language
        public const string DefaultLanguageName = "en";
        private const string FileExtention = ".xaml";
        /// <summary>
        /// Relative path. A file name is formed as this folder, then the language name, then the
        /// extension.
        /// </summary>
        private const string ResourceFolderPath = @"Resource\Language\";

        public static string LanguageName
        {
            get;
            private set;
        }

        #region public Method

        public static void Init()
        {
            CultureInfo cultureInfo = CultureInfo.CurrentCulture;

            // Example: the culture zh-TW first tries Resource\Language\zh-TW.xaml, then zh.xaml,
            // then en.xaml.
            LanguageName = cultureInfo.Name;

            if (!IsResourceExist(LanguageName))
            {
                LanguageName = cultureInfo.TwoLetterISOLanguageName;

                if (!IsResourceExist(LanguageName))
                {
                    LanguageName = DefaultLanguageName;
                }
            }

            ResourceDictionary resourceDictionary = new ResourceDictionary();
            try
            {
                // If even the chosen file fails to load, the error is swallowed and no language
                // dictionary is merged.
                resourceDictionary.Source = new Uri(ResourceFolderPath + LanguageName + FileExtention, UriKind.Relative);
                if (resourceDictionary.Source != null)
                {
                    Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion public Method

        #region Private Method

        /// <summary>
        /// Existence is tested by actually loading the dictionary. Setting Source loads the file
        /// and throws if it cannot be found or read.
        /// </summary>
        private static bool IsResourceExist(string filename)
        {
            bool isSuccess = true;

            try
            {
                ResourceDictionary resourceDictionary = new ResourceDictionary();
                resourceDictionary.Source = new Uri(ResourceFolderPath + filename + FileExtention, UriKind.Relative);
            }
            catch (Exception)
            {
                isSuccess = false;
            }
            return isSuccess;
        }

        public static string FindString(string data)
        {
            string ss = string.Empty;

            try
            {
                // A missing key and a value that is not a string both end in a catch, so the
                // method returns the empty string.
                ss = (string)Application.Current.FindResource(data);
            }
            catch (ResourceReferenceKeyNotFoundException)
            {
            }
            catch (Exception)
            {
            }

            return ss;
        }

        #endregion Private Method
    }
}
