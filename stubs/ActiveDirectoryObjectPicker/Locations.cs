// Stands in for Tulpep.ActiveDirectoryObjectPicker's Locations: where the picker looks for
// accounts. Only the local computer is served here.
using System;

namespace Tulpep.ActiveDirectoryObjectPicker
{
    [Flags]
    public enum Locations
    {
        None = 0,
        LocalComputer = 0x1,
        JoinedDomain = 0x2,
        EnterpriseDomain = 0x4,
        GlobalCatalog = 0x8,
        ExternalDomain = 0x10,
        Workgroup = 0x20,
        UserEntered = 0x40,
        All = 0x7F
    }
}
