/*
 * Base for window-station and desktop access lists. The raw handle is wrapped in a
 * GenericSafeHandle, and that handle and the chosen sections are kept so AcceptChanges writes back
 * the same sections that were read. Subclasses supply the rule types, and audit rules are refused.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using RoboLibrary.Native;

namespace RoboLibrary.Security.AccessControl
{
    /// <summary>
    /// The access list of a window station or desktop, read when constructed and written back by
    /// AcceptChanges.
    /// </summary>
    public abstract class UserObjectSecurity : NativeObjectSecurity, IDisposable
    {
        private SafeHandle m_handle;
        private AccessControlSections m_sections;

        protected UserObjectSecurity(IntPtr handle, AccessControlSections sections)
            : this(new GenericSafeHandle(handle), sections)
        {
        }

        private UserObjectSecurity(SafeHandle handle, AccessControlSections sections)
            : base(false, ResourceType.WindowObject, handle, sections)
        {
            m_handle = handle;
            m_sections = sections;
        }

        public override Type AuditRuleType
        {
            get { return typeof(AuditRule); }
        }

        public override AuditRule AuditRuleFactory(IdentityReference identityReference, int accessMask, bool isInherited,
            InheritanceFlags inheritanceFlags, PropagationFlags propagationFlags, AuditFlags flags)
        {
            // Audit entries have no rule type here, so any request to build one fails.
            throw new NotSupportedException(GetType().Name + " keeps no audit rules");
        }

        public void AcceptChanges()
        {
            Persist(m_handle, m_sections);
        }

        /// <summary>
        /// Disposes the handle wrapper, so AcceptChanges has to be called first; Persist cannot use
        /// a disposed SafeHandle.
        /// </summary>
        public void Dispose()
        {
            m_handle.Dispose();
        }
    }
}
