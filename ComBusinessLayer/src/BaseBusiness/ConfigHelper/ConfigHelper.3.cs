/*
 * Looks up one key in a named configuration section read as a name/value collection, and returns
 * an empty string whenever the key or section can't be read.
 */
using System;
using System.Configuration;
using System.Collections.Specialized;

namespace ComBusinessLayer.BaseBusiness.ConfigHelper
{
    public class ConfigHelper
    {
        /// <summary>
        /// 获取配置值
        /// </summary>
        /// <param name="section">节点名称</param>
        /// <param name="key">键名称</param>
        /// <returns></returns>
        public static string GetValue(string section, string key)
        {
            try
            {
                // If the section is missing or isn't a NameValueCollection, the cast yields null,
                // the indexer throws, and the catch returns an empty string.
                NameValueCollection settings = ConfigurationManager.GetSection(section) as NameValueCollection;
                if (settings[key] == null)
                {
                    return "";
                }
                else
                {
                    return settings[key].ToString();
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
