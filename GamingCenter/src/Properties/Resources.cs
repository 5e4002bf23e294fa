namespace GamingCenter.Properties
{
    /// <summary>
    /// The program's embedded resources.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// The tray icon, embedded from Properties/Dragoon_Gaming_Center.ico.
        /// </summary>
        internal static System.Drawing.Icon Dragoon_Gaming_Center
        {
            get
            {
                using (System.IO.Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("GamingCenter.Properties.Dragoon_Gaming_Center.ico"))
                {
                    return new System.Drawing.Icon(stream);
                }
            }
        }
    }
}
