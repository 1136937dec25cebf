/*
 * Wraps WindowStationRights in an access rule that is never inherited and reads the mask back as
 * WindowStationRights; WindowStationSecurity creates these when it reads an access list.
 */
using System.Security.AccessControl;
using System.Security.Principal;

namespace RoboLibrary.Security.AccessControl
{
    public class WindowStationAccessRule : AccessRule
    {
        public WindowStationAccessRule(IdentityReference identity, WindowStationRights rights, AccessControlType type)
            : base(identity, (int)rights, false, InheritanceFlags.None, PropagationFlags.None, type)
        {
        }

        public WindowStationRights WindowStationRights
        {
            get { return (WindowStationRights)AccessMask; }
        }
    }
}
