/*
 * Reads and writes single values in INI-style text files by scanning every line and tracking the
 * latest "[section]" header. Section and key names are trimmed and compared case-sensitively.
 * Reading returns the first matching value. Writing loads the whole file, replaces the first
 * matching line or inserts a new one, and writes every line back.
 */
using System.Collections.Generic;
using System.IO;

namespace AutoUpdaterV2
{
    /// <summary>
    /// 读写INI配置文件: "[节]" 与 "键=值" 行
    /// </summary>
    public class OperateIniFile
    {
        /// <summary>
        /// 读取键值, 文件、节或键不存在时返回 noText
        /// </summary>
        public static string ReadIniData(string section, string key, string noText, string iniFilePath)
        {
            if (!File.Exists(iniFilePath))
            {
                return noText;
            }
            // Lines before the first header belong to no named section.
            string current = null;
            foreach (string line in File.ReadAllLines(iniFilePath))
            {
                string s = line.Trim();
                if (s.StartsWith("[") && s.EndsWith("]"))
                {
                    current = s.Substring(1, s.Length - 2).Trim();
                }
                else if (current == section && s.Contains("=") && s.Substring(0, s.IndexOf('=')).Trim() == key)
                {
                    // Only the first '=' splits the line, so a value may contain '='; for example,
                    // "a = b=c" gives key "a" and value "b=c".
                    return s.Substring(s.IndexOf('=') + 1).Trim();
                }
            }
            return noText;
        }

        /// <summary>
        /// 写入键值, 节或键不存在时添加
        /// </summary>
        public static void WriteIniData(string section, string key, string value, string iniFilePath)
        {
            List<string> lines = File.Exists(iniFilePath) ? new List<string>(File.ReadAllLines(iniFilePath)) : new List<string>();
            string current = null;
            // Index just after the target section's last non-blank line, where a new key is
            // inserted; -1 means no header for the section was found.
            int sectionEnd = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string s = lines[i].Trim();
                if (s.StartsWith("[") && s.EndsWith("]"))
                {
                    current = s.Substring(1, s.Length - 2).Trim();
                    if (current == section)
                    {
                        sectionEnd = i + 1;
                    }
                }
                else if (current == section)
                {
                    if (s.Contains("=") && s.Substring(0, s.IndexOf('=')).Trim() == key)
                    {
                        // The matched line is rewritten without its original spacing, and the
                        // method stops after the first match.
                        lines[i] = key + "=" + value;
                        File.WriteAllLines(iniFilePath, lines.ToArray());
                        return;
                    }
                    // Blank lines do not move the insertion point, so a new key follows the
                    // section's last entry rather than any blank lines that come after it.
                    if (s != "")
                    {
                        sectionEnd = i + 1;
                    }
                }
            }
            if (sectionEnd < 0)
            {
                // A missing section is added as a header at the end of the file, and the key goes
                // directly below it.
                lines.Add("[" + section + "]");
                sectionEnd = lines.Count;
            }
            // For example, writing y into section A of the lines "[A]", "x=1", "", "[B]" gives
            // sectionEnd 2, so "y=value" lands before the blank line.
            lines.Insert(sectionEnd, key + "=" + value);
            File.WriteAllLines(iniFilePath, lines.ToArray());
        }
    }
}
