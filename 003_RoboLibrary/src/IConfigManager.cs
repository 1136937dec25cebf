/*
 * Declares the settings store that other classes go through. It reads and writes typed values and
 * passwords at paths, reaches sub-stores with DescendPath, and places or finds files under a
 * namespace folder such as SSH Keys or SSL Certificates.
 */
using System;

namespace RoboLibrary
{
    public interface IConfigManager
    {
        String InstallDir { get; }
        String UserDataDir { get; }
        String AppDataDir { get; }
        String FWINIDir { get; }
        String FWLogDir { get; }
        String FWDataDir { get; }
        ConfigScope Scope { get; }

        TheType Read<TheType>(String strPath);
        TheType Read<TheType>(String strPath, TheType _default);
        void Write<TheType>(String strPath, TheType value);
        String ReadPassword(String strUserName, String strPath);
        String ReadPassword(String strUserName, String strPath, String strDefault);
        String ReadPassword(String strUserName, String strPath, out Boolean bAllowShowPassword);
        void WritePassword(String strUserName, String strPath, String strPassword);

        IConfigManager DescendPath(String strSubKey, bool bCreate);
        Boolean DeleteSetting(String strPath);
        void DeleteKey(String strPath);
        String[] GetSettings(String strSubKey);
        String[] GetItems(String strSubKey);

        /// <summary>
        /// Callers copy or create files at the GetStoreFilePath result and treat an empty
        /// GetLoadFilePath result as no such file.
        /// </summary>
        String GetStoreFilePath(String strNamespace, String strFilename);
        String GetSystemFilePath(String strNamespace, String strFilename);
        String GetLoadFilePath(String strNamespace, String strFilename);
        void DeleteStoredFiles(String nspace, String filename);

        string[] InitVersions(ConfigScope sourceScope);
        void ImportVersion(string version, out ImportSettingsResults results);
        void SetPermissions(string strLogin);
    }
}
