/*
 * A user control that shows launch shortcuts for three companion applications and forwards
 * overclocking mode requests. Each shortcut panel is visible only when its executable exists on
 * disk, and the first panel also needs a listed model. That check runs at construction and again
 * on every Select. Hovering a shortcut button fills a popup with localized text and a preview
 * image, placed above or below depending on where the pointer entered, and the MouseLeave handler
 * closes it. Clicks pass a path to VGAOCSetting, which launches only files that exist.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GamingCenter.CtrlVGA_OC.Helper;
using GamingCenter.Interface;
using GamingCenter.MultiLanguage;

namespace GamingCenter.CtrlVGA_OC.Control
{
    /// <summary>
    /// VGA_OCControl.xaml 的互動邏輯
    /// </summary>
    public partial class VGA_OCControl : UserControl, IControl, IVGA_OC
    {
        /// <summary>
        /// Pack URIs into this assembly's resources for the three preview images shown in the
        /// popup.
        /// </summary>
        private readonly string GamingAppPreview = "pack://application:,,,/GamingCenter;component/CtrlVGA_OC/Resource/Image/GamingApp.png";
        private readonly string XSplitPreview = "pack://application:,,,/GamingCenter;component/CtrlVGA_OC/Resource/Image/XSplit.png";
        private readonly string DragonEyePreview = "pack://application:,,,/GamingCenter;component/CtrlVGA_OC/Resource/Image/DragonEye.png";

        public VGA_OCControl()
        {
            InitializeComponent();
            UpdateUI_Control();
        }

        public void Select()
        {
            UpdateUI_Control();
        }

        public void Unselect()
        {
        }

        public void Close()
        {
        }

        /// <summary>
        /// Reached through CtrlHelper.SetOC once this control is registered. VGAOCSetting ignores a
        /// mode string that matches none of its three mode names.
        /// </summary>
        public void SetOC(string mode)
        {
            VGAOCSetting.ApplyOCMode(mode);
        }

        private void UpdateUI_Control()
        {
            // Shown only when the current model name is in the gaming-app list and the app file
            // exists.
            if (CheckSupport.IsShowGamingAPP(AppSetting.CurrentModeName))
            {
                GamingAppPanel.Visibility = Visibility.Visible;
            }
            else
            {
                GamingAppPanel.Visibility = Visibility.Collapsed;
            }

            // CheckXSplitExist can also switch its stored path to the fallback location. Running
            // it here means the click handler later launches the copy that was found.
            if (VGAOCSetting.CheckXSplitExist())
            {
                XSplitPanel.Visibility = Visibility.Visible;
            }
            else
            {
                XSplitPanel.Visibility = Visibility.Collapsed;
            }

            if (VGAOCSetting.CheckDragonEyeExist())
            {
                DragonEyePanel.Visibility = Visibility.Visible;
            }
            else
            {
                DragonEyePanel.Visibility = Visibility.Collapsed;
            }
        }

        private void UpdateUI_LayoutSetting()
        {
        }

        private void GamingAppShortcutBtn_Click(object sender, RoutedEventArgs e)
        {
            VGAOCSetting.LaunchApp(VGAOCSetting.GamingAppPath);

            // Looks the window up by its title and moves it to the top of the z-order without
            // moving or resizing it.
            VGAOCSetting.SetWindowOnTop("PELRAVEL Gaming APP");
        }

        private void XSplitShortcutBtn_Click(object sender, RoutedEventArgs e)
        {
            VGAOCSetting.LaunchApp(VGAOCSetting.XSplitPath);
        }

        private void DragonEyeShortcutBtn_Click(object sender, RoutedEventArgs e)
        {
            VGAOCSetting.LaunchApp(VGAOCSetting.DragonEyePath);
        }

        /// <summary>
        /// Shared by the shortcut buttons. Each button's Tag should hold one of the names handled
        /// in ChangeAppIntroduction. The pointer position is taken relative to ButtonPanel so that
        /// ChangeIntroBackground can pick the row.
        /// </summary>
        private void ShortcutBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            var btn = sender as Button;

            var p = e.GetPosition(ButtonPanel);

            ChangeIntroBackground(p.X, p.Y);

            ChangeAppIntroduction(btn.Tag.ToString());

            PopupIntro.IsOpen = true;
        }

        private void ChangeAppIntroduction(string AppName)
        {
            var intro1 = string.Empty;
            var intro2 = string.Empty;

            // An unknown name leaves both intro strings empty and keeps the previous image.
            // IntroName still shows the raw tag.
            switch (AppName)
            {
                case "GamingApp":
                    intro1 = LanguageProvider.FindString(LanguageProvider.ResourceType.VGA_OCIntro1);
                    intro2 = LanguageProvider.FindString(LanguageProvider.ResourceType.VGA_OCIntro2);
                    IntroImage.Source = new BitmapImage(new Uri(GamingAppPreview));
                    break;
                case "XSplit":
                    intro1 = LanguageProvider.FindString(LanguageProvider.ResourceType.XSplitIntro2);
                    IntroImage.Source = new BitmapImage(new Uri(XSplitPreview));
                    break;
                case "DragonEye":
                    intro1 = LanguageProvider.FindString(LanguageProvider.ResourceType.DragonEyeIntro);
                    IntroImage.Source = new BitmapImage(new Uri(DragonEyePreview));
                    break;
            }

            IntroName.Text = AppName;
            // Entries that set only intro1 end with a trailing newline, because intro2 stays
            // empty.
            IntroText.Text = intro1 + "\n" + intro2;
        }

        private void ChangeIntroBackground(double x, double y)
        {
            // Example: entering at y = 150 inside ButtonPanel anchors the popup to the top target
            // with a 245 top margin, and y = 300 uses the bottom target with 449. At exactly 203
            // neither branch runs, so the previous placement stays.
            if (y < 203)
            {
                PopupIntro.Margin = new Thickness(0, 245, 0, 0);
                PopupIntro.PlacementTarget = TopPopupPlacementTarget;
            }
            else if (y > 203)
            {
                PopupIntro.Margin = new Thickness(0, 449, 0, 0);
                PopupIntro.PlacementTarget = BottomPopupPlacementTarget;
            }
        }

        private void GamingAppShortcutBtn_MouseLeave(object sender, MouseEventArgs e)
        {
            PopupIntro.IsOpen = false;
        }
    }
}
