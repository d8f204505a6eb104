/*
 * Reads and writes string values in the Windows registry: whether a value exists under a key,
 * its data, and setting it (the key is created when missing).
 */
using Microsoft.Win32;

namespace SeviceLayer.ServiceHelper
{
    public class RegistryHelper
    {
        public bool IsRegeditKeyExist(RegistryKey root, string subKey, string name)
        {
            using (var key = root.OpenSubKey(subKey))
            {
                return key != null && key.GetValue(name) != null;
            }
        }

        public string GetRegistryData(RegistryKey root, string subKey, string name)
        {
            using (var key = root.OpenSubKey(subKey))
            {
                return key?.GetValue(name)?.ToString() ?? string.Empty;
            }
        }

        public void SetRegistryData(RegistryKey root, string subKey, string name, string value)
        {
            using (var key = root.CreateSubKey(subKey))
            {
                key.SetValue(name, value);
            }
        }
    }
}
