using System.Windows.Controls;

namespace BeldaRia
{
    /// <summary>
    /// One benefit of registering, in the left-to-right layout.
    /// </summary>
    public partial class Benefit_Item : UserControl
    {
        public Benefit_Item()
        {
            InitializeComponent();
        }
    }
}
