using System.Windows;
using System.Windows.Controls;

namespace DalteVel
{
    /// <summary>
    /// All hotkeys by type (filled by MainWindow.ReLoad_Page_ShowAll), over the pages.
    /// </summary>
    public partial class UC_Page_ShowAll : UserControl
    {
        public MainWindow _MainWindow = null;

        public UC_Page_ShowAll(MainWindow _MainWindow)
        {
            InitializeComponent();
            this._MainWindow = _MainWindow;
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            _MainWindow.Canvas_ShowAll.Children.Clear();
        }
    }
}
