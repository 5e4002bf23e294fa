/*
 * Holds one menu button's name, image path, checked state and visibility for data binding, along
 * with the page type it stands for. Each settable property raises PropertyChanged with its own
 * name when assigned, so a bound view redraws that field alone.
 */
using System.ComponentModel;
using System.Windows;

namespace GamingCenter
{
    /// <summary>
    /// One menu button. ToString gives the name, which the window uses as the page key.
    /// </summary>
    public class ControlInfoModel : INotifyPropertyChanged
    {
        private string name;
        private string controlImage;
        private bool isChecked;
        /// <summary>
        /// Buttons start visible because the constructor takes no visibility.
        /// </summary>
        private Visibility visibility = Visibility.Visible;

        public ControlInfoModel(string name, ControlInfo.ControlType type, string imagePath)
        {
            this.name = name;
            this.Type = type;
            this.controlImage = imagePath;
        }

        /// <summary>
        /// The private setter fixes the type at construction, while the name and image may still
        /// change afterwards.
        /// </summary>
        public ControlInfo.ControlType Type { get; private set; }

        public string Name
        {
            get { return name; }
            set
            {
                // The event fires on every assignment, even when the new name equals the old one.
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public string ControlImage
        {
            get { return controlImage; }
            set
            {
                controlImage = value;
                OnPropertyChanged("ControlImage");
            }
        }

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public Visibility Visibility
        {
            get { return visibility; }
            set
            {
                visibility = value;
                OnPropertyChanged("Visibility");
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The string passed in must match the property name exactly, or bound views will not
        /// refresh.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
