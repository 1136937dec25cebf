using System.Collections.Specialized;
using System.Configuration;
using System.Xml;

namespace RoboLibrary.Schedule
{
    public static class ConfigurationSectionExtensions
    {
        /// <summary>
        /// The key/value pairs of a section written as &lt;add key="..." value="..." /&gt;
        /// elements, such as the quartz section of the scheduler's settings file.
        /// </summary>
        public static T Convert<T>(this ConfigurationSection section) where T : NameValueCollection, new()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(section.SectionInformation.GetRawXml());
            T values = new T();
            foreach (XmlElement add in doc.DocumentElement.SelectNodes("add"))
            {
                values[add.GetAttribute("key")] = add.GetAttribute("value");
            }
            return values;
        }
    }
}
