/*
 * Shows and edits, as a dialog, the file-system rights that one logon holds on a folder under the
 * schedule store's INI path, or on a group subfolder when a group name is given. On construction
 * it resolves the nearest existing folder, reads its access rules, and tests five Permission
 * values one at a time against them, ticking a check box for each one held. On OK it turns the
 * ticked boxes into one Allow rule and their complement into one Deny rule for the logon, and
 * writes both back. Reading and writing both go through GetPermissionsPath, so they act on the
 * same resolved directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using RoboLibrary.Schedule;
using Common.Logging;

namespace RoboLibrary
{
    public partial class GroupPermissions : Form
    {
        /// <summary>
        /// Subfolder name appended to the INI path; null or empty means the INI path itself.
        /// </summary>
        private string m_groupName;
        /// <summary>
        /// Account whose rights are read from the folder's rules and written into new ones.
        /// </summary>
        private string m_logonName;
        private ILog logger = LogManager.GetLogger<GroupPermissions>();

        public GroupPermissions(string groupName, string logonName)
        {
            m_groupName = groupName;
            m_logonName = logonName;

            // The check boxes exist only after InitializeComponent, so loading has to come after
            // it.
            InitializeComponent();
            uint permissions = LoadPermissions();
            viewCheckBox.Checked = (permissions & (uint)Permission.Read) != 0;
            editCheckBox.Checked = (permissions & (uint)Permission.Write) != 0;
            executeCheckBox.Checked = (permissions & (uint)Permission.Execute) != 0;
            deleteCheckBox.Checked = (permissions & (uint)Permission.Delete) != 0;
            // The Grant bit drives the box captioned Create, and SavePermissions maps that box
            // back to Grant.
            createCheckBox.Checked = (permissions & (uint)Permission.Grant) != 0;
        }

        private void applyPermissions()
        {
            // SavePermissions logs failures instead of throwing, so OK is still returned and the
            // dialog closes even when the ACL was not written.
            SavePermissions();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            applyPermissions();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Closes without calling SavePermissions, so the folder's rules stay as they were.
            Close();
        }

        /// <summary>
        /// Only a missing file or directory counts as absent. Any other error, such as access being
        /// refused, returns true, so the path is treated as present.
        /// </summary>
        private bool PathExists(string path)
        {
			try
			{
                File.GetAttributes(path);
                return true;
			}
			catch(FileNotFoundException)
			{
				return false;
			}
            catch (DirectoryNotFoundException)
            {
                return false;
            }
            catch (Exception)
			{
				return true;
			}
        }

        /// <summary>
        /// Starts at IniPath (plus the group folder) and climbs one parent at a time until
        /// PathExists accepts a path. For example, if IniPath\GroupA does not exist, IniPath is
        /// used. Past the root, GetDirectoryName returns null and the IOException is thrown.
        /// </summary>
        private string GetPermissionsPath()
        {
            string basePath = ScheduleStore.Store.IniPath;

            if (!String.IsNullOrEmpty(m_groupName))
                basePath = Path.Combine(basePath, m_groupName);

            while (!PathExists(basePath))
            {
                //walk back until something is found that we have permissions to query
                basePath = Path.GetDirectoryName(basePath);

                if (String.IsNullOrEmpty(basePath))
                    throw new IOException("Could not resolve permissions path");
            }

            return basePath;
        }

        //converts to the XP ACL object, which is the proper permissions style
        private FileSystemRights PermissionToFSRights(Permission p)
        {
            // Each Permission maps to one FileSystemRights value. Any other value throws, and
            // QueryPermission turns that into a denied bit.
            switch (p)
            {
                case (Permission.Read): return FileSystemRights.Read;
                case (Permission.Write): return FileSystemRights.Write;
                case (Permission.Execute): return FileSystemRights.ExecuteFile;
                case (Permission.Delete): return FileSystemRights.Delete;
                case (Permission.Grant): return FileSystemRights.ChangePermissions;
            }
            throw new Exception("Bad permission in PermissionToFSRights: " + (uint)p);
        }

        /// <summary>
        /// Looks the name up as a SAM account on the local machine and builds the identity from its
        /// user principal name. Returns null if no account matches.
        /// </summary>
        private WindowsIdentity GetWindowsIdentity(string userName)
        {
            using (System.DirectoryServices.AccountManagement.PrincipalContext context = new System.DirectoryServices.AccountManagement.PrincipalContext(System.DirectoryServices.AccountManagement.ContextType.Machine))
            using (System.DirectoryServices.AccountManagement.PrincipalSearcher search = new System.DirectoryServices.AccountManagement.PrincipalSearcher(new System.DirectoryServices.AccountManagement.UserPrincipal(context) { SamAccountName = userName }))
            using (System.DirectoryServices.AccountManagement.UserPrincipal user = search.FindOne() as System.DirectoryServices.AccountManagement.UserPrincipal)
            {
                return user == null ? null : new WindowsIdentity(user.UserPrincipalName);
            }
        }

        private bool IsInGroup(string user, string group)
        {
            string hostname = System.Net.Dns.GetHostName();
            // A leading ".\" stands for the local machine, so ".\bob" becomes "HOST\bob" with the
            // machine's DNS host name.
            if (user.StartsWith(@".\"))
                user = hostname + @"\" + user.Substring(2);
            using (WindowsIdentity owner = new WindowsIdentity(user))
            {
                WindowsPrincipal test = new WindowsPrincipal(owner);
                return test.IsInRole(group);
            }
        }

        /// <summary>
        /// Returns false when no local account has this SAM name; otherwise it asks the machine
        /// context about membership of the group named by its SAM name.
        /// </summary>
        public bool IsUserInGroup2(string ntname, string group)
        {
            using (System.DirectoryServices.AccountManagement.PrincipalContext context = new System.DirectoryServices.AccountManagement.PrincipalContext(System.DirectoryServices.AccountManagement.ContextType.Machine))
            using (System.DirectoryServices.AccountManagement.PrincipalSearcher search = new System.DirectoryServices.AccountManagement.PrincipalSearcher(new System.DirectoryServices.AccountManagement.UserPrincipal(context) { SamAccountName = ntname }))
            using (System.DirectoryServices.AccountManagement.UserPrincipal user = search.FindOne() as System.DirectoryServices.AccountManagement.UserPrincipal)
            {
                return user == null ? false : user.IsMemberOf(context, System.DirectoryServices.AccountManagement.IdentityType.SamAccountName, group);
            }
        }

        /// <summary>
        /// Returns false only when the lookup throws a PrincipalOperationException whose text
        /// contains "group does not exist". Any other outcome, including other exceptions of that
        /// type, returns true. The membership result itself is not returned.
        /// </summary>
        private bool shittyWayToCheckIfIsGroup(string ntname, string group)
        {
            try
            {
                using (System.DirectoryServices.AccountManagement.PrincipalContext context = new System.DirectoryServices.AccountManagement.PrincipalContext(System.DirectoryServices.AccountManagement.ContextType.Machine))
                using (System.DirectoryServices.AccountManagement.PrincipalSearcher search = new System.DirectoryServices.AccountManagement.PrincipalSearcher(new System.DirectoryServices.AccountManagement.UserPrincipal(context) { SamAccountName = ntname }))
                using (System.DirectoryServices.AccountManagement.UserPrincipal user = search.FindOne() as System.DirectoryServices.AccountManagement.UserPrincipal)
                {
                    bool retVal = user.IsMemberOf(context, System.DirectoryServices.AccountManagement.IdentityType.SamAccountName, group);
                    return true;
                }
            }
            catch (System.DirectoryServices.AccountManagement.PrincipalOperationException e)
            {
                if (e.ToString().Contains("group does not exist"))
                    return false;
            }
            return true;
        }

        //if not allowed, checks if its denied, and ensures its not an inherited permission
        private bool HasAccess(FileSystemRights right, AuthorizationRuleCollection acl, WindowsPrincipal principal, WindowsIdentity identity)
        {
            // aceLocal marks an explicit Allow, aceInherited an inherited Allow, and
            // aceSpecialAccount an inherited Deny, each one covering every bit of the requested
            // right.
            bool aceLocal = false;
            bool aceInherited = false;
            bool aceSpecialAccount = false;
            foreach (AuthorizationRule rule in acl)
            {
                FileSystemAccessRule r = rule as FileSystemAccessRule;

                if (r == null)
                    continue;

                // A rule counts if it names the user's own SID or a group the principal belongs
                // to. The cast holds because LoadPermissions asked for rules keyed by
                // SecurityIdentifier.
                if (!identity.User.Equals(r.IdentityReference) && !principal.IsInRole((SecurityIdentifier)r.IdentityReference))
                    continue;


                if (r.AccessControlType.Equals(AccessControlType.Deny))
                {
                    // A rule must cover every bit of the right. Read is several flags, so a rule
                    // granting only ReadData is skipped.
                    if ((r.FileSystemRights & right) != right)
                        continue;

                    // An explicit Deny ends the test with false wherever it sits in the list. An
                    // inherited Deny only blocks inherited Allows.
                    if (r.IsInherited == true)
                        aceSpecialAccount = true;
                    else
                        return false;
                }

                if (r.AccessControlType.Equals(AccessControlType.Allow))
	            {
                    if (( r.FileSystemRights & right ) != right)
                        continue;

                    if (r.IsInherited == true)
                        aceInherited = true;
                    else
                        aceLocal = true;
	            }
            }
            // Precedence is: explicit Deny, then explicit Allow, then inherited Deny over
            // inherited Allow. With no matching Allow, the result is false.
            if (aceLocal == true)
                return true;
            else if (aceInherited == true)
            {
                return (aceSpecialAccount == false);
            }
            return false;
        }

        /// <summary>
        /// Uses the same Deny/Allow and explicit/inherited precedence and full-bit matching as the
        /// WindowsPrincipal overload.
        /// </summary>
        private bool HasAccess(FileSystemRights right, AuthorizationRuleCollection acl, System.DirectoryServices.AccountManagement.UserPrincipal principal, WindowsIdentity identity)
        {
            bool aceLocal = false;
            bool aceInherited = false;
            bool aceSpecialAccount = false;
            foreach (AuthorizationRule rule in acl)
            {
                FileSystemAccessRule r = rule as FileSystemAccessRule;

                if (r == null)
                    continue;

                identity.User.Equals(r.IdentityReference);


                if (r.AccessControlType.Equals(AccessControlType.Deny))
                {
                    if ((r.FileSystemRights & right) != right)
                        continue;

                    if (r.IsInherited == true)
                        aceSpecialAccount = true;
                    else
                        return false;
                }

                if (r.AccessControlType.Equals(AccessControlType.Allow))
                {
                    if ((r.FileSystemRights & right) != right)
                        continue;

                    if (r.IsInherited == true)
                        aceInherited = true;
                    else
                        aceLocal = true;
                }
            }
            if (aceLocal == true)
                return true;
            else if (aceInherited == true)
            {
                return (aceSpecialAccount == false);
            }
            return false;
        }

        //checks each permission in turn. if file gets error, defaults to deny all
        private uint QueryPermission(string path, AuthorizationRuleCollection acl, WindowsPrincipal principal, WindowsIdentity identity, Permission permission)
        {
            // Returns the permission's own bit, or 0. Any exception, including from
            // PermissionToFSRights, is logged and yields 0, so one failure clears only that bit.
            try
            {
                FileSystemRights right = PermissionToFSRights(permission);
                if (HasAccess(right, acl, principal, identity) == true)
                    return (uint)permission;

                return 0u;
            }
            catch (UnauthorizedAccessException e)
            {
                logger.ErrorFormat("Could not set query full permissions for path {0} and permission {1}. Defaulting to deny", e, path, (uint)permission);
                return 0;
            }
            catch (Exception e)
            {
                logger.ErrorFormat("Could not set query full permissions for path {0} and permission {1}. Defaulting to deny", e, path, (uint)permission);
                return 0u;
            }
        }

        ///
        /// Loads permissions for user
        ///
        /// Permission bit field returned
        private uint LoadPermissions()
        {
            string path = GetPermissionsPath();
            DirectoryInfo dir = new DirectoryInfo(path);
            WindowsIdentity owner = GetWindowsIdentity(m_logonName);
            WindowsPrincipal test = new WindowsPrincipal(owner);
            // Both explicit and inherited rules are included, as HasAccess needs the IsInherited
            // flag to rank them.
            AuthorizationRuleCollection acl = dir.GetAccessControl().GetAccessRules(true, true, typeof(SecurityIdentifier));

            uint retVal = 0;
            // The five results are disjoint bits OR-ed together. For example, Read and Write held
            // with the rest missing gives Read|Write.
            retVal = QueryPermission(path, acl, test, owner, Permission.Read) |
                QueryPermission(path, acl, test, owner, Permission.Write) |
                QueryPermission(path, acl, test, owner, Permission.Delete) |
                QueryPermission(path, acl, test, owner, Permission.Execute) |
                QueryPermission(path, acl, test, owner, Permission.Grant);
            return retVal;
        }

        ///
        /// Sets full permissions for groups.
        /// 
        private void SavePermissions()
        {
            // Resolved afresh, so this is the same folder LoadPermissions read, unless folders
            // were created or removed in between.
            string path = GetPermissionsPath();

            //grant or deny all permissions except the ones checked
            FileSystemRights fsRights = new FileSystemRights();
            if (viewCheckBox.Checked == true)
                fsRights |= PermissionToFSRights(Permission.Read);
            if (editCheckBox.Checked == true)
                fsRights |= PermissionToFSRights(Permission.Write);
            if (executeCheckBox.Checked == true)
                fsRights |= PermissionToFSRights(Permission.Execute);
            if (deleteCheckBox.Checked == true)
                fsRights |= PermissionToFSRights(Permission.Delete);
            if (createCheckBox.Checked == true)
                fsRights |= PermissionToFSRights(Permission.Grant);

            try
            {
                // SetAccessRule replaces any existing rule for this account with the same Allow or
                // Deny type, so saving again overwrites earlier choices rather than adding to
                // them.
                DirectorySecurity acl = System.IO.Directory.GetAccessControl(path);

                FileSystemAccessRule enabled = new FileSystemAccessRule(m_logonName, fsRights, AccessControlType.Allow);
                acl.SetAccessRule(enabled);
                // The Allow carries the checked rights and the Deny their complement within
                // FullControl, so every right not checked is denied explicitly. With nothing
                // checked, fsRights is 0 and the Deny covers FullControl.
                FileSystemRights notfsRights = FileSystemRights.FullControl & ~fsRights;
                FileSystemAccessRule disabled = new FileSystemAccessRule(m_logonName, notfsRights, AccessControlType.Deny);
                acl.SetAccessRule(disabled);
                System.IO.Directory.SetAccessControl(path, acl);
            }
            catch (UnauthorizedAccessException e)
            {
                logger.ErrorFormat("Could not set full permissions for path {0}", e, path);
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so the caller cannot tell a failed save from a
                // successful one.
                logger.ErrorFormat("Could not set full permissions for path {0}", e, path);
            }
        }
    }
}
