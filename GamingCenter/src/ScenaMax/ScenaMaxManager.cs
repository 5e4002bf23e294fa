/*
 * Manages display color scenes by writing GDI gamma ramps to the desktop device context and by
 * setting panel brightness through Brightness. Init must run first: it seeds the default slider
 * sets, reads saved settings from isolated storage, captures the device ramp, and builds the fixed
 * ramps plus the custom ramp. ApplyScene then sends the selected scene to one Enable method.
 * Custom editing works on a working copy (_sliderValue and _rampUser); SaveCustomSetting commits
 * it to the static saved copy and LoadCustomSetting restores it from there. SaveUserSettings
 * writes the scene, slider sets and channel selection in the three-line format that
 * ParseUserSettings reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Globalization;
using System.Windows.Media.Animation;
using WMIHookFnLib;
using ScenaMax;

namespace GamingCenter.ScenaMax
{
    public class ScenaMaxManager
    {
        #region declaration

        /// <summary>
        /// The integer values are what the first line of the settings file stores, and ApplyScene
        /// maps each one to a single Enable method.
        /// </summary>
        public enum SceneSelection
        {
            STANDARD = 1,
            CINEMA = 2,
            EYECARE = 3,
            GAMING = 4,
            CUSTOM = 5,
        }
        private SceneSelection currentScene = SceneSelection.STANDARD;

        public SceneSelection CurrentScene
        {
            get { return currentScene; }
            set { currentScene = value; }
        }
        private SceneSelection preScene = SceneSelection.STANDARD;

        public SceneSelection previewScene
        {
            get { return preScene; }
            set { preScene = value; }
        }
        public bool isHdrEnabled;

        #region const / static value 

        /// <summary>
        /// Screen device context from GetDC(IntPtr.Zero), shared by every instance; zero means it
        /// has not been acquired yet, and GetGammaRamp and SetGammaRamp acquire it on demand.
        /// </summary>
        static internal IntPtr DesktopDC = IntPtr.Zero;

        /// <summary>
        /// Filled with an identity ramp by InitDefaultSetting, then overwritten with the device's
        /// ramp by InitDCAndGammaRamp.
        /// </summary>
        internal static GdiAPIs.RAMP RampInit = new GdiAPIs.RAMP(0);
        internal static GdiAPIs.RAMP rampCustom = new GdiAPIs.RAMP(0);
        internal static GdiAPIs.RAMP rampEyeCare = new GdiAPIs.RAMP(0);
        internal static GdiAPIs.RAMP rampGaming = new GdiAPIs.RAMP(0);
        private static GdiAPIs.RAMP rampStandard = new GdiAPIs.RAMP(0);
        internal static GdiAPIs.RAMP rampLowLight = new GdiAPIs.RAMP(0);
        private static GdiAPIs.RAMP rampCurrent = new GdiAPIs.RAMP(0);

        /// <summary>
        /// The integer values serve as indexes into _sliderValue and as the rgb argument of
        /// CalculateRamp: 0 writes all three channels, 1 to 3 write red, green or blue alone.
        /// </summary>
        public enum RGBSelection
        {
            NONE = -1,
            ALL = 0,
            RED,
            GREEN,
            BLUE,
        }

        /// <summary>
        /// Four slider sets indexed by RGBSelection, each holding gamma, contrast, brightness and
        /// level in that order; this is the uncommitted working copy.
        /// </summary>
        public List<double[]> _sliderValue = new List<double[]>();
        private const int ColorIndex = 4;

        internal static RGBSelection savedCustomRGBSelection = RGBSelection.ALL;
        /// <summary>
        /// Committed slider sets, in the same layout as _sliderValue; SaveUserSettings writes
        /// these, not the working copy.
        /// </summary>
        internal static List<double[]> savedCustomSliderValue = new List<double[]>();

        private static RGBSelection _rgbSelection = RGBSelection.NONE;

        /// <summary>
        /// Ramp computed from the working sliders; it becomes rampCustom only through
        /// SaveCustomSetting or Init.
        /// </summary>
        GdiAPIs.RAMP _rampUser = new GdiAPIs.RAMP(0);

        /// <summary>
        /// Last brightness seen by AdjustGamma for the standard and custom scenes; zero means none
        /// has been recorded, and ResetFactoryDefault and EnableCustomScene then leave brightness
        /// alone.
        /// </summary>
        int standardBrightness;
        int customBrightness;

        #endregion 

        #endregion 


        #region Public Method

        public void Close()
        {
            AdjustHdr.ClearUp();
        }

        public void SetScene(SceneSelection scene)
        {
            this.CurrentScene = scene;
        }

        public void SetPreviewScene(SceneSelection preScene)
        {
            this.previewScene = preScene;
        }

        /// <summary>
        /// A value outside the five defined scenes falls to the default branch and changes nothing.
        /// </summary>
        public void ApplyScene()
        {
            switch (CurrentScene)
            {
                case SceneSelection.STANDARD:
                    EnableStandardScene();
                    break;

                case SceneSelection.CINEMA:
                    EnableCinemaScene();
                    break;

                case SceneSelection.EYECARE:
                    EnableEyeCareScene();
                    break;

                case SceneSelection.GAMING:
                    EnableGamingScene();
                    break;

                case SceneSelection.CUSTOM:
                    EnableCustomScene();
                    break;


                default:
                    break;
            }
        }

        public void SetHDRGamma()
        {
            AdjustHdr.SetGamma();
        }

        /// <summary>
        /// Re-reads the device ramp, then, only while brightness control works, reacts to a
        /// brightness change: in the standard scene it swaps between the low-light and standard
        /// ramps, and in the custom scene it just records the new level.
        /// </summary>
        public void AdjustGamma()
        {
            GetGammaRamp(ref rampCurrent);

            if (Brightness.IsEnabled == true)
            {
                if (Brightness.GetBrightness())
                {
                    if ((CurrentScene == SceneSelection.STANDARD) &&
                        (previewScene == SceneSelection.STANDARD))
                    {
                        if (standardBrightness != Brightness.CurrentBrightness)
                        {
                            standardBrightness = Brightness.CurrentBrightness;
                            // Fraction of the highest available level; with a top level of 100 and
                            // a current value of 30 this is 0.3, below 0.4, so the low-light ramp
                            // is chosen.
                            double percentBrightness = (double)standardBrightness / (double)Brightness.BrightnessLevel[Brightness.BrightnessLevel.Length - 1];
                            if (percentBrightness < 0.4)
                            {
                                SetGammaRamp(ref rampLowLight);
                            }
                            else
                            {
                                SetGammaRamp(ref rampStandard);
                            }
                        }
                    }

                    // Covers the custom scene when no other preview is active, and any preview of
                    // the custom scene.
                    if ( ((CurrentScene == SceneSelection.CUSTOM) &&
                        (previewScene == SceneSelection.STANDARD))||
                        (previewScene == SceneSelection.CUSTOM) )
                    {
                        if (customBrightness != Brightness.CurrentBrightness)
                        {
                            customBrightness = Brightness.CurrentBrightness;
                        }
                    }


                }

            }
        }

        /// <summary>
        /// Order matters: the slider sets must exist before ParseUserSettings writes into them, the
        /// device context must exist before any ramp is set, and LoadCustomSetting needs the parsed
        /// values. Returns false only when the device context or its ramp cannot be read.
        /// </summary>
        public bool Init()
        {
            // basic value
            InitDefaultSetting();
            ParseUserSettings();

            // initialize Brightness
            if (!Brightness.InitBrightness())
            {
                Brightness.IsEnabled = false;
            }

            // initialize GammaRamp
            if (!InitDCAndGammaRamp()) return false;
            CreateDefaultRamp();
            // From here on rampCurrent shares RampInit's arrays.
            rampCurrent = RampInit;

            // generate gamma ramp
            CreateStaticRamp();
            AdjustHdr.InitData();
            CreateDynamicHdrRamp();

            // generate user ramp
            LoadCustomSetting();

            // Element copies, so rampCustom keeps its own arrays and later edits to _rampUser do
            // not reach it.
            Array.Copy(_rampUser.Red, rampCustom.Red, _rampUser.Red.Length);
            Array.Copy(_rampUser.Green, rampCustom.Green, _rampUser.Green.Length);
            Array.Copy(_rampUser.Blue, rampCustom.Blue, _rampUser.Blue.Length);

            return true;
        }

        void InitDefaultSetting()
        {
            for (int i = 0; i < 256; i++)
            {
                // Identity ramp: i = 0 gives 255, i = 128 gives 33023, and i = 255 gives 65535.
                RampInit.Red[i] = RampInit.Green[i] = RampInit.Blue[i] = (ushort)((i + 1) * 256 - 1);
            }
            // Appends four default sets (gamma 100, contrast, brightness and level 50), one per
            // RGBSelection index 0 to 3.
            for (int i = 0; i < 4; i++)
            {
                savedCustomSliderValue.Add(new double[] { 100, 50, 50, 50 });
            }
        }

        bool InitDCAndGammaRamp()
        {
            DesktopDC = User32APIs.GetDC(IntPtr.Zero);
            // Failure here makes Init return before any ramp is built.
            if (DesktopDC == IntPtr.Zero || GdiAPIs.GetDeviceGammaRamp(DesktopDC, ref RampInit) == false)
            {
                return false;
            }
            return true;
        }

        void ParseUserSettings()
        {
            try
            {
                int tmpCS = (int)SceneSelection.STANDARD, tmpRGB = 0;

                string tmpStr = "";
                IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetMachineStoreForAssembly();
                // OpenOrCreate means a first run reads an empty file, so the defaults from
                // InitDefaultSetting stay.
                using (StreamReader reader = new StreamReader(new IsolatedStorageFileStream("useriso", FileMode.OpenOrCreate, isolatedStorage)))
                {
                    if (reader != null)
                    {
                        tmpStr = reader.ReadToEnd();
                    }
                }

                if (!String.IsNullOrWhiteSpace(tmpStr) && (tmpStr.Split('\n').Length >= 3))
                {
                    string[] lines = tmpStr.Split('\n');
                    if (Int32.TryParse(lines[0], out tmpCS))
                    {
                        CurrentScene = (SceneSelection)tmpCS;
                    }

                    // Values are stored set by set, so set i occupies fields i*4 to i*4+3; for the
                    // green set (i = 2) these are fields 8 to 11. The trailing comma written by
                    // SaveUserSettings adds a seventeenth empty field.
                    if (!String.IsNullOrWhiteSpace(lines[1]) && (lines[1].Split(',').Length >= 4 * 4))
                    {
                        string[] sliderSettings = lines[1].Split(',');
                        for (int i = 0; i < 4; i++)
                        {
                            savedCustomSliderValue[i][0] = Double.Parse(sliderSettings[i * 4], CultureInfo.InvariantCulture);
                            savedCustomSliderValue[i][1] = Double.Parse(sliderSettings[i * 4 + 1], CultureInfo.InvariantCulture);
                            savedCustomSliderValue[i][2] = Double.Parse(sliderSettings[i * 4 + 2], CultureInfo.InvariantCulture);
                            savedCustomSliderValue[i][3] = Double.Parse(sliderSettings[i * 4 + 3], CultureInfo.InvariantCulture);
                        }
                    }

                    if (Int32.TryParse(lines[2], out tmpRGB))
                    {
                        savedCustomRGBSelection = (RGBSelection)tmpRGB;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception at any step ends parsing; values already parsed before it stay in
                // place and the rest keep their defaults.
                e.ToString();
            }
        }

        public void SaveUserSettings()
        {

            // save scenemax setting

            try
            {
                string tmpStr = "";

                // Builds exactly the three-line layout ParseUserSettings expects, with invariant
                // culture so decimal separators survive a locale change.
                tmpStr += ((int)CurrentScene).ToString() + '\n';

                for (int i = 0; i < 4; i++)
                {
                    tmpStr += savedCustomSliderValue[i][0].ToString(CultureInfo.InvariantCulture) + ',';
                    tmpStr += savedCustomSliderValue[i][1].ToString(CultureInfo.InvariantCulture) + ',';
                    tmpStr += savedCustomSliderValue[i][2].ToString(CultureInfo.InvariantCulture) + ',';
                    tmpStr += savedCustomSliderValue[i][3].ToString(CultureInfo.InvariantCulture) + ',';
                }
                tmpStr += '\n';

                tmpStr += ((int)savedCustomRGBSelection).ToString() + '\n';

                IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetMachineStoreForAssembly();

                // FileMode.Create truncates any earlier contents.
                using (StreamWriter writer = new StreamWriter(new IsolatedStorageFileStream("useriso", FileMode.Create, isolatedStorage)))
                {
                    // WriteLine adds another newline after the trailing one, so splitting yields
                    // more than three pieces, which the reader's length check allows.
                    writer.WriteLine(tmpStr);
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

        public void CreateDefaultRamp()
        {
            for (int i = 0; i < 256; i++)
            {
                // Both the standard and custom ramps start as the same identity ramp used for
                // RampInit.
                rampStandard.Red[i] = 
                rampStandard.Green[i] =
                rampStandard.Blue[i] = 
                rampCustom.Red[i] =
                rampCustom.Green[i] =
                rampCustom.Blue[i] = (ushort)((i + 1) * 256 - 1);
            }

            SceneDataProvider.ReadResourceRamp(ref rampLowLight, "lowlight");
        }

        public void CreateStaticRamp()
        {
            SceneDataProvider.ReadResourceRamp(ref rampEyeCare, "eyecare");
            for (int i = 0; i < rampEyeCare.Blue.Length; i++)
            {
                // Scales the blue channel to 80 percent, so an entry of 65535 becomes 52428.
                rampEyeCare.Blue[i] = (ushort)(rampEyeCare.Blue[i] * 0.8);
            }

            SceneDataProvider.ReadResourceRamp(ref rampGaming, "gaming");
        }

        public void CreateDynamicHdrRamp()
        {
            AdjustHdr.InitHdr();
        }

        public bool GetGammaRamp(ref GdiAPIs.RAMP ramp)
        {
            if (DesktopDC == IntPtr.Zero)
            {
                DesktopDC = User32APIs.GetDC(IntPtr.Zero);
            }
            // Returns the Win32 result; on failure the ramp passed in is not usable.
            return GdiAPIs.GetDeviceGammaRamp(DesktopDC, ref ramp);
        }

        public bool SetGammaRamp(ref GdiAPIs.RAMP ramp)
        {
            if (DesktopDC == IntPtr.Zero)
            {
                DesktopDC = User32APIs.GetDC(IntPtr.Zero);
            }
            return GdiAPIs.SetDeviceGammaRamp(DesktopDC, ref ramp);
        }

        public void ResetFactoryDefault()
        {
            DisableDynamicHdr();
            // rampCurrent now shares rampStandard's arrays rather than holding a copy.
            rampCurrent = rampStandard;
            SetGammaRamp(ref rampStandard);

            // Standard brightness is restored only if AdjustGamma has recorded one; below 40
            // percent of the top level the low-light ramp replaces the standard ramp just applied.
            if (Brightness.IsEnabled && (standardBrightness != 0))
            {
                Brightness.SetBrightness(standardBrightness);
                double percentBrightness = (double)standardBrightness / (double)Brightness.BrightnessLevel[Brightness.BrightnessLevel.Length - 1];
                if (percentBrightness < 0.4)
                {
                    rampCurrent = rampLowLight;
                    SetGammaRamp(ref rampLowLight);
                }
            }
        }

        public void EnableDynamicHdr()
        {
            // Only sets the flag; no ramp is written here.
            if (isHdrEnabled == false)
            {
                isHdrEnabled = true;
            }
        }

        public void DisableDynamicHdr()
        {
            if (isHdrEnabled == true)
            {
                isHdrEnabled = false;

                // The HDR index is reset only on a true to false transition, so repeated calls do
                // nothing.
                AdjustHdr.ResetIndex();
            }
        }


        public void EnableStandardScene()
        {
            DisableDynamicHdr();
            // ResetFactoryDefault also disables HDR; that second call is a no-op because the flag
            // is already false.
            ResetFactoryDefault();
        }

        public void EnableCinemaScene()
        {
            EnableDynamicHdr();
            if (Brightness.IsEnabled)
            {
                // Picks the level at 80 percent of the table; with 11 levels the index is
                // (int)(8.8 - 1) = 7.
                Brightness.SetBrightness(Brightness.BrightnessLevel[(int)(Brightness.BrightnessLevel.Length * 0.8 - 1)]);
            }
        }

        public void EnableEyeCareScene()
        {
            DisableDynamicHdr();

            SetGammaRamp(ref rampEyeCare);
            if (Brightness.IsEnabled)
            {
                // With 10 levels the index is (int)(5 - 1) = 4.
                Brightness.SetBrightness(Brightness.BrightnessLevel[(int)(Brightness.BrightnessLevel.Length * 0.5 - 1)]);
            }
        }

        public void EnableGamingScene()
        {
            DisableDynamicHdr();
            SetGammaRamp(ref rampGaming);
            if (Brightness.IsEnabled)
            {
                // The last entry is the highest level, as the 40 percent checks elsewhere also
                // assume.
                Brightness.SetBrightness(Brightness.BrightnessLevel[Brightness.BrightnessLevel.Length - 1]);
            }
        }

        public void EnableCustomScene()
        {
            DisableDynamicHdr();
            SetGammaRamp(ref rampCustom);
            if (Brightness.IsEnabled && (customBrightness != 0))
            {
                Brightness.SetBrightness(customBrightness);
            }
        }

        public void PreviewCustomScene()
        {
            // set custom scenario temporary,
            DisableDynamicHdr();
            if (Brightness.IsEnabled && (customBrightness != 0))
            {
                Brightness.SetBrightness(customBrightness);
            }

            // Discards unsaved working edits and recomputes _rampUser from the committed values
            // without writing it to the device.
            LoadCustomSetting();
        }

        public void SetPreviewCustomValue(double gamma, double contrast, double brightness, double level)
        {


            // All four sets get the same values whatever channel is selected, and no ramp is
            // computed.
            _sliderValue[0][0] = _sliderValue[1][0] = _sliderValue[2][0] = _sliderValue[3][0] = gamma;
            _sliderValue[0][1] = _sliderValue[1][1] = _sliderValue[2][1] = _sliderValue[3][1] = contrast;
            _sliderValue[0][2] = _sliderValue[1][2] = _sliderValue[2][2] = _sliderValue[3][2] = brightness;
            _sliderValue[0][3] = _sliderValue[1][3] = _sliderValue[2][3] = _sliderValue[3][3] = level;

        }

        public void SetPreviewCustomSelectionRGB(RGBSelection rgbSelect)
        {
            _rgbSelection = rgbSelect;
        }

        public RGBSelection GetPreviewCustomSelectionRGB()
        {
            return _rgbSelection;
        }

        public bool IsPreviewCustomSettingModified()
        {
            // Compares every value of all four sets; one difference from the committed copy counts
            // as modified.
            for (int i = 0; i < ColorIndex; i++)
            {
                for (int j = 0; j <4; j++)
                {
                    if (_sliderValue[i][j] != savedCustomSliderValue[i][j])
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        public void ApplyPreviewCustomSetting(double gamma, double contrast, double brightness, double level)
        {

            // With all channels selected, every set takes the same values and CalculateRamp writes
            // one curve to all three channels and to the device.
            if (_rgbSelection == RGBSelection.ALL)
            {

                _sliderValue[0][0] = _sliderValue[1][0] = _sliderValue[2][0] = _sliderValue[3][0] = gamma;
                _sliderValue[0][1] = _sliderValue[1][1] = _sliderValue[2][1] = _sliderValue[3][1] = contrast;
                _sliderValue[0][2] = _sliderValue[1][2] = _sliderValue[2][2] = _sliderValue[3][2] = brightness;
                _sliderValue[0][3] = _sliderValue[1][3] = _sliderValue[2][3] = _sliderValue[3][3] = level;
                CalculateRamp(ref _rampUser, gamma, contrast, brightness, level, (int)_rgbSelection, true);
            }
            else
            if (_rgbSelection != RGBSelection.NONE)
            {
                _sliderValue[(int)_rgbSelection][0] = gamma;
                _sliderValue[(int)_rgbSelection][1] = contrast;
                _sliderValue[(int)_rgbSelection][2] = brightness;
                _sliderValue[(int)_rgbSelection][3] = level;

                // Here only the selected channel's set and ramp channel change; NONE changes
                // nothing.
                CalculateRamp(ref _rampUser, gamma, contrast, brightness, level, (int)_rgbSelection, true);
            }

        }

        public void SaveCustomSetting()
        {
            // The ramp contents are copied, as RAMP holds arrays that a struct assignment would
            // share.
            Array.Copy(_rampUser.Red, rampCustom.Red, _rampUser.Red.Length);
            Array.Copy(_rampUser.Green, rampCustom.Green, _rampUser.Green.Length);
            Array.Copy(_rampUser.Blue, rampCustom.Blue, _rampUser.Blue.Length);

            // A fresh list of fresh arrays, so later working edits cannot alter the committed
            // copy.
            savedCustomSliderValue = new List<double[]>();

            foreach(var sliderSet in _sliderValue)
            {
                double[] line = new double[] { sliderSet[0], sliderSet[1], sliderSet[2], sliderSet[3] };
                savedCustomSliderValue.Add(line);
            }

            savedCustomRGBSelection = _rgbSelection;
        }

        public void LoadCustomSetting()
        {
            _sliderValue = new List<double[]>();
            foreach (var sliderSet in savedCustomSliderValue)
            {
                double[] line = new double[] { sliderSet[0], sliderSet[1], sliderSet[2], sliderSet[3] };
                _sliderValue.Add(line);
            }

            _rgbSelection = savedCustomRGBSelection;

            // Only the red, green and blue sets build the ramp; set 0 is not used for it here.
            CalculateRamp(ref _rampUser, _sliderValue[1][0], _sliderValue[1][1], _sliderValue[1][2], _sliderValue[1][3], 1, false);
            CalculateRamp(ref _rampUser, _sliderValue[2][0], _sliderValue[2][1], _sliderValue[2][2], _sliderValue[2][3], 2, false);
            CalculateRamp(ref _rampUser, _sliderValue[3][0], _sliderValue[3][1], _sliderValue[3][2], _sliderValue[3][3], 3, false);

            if ( (_rgbSelection == RGBSelection.NONE) )
            {
                // Leaves a usable selection when the saved one was NONE.
                _rgbSelection = RGBSelection.ALL;
            }
            
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Turns slider positions into a 256-entry curve for one channel or all of them: gamma is a
        /// percent, brightness an additive offset, contrast and level multipliers around 1 at the
        /// midpoint 50. Writes to the device only when isPreview is true.
        /// </summary>
        void CalculateRamp(ref GdiAPIs.RAMP ramp, double gamma, double contrast, double brightness, double level, int rgb, bool isPreview)
        {
            gamma = gamma / 100;
            // The offset is 1 at slider 50, not 0; slider 60 gives 1 + 0.1 * 65535 = 6554.5.
            brightness = 1 + (brightness - 50) / 100 * 65535;
            contrast = 1 + (contrast - 50) / 100;
            level = 1 + (level - 50) / 100;

            for (int i = 0; i < 256; i++)
            {
                double b;
                b = i * 256;
                // With all sliders at their defaults (gamma 100, others 50) and i = 128: 32768
                // becomes 32768.5 here, stays 32768.5 after contrast, becomes 32769.5 after the
                // offset, and is stored as 32769.
                b = (Math.Pow(b / 65535, 1 / gamma)) * 65535 + 0.5;
                b = ((b / 65535 - 0.5) * contrast + 0.5) * 65535;
                b = (b + brightness);
                b = b * level;
                switch (rgb)
                {
                    case 1:
                        // Clamping keeps the value within the ushort range before the cast, since
                        // the offset and multipliers can push it outside 0 to 65535.
                        ramp.Red[i] = (ushort)Math.Min(65535, Math.Max(0, b));
                        break;

                    case 2:
                        ramp.Green[i] = (ushort)Math.Min(65535, Math.Max(0, b));
                        break;

                    case 3:
                        ramp.Blue[i] = (ushort)Math.Min(65535, Math.Max(0, b));
                        break;
                    default:
                        ramp.Red[i] = ramp.Green[i] = ramp.Blue[i] = (ushort)Math.Min(65535, Math.Max(0, b));
                        break;
                }

            }


            if (isPreview)
            {
                // Writes the whole ramp, including channels not touched by this call.
                GdiAPIs.SetDeviceGammaRamp(DesktopDC, ref ramp);
            }
        }

        #endregion
    }
}
