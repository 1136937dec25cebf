// Stands in for Tulpep.ActiveDirectoryObjectPicker's DirectoryObject: one picked account, with a
// WinNT:// path (WinNT://WORKGROUP/COMPUTER/name) and no UPN, as for a local account.
namespace Tulpep.ActiveDirectoryObjectPicker
{
    public class DirectoryObject
    {
        internal DirectoryObject(string name, string path, string schemaClassName, string upn)
        {
            Name = name;
            Path = path;
            SchemaClassName = schemaClassName;
            Upn = upn;
        }

        public string Name { get; private set; }

        public string Path { get; private set; }

        public string SchemaClassName { get; private set; }

        public string Upn { get; private set; }
    }
}
