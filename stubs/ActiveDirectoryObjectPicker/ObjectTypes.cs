// Stands in for Tulpep.ActiveDirectoryObjectPicker's ObjectTypes: the kinds of account the picker
// offers.
using System;

namespace Tulpep.ActiveDirectoryObjectPicker
{
    [Flags]
    public enum ObjectTypes
    {
        None = 0,
        Users = 0x1,
        Groups = 0x2,
        Computers = 0x4,
        Contacts = 0x8,
        BuiltInGroups = 0x10,
        WellKnownPrincipals = 0x20,
        All = 0x3F
    }
}
