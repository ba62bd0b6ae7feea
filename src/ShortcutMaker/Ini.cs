using System;
using System.Collections.Generic;
using System.IO;

namespace ShortcutMaker
{
    /// <summary>
    /// Plain INI file of "[section]" headers and "key=value" lines. Every call reads the file
    /// again, and every change writes it back at once. Names compare without regard to case.
    /// </summary>
    public class Ini
    {
        public string IniFile { get; private set; }

        public Ini(string file)
        {
            IniFile = file;
        }

        public string ReadValue(string section, string key)
        {
            return ReadValue(section, key, "");
        }

        public string ReadValue(string section, string key, string sDefault)
        {
            List<string> lines = ReadLines();
            int iLine = FindKey(lines, section, key);
            if (iLine < 0)
            {
                return sDefault;
            }
            return lines[iLine].Substring(lines[iLine].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Section names in file order.
        /// </summary>
        public string[] ReadSections()
        {
            List<string> secs = new List<string>();
            foreach (string line in ReadLines())
            {
                string sName = SectionName(line);
                if (sName != null)
                {
                    secs.Add(sName);
                }
            }
            return secs.ToArray();
        }

        /// <summary>
        /// Key names of one section in file order.
        /// </summary>
        public string[] ReadValues(string section)
        {
            List<string> lines = ReadLines();
            List<string> keys = new List<string>();
            int iEnd;
            for (int i = FindSection(lines, section, out iEnd) + 1; i > 0 && i < iEnd; i++)
            {
                string sKey = KeyName(lines[i]);
                if (sKey != null)
                {
                    keys.Add(sKey);
                }
            }
            return keys.ToArray();
        }

        public void WriteValue(string section, string key, string value)
        {
            List<string> lines = ReadLines();
            string sLine = key + "=" + value;
            int iLine = FindKey(lines, section, key);

            if (iLine >= 0)
            {
                lines[iLine] = sLine;
            }
            else
            {
                int iEnd;
                if (FindSection(lines, section, out iEnd) < 0)
                {
                    lines.Add("[" + section + "]");
                    iEnd = lines.Count;
                }
                // A new key goes after the section's last non-blank line.
                while (iEnd > 0 && lines[iEnd - 1].Trim() == "")
                {
                    iEnd--;
                }
                lines.Insert(iEnd, sLine);
            }
            File.WriteAllLines(IniFile, lines.ToArray());
        }

        public void RemoveSection(string section)
        {
            List<string> lines = ReadLines();
            int iEnd;
            int iStart = FindSection(lines, section, out iEnd);
            if (iStart >= 0)
            {
                lines.RemoveRange(iStart, iEnd - iStart);
                File.WriteAllLines(IniFile, lines.ToArray());
            }
        }

        #region Parsing
        private List<string> ReadLines()
        {
            if (!File.Exists(IniFile))
            {
                return new List<string>();
            }
            return new List<string>(File.ReadAllLines(IniFile));
        }

        private static string SectionName(string line)
        {
            string sLine = line.Trim();
            if (sLine.StartsWith("[") && sLine.EndsWith("]"))
            {
                return sLine.Substring(1, sLine.Length - 2).Trim();
            }
            return null;
        }

        private static string KeyName(string line)
        {
            // Comment lines start with ';' and carry no key.
            int iEq = line.IndexOf('=');
            if (iEq <= 0 || line.TrimStart().StartsWith(";"))
            {
                return null;
            }
            return line.Substring(0, iEq).Trim();
        }

        /// <summary>
        /// Index of the section's header line, or -1; iEnd is the index of the next header or the
        /// line count.
        /// </summary>
        private static int FindSection(List<string> lines, string section, out int iEnd)
        {
            int iStart = -1;
            iEnd = lines.Count;
            for (int i = 0; i < lines.Count; i++)
            {
                string sName = SectionName(lines[i]);
                if (sName == null)
                {
                    continue;
                }
                if (iStart >= 0)
                {
                    iEnd = i;
                    break;
                }
                if (string.Equals(sName, section, StringComparison.OrdinalIgnoreCase))
                {
                    iStart = i;
                }
            }
            return iStart;
        }

        private static int FindKey(List<string> lines, string section, string key)
        {
            int iEnd;
            for (int i = FindSection(lines, section, out iEnd) + 1; i > 0 && i < iEnd; i++)
            {
                if (string.Equals(KeyName(lines[i]), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
        #endregion
    }
}
