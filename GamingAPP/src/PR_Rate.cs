using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Gaming_APP
{
    /// <summary>
    /// The rate panel of the mouse polling-rate test: PR_Test writes the moves counted in the last
    /// second into m_PR_Value.
    /// </summary>
    public class PR_Rate : UserControl
    {
        public TextBlock m_PR_Value = new TextBlock() { FontSize = 36, Foreground = Brushes.White, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Text = "0" };

        public PR_Rate()
        {
            Background = Brushes.Black;
            Content = m_PR_Value;
        }
    }
}
