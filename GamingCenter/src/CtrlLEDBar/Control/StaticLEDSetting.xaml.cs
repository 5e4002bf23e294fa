/*
 * Lets the user pick a static LED bar colour in a popup window, with two layouts chosen by the
 * chip type that LEDUtil reports. For a Fintek chip only a single colour picker is shown, and its
 * colour is stored through LEDBarSetting.SetSelectedColor. For other chips each LED number gets
 * its own colour, held in the bound LedNumColor collection and mirrored in
 * LEDBarSetting.LEDNumList. Stored colour changes are followed by SetMode(MODE_CONSTANT) and a
 * WM_SET_LEDBAR message with APPLY_ALL_SETTING, so the bar takes the new setting at once. Colours
 * move between the picker, the brushes and the saved list as strings.
 */
namespace GamingCenter.CtrlLEDBar.Control
{
    using LEDBarLibrary;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// StaticLEDSetting.xaml 的互動邏輯
    /// </summary>
    public partial class StaticLEDSetting : Window, System.ComponentModel.INotifyPropertyChanged
    {
        private const string CHIP_TYPE_FINTEK = "Fintek";
        private const int MODE_CONSTANT = 1;
        private const int WM_SET_LEDBAR = 1195;
        private const int APPLY_ALL_SETTING = 1;

        /// <summary>
        /// Per-LED entries shown in the list. Setting a new collection raises PropertyChanged so
        /// bindings switch to it; this works because DataContext is the window itself.
        /// </summary>
        public ObservableCollection<ViewModel> LedNumColor
        {
            get
            {
                return _lednumcolor;
            }
            set
            {
                _lednumcolor = value;
                RaisePropertyChanged("LedNumColor");
            }
        }
        /// <summary>
        /// The entry that the colour picker currently edits. It stays null until Select_led finds a
        /// match, and Color_changed does nothing while it is null.
        /// </summary>
        public ViewModel SelectedColor
        {
            get
            {
                return _selectedcolor;
            }
            set
            {
                _selectedcolor = value;
                RaisePropertyChanged("SelectedColor");
            }
        }

        private ObservableCollection<ViewModel> _lednumcolor;
        private ViewModel _selectedcolor;
        /// <summary>
        /// Copy of the saved select-all flag, read once in Init. Later toggles go straight to
        /// LEDBarSetting and do not update this field.
        /// </summary>
        private bool LedselectAll;
        /// <summary>
        /// LED number whose colour the picker writes when select-all is off, as a string that
        /// matches a radio button Tag and a LEDNumList key.
        /// </summary>
        private string Ledselcetion = "";
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public StaticLEDSetting()
        {
            this.InitializeComponent();
            this.DataContext = this;

            // Fintek path: hides the per-LED panel and shrinks the window to fit the single
            // picker.
            if (LEDUtil.GetChipType() == CHIP_TYPE_FINTEK)
            {
                this.StaticPanel.Visibility = System.Windows.Visibility.Collapsed;
                // The final true subscribes even to mouse-up events that are already marked
                // handled, so saving still runs when the picker handles the click itself.
                this.Static_Single_picker.AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(this.Single_picker_MouseLeftButtonUp), true);
                this.Height = 126;
                System.Windows.Media.Color selectedcolor;

                // When no colour was saved, the default colour is used instead, and either way it
                // is applied straight away below.
                if (!LEDBarSetting.GetSelectedColor(out selectedcolor))
                {
                    selectedcolor = LEDBarSetting.GetDefaultColor();
                }

                this.Static_Single_picker.SelectedColour = selectedcolor;
                LEDBarSetting.SetMode(MODE_CONSTANT);
                MsgSender.Send(WM_SET_LEDBAR, APPLY_ALL_SETTING);
            }
            else
            {
                // Per-LED path for other chips. The collection must exist before Init runs,
                // because LoadLedNumber reads its Count.
                this.StaticSingleColorPanel.Visibility = System.Windows.Visibility.Collapsed;
                this.LedNumColor = new ObservableCollection<ViewModel>();
                this.Static_picker.AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(this.picker_MouseLeftButtonUp), true);
                this.Init();
            }
        }

        private void Init()
        {
            string lednumber;
            
            // SyncLEDNumList runs before LoadLedNumber, which then loads and reads
            // LEDBarSetting.LEDNumList to fill the entries.
            LEDBarSetting.SyncLEDNumList();
            this.LoadLedNumber();

            lednumber = LEDBarSetting.GetLedNum().ToString();
            this.Ledselcetion = lednumber;
            this.LedselectAll = LEDBarSetting.GetLedSelectAll();

            // A stored LED number of 0 checks the first button. Otherwise the button whose Tag
            // equals the number is checked, so 3 checks the button tagged "3".
            if (lednumber == "0")
            {
                this.Led1.IsChecked = true;
            }
            else
            {
                foreach (RadioButton led in this.StaticPanel.Children.OfType<RadioButton>())
                {
                    if (lednumber == led.Tag.ToString())
                    {
                        led.IsChecked = true;
                    }
                }
            }

            // Restores the select-all toggle when it was saved as on.
            if (this.LedselectAll)
            {
                this.LEDSetAll.IsChecked = true;
            }

            LEDBarSetting.SetMode(MODE_CONSTANT);
            MsgSender.Send(WM_SET_LEDBAR, APPLY_ALL_SETTING);
        }

        /// <summary>
        /// Keeps the popup in front: whenever it loses activation, it sets Topmost and takes
        /// activation back.
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            this.Topmost = true;
            this.Activate();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException when the left button is not pressed.
            // Exceptions are caught so that a failed drag just leaves the window in place.
            try
            {
                this.DragMove();
            }
            catch (InvalidOperationException)
            {
                // do nothing
            }
            catch (Exception)
            {
                // do nothing
            }
        }

        /// <summary>
        /// Live preview while the picker value changes. It recolours the selected entry's brush, or
        /// every entry's brush when select-all is checked, without saving; saving happens on
        /// mouse-up in picker_MouseLeftButtonUp.
        /// </summary>
        private void Color_changed(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            BrushConverter converter;
            System.Windows.Media.SolidColorBrush colorbrush;
            Color color;

            if (this.SelectedColor == null)
            {
                return;
            }

            converter = new BrushConverter();

            color = this.Static_picker.SelectedColour;
            // The colour becomes a brush through its string form, such as #FFFF0000 for opaque
            // red.
            colorbrush = (System.Windows.Media.SolidColorBrush)converter.ConvertFromString(color.ToString());

            if (this.LEDSetAll.IsChecked.GetValueOrDefault() && this.LEDSetAll.IsChecked.HasValue)
            {
                foreach (ViewModel LedNumColor in this.LedNumColor)
                {
                    LedNumColor.Ledcolor = colorbrush;
                }
            }
            else
            {
                this.SelectedColor.Ledcolor = colorbrush;
            }
        }

        /// <summary>
        /// Makes the entry whose Lednumber equals the button Tag the current one, then loads its
        /// colour into the picker. With no match, SelectedColor and Ledselcetion keep their old
        /// values, and SetLedNumber still stores them.
        /// </summary>
        private void Select_led(object sender, RoutedEventArgs e)
        {
            RadioButton selected = sender as RadioButton;
            IEnumerable<ViewModel> ledselect;

            ledselect = from lednum in this.LedNumColor
                        where lednum.Lednumber == selected.Tag.ToString()
                        select lednum;

            foreach (ViewModel led in ledselect)
            {
                this.SelectedColor = led;
                this.Ledselcetion = led.Lednumber;
                // The brush is turned back into a Color through its string form, because the
                // picker takes a Color.
                this.Static_picker.SelectedColour = (Color)ColorConverter.ConvertFromString(led.Ledcolor.ToString());
            }

            LEDBarSetting.SetLedNumber(this.Ledselcetion);
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Turning select-all on copies the picker colour into every entry and every LEDNumList
        /// key. It then locks the per-LED buttons and saves the list, the flag and the colour
        /// before applying.
        /// </summary>
        private void LEDSetAll_Checked(object sender, RoutedEventArgs e)
        {

            BrushConverter converter;
            converter = new BrushConverter();

            foreach (ViewModel lednum in this.LedNumColor)
            {
                lednum.Ledcolor = (System.Windows.Media.SolidColorBrush)converter.ConvertFromString(this.Static_picker.SelectedColour.ToString());
                LEDBarSetting.LEDNumList[lednum.Lednumber] = this.Static_picker.SelectedColour.ToString();
            }

            foreach (RadioButton led in this.StaticPanel.Children.OfType<RadioButton>())
            {
                led.IsEnabled = false;
            }

            LEDBarSetting.SaveLEDNumList();
            LEDBarSetting.SetLedSelectAll(true);
            LEDBarSetting.SetSelectedColor(this.Static_picker.SelectedColour);

            LEDBarSetting.SetMode(MODE_CONSTANT);
            MsgSender.Send(WM_SET_LEDBAR, APPLY_ALL_SETTING);
        }

        /// <summary>
        /// Turning select-all off reloads the saved per-LED colours and unlocks the buttons. It
        /// then reselects the remembered LED so the picker shows that LED's colour again.
        /// </summary>
        private void LEDSetAll_Unchecked(object sender, RoutedEventArgs e)
        {
            this.LoadLedNumber();

            foreach (RadioButton led in this.StaticPanel.Children.OfType<RadioButton>())
            {
                led.IsEnabled = true;
            }

            foreach (RadioButton led in this.StaticPanel.Children.OfType<RadioButton>())
            {
                if (this.Ledselcetion == led.Tag.ToString())
                {
                    // Called directly with a null event argument, which Select_led never reads; it
                    // uses only the sender.
                    Select_led(led, null);
                }
            }

            LEDBarSetting.SetLedSelectAll(false);

            LEDBarSetting.SetMode(MODE_CONSTANT);
            MsgSender.Send(WM_SET_LEDBAR, APPLY_ALL_SETTING);
        }

        /// <summary>
        /// Saves the colour when the mouse is released on the picker. With select-all on, it writes
        /// every key plus the selected colour; otherwise it writes only the key in Ledselcetion.
        /// </summary>
        private void picker_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.LEDSetAll.IsChecked.GetValueOrDefault() && this.LEDSetAll.IsChecked.HasValue)
            {
                foreach (ViewModel LedNumColor in this.LedNumColor)
                {
                    LEDBarSetting.LEDNumList[LedNumColor.Lednumber] = this.Static_picker.SelectedColour.ToString();
                }

                LEDBarSetting.SetSelectedColor(this.Static_picker.SelectedColour);
            }
            else
            {
                LEDBarSetting.LEDNumList[this.Ledselcetion] = this.Static_picker.SelectedColour.ToString();
            }

            LEDBarSetting.SaveLEDNumList();
            LEDBarSetting.SetMode(MODE_CONSTANT);
            MsgSender.Send(WM_SET_LEDBAR, APPLY_ALL_SETTING);
        }

        /// <summary>
        /// Fintek path: stores the single picker colour and applies it.
        /// </summary>
        private void Single_picker_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LEDBarSetting.SetSelectedColor(this.Static_Single_picker.SelectedColour);

            LEDBarSetting.SetMode(MODE_CONSTANT);
            MsgSender.Send(WM_SET_LEDBAR, APPLY_ALL_SETTING);
        }

        /// <summary>
        /// Loads LEDNumList and copies it into LedNumColor. On the first call it adds one entry per
        /// key, in list order. Later calls only replace brushes, treating each key as a 1-based
        /// position, so key "3" updates LedNumColor[2].
        /// </summary>
        private void LoadLedNumber()
        {
            int index;
            BrushConverter converter;

            LEDBarSetting.LoadLEDNumList();

            if (this.LedNumColor.Count > 0)
            {
                converter = new BrushConverter();
                foreach (KeyValuePair<string, string> led in LEDBarSetting.LEDNumList)
                {
                    index = Convert.ToInt32(led.Key) - 1;
                    this.LedNumColor[index].Ledcolor = (System.Windows.Media.SolidColorBrush)converter.ConvertFromString(led.Value);
                }
            }
            else
            {
                converter = new BrushConverter();
                foreach (KeyValuePair<string, string> led in LEDBarSetting.LEDNumList)
                {
                    ViewModel data = new ViewModel();
                    data.Lednumber = led.Key;
                    data.Ledcolor = (System.Windows.Media.SolidColorBrush)converter.ConvertFromString(led.Value);
                    this.LedNumColor.Add(data);
                }
            }
        }

        /// <summary>
        /// Places the popup at fixed offsets from the main window's top-left corner. The Fintek
        /// layout uses a top offset of 308 instead of 151.
        /// </summary>
        private void OnInitialized(object sender, EventArgs e)
        {
            Application myapp = Application.Current;
            Window Mw = myapp.MainWindow;

            if (LEDUtil.GetChipType() == CHIP_TYPE_FINTEK)
            {
                this.Left = Mw.Left + 497;
                this.Top = Mw.Top + 308;
            }
            else
            {
                this.Left = Mw.Left + 497;
                this.Top = Mw.Top + 151;
            }
        }

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// One LED entry in the list: its number as a string key and the brush that shows its colour.
    /// Both setters raise PropertyChanged so bound items redraw.
    /// </summary>
    public class ViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        public string Lednumber
        {
            get
            {
                return _lednumber;
            }
            set
            {
                _lednumber = value;
                RaisePropertyChanged("Lednumber");
            }
        }
        public SolidColorBrush Ledcolor
        {
            get
            {
                return _ledcolor;
            }
            set
            {
                _ledcolor = value;
                RaisePropertyChanged("Ledcolor");
            }
        }
        private string _lednumber;
        private SolidColorBrush _ledcolor;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
