using System;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using RoboLibrary.Native;

namespace RoboLibrary.Security.AccessControl
{
    /// <summary>
    /// The access list of a desktop, read when constructed and written back by AcceptChanges.
    /// </summary>
    public class DesktopSecurity : NativeObjectSecurity, IDisposable
    {
        private SafeHandle m_handle;
        private AccessControlSections m_sections;

        public DesktopSecurity(IntPtr handle, AccessControlSections sections)
            : this(new GenericSafeHandle(handle), sections)
        {
        }

        private DesktopSecurity(SafeHandle handle, AccessControlSections sections)
            : base(false, ResourceType.WindowObject, handle, sections)
        {
            m_handle = handle;
            m_sections = sections;
        }

        public override Type AccessRightType
        {
            get { return typeof(DesktopRights); }
        }

        public override Type AccessRuleType
        {
            get { return typeof(DesktopAccessRule); }
        }

        public override Type AuditRuleType
        {
            get { return typeof(AuditRule); }
        }

        public override AccessRule AccessRuleFactory(IdentityReference identityReference, int accessMask, bool isInherited,
            InheritanceFlags inheritanceFlags, PropagationFlags propagationFlags, AccessControlType type)
        {
            return new DesktopAccessRule(identityReference, (DesktopRights)accessMask, type);
        }

        public override AuditRule AuditRuleFactory(IdentityReference identityReference, int accessMask, bool isInherited,
            InheritanceFlags inheritanceFlags, PropagationFlags propagationFlags, AuditFlags flags)
        {
            throw new NotSupportedException("DesktopSecurity keeps no audit rules");
        }

        public void AddAccessRule(DesktopAccessRule rule)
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
