/*
 * Reads appSettings through ConfigurationManager and writes them by opening the executable's
 * config file by name, adding or updating a key and saving. Refreshing the section afterwards
 * makes the next ReadSetting return the written value instead of a cached one.
 */
using System.Configuration;

namespace VelmeVel.ViewModelHelper
{
    /// <summary>
    /// 读取/写入程序配置文件
    /// </summary>
    public static class SettingsHelper
    {
        /// <summary>
        /// 写配置文件
        /// </summary>
        /// <param name="SettingName">配置项的名称（对应于Key）</param>
        /// <param name="SttingValue">配置项的值</param>
        public static void WriteSettings(string SettingName, string SttingValue)
        {
            configFileMap = new ExeConfigurationFileMap();//获取配置文件类
            // The file name is resolved against the application's base directory, not the
            // current working directory.
            configFileMap.ExeConfigFilename = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, configFile);//设置配置文件地址
            config = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);//根据配置文件地址读取配置文件
            // Updating an existing key instead of adding keeps repeated writes of one key from
            // duplicating it.
            if (config.AppSettings.Settings[SettingName] != null)       //如果key存在
            {
                config.AppSettings.Settings[SettingName].Value = SttingValue;     //修改对应的Value值
            }
            else
            {
                config.AppSettings.Settings.Add(SettingName, SttingValue);        //否则添加key值
            }

            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
            // Each write reopens the file; nothing is held between calls.
            config = null;
            configFileMap = null;

        }

        public static ExeConfigurationFileMap configFileMap;
        public static string appPath = System.IO.Path.GetFileName(System.Reflection.Assembly.GetEntryAssembly().GetName().Name);
        /// <summary>
        /// For an entry assembly named Demo this is "Demo.exe.config".
        /// </summary>
        public static string configFile = appPath + ".exe.config";
        public static Configuration config;

        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <param name="SettingName">配置项的名称（对应于Key）</param>
        /// <returns></returns>
        public static string ReadSetting(string SettingName)
        {
            return ConfigurationManager.AppSettings[SettingName];
        }
    }
}
