/*
 * Bindable theme entry that pairs a name with a preview image; each setter stores its value and
 * raises PropertyChanged with the property's name so that WPF bindings refresh.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace GamingCenter.CtrlDaulMonitor.Info
{
    class ThemeInfo : INotifyPropertyChanged
    {
        private string _themeName;
        private ImageSource _themeImage;

        public string ThemeName {

            get { return _themeName; }
            set { _themeName = value;RaisePropertyChanged("ThemeName"); }
        }

        public ImageSource ThemeImage
        {
            get { return _themeImage; }
            set { _themeImage = value; RaisePropertyChanged("ThemeImage"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public ThemeInfo(string _name, ImageSource _image)
        {
            this.ThemeName = _name;
            this.ThemeImage = _image;
        }
        private void RaisePropertyChanged(string propertyName)
        {
            // Copying the delegate to a local keeps a handler removed on another thread from
            // turning it null between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }


    }
}
