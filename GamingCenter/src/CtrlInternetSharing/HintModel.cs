/*
 * Keeps the visibility of the SSID and password hints, both hidden at start, and raises
 * PropertyChanged whenever either is assigned. SetHintVisibility sets both in one call.
 */
using System.ComponentModel;
using System.Windows;

namespace GamingCenter.CtrlInternetSharing
{
    /// <summary>
    /// Which input hint the sharing page shows: the SSID one, the password one, or none.
    /// </summary>
    class HintModel : INotifyPropertyChanged
    {
        private Visibility ssidHintVisibility = Visibility.Hidden;
        private Visibility passwordHintVisibility = Visibility.Hidden;

        public Visibility SSIDHintVisibility
        {
            get { return ssidHintVisibility; }
            set
            {
                ssidHintVisibility = value;
                RaisePropertyChanged("SSIDHintVisibility");
            }
        }

        public Visibility PasswordHintVisibility
        {
            get { return passwordHintVisibility; }
            set
            {
                passwordHintVisibility = value;
                RaisePropertyChanged("PasswordHintVisibility");
            }
        }

        /// <summary>
        /// For example, (true, false) shows the SSID hint and hides the password hint. False maps
        /// to Hidden rather than Collapsed, so a hidden hint keeps its layout space.
        /// </summary>
        public void SetHintVisibility(bool ssidHint, bool pwdHint)
        {
            SSIDHintVisibility = ssidHint ? Visibility.Visible : Visibility.Hidden;
            PasswordHintVisibility = pwdHint ? Visibility.Visible : Visibility.Hidden;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            // With no subscribers, the change is stored without raising an event.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
