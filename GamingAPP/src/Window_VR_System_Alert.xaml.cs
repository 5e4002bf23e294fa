/*
 * Shows a modal warning listing minimum system requirements when Window_VR's hardware or memory
 * check fails. Yes or No stores the choice in App.bVR_Continue and closes the window, and
 * Window_VR reads that flag after ShowDialog returns. The window resizes from
 * VRAlertWindowViewSize whenever it loads or display settings change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Win32;

namespace Gaming_APP
{
    public partial class Window_VR_System_Alert : Window
    {
        private App App_Content = null;
        //=============================================================================
        public Window_VR_System_Alert(App App_Content)
        {
            InitializeComponent();
            this.App_Content = App_Content;

            SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;

            String sInfo = "Please check if your system fits minimum system requirement as below.\n\n"
                + "GPU: NVIDIA ® GeForce ® GTX 970、AMD Radeon™\u00A0R9 290 or better\n"
                + "CPU: Intel ® Core™\u00A0i5-6500/AMD FX™\u00A08350 or above\n"
                + "RAM：\u00A04GB or better\n\n"
                + "If your system can’t meet minimum requirement, please consider that if you wish to proceed, this setting might be harmful for your system.";

            // The rich text box's existing blocks are cleared so the message appears once as a
            // single paragraph with 34-unit line spacing.
            m_rtbInfo.Document.Blocks.Clear();
            m_rtbInfo.Document.Blocks.Add(new Paragraph(new Run(sInfo)));
            m_rtbInfo.Document.LineHeight = 34;
        }
        //============================================================================================================
        private void DisplayChangeUpdateUISize()
        {
            // App.dScaling is refreshed before it is used to scale the alert's view box and window
            // size.
            App.GetResolutionAndDpi(this);

            this.MainViewBox.Width = App.VRAlertWindowViewSize.Width * App.dScaling;
            this.MainViewBox.Height = App.VRAlertWindowViewSize.Height * App.dScaling;

            this.Width = this.MainViewBox.Width;
            this.Height = this.MainViewBox.Height;
        }
        //============================================================================================================
        private void SystemEvents_DisplaySettingsChanged(object sender, System.EventArgs e)
        {
            DisplayChangeUpdateUISize();
        }
        //============================================================================================================
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DisplayChangeUpdateUISize();
        }
        //===============================================================
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e) { DragMove(); }
        //===============================================================
        private void TextBlock_Yes_Click(object sender, RoutedEventArgs e)
        {
            // Yes lets Set_VR_On go on applying the VR profile.
            App.bVR_Continue = true;
            this.Close();
        }
        //===============================================================
        private void TextBlock_No_Click(object sender, RoutedEventArgs e)
        {
            // No makes Set_VR_On reset the switch and return. Closing the window any other way
            // leaves App.bVR_Continue at whatever value it held before.
            App.bVR_Continue = false;
            this.Close();
        }
    }
}
