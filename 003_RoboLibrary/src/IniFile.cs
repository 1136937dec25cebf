/*
 * Keeps no state but the path: every read loads the whole file again and every write rewrites it,
 * so edits made by others between calls are seen. FindSection locates a section's span of lines,
 * IsKey matches a "key=value" line, and the public readers and writers build on those two.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RoboLibrary
{
    /// <summary>
    /// Reads and writes a Windows-style .ini file; section and key names compare without case.
    /// </summary>
    public class IniFile
    {
        private readonly string m_Path;

        public IniFile(string path)
        {
            m_Path = path;
        }

        private List<string> ReadLines()
        {
            // A missing file reads as no lines, so reads return their defaults and the first write
            // creates the file.
            return File.Exists(m_Path) ? new List<string>(File.ReadAllLines(m_Path)) : new List<string>();
        }

        private void WriteLines(List<string> lines)
        {
            // Writes every line back with Encoding.Default; the file is replaced as a whole.
            File.WriteAllLines(m_Path, lines.ToArray(), Encoding.Default);
        }

        private static bool IsSection(string line, out string name)
        {
            string trimmed = line.Trim();
            name = null;
            if (trimmed.StartsWith("[") && trimmed.EndsWith("]"))
            {
                // Inner spaces are trimmed too, so "[ Main ]" yields "Main".
                name = trimmed.Substring(1, trimmed.Length - 2).Trim();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the lines of a section: the index of its header and the index past its last line;
        /// the header is -1 when the section is missing.
        /// </summary>
        private static void FindSection(List<string> lines, string section, out int header, out int end)
        {
            header = -1;
            end = lines.Count;
            for (int i = 0; i < lines.Count; i++)
            {
                string name;
                if (IsSection(lines[i], out name))
                {
                    // The next header after a match ends the span, and a later header with the
                    // same name is never reached, so only the first copy of a section is used.
                    // Example: for "[A]","x=1","[B]","y=2", section A gives header 0 and end 2,
                    // and B gives header 2 and end 4.
                    if (header >= 0)
                    {
                        end = i;
                        return;
                    }
                    if (string.Equals(name, section, StringComparison.OrdinalIgnoreCase))
                        header = i;
                }
            }
        }

        private static bool IsKey(string line, string key, out string value)
        {
            value = null;
            int eq = line.IndexOf('=');
            // Splits at the first '=', so "a = b=c" matches key "a" with value "b=c"; lines
            // without '=' never match.
            if (eq < 0 || !string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                return false;
            value = line.Substring(eq + 1).Trim();
            return true;
        }

        public string IniReadValue(string section, string key, string defaultValue)
        {
            List<string> lines = ReadLines();
            int header, end;
            FindSection(lines, section, out header, out end);
            for (int i = header + 1; header >= 0 && i < end; i++)
            {
                string value;
                if (IsKey(lines[i], key, out value))
                    return value;
            }
            return defaultValue;
        }

        public int IniReadInt(string section, string key, int defaultValue)
        {
            int value;
            // A missing key, or text that int.TryParse rejects such as "abc", yields defaultValue.
            return int.TryParse(IniReadValue(section, key, null), out value) ? value : defaultValue;
        }

        /// <summary>
        /// The "key=value" lines of a section in file order.
        /// </summary>
        public string[] IniReadSection(string section)
        {
            List<string> lines = ReadLines();
            List<string> result = new List<string>();
            int header, end;
            FindSection(lines, section, out header, out end);
            for (int i = header + 1; header >= 0 && i < end; i++)
            {
                // An index greater than zero skips lines with no '=' and lines that start with
                // '=', as they have no key.
                if (lines[i].IndexOf('=') > 0)
                    result.Add(lines[i].Trim());
            }
            return result.ToArray();
        }

        /// <summary>
        /// Replaces the whole section with the given "key=value" lines.
        /// </summary>
        public void IniWriteSection(string section, string content)
        {
            List<string> lines = ReadLines();
            int header, end;
            FindSection(lines, section, out header, out end);
            // Accepts NUL-separated or line-separated entries alike and drops the empty pieces, so
            // "a=1\0b=2\0\0" gives two lines.
            string[] entries = content.Split(new char[] { '\0', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            if (header >= 0)
            {
                // Drops every line between this header and the next, blank lines included; empty
                // content leaves just the header.
                lines.RemoveRange(header + 1, end - header - 1);
                lines.InsertRange(header + 1, entries);
            }
            else
            {
                lines.Add("[" + section + "]");
                lines.AddRange(entries);
            }
            WriteLines(lines);
        }

        public void IniWriteValue(string section, string key, string value)
        {
            List<string> lines = ReadLines();
            int header, end;
            FindSection(lines, section, out header, out end);
            if (header < 0)
            {
                lines.Add("[" + section + "]");
                lines.Add(key + "=" + value);
            }
            else
            {
                int last = header;
                for (int i = header + 1; i < end; i++)
                {
                    string old;
                    if (IsKey(lines[i], key, out old))
                    {
                        // Only the first matching line is replaced, and it takes the key's
                        // spelling as passed in.
                        lines[i] = key + "=" + value;
                        WriteLines(lines);
                        return;
                    }
                    if (lines[i].Trim().Length > 0)
                        last = i;
                }
                // Inserting after the last non-blank line keeps blank lines before the next
                // header: with "[A]","x=1","","[B]", writing y puts "y=..." at index 2.
                lines.Insert(last + 1, key + "=" + value);
            }
            WriteLines(lines);
        }
    }
}
