using System.Globalization;
using System.Threading;

namespace BeldaRia
{
    /// <summary>
    /// Switches the language the reminder's texts are read in.
    /// </summary>
    public static class CulturesHelper
    {
        public static void ChangeCulture(CultureInfo culture)
        {
            Properties.Resources.Culture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }
    }
}
