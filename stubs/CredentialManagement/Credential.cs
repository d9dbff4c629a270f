// Stand-in for the CredentialManagement package's Credential, which wraps the Windows credential
// store. Neither exists on this machine: entries are kept in a per-user store file instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CredentialManagement
{
    public class Credential
    {
        public string Target { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// One line an entry: target, user name and password, each escaped, separated by tabs.
        /// </summary>
        private static string StorePath
        {
            get
            {
                var folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                return Path.Combine(Path.Combine(folder, "CredentialManagement"), "credentials");
            }
        }

        private static List<string[]> ReadStore()
        {
            if (!File.Exists(StorePath))
            {
                return new List<string[]>();
            }
            return File.ReadAllLines(StorePath)
                .Select(line => line.Split('\t').Select(Uri.UnescapeDataString).ToArray())
                .Where(fields => fields.Length == 3)
                .ToList();
        }

        private string[] Find()
        {
            return ReadStore().FirstOrDefault(fields => string.Equals(fields[0], Target, StringComparison.OrdinalIgnoreCase));
        }

        public bool Exists()
        {
            return Find() != null;
        }

        public bool Load()
        {
            var fields = Find();
            if (fields == null)
            {
                return false;
            }
            Username = fields[1];
            Password = fields[2];
            return true;
        }

        public bool Save()
        {
            var entries = ReadStore().Where(fields => !string.Equals(fields[0], Target, StringComparison.OrdinalIgnoreCase)).ToList();
            entries.Add(new[] { Target, Username ?? string.Empty, Password ?? string.Empty });
            Directory.CreateDirectory(Path.GetDirectoryName(StorePath));
            File.WriteAllLines(StorePath, entries.Select(fields => string.Join("\t", fields.Select(Uri.EscapeDataString))));
            // Save always reports success in this stub, while the real class returns false when
            // the Windows credential store refuses the write.
            return true;
        }
    }
}
