/*
 * Reads the named app setting from the application config file and returns it trimmed.
 */
using System;
using System.Configuration;

namespace poscashier
{
    public class Configs
    {
        public static string AppSettingsValue(string key)
        {
            return ConfigurationManager.AppSettings[key].ToString().Trim();
        }

    }
}
