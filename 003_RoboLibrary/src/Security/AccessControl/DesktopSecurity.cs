/*
 * Binds the shared window-object access list to desktop types: NativeObjectSecurity uses the two
 * type properties and the factory to turn each entry it reads into a DesktopAccessRule.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;

namespace RoboLibrary.Security.AccessControl
{
    public class DesktopSecurity : UserObjectSecurity
    {
        public DesktopSecurity(IntPtr handle, AccessControlSections sections)
            : base(handle, sections)
        {
        }

        public override Type AccessRightType
        {
            get { return typeof(DesktopRights); }
        }

        public override Type AccessRuleType
        {
            get { return typeof(DesktopAccessRule); }
        }

        /// <summary>
        /// The inheritance arguments are dropped, because desktop rules are always built
        /// non-inherited with no inheritance flags.
        /// </summary>
        public override AccessRule AccessRuleFactory(IdentityReference identityReference, int accessMask, bool isInherited,
            InheritanceFlags inheritanceFlags, PropagationFlags propagationFlags, AccessControlType type)
        {
            return new DesktopAccessRule(identityReference, (DesktopRights)accessMask, type);
        }

        public void AddAccessRule(DesktopAccessRule rule)
        {
            base.AddAccessRule(rule);
        }
    }
}
