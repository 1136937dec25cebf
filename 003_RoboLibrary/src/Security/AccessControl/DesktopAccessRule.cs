/*
 * Wraps DesktopRights in an access rule that is never inherited and reads the mask back as
 * DesktopRights; DesktopSecurity creates these when it reads an access list.
 */
using System.Security.AccessControl;
using System.Security.Principal;

namespace RoboLibrary.Security.AccessControl
{
    public class DesktopAccessRule : AccessRule
    {
        public DesktopAccessRule(IdentityReference identity, DesktopRights rights, AccessControlType type)
            : base(identity, (int)rights, false, InheritanceFlags.None, PropagationFlags.None, type)
        {
        }

        public DesktopRights DesktopRights
        {
            get { return (DesktopRights)AccessMask; }
        }
    }
}
