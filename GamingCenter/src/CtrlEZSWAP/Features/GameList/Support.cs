/*
 * Builds and maintains static lookup tables of games keyed by executable file name. Constructing a
 * Support reads installed program names from the 32- and 64-bit uninstall registry views. It keeps
 * each Supports.xml entry whose Name occurs in an installed name, then adds each
 * CustomGameList.xml entry whose file still exists. SaveCustomGameList and
 * DeleteCustomProfileFromList edit CustomGameList.xml and update the three dictionaries together.
 * The dictionaries are static and are not cleared before loading, so every instance shares and
 * adds to the same tables.
 */
using GamingCenter.CtrlEZSWAP.Info;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Shell;

using System.Xml;

using Drawing = System.Drawing;

namespace GamingCenter.CtrlEZSWAP.Features.GameList
{
    class Support
    {
        /// <summary>
        /// Executable file name to game name, for supported games found installed and for custom
        /// games together.
        /// </summary>
        public static Dictionary<string, string> GameDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Custom games only: executable file name to game name.
        /// </summary>
        public static Dictionary<string, string> CustomGameDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Custom games only: executable file name to the full path of the game file.
        /// </summary>
        public static Dictionary<string, string> CustomGamePathDictionary = new Dictionary<string, string>();

        public static GamingProfileInfo RenameProfile;
        /// <summary>
        /// True once GameDictionary holds any entry, whether supported or custom.
        /// </summary>
        public static bool haveGameSupported()
        {
            if (Support.GameDictionary.Count() != 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Set to true when any Supports.xml entry matches an installed program. It is never set
        /// back to false here.
        /// </summary>
        public static bool haveSupportGameExist = false;
        public static bool AddSeparator = false;

        public Support()
        {
            GetSupportGameList();
          
        }

        /// <summary>
        /// Returns the DisplayName of every visible uninstall entry, reading the 32-bit view first
        /// and then the 64-bit view. A program listed in both views appears twice. The list is
        /// unsorted.
        /// </summary>
        public List<string> GetInstalledGameList()
        {
            string uninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\UnInstall";
            List<string> list = new List<string>();
            using (RegistryKey rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(uninstallKey))
            {
                foreach (string skName in rk.GetSubKeyNames())
                {
                    using (RegistryKey sk = rk.OpenSubKey(skName))
                    {
                        try
                        {
                            // IsProgramVisible guarantees a non-empty DisplayName, so the returned
                            // list holds no null or empty names.
                            if (IsProgramVisible(sk))
                            {
                                list.Add((string)sk.GetValue("DisplayName"));
                            }
                        }
                        finally
                        {
                            if (sk != null)
                            {
                                sk.Dispose();
                            }
                        }
                    }
                }
            }

            using (RegistryKey rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(uninstallKey))
            {
                foreach (string skName in rk.GetSubKeyNames())
                {
                    using (RegistryKey sk = rk.OpenSubKey(skName))
                    {
                        try
                        {
                            if (IsProgramVisible(sk))
                            {
                                list.Add((string)sk.GetValue("DisplayName"));
                            }
                        }
                        finally
                        {
                            if (sk != null)
                            {
                                sk.Dispose();
                            }
                        }
                    }
                }
            }

            return list;
        }



        /// <summary>
        /// Keeps everything before the last backslash, with a trailing backslash. For example,
        /// C:\Games\Foo\foo.exe splits into four parts, and joining the first three gives
        /// C:\Games\Foo\. A path without a backslash gives an empty string.
        /// </summary>
        private string GetAppPath(string path)
        {
            string appPath = string.Empty;
            string[] strArray = path.Split('\\');

            for (int i = 0; i < strArray.Count() - 1; i++)
            {
                appPath = appPath + strArray[i] + "\\";
            }
            return appPath;
        }

        /// <summary>
        /// An entry counts only if it has a DisplayName and has no ReleaseType, no SystemComponent
        /// value and no ParentDisplayName. An entry carrying any of those three values is left out.
        /// </summary>
        private bool IsProgramVisible(RegistryKey subkey)
        {
            string name = (string)subkey.GetValue("DisplayName");
            string releaseType = (string)subkey.GetValue("ReleaseType");
            object systemComponent = subkey.GetValue("SystemComponent");
            string parentName = (string)subkey.GetValue("ParentDisplayName");

            return
                !string.IsNullOrEmpty(name)
                && string.IsNullOrEmpty(releaseType)
                && systemComponent == null
                && string.IsNullOrEmpty(parentName);
        }
        
        public void GetSupportGameList()
        {
            // The registry scan runs first because each Supports.xml entry is matched against
            // these installed names.
            List<string> installList = GetInstalledGameList();
            if (File.Exists(AppSetting.APPFolder + "\\GamingProfile\\Supports.xml"))
            {
                XmlDocument Doc = new XmlDocument();
                Doc.Load(AppSetting.APPFolder + "\\GamingProfile\\Supports.xml");
                XmlNode GameListNode = Doc.SelectSingleNode("GameList");

                foreach (XmlElement node in GameListNode.ChildNodes)
                {
                    string name = node.GetAttribute("Name");
                    // A case-sensitive, culture-aware substring test: a Name of Foo matches an
                    // installed Foo Deluxe but not foo deluxe. An empty Name attribute gives
                    // IndexOf 0 and matches every installed program.
                    var result = installList.Where(n => n.IndexOf(node.GetAttribute("Name")) >= 0);

                    if (result.Count() != 0)
                    {
                        // Dictionary.Add throws on an ExecuteFileName that is already present. A
                        // duplicate within either file therefore stops the load.
                        GameDictionary.Add(node.GetAttribute("ExecuteFileName"), node.GetAttribute("Name"));
                        haveSupportGameExist = true;
                    }
                }

            }
            
            
            string CustomProfileFolder = AppSetting.APPFolder + "\\GamingProfile\\CustomGameList.xml";
            if (File.Exists(AppSetting.APPFolder + "\\GamingProfile\\CustomGameList.xml"))
            {
                XmlDocument Doc = new XmlDocument();
                Doc.Load(AppSetting.APPFolder + "\\GamingProfile\\CustomGameList.xml");
                XmlNode GameListNode = Doc.SelectSingleNode("GameList");

                foreach (XmlElement node in GameListNode.ChildNodes)
                {
                    string filePath = node.GetAttribute("FilePath");

                    // Entries whose FilePath no longer exists are left out of the dictionaries but
                    // stay in the XML file.
                    if (File.Exists(filePath))
                    {
                        // Indexer assignment lets a custom entry replace a supported entry with
                        // the same executable name instead of throwing.
                        GameDictionary[node.GetAttribute("ExecuteFileName")] = node.GetAttribute("Name");
                        CustomGameDictionary.Add(node.GetAttribute("ExecuteFileName"), node.GetAttribute("Name"));
                        CustomGamePathDictionary.Add(node.GetAttribute("ExecuteFileName"), filePath);
                    }
                }

            }
        }

        /// <summary>
        /// Creates CustomGameList.xml with an empty GameList root when it is missing, then loads
        /// it. It updates the first Game whose Name equals name, or appends a new Game if none
        /// matches. Finally it mirrors the values into all three dictionaries and saves the file.
        /// </summary>
        public void SaveCustomGameList(string name, string path, string executeFileName)
        {
            bool existed = false;
            XmlDocument Doc = new XmlDocument();
            //判斷檔案是否存在
            if (!File.Exists(AppSetting.APPFolder + "\\GamingProfile\\CustomGameList.xml"))
            {
                //創建XmlElement類型變數Root代表根節點
                XmlElement root = Doc.CreateElement("GameList");
                //將根節點Root插入Xml中的第一個子節點位置
                Doc.AppendChild(root);
                // Saving first lets the single Load below serve both the new and the existing
                // file. Save needs the GamingProfile folder to exist already.
                Doc.Save(AppSetting.APPFolder + "\\GamingProfile\\CustomGameList.xml");
            }
            Doc.Load(AppSetting.APPFolder + "\\GamingProfile\\CustomGameList.xml");

            XmlElement GameListNode = (XmlElement)Doc.SelectSingleNode("GameList");
            foreach (XmlElement node in GameListNode.ChildNodes)
            {
                if (name.Equals(node.GetAttribute("Name")))
                {
                    node.SetAttribute("Name", name);
                    node.SetAttribute("ExecuteFileName", executeFileName);
                    node.SetAttribute("FilePath", path);
                    existed = true;
                    // Only the first node with a matching name is updated.
                    break;
                }
            }
            if (!existed)
            {
                // 新增節點
                XmlElement element = Doc.CreateElement("Game");
                element.SetAttribute("Name", name);
                element.SetAttribute("ExecuteFileName", executeFileName);
                element.SetAttribute("FilePath", path);
                GameListNode.AppendChild(element);
            }
            // Indexer assignment adds or overwrites, so saving the same executable name twice does
            // not throw.
            GameDictionary[executeFileName] = name;
            CustomGameDictionary[executeFileName] = name;
            CustomGamePathDictionary[executeFileName] = path;
            Doc.Save(AppSetting.APPFolder + "\\GamingProfile\\CustomGameList.xml");
        }

        /// <summary>
        /// Removes Game nodes whose Name equals name and saves the file. It then drops
        /// executeFileName from all three dictionaries. When the file is missing, nothing is done,
        /// including the dictionary cleanup.
        /// </summary>
        public void DeleteCustomProfileFromList(string name, string path, string executeFileName)
        {
            if (File.Exists(AppSetting.APPFolder + "\\GamingProfile\\CustomGameList.xml"))
            {
                XmlDocument Doc = new XmlDocument();
                Doc.Load(AppSetting.APPFolder + "\\GamingProfile\\CustomGameList.xml");
                XmlNodeList nodeLst = Doc.SelectSingleNode("GameList").ChildNodes;
                foreach (XmlNode node in nodeLst)
                {
                    XmlElement element = (XmlElement)node;
                    if (name.Equals(element.GetAttribute("Name")))
                    {
                        Doc.SelectSingleNode("GameList").RemoveChild(element);
                    }
                }
                Doc.Save(AppSetting.APPFolder + "\\GamingProfile\\CustomGameList.xml");
                // The file is matched by game name, but the dictionaries are matched by
                // executeFileName.
                if (GameDictionary.ContainsKey(executeFileName))
                {
                    GameDictionary.Remove(executeFileName);
                }
                if (CustomGameDictionary.ContainsKey(executeFileName))
                {
                    CustomGameDictionary.Remove(executeFileName);
                }
                if (CustomGamePathDictionary.ContainsKey(executeFileName))
                {
                    CustomGamePathDictionary.Remove(executeFileName);
                }
            }

        }
        
    }
}
