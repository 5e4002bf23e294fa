using Microsoft.Win32;

namespace DalteVel
{
    public static class CRegistry
    {
        /// <summary>
        /// The value as text, or an empty string when the key or the value is missing.
        /// </summary>
        public static string GetKeyValue(RegistryKey root, string subKey, string name)
        {
            using (RegistryKey _Key = root.OpenSubKey(subKey))
            {
                if (_Key == null)
                    return string.Empty;
                object _Value = _Key.GetValue(name);
                return _Value == null ? string.Empty : _Value.ToString();
            }
        }
    }
}
