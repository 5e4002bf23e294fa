/*
 * Accepts only 8 to 15 ASCII letters or digits with at least one of each, so abc12345 passes while
 * 12345678 and abcdefgh fail; null returns false.
 */
using System;
using System.Text.RegularExpressions;

namespace GamingCenter.CtrlInternetSharing
{
    class RegValidation
    {
        public static bool IsValidPassword(string passwordStr)
        {
            bool isValid = false;
            string regexStr = "(?!^[0-9]*$)(?!^[a-zA-Z]*$)^([a-zA-Z0-9]{8,15})$";

            Regex regularExp = new Regex(regexStr, RegexOptions.CultureInvariant);

            try
            {
                isValid = regularExp.IsMatch(passwordStr);
            }
            catch (Exception)
            {
            }

            return isValid;
        }
    }
}
