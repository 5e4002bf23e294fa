using System.Windows.Controls;

namespace BeldaRia
{
    /// <summary>
    /// One benefit of registering, in the right-to-left layout (Arabic, Hebrew).
    /// </summary>
    public partial class Benefit_Item1 : UserControl
    {
        public Benefit_Item1()
        {
            InitializeComponent();
        }
    }
}
