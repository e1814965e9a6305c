/*
 * Reads one named section of an INI-style file lazily. Each enumeration of GetSection rescans the
 * whole file, so Section must be set before enumerating. Every bracketed header switches the
 * reader into or out of the wanted section.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace QuasaTo
{
    /// <summary>Reads the "key=value" lines of one [section] of an INI-style file.</summary>
    class IniReader
    {
        private readonly string path;

        public IniReader(string path)
        {
            this.path = path;
        }

        public string Section { get; set; }

        /// <summary>The section's pairs in file order; comment lines (';' or '#') are skipped.</summary>
        public IEnumerable<KeyValuePair<string, string>> GetSection()
        {
            bool inSection = false;
            foreach (string raw in File.ReadLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // The match ignores case and spaces inside the brackets, so "[ Setup ]"
                    // matches Section "setup". A later header with the same name switches back in,
                    // so the pairs of repeated sections are all returned.
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), Section, StringComparison.OrdinalIgnoreCase);
                    continue;
                }
                int idx = line.IndexOf('=');
                // idx <= 0 drops lines with no '=' and lines with an empty key such as "=x". The
                // value may be empty, so "a=" yields ("a", ""). ";a=b" is skipped as a comment.
                if (!inSection || idx <= 0 || line.StartsWith(";") || line.StartsWith("#"))
                    continue;
                yield return new KeyValuePair<string, string>(line.Substring(0, idx).Trim(), line.Substring(idx + 1).Trim());
            }
        }
    }
}
