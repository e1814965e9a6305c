/*
 * Keeps up to ten file paths, newest first, in memory and mirrors them to the registry values
 * File1 to File10. The menu is rebuilt after every load or change, and clicking an entry calls the
 * owner's OpenMRUFile with that path. Initialize must run first, because it sets the owner, menu
 * and key that every other member uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;

namespace QuasaTo
{
    /// <summary>The owner of a recent-files menu: it opens the file picked from the menu.</summary>
    public interface IMRUClient
    {
        void OpenMRUFile(string fileName);
    }

    /// <summary>
    /// Keeps the recent files, newest first, under "MRU" below the given registry path of
    /// HKEY_CURRENT_USER, and lists them in the recent-files menu.
    /// </summary>
    class MRUManager
    {
        private const int MaxFiles = 10;
        private IMRUClient owner;
        private ToolStripMenuItem menuItem;
        private RegistryKey key;
        private readonly List<string> files = new List<string>();

        public void Initialize(IMRUClient owner, ToolStripMenuItem mruItem, string regSubKey)
        {
            this.owner = owner;
            menuItem = mruItem;
            // CreateSubKey opens the key or creates it, so the first run starts with an empty
            // list. Forward slashes in the given path become registry separators.
            key = Registry.CurrentUser.CreateSubKey(Path.Combine(regSubKey, "MRU").Replace('/', '\\'));
            for (int i = 1; i <= MaxFiles; i++)
            {
                // Missing, empty or non-string values are skipped, so gaps among File1 to File10
                // close up in the list.
                if (key.GetValue("File" + i) is string file && file.Length != 0)
                    files.Add(file);
            }
            UpdateMenu();
        }

        public string[] Files => files.ToArray();

        public string CurrentDir
        {
            set => key.SetValue("CurrentDir", value);
        }

        public void Add(string file)
        {
            // Removing first moves an existing entry to the top instead of listing it twice. The
            // match is exact and case-sensitive.
            files.Remove(file);
            files.Insert(0, file);
            if (files.Count > MaxFiles)
                files.RemoveAt(MaxFiles);
            Save();
        }

        public void Remove(string file)
        {
            if (files.Remove(file))
                Save();
        }

        private void Save()
        {
            for (int i = 1; i <= MaxFiles; i++)
            {
                // Slots beyond the list's length are deleted, with no error if they are already
                // absent, so the registry holds no leftover entries after a removal.
                if (i <= files.Count)
                    key.SetValue("File" + i, files[i - 1]);
                else
                    key.DeleteValue("File" + i, false);
            }
            UpdateMenu();
        }

        private void UpdateMenu()
        {
            menuItem.DropDownItems.Clear();
            foreach (var (file, i) in files.Select((f, i) => (f, i)))
            {
                // The access key is the position modulo 10, so the tenth entry gets "&0". Each
                // handler captures its own path.
                menuItem.DropDownItems.Add(new ToolStripMenuItem($"&{(i + 1) % 10} {file}", null,
                    (s, e) => owner.OpenMRUFile(file)));
            }
            menuItem.Enabled = files.Count != 0;
        }
    }
}
