using System;
using Microsoft.Win32;

namespace QuasaTo
{
    /// <summary>
    /// A registry key with typed queries that fall back to a default. A wrapper may hold no key
    /// (Key == null) when the key it was opened for does not exist.
    /// </summary>
    class MyRegistryKey : IDisposable
    {
        public MyRegistryKey(RegistryKey key)
        {
            Key = key;
        }

        public static explicit operator MyRegistryKey(RegistryKey key) => new MyRegistryKey(key);

        public RegistryKey Key { get; }

        /// <summary>The key's path without the hive, for example "Software\Co\App\1.0".</summary>
        public string ShortName => Key.Name.Substring(Key.Name.IndexOf('\\') + 1);

        public MyRegistryKey CreateSubKey(string name) => new MyRegistryKey(Key.CreateSubKey(name));

        public MyRegistryKey OpenSubKey(string name) => new MyRegistryKey(Key.OpenSubKey(name, true));

        public void SetValue(string name, object value) => Key.SetValue(name, value);

        public void SetValue(string name, object value, RegistryValueKind kind) => Key.SetValue(name, value, kind);

        public string QueryStringValue(string name, string defaultValue) => Key.GetValue(name)?.ToString() ?? defaultValue;

        public int QueryDwordValue(string name, int defaultValue)
        {
            object value = Key.GetValue(name);
            return value is int i ? i : int.TryParse(value as string, out i) ? i : defaultValue;
        }

        /// <summary>A bool is stored as the string "True" or "False", or as a DWORD.</summary>
        public bool QueryBooleanValue(string name, bool defaultValue)
        {
            object value = Key.GetValue(name);
            return value is int i ? i != 0 : bool.TryParse(value as string, out bool b) ? b : defaultValue;
        }

        public bool QueryOnKeyExist(string name)
        {
            using (RegistryKey key = Key.OpenSubKey(name))
                return key != null;
        }

        public string[] QuerySubKeyNames() => Key.GetSubKeyNames();

        public void DeleteValue(string name) => Key.DeleteValue(name, false);

        public void DeleteSubKey(string name, bool throwOnMissingSubKey) => Key.DeleteSubKeyTree(name, throwOnMissingSubKey);

        /// <summary>
        /// Copies the values and subkeys of this key to newPath in the same hive, then deletes
        /// this key.
        /// </summary>
        public void RenameKey(string newPath)
        {
            string hive = Key.Name.Substring(0, Key.Name.IndexOf('\\'));
            RegistryKey root = hive == Registry.LocalMachine.Name ? Registry.LocalMachine : Registry.CurrentUser;
            using (RegistryKey target = root.CreateSubKey(newPath))
                CopyKey(Key, target);
            string oldPath = ShortName;
            Key.Close();
            root.DeleteSubKeyTree(oldPath, false);
        }

        private static void CopyKey(RegistryKey source, RegistryKey target)
        {
            foreach (string name in source.GetValueNames())
                target.SetValue(name, source.GetValue(name), source.GetValueKind(name));
            foreach (string name in source.GetSubKeyNames())
            {
                using (RegistryKey from = source.OpenSubKey(name))
                using (RegistryKey to = target.CreateSubKey(name))
                    CopyKey(from, to);
            }
        }

        public void Close() => Key?.Close();

        public void Dispose() => Close();
    }
}
