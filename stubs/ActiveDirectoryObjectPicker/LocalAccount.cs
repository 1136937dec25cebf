// Stands in for the account database the object picker searches: this machine's users
// (/etc/passwd) and groups (/etc/group, ids below 1000 counting as built-in groups).
using System;
using System.Collections.Generic;
using System.IO;

namespace Tulpep.ActiveDirectoryObjectPicker
{
    internal sealed class LocalAccount
    {
        public string Name;
        public ObjectTypes Type;
        public string Description;

        /// <summary>
        /// Only users, groups and built-in groups are read; asking for computers, contacts or
        /// well-known principals adds no accounts here, whereas the Windows object picker lists
        /// those kinds too.
        /// </summary>
        public static List<LocalAccount> Read(ObjectTypes types)
        {
            List<LocalAccount> accounts = new List<LocalAccount>();
            if ((types & ObjectTypes.Users) != 0)
            {
                foreach (string[] fields in Entries("/etc/passwd"))
                {
                    accounts.Add(new LocalAccount { Name = fields[0], Type = ObjectTypes.Users, Description = fields.Length > 4 ? fields[4].Split(',')[0] : "" });
                }
            }
            if ((types & (ObjectTypes.Groups | ObjectTypes.BuiltInGroups)) != 0)
            {
                foreach (string[] fields in Entries("/etc/group"))
                {
                    int gid;
                    int.TryParse(fields.Length > 2 ? fields[2] : "", out gid);
                    ObjectTypes type = gid < 1000 ? ObjectTypes.BuiltInGroups : ObjectTypes.Groups;
                    if ((types & type) != 0)
                    {
                        accounts.Add(new LocalAccount { Name = fields[0], Type = type, Description = fields.Length > 3 ? fields[3] : "" });
                    }
                }
            }
            accounts.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
            return accounts;
        }

        private static IEnumerable<string[]> Entries(string file)
        {
            if (!File.Exists(file))
            {
                yield break;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Length > 0 && !line.StartsWith("#"))
                {
                    yield return line.Split(':');
                }
            }
        }
    }
}
