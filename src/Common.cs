/*
 * Writes the tool's log beside the executable, and reads and writes ini files as plain text lines.
 * LogMessage and LogError both go through WriteLog, which appends one line under a process-wide
 * lock. ReadIniSection scans the whole file on every call, so each ReadIniString parses the file
 * again. WriteIniString reads all lines, changes or inserts one, and rewrites the whole file. Both
 * parsers track the current section the same way, so the next read finds a value just written.
 */
namespace MyCommonFunction
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// The tool's log file and config.ini access. The ini files are read and written here in
    /// managed code: keys before the first section belong to the section "", names ignore case.
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// Serializes appends from all threads of this process so that two log lines never
        /// interleave.
        /// </summary>
        private static readonly object logLock = new object();

        public static string LogFile
        {
            get { return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "SoftwareUpdateTool.log"); }
        }

        public static void LogMessage(string text)
        {
            WriteLog("INFO", text);
        }

        public static void LogError(string text)
        {
            WriteLog("ERROR", text);
        }

        /// <summary>
        /// An empty text writes a separator line between the user's actions.
        /// </summary>
        private static void WriteLog(string level, string text)
        {
            // Null or empty text gives 60 dashes with no time or level; any other text gets the
            // local time to milliseconds and the level in brackets in front of it.
            string line = string.IsNullOrEmpty(text) ? new string('-', 60) : string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, level, text);
            lock (logLock)
            {
                File.AppendAllText(LogFile, line + Environment.NewLine);
            }
        }

        public static string ReadIniString(string section, string key, string file)
        {
            string value;
            // A missing key, section or file all give string.Empty, so a caller cannot tell an
            // absent key from an empty value.
            return ReadIniSection(section, file).TryGetValue(key, out value) ? value : string.Empty;
        }

        public static Dictionary<string, string> ReadIniSection(string section, string file)
        {
            // Keys compare ignoring case; when a key repeats in the section, the last line wins
            // because the indexer overwrites it.
            Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string current = string.Empty;
            // A missing file reads as no lines and gives an empty dictionary.
            foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
            {
                string text = line.Trim();
                int equal = text.IndexOf('=');
                if (text.StartsWith("[") && text.EndsWith("]"))
                {
                    // Every header switches the current section, so keys of other sections are
                    // skipped; a section whose header appears twice contributes keys from both
                    // parts.
                    current = text.Substring(1, text.Length - 2).Trim();
                }
                else if (equal > 0 && !text.StartsWith(";") && string.Equals(current, section, StringComparison.OrdinalIgnoreCase))
                {
                    // Only lines with a non-empty key before the first '=' reach here; the value
                    // is everything after that '=', so "a = b=c" gives key "a" and value "b=c".
                    values[text.Substring(0, equal).Trim()] = text.Substring(equal + 1).Trim();
                }
            }
            return values;
        }

        /// <summary>
        /// Replaces the key's line in its section, or adds the key at the end of the section, or
        /// the section at the end of the file.
        /// </summary>
        public static void WriteIniString(string section, string key, string value, string file)
        {
            List<string> lines = new List<string>(File.Exists(file) ? File.ReadAllLines(file) : new string[0]);
            string current = string.Empty;
            // The unnamed section has no header to find, so insertion starts at the top of the
            // file and no header is ever added for it.
            int insertAt = string.IsNullOrEmpty(section) ? 0 : -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string text = lines[i].Trim();
                int equal = text.IndexOf('=');
                if (text.StartsWith("[") && text.EndsWith("]"))
                {
                    current = text.Substring(1, text.Length - 2).Trim();
                }
                else if (equal > 0 && string.Equals(current, section, StringComparison.OrdinalIgnoreCase) && string.Equals(text.Substring(0, equal).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    // The caller's casing of the key replaces the line's, and the search ends at
                    // the first matching line.
                    lines[i] = key + "=" + value;
                    File.WriteAllLines(file, lines.ToArray());
                    return;
                }
                if (string.Equals(current, section, StringComparison.OrdinalIgnoreCase) && text.Length > 0)
                {
                    // Every non-empty line of the matching section, its header included, moves the
                    // insertion point past it; e.g. for "[A]", "x=1", "", "[B]" the point ends at
                    // 2, so the new key goes right after x=1 and before the blank line.
                    insertAt = i + 1;
                }
            }
            // Still -1 means the section's header was never seen, so the header is appended with
            // the key after it.
            if (insertAt < 0)
            {
                lines.Add("[" + section + "]");
                insertAt = lines.Count;
            }
            lines.Insert(insertAt, key + "=" + value);
            File.WriteAllLines(file, lines.ToArray());
        }
    }
}
