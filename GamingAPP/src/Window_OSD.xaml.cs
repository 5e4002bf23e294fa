/*
 * Drives the on-screen display settings window. It holds sixteen check boxes: master box 1, items
 * 2 to 8 and 11 to 17, and FPS item 18, plus a font size. The constructor restores them from the
 * registry values OSDItem and OSD_FontSize and disables items whose hardware support checks fail.
 * Per-item flags go into App_Content.osditme, and App.GamingOSD is installed, shown or removed
 * depending on which items are on. m_OSD_Check and m_Font_Size hold the last applied state: every
 * UI change compares against them to enable Apply, Apply writes the registry and refreshes them,
 * and Close rolls the UI back to them and hides the window.
 */
using System;
using System.IO.MemoryMappedFiles;
using System.Management;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using Gaming_APP;

namespace Gaming_APP
{
    public partial class Window_OSD : Window
    {
        /// <summary>
        /// Shared application object, through which the window reaches support flags, the registry
        /// wrapper, the osditme flags, the log and the other windows.
        /// </summary>
        private App App_Content = null;

        /// <summary>
        /// Snapshot of the last applied check states, one entry per box in the order 1 to 8 then 11
        /// to 18, so index 8 is CheckBox_11 and index 15 is CheckBox_18. It stays null until late
        /// in the constructor, which is why Check_CheckBox_Change tests it for null.
        /// </summary>
        private List<bool> m_OSD_Check;
        /// <summary>
        /// Font size text last applied; Check_CheckBox_Change compares it with the selected combo
        /// item to decide whether Apply is enabled.
        /// </summary>
        private string m_Font_Size = "16";

        public Window_OSD(App App_Content)
        {
            InitializeComponent();
            this.App_Content = App_Content;

            // The window is resized from App's DPI scaling whenever display settings change, as
            // well as once on load.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            ResourceDictionary resource = new ResourceDictionary();
            try
            {
                // The path is Resources/ followed by App.strColorSkin and ComboBox.xaml, joined
                // with no separator added between them.
                resource.Source = new Uri("Resources/" + App.strColorSkin + "ComboBox.xaml", UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                // If the dictionary cannot be loaded, the constructor stops here. The Apply
                // handler, the combo items and all check box restoration below are then skipped.
                return;
            }
            if (resource.Source != null)
            {
                Resources.MergedDictionaries.Add(resource);
            }

            // Apply is disabled at the end of the constructor and is re-enabled only through
            // Check_CheckBox_Change, once the UI differs from the snapshot.
            TextBlock_Apply.Click += new RoutedEventHandler(TextBlock_Apply_Click);

            //著色字節（0-255）
            for (int i = 0; i < 256; i++)
            {
                colorR.Items.Add(i);
                colorG.Items.Add(i);
                colorB.Items.Add(i);
            }
            // Fixed list of selectable font sizes. A stored size that is not in this list leaves
            // no selected item, and Check_CheckBox_Change then keeps Apply disabled.
            fontSize.Items.Add(8);
            fontSize.Items.Add(9);
            fontSize.Items.Add(10);
            fontSize.Items.Add(11);
            fontSize.Items.Add(12);
            fontSize.Items.Add(14);
            fontSize.Items.Add(16);
            fontSize.Items.Add(18);
            fontSize.Items.Add(20);
            fontSize.Items.Add(22);
            fontSize.Items.Add(24);
            fontSize.Items.Add(26);
            fontSize.Items.Add(28);
            fontSize.Items.Add(36);
            fontSize.Items.Add(48);
            fontSize.Items.Add(72);

            // The stored size becomes both the displayed text and the applied snapshot. Setting
            // Text can raise SelectionChanged before m_OSD_Check exists, which the null test in
            // Check_CheckBox_Change covers.
            fontSize.Text = App_Content.Registry.GetKeyValue("", "OSD_FontSize");
            m_Font_Size = fontSize.Text;
            // The color combos start at 255, 0, 0. GetOSDTextSetting writes these same fixed
            // values as literals and does not read the combos.
            colorR.Text = "255";
            colorG.Text = "0";
            colorB.Text = "0";
            bool bSupportOSD = false;
            // Board-level items count as supported when SDK_Version is 3 and the OS version has a
            // major above 5 and a minor above 0. For example, 6.1 passes, while 6.0 and 10.0 fail
            // this test and fall through to the board checks below.
            if (App_Content.Fun_MB.SDK_Version == 3 && App.OS_Major_Version > 5 && App.OS_Minor_Version > 0)
            {
                bSupportOSD = true;
            }
            else
            {
                if (App_Content.Support_MB)
                {
                    // Otherwise support requires Support_MB plus either a product string
                    // containing one of the three listed codes or App.bMBSupportOSD being set.
                    if (this.App_Content.Fun_MB.MB_Info.Product.IndexOf("7A20") != -1 ||
                        this.App_Content.Fun_MB.MB_Info.Product.IndexOf("7A21") != -1 ||
                        this.App_Content.Fun_MB.MB_Info.Product.IndexOf("7A54") != -1 ||
                        App.bMBSupportOSD)
                    {
                        bSupportOSD = true;
                    }
                }
            }
            if (!bSupportOSD)
            {
                // Without support, CPU and DRAM items 2 to 8 are disabled and their labels dimmed
                // to a dark grey (41, 41, 41). Disabled boxes are skipped when restoring, when
                // selecting all and when applying.
                CheckBox_2.IsEnabled = false;
                CheckBox_3.IsEnabled = false;
                CheckBox_4.IsEnabled = false;
                CheckBox_5.IsEnabled = false;
                CheckBox_6.IsEnabled = false;
                CheckBox_7.IsEnabled = false;
                CheckBox_8.IsEnabled = false;

                Label_2.Foreground = new SolidColorBrush(Color.FromRgb(41, 41, 41));
                Label_3.Foreground = new SolidColorBrush(Color.FromRgb(41, 41, 41));
                Label_4.Foreground = new SolidColorBrush(Color.FromRgb(41, 41, 41));
                Label_5.Foreground = new SolidColorBrush(Color.FromRgb(41, 41, 41));
                Label_6.Foreground = new SolidColorBrush(Color.FromRgb(41, 41, 41));
                Label_7.Foreground = new SolidColorBrush(Color.FromRgb(41, 41, 41));
                Label_8.Foreground = new SolidColorBrush(Color.FromRgb(41, 41, 41));
            }



            if (!this.App_Content.Support_VGA)
            {
                // Without graphics support, items 11 to 17 are disabled the same way; nothing in
                // this class disables FPS item 18.
                CheckBox_11.IsEnabled = false;
                CheckBox_12.IsEnabled = false;
                CheckBox_13.IsEnabled = false;
                CheckBox_14.IsEnabled = false;
                CheckBox_15.IsEnabled = false;
                CheckBox_16.IsEnabled = false;
                CheckBox_17.IsEnabled = false;

                Label_11.Foreground = new SolidColorBrush(Color.FromRgb(41, 41, 41));
                Label_12.Foreground = new SolidColorBrush(Color.FromRgb(41, 41, 41));
                Label_13.Foreground = new SolidColorBrush(Color.FromRgb(41, 41, 41));
                Label_14.Foreground = new SolidColorBrush(Color.FromRgb(41, 41, 41));
                Label_15.Foreground = new SolidColorBrush(Color.FromRgb(41, 41, 41));
                Label_16.Foreground = new SolidColorBrush(Color.FromRgb(41, 41, 41));
                Label_17.Foreground = new SolidColorBrush(Color.FromRgb(41, 41, 41));
            }

            if (this.App_Content.Fun_VGA.Init_AMD_Illumination)
            {
                // With AMD illumination initialised, items 11 and 13 are disabled whatever
                // Support_VGA says.
                CheckBox_11.IsEnabled = false;
                Label_11.Foreground = new SolidColorBrush(Color.FromRgb(41, 41, 41));
                CheckBox_13.IsEnabled = false;
                Label_13.Foreground = new SolidColorBrush(Color.FromRgb(41, 41, 41));

                for (int i = 0; i < App_Content.Fun_VGA.List_VGA_AdapterSettings.Count; i++)
                {
                    // IndexOf returning 0 means the PNP string starts with the PCI vendor prefix
                    // VEN_1002. The first such adapter with bNewClockSetting set disables item 14
                    // and ends the loop.
                    if (App_Content.Fun_VGA.List_VGA_AdapterSettings[i].PNPString.IndexOf("PCI\\VEN_1002") == 0)
                    {
                        if (App_Content.Fun_VGA.List_VGA_AdapterSettings[i].bNewClockSetting)
                        {
                            CheckBox_14.IsEnabled = false;
                            Label_14.Foreground = new SolidColorBrush(Color.FromRgb(41, 41, 41));
                            break;
                        }
                    }
                }

            }

            // Sixteen false entries, so a missing OSDItem value leaves the snapshot all off.
            m_OSD_Check = new List<bool>();
            for (int i = 0; i < 16; i++)
                m_OSD_Check.Add(false);

            if (!String.IsNullOrEmpty(this.App_Content.Registry.GetKeyValue("", "OSDItem")))
            {
                // TextBlock_Apply_Click stores OSDItem as segments like
                // 1:True;2:False;...;18:False;. Splitting on ';' therefore gives sixteen segments
                // plus a trailing empty one, and segment i maps to the same box as m_OSD_Check[i].
                // The value must hold at least sixteen segments, since indexes 0 to 15 are read
                // directly.
                String[] OSDItemString = this.App_Content.Registry.GetKeyValue("", "OSDItem").Split(';');
                // A greater-than-zero IndexOf works because the flag follows the N: prefix; for
                // example, 2:True gives 2. A box is restored only if it is still enabled, and the
                // master box changes only the UI.
                if (OSDItemString[0].IndexOf("True") > 0)
                    if (CheckBox_1.IsEnabled == true)
                        CheckBox_1.IsChecked = true;
                if (OSDItemString[1].IndexOf("True") > 0)
                    if (CheckBox_2.IsEnabled == true)
                    {
                        CheckBox_2.IsChecked = true;
                        // Restoring a checked item also turns its osditme flag on, so these flags
                        // match the boxes before any Apply.
                        App_Content.osditme.CPUUsage = true;
                    }
                if (OSDItemString[2].IndexOf("True") > 0)
                    if (CheckBox_3.IsEnabled == true)
                    {
                        CheckBox_3.IsChecked = true;
                        App_Content.osditme.CPUFrequency = true;
                    }
                if (OSDItemString[3].IndexOf("True") > 0)
                    if (CheckBox_4.IsEnabled == true)
                    {
                        CheckBox_4.IsChecked = true;
                        App_Content.osditme.CPUTemperature = true;
                    }
                if (OSDItemString[4].IndexOf("True") > 0)
                    if (CheckBox_5.IsEnabled == true)
                    {
                        CheckBox_5.IsChecked = true;
                        App_Content.osditme.CPUFan = true;
                    }
                if (OSDItemString[5].IndexOf("True") > 0)
                    if (CheckBox_6.IsEnabled == true)
                    {
                        CheckBox_6.IsChecked = true;
                        App_Content.osditme.CPUVoltage = true;
                    }
                if (OSDItemString[6].IndexOf("True") > 0)
                    if (CheckBox_7.IsEnabled == true)
                    {
                        CheckBox_7.IsChecked = true;
                        App_Content.osditme.DRAMUsage = true;
                    }
                if (OSDItemString[7].IndexOf("True") > 0)
                    if (CheckBox_8.IsEnabled == true)
                    {
                        CheckBox_8.IsChecked = true;
                        App_Content.osditme.DRAMFrequency = true;
                    }

                // Segments 8 to 15 belong to boxes 11 to 18, because the box numbering skips 9 and
                // 10.
                if (OSDItemString[8].IndexOf("True") > 0)
                    if (CheckBox_11.IsEnabled == true)
                    {
                        CheckBox_11.IsChecked = true;
                        App_Content.osditme.VRAMUsage = true;
                    }
                if (OSDItemString[9].IndexOf("True") > 0)
                    if (CheckBox_12.IsEnabled == true)
                    {
                        CheckBox_12.IsChecked = true;
                        App_Content.osditme.VRAMFrequency = true;
                    }
                if (OSDItemString[10].IndexOf("True") > 0) 
                    if (CheckBox_13.IsEnabled == true)
                    {
                        CheckBox_13.IsChecked = true;
                        App_Content.osditme.GPUUsage = true;
                    }
                if (OSDItemString[11].IndexOf("True") > 0) 
                    if (CheckBox_14.IsEnabled == true)
                    {
                        CheckBox_14.IsChecked = true;
                        App_Content.osditme.GPUVol = true;
                    }
                if (OSDItemString[12].IndexOf("True") > 0) 
                    if (CheckBox_15.IsEnabled == true)
                    {
                        CheckBox_15.IsChecked = true;
                        App_Content.osditme.GPUTemperature = true;
                    }
                if (OSDItemString[13].IndexOf("True") > 0) 
                    if (CheckBox_16.IsEnabled == true)
                    {
                        CheckBox_16.IsChecked = true;
                        App_Content.osditme.GPUFrequency = true;
                    }
                if (OSDItemString[14].IndexOf("True") > 0) 
                    if (CheckBox_17.IsEnabled == true)
                    {
                        CheckBox_17.IsChecked = true;
                        App_Content.osditme.GPUFan = true;
                    }

                if (OSDItemString[15].IndexOf("True") > 0) 
                    if (CheckBox_18.IsEnabled == true)
                    {
                        CheckBox_18.IsChecked = true;
                        App_Content.osditme.FPS = true;
                    }

                // The snapshot is taken from the stored text rather than from the boxes, and
                // treats any segment containing True as on.
                for (int i = 0; i < m_OSD_Check.Count; i++)
                    m_OSD_Check[i] = (OSDItemString[i].IndexOf("True") < 0) ? false : true;

            }

            // When none of items 2 to 17 is checked, the OSD is either removed (FPS also off) or
            // shown with an empty display string through SetOSD_Show (FPS on). Any checked item
            // shows it normally. TextBlock_Apply_Click repeats this three-way choice.
            if (CheckBox_2.IsChecked != true && CheckBox_3.IsChecked != true &&
                CheckBox_4.IsChecked != true && CheckBox_5.IsChecked != true &&
                CheckBox_6.IsChecked != true && CheckBox_7.IsChecked != true &&
                CheckBox_8.IsChecked != true && CheckBox_11.IsChecked != true &&
                CheckBox_12.IsChecked != true && CheckBox_13.IsChecked != true &&
                CheckBox_14.IsChecked != true && CheckBox_15.IsChecked != true &&
                CheckBox_16.IsChecked != true && CheckBox_17.IsChecked != true)
            {
                if (CheckBox_18.IsChecked != true)
                {
                    // Removes the OSD and sets osditme.Clear. Unlike the matching branch in
                    // TextBlock_Apply_Click, the OSD_OnOff registry value is not written here.
                    App.GamingOSD.SetInstall(false);
                    App_Content.osditme.Clear = true;
                }
                else
                {
                    App.GamingOSD.SetDispString("");
                    SetOSD_Show();
                }
            }
            else
            {
                SetOSD_Show();
            }

            // Apply starts disabled; the click and selection handlers re-enable it once the UI
            // differs from the snapshot.
            TextBlock_Apply.IsEnabled = false;

        }
        /// <summary>
        /// Reads the current resolution and DPI into App, then sizes the view box and the window to
        /// App.OSDWindowViewSize times App.dScaling. GetResolutionAndDpi must run first so dScaling
        /// reflects the current display. For example, a view width of 400 at a scaling of 1.5 gives
        /// a window 600 wide.
        /// </summary>
        private void DisplayChangeUpdateUISize()
        {
            App.GetResolutionAndDpi(this);
            MainViewBox.Width = App.OSDWindowViewSize.Width * App.dScaling;
            MainViewBox.Height = App.OSDWindowViewSize.Height * App.dScaling;
            this.Width = MainViewBox.Width;
            this.Height = MainViewBox.Height;
        }
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            DisplayChangeUpdateUISize();
        }

        /// <summary>
        /// Sizes the window once at load so the first display uses the same scaling as later
        /// display changes.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DisplayChangeUpdateUISize();
        }

        /// <summary>
        /// DragMove works only while the left mouse button is pressed, so this handler must stay
        /// attached to a left mouse-down event.
        /// </summary>
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        /// <summary>
        /// Builds the font size padded to two digits followed by a fixed red color. For example, 16
        /// gives fontSize16colorR255colorG000colorB000 and 8 gives
        /// fontSize08colorR255colorG000colorB000. Convert.ToInt32 throws FormatException if the
        /// combo text is not a whole number.
        /// </summary>
        public string GetOSDTextSetting()
        {
            string OSDTextSetting = "fontSize" + Convert.ToInt32(fontSize.Text).ToString("D2") + "colorR255colorG000colorB000";
            return OSDTextSetting;
        }

        /// <summary>
        /// Discards unapplied changes. Every box and the font size return to the snapshot, Apply is
        /// disabled, and the OSD toggle is released in window_Combo_2 and window_Function_Select.
        /// The window is then hidden rather than closed. Window_Closing_1 calls this with null
        /// arguments, so the sender and event args must stay unused.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== OSD Click close ===");

            // Setting IsChecked in code raises Checked and Unchecked but not Click, so
            // CheckBox_Click does not run while restoring; Apply is reset explicitly below.
            CheckBox_1.IsChecked = m_OSD_Check[0];
            CheckBox_2.IsChecked = m_OSD_Check[1];
            CheckBox_3.IsChecked = m_OSD_Check[2];
            CheckBox_4.IsChecked = m_OSD_Check[3];
            CheckBox_5.IsChecked = m_OSD_Check[4];
            CheckBox_6.IsChecked = m_OSD_Check[5];
            CheckBox_7.IsChecked = m_OSD_Check[6];
            CheckBox_8.IsChecked = m_OSD_Check[7];
            CheckBox_11.IsChecked = m_OSD_Check[8];
            CheckBox_12.IsChecked = m_OSD_Check[9];
            CheckBox_13.IsChecked = m_OSD_Check[10];
            CheckBox_14.IsChecked = m_OSD_Check[11];
            CheckBox_15.IsChecked = m_OSD_Check[12];
            CheckBox_16.IsChecked = m_OSD_Check[13];
            CheckBox_17.IsChecked = m_OSD_Check[14];
            CheckBox_18.IsChecked = m_OSD_Check[15];
            // Restoring the text can raise fontSize_SelectionChanged, which recomputes Apply; the
            // next line forces it off either way.
            fontSize.Text = m_Font_Size;
            TextBlock_Apply.IsEnabled = false;

            App_Content.window_Combo_2.SetToggleBtnState("Style_Button_OSD", false);
            App_Content.window_Function_Select.SetToggleBtnState("Style_Button_OSD", false);
            this.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Opens the info dialog modally, centered on the screen; the call blocks until the dialog
        /// closes.
        /// </summary>
        private void Button_Info_Click(object sender, RoutedEventArgs e)
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== OSD Click OSD info ===");
            App_Content.window_OSD_Info.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            App_Content.window_OSD_Info.ShowDialog();
        }
        /// <summary>
        /// Sets a text block's background to an image from the skin's LED folder. The pack URI is
        /// built from App.strColorSkin and the given file name.
        /// </summary>
        private void SetUIBtnStatus(System.Windows.Controls.TextBlock sTextBlock, String sImage)
        {
            System.Windows.Media.ImageSource IS_Image = null;

            IS_Image = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "LED/" + sImage));
            sTextBlock.Background = new ImageBrush(IS_Image);
        }

        /// <summary>
        /// Applies the pending UI state. Unless window_OSD_Info.bNeverReminder is set, the info
        /// dialog is shown first, and because ShowDialog blocks, nothing is applied until it
        /// closes. An item counts as on only when its box is both enabled and checked; that value
        /// is logged, stored in osditme and written back into OSDItem.
        /// </summary>
        private void TextBlock_Apply_Click(object sender, RoutedEventArgs e)
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== OSD Click apply ===");
            if (!App_Content.window_OSD_Info.bNeverReminder)
            {
                App_Content.LogMessage.WriteErrLog("   ");
                App_Content.LogMessage.WriteErrLog("=== Show OSD Info List ===");
                App_Content.window_OSD_Info.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                App_Content.window_OSD_Info.ShowDialog();
            }
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("           CPUUsage : " + ((CheckBox_2.IsEnabled == true) && (CheckBox_2.IsChecked == true) ? true : false).ToString());
            App_Content.LogMessage.WriteErrLog("    CPUFrequency : " + ((CheckBox_3.IsEnabled == true) && (CheckBox_3.IsChecked == true) ? true : false).ToString());
            App_Content.LogMessage.WriteErrLog(" CPUTemperature : " + ((CheckBox_4.IsEnabled == true) && (CheckBox_4.IsChecked == true) ? true : false).ToString());
            App_Content.LogMessage.WriteErrLog("                CPUFan : " + ((CheckBox_5.IsEnabled == true) && (CheckBox_5.IsChecked == true) ? true : false).ToString());
            App_Content.LogMessage.WriteErrLog("         CPUVoltage : " + ((CheckBox_6.IsEnabled == true) && (CheckBox_6.IsChecked == true) ? true : false).ToString());
            App_Content.LogMessage.WriteErrLog("        DRAMUsage : " + ((CheckBox_7.IsEnabled == true) && (CheckBox_7.IsChecked == true) ? true : false).ToString());
            App_Content.LogMessage.WriteErrLog(" DRAMFrequency : " + ((CheckBox_8.IsEnabled == true) && (CheckBox_8.IsChecked == true) ? true : false).ToString());
            App_Content.LogMessage.WriteErrLog("        VRAMUsage : " + ((CheckBox_11.IsEnabled == true) && (CheckBox_11.IsChecked == true) ? true : false).ToString());
            App_Content.LogMessage.WriteErrLog(" VRAMFrequency : " + ((CheckBox_12.IsEnabled == true) && (CheckBox_12.IsChecked == true) ? true : false).ToString());
            App_Content.LogMessage.WriteErrLog("          GPUUsage : " + ((CheckBox_13.IsEnabled == true) && (CheckBox_13.IsChecked == true) ? true : false).ToString());
            App_Content.LogMessage.WriteErrLog("                GPUVol : " + ((CheckBox_14.IsEnabled == true) && (CheckBox_14.IsChecked == true) ? true : false).ToString());
            App_Content.LogMessage.WriteErrLog("GPUTemperature : " + ((CheckBox_15.IsEnabled == true) && (CheckBox_15.IsChecked == true) ? true : false).ToString());
            App_Content.LogMessage.WriteErrLog("   GPUFrequency : " + ((CheckBox_16.IsEnabled == true) && (CheckBox_16.IsChecked == true) ? true : false).ToString());
            App_Content.LogMessage.WriteErrLog("               GPUFan : " + ((CheckBox_17.IsEnabled == true) && (CheckBox_17.IsChecked == true) ? true : false).ToString());
            App_Content.LogMessage.WriteErrLog("                      FPS : " + ((CheckBox_18.IsEnabled == true) && (CheckBox_18.IsChecked == true) ? true : false).ToString());
            App_Content.osditme.CPUUsage = ((CheckBox_2.IsEnabled == true) && (CheckBox_2.IsChecked == true) ? true : false);
            App_Content.osditme.CPUFrequency = ((CheckBox_3.IsEnabled == true) && (CheckBox_3.IsChecked == true) ? true : false);
            App_Content.osditme.CPUTemperature = ((CheckBox_4.IsEnabled == true) && (CheckBox_4.IsChecked == true) ? true : false);
            App_Content.osditme.CPUFan = ((CheckBox_5.IsEnabled == true) && (CheckBox_5.IsChecked == true) ? true : false);
            App_Content.osditme.CPUVoltage = ((CheckBox_6.IsEnabled == true) && (CheckBox_6.IsChecked == true) ? true : false);
            App_Content.osditme.DRAMUsage = ((CheckBox_7.IsEnabled == true) && (CheckBox_7.IsChecked == true) ? true : false);
            App_Content.osditme.DRAMFrequency = ((CheckBox_8.IsEnabled == true) && (CheckBox_8.IsChecked == true) ? true : false);
            App_Content.osditme.VRAMUsage = ((CheckBox_11.IsEnabled == true) && (CheckBox_11.IsChecked == true) ? true : false);
            App_Content.osditme.VRAMFrequency = ((CheckBox_12.IsEnabled == true) && (CheckBox_12.IsChecked == true) ? true : false);
            App_Content.osditme.GPUUsage = ((CheckBox_13.IsEnabled == true) && (CheckBox_13.IsChecked == true) ? true : false);
            App_Content.osditme.GPUVol = ((CheckBox_14.IsEnabled == true) && (CheckBox_14.IsChecked == true) ? true : false);
            App_Content.osditme.GPUTemperature = ((CheckBox_15.IsEnabled == true) && (CheckBox_15.IsChecked == true) ? true : false);
            App_Content.osditme.GPUFrequency = ((CheckBox_16.IsEnabled == true) && (CheckBox_16.IsChecked == true) ? true : false);
            App_Content.osditme.GPUFan = ((CheckBox_17.IsEnabled == true) && (CheckBox_17.IsChecked == true) ? true : false);
            App_Content.osditme.FPS = ((CheckBox_18.IsEnabled == true) && (CheckBox_18.IsChecked == true) ? true : false);
            // The font size must be stored before SetOSD_Show runs below, because SetOSD_Show
            // reads it back from the registry rather than from the combo.
            App_Content.Registry.SetKeyValue("", "OSD_FontSize", fontSize.Text, Microsoft.Win32.RegistryValueKind.String);
            // Same three-way choice as in the constructor, except that turning everything off also
            // records OSD_OnOff as 0.
            if (CheckBox_2.IsChecked != true && CheckBox_3.IsChecked != true &&
                CheckBox_4.IsChecked != true && CheckBox_5.IsChecked != true &&
                CheckBox_6.IsChecked != true && CheckBox_7.IsChecked != true &&
                CheckBox_8.IsChecked != true && CheckBox_11.IsChecked != true &&
                CheckBox_12.IsChecked != true && CheckBox_13.IsChecked != true &&
                CheckBox_14.IsChecked != true && CheckBox_15.IsChecked != true &&
                CheckBox_16.IsChecked != true && CheckBox_17.IsChecked != true)
            {
                if (CheckBox_18.IsChecked != true)
                {
                    App.GamingOSD.SetInstall(false);
                    App_Content.osditme.Clear = true;
                    App_Content.Registry.SetKeyValue("", "OSD_OnOff", "0", Microsoft.Win32.RegistryValueKind.String);
                }
                else
                {
                    App.GamingOSD.SetDispString("");
                    SetOSD_Show();
                }
            }
            else
            {
                SetOSD_Show();
            }
            // Serialised in the format the constructor parses: one N:value; segment per box, for
            // boxes 1 to 8 and 11 to 18, for example 1:False;2:True;...;18:True;. Box 1 is written
            // from its check state and the others from the masked osditme flags.
            string mainString = "";
            mainString += string.Format("1:{0};", CheckBox_1.IsChecked);
            mainString += string.Format("2:{0};", App_Content.osditme.CPUUsage);
            mainString += string.Format("3:{0};", App_Content.osditme.CPUFrequency);
            mainString += string.Format("4:{0};", App_Content.osditme.CPUTemperature);
            mainString += string.Format("5:{0};", App_Content.osditme.CPUFan);
            mainString += string.Format("6:{0};", App_Content.osditme.CPUVoltage);
            mainString += string.Format("7:{0};", App_Content.osditme.DRAMUsage);
            mainString += string.Format("8:{0};", App_Content.osditme.DRAMFrequency);
            mainString += string.Format("11:{0};", App_Content.osditme.VRAMUsage);
            mainString += string.Format("12:{0};", App_Content.osditme.VRAMFrequency);
            mainString += string.Format("13:{0};", App_Content.osditme.GPUUsage);
            mainString += string.Format("14:{0};", App_Content.osditme.GPUVol);
            mainString += string.Format("15:{0};", App_Content.osditme.GPUTemperature);
            mainString += string.Format("16:{0};", App_Content.osditme.GPUFrequency);
            mainString += string.Format("17:{0};", App_Content.osditme.GPUFan);
            mainString += string.Format("18:{0};", App_Content.osditme.FPS);
            App_Content.Registry.SetKeyValue("", "OSDItem", mainString, Microsoft.Win32.RegistryValueKind.String);
            // The snapshot is refreshed from the raw check states so the next
            // Check_CheckBox_Change reports no difference and Apply can stay disabled.
            m_OSD_Check[0] = (CheckBox_1.IsChecked == true);
            m_OSD_Check[1] = (CheckBox_2.IsChecked == true);
            m_OSD_Check[2] = (CheckBox_3.IsChecked == true);
            m_OSD_Check[3] = (CheckBox_4.IsChecked == true);
            m_OSD_Check[4] = (CheckBox_5.IsChecked == true);
            m_OSD_Check[5] = (CheckBox_6.IsChecked == true);
            m_OSD_Check[6] = (CheckBox_7.IsChecked == true);
            m_OSD_Check[7] = (CheckBox_8.IsChecked == true);
            m_OSD_Check[8] = (CheckBox_11.IsChecked == true);
            m_OSD_Check[9] = (CheckBox_12.IsChecked == true);
            m_OSD_Check[10] = (CheckBox_13.IsChecked == true);
            m_OSD_Check[11] = (CheckBox_14.IsChecked == true);
            m_OSD_Check[12] = (CheckBox_15.IsChecked == true);
            m_OSD_Check[13] = (CheckBox_16.IsChecked == true);
            m_OSD_Check[14] = (CheckBox_17.IsChecked == true);
            m_OSD_Check[15] = (CheckBox_18.IsChecked == true);
            m_Font_Size = fontSize.Text;
            TextBlock_Apply.IsEnabled = false;

        }
        /// <summary>
        /// Switches the OSD on with the saved settings. The font size comes from the registry; if
        /// it cannot be converted, such as a negative or non-numeric value, 16 is used. FPS follows
        /// CheckBox_18, and Clear is reset before SetInstall and SetDisp enable the overlay.
        /// OSD_OnOff is then recorded as 1.
        /// </summary>
        private void SetOSD_Show()
        {
            UInt32 _FontSize;

            try
            {
                _FontSize = Convert.ToUInt32(App_Content.Registry.GetKeyValue("", "OSD_FontSize"));
            }
            catch
            {
                _FontSize = UInt32.Parse("16");
            }
            App.GamingOSD.SetFontSize(_FontSize);

            if (CheckBox_18.IsChecked == true)
                App.GamingOSD.SetFPS(true);
            else
                App.GamingOSD.SetFPS(false);

            App_Content.osditme.Clear = false;
            App.GamingOSD.SetInstall(true);
            App.GamingOSD.SetDisp(true);
            App_Content.Registry.SetKeyValue("", "OSD_OnOff", "1", Microsoft.Win32.RegistryValueKind.String);
        }

        /// <summary>
        /// Copies the master box state to every enabled item box and leaves disabled boxes
        /// unchanged. Apply is then enabled only if the result differs from the snapshot.
        /// </summary>
        private void CheckBox_All_Click(object sender, RoutedEventArgs e)
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== OSD Click all ===");
            if (CheckBox_2.IsEnabled == true)
                CheckBox_2.IsChecked = CheckBox_1.IsChecked;
            if (CheckBox_3.IsEnabled == true)
                CheckBox_3.IsChecked = CheckBox_1.IsChecked;
            if (CheckBox_4.IsEnabled == true)
                CheckBox_4.IsChecked = CheckBox_1.IsChecked;
            if (CheckBox_5.IsEnabled == true)
                CheckBox_5.IsChecked = CheckBox_1.IsChecked;
            if (CheckBox_6.IsEnabled == true)
                CheckBox_6.IsChecked = CheckBox_1.IsChecked;
            if (CheckBox_7.IsEnabled == true)
                CheckBox_7.IsChecked = CheckBox_1.IsChecked;
            if (CheckBox_8.IsEnabled == true)
                CheckBox_8.IsChecked = CheckBox_1.IsChecked;
            if (CheckBox_11.IsEnabled == true)
                CheckBox_11.IsChecked = CheckBox_1.IsChecked;
            if (CheckBox_12.IsEnabled == true)
                CheckBox_12.IsChecked = CheckBox_1.IsChecked;
            if (CheckBox_13.IsEnabled == true)
                CheckBox_13.IsChecked = CheckBox_1.IsChecked;
            if (CheckBox_14.IsEnabled == true)
                CheckBox_14.IsChecked = CheckBox_1.IsChecked;
            if (CheckBox_15.IsEnabled == true)
                CheckBox_15.IsChecked = CheckBox_1.IsChecked;
            if (CheckBox_16.IsEnabled == true)
                CheckBox_16.IsChecked = CheckBox_1.IsChecked;
            if (CheckBox_17.IsEnabled == true)
                CheckBox_17.IsChecked = CheckBox_1.IsChecked;
            if (CheckBox_18.IsEnabled == true)
                CheckBox_18.IsChecked = CheckBox_1.IsChecked;
            if (Check_CheckBox_Change() == true)
            {
                TextBlock_Apply.IsEnabled = true;
            }
            else
            {
                TextBlock_Apply.IsEnabled = false;
            }
        }

        /// <summary>
        /// Any change of the selected font size re-evaluates whether Apply should be enabled.
        /// </summary>
        private void fontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TextBlock_Apply.IsEnabled = Check_CheckBox_Change();

        }
        /// <summary>
        /// After an item click, Apply is recomputed first. The master box is then checked only when
        /// every enabled item is checked, with disabled items counting as checked. For example,
        /// with boxes 2 to 8 disabled, checking all of 11 to 18 checks box 1.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            TextBlock_Apply.IsEnabled = Check_CheckBox_Change();

            CheckBox_1.IsChecked = (CheckBox_2.IsEnabled == true ? CheckBox_2.IsChecked.Value : true)
                                    && (CheckBox_3.IsEnabled == true ? CheckBox_3.IsChecked.Value : true)
                                    && (CheckBox_4.IsEnabled == true ? CheckBox_4.IsChecked.Value : true)
                                    && (CheckBox_5.IsEnabled == true ? CheckBox_5.IsChecked.Value : true)
                                    && (CheckBox_6.IsEnabled == true ? CheckBox_6.IsChecked.Value : true)
                                    && (CheckBox_7.IsEnabled == true ? CheckBox_7.IsChecked.Value : true)
                                    && (CheckBox_8.IsEnabled == true ? CheckBox_8.IsChecked.Value : true)
                                    && (CheckBox_11.IsEnabled == true ? CheckBox_11.IsChecked.Value : true)
                                    && (CheckBox_12.IsEnabled == true ? CheckBox_12.IsChecked.Value : true)
                                    && (CheckBox_13.IsEnabled == true ? CheckBox_13.IsChecked.Value : true)
                                    && (CheckBox_14.IsEnabled == true ? CheckBox_14.IsChecked.Value : true)
                                    && (CheckBox_15.IsEnabled == true ? CheckBox_15.IsChecked.Value : true)
                                    && (CheckBox_16.IsEnabled == true ? CheckBox_16.IsChecked.Value : true)
                                    && (CheckBox_17.IsEnabled == true ? CheckBox_17.IsChecked.Value : true)
                                    && (CheckBox_18.IsEnabled == true ? CheckBox_18.IsChecked.Value : true);
        }

        /// <summary>
        /// Returns true when the UI differs from the last applied state, comparing each of the
        /// sixteen boxes with m_OSD_Check and the selected font size text with m_Font_Size. An
        /// unchecked or indeterminate box counts as false. It reports no change when no font size
        /// is selected or before the snapshot exists during construction.
        /// </summary>
        private bool Check_CheckBox_Change()
        {
            if (fontSize.SelectedItem == null)
                return false;
            if (m_OSD_Check == null)
                return false;
            // SelectedItem holds an int from the list filled in the constructor, so its ToString,
            // for example 16, is what gets compared with the stored text.
            if (m_OSD_Check[0] == (CheckBox_1.IsChecked == true ? true : false) &&
                m_OSD_Check[1] == (CheckBox_2.IsChecked == true ? true : false) &&
                m_OSD_Check[2] == (CheckBox_3.IsChecked == true ? true : false) &&
                m_OSD_Check[3] == (CheckBox_4.IsChecked == true ? true : false) &&
                m_OSD_Check[4] == (CheckBox_5.IsChecked == true ? true : false) &&
                m_OSD_Check[5] == (CheckBox_6.IsChecked == true ? true : false) &&
                m_OSD_Check[6] == (CheckBox_7.IsChecked == true ? true : false) &&
                m_OSD_Check[7] == (CheckBox_8.IsChecked == true ? true : false) &&
                m_OSD_Check[8] == (CheckBox_11.IsChecked == true ? true : false) &&
                m_OSD_Check[9] == (CheckBox_12.IsChecked == true ? true : false) &&
                m_OSD_Check[10] == (CheckBox_13.IsChecked == true ? true : false) &&
                m_OSD_Check[11] == (CheckBox_14.IsChecked == true ? true : false) &&
                m_OSD_Check[12] == (CheckBox_15.IsChecked == true ? true : false) &&
                m_OSD_Check[13] == (CheckBox_16.IsChecked == true ? true : false) &&
                m_OSD_Check[14] == (CheckBox_17.IsChecked == true ? true : false) &&
                m_OSD_Check[15] == (CheckBox_18.IsChecked == true ? true : false) &&
                m_Font_Size == fontSize.SelectedItem.ToString())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Cancelling the close keeps this window instance alive for reuse; Button_Close_Click
        /// instead reverts unapplied changes and hides it.
        /// </summary>
        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            Button_Close_Click(null, null);
        }
    }
}
