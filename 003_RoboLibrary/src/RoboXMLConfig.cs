/*
 * Stores typed settings in an XML document. Each setting is an element with a type and a value
 * attribute, and each key is a nested element reached by a slash path relative to the instance's
 * XPath. Two static ReaderWriterManager instances, one for each config file path from
 * ConfigHelpers.GetConfigPaths, are shared by instances that have no manager of their own; those
 * instances pick one by Scope. Reads and writes go through ReadLock and WriteLock, which take the
 * manager's lock, turn a registry-style path into an XPath and find or build the target element.
 * Export saves a clone whose password and binary values are tagged encrypted or decrypted, and
 * Import undoes those tags, rewrites install paths and merges the file into the live document.
 */
using Common.Logging;
using RoboLibrary.Shared;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Xml;

namespace RoboLibrary
{
    /// <summary>
    /// An instance is a cursor, a Scope plus an XPath, into a manager's document. Several instances
    /// opened on different subkeys of the same manager edit the same in-memory tree.
    /// </summary>
    public class RoboXMLConfig : IRoboConfig
    {
        #region Private Variables
        /// <summary>
        /// Stays null until InstallDir is first read or Open(string, ConfigScope) finds an
        /// InstallDir value in the registry, and then holds that value.
        /// </summary>
        private string installDir = null;
        private static readonly ILog logger = LogManager.GetLogger<RoboXMLConfig>();

        /// <summary>
        /// Built by ReloadConfig from the first path GetConfigPaths returns, held there in the
        /// local named user. The Manager property serves it to instances whose Scope is admin.
        /// </summary>
        private static ReaderWriterManager LMManager;
        /// <summary>
        /// Built from the second path GetConfigPaths returns, held in the local named admin. It
        /// serves every non-admin Scope and is the only manager FixPermissions touches.
        /// </summary>
        private static ReaderWriterManager CUManager;

        #endregion

        #region Properties
        /// <summary>
        /// Tries the "InstallDir" setting at this instance's XPath first. Any exception from Read
        /// falls back to ConfigHelpers.GetInstallDir. The result is cached in installDir, so later
        /// changes to the setting are not seen by this instance.
        /// </summary>
        public string InstallDir
        {
            get
            {
                if (installDir != null)
                {
                    return installDir;
                }
                else
                {
                    try
                    {
                        // A missing element makes ReadLock throw XmlException, and an element
                        // without attributes makes Read throw KeyNotFoundException. The bare catch
                        // below covers both.
                        installDir = Read<string>("InstallDir");
                        return installDir;
                    }
                    catch
                    {
                        installDir = ConfigHelpers.GetInstallDir();
                        return installDir;
                    }
                }
            }
        }
        /// <summary>
        /// Reports the admin-scope shared file, whatever manager a particular instance uses.
        /// </summary>
        public static string LMFileName
        {
            get { return LMManager.FileName; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// An empty XPath means the document element itself. Every other constructor chains here
        /// first.
        /// </summary>
        public RoboXMLConfig()
        {
            Scope = ConfigScope.admin;
            XPath = "";
        }

        /// <summary>
        /// Runs once before any instance or static member is used, so both shared managers exist
        /// before the Manager property is read.
        /// </summary>
        static RoboXMLConfig()
        {
            ReloadConfig();
        }

        public static void FixPermissions()
        {
            CUManager.SetCurrentUserPermission();
        }

        /// <summary>
        /// Disposes each old shared manager before replacing it. Instances without their own
        /// manager see the new ones on their next access, because Manager reads the static fields
        /// each time. Instances holding m_Rwm keep the manager they already have.
        /// </summary>
        public static void ReloadConfig()
        {
            string admin;
            string user; ConfigHelpers.GetConfigPaths(out user, out admin);

            if (LMManager != null)
                LMManager.Dispose();
            // Passes the file path, the expected root path and the default document text to the
            // manager.
            LMManager = new ReaderWriterManager(user + "config.xml", "/Robo-FTP_Server", c_szXML);

            if (CUManager != null)
                CUManager.Dispose();
            CUManager = new ReaderWriterManager(admin + "config.xml", "/Robo-FTP_Server", c_szXML);
        }

        /// <summary>
        /// Overwrites both shared documents with the empty default document and saves them.
        /// Managers owned by individual instances are left alone.
        /// </summary>
        public static void ResetConfig()
        {
            if (LMManager != null)
            {
                LMManager.Document.LoadXml(c_szXML);
                LMManager.SaveDocument();
            }
            if (CUManager != null)
            {
                CUManager.Document.LoadXml(c_szXML);
                CUManager.SaveDocument();
            }
        }

        /// <summary>
        /// Set by the file-path constructor, by the Open overloads that take a registry app name or
        /// a user name, or copied from a parent. When set, it wins over Scope.
        /// </summary>
        private ReaderWriterManager m_Rwm;
        /// <summary>
        /// Chooses the instance's own manager first. Otherwise it gives LMManager for admin scope
        /// and CUManager for any other scope.
        /// </summary>
        private ReaderWriterManager Manager
        {
            get
            {
                if (m_Rwm != null)
                    return m_Rwm;

                if (Scope == ConfigScope.admin)
                    return LMManager;

                return CUManager;
            }
        }

        /// <summary>
        /// Whether this configuration has loaded 
        /// </summary>
        public bool Readable
        {
            get { return Manager.Readable; }
        }
        /// <summary>
        /// Whether this configuration wants to be written (e.g. has opened locations for writing)
        /// </summary>
        public bool Writable
        {
            get { return Manager.Writable; }
        }
        /// <summary>
        /// Where the configuration is/should be saved
        /// </summary>
        public string FileName
        {
            get { return Manager.FileName; }
        }

        /// <summary>
        /// Passed, together with Scope, to ConfigHelpers.EnCrypt by WritePassword and by Import.
        /// Callers can set it but only this class can read it.
        /// </summary>
        public bool UseLMCryptforCU { private get; set; }

        /// <summary>
        /// Gives the instance its own manager over configFile. Scope and XPath are set again to the
        /// same values this() already set.
        /// </summary>
        public RoboXMLConfig(string configFile) : this()
        {
            m_Rwm = new ReaderWriterManager(configFile, "/Robo-FTP_Server", c_szXML);
            Scope = ConfigScope.admin;
            XPath = "";
        }

        public RoboXMLConfig(ConfigScope scope) : this()
        {
            Scope = scope;
        }

        /// <summary>
        /// Shares the parent's Scope and manager. Open then fails with XmlException if the subkey
        /// is missing, while Create builds any missing elements.
        /// </summary>
        public RoboXMLConfig(RoboXMLConfig parent, string subKey, bool create = false) : this(parent.Scope)
        {
            m_Rwm = parent.m_Rwm;
            if (create)
                Create(parent, subKey);
            else
                Open(parent, subKey);
        }
        /// <summary>
        /// The default document: an XML declaration and an empty root element with a version
        /// attribute. ResetConfig loads it and managers receive it as their default.
        /// </summary>
        public const string c_szXML = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Robo-FTP_Server version=\"3.5.0\"></Robo-FTP_Server>";
        public const string c_szRequiredRoot = "Robo-FTP_Server";
        /// <summary>
        /// Open compares this with the last space-separated word of an app name. A match skips the
        /// registry lookup and keeps the shared managers.
        /// </summary>
        public const string c_szThisVersion = "3.5";
        #endregion

        #region IXMLConfig Members

        #region Delete Keys & Values
        /// <summary>
        /// WriteLock with create=false throws KeyNotFoundException for a missing path, and this
        /// method swallows it, so deleting an absent key does nothing. An empty strSubPath targets
        /// the element at this instance's XPath itself.
        /// </summary>
        public void DeleteKey(string strSubPath)
        {
            try
            {
                XmlElement node;
                using (WriteLock(out node, false, ref strSubPath))
                {
                    // Removes the element together with all of its subkeys and values.
                    node.ParentNode.RemoveChild(node);
                    if (logger.IsDebugEnabled)
                        logger.DebugFormat("Deleted key {0}/{1}", XPath, strSubPath);
                }
            }
            catch (KeyNotFoundException)
            { }
        }

        /// <summary>
        /// Returns true only when the element carried attributes. A missing element or one without
        /// attributes gives false. An element that also has children keeps those children and loses
        /// only its attributes, so subkeys survive.
        /// </summary>
        public bool DeleteSetting(string strSubPath)
        {
            try
            {
                XmlElement node;
                using (WriteLock(out node, false, ref strSubPath))
                {
                    if (node.HasAttributes)
                    {
                        if (node.HasChildNodes)
                        {
                            node.RemoveAllAttributes();
                        }
                        else
                        {
                            node.ParentNode.RemoveChild(node);
                        }
                        if (logger.IsDebugEnabled)
                            logger.DebugFormat("Cleared values from {0}/{1}", XPath, strSubPath);
                        return true;
                    }
                    return false;
                }
            }
            catch (KeyNotFoundException)
            {
                return false;
            }
        }
        #endregion

        #region Read Keys & Values

        /// <summary>
        /// Returns a list of all the results in this key
        /// </summary>
        /// <returns></returns>
        public string[] GetItems()
        {
            // Decoding with XmlConvert.DecodeName reverses the EncodeName step in RegToX. Keys and
            // settings are both listed.
            List<string> result = new List<string>();
            XmlElement node;
            string temp = "";
            // An empty path makes ReadLock use XPath alone. A missing XPath raises XmlException.
            using (ReadLock(out node, ref temp))
                foreach (XmlElement child in node.ChildNodes)
                {
                    if (child != null)
                        result.Add(XmlConvert.DecodeName(child.Name));
                }
            return result.ToArray();
        }

        /// <summary>
        /// Keeps only children that have attributes, that is, children holding a value. Keys that
        /// contain only subkeys are left out.
        /// </summary>
        public string[] GetSettings()
        {
            List<string> result = new List<string>();
            XmlElement node;
            string temp = "";
            using (ReadLock(out node, ref temp))
                foreach (XmlElement child in node.ChildNodes)
                {
                    if (child != null && child.HasAttributes)
                        result.Add(XmlConvert.DecodeName(child.Name));
                }
            return result.ToArray();
        }

        /// <summary>
        /// Decoding depends on the first letter of the type attribute. A missing element raises
        /// XmlException from ReadLock, and an element without attributes falls through to
        /// KeyNotFoundException.
        /// </summary>
        public TheType Read<TheType>(string strSubPath)
        {
            XmlElement node;
            using (ReadLock(out node, ref strSubPath))
            {
                if (node.HasAttributes)
                {
                    string sType = node.GetAttribute("type");
                    string sValue = node.GetAttribute("value");
                    object result;
                    // Only the first character is tested, so "BINARY", "PW", "MULTI_SZ", "SZ" and
                    // "DWORD" as written by the Write overloads each select their case.
                    switch (sType[0])
                    {
                        case 'B':// BINARY
                        case 'P':// PW
                            // Both types come back as raw bytes. ReadPassword is the method that
                            // decrypts them.
                            result = Convert.FromBase64String(sValue);
                            break;

                        case 'M':// multi-SZ
                            // Each byte is widened to a char, and a zero byte ends the current
                            // string. For example, bytes a, b, 0, c, 0 give ["ab", "c"]. Bytes
                            // after the last zero are dropped.
                            byte[] b = Convert.FromBase64String(sValue);
                            List<string> strings = new List<string>();
                            {
                                List<char> chars = new List<char>();
                                foreach (byte ch in b)
                                {
                                    char ch2 = (char)ch;
                                    if (ch2 == 0)
                                    {
                                        strings.Add(new string(chars.ToArray()));
                                        chars.Clear();
                                    }
                                    else
                                    {
                                        chars.Add(ch2);
                                    }
                                }
                            }
                            result = strings.ToArray();
                            break;

                        case 'S':// SZ
                            result = sValue;
                            break;
                        case 'D':// DWORD
                            result = Convert.ToUInt32(sValue);
                            break;

                        default:
                            throw new NotImplementedException(sType);
                    }
                    if (logger.IsDebugEnabled)
                        logger.DebugFormat("Read {0}:{1} from {2}/{3}", sType, result, XPath, strSubPath);
                    // A decoded object that already is TheType is returned as it is, as with
                    // Read<object> or Read<string> on SZ. Otherwise Convert.ChangeType converts
                    // it. For example, DWORD "1" decodes to uint 1, and Read<bool> turns that into
                    // true.
                    if (typeof(TheType).IsInstanceOfType(result))
                        return (TheType)result;
                    else
                        return (TheType)Convert.ChangeType(result, typeof(TheType));
                }
            }
            // Reached when the element exists but has no attributes, so it holds no value.
            throw new KeyNotFoundException(strSubPath);
        }

        /// <summary>
        /// BINARY or PW values come back as byte arrays, which ConfigHelpers.DeCrypt turns into
        /// text. SZ values, such as those WritePassword stores for the anonymous user, are returned
        /// as stored. Any other decoded type is converted to a string.
        /// </summary>
        public string ReadPassword(string strUserName, string strPath)
        {
            object oValue = Read<object>(strPath);
            if (oValue.GetType() == typeof(byte[]))
            {
                return ConfigHelpers.DeCrypt((byte[])oValue);
            }
            if (typeof(string).IsInstanceOfType(oValue))
                return (string)oValue;

            return (string)Convert.ChangeType(oValue, typeof(string));
        }

        #endregion

        #region Write Keys & Values

        /// <summary>
        /// With create=true, missing elements along the path are built. Both attributes are
        /// overwritten, so a later write replaces the earlier type as well as the value.
        /// </summary>
        public void Write(string strPath, string value, string sType = "SZ")
        {
            XmlElement node;
            using (WriteLock(out node, true, ref strPath))
            {
                node.SetAttribute("type", sType);
                node.SetAttribute("value", value);
                if (logger.IsDebugEnabled)
                    logger.DebugFormat("Wrote {0}:{1} to {2}/{3}", sType, value, XPath, strPath);
            }
        }
        public void Write(string strPath, byte[] value, string sType = "BINARY")
        {
            // Bytes are stored as Base64 text, which Read turns back into bytes for the BINARY and
            // PW types.
            Write(strPath, Convert.ToBase64String((Byte[])value), sType);
        }
        public void Write(string strPath, byte[] value)
        {
            Write(strPath, value, "BINARY");
        }
        public void Write(string strPath, string value)
        {
            Write(strPath, value, "SZ");
        }
        /// <summary>
        /// Stored as decimal text under the DWORD type.
        /// </summary>
        public void Write(string strPath, int value)
        {
            Write(strPath, value.ToString(), "DWORD");
        }

        /// <summary>
        /// Stored as DWORD 1 or 0. Read&lt;bool&gt; converts it back through Convert.ChangeType.
        /// </summary>
        public void Write(string strPath, bool value)
        {
            if (value)
                Write(strPath, 1);
            else
                Write(strPath, 0);
        }

        /// <summary>
        /// Each string is written as ASCII bytes followed by one zero byte, which ends it for Read.
        /// Non-ASCII characters become '?'.
        /// </summary>
        public void Write(string strPath, string[] values)
        {
            List<byte> b = new List<byte>();
            foreach (string val in values)
            {
                b.AddRange(System.Text.Encoding.ASCII.GetBytes(val));
                b.Add((byte)0);
            }
            // The byte list is Base64-encoded by the byte overload. An empty array writes an empty
            // value.
            Write(strPath, b.ToArray(), "MULTI_SZ");
        }

        /// <summary>
        /// Dispatches on the runtime type. Bools and enums go to the int overload as DWORD, int
        /// goes to DWORD, and string[] goes to MULTI_SZ. Byte arrays become PW or BINARY depending
        /// on the path, and anything else is stored as SZ text through Convert.ToString. A null val
        /// fails at GetType.
        /// </summary>
        public void Write(string strPath, object val)
        {
            if (!(typeof(bool) == val.GetType()) && (!val.GetType().IsEnum))
            {
                if (typeof(int) == val.GetType())
                {
                    Write(strPath, Convert.ToInt32(val));
                }
                else if (typeof(string[]) == val.GetType())
                {
                    Write(strPath, (string[])val);
                }
                else if (typeof(byte[]) == val.GetType())
                {
                    // The test ignores case. For example, "FTPPassword" lowercases to text
                    // containing "pass" and is tagged PW, so Export and Import handle it as a
                    // password.
                    if (strPath.ToLower().Contains("pass"))
                        Write(strPath, (byte[])val, "PW");
                    else
                        Write(strPath, (byte[])val, "BINARY");
                }
                else
                {
                    Write(strPath, Convert.ToString(val));
                }
                return;
            }
            // Convert.ToInt32 gives an enum's underlying number and gives 1 or 0 for a bool.
            Write(strPath, Convert.ToInt32(val));
        }

        /// <summary>
        /// Only the exact user name "anonymous" keeps its password as plain SZ text. Other
        /// passwords are encrypted by ConfigHelpers.EnCrypt using UseLMCryptforCU and Scope, then
        /// stored as Base64 with type PW.
        /// </summary>
        public void WritePassword(string strUserName, string strPath, string strPassword)
        {
            if (strUserName == "anonymous")
            {
                Write(strPath, strPassword);
            }
            else
            {
                Write(strPath, ConfigHelpers.EnCrypt(strPassword, UseLMCryptforCU, Scope), "PW");
            }
        }
        #endregion
        #region Handle Keys & Values

        public ConfigScope Scope { get; private set; }
        /// <summary>
        /// Slash-separated path of encoded element names below the document element. An empty value
        /// means the document element itself.
        /// </summary>
        public string XPath { get; private set; }

        /// <summary>
        /// Opens a readable config at a certain location
        /// </summary>
        /// <param name="configScope"></param>
        public void Open(ConfigScope configScope, String strXPath)
        {
            Scope = configScope;
            XmlElement node;
            using (ReadLock(out node, ref strXPath))
            {
                if (XPath.Length != 0)
                {
                    // strXPath here is the form RegToX produced through the ref parameter, not the
                    // caller's original text.
                    if (strXPath.Length != 0) XPath += "/" + strXPath;
                }
                else XPath = strXPath;
            }
        }

        /// <summary>
        /// Copies the parent's XPath and Scope before appending the subkey. The manager is not
        /// copied here; the RoboXMLConfig parent constructor copies it.
        /// </summary>
        public void Open(IRoboConfig parent, String strSubKey)
        {
            XPath = parent.XPath;
            Open(parent.Scope, strSubKey);
        }

        /// <summary>
        /// Same as Open, but WriteLock with create=true builds any missing elements instead of
        /// failing.
        /// </summary>
        public void Create(ConfigScope configScope, String strXPath)
        {
            Scope = configScope;
            XmlElement node;
            using (WriteLock(out node, true, ref strXPath))
            {
                if (XPath.Length != 0)
                {
                    if (strXPath.Length != 0) XPath += "/" + strXPath;
                }
                else XPath = strXPath;
            }
        }

        public void Create(IRoboConfig parent, String strSubKey)
        {
            XPath = parent.XPath;
            Create(parent.Scope, strSubKey);
        }

        /// <summary>
        /// The lock is taken before the path is resolved. If anything throws, the lock is disposed
        /// and the exception rethrown, so a caller only ever holds a lock it can release with
        /// using. Paths are evaluated relative to the document element.
        /// </summary>
        private ReadLock ReadLock(out XmlElement node, ref string strPath)
        {
            ReadLock result = new ReadLock(Manager);
            try
            {
                string path = XPath;
                if (strPath.Length != 0)
                {
                    // strPath is rewritten in place, so the caller sees the encoded, normalized
                    // form.
                    RegToX(ref strPath);
                    if (path.Length != 0) path += "/" + strPath;
                    else path = strPath;
                }
                if (path.Length != 0)
                {
                    node = Manager.Document.DocumentElement.SelectSingleNode(path) as XmlElement;
                    if (node == null)
                        throw new XmlException("node not found: " + path);
                }
                else
                {
                    node = Manager.Document.DocumentElement;
                }
                return result;
            }
            catch
            {
                result.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Turns backslashes into slashes and drops empty and "." segments. A ".." removes the
        /// previous segment and is ignored at the start. Every other segment goes through
        /// XmlConvert.EncodeName. For example, "Site Names\\.\\A\\..\\B" becomes
        /// "Site_x0020_Names/B".
        /// </summary>
        private string RegToX(ref string strPath)
        {
            List<string> l = new List<string>();
            foreach (string item in strPath.Replace('\\', '/').Split('/'))
            {
                if (item == "..")
                {
                    if (l.Count > 0)
                        l.RemoveAt(l.Count - 1);
                }
                else if (item.Length > 0 && item != ".")
                {
                    l.Add(XmlConvert.EncodeName(item));
                }
            }
            if (l[0] == "Robo-FTP Server")
                l[0] = c_szRequiredRoot;
            strPath = string.Join("/", l.ToArray());
            return strPath;
        }
        /// <summary>
        /// s holds the length of XPath plus its separator, so path.Substring(s) is the part below
        /// XPath. For example, with XPath "A" and strPath "b c", s is 2, path is "A/b_x0020_c", and
        /// after creation strPath is "b_x0020_c". A missing path without create throws
        /// KeyNotFoundException, not ReadLock's XmlException.
        /// </summary>
        private WriteLock WriteLock(out XmlElement node, bool create, ref string strPath)
        {
            WriteLock result = new WriteLock(Manager);
            try
            {
                int s = XPath.Length;
                string path = XPath;
                if (strPath.Length != 0)
                {
                    RegToX(ref strPath);
                    if (path.Length != 0)
                    {
                        s++;
                        path += "/" + strPath;
                    }
                    else path = strPath;
                }
                if (path.Length != 0)
                {
                    node = Manager.Document.DocumentElement.SelectSingleNode(path) as XmlElement;
                    if (node == null)
                    {
                        if (create)
                        {
                            node = CreateNode(path);
                            strPath = path.Substring(s);
                        }
                        else
                        {
                            throw new KeyNotFoundException(path);
                        }
                    }
                }
                else
                {
                    node = Manager.Document.DocumentElement;
                }
                return result;
            }
            catch (Exception)
            {
                result.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Walks the segments from the document element, reusing existing children and appending
        /// new empty elements for the rest. It returns the deepest one. For example, "A/B/C" with
        /// only A present creates B under A and C under B. Empty segments are skipped.
        /// </summary>
        private XmlElement CreateNode(string strXPath)
        {
            XmlElement parent = Manager.Document.DocumentElement;
            foreach (string segment in strXPath.Split('/'))
            {
                if (segment.Length == 0)
                    continue;
                XmlElement existingChild = parent.SelectSingleNode(segment) as XmlElement;
                if (existingChild != null)
                {
                    parent = existingChild;
                    continue;
                }
                parent = parent.AppendChild(Manager.Document.CreateElement(segment)) as XmlElement;
            }
            return parent;
        }
        #endregion

        #region Open & Create keys
        /// <summary>
        /// Opens a readable config at a certain location
        /// </summary>
        /// <param name="strAppName">Goes to HKLM: config\Software\{AppName}</param>
        /// <param name="configScope"></param>
        public void Open(string strAppName, ConfigScope configScope)
        {
            Open(strAppName, configScope, null, null);
        }

        /// <summary>
        /// When the last word of strAppName differs from c_szThisVersion, the install directory is
        /// looked up under HKLM Software\{strAppName}. The instance then gets its own manager over
        /// that install's config file, the first path for admin scope and the second otherwise. For
        /// example, "App 3.5" skips the lookup and "App 3.4" does not. Afterwards XPath is reset to
        /// the document element.
        /// </summary>
        private void Open(string strAppName, ConfigScope configScope, string root, string def)
        {
            string[] parts = strAppName.Split(' ');
            string appname = parts[parts.Length - 1];
            string configPath = null;
            if (appname != c_szThisVersion)
            {
                // get the .Robo path
                Microsoft.Win32.RegistryKey robokey;
                using (robokey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\" + strAppName, false))
                {
                    if (robokey != null)
                    {
                        string installDir = robokey.GetValue("InstallDir", null) as string;
                        if (installDir != null)
                        {
                            this.installDir = installDir;
                            // get the filename from that
                            string strAdminPath;
                            string strMachinePath;
                            ConfigHelpers.GetConfigPaths(installDir, out strAdminPath, out strMachinePath);
                            configPath = configScope == ConfigScope.admin ? strAdminPath + "config.xml" : strMachinePath + "config.xml";
                            m_Rwm = new ReaderWriterManager(configPath, root, def);
                        }
                    }
                }
                // A FileNotFoundException means the registry gave a path but the manager cannot
                // both read and write it. A KeyNotFoundException means the key or its InstallDir
                // value was not found.
                if (m_Rwm == null || !m_Rwm.Readable || !m_Rwm.Writable)
                {
                    if (configPath != null)
                    {
                        throw new FileNotFoundException("Could not open " + configPath);
                    }
                    else
                    {
                        throw new KeyNotFoundException("Could not find " + strAppName);
                    }
                }
            }
            Scope = configScope;
            XmlElement node;
            string temp = "";
            using (ReadLock(out node, ref temp))
            {
                string[] parts2 = strAppName.Split(' ');
                string appname2 = parts2[0];
                string appversion = parts2.Length >= 2 ? parts2[1] : c_szThisVersion;
                string cfg_version = node.GetAttribute("version");
                // Resetting to the root happens only after ReadLock has taken and released the
                // lock on the chosen manager.
                XPath = "";
            }
        }
        #endregion
        #region Create Xml Files
        /// <summary>
        /// Opens a writable config at a certain location.
        /// If the config does not exist yet, it will be created.
        /// </summary>
        /// <param name="strAppName">Goes to HKLM: config\Software\{AppName}</param>
        /// <param name="configScope"></param>
        public void Create(string strAppName, ConfigScope configScope)
        {
            try
            {
                Open(strAppName, configScope, "/Robo-FTP_Server", c_szXML);
            }
            catch (KeyNotFoundException)
            {
                // doesn't exist yet, create it fresh

                Scope = configScope;
                XmlElement node;
                string temp = "";
                using (WriteLock(out node, true, ref temp))
                {
                    string[] parts = strAppName.Split(' ');
                    string appname = parts[0];
                    string appversion = parts.Length >= 2 ? parts[1] : c_szThisVersion;
                    string XPath_version = node.GetAttribute("version");
                    XPath = "";
                }
            }
        }
        #endregion

        #region Import & Export XML
        /// <summary>
        /// The manager is opened on InstallDir\UserData\{username} with no root path or default
        /// document, and Scope becomes user. The empty read lock only takes and releases the lock.
        /// XPath keeps its previous value.
        /// </summary>
        public void Open(string InstallDir, string username)
        {
            string path = Path.Combine(Path.Combine(InstallDir, "UserData"), username);
            m_Rwm = new ReaderWriterManager(path, null, null);
            Scope = ConfigScope.user;
            XmlElement node;
            string temp = "";
            using (ReadLock(out node, ref temp))
            {
            }
        }
        #endregion

        /// <summary>
        /// Decodes each _xHHHH_ escape into its character and copies everything else unchanged. For
        /// example, "SSH_x0020_Key" becomes "SSH Key". The test i + 6 &lt; Length makes sure the
        /// closing underscore lies inside the string, and hex digits may be upper or lower case.
        /// </summary>
        private string parseEncodedXmlIdentifier(string elemName)
        {
            string inputStr = elemName;
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < inputStr.Length; ++i)
            {
                if (inputStr[i] == '_' && i + 6 < inputStr.Length
                 && inputStr[i + 1] == 'x'
                 && Uri.IsHexDigit(inputStr[i + 2])
                 && Uri.IsHexDigit(inputStr[i + 3])
                 && Uri.IsHexDigit(inputStr[i + 4])
                 && Uri.IsHexDigit(inputStr[i + 5])
                 && inputStr[i + 6] == '_')
                {
                    int val = 0;
                    for (int j = i + 2; j < i + 6; ++j)
                    {
                        val *= 16;
                        if ('0' <= inputStr[j] && inputStr[j] <= '9')
                            val += inputStr[j] - '0';
                        else if ('A' <= inputStr[j] && inputStr[j] <= 'F')
                            val += inputStr[j] - 'A' + 10;
                        else
                            val += inputStr[j] - 'a' + 10;
                    }
                    builder.Append(Convert.ToChar(val));
                    // Together with the loop's ++i, these lines move past exactly the 7 characters
                    // of the escape.
                    i += 7;
                    i--;
                }
                else
                    builder.Append(inputStr[i]);
            }
            return builder.ToString();
        }

        /// <summary>
        /// For each child of import, finds the first same-named child of original. A match is
        /// merged recursively; otherwise the child is deep-copied and appended. Attributes from
        /// import are then copied onto the target, so imported values overwrite existing ones while
        /// attributes found only in original stay.
        /// </summary>
        private static void Merge(XmlDocument origDoc, XmlElement original, XmlElement import)
        {
            IEnumerator enumerator = import.ChildNodes.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    XmlElement node = (XmlElement)enumerator.Current;
                    XmlElement match = original.SelectSingleNode(node.Name) as XmlElement;
                    if (match != null)
                        Merge(origDoc, match, node);
                    else
                    {
                        XmlNode clone = origDoc.ImportNode(node, true);
                        match = original.AppendChild(clone) as XmlElement;
                    }
                    // For a freshly cloned node this sets the attributes it already has, which
                    // leaves them as they were.
                    foreach (XmlAttribute attr in node.Attributes)
                        match.SetAttribute(attr.Name, attr.Value);
                }
            }
            finally
            {
                IDisposable dispose = enumerator as IDisposable;
                if (dispose != null)
                    dispose.Dispose();
            }
        }

        /// <summary>
        /// Child nodes are deep-cloned into the new element, but the old node's attributes are not.
        /// The new element is appended at the end of the old parent. For a document element this
        /// works because the document has no element left after the removal.
        /// </summary>
        public static void RenameNode(XmlDocument doc, XmlNode oldNode, string newName)
        {
            XmlNode newNode = doc.CreateElement(newName);
            foreach (XmlNode child in oldNode.ChildNodes)
            {
                newNode.AppendChild(child.CloneNode(true));
            }
            XmlNode oldParent = oldNode.ParentNode;
            oldParent.RemoveChild(oldNode);
            oldParent.AppendChild(newNode);
        }

        /// <summary>
        /// Holds the manager's write lock for the whole import. The file is loaded with no
        /// XmlResolver, so external resources are not fetched. The root is renamed to the live
        /// document's name so that Merge pairs the root element's children by name.
        /// </summary>
        public void Import(string filename, ImportSettingsResults importSettingsResults)
        {
            using (new WriteLock(Manager))
            {
                XmlDocument importing = new XmlDocument();
                importing.XmlResolver = null;
                importing.Load(filename);
                if (importing.DocumentElement.Name != Manager.Document.DocumentElement.Name)
                    RenameNode(importing, importing.DocumentElement, Manager.Document.DocumentElement.Name);
                string exportInstallDir = "";
                string installDir = ConfigHelpers.GetInstallDir();
                // Trailing backslashes are trimmed from both directories so the prefix swap
                // neither doubles nor drops a separator. For example, exported "C:\\Old\\" becomes
                // "c:\\old", so with a live install dir of "D:\\New" the value "C:\\Old\\logs"
                // becomes "D:\\New\\logs".
                if (installDir.EndsWith("\\")) installDir = installDir.Substring(0, installDir.Length - 1);
                {
                    try
                    {
                        // The element is removed so it is not merged. If it has no value
                        // attribute, the exception is swallowed before removal and
                        // exportInstallDir stays empty, so no paths are rewritten.
                        XmlElement node = importing.DocumentElement.SelectSingleNode("/Robo-FTP_Server/ExpInstallDir") as XmlElement;
                        if (node != null)
                        {
                            exportInstallDir = node.Attributes["value"].Value;
                            importing.DocumentElement.RemoveChild(node);
                            // scrap trailing back slash
                            if (exportInstallDir.Length > 0 && exportInstallDir.EndsWith("\\"))
                                exportInstallDir = exportInstallDir.Substring(0, exportInstallDir.Length - 1);
                            exportInstallDir = exportInstallDir.ToLower();
                        }
                    }
                    catch { }
                    // Records the value of every SiteName under each server entry when that value
                    // is present.
                    foreach (XmlElement site in importing.SelectNodes("/Robo-FTP_Server/FTPServers/*/SiteName"))
                    {
                        try
                        {
                            XmlAttribute result = site.GetAttributeNode("value");
                            if ((result != null) && (result.Value != null))
                            {
                                importSettingsResults.siteNames.Add(result.Value);
                            }
                        }
                        catch (Exception)
                        {
                            importSettingsResults.siteNames.Add(XmlConvert.DecodeName(site.Name));
                        }
                    }

                    // this check logs any SSH Keys that did not have passwords provided and need one
                    XmlElement sshKeys2 = importing.SelectSingleNode("/Robo-FTP_Server/SSH_x0020_Keys") as XmlElement;
                    if (sshKeys2 != null && sshKeys2.HasChildNodes)
                        foreach (XmlElement site in importing.SelectNodes("/Robo-FTP_Server/SSH_x0020_Keys/*"))
                        {
                            string name = parseEncodedXmlIdentifier(site.Name);
                            ImportKeyInfo info = new ImportKeyInfo { name = name };

                            XmlAttribute result = site.GetAttributeNode("value");
                            if (result == null || result.Value == "")
                            {
                                info.nopwprovided = true;
                            }

                            importSettingsResults.sshKeys.Add(info);
                        }
                    // this check logs any SSL Certs that did not have passwords provided and need one
                    XmlElement sslCerts2 = importing.SelectSingleNode("/Robo-FTP_Server/SSL_x0020_Certificates") as XmlElement;
                    if (sslCerts2 != null && sslCerts2.HasChildNodes)
                        foreach (XmlElement site in importing.SelectNodes("/Robo-FTP_Server/SSL_x0020_Certificates/*"))
                        {
                            string name = parseEncodedXmlIdentifier(site.Name);
                            ImportKeyInfo info = new ImportKeyInfo { name = name };

                            XmlAttribute result = site.GetAttributeNode("value");
                            if (result == null || result.Value == "")
                            {
                                info.nopwprovided = true;
                            }

                            importSettingsResults.sslCerts.Add(info);
                        }

                    // re-encrypt passwords
                    foreach (XmlElement entry in importing.SelectNodes("//*[@type='PW']"))
                    {
                        try
                        {
                            XmlAttribute value = entry.GetAttributeNode("value");
                            value.Value = Convert.ToBase64String(ConfigHelpers.EnCrypt(value.Value, UseLMCryptforCU, Scope));
                            value = entry.GetAttributeNode("type");
                            value.Value = "PW";
                        }
                        catch (Exception ex)
                        {
                            logger.WarnFormat("Could not encrypt password {0}", ex, entry.Name);
                            // keep going
                        }
                    }

                    // renormalize install path
                    if (exportInstallDir.Length > 0)
                    {
                        // Only SZ values are checked. Both sides are lowercased, so the prefix
                        // match ignores case, and the stored value keeps its original case after
                        // the prefix.
                        foreach (XmlElement prop in importing.SelectNodes("//*[@type='SZ']"))
                        {
                            try
                            {
                                XmlAttribute value = prop.GetAttributeNode("value");
                                if (value.Value.ToLower().StartsWith(exportInstallDir))
                                {
                                    value.Value = installDir + value.Value.Substring(exportInstallDir.Length);
                                }
                            }
                            catch (Exception ex)
                            {
                                logger.WarnFormat("Could not check string for install directory", ex, prop.Name);
                                // keep going
                            }
                        }
                    }

                    // if they're decrypted, re-encrypt them
                    foreach (XmlElement entry in importing.SelectNodes("//*[@type='DECRYPTED_BINARY' or @type='DECRYPTED_PW']"))
                    {
                        try
                        {
                            XmlAttribute value = entry.GetAttributeNode("value");
                            value.Value = Convert.ToBase64String(ConfigHelpers.EnCrypt(value.Value, UseLMCryptforCU, Scope));
                            value = entry.GetAttributeNode("type");
                            value.Value = value.Value.Substring("DECRYPTED_".Length);
                        }
                        catch (Exception ex)
                        {
                            logger.WarnFormat("Could not encrypt password {0}", ex, entry.Name);
                            // keep going
                        }
                    }

                    // if they're encrypted, re-encrypt them to the new file
                    foreach (XmlElement entry in importing.SelectNodes("//*[@type='ENCRYPTED_BINARY' or @type='ENCRYPTED_PW']"))
                    {
                        try
                        {
                            string decrypted;
                            XmlAttribute value = entry.GetAttributeNode("value");
                            // When decryption fails, the value keeps the exported ciphertext and
                            // only the type prefix is stripped, after a warning.
                            if (!ConfigHelpers.DeCrypt(Convert.FromBase64String(value.Value), out decrypted))
                            {
                                value = entry.GetAttributeNode("type");
                                logger.WarnFormat("Could not decrypt {0}", entry.Name);
                            }
                            else
                            {
                                value.Value = Convert.ToBase64String(ConfigHelpers.EnCrypt(decrypted, UseLMCryptforCU, Scope));
                                value = entry.GetAttributeNode("type");
                            }
                            value.Value = value.Value.Substring("ENCRYPTED_".Length);
                        }
                        catch (Exception ex)
                        {
                            logger.WarnFormat("Could not encrypt password {0}", ex, entry.Name);
                            // keep going
                        }
                    }

                    // remove license
                    XmlNode lic = importing.SelectSingleNode("/Robo-FTP_Server/License");
                    if (lic != null) lic.ParentNode.RemoveChild(lic);

                    // Merged into the live document while the write lock taken at the start is
                    // still held.
                    Merge(Manager.Document, Manager.Document.DocumentElement, importing.DocumentElement);
                }
            }
        }
        #endregion

        public void GrantPermission(string username)
        {
        }
        #region FileWriting

        /// <summary>
        /// Throws UnauthorizedAccessException when the manager is not writable, even though it only
        /// reads. All changes go to a clone made under a read lock, so the live document is
        /// untouched. An ExpInstallDir element records the source install path for Import, and
        /// wf_db_type and wf_db_dsn elements are removed wherever they appear.
        /// </summary>
        public string Export(bool decryptPasswords, string installedDir = null)
        {
            if (!Writable)
            {
                throw new UnauthorizedAccessException("Not allowed to export settings from " + Manager.FileName);
            }
            XmlDocument doc;
            using (new ReadLock(Manager))
            {
                doc = (XmlDocument)Manager.Document.Clone();
                // store original install path
                XmlElement exportNode = doc.CreateElement("ExpInstallDir");
                XmlAttribute type = doc.CreateAttribute("type");
                type.Value = "SZ";
                exportNode.Attributes.Append(type);
                XmlAttribute value = doc.CreateAttribute("value");
                value.Value = installedDir == null ? ConfigHelpers.GetInstallDir() : installedDir;
                exportNode.Attributes.Append(value);
                doc.DocumentElement.AppendChild(exportNode);

                // remove the database connection info
                XmlNodeList dbServers = doc.GetElementsByTagName("wf_db_type");
                XmlNodeList dbSourceNames = doc.GetElementsByTagName("wf_db_dsn");

                // GetElementsByTagName returns a live list that shrinks as nodes are removed, so
                // the list is walked from the end.
                for (int i = dbServers.Count - 1; i >= 0; i--)
                    dbServers[i].ParentNode.RemoveChild(dbServers[i]);

                for (int i = dbSourceNames.Count - 1; i >= 0; i--)
                    dbSourceNames[i].ParentNode.RemoveChild(dbSourceNames[i]);

                // handle encrypted passwords
                foreach (XmlElement cur in doc.SelectNodes("//*[@type='BINARY' or @type='PW']"))
                {
                    try
                    {
                        bool corrupt = false;
                        XmlAttribute attrType = cur.GetAttributeNode("type");
                        XmlAttribute attrVal = cur.GetAttributeNode("value");
                        string decrypted;
                        corrupt = !ConfigHelpers.DeCrypt(Convert.FromBase64String(attrVal.Value), out decrypted);
                        if (corrupt)
                        {
                            if (attrType.Value == "PW")
                            {
                                logger.WarnFormat("Could not decrypt password {0}", cur.Name);
                                attrType.Value = "ENCRYPTED_PW";
                            }
                        }
                        else if (decryptPasswords)
                        {
                            attrVal.Value = decrypted;
                            attrType.Value = "DECRYPTED_" + attrType.Value;
                        }
                        else
                        {
                            attrType.Value = "ENCRYPTED_" + attrType.Value;
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.WarnFormat("Could not parse binary field {0}", ex, cur.Name);
                        continue;
                    }
                }

                // Every "config" in the file path is replaced, case-sensitively and in directory
                // names too. For example, "C:\\Data\\config.xml" becomes "C:\\Data\\export.xml".
                string output = Manager.FileName.Replace("config", "export");
                doc.Save(output);
                // Returns the path of the saved copy, not its content.
                return output;
            }
        }
        #endregion
    }
}
