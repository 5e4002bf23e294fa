/*
 * Shows one tile per saved program path, ahead of a trailing add tile, and keeps UtilitySetting in
 * step with the tiles on screen. Tiles loaded during construction are not saved back. Each later
 * add or close rewrites the whole list in panel order. Select, Unselect and Close from IControl do
 * nothing here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using GamingCenter.Interface;
using GamingCenter.MultiLanguage;

namespace GamingCenter.Utility.Control
{
    /// <summary>
    /// Tiles of the user's programs, loaded from UtilitySetting and saved again after every add
    /// or remove. The add tile stays last.
    /// </summary>
    public partial class UtilityControl : UserControl, IControl
    {
        public UtilityControl()
        {
            InitializeComponent();

            HeaderText.Text = LanguageProvider.FindString(LanguageProvider.ResourceType.UtilityHeader);
            DescriptionText.Text = LanguageProvider.FindString(LanguageProvider.ResourceType.UtilityDescription);
            string width = SettingProvider.FindString(SettingProvider.Setting.UtilityTitleWidth);
            // An empty setting keeps the title width from the XAML.
            if (!width.Equals(string.Empty))
            {
                titleBorder.Width = Convert.ToDouble(width);
            }

            List<string> fileList = UtilitySetting.Load();
            if (fileList != null)
            {
                foreach (string filePath in fileList)
                {
                    AddIcon(filePath);
                }
            }
            AddCtrl.OnAdded += AddCtrl_OnAdded;
        }

        public void Select()
        {
        }

        public void Unselect()
        {
        }

        public void Close()
        {
        }

        private void AddIcon(string filePath)
        {
            IconControl icon = new IconControl(filePath);
            icon.OnClose += Icon_OnClose;
            // Inserting at the add tile's index puts each new tile just before it, so the add tile
            // stays last and tiles keep their load order.
            IconPanel.Children.Insert(IconPanel.Children.IndexOf(AddCtrl), icon);
        }

        private void AddCtrl_OnAdded(string filepath)
        {
            AddIcon(filepath);
            Save();
        }

        private void Icon_OnClose(IconControl target)
        {
            IconPanel.Children.Remove(target);
            Save();
        }

        private void Save()
        {
            // Only IconControl children are saved, so the add tile and any other children are
            // skipped.
            UtilitySetting.Save(IconPanel.Children.OfType<IconControl>().Select(icon => icon.FilePath).ToList());
        }
    }
}
