using System.Windows;
using System.Windows.Controls;

namespace Gaming_APP
{
    /// <summary>
    /// On/off switch of the VR and Zero Frozr windows. A user toggle raises CheckBox_Switch's
    /// Checked event in both directions, with bSwitch already holding the new state; SetSwitch
    /// changes the state from code and raises nothing.
    /// </summary>
    public class UserControl_SwitchOnOff : UserControl
    {
        /// <summary>
        /// Its own Checked and Unchecked are not raised by state changes; a toggle raises Checked.
        /// </summary>
        private class SwitchCheckBox : CheckBox
        {
            protected override void OnToggle()
            {
                IsChecked = IsChecked != true;
                RaiseEvent(new RoutedEventArgs(CheckedEvent, this));
            }

            protected override void OnChecked(RoutedEventArgs e)
            {
            }

            protected override void OnUnchecked(RoutedEventArgs e)
            {
            }
        }

        public CheckBox CheckBox_Switch = new SwitchCheckBox() { Width = 82, Height = 36 };
        /// <summary>
        /// The window's display scaling; the switch itself is scaled with the window's Viewbox.
        /// </summary>
        public double dScaling = 1;

        public UserControl_SwitchOnOff(bool bInitial)
        {
            Content = CheckBox_Switch;
            SetSwitch(bInitial);
        }

        public bool bSwitch
        {
            get { return CheckBox_Switch.IsChecked == true; }
        }

        public void SetSwitch(bool bOn)
        {
            CheckBox_Switch.IsChecked = bOn;
        }
    }
}
