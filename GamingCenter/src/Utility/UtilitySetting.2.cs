/*
 * Loads and saves the list of utility program paths as XML. Load creates the settings folder,
 * prefers the custom file, then falls back to the default file in APPFolder, and keeps only paths
 * that still exist on disk. Save deletes the custom file and writes a new one marked hidden.
 * Errors are swallowed throughout: Load returns null and Save does nothing.
 */
using GamingCenter.CtrlDaulMonitor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace GamingCenter.Utility
{
    class UtilitySetting
    {
        private const string NAME_UTILITY = "Utility";
        private const string NAME_ITEM = "Item";
        private const string NAME_ATTRIBUTE_PATH = "Path";

        private static readonly string SettingFolder = AppSetting.SettingFolder;
        private static readonly string DefaultSettingFilename = "utilDefaultSetting.xml";
        private static readonly string CustomSettingFilename = "utilCustomSetting.xml";

        /// <summary>
        /// Returns null when neither file exists, because the empty path makes OpenRead throw. It
        /// also returns null on malformed XML or when an item has no Path attribute.
        /// </summary>
        public static List<string> Load()
        {
            if (!Directory.Exists(SettingFolder))
            {
                Directory.CreateDirectory(SettingFolder);
            }
            return LoadSettingFile(GetSettingFilePath());
        }
        public static void Save(List<string> fileList)
        {
            // Deleting first matters because each saved file is marked hidden, and Windows refuses
            // to overwrite an existing hidden file in place.
            ClearSettingFiles();
            SaveSettingFile(GetCustomFilePath(), fileList);
        }
        private static List<string> LoadSettingFile(string filePath)
        {
            List<string> filePathList = new List<string>();
            try
            {
                using (FileStream file = File.OpenRead(filePath))
                {
                    XElement root = XElement.Load(file);
                    // Reads every child element whatever its name. A path whose file no longer
                    // exists is dropped without error.
                    List<XElement> items = root.Elements().ToList();
                    foreach (XElement item in items)
                    {
                        XAttribute pathAttribute = item.Attribute(NAME_ATTRIBUTE_PATH);
                        if (File.Exists(pathAttribute.Value))
                        {
                            filePathList.Add(pathAttribute.Value);
                        }
                    }
                }
                return filePathList;
            }
            catch (Exception)
            {
                return null;
            }
          
        }
        /// <summary>
        /// A null list still writes an empty Utility root, so the next Load returns an empty list
        /// rather than null.
        /// </summary>
        private static void SaveSettingFile(string filePath, List<string> fileList)
        {
            try
            {
                using (XmlTextWriter xmlWrite = new XmlTextWriter(filePath, Encoding.UTF8))
                {
                    xmlWrite.WriteStartDocument();
                    xmlWrite.WriteStartElement(NAME_UTILITY);
                    if (fileList != null)
                    {
                        for (int i = 0; i < fileList.Count; i++)
                        {
                            xmlWrite.WriteStartElement(NAME_ITEM);
                            xmlWrite.WriteAttributeString(NAME_ATTRIBUTE_PATH, fileList[i]);
                            xmlWrite.WriteEndElement();
                        }
                    }

                    xmlWrite.WriteEndElement();
                    xmlWrite.WriteEndDocument();
                }
                File.SetAttributes(filePath, FileAttributes.Hidden);
            }
            catch (Exception)
            {

            }
        }
        private static void ClearSettingFiles()
        {
            string customPath = GetCustomFilePath();
            try
            {
                if (File.Exists(customPath))
                {
                    File.Delete(customPath);
                }
            }
            catch (Exception)
            {

            }
        }
        private static string GetSettingFilePath()
        {
            string path = GetCustomFilePath();
            if (!File.Exists(path))
            {
                // Joined without a separator, so APPFolder must end with a backslash here; the
                // custom path below adds its own.
                path = AppSetting.APPFolder + DefaultSettingFilename;
                if (!File.Exists(path))
                {
                    return string.Empty;
                }
            }
            return path;
        }
        private static string GetCustomFilePath()
        {
            string path = SettingFolder + "\\" + CustomSettingFilename;
            return path;
        }

    }
}
