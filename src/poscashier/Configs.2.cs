/*
 * Returns the trimmed appSettings value stored under the given configuration key.
 */
using log4net;
using System;
using System.Configuration;

namespace PosCashier
{
    public class Configs
    {
        public static string AppSettingsValue(string key)
        {
            return ConfigurationManager.AppSettings[key].ToString().Trim();
        }
    }
}
