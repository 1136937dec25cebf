// Stands in for the FTP server service's configuration storage: RSConfig.xml in the install
// folder's ProgramData, beside the other server data that a settings export carries; one Server
// element for each server in collection order, each with its settings, its run state and its
// users.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using System.Xml.Linq;

namespace RoboFTPServer
{
    internal static class ConfigStore
    {
        private static readonly object s_Lock = new object();

        private static string FilePath
        {
            get { return ServiceTable.InstallPath(Path.Combine("ProgramData", "RSConfig.xml")); }
        }

        public static RSServerCollection Load()
        {
            RSServerCollection servers = new RSServerCollection();
            lock (s_Lock)
            {
                foreach (XElement element in ReadServers())
                {
                    servers.Add(RSServerConfig.FromXml(element));
                }
            }
            return servers;
        }

        public static void SaveAll(RSServerCollection servers)
        {
            lock (s_Lock)
            {
                List<XElement> stored = ReadServers();
                List<XElement> elements = new List<XElement>();
                foreach (RSServerConfig server in servers)
                {
                    elements.Add(Element(server, stored, elements.Count));
                }
                WriteServers(elements);
            }
        }

        /// <summary>
        /// Writes one server into its place in the file and leaves the other stored servers as
        /// they are; servers before it that were never saved are written from its collection.
        /// </summary>
        public static void SaveServer(RSServerConfig server)
        {
            RSServerCollection owner = OwnerOf(server);
            lock (s_Lock)
            {
                List<XElement> elements = ReadServers();
                int index = owner.IndexOf(server) - 1;
                for (int i = elements.Count; i < index; i++)
                {
                    elements.Add(Element(owner[i + 1], elements, i));
                }
                XElement element = Element(server, elements, index);
                if (index < elements.Count)
                {
                    elements[index] = element;
                }
                else
                {
                    elements.Add(element);
                }
                WriteServers(elements);
            }
        }

        public static void SetRunning(RSServerConfig server, bool running)
        {
            RSServerCollection owner = OwnerOf(server);
            server.Running = running;
            lock (s_Lock)
            {
                List<XElement> elements = ReadServers();
                int index = owner.IndexOf(server) - 1;
                if (index < elements.Count)
                {
                    elements[index].SetAttributeValue("Running", running ? "true" : "false");
                    WriteServers(elements);
                    return;
                }
            }
            SaveServer(server);
        }

        private static RSServerCollection OwnerOf(RSServerConfig server)
        {
            if (server.Owner == null)
            {
                throw new InvalidOperationException("The server has not been added to the configuration's Servers.");
            }
            return server.Owner;
        }

        /// <summary>
        /// The run state is not a setting: a server already in the file keeps the state stored
        /// there.
        /// </summary>
        private static XElement Element(RSServerConfig server, List<XElement> stored, int index)
        {
            XElement element = server.ToXml();
            if (index < stored.Count)
            {
                element.SetAttributeValue("Running", (string)stored[index].Attribute("Running") ?? "false");
            }
            return element;
        }

        private static List<XElement> ReadServers()
        {
            if (!File.Exists(FilePath))
            {
                return new List<XElement>();
            }
            return XDocument.Load(FilePath).Root.Elements("Server").ToList();
        }

        private static void WriteServers(List<XElement> servers)
        {
            XDocument document = new XDocument(new XElement("RSConfig", servers.Select(s => new XElement(s))));
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
            using (StreamWriter writer = new StreamWriter(temp, false, new UTF8Encoding(false)))
            {
                document.Save(writer);
            }
            if (File.Exists(path))
            {
                File.Replace(temp, path, null);
            }
            else
            {
                File.Move(temp, path);
            }
        }
    }
}
