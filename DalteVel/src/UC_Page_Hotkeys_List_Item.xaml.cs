using System.Windows.Controls;

namespace DalteVel
{
    /// <summary>
    /// One row of the hotkey lists: type, hotkey, what it does.
    /// </summary>
    public partial class UC_Page_Hotkeys_List_Item : UserControl
    {
        public MainWindow _MainWindow = null;

        public UC_Page_Hotkeys_List_Item(MainWindow _MainWindow)
        {
            InitializeComponent();
            this._MainWindow = _MainWindow;
        }
    }
}
