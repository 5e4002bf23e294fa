/*
 * Shows a preview for a picture mode by making one of two preview grids visible and building the
 * caption from language resources. The constructor and ChangeImage both go through UpdateUI, so
 * the same type always gives the same grids.
 */
namespace GamingCenter.ScenaMax.Control
{
    using GamingCenter.MultiLanguage;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    ///     ShowImageControl.xaml 的互動邏輯
    /// </summary>
    public partial class ShowImageControl : UserControl
    {
        #region Enum

        public enum ImageType
        {
            None = 0,
            Gaming = 1,
            Eyecare = 2
        }

        #endregion Enum

        #region Constructor

        public ShowImageControl(ImageType type)
        {
            InitializeComponent();
            UpdateUI(type);
        }

        #endregion Constructor

        #region Public

        public void ChangeImage(ImageType type)
        {
            UpdateUI(type);
        }

        #endregion Public

        #region Private

        /// <summary>
        ///     Update UI
        /// </summary>
        /// <param name="type">image type</param>
        private void UpdateUI(ImageType type)
        {
            switch (type)
            {
                case ImageType.Eyecare:
                    // The eyecare caption is the movie-mode text followed by the reduce-blue-light
                    // text in brackets, in the form "A (B)".
                    lbPreview.Content = LanguageProvider.FindString(LanguageProvider.ResourceType.ScenaMaxPersonalMovieModeEffect) +
                                        " (" + LanguageProvider.FindString(LanguageProvider.ResourceType.ScenaMaxPersonalReduceBlueLight) + ")";
                    gdEyecare.Visibility = Visibility.Visible;
                    gdGaming.Visibility = Visibility.Hidden;
                    break;

                case ImageType.Gaming:
                    lbPreview.Content = LanguageProvider.FindString(LanguageProvider.ResourceType.ScenaMaxPersonalMovieModeEffect);
                    gdEyecare.Visibility = Visibility.Hidden;
                    gdGaming.Visibility = Visibility.Visible;
                    break;

                // None, and any value outside the enum, hide both grids and leave the caption
                // unchanged.
                case ImageType.None:
                default:
                    gdEyecare.Visibility = Visibility.Hidden;
                    gdGaming.Visibility = Visibility.Hidden;
                    break;
            }
        }

        #endregion Private
    }
}
