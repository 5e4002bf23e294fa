/*
 * A user control whose button lets the user pick an executable or shortcut and reports the chosen
 * path through the OnAdded event. Its label text comes from the language resources and is exposed
 * as DisplayStr for binding.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using GamingCenter.MultiLanguage;

namespace GamingCenter.Utility.Control
{
    /// <summary>
    /// Interaction logic for AddControl.xaml
    /// </summary>
    public partial class AddControl : UserControl
    {
        public delegate void dlg_OnAdded(string filepath);
        private dlg_OnAdded onAdded;
        public event dlg_OnAdded OnAdded
        {
            // Lock-free add: combines the handler into a snapshot and stores it only if the field
            // still holds that snapshot, retrying when another thread changed it meanwhile.
            add
            {
                dlg_OnAdded oldHandler;
                dlg_OnAdded newHandler;
                dlg_OnAdded tmpHandler;

                oldHandler = this.onAdded;

                do
                {
                    tmpHandler = oldHandler;
                    newHandler = (dlg_OnAdded)Delegate.Combine(tmpHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref this.onAdded, newHandler, tmpHandler);

                } while (oldHandler != tmpHandler);            
            }

            // Same retry loop as add, using Delegate.Remove.
            remove
            {
                dlg_OnAdded oldHandler;
                dlg_OnAdded newHandler;
                dlg_OnAdded tmpHandler;

                oldHandler = this.onAdded;
                do
                {
                    tmpHandler = oldHandler;
                    newHandler = (dlg_OnAdded)Delegate.Remove(tmpHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref this.onAdded, newHandler, tmpHandler);

                } while (oldHandler != tmpHandler);            
            }
        }

        public AddControl()
        {
            InitializeComponent();
            displayStr = LanguageProvider.FindString(LanguageProvider.ResourceType.UtilityAdd);
            // Lets the XAML bind to DisplayStr on this control itself.
            this.DataContext = this;
        }

        public string DisplayStr
        {
            get
            {
                return displayStr;
            }
            set
            {
                displayStr = value;
            }
        }
        string displayStr = "Add new utility";

        private void BtnAdd_Click_1(object sender, RoutedEventArgs e)
        {
            // Starts browsing in the shared Start Menu Programs folder under ProgramData.
            string tmp = System.Environment.GetEnvironmentVariable("ProgramData") + "\\Microsoft\\Windows\\Start Menu\\Programs";
            var dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.InitialDirectory = tmp;
            dlg.Filter = "(.exe, .lnk)|*.exe;*.lnk";
            dlg.Multiselect = false;
            // Returns the path of a chosen .lnk itself instead of the target it points to.
            dlg.DereferenceLinks = false;

            // The event is raised only when the user confirms a file.
            if (dlg.ShowDialog() == true)
            {
                NotifyAddedEvent(dlg.FileName);
            }
        }

       private void NotifyAddedEvent(string filepath)
       {
           if (onAdded != null)
           {
               onAdded(filepath);
           }
       }
    }
}
