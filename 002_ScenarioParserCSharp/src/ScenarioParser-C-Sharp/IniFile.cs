/*
 * Reads INI data in two ways: single values from a file on disk through the Windows
 * GetPrivateProfileString call, and whole INI strings parsed with IniParser into a flat
 * key-to-value dictionary. Global keys keep their own names, and section keys are renamed by
 * InternalKey.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using IniParser;
using IniParser.Model;

namespace ScenarioParser
{
    class IniFile
    {
        /// <summary>
        /// Example: section "Cam" and key "gain" give "$Cam_gain", keeping section keys apart from
        /// global keys stored under their bare names.
        /// </summary>
        internal static string InternalKey(string section, string key)
        {
            return "$" + section + "_" + key;
        }

        [DllImport("KERNEL32.DLL")]
        private static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpResturnedString, uint nSize, string lpFileName);

        /// <summary>
        /// Starts with a 32-character buffer and doubles it until the read fits; a missing key
        /// yields the empty default string.
        /// </summary>
        public static string GetValue(string iniFilePath, string section, string key)
        {
            var temp = new StringBuilder(32);
            // A value too long for the buffer comes back cut to nSize - 1: read it again with a larger one.
            while (GetPrivateProfileString(section, key, "", temp, System.Convert.ToUInt32(temp.Capacity), iniFilePath) == temp.Capacity - 1)
            {
                temp.Capacity *= 2;
            }
            return temp.ToString();
        }

        /// <summary>
        /// Null or empty input succeeds with an empty dictionary, while any exception during
        /// parsing returns false.
        /// </summary>
        public static bool ParseIniString(string iniString, out Dictionary<string, string> keyToValue)
        {
            keyToValue = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(iniString))
            {
                return true;
            }
            try
            {
                var data = new StreamIniDataParser().Parser.Parse(iniString);

                foreach (KeyData keyData in data.Global)
                {
                    keyToValue[keyData.KeyName] = keyData.Value;
                }

                foreach (SectionData section in data.Sections)
                {
                    foreach (KeyData keyData in section.Keys)
                    {
                        string key = InternalKey(section.SectionName, keyData.KeyName);
                        keyToValue[key] = keyData.Value;
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
