/*
 * Stores the utility list of file paths as an XML file of Item elements, each with a Path
 * attribute. Load reads the custom file in the setting folder if present, otherwise a default file
 * in the application folder. It keeps only paths to files that still exist. Save replaces the
 * custom file with the given list and marks it hidden. Load returns null on any read or parse
 * failure, including when neither file exists, so callers must tell null apart from an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace GamingCenter.Utility
{
    class UtilitySetting
    {
        private static readonly string SettingFolder = AppSetting.SettingFolder;
        private const string NAME_UTILITY = "Utility";
        private const string NAME_ITEM = "Item";
        private const string NAME_ATTRIBUTE_PATH = "Path";
        private static readonly string DefaultSettingFilename = "utilDefaultSetting.xml";
        private static readonly string CustomSettingFilename = "utilCustomSetting.xml";

        #region public method
        public static List<string> Load()
        {
            // Creating the folder here gives a later Save somewhere to write.
            if (!Directory.Exists(SettingFolder))
            {
                Directory.CreateDirectory(SettingFolder);
            }
            return LoadSettingFile(GetSettingFilePath());
        }

        public static void Save(List<string> fileList)
        {
            // The old custom file is deleted before writing, since creating a file over an
            // existing hidden one fails on Windows; if the write then fails, the next Load falls
            // back to the default file.
            ClearSettingFiles();
            SaveSettingFile(GetCustomFilePath(), fileList);
        }
        #endregion
        
        #region private method
        private static List<string> LoadSettingFile(string filePath)
        {
            List<string> pathList = new List<string>();
            try
            {
                using (FileStream fs = File.OpenRead(filePath))
                {
                    XElement root = XElement.Load(fs);
                    // Every child of the root is read whatever its name; an element without Path
                    // leaves path null, and the whole load then returns null.
                    List<XElement> itemList = root.Elements().ToList<XElement>();
                    foreach (XElement item in itemList)
                    {
                        XAttribute path = item.Attribute(NAME_ATTRIBUTE_PATH);
                        // Entries whose files no longer exist are dropped without notice.
                        if (File.Exists(path.Value))
                        {
                            pathList.Add(path.Value);
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // An empty path from GetSettingFilePath also ends here, because File.OpenRead
                // rejects it.
                return null;
            }
            return pathList;
        }

        private static void SaveSettingFile(string filePath, List<string> fileList)
        {
            try
            {
                using (XmlTextWriter writer = new XmlTextWriter(filePath, Encoding.UTF8))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement(NAME_UTILITY);
                    // A null list still writes an empty Utility root, which loads back as an empty
                    // list.
                    if (fileList != null)
                    {
                        for (int i = 0; i < fileList.Count; i++)
                        {
                            writer.WriteStartElement(NAME_ITEM);
                            writer.WriteAttributeString(NAME_ATTRIBUTE_PATH, fileList[i]);
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
                // Runs only after the writer is closed, so the file is already complete.
                File.SetAttributes(filePath, FileAttributes.Hidden);
            }
            catch (System.Exception)
            {
            }
        }
        
        private static void ClearSettingFiles()
        {
            string customSettingFilePath = GetCustomFilePath();
            try
            {
                if (File.Exists(customSettingFilePath))
                {
                    File.Delete(customSettingFilePath);
                }
            }
            catch (System.Exception)
            {
            }

        }
        
        private static string GetSettingFilePath()
        {
            string customFilePath = GetCustomFilePath();

            if (!File.Exists(customFilePath))
            {
                // The application folder is joined without a separator, so its path must end with
                // one.
                customFilePath = AppSetting.APPFolder + DefaultSettingFilename;

                if (!File.Exists(customFilePath))
                {
                    // An empty path means there is no setting file; LoadSettingFile then returns
                    // null.
                    return string.Empty;
                }
            }
            return customFilePath;
        }

        private static string GetCustomFilePath()
        {
            return SettingFolder + "\\" + CustomSettingFilename;
        }
        #endregion
    }
}
