/*
 * Binds the shared window-object access list to window-station types: NativeObjectSecurity uses
 * the two type properties and the factory to turn each entry it reads into a
 * WindowStationAccessRule.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;

namespace RoboLibrary.Security.AccessControl
{
    public class WindowStationSecurity : UserObjectSecurity
    {
        public WindowStationSecurity(IntPtr handle, AccessControlSections sections)
            : base(handle, sections)
        {
        }

        public override Type AccessRightType
        {
            get { return typeof(WindowStationRights); }
        }

        public override Type AccessRuleType
        {
            get { return typeof(WindowStationAccessRule); }
        }

        /// <summary>
        /// The inheritance arguments are dropped, because window-station rules are always built
        /// non-inherited with no inheritance flags.
        /// </summary>
        public override AccessRule AccessRuleFactory(IdentityReference identityReference, int accessMask, bool isInherited,
            InheritanceFlags inheritanceFlags, PropagationFlags propagationFlags, AccessControlType type)
        {
            return new WindowStationAccessRule(identityReference, (WindowStationRights)accessMask, type);
        }

        public void AddAccessRule(WindowStationAccessRule rule)
        {
            base.AddAccessRule(rule);
        }
    }
}
