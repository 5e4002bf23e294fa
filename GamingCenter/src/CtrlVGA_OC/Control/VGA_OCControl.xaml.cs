/*
 * Hosts the graphics overclocking panel: it applies a chosen mode and offers shortcut buttons for
 * two external programs. The constructor builds the visual tree, reveals each shortcut button only
 * when its model check or install check passes, and applies a title width taken from settings.
 * Clicking a shortcut launches that program through VGAOCSetting. Hovering over a button fills two
 * intro text blocks with localized strings for that program. SetOC passes a mode name straight to
 * VGAOCSetting.
 */
using GamingCenter.CtrlVGA_OC.Helper;
using GamingCenter.Interface;
using GamingCenter.MultiLanguage;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GamingCenter.CtrlVGA_OC.Control
{
    /// <summary>
    /// Interaction logic for VGA_OCControl.xaml
    /// </summary>
    public partial class VGA_OCControl : System.Windows.Controls.UserControl, IControl, IVGA_OC
    {
        public VGA_OCControl()
        {
            // Must run first, because the update methods below use the named elements it creates.
            InitializeComponent();

            UpdateUI_Control();
            UpdateUI_LayoutSetting();
        }


        public void Select()
        {

        }
        public void Unselect()
        {

        }
        public void Close()
        {
        }
        /// <summary>
        /// Hands the mode name on unchanged; an unknown mode or a missing program makes the call do
        /// nothing.
        /// </summary>
        public void SetOC(string mode)
        {
            VGAOCSetting.ApplyOCMode(mode);
        }

        /// <summary>
        /// This only ever sets the buttons to Visible and never hides them. The install check can
        /// also redirect VGAOCSetting.XSplitPath to the other Program Files folder, and the later
        /// click relies on that.
        /// </summary>
        private void UpdateUI_Control()
        {
            if (CheckSupport.IsShowGamingAPP(AppSetting.CurrentModeName))
            {
                GamingAppShortcutBtn.Visibility = System.Windows.Visibility.Visible;
            }
            if (VGAOCSetting.CheckXSplitExist())
            {
                XSplitShortcutBtn.Visibility = System.Windows.Visibility.Visible;
            }
        }
        private void UpdateUI_LayoutSetting()
        {
            string widthData = SettingProvider.FindString(SettingProvider.Setting.UtilityTitleWidth);
            if (!widthData.Equals(string.Empty))
            {
                double width = Convert.ToDouble(widthData);
                VGA_OCTitle.Width = width;
                widthData = string.Empty;
            }
        }


        private void GamingAppShortcutBtn_Click(object sender, RoutedEventArgs e)
        {
            VGAOCSetting.LaunchApp(VGAOCSetting.GamingAppPath);
        }

        private void XSplitShortcutBtn_Click(object sender, RoutedEventArgs e)
        {
            VGAOCSetting.LaunchApp(VGAOCSetting.XSplitPath);
        }

        private void GamingAppShortcutBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            ChangeAppIntroText("GamingApp");
        }

        private void XSplitShortcutBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            ChangeAppIntroText("XSplit");
        }

        /// <summary>
        /// An unrecognised name falls to the default case and clears both intro lines, because the
        /// empty strings are still assigned below.
        /// </summary>
        private void ChangeAppIntroText(string AppName)
        {
            string introText1 = string.Empty;
            string introText2 = string.Empty;

            switch (AppName)
            {
                case "GamingApp":
                    introText1 = LanguageProvider.FindString(LanguageProvider.ResourceType.VGA_OCIntro1);
                    introText2 = LanguageProvider.FindString(LanguageProvider.ResourceType.VGA_OCIntro2);
                    break;
                case "XSplit":
                    introText1 = LanguageProvider.FindString(LanguageProvider.ResourceType.XSplitIntro1);
                    introText2 = LanguageProvider.FindString(LanguageProvider.ResourceType.XSplitIntro2);
                    break;
                default:
                    break;
            }
            
            VGA_OCIntroText1.Text = introText1;
            VGA_OCIntroText2.Text = introText2;
        }

    }
}
