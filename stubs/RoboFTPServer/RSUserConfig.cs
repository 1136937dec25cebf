// Stands in for the FTP server service's RSUserConfig: one user account of a server, with its
// authentication, home folder, limits, host restrictions, public keys, virtual folders and event
// scripts. The password is kept only as a SHA-1 hash (Base64); no password is 20 zero bytes.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace RoboFTPServer
{
    public class RSUserConfig : IRSUserConfig
    {
        private static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>
        {
            { "Name", "" }, { "Domain", "" }, { "Home", "$SERVERROOT" }, { "WindowsGroupPath", "" }, { "ExpirationDate", "" },
            { "PasswordHash", Convert.ToBase64String(new byte[20]) }, { "Auth", UserAuth.AuthPassword.ToString() },
            { "MaxTransferRate", "0" }, { "Permissions", ((int)RoboPermissions.PermissionsAll).ToString() },
            { "MaxFailedLogins", "0" }, { "MaxPassAgeInDays", "0" }, { "MinPassLength", "0" },
            { "LockedOut", "false" }, { "ResetOnNextLogin", "false" },
            { "RestrictHostsBehavior", RestrictBehaviors.RestrictNone.ToString() }
        };

        private readonly SettingBag m_Settings = new SettingBag(Defaults);
        private readonly RSStringCollection m_RestrictedHosts = new RSStringCollection();
        private readonly RSStringCollection m_PublicKeys = new RSStringCollection();
        private readonly RSVirtualFolderCollection m_VirtualFolders = new RSVirtualFolderCollection();
        private readonly EventScripts m_Events = new EventScripts();

        public string Name
        {
            get { return m_Settings.GetString("Name"); }
            set { m_Settings.Set("Name", value); }
        }

        public string Domain
        {
            get { return m_Settings.GetString("Domain"); }
            set { m_Settings.Set("Domain", value); }
        }

        public string Home
        {
            get { return m_Settings.GetString("Home"); }
            set { m_Settings.Set("Home", value); }
        }

        public string WindowsGroupPath
        {
            get { return m_Settings.GetString("WindowsGroupPath"); }
            set { m_Settings.Set("WindowsGroupPath", value); }
        }

        public string ExpirationDate
        {
            get { return m_Settings.GetString("ExpirationDate"); }
            set { m_Settings.Set("ExpirationDate", value); }
        }

        public string Password
        {
            set
            {
                byte[] hash = new byte[20];
                if (!string.IsNullOrEmpty(value))
                {
                    using (SHA1 sha = SHA1.Create())
                    {
                        hash = sha.ComputeHash(Encoding.UTF8.GetBytes(value));
                    }
                }
                m_Settings.Set("PasswordHash", Convert.ToBase64String(hash));
            }
        }

        public string PasswordHash
        {
            get { return m_Settings.GetString("PasswordHash"); }
            set { m_Settings.Set("PasswordHash", value); }
        }

        public UserAuth Auth
        {
            get { return m_Settings.GetEnum<UserAuth>("Auth"); }
            set { m_Settings.Set("Auth", value); }
        }

        public int MaxTransferRate
        {
            get { return m_Settings.GetInt("MaxTransferRate"); }
            set { m_Settings.Set("MaxTransferRate", value); }
        }

        public int Permissions
        {
            get { return m_Settings.GetInt("Permissions"); }
            set { m_Settings.Set("Permissions", value); }
        }

        public int MaxFailedLogins
        {
            get { return m_Settings.GetInt("MaxFailedLogins"); }
            set { m_Settings.Set("MaxFailedLogins", value); }
        }

        public int MaxPassAgeInDays
        {
            get { return m_Settings.GetInt("MaxPassAgeInDays"); }
            set { m_Settings.Set("MaxPassAgeInDays", value); }
        }

        public int MinPassLength
        {
            get { return m_Settings.GetInt("MinPassLength"); }
            set { m_Settings.Set("MinPassLength", value); }
        }

        public bool LockedOut
        {
            get { return m_Settings.GetBool("LockedOut"); }
            set { m_Settings.Set("LockedOut", value); }
        }

        public bool ResetOnNextLogin
        {
            get { return m_Settings.GetBool("ResetOnNextLogin"); }
            set { m_Settings.Set("ResetOnNextLogin", value); }
        }

        public RestrictBehaviors RestrictHostsBehavior
        {
            get { return m_Settings.GetEnum<RestrictBehaviors>("RestrictHostsBehavior"); }
            set { m_Settings.Set("RestrictHostsBehavior", value); }
        }

        public RSStringCollection RestrictedHosts
        {
            get { return m_RestrictedHosts; }
        }

        public RSStringCollection PublicKeys
        {
            get { return m_PublicKeys; }
        }

        public RSVirtualFolderCollection VirtualFolders
        {
            get { return m_VirtualFolders; }
        }

        public string this[ServerEvents e]
        {
            get { return m_Events[e]; }
            set { m_Events[e] = value; }
        }

        internal XElement ToXml()
        {
            XElement element = new XElement("User");
            m_Settings.Write(element);
            m_RestrictedHosts.Write(element, "RestrictedHost");
            m_PublicKeys.Write(element, "PublicKey");
            foreach (RSVirtualFolder folder in m_VirtualFolders)
            {
                element.Add(folder.ToXml());
            }
            m_Events.Write(element);
            return element;
        }

        internal static RSUserConfig FromXml(XElement element)
        {
            RSUserConfig user = new RSUserConfig();
            user.m_Settings.Read(element);
            user.m_RestrictedHosts.Read(element, "RestrictedHost");
            user.m_PublicKeys.Read(element, "PublicKey");
            foreach (XElement folder in element.Elements("VirtualFolder"))
            {
                user.m_VirtualFolders.Add(RSVirtualFolder.FromXml(folder));
            }
            user.m_Events.Read(element);
            return user;
        }
    }
}
