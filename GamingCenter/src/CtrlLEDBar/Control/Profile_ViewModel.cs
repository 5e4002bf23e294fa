/*
 * Holds one LED bar profile's settings (a mode as both text and LEDBarMsg.Mode value, start and
 * stop colors, a time, a current run time and a module number) as properties that views can bind
 * to. Each setter stores the new value and then calls RaisePropertyChanged with the property's
 * name, so subscribers reread it.
 */
using LEDBarLibrary;

namespace GamingCenter.CtrlLEDBar.Control
{
    public class Profile_ViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Kept apart from Selected_Mode; this class never syncs the text and the enum value.
        /// </summary>
        private string led_mode;
        private LEDBarMsg.Mode _selected_mode;
        /// <summary>
        /// Both color pickers are created up front, so Startcolor and Stopcolor are never null
        /// unless a setter assigns null.
        /// </summary>
        private CustomColorPicker _startcolor=new CustomColorPicker();
        private CustomColorPicker _stopcolor=new CustomColorPicker();
        
        private int _time;
        private int _current_run_time;
        private int _moduleumber;

        public string LED_Mode
        {
            get { return led_mode; }
            set
            {
                // There is no equality check, so assigning the same text still raises
                // PropertyChanged.
                led_mode = value;
                this.RaisePropertyChanged("LED_Mode");
            }

        }

        public LEDBarMsg.Mode Selected_Mode
        {
            get { return _selected_mode; }
            set
            {
                _selected_mode = value;
                this.RaisePropertyChanged("Selected_Mode");
            }
        }
        public CustomColorPicker Startcolor//選中的顏色
        {
            get { return _startcolor; }
            set
            {
                _startcolor = value;
                this.RaisePropertyChanged("Startcolor");
            }
        }
        public CustomColorPicker Stopcolor//選中的顏色
        {
            get { return _stopcolor; }
            set
            {
                _stopcolor = value;
                this.RaisePropertyChanged("Stopcolor");
            }
        }
        public int Time
        {
            get { return _time; }
            set
            {
                _time = value;
                this.RaisePropertyChanged("Time");
            }

        }
        
        public int CurrentRunTime
        {
            get { return _current_run_time; }
            set
            {
                _current_run_time = value;
                this.RaisePropertyChanged("CurrentRunTime");
            }

        }

        public int ModuleNumber
        {
            get { return _moduleumber; }
            set
            {
                _moduleumber = value;
                this.RaisePropertyChanged("ModuleNumber");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The name passed must match the property name exactly, or bound listeners will not
        /// refresh that property.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, so this check skips raising it.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }

        }
    }
}
