/*
 * Holds a theme's name and preview image for data binding. Each setter stores the value, then
 * raises PropertyChanged with the property's name so a bound view refreshes that one value.
 */
using System.ComponentModel;
using System.Windows.Media;
using Media = System.Windows.Media;

namespace GamingCenter.CtrlDaulMonitor.Info
{
    class ThemeInfo:INotifyPropertyChanged
    {
        private string themeName;
        private ImageSource themeImage;

        public string ThemeName
        {
            set
            {
                themeName = value;
                RaisePropertyChanged("ThemeName");
            }
            get
            {
                return themeName;
            }
        }

        public ImageSource  ThemeImage
        {
            set
            {
                themeImage = value;
                RaisePropertyChanged("ThemeImage");
            }
            get
            {
                 return themeImage;
                
            }
        }

        public ThemeInfo(string _name,ImageSource _image)
        {
            // Assigning through the properties rather than the fields raises PropertyChanged. No
            // handler can be subscribed while the constructor runs, so these events reach nobody.
            ThemeName = _name;
            ThemeImage = _image;
        }

        /// <summary>
        /// 當相關數值改變時，此事件會通知 View 來更新
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 告知 View 有哪個數值需要被更新
        /// </summary>
        /// <param name="propertyName"></param>
        private void RaisePropertyChanged(string propertyName)
        {
            // Raising is skipped when no handler has subscribed, since invoking a null delegate
            // would throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
