// Stands in for the FTP server service's RSVirtualFolder: an alias path of a user mapped to a
// physical folder, with its permission bits (RoboPermissions).
using System.Collections.Generic;
using System.Xml.Linq;

namespace RoboFTPServer
{
    public class RSVirtualFolder
    {
        private static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>
        {
            { "Name", "" }, { "Relative", "" }, { "Resolved", "" }, { "Permissions", "0" }
        };

        private readonly SettingBag m_Settings = new SettingBag(Defaults);

        public string Name
        {
            get { return m_Settings.GetString("Name"); }
            set { m_Settings.Set("Name", value); }
        }

        public string Relative
        {
            get { return m_Settings.GetString("Relative"); }
            set { m_Settings.Set("Relative", value); }
        }

        public string Resolved
        {
            get { return m_Settings.GetString("Resolved"); }
            set { m_Settings.Set("Resolved", value); }
        }

        public int Permissions
        {
            get { return m_Settings.GetInt("Permissions"); }
            set { m_Settings.Set("Permissions", value); }
        }

        internal XElement ToXml()
        {
            XElement element = new XElement("VirtualFolder");
            m_Settings.Write(element);
            return element;
        }

        internal static RSVirtualFolder FromXml(XElement element)
        {
            RSVirtualFolder folder = new RSVirtualFolder();
            folder.m_Settings.Read(element);
            return folder;
        }
    }
}
