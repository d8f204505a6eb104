/*
 * Reads one value from a named section of the application's configuration file, and gives an empty
 * string where a value or section is missing instead of null or an exception.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;

namespace ComBusinessLayer.BaseBusiness.ConfigHelper
{
    /// <summary>
    /// 配置辅助类
    /// </summary>
    public class ConfigHelper
    {
        /// <summary>
        /// 从Appsettings节点获取某个Key配置节点的值
        /// </summary>
        /// <param name="section">项配置节</param>
        /// <param name="key">键Key</param>
        /// <returns></returns>
        public static string GetValue(string section, string key)
        {
            string result;
            try
            {
                // as gives null when the section is missing or is not a NameValueCollection. The
                // indexer then throws, and the catch turns that into string.Empty. A missing key
                // also gives "", so callers only ever receive a string.
                NameValueCollection nameValueCollection = ConfigurationManager.GetSection(section) as NameValueCollection;
                if (nameValueCollection[key] == null)
                {
                    result = "";
                }
                else
                {
                    result = nameValueCollection[key].ToString();
                }
            }
            catch (Exception)
            {
                result = string.Empty;
            }
            return result;
        }
    }
}
