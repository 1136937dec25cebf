/*
 * Flag set of desktop rights, with AllAccess as its only member.
 */
using System;

namespace RoboLibrary.Security.AccessControl
{
    [Flags]
    public enum DesktopRights
    {
        AllAccess = 0x000F01FF
    }
}
