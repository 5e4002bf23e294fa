using System;
using System.Collections.Generic;
using System.IO;
using Gaming_APP.Class;

namespace DalteVel
{
    /// <summary>
    /// Reads and writes INI settings. Relative files (as "Hotkey\\Hotkeys.cfg") are under the
    /// program's settings folder, &lt;drive of the program&gt;\PELRAVEL\GamingAPP\, beside the
    /// hotkey list; getKeyValue2 takes a full path.
    /// </summary>
    public class IniProcessor
    {
        public string SettingPath;

        public IniProcessor()
        {
            string _Root = Path.GetPathRoot(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location));
            SettingPath = _Root + "PELRAVEL\\GamingAPP\\";
        }

        public string getKeyValue(string section, string key, string defaultValue, string file)
        {
            return getKeyValue2(section, key, defaultValue, Path.Combine(SettingPath, file));
        }

        public string getKeyValue2(string section, string key, string defaultValue, string path)
        {
            return new Class_INI(path).IniReadValue(section, key, defaultValue);
        }

        //寫入: replaces the key in its section, else adds it (and the section) 
        public void setKeyValue(string section, string key, string value, string file)
        {
            string _Path = Path.Combine(SettingPath, file);
            List<string> _Lines = new List<string>();
            if (File.Exists(_Path))
                _Lines.AddRange(File.ReadAllLines(_Path));
            else
                Directory.CreateDirectory(Path.GetDirectoryName(_Path));

            int _Section = -1;
            int _Insert = -1;
            for (int i = 0; i < _Lines.Count; i++)
            {
                string _Line = _Lines[i].Trim();
                if (_Line.StartsWith("[") && _Line.EndsWith("]"))
                {
                    if (_Section >= 0)
                        break;
                    if (string.Equals(_Line.Substring(1, _Line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase))
                        _Section = _Insert = i;
                    continue;
                }
                if (_Section < 0)
                    continue;
                if (_Line.Length > 0)
                    _Insert = i;
                int _Separator = _Line.IndexOf('=');
                if (_Separator > 0 && string.Equals(_Line.Substring(0, _Separator).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    _Lines[i] = key + "=" + value;
                    File.WriteAllLines(_Path, _Lines);
                    return;
                }
            }

            if (_Section < 0)
            {
                _Lines.Add("[" + section + "]");
                _Insert = _Lines.Count - 1;
            }
            _Lines.Insert(_Insert + 1, key + "=" + value);
            File.WriteAllLines(_Path, _Lines);
        }
    }
}
