// Stand-in for the CredentialManagement package (a wrapper of the Windows Credential Manager),
// which is not served here. Only the members that the program calls: an entry is kept per Target
// in a file under the user's local application-data folder.
using System.Text.Json;

namespace CredentialManagement
{
    public enum PersistanceType
    {
        LocalComputer
    }

    public enum CredentialType
    {
        Generic
    }

    public class Credential
    {
        public string Target { get; set; } = string.Empty;
        public string Username { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public PersistanceType PersistanceType { get; set; }
        public CredentialType Type { get; set; }

        private string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "CredentialManagement", Target + ".json");

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(new[] { Username, Password }));
        }

        public bool Load()
        {
            if (!File.Exists(FilePath)) return false;
            var kept = JsonSerializer.Deserialize<string[]>(File.ReadAllText(FilePath))!;
            Username = kept[0];
            Password = kept[1];
            return true;
        }

        public void Delete()
        {
            File.Delete(FilePath);
        }
    }
}
