/*
 * Keeps the program's settings in an INI file under the user's application data folder, with three
 * boolean options in a "Default" section and one section per named shortcut entry. Read loads the
 * file into the fields and the shortcuts dictionary when the file exists. Write saves the options
 * and replaces the file's shortcut sections with the current dictionary. Both build a fresh Ini
 * object on sIniFile, so the path must be set before either is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace ShortcutMaker
{
    public class Config
    {
        /// <summary>
        /// The default path is config.ini inside the same per-user folder the constructor creates;
        /// the second constructor replaces it.
        /// </summary>
        string sIniFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + Application.ProductName + "\\config.ini";

        public bool bShowTooltip = true;
        public bool bUpdateCheck = true;
        public bool bShowKeypress = true;

        /// <summary>
        /// Maps a section name to its shortcut data; a new instance starts with one empty "Global"
        /// entry, which stays unless Read finds at least two sections.
        /// </summary>
        public Dictionary<string, ShortcutData> shortcuts = new Dictionary<string, ShortcutData>();

        public Config()
        {
            string sPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + Application.ProductName;

            if (!Directory.Exists(sPath))
            {
                Directory.CreateDirectory(sPath);
            }

            shortcuts.Add("Global", new ShortcutData());
        }

        /// <summary>
        /// The parameterless constructor runs first, so the application data folder is created even
        /// when the given file lies elsewhere.
        /// </summary>
        public Config(string iniFilePath)
            : this()
        {
            sIniFile = iniFilePath;
        }

        public void Read()
        {
            Ini ini = new Ini(sIniFile);

            if (File.Exists(ini.IniFile))
            {
                // Missing keys fall back to "true"; bool.Parse accepts only true or false in any
                // case, so other stored text throws FormatException.
                bShowTooltip = bool.Parse(ini.ReadValue("Default", "bShowTooltip", "true"));
                bUpdateCheck = bool.Parse(ini.ReadValue("Default", "bUpdateCheck", "true"));
                bShowKeypress = bool.Parse(ini.ReadValue("Default", "bShowKeypress", "true"));

                string[] secs = ini.ReadSections();
                int iSecCount = secs.Length;

                // With one section or fewer, the default "Global" entry is kept; otherwise the
                // file's sections replace the dictionary wholly.
                if (iSecCount > 1)
                {
                    shortcuts.Clear();
                }

                // Index 0 is skipped, so the first section returned is never loaded as a shortcut,
                // and Write likewise never removes it.
                for (int i = 1; i < iSecCount; i++)
                {
                    string[] keys = ini.ReadValues(secs[i]);
                    int iKeyCount = keys.Length;

                    List<string> keyvalue = new List<string>();
                    string sPath = "Global";

                    for (int j = 0; j < iKeyCount; j++)
                    {
                        // A substring test, so any key whose name contains appPath sets the path
                        // and the last such key wins; a section without one gets "Global".
                        if (keys[j].Contains("appPath"))
                        {
                            sPath = ini.ReadValue(secs[i], keys[j]);
                        }
                        else
                        {
                            keyvalue.Add(keys[j] + "=" + ini.ReadValue(secs[i], keys[j]));
                        }
                    }
                    // Other keys are rebuilt as "key=value" strings, the form Write splits again.
                    shortcuts.Add(secs[i], new ShortcutData(keyvalue.ToArray(), sPath));
                }
            }
        }

        public void Write()
        {
            Ini ini = new Ini(sIniFile);
            ini.WriteValue("Default", "bShowTooltip", bShowTooltip.ToString());
            ini.WriteValue("Default", "bUpdateCheck", bUpdateCheck.ToString());
            ini.WriteValue("Default", "bShowKeypress", bShowKeypress.ToString());

            string[] secs = ini.ReadSections();
            int iSecCount = secs.Length;

            // Removing the old shortcut sections first keeps entries deleted from the dictionary
            // from surviving in the file.
            if (iSecCount > 1)
            {
                for (int i = 1; i < iSecCount; i++)
                {
                    ini.RemoveSection(secs[i]);
                }
            }

            secs = shortcuts.Keys.ToArray();
            iSecCount = secs.Length;

            for (int i = 0; i < iSecCount; i++)
            {
                int iKeyCount = shortcuts[secs[i]].data.Count;
                // appPath is written before the entry's keys, for every entry including the
                // default "Global" one.
                ini.WriteValue(secs[i], "appPath", shortcuts[secs[i]].appPath);

                for (int j = 0; j < iKeyCount; j++)
                {
                    // Each entry is stored as "key=value", split at its first '='; an entry
                    // without '=' throws IndexOutOfRangeException.
                    string[] keyvalue = shortcuts[secs[i]].data[j].Split(new char[] { '=' }, 2);
                    ini.WriteValue(secs[i], keyvalue[0], keyvalue[1]);
                }
            }
        }
    }
}
