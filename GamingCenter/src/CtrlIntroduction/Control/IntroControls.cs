/*
 * Builds the introduction pages of three features on one shared layout. The protected base
 * constructor stacks a large title over a wrapped description inside a 20-pixel margin, and each
 * subclass only chooses the two strings. MysticLightIntro and EZProfileIntro pass an empty
 * description, so their second text block is present but blank.
 */
using System.Windows;
using System.Windows.Controls;
using GamingCenter.MultiLanguage;

namespace GamingCenter.CtrlIntroduction.Control
{
    /// <summary>
    /// Introduction page of a feature: its title and description text.
    /// </summary>
    public class IntroControl : UserControl
    {
        protected IntroControl(string title, string description)
        {
            StackPanel panel = new StackPanel() { Margin = new Thickness(20) };
            panel.Children.Add(new TextBlock() { Text = title, FontSize = 20 });
            // Only the description wraps, so long text flows within the control's width while the
            // title stays on one line.
            panel.Children.Add(new TextBlock() { Text = description, TextWrapping = TextWrapping.Wrap });
            Content = panel;
        }
    }

    public class ScenaMaxIntro : IntroControl
    {
        public ScenaMaxIntro()
            : base(LanguageProvider.FindString(LanguageProvider.ResourceType.ScenaMaxHeader),
                   LanguageProvider.FindString(LanguageProvider.ResourceType.ScenaMaxDescription))
        {
        }
    }

    public class MysticLightIntro : IntroControl
    {
        public MysticLightIntro()
            : base(LanguageProvider.FindString(LanguageProvider.ResourceType.MenuLEDBar), string.Empty)
        {
        }
    }

    public class EZProfileIntro : IntroControl
    {
        public EZProfileIntro()
            : base(ControlInfo.GetName(ControlInfo.ControlType.DaulMonitor), string.Empty)
        {
        }
    }
}
