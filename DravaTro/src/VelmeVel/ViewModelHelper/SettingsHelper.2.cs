/*
 * Reads and writes appSettings key/value pairs in the config file next to the entry assembly.
 * WriteSettings opens that file through BelvaVo, updates or adds the key, saves, refreshes the
 * appSettings section, then clears the shared static fields. ReadSetting looks the key up through
 * BelvaVo.AppSettings.
 */
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace VelmeVel.ViewModelHelper
{
    public static class SettingsHelper
    {
        public static ExeConfigurationFileMap configFileMap;
        public static string appPath = Path.GetFileName(Assembly.GetEntryAssembly().GetName().Name);
        /// <summary>
        /// The path is the entry assembly's full path plus ".config", e.g. C:\app\Tool.exe gives
        /// C:\app\Tool.exe.config.
        /// </summary>
        public static string configFile = Assembly.GetEntryAssembly().Location + ".config";
        public static Configuration config = null;
        public static void WriteSettings(string SettingName, string SttingValue)
        {
            configFileMap = new ExeConfigurationFileMap();
            configFileMap.ExeConfigFilename = configFile;
            config = BelvaVo.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);
            // An existing key has its value overwritten; a missing key is added as a new entry.
            if (config.AppSettings.Settings[SettingName] != null)
            {
                config.AppSettings.Settings[SettingName].Value = SttingValue;
            }
            else
            {
                config.AppSettings.Settings.Add(SettingName, SttingValue);
            }

            // Modified mode saves only the changed settings, not the whole file.
            config.Save(ConfigurationSaveMode.Modified);
            BelvaVo.RefreshSection("appSettings");//重新载入
            config = null;
            configFileMap = null;
        }
        public static string ReadSetting(string SettingName)
        {
            return BelvaVo.AppSettings[SettingName];
        }
    }
}
