using System.Windows;
using System.Windows.Controls;

namespace DalteVel
{
    /// <summary>
    /// The list of all hotkeys beside the pages (filled by MainWindow.ReLoad_Page_List).
    /// </summary>
    public partial class UC_Page_Hotkeys_List : UserControl
    {
        public MainWindow _MainWindow = null;

        public UC_Page_Hotkeys_List(MainWindow _MainWindow)
        {
            InitializeComponent();
            this._MainWindow = _MainWindow;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires each time the control enters the visual tree, so the list is refilled
            // on every visit.
            _MainWindow.ReLoad_Page_List();
        }

        private void Button_ShowAll_Click(object sender, RoutedEventArgs e)
        {
            _MainWindow.ReLoad_Page_ShowAll();
            // Clearing first keeps the page from being added twice. An element can have only one
            // parent.
            _MainWindow.Canvas_ShowAll.Children.Clear();
            _MainWindow.Canvas_ShowAll.Children.Add(_MainWindow._UC_Page_ShowAll);
        }
    }
}
