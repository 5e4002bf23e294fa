using System.Windows;
using System.Windows.Controls;

namespace BeldaRia
{
    /// <summary>
    /// Overlay telling the user there is no Internet connection. MainWindow only shows it; it
    /// hides itself again (Hidden, which is what MainWindow checks before showing it).
    /// </summary>
    public partial class No_Internet_Warning_Pop : UserControl
    {
        public No_Internet_Warning_Pop()
        {
            InitializeComponent();
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
        }
    }
}
