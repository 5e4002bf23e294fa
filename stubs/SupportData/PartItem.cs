// Stand-in for the LED part records of the LED support library (SupportData): one lit part, its
// style lists and its colour, with the members its callers use.
using System.Collections.Generic;

namespace SupportData
{
    public class StyleSet
    {
        public bool IsEnabled { get; set; }
        public int SelectIndex { get; set; }
        public List<EnumStyle> Style { get; set; } = new List<EnumStyle>();
        public List<EnumLEDType> LEDType { get; set; } = new List<EnumLEDType>();
        public List<string> Text { get; set; } = new List<string>();
    }

    public class PartItem
    {
        public string ItemType { get; set; } = "";
        public string MainDevice { get; set; } = "";
        public string ShowName { get; set; } = "";
        public List<EnumChipest> Chipest { get; set; } = new List<EnumChipest>();
        public List<EnumDeviceName> DeviceName { get; set; } = new List<EnumDeviceName>();
        public int ControlByPELRAVEL { get; set; }
        public bool LEDEffect { get; set; }
        public bool ExtendEffects { get; set; }
        public bool ShowColorRGB { get; set; }
        public bool ColorRGBStatus { get; set; }
        public int GridViewSelectIndex { get; set; }
        /// <summary>
        /// Hue of the chosen colour in degrees on the palette circle; 0 is red.
        /// </summary>
        public double CurrentCircleR { get; set; }
        /// <summary>
        /// Lightness from 0 (black) to 1 (white); 0.5 gives the full colour.
        /// </summary>
        public double BrightnessOffest { get; set; } = 0.5;
        public int CurrentR { get; set; } = 255;
        public int CurrentG { get; set; }
        public int CurrentB { get; set; }
        public StyleSet Style { get; set; } = new StyleSet();
        public StyleSet MusicStyle { get; set; } = new StyleSet();
        public StyleSet ExtendStyle { get; set; } = new StyleSet();
    }

    public class DS300Item
    {
        public int LogoSwitch { get; set; }
        public int DPISwitch { get; set; }
        public int Intensity { get; set; }
        public int LightingEffects { get; set; }
    }
}
