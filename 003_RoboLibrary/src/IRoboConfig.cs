/*
 * Contract for a settings store that is created or opened by application name and scope, by
 * install folder and user name, or as a subkey of a parent store, and is then read with typed
 * lookups, written, deleted, enumerated and given per-user passwords and permissions.
 */
using System;

namespace RoboLibrary
{
    public interface IRoboConfig
    {
        string InstallDir { get; }
        bool Writable { get; }
        bool UseLMCryptforCU { set; }
        string XPath { get; }
        ConfigScope Scope { get; }

        void Create(string strAppName, ConfigScope configScope);
        void Open(string strAppName, ConfigScope configScope);
        void Open(string InstallDir, string username);
        void Create(IRoboConfig parent, String strSubKey);
        void Open(IRoboConfig parent, String strSubKey);

        TheType Read<TheType>(string strSubPath);
        string ReadPassword(string strUserName, string strPath);
        void WritePassword(string strUserName, string strPath, string strPassword);
        void Write(string strPath, object val);
        bool DeleteSetting(string strSubPath);
        void DeleteKey(string strSubPath);
        string[] GetSettings();
        string[] GetItems();
        void GrantPermission(string username);
    }
}
