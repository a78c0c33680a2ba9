// Stands in for AdysTech.CredentialManager (the Windows credential store). Credentials are
// kept in a small file under the user's application-data folder, one per target and type,
// the password protected for the current user (DPAPI through ProtectedData).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace AdysTech.CredentialManager
{
    public enum CredentialType
    {
        Generic = 1,
        Windows = 2,
        Certificate = 3
    }

    public static class CredentialManager
    {
        internal static string StoreFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AdysTech.CredentialManager", "credentials.txt");

        public static NetworkCredential GetCredentials(string target, CredentialType type = CredentialType.Generic)
        {
            // Only entries saved through this class are found. A credential that Windows or
            // another program put in the Windows credential store gives null here, while the real
            // library reads that store.
            var line = Read().FirstOrDefault(l => l[0] == Key(target, type));
            if (line == null)
                return null;
            var password = ProtectedData.Unprotect(Convert.FromBase64String(line[2]), null, DataProtectionScope.CurrentUser);
            return new NetworkCredential(Encoding.UTF8.GetString(Convert.FromBase64String(line[1])), Encoding.UTF8.GetString(password));
        }

        public static bool SaveCredentials(string target, NetworkCredential credential, CredentialType type = CredentialType.Generic)
        {
            if (credential == null)
                throw new ArgumentNullException(nameof(credential));
            var lines = Read().Where(l => l[0] != Key(target, type)).ToList();
            var password = ProtectedData.Protect(Encoding.UTF8.GetBytes(credential.Password ?? ""), null, DataProtectionScope.CurrentUser);
            lines.Add(new[] { Key(target, type), Convert.ToBase64String(Encoding.UTF8.GetBytes(credential.UserName ?? "")), Convert.ToBase64String(password) });
            Write(lines);
            return true;
        }

        public static bool RemoveCredentials(string target, CredentialType type = CredentialType.Generic)
        {
            var all = Read();
            var lines = all.Where(l => l[0] != Key(target, type)).ToList();
            if (lines.Count == all.Count)
                return false;
            Write(lines);
            return true;
        }

        private static string Key(string target, CredentialType type)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(type + ":" + target));
        }

        private static List<string[]> Read()
        {
            if (!File.Exists(StoreFile))
                return new List<string[]>();
            return File.ReadAllLines(StoreFile).Select(l => l.Split('\t')).Where(l => l.Length == 3).ToList();
        }

        private static void Write(List<string[]> lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(StoreFile));
            File.WriteAllLines(StoreFile, lines.Select(l => string.Join("\t", l)));
        }
    }
}
