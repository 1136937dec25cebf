/*
 * Flag set of window-station rights, with AllAccess as its only member.
 */
using System;

namespace RoboLibrary.Security.AccessControl
{
    [Flags]
    public enum WindowStationRights
    {
        AllAccess = 0x000F037F
    }
}
