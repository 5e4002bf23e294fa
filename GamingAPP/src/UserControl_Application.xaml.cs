/*
 * Code-behind for a user control that only loads its XAML and holds a public integer application
 * ID, starting at zero.
 */
using System.Windows;
using System.Windows.Controls;

namespace Gaming_APP
{
    /// <summary>
    /// UserControl_Application.xaml 的互動邏輯
    /// </summary>
    public partial class UserControl_Application : UserControl
    {
        public int iAppID = 0;
        
       
        public UserControl_Application()
        {
            InitializeComponent();
        }
    }
}
