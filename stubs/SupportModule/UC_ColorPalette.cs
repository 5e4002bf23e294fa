// Stand-in for the colour palette control of the support library (SupportModule). It keeps the
// members its callers use: a hue (degrees) and lightness picked with two sliders, the RGB entry
// switch and a colour-set index for the grid modes, and shows the new and the applied choice.
using System.Windows.Controls;

namespace SupportModule
{
    public enum EnumColorGridViewData
    {
        RainbowStatic,
        SpeedyStatic,
        WaterColorStatic,
        WaterColorDynamic,
        WaterColorColorful,
        WaterColorBlastOff,
        WaterColorStarlit
    }

    public class UC_ColorPalette : UserControl
    {
        private readonly TextBlock TextBlock_Mode = new TextBlock();
        private readonly Slider Slider_Hue = new Slider { Minimum = 0, Maximum = 360 };
        private readonly Slider Slider_Brightness = new Slider { Minimum = 0, Maximum = 1 };
        private readonly CheckBox CheckBox_RGB = new CheckBox { Content = "RGB" };
        private readonly ComboBox ComboBox_Grid = new ComboBox();
        private readonly TextBlock TextBlock_New = new TextBlock();
        private readonly TextBlock TextBlock_Current = new TextBlock();
        private string sNewText = "New";
        private string sCurrentText = "Current";

        public UC_ColorPalette()
        {
            for (int i = 1; i <= 8; i++)
                ComboBox_Grid.Items.Add(i.ToString());
            StackPanel panel = new StackPanel();
            panel.Children.Add(TextBlock_Mode);
            panel.Children.Add(Slider_Hue);
            panel.Children.Add(Slider_Brightness);
            panel.Children.Add(CheckBox_RGB);
            panel.Children.Add(ComboBox_Grid);
            panel.Children.Add(TextBlock_New);
            panel.Children.Add(TextBlock_Current);
            Content = panel;
            Slider_Hue.ValueChanged += (s, e) => ShowNew();
            Slider_Brightness.ValueChanged += (s, e) => ShowNew();
            SetColorData(true, 0, 0.5, false, false);
        }

        public double CurrentCircleR
        {
            get { return Slider_Hue.Value; }
            set { Slider_Hue.Value = value; }
        }

        public double BrightnessOffest
        {
            get { return Slider_Brightness.Value; }
            set { Slider_Brightness.Value = value; }
        }

        public bool ShowColorRGB
        {
            get { return CheckBox_RGB.Visibility == System.Windows.Visibility.Visible; }
            set { CheckBox_RGB.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed; }
        }

        public bool ColorRGBStatus
        {
            get { return CheckBox_RGB.IsChecked == true; }
            set { CheckBox_RGB.IsChecked = value; }
        }

        public int GridViewSelectIndex
        {
            get { return ComboBox_Grid.SelectedIndex; }
            set { ComboBox_Grid.SelectedIndex = value; }
        }

        /// <summary>
        /// Single-colour mode: the sliders pick the colour; bDynamic marks an animated effect.
        /// </summary>
        public void SetColorData(bool bDynamic, double circleR, double brightness, bool showRGB, bool rgbStatus)
        {
            TextBlock_Mode.Text = bDynamic ? "Dynamic" : "Static";
            Slider_Hue.Visibility = Slider_Brightness.Visibility = System.Windows.Visibility.Visible;
            ComboBox_Grid.Visibility = System.Windows.Visibility.Collapsed;
            CurrentCircleR = circleR;
            BrightnessOffest = brightness;
            ShowColorRGB = showRGB;
            ColorRGBStatus = rgbStatus;
        }

        /// <summary>
        /// Colour-set mode: one of the sets of the given grid is picked instead of a colour.
        /// </summary>
        public void SetColorData(EnumColorGridViewData gridData, bool bDynamic, int index)
        {
            TextBlock_Mode.Text = gridData + (bDynamic ? " (dynamic)" : "");
            Slider_Hue.Visibility = Slider_Brightness.Visibility = System.Windows.Visibility.Collapsed;
            ComboBox_Grid.Visibility = System.Windows.Visibility.Visible;
            ShowColorRGB = false;
            GridViewSelectIndex = index;
        }

        public void SetColorText(string newText, string currentText)
        {
            sNewText = newText;
            sCurrentText = currentText;
            ShowNew();
            UpdateColorView();
        }

        /// <summary>
        /// The current choice becomes the applied one.
        /// </summary>
        public void UpdateColorView()
        {
            TextBlock_Current.Text = sCurrentText + ": " + Describe();
        }

        private void ShowNew()
        {
            TextBlock_New.Text = sNewText + ": " + Describe();
        }

        private string Describe()
        {
            return ComboBox_Grid.Visibility == System.Windows.Visibility.Visible
                ? "set " + (GridViewSelectIndex + 1)
                : string.Format("hue {0:0}, lightness {1:0.00}", CurrentCircleR, BrightnessOffest);
        }
    }
}
