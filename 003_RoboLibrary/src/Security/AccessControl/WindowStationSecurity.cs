using System;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using RoboLibrary.Native;

namespace RoboLibrary.Security.AccessControl
{
    /// <summary>
    /// The access list of a window station, read when constructed and written back by AcceptChanges.
    /// </summary>
    public class WindowStationSecurity : NativeObjectSecurity, IDisposable
    {
        private SafeHandle m_handle;
        private AccessControlSections m_sections;

        public WindowStationSecurity(IntPtr handle, AccessControlSections sections)
            : this(new GenericSafeHandle(handle), sections)
        {
        }

        private WindowStationSecurity(SafeHandle handle, AccessControlSections sections)
            : base(false, ResourceType.WindowObject, handle, sections)
        {
            m_handle = handle;
            m_sections = sections;
        }

        public override Type AccessRightType
        {
            get { return typeof(WindowStationRights); }
        }

        public override Type AccessRuleType
        {
            get { return typeof(WindowStationAccessRule); }
        }

        public override Type AuditRuleType
        {
            get { return typeof(AuditRule); }
        }

        public override AccessRule AccessRuleFactory(IdentityReference identityReference, int accessMask, bool isInherited,
            InheritanceFlags inheritanceFlags, PropagationFlags propagationFlags, AccessControlType type)
        {
            return new WindowStationAccessRule(identityReference, (WindowStationRights)accessMask, type);
        }

        public override AuditRule AuditRuleFactory(IdentityReference identityReference, int accessMask, bool isInherited,
            InheritanceFlags inheritanceFlags, PropagationFlags propagationFlags, AuditFlags flags)
        {
            throw new NotSupportedException("WindowStationSecurity keeps no audit rules");
        }

        public void AddAccessRule(WindowStationAccessRule rule)
        {
            base.AddAccessRule(rule);
        }

        public void AcceptChanges()
        {
            Persist(m_handle, m_sections);
        }

        public void Dispose()
        {
            m_handle.Dispose();
        }
    }
}
