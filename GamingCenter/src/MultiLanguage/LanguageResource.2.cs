/*
 * Picks a language resource dictionary from the current culture and merges it into the application
 * resources, then looks up strings from them. Init tries the full culture name, then the
 * two-letter language, then "en"; for example "fr-CA" falls back to "fr", then "en". Init must run
 * before FindString can return translated text. Any load failure is swallowed.
 */
using System;
using System.Windows;

namespace GamingCenter.MultiLanguage
{
    class LanguageResource
    {
        public static string LanguageName { get; private set; }
        public const string DefaultLanguageName = "en";

        private const string FileExtention = ".xaml";
        private const string ResourceFolderPath = "Resource\\Language\\";

        public static void Init()
        {
            System.Globalization.CultureInfo cultrue = System.Globalization.CultureInfo.CurrentCulture;

            LanguageName = cultrue.Name;
            if (!IsResourceExist(LanguageName))
            {
                LanguageName = cultrue.TwoLetterISOLanguageName;

                if (!IsResourceExist(LanguageName))
                {
                    LanguageName = DefaultLanguageName;
                }
            }

            ResourceDictionary rd = new ResourceDictionary();

            try
            {
                // A failure here is swallowed, so no dictionary is merged and every FindString
                // call then returns an empty string.
                rd.Source = new Uri(ResourceFolderPath + LanguageName + FileExtention, UriKind.Relative);
                if (rd.Source != null)
                {
                    Application.Current.Resources.MergedDictionaries.Add(rd);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Checks existence by actually loading the dictionary: a resource that cannot be found
        /// makes setting Source throw. A successful check therefore loads the file once more in
        /// Init.
        /// </summary>
        private static bool IsResourceExist(string filename)
        {
            bool isExist = true;

            try
            {
                ResourceDictionary rd = new ResourceDictionary();
                rd.Source = new Uri(ResourceFolderPath + filename + FileExtention, UriKind.Relative);
            }
            catch (Exception)
            {
                isExist = false;
            }

            return isExist;
        }
        /// <summary>
        /// Returns an empty string when the key is missing, when the resource is not a string, or
        /// when no application is running. The view then shows blank text rather than failing.
        /// </summary>
        public static string FindString(string data)
        {
            string result = string.Empty;
            try
            {
                result = (string)Application.Current.FindResource(data);
            }
            catch (System.Windows.ResourceReferenceKeyNotFoundException)
            {
            }
            catch (Exception)
            {
                
            }

            return result;
        }
    }
}
