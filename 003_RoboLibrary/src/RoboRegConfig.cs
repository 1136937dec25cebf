/*
 * Keeps settings in the registry under Software\<app>, in HKLM or HKCU as chosen by Scope. Open or
 * Create first attaches an instance either to the app key or to a subkey of a parent instance's
 * XPath. Every read, write and delete then works on that one key, m_Key, which stays null until
 * then. Typed values come back through Convert.ChangeType, and passwords are stored as encrypted
 * binary values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace RoboLibrary
{
    /// <summary>
    /// The registry store of older versions: HKLM (admin) or HKCU (user) Software\&lt;app&gt;,
    /// with keys for paths and values for settings.
    /// </summary>
    public class RoboRegConfig : IRoboConfig
    {
        private RegistryKey m_Key;
        /// <summary>
        /// Kept apart from XPath so that instances opened beneath a parent still read InstallDir
        /// from the application key.
        /// </summary>
        private string m_AppKey;

        public RoboRegConfig()
        {
            Scope = ConfigScope.admin;
            XPath = "";
        }

        public ConfigScope Scope { get; private set; }
        public string XPath { get; private set; }
        public bool Writable { get; private set; }
        public bool UseLMCryptforCU { private get; set; }

        public string InstallDir
        {
            get
            {
                using (RegistryKey app = Root.OpenSubKey(m_AppKey, false))
                {
                    return (string)app.GetValue("InstallDir");
                }
            }
        }

        private RegistryKey Root
        {
            // Any scope other than admin maps to HKEY_CURRENT_USER.
            get { return Scope == ConfigScope.admin ? Registry.LocalMachine : Registry.CurrentUser; }
        }

        private void Attach(ConfigScope scope, string appKey, string path, bool create)
        {
            Scope = scope;
            m_AppKey = appKey;
            XPath = path;
            // Create makes missing keys. Writable records whether this write-enabled open gave a
            // key; otherwise the key is opened read-only, and one found neither way throws
            // KeyNotFoundException.
            m_Key = create ? Root.CreateSubKey(path) : Root.OpenSubKey(path, true);
            Writable = m_Key != null;
            if (m_Key == null)
                m_Key = Root.OpenSubKey(path, false);
            if (m_Key == null)
                throw new KeyNotFoundException(path);
        }

        public void Open(string strAppName, ConfigScope configScope)
        {
            Attach(configScope, @"Software\" + strAppName, @"Software\" + strAppName, false);
        }

        public void Create(string strAppName, ConfigScope configScope)
        {
            Attach(configScope, @"Software\" + strAppName, @"Software\" + strAppName, true);
        }

        public void Open(string InstallDir, string username)
        {
            throw new NotSupportedException("Registry settings are not kept per install folder");
        }

        public void Open(IRoboConfig parent, string strSubKey)
        {
            // The parent must be a RoboRegConfig, since its m_AppKey is taken; for example, parent
            // XPath Software\App and subkey Jobs give Software\App\Jobs.
            Attach(parent.Scope, ((RoboRegConfig)parent).m_AppKey, parent.XPath + @"\" + strSubKey, false);
        }

        public void Create(IRoboConfig parent, string strSubKey)
        {
            Attach(parent.Scope, ((RoboRegConfig)parent).m_AppKey, parent.XPath + @"\" + strSubKey, true);
        }

        public TheType Read<TheType>(string strSubPath)
        {
            object result = m_Key.GetValue(strSubPath);
            if (result == null)
                throw new KeyNotFoundException(strSubPath);
            // A value already of the requested type is returned as it is; otherwise it is
            // converted, so the DWORD 1 that Write stores for true reads back as true.
            if (typeof(TheType).IsInstanceOfType(result))
                return (TheType)result;
            return (TheType)Convert.ChangeType(result, typeof(TheType));
        }

        /// <summary>
        /// Binary values hold DPAPI blobs, and one that cannot be decrypted throws; strings are in
        /// the older versions' own encoding.
        /// </summary>
        public string ReadPassword(string strUserName, string strPath)
        {
            object value = Read<object>(strPath);
            byte[] bytes = value as byte[];
            string password;
            if (bytes != null)
                return ConfigHelpers.DeCrypt(bytes, out password) ? password : throw new InvalidDataException(strPath);
            return ConfigHelpers.DeCrypt(Convert.ToString(value));
        }

        public void WritePassword(string strUserName, string strPath, string strPassword)
        {
            // Stored as binary, so ReadPassword takes its byte-array branch for it.
            m_Key.SetValue(strPath, ConfigHelpers.EnCrypt(strPassword, UseLMCryptforCU, Scope), RegistryValueKind.Binary);
        }

        public void Write(string strPath, object val)
        {
            // Bools and enums are stored as their Int32 value rather than as text; val must not be
            // null.
            if (val is bool || val.GetType().IsEnum)
                val = Convert.ToInt32(val);
            m_Key.SetValue(strPath, val);
        }

        public bool DeleteSetting(string strSubPath)
        {
            // A missing value is not an error, so true is returned either way.
            m_Key.DeleteValue(strSubPath, false);
            return true;
        }

        public void DeleteKey(string strSubPath)
        {
            // A missing subkey is ignored.
            m_Key.DeleteSubKeyTree(strSubPath, false);
        }

        public string[] GetSettings()
        {
            return m_Key.GetValueNames();
        }

        public string[] GetItems()
        {
            return m_Key.GetSubKeyNames();
        }

        public void GrantPermission(string username)
        {
        }
    }
}
