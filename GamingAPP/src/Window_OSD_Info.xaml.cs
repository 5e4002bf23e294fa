/*
 * Shows an OSD notice window that lists items from a config file and has a "never remind"
 * checkbox. The constructor reads the checkbox state from the registry value "OSD_NeverReminder".
 * It reads an item count and the numbered items from the [Items] section of OSDSupport.cfg, and
 * stacks one label per non-empty item. Apply, or closing the window, writes the checkbox back to
 * the registry, updates bNeverReminder and hides the window.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Win32;
using System.IO;
using Gaming_APP.Class;

namespace Gaming_APP
{
    /// <summary>
    /// Interaction logic for Window_OSD_Info.xaml
    /// </summary>
    public partial class Window_OSD_Info : Window
    {
        /// <summary>
        /// Mirrors the registry value "OSD_NeverReminder". It is true only when the stored string
        /// is exactly "True".
        /// </summary>
        public bool bNeverReminder;
        private App App_Content = null;
        Class_INI class_ini = null;
        public Window_OSD_Info(App App_Content)
        {
            InitializeComponent();
            this.App_Content = App_Content;

            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            // The checkbox and the field read the same registry value, and any stored text other
            // than "True" counts as unchecked.
            CheckBox_Never.IsChecked = App_Content.Registry.GetKeyValue("", "OSD_NeverReminder").Equals("True") ? true : false;
            bNeverReminder = App_Content.Registry.GetKeyValue("", "OSD_NeverReminder").Equals("True") ? true : false;

            // The config file sits under the root of the drive that holds the system folder, for
            // example C:\, followed by fixed folder names.
            class_ini = new Class_INI(System.IO.Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL" + "\\GamingAPP" + "\\OSDSupport.cfg");
            // A missing Count key defaults to "0", which gives no labels. Non-numeric text makes
            // Convert.ToInt32 throw a FormatException.
            int date_count = Convert.ToInt32(class_ini.IniReadValue("Items", "Count", "0"));
            // Each label is prefixed with a character decoded from code page 1252 plus three
            // spaces.
            byte[] citStr1 = { 149 };
            string str1 = Encoding.GetEncoding(1252).GetString(citStr1);
            str1 += "   ";
            for (int i = 0; i < date_count; i++)
            {
                string readvalue = class_ini.IniReadValue("Items", "Item" + i.ToString(), "");

                // Empty entries are skipped, so there can be fewer labels than Count.
                if (readvalue != string.Empty)
                {
                    Label Label_OSDInfo = new Label();
                    Label_OSDInfo.Content = str1 + readvalue;
                    Label_OSDInfo.Foreground = Brushes.White;
                    Label_OSDInfo.FontFamily = new FontFamily("Arial");
                    Label_OSDInfo.FontSize = 26;
                    Cv_OSDInfo_Childs.Children.Add(Label_OSDInfo);
                }
            }
            // The layout counts the labels actually added, not Count, so skipped entries leave no
            // gaps. With Count 3 and Item1 empty, two labels sit at tops 0 and 56 and the canvas
            // is 112 high.
            for (int i = 0; i < Cv_OSDInfo_Childs.Children.Count; i++)
            {
                ((Label)Cv_OSDInfo_Childs.Children[i]).Margin = new Thickness(0, i * 56, 0, 0);
                ((Label)Cv_OSDInfo_Childs.Children[i]).Visibility = Visibility.Visible;
            }

            Cv_OSDInfo_Childs.Height = Cv_OSDInfo_Childs.Children.Count * 56;

        }

        /// <summary>
        /// Same resizing as the other windows, but with no doubling: base size times dScaling.
        /// </summary>
        private void DisplayChangeUpdateUISize()
        {
            //更新視窗解析度        
            App.GetResolutionAndDpi(Window_OSD_Info.GetWindow(this));
            MainViewBox.Width = App.OSDInfoWindowViewSize.Width * App.dScaling;
            MainViewBox.Height = App.OSDInfoWindowViewSize.Height * App.dScaling;
            this.Width = MainViewBox.Width;
            this.Height = MainViewBox.Height;
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            DisplayChangeUpdateUISize();
        }
               
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            DisplayChangeUpdateUISize();
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }


        /// <summary>
        /// Saves the checkbox as "True" or "False". A null IsChecked counts as false.
        /// </summary>
        private void TextBlock_Apply_Click(object sender, RoutedEventArgs e)
        {
            App_Content.LogMessage.WriteErrLog("   ");
            App_Content.LogMessage.WriteErrLog("=== OSD Info Click apply ===");
            App_Content.Registry.SetKeyValue("", "OSD_NeverReminder", CheckBox_Never.IsChecked == true ? "True" : "False", RegistryValueKind.String);
            bNeverReminder = CheckBox_Never.IsChecked == true ? true : false;

            this.Visibility = Visibility.Collapsed;
        }

        private void CheckBox_Never_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is cancelled and turned into Apply, so closing the window also saves the
            // checkbox and only hides the window.
            e.Cancel = true;
            TextBlock_Apply_Click(null,null);

        }


    }
}
