/*
 * Reads one key from a named NameValueCollection section of the application config and returns an
 * empty string when the key is missing or the lookup fails.
 */
using System;
using System.Configuration;
using System.Collections.Specialized;

namespace ComBusinessLayer.BaseBusiness.ConfigHelper
{
    public class ConfigHelper
    {
        public static string GetValue(string section, string key)
        {
            try
            {
                NameValueCollection config = ConfigurationManager.GetSection(section) as NameValueCollection;
                // A missing section makes config null, so this indexer throws and the catch
                // returns empty.
                if (config[key] == null)
                {
                    return "";
                }
                return config[key].ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
