/*
 * Provides a window for building a custom display gamma ramp from four sliders (gamma, contrast,
 * brightness, level), either for all channels at once or for red, green or blue alone. Each slider
 * change is saved in a per-row working copy of the values, turned into 256-entry ramp arrays by
 * CalculateRamp, and pushed to the desktop device context at once as a live preview. Apply copies
 * the working values, selection and ramp into the shared App fields. Cancel, and closing the
 * window, reload those saved App values, which previews them again, and only hide the window, so
 * the same instance is reused.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Gaming_APP {
	/// <summary>
	/// UserDefine.xaml 的互動邏輯
	/// </summary>
	public partial class UserDefine : Window {

		private	App							App_Content										=	null;
		/// <summary>
		/// Set while RadioButton_RGB_Click loads a row into the sliders, so the ValueChanged events
		/// from those writes don't store values or recompute the ramp halfway through.
		/// </summary>
		private	bool						isInColorChange									=	false;
		private	Gdi32dll.RAMP				_rampUser										=	new Gdi32dll.RAMP(0);
		/// <summary>
		/// Static, so every UserDefine instance shares it; its int value indexes _sliderValue and
		/// picks the channel in CalculateRamp.
		/// </summary>
		private	static RGBSelection			_rgbSelection									=	RGBSelection.NONE;
		/// <summary>
		/// Working copy of four rows, each holding gamma, contrast, brightness and level in that
		/// order; rows 1 to 3 feed red, green and blue.
		/// </summary>
		private	List<double[]>				_sliderValue									=	new List<double[]>();
		/// <summary>
		/// These four flags record which selector is checked, so MouseLeave can restore the checked
		/// or the normal image.
		/// </summary>
		private	bool						bAllCheck										=	false;
		private	bool						bRedCheck										=	false;
		private	bool						bGreenCheck										=	false;
		private	bool						bBlueCheck										=	false;

		public	UserDefine(App App_Content) {
			this.App_Content = App_Content;
			InitializeComponent();
			Microsoft.Win32.SystemEvents.DisplaySettingsChanged +=SystemEvents_DisplaySettingsChanged;
			// These ranges cap level at a multiplier of 0.83 to 1.17 and brightness at an offset
			// of about -11796 to +11797 after the mapping in CalculateRamp.
			Slider_Level.Minimum = 33.0;
			Slider_Level.Maximum = 67.0;
			Slider_Brightness.Minimum = 32.0;
			Slider_Brightness.Maximum = 68.0;
			TextBlock_All.MouseEnter += TextBlock_All_MouseEnter;
			TextBlock_All.MouseLeave += TextBlock_All_MouseLeave;
			TextBlock_All.MouseLeftButtonDown += TextBlock_All_MouseLeftButtonDown;
			TextBlock_All.MouseLeftButtonUp += TextBlock_All_MouseLeftButtonUp;
			TextBlock_Red.MouseEnter += TextBlock_All_MouseEnter;
			TextBlock_Red.MouseLeave += TextBlock_All_MouseLeave;
			TextBlock_Red.MouseLeftButtonDown += TextBlock_All_MouseLeftButtonDown;
			TextBlock_Red.MouseLeftButtonUp += TextBlock_All_MouseLeftButtonUp;
			TextBlock_Green.MouseEnter += TextBlock_All_MouseEnter;
			TextBlock_Green.MouseLeave += TextBlock_All_MouseLeave;
			TextBlock_Green.MouseLeftButtonDown += TextBlock_All_MouseLeftButtonDown;
			TextBlock_Green.MouseLeftButtonUp += TextBlock_All_MouseLeftButtonUp;
			TextBlock_Blue.MouseEnter += TextBlock_All_MouseEnter;
			TextBlock_Blue.MouseLeave += TextBlock_All_MouseLeave;
			TextBlock_Blue.MouseLeftButtonDown += TextBlock_All_MouseLeftButtonDown;
			TextBlock_Blue.MouseLeftButtonUp += TextBlock_All_MouseLeftButtonUp;
			TextBlock_Rest.MouseEnter +=TextBlock_Rest_MouseEnter;
			TextBlock_Rest.MouseLeave += TextBlock_Rest_MouseLeave;
			TextBlock_Rest.MouseLeftButtonDown += TextBlock_Rest_MouseLeftButtonDown;
			TextBlock_Rest.MouseLeftButtonUp += TextBlock_Rest_MouseLeftButtonUp;
			TextBlock_Apply.MouseEnter += TextBlock_Rest_MouseEnter;
			TextBlock_Apply.MouseLeave += TextBlock_Rest_MouseLeave;
			TextBlock_Apply.MouseLeftButtonDown += TextBlock_Rest_MouseLeftButtonDown;
			TextBlock_Apply.MouseLeftButtonUp += TextBlock_Rest_MouseLeftButtonUp;
			TextBlock_Cancel.MouseEnter += TextBlock_Rest_MouseEnter;
			TextBlock_Cancel.MouseLeave += TextBlock_Rest_MouseLeave;
			TextBlock_Cancel.MouseLeftButtonDown += TextBlock_Rest_MouseLeftButtonDown;
			TextBlock_Cancel.MouseLeftButtonUp += TextBlock_Rest_MouseLeftButtonUp;
			// Loads without preview, so opening the window doesn't change the screen and the
			// sliders keep their XAML values until a selector is clicked.
			loadUserDefine(false);
			// Publishes the ramp just rebuilt from the saved values into App.rampCustom.
			App.rampCustom = this._rampUser;
			bAllCheck = true;
			SetUIBtnStatus(TextBlock_All, "apply_down.png");
		}

		private void DisplayChangeUpdateUISize() {
			App.GetResolutionAndDpi(this);
			// Example: a view width of 400 at dScaling 1.25 gives 400 × 1.25 × 2 = 1000.
			MainViewBox.Width = App.UserDefineWindowViewSize.Width * App.dScaling * 2;
			MainViewBox.Height = App.UserDefineWindowViewSize.Height * App.dScaling * 2;
			this.Width = MainViewBox.Width;
			this.Height = MainViewBox.Height;
		}

		void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e) {
			DisplayChangeUpdateUISize();
		}

		private void ThumbTop_Move(object sender, MouseButtonEventArgs e) {
			// WPF allows DragMove only while the left mouse button is down, so this must stay on a
			// button-down event.
			this.DragMove();
		}

		internal void loadUserDefine(bool enableFunction) {
			// A new list of copied arrays, so slider edits don't change App.customSliderValue
			// until Apply copies them back; App.customSliderValue needs at least four rows of four
			// values.
			_sliderValue = new List<double[]>();
			foreach (double[] item in App.customSliderValue) {
				double[] temp = new double[] { item[0], item[1], item[2], item[3] };
				_sliderValue.Add(temp);
			}
			_rgbSelection = App.customRGBSelection;
			// The ramp is rebuilt one channel at a time from rows 1 to 3, with preview off, so
			// nothing reaches the screen here.
			CalculateRamp(ref _rampUser, _sliderValue[1][0], _sliderValue[1][1], _sliderValue[1][2], _sliderValue[1][3], Convert.ToInt32(RGBSelection.RED), false);
			CalculateRamp(ref _rampUser, _sliderValue[2][0], _sliderValue[2][1], _sliderValue[2][2], _sliderValue[2][3], Convert.ToInt32(RGBSelection.GREEN), false);
			CalculateRamp(ref _rampUser, _sliderValue[3][0], _sliderValue[3][1], _sliderValue[3][2], _sliderValue[3][3], Convert.ToInt32(RGBSelection.BLUE), false);
			if (_rgbSelection == RGBSelection.NONE) _rgbSelection = RGBSelection.ALL;
			// With enableFunction set, reselecting the button loads its row into the sliders and
			// previews it, which puts the saved ramp back on screen after Cancel.
			if (enableFunction) {
				if (_rgbSelection == RGBSelection.ALL) { RadioButton_RGB_Click(TextBlock_All); } else if (_rgbSelection == RGBSelection.RED) { RadioButton_RGB_Click(TextBlock_Red); } else if (_rgbSelection == RGBSelection.GREEN) { RadioButton_RGB_Click(TextBlock_Green); } else if (_rgbSelection == RGBSelection.BLUE) { RadioButton_RGB_Click(TextBlock_Blue); }
			}
		}

		// 計算色彩裡阿普
		internal void CalculateRamp(ref Gdi32dll.RAMP ramp, double gamma, double contrast, double brightness, double level, int rgb, bool isPreview) {
			// Maps slider values to factors: gamma 100 gives an exponent of 1.0, and contrast or
			// level 50 gives a factor of 1.0.
			gamma /= 100;
			// Brightness becomes an additive offset: 50 gives 1, and 68 gives 1 + 0.18 × 65535 ≈
			// 11797.3.
			brightness = 1 + (brightness - 50) / 100 * 65535;
			contrast = 1 + (contrast - 50) / 100;
			level = 1 + (level - 50) / 100;
			for (int i = 0; i < 256; i++) {
				// Each 8-bit input index is scaled to the 16-bit range, then passes through gamma,
				// contrast around the midpoint, brightness offset and level scaling, and is
				// clamped to 0..65535.
				double value = (i * 256);
				// Trace for i = 128 with neutral settings: 32768 → 32768.5 after gamma, the same
				// after contrast, 32769.5 after the offset of 1, so 32769 after truncation.
				value = (double)(Math.Pow(value / 65535.0, 1.0 / gamma) * 65535.0 + 0.5);
				value = ((value / 65535.0 - 0.5) * contrast + 0.5) * 65535.0;
				value = 	value +brightness;
				value *= level;
				switch (rgb) {
					case 1: ramp.Red[i] = (UInt16)Math.Min(65535.0, Math.Max(0.0, value)); break;
					case 2: ramp.Green[i] = (UInt16)Math.Min(65535.0, Math.Max(0.0, value)); break;
					case 3: ramp.Blue[i] = (UInt16)Math.Min(65535.0, Math.Max(0.0, value)); break;
					// Any channel value other than 1 to 3 writes the same curve to all three
					// arrays.
					default: ramp.Red[i] = ramp.Green[i] = ramp.Blue[i] = (UInt16)Math.Min(65535.0, Math.Max(0.0, value)); break;
				}
			}
			// Preview writes the ramp straight to the desktop device context, so each slider move
			// changes the screen at once.
			if (isPreview) Gdi32dll.SetDeviceGammaRamp(App.DesktopDC, ref ramp);
		}

		private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
			sliderValueChanged();
		}

		private void sliderValueChanged() {
			// Skips work while RadioButton_RGB_Click is copying a stored row into the sliders.
			if (isInColorChange) return;
			if (_rgbSelection == RGBSelection.ALL) {
				// In ALL mode every row gets the same values, so picking a single channel
				// afterwards starts from what was set for all.
				this._sliderValue[0][0] = this._sliderValue[1][0] = this._sliderValue[2][0] = this._sliderValue[3][0] = Slider_Gamma.Value;
				this._sliderValue[0][1] = this._sliderValue[1][1] = this._sliderValue[2][1] = this._sliderValue[3][1] = Slider_Contrast.Value;
				this._sliderValue[0][2] = this._sliderValue[1][2] = this._sliderValue[2][2] = this._sliderValue[3][2] = Slider_Brightness.Value;
				this._sliderValue[0][3] = this._sliderValue[1][3] = this._sliderValue[2][3] = this._sliderValue[3][3] = Slider_Level.Value;
				CalculateRamp(ref _rampUser, Slider_Gamma.Value, Slider_Contrast.Value, Slider_Brightness.Value, Slider_Level.Value, Convert.ToInt32(_rgbSelection), true);
			} else if (_rgbSelection != RGBSelection.NONE) {
				// For a single channel only its own row changes, and CalculateRamp rewrites only
				// that channel's array, leaving the others as they were.
				this._sliderValue[Convert.ToInt32(_rgbSelection)][0] = Slider_Gamma.Value;
				this._sliderValue[Convert.ToInt32(_rgbSelection)][1] = Slider_Contrast.Value;
				this._sliderValue[Convert.ToInt32(_rgbSelection)][2] = Slider_Brightness.Value;
				this._sliderValue[Convert.ToInt32(_rgbSelection)][3] = Slider_Level.Value;
				CalculateRamp(ref _rampUser, Slider_Gamma.Value, Slider_Contrast.Value, Slider_Brightness.Value, Slider_Level.Value, Convert.ToInt32(_rgbSelection), true);
			}
		}

		internal void InitValue() {
			// Each chained assignment sets the slider first, which fires ValueChanged and stores
			// that value under the current selection before the rows are overwritten.
			_sliderValue[0][0] = _sliderValue[1][0] = _sliderValue[2][0] = _sliderValue[3][0] = Slider_Gamma.Value = 100;
			_sliderValue[0][1] = _sliderValue[1][1] = _sliderValue[2][1] = _sliderValue[3][1] = Slider_Contrast.Value = 50;
			_sliderValue[0][2] = _sliderValue[1][2] = _sliderValue[2][2] = _sliderValue[3][2] = Slider_Brightness.Value = 50;
			_sliderValue[0][3] = _sliderValue[1][3] = _sliderValue[2][3] = _sliderValue[3][3] = Slider_Level.Value = 50;
			// Switching to ALL then previews the neutral values on every channel.
			RadioButton_RGB_Click(TextBlock_All);
		}

		internal void ApplayValue() {
			// Doesn't call SetDeviceGammaRamp; the ramp was already on screen from the preview.
			App.rampCustom = _rampUser;
			App.customSliderValue = new List<double[]>();
			foreach (double[] item in _sliderValue) {
				double[] temp = new double[] { item[0], item[1], item[2], item[3] };
				App.customSliderValue.Add(temp);
			}
			App.customRGBSelection = _rgbSelection;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e) {
			DisplayChangeUpdateUISize();
		}

		private void RadioButton_RGB_Click(TextBlock textblock) {
			isInColorChange = true;
			// The selector's Tag must hold an integer matching an RGBSelection value; int.Parse
			// throws otherwise.
			_rgbSelection = (RGBSelection)int.Parse(textblock.Tag.ToString());
			Slider_Gamma.Value = _sliderValue[Convert.ToInt32(_rgbSelection)][0];
			Slider_Contrast.Value = _sliderValue[Convert.ToInt32(_rgbSelection)][1];
			Slider_Brightness.Value = _sliderValue[Convert.ToInt32(_rgbSelection)][2];
			Slider_Level.Value = _sliderValue[Convert.ToInt32(_rgbSelection)][3];
			isInColorChange = false;
			// Called once after the flag is cleared, so the loaded row is stored and previewed in
			// a single pass.
			sliderValueChanged();
			// Selection state and images depend on the control's Name, so renaming a selector in
			// XAML breaks this chain.
			if (textblock.Name.Equals("TextBlock_All")) {
				bAllCheck = true;
				SetUIBtnStatus(TextBlock_All, "apply_down.png");
				bRedCheck = false;
				SetUIBtnStatus(TextBlock_Red, "btn_rgb_normal_red.png");
				bGreenCheck = false;
				SetUIBtnStatus(TextBlock_Green, "btn_rgb_normal_green.png");
				bBlueCheck = false;
				SetUIBtnStatus(TextBlock_Blue, "btn_rgb_normal_blue.png");
			}
			else if (textblock.Name.Equals("TextBlock_Red")) {
				bRedCheck = true;
				SetUIBtnStatus(TextBlock_Red, "btn_rgb_focused_red.png");
				bAllCheck = false;
				SetUIBtnStatus(TextBlock_All, "apply_default.png");
				bGreenCheck = false;
				SetUIBtnStatus(TextBlock_Green, "btn_rgb_normal_green.png");
				bBlueCheck = false;
				SetUIBtnStatus(TextBlock_Blue, "btn_rgb_normal_blue.png");
			}
			else if (textblock.Name.Equals("TextBlock_Green")) {
				bGreenCheck = true;
				SetUIBtnStatus(TextBlock_Green, "btn_rgb_focused_green.png");
				bAllCheck = false;
				SetUIBtnStatus(TextBlock_All, "apply_default.png");
				bRedCheck = false;
				SetUIBtnStatus(TextBlock_Red, "btn_rgb_normal_red.png");
				bBlueCheck = false;
				SetUIBtnStatus(TextBlock_Blue, "btn_rgb_normal_blue.png");
			}
			else if (textblock.Name.Equals("TextBlock_Blue")) {
				bBlueCheck = true;
				SetUIBtnStatus(TextBlock_Blue, "btn_rgb_focused_blue.png");
				bAllCheck = false;
				SetUIBtnStatus(TextBlock_All, "apply_default.png");
				bRedCheck = false;
				SetUIBtnStatus(TextBlock_Red, "btn_rgb_normal_red.png");
				bGreenCheck = false;
				SetUIBtnStatus(TextBlock_Green, "btn_rgb_normal_green.png");
			}
		}

		private void Button_Rest_Click() {
			InitValue();
		}

		private void Button_Apply_Click() {
			ApplayValue();
			// Hidden rather than closed, so the window and its state can be shown again.
			this.Visibility = Visibility.Hidden;
		}

		private void Button_Cancel_Click() {
			// Reloading with enableFunction true puts the saved ramp back on screen, undoing any
			// preview.
			loadUserDefine(true);
			this.Visibility = Visibility.Hidden;
		}


		/// <summary>
		/// Shared by the four channel selectors; the sender's Name picks the hover image.
		/// </summary>
		private void TextBlock_All_MouseEnter(object sender, MouseEventArgs e) {
			if (((TextBlock)sender).Name.Equals("TextBlock_All")) {			
				SetUIBtnStatus((TextBlock)sender, "apply_over.png");
			}
			else if (((TextBlock)sender).Name.Equals("TextBlock_Red")) {				
				SetUIBtnStatus((TextBlock)sender, "btn_rgb_over_red.png");
			}
			else if (((TextBlock)sender).Name.Equals("TextBlock_Green")) {				
				SetUIBtnStatus((TextBlock)sender, "btn_rgb_over_green.png");
			}
			else if (((TextBlock)sender).Name.Equals("TextBlock_Blue")) {				
				SetUIBtnStatus((TextBlock)sender, "btn_rgb_over_blue.png");
			}
		}
		/// <summary>
		/// Restores the checked image if this selector is the active one, otherwise the normal
		/// image.
		/// </summary>
		private void TextBlock_All_MouseLeave(object sender, MouseEventArgs e) {
			if (((TextBlock)sender).Name.Equals("TextBlock_All")) {
				if (bAllCheck) SetUIBtnStatus((TextBlock)sender, "apply_down.png");
				else SetUIBtnStatus((TextBlock)sender, "apply_default.png");
			}
			else if (((TextBlock)sender).Name.Equals("TextBlock_Red")) {
				if (bRedCheck) SetUIBtnStatus((TextBlock)sender, "btn_rgb_focused_red.png");
				else SetUIBtnStatus((TextBlock)sender, "btn_rgb_normal_red.png");
			}
			else if (((TextBlock)sender).Name.Equals("TextBlock_Green")) {
				if (bGreenCheck) SetUIBtnStatus((TextBlock)sender, "btn_rgb_focused_green.png");
				else SetUIBtnStatus((TextBlock)sender, "btn_rgb_normal_green.png");
			}
			else if (((TextBlock)sender).Name.Equals("TextBlock_Blue")) {
				if (bBlueCheck) SetUIBtnStatus((TextBlock)sender, "btn_rgb_focused_blue.png");
				else SetUIBtnStatus((TextBlock)sender, "btn_rgb_normal_blue.png");
			}
		}
		/// <summary>
		/// Shows the pressed image only; the selection changes on button-up.
		/// </summary>
		private void TextBlock_All_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			if (((TextBlock)sender).Name.Equals("TextBlock_All")) {
				SetUIBtnStatus((TextBlock)sender, "apply_down.png");
			}
			else if (((TextBlock)sender).Name.Equals("TextBlock_Red")) {
				SetUIBtnStatus((TextBlock)sender, "btn_rgb_focused_red.png");
			}
			else if (((TextBlock)sender).Name.Equals("TextBlock_Green")) {					
				SetUIBtnStatus((TextBlock)sender, "btn_rgb_focused_green.png");
			}
			else if (((TextBlock)sender).Name.Equals("TextBlock_Blue")) {					
				SetUIBtnStatus((TextBlock)sender, "btn_rgb_focused_blue.png");
			}
		}

		/// <summary>
		/// Each branch makes the same call, so any other sender Name does nothing.
		/// </summary>
		private void TextBlock_All_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			if (((TextBlock)sender).Name.Equals("TextBlock_All")) {				
				RadioButton_RGB_Click((TextBlock)sender);
			}
			else if (((TextBlock)sender).Name.Equals("TextBlock_Red")) {				
				RadioButton_RGB_Click((TextBlock)sender);
			}
			else if (((TextBlock)sender).Name.Equals("TextBlock_Green")) {			
				RadioButton_RGB_Click((TextBlock)sender);
			}
			else if (((TextBlock)sender).Name.Equals("TextBlock_Blue")) {				
				RadioButton_RGB_Click((TextBlock)sender);				
			}
		}

		/// <summary>
		/// These four handlers are shared by Reset, Apply and Cancel, which use the same image set.
		/// </summary>
		private void TextBlock_Rest_MouseEnter(object sender, MouseEventArgs e) {
			SetUIBtnStatus((TextBlock)sender, "apply_over.png");
		}
		private void TextBlock_Rest_MouseLeave(object sender, MouseEventArgs e) {
			SetUIBtnStatus((TextBlock)sender, "apply_default.png");
		}
		private void TextBlock_Rest_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			SetUIBtnStatus((TextBlock)sender, "apply_down.png");
		}
		private void TextBlock_Rest_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			// Resets the image first, then dispatches on the sender's Name.
			SetUIBtnStatus((TextBlock)sender, "apply_default.png");
			if (((TextBlock)sender).Name.Equals("TextBlock_Rest")) { Button_Rest_Click(); }
			else if (((TextBlock)sender).Name.Equals("TextBlock_Apply")) { Button_Apply_Click(); }
			else if (((TextBlock)sender).Name.Equals("TextBlock_Cancel")) { Button_Cancel_Click(); }
		}

		private void SetUIBtnStatus(TextBlock sTextBlock, string sImage) {
			ImageSource _source = null;
			// No separator is added between App.strColorSkin and "UserControl", and each call
			// builds a new BitmapImage from the pack URI.
			_source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "UserControl/" + sImage));
			sTextBlock.Background = new System.Windows.Media.ImageBrush(_source);
		}

		private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling the close keeps the window alive; closing acts like Cancel, restoring the
			// saved ramp and hiding the window.
			e.Cancel = true;
			Button_Cancel_Click();
		}


	}
}
