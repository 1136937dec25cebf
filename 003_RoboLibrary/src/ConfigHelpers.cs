/*
 * Static helpers shared by the configuration code. They read the install directory from the local
 * machine registry and derive the system-wide ProgramData and per-user UserData paths from it.
 * Those paths feed Prune and GetWriteDataDir. Other helpers protect and recover passwords with
 * DPAPI or a legacy block decoding, resolve a Windows service's logon account to a name or SID for
 * access rules, and run a first-run settings import. Every DPAPI call here passes the same entropy
 * array, so data protected by these helpers must be unprotected by them too.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Management;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Common.Logging;
using Microsoft.Win32;
using System.Globalization;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Data.SqlServerCe;
using RoboLibrary.Schedule;
using System.Data;


namespace RoboLibrary
{
    public static class ConfigHelpers
    {
        internal const string c_ImportCompleteMsg = "Import settings complete!";
        public const string c_strVersion = "3.5";
        public const string c_strConfigName = "Robo-FTP_Server " + c_strVersion;
        public const string c_strAppName = "Robo-FTP Server " + c_strVersion;
        public const string c_strApp = "Robo-FTP Server";

        // placeholder entropy
        private static byte[] ByteEntropy = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        // Encrypt byte array using DPAPI
        internal static byte[] EnCryptBlob(byte[] bytes)
        {
            // Machine-key protection lets any account on this machine unprotect the result;
            // DeCryptBlob must supply the same entropy array.
            return DPAPI.Encrypt(DPAPI.KeyType.MachineKey, bytes, ByteEntropy, null);
        }

        // Decrypt byte array using DPAPI
        internal static byte[] DeCryptBlob(byte[] data)
        {
            string uid;
            // The user id that DPAPI reports is discarded; only the plain bytes are returned.
            return DPAPI.Decrypt(data, ByteEntropy, out uid);
        }

        /// <summary>
        /// Reads InstallDir from the versioned HKLM key built from the application name and the
        /// given version, then appends a trailing backslash if one is missing. A call with no
        /// arguments binds to the parameterless overload below, so this overload runs only when a
        /// version is passed explicitly.
        /// </summary>
        internal static string GetInstallDir(string version = ConfigHelpers.c_strVersion)
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(string.Format(@"Software\{0} {1}", ConfigHelpers.c_strApp, version));
            string s = (string)key.GetValue("InstallDir");
            if (s.EndsWith(@"\") == false) s += @"\";
            return s;
        }

        /// <summary>
        /// Cache for the parameterless GetInstallDir; once it is set, the registry is not read
        /// again for the life of the process.
        /// </summary>
        static string strInstallDir = null;
        internal static string GetInstallDir()
        {
            if (strInstallDir == null)
            {
                try
                {
                    // Opens the same key the versioned overload opens for c_strVersion, since the
                    // application name constant already includes that version.
                    RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\" + ConfigHelpers.c_strAppName);
                    strInstallDir = (string)key.GetValue("InstallDir");
                    if (strInstallDir.EndsWith(@"\") == false) strInstallDir += @"\";
                }
                catch (Exception)
                {
                    // In the case of a serialized remote object, we can't find the key.
                    // At least we know there will be SOME writable directory!
                    strInstallDir = Path.Combine(Path.GetTempPath(), ConfigHelpers.c_strAppName);
                }
            }
            // The temp-directory fallback is cached as well, so a failed first lookup is not
            // retried.
            return strInstallDir;
        }

        /// <summary>
        /// Derives the profile folder name from the roaming application-data path. For
        /// C:\Users\&lt;name&gt;\AppData\Roaming, the first parent is ...\AppData, the NT 6+ branch
        /// climbs once more to C:\Users\&lt;name&gt;, and the last segment, &lt;name&gt;, is
        /// returned. On older systems a single parent of the application-data folder is already the
        /// profile folder.
        /// </summary>
        static string GetCurrentUserDirectory()
        {       // There must be better ways of doing this....
            string appdata = Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)).FullName;
            if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6) // Vista or higher
                appdata = Directory.GetParent(appdata).ToString();
            // Splitting on the separators and taking the last element yields the leaf folder name.
            string[] arApp = appdata.Split('\\', Path.DirectorySeparatorChar);
            return arApp[arApp.Length - 1];
        }

        public static void GetConfigPaths(string strInstallDir, out string strSystem, out string strUser)
        {
            // Uses the current user's profile folder name as the per-user settings folder.
            GetConfigPaths(strInstallDir, out strSystem, out strUser, GetCurrentUserDirectory());
        }

        /// <summary>
        /// Builds both config roots with trailing backslashes: install dir D:\App\ and user x give
        /// D:\App\ProgramData\ and D:\App\UserData\x\. The username is combined as given, so it has
        /// to be a single path segment.
        /// </summary>
        public static void GetConfigPaths(string strInstallDir, out string strSystem, out string strUser, string username)
        {
            strSystem = Path.Combine(strInstallDir, "ProgramData") + @"\";
            strUser = Path.Combine(strInstallDir, "UserData", username) + @"\";
        }

        public static void GetConfigPaths(out string strSystem, out string strUser)
        {
            // Combines the cached install directory with the current profile folder name.
            GetConfigPaths(GetInstallDir(), out strSystem, out strUser);
        }

        /// <summary>
        /// Uses the first yyyy-MM-dd match anywhere in the file's full path, directory names
        /// included. When nothing matches, the date of the last write is used instead.
        /// </summary>
        private static DateTime GetDebugFileDate(FileInfo info, Regex regex)
        {
            DateTime defaultDate = info.LastWriteTime.Date.Date;
            Match match = regex.Match(info.FullName);
            if (match.Success)
            {
                // A fresh en-US format without user overrides, with the short date pattern set to
                // the regex's layout. DateTime.Parse throws on an impossible match such as month
                // 13; Prune's outer catch absorbs that, which ends the whole pass.
                DateTimeFormatInfo rtnFormatInfo = new CultureInfo("en-US", false).DateTimeFormat;
                rtnFormatInfo.ShortDatePattern = @"yyyy'-'MM'-'dd";
                defaultDate = DateTime.Parse(match.Value, rtnFormatInfo, DateTimeStyles.None);
            }
            return defaultDate;
        }

        public static void Prune()
        {
            try
            {
                Regex r = new Regex("[0-9]{4}-[0-9]{2}-[0-9]{2}");
                RoboConfigManager<RoboXMLConfig> reg = new RoboConfigManager<RoboXMLConfig>(ConfigScope.admin);
                // The configured day count is negated. With the default of 4, the cutoff is
                // midnight four days before today. A file dated on the cutoff day itself is kept
                // because the comparison below is strict.
                int i = reg.Read<int>(@"FTP\DebugLogPruneDays", 4) * -1;
                DateTime dPruneLogsOlderThan = DateTime.Now.AddDays(Convert.ToDouble(i)).Date;

                string strSys, strUser;
                GetConfigPaths(out strSys, out strUser);
                strUser = Path.Combine(strUser, "Debug");
                // The per-user Debug folder is pruned first. If it is missing, GetFiles throws and
                // the system folder is skipped too, because one outer catch covers both loops.
                foreach (string file in Directory.GetFiles(strUser))
                {
                    FileInfo info = new FileInfo(file);
                    DateTime fileCreationTime = GetDebugFileDate(info, r);
                    if (fileCreationTime < dPruneLogsOlderThan)
                        try { File.Delete(file); }
                        catch { } //locked or not exist; continue
                }
                // The system Debug folder is pruned only when the manager's scope is admin.
                if (reg.Scope == ConfigScope.admin)
                {
                    strSys = Path.Combine(strSys, "Debug");
                    foreach (string file in Directory.GetFiles(strSys))
                    {
                        FileInfo info = new FileInfo(file);
                        DateTime fileCreationTime = GetDebugFileDate(info, r);
                        if (fileCreationTime < dPruneLogsOlderThan)
                            try { File.Delete(file); }
                            catch { } //locked or not exist; continue
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns a path under ProgramData when it is writable, otherwise the per-user equivalent.
        /// The result is the file path, or the directory itself when no file name is given. Both
        /// candidate directories, including the optional namespace subfolder, are created first.
        /// </summary>
        public static string GetWriteDataDir(string szNameSpace, string szFileName)
        {
            string strSys, strUser;
            // The first out parameter receives the ProgramData path, so at this point strUser
            // holds the ProgramData root and strSys the per-user root. The assignments below swap
            // them back, leaving strSystemFile under ProgramData and strUserFile under UserData.
            GetConfigPaths(out strUser, out strSys);
            if (null != szNameSpace && szNameSpace.Length > 0)
            {
                strSys = Path.Combine(strSys, szNameSpace);
                strUser = Path.Combine(strUser, szNameSpace);
            }
            // if the directory isn't there, this will create it
            try
            {
                // Creation failures are ignored; the access check below decides which path is
                // returned.
                Directory.CreateDirectory(strSys);
                Directory.CreateDirectory(strUser);
            }
            catch { }

            string strUserFile = strSys;
            string strSystemFile = strUser;

            if (null != szFileName && szFileName.Length > 0)
            {
                strUserFile = Path.Combine(strUserFile, szFileName);
                strSystemFile = Path.Combine(strSystemFile, szFileName);
            }

            try
            {
                // If the ProgramData file already exists, its own rights are checked; otherwise
                // the rights of the ProgramData directory it would be created in.
                string strFileSystemPath = (File.Exists(strSystemFile)) ? (strSystemFile) : (strUser);
                // This will throw an exception if access is denied, or will ForceOn CreateFile
                if (Win32.CheckPathAccess(strFileSystemPath, (uint)FileSystemRights.WriteData, false))
                    return strSystemFile;
                // We don't have access to the ProgramData file or ProgramData Dir.  So, use the User dir version
            }
            catch { }
            // Reached when the access check returns false or throws.
            return strUserFile;
        }

        /// <summary>
        /// A null password becomes an empty one, which still yields a DPAPI blob. Admin scope, or
        /// the flag in user scope, selects the machine key, so any account on the machine can
        /// decrypt; otherwise only the same Windows user can. The text is UTF-8 encoded, matching
        /// DeCrypt(byte[], out string).
        /// </summary>
        internal static byte[] EnCrypt(string Password, bool bUseLMForCU, ConfigScope eScope)
        {
            if (null == Password)
                Password = "";
            UTF8Encoding utf8enc = new UTF8Encoding();
            byte[] ByteUnencryptedPassword = utf8enc.GetBytes(Password);                
            DPAPI.KeyType eKeyType = (eScope == ConfigScope.admin || bUseLMForCU) ? DPAPI.KeyType.MachineKey : DPAPI.KeyType.UserKey;
            return DPAPI.Encrypt(eKeyType, ByteUnencryptedPassword, ByteEntropy, null);
        }

        /// <summary>
        /// Decodes a password from its encoded string form.
        /// </summary>
        /// <param name="EncryptedPassword">The password in its encoded string form.</param>
        /// <returns>A string representing the password.</returns>
        internal static string DeCrypt(string EncryptedPassword)
        {
            // Legacy decoding: the input is read as ASCII in 8-character blocks, and each block
            // produces 5 characters. An empty input returns empty, and an input whose length is
            // not a multiple of 8 is returned unchanged.
            byte[] b = new byte[8];
            byte c=0, t;
            byte[] values;
            long len = 0;
            long pos = 0;
            int pc = 0, i = 0, pad = 0;
            len = EncryptedPassword.Length;
            if (EncryptedPassword == "")
            {
                return "";
            }
            ASCIIEncoding ascii = new ASCIIEncoding();

            values = ascii.GetBytes(EncryptedPassword);

            // A 16-character input is two blocks and gives 10 characters before trimming; a
            // 12-character input fails this test and is returned as it is.
            if (len % 8 == 0)
            {
                StringBuilder sbDecryptedPassword = new StringBuilder(string.Empty); 
                pos = 0; i = 0;
                while (pos < len)
                {
                    // Each character is mapped to a small value. Below 0x40 it becomes its low
                    // four bits plus 0x16; otherwise it is lowered by 2 to 5, depending on the
                    // range it falls in, and masked to five bits.
                    for (c = 0; c < 8; c++)
                    {
                        t = values[pos + c];
                        if (t < 0x40)
                        {
                            t &= 0x0f;
                            t += 0x16;
                        }
                        else
                        {
                            if (t < 0x49)
                                t -= 0x02;
                            else if (t < 0x4f)
                                t -= 0x03;
                            else if (t < 0x55)
                                t -= 0x04;
                            else
                                t -= 0x05;
                            t &= 0x1f;
                        }
                        b[c] = t;
                    }
                    // b[0] to b[4] supply the low bits of the five output characters. b[5] to b[7]
                    // are split to supply the top three bits of each: b[5] feeds characters 0 and
                    // 1, b[6] parts of characters 1, 2 and 3, and b[7] characters 3 and 4, for 40
                    // bits per block.
                    long ch0 = (b[0] | ((long)(b[5] & 0x1c) << 3));
                    long ch1 = (b[1] | ((long)(b[5] & 0x03) << 6) | (long)(b[6] & 0x10) << 1);
                    long ch2 = (b[2] | ((long)(b[6] & 0x0E) << 4));
                    long ch3 = (b[3] | ((long)(b[6] & 0x1) << 7) | ((long)(b[7] & 0x18) << 2));
                    long ch4 = (b[4] | ((long)(b[7] & 0x07) << 5));
                    sbDecryptedPassword.Append((char)ch0);
                    sbDecryptedPassword.Append((char)ch1);
                    sbDecryptedPassword.Append((char)ch2);
                    sbDecryptedPassword.Append((char)ch3);
                    sbDecryptedPassword.Append((char)ch4);
                    pos += 8;
                    i += 5;
                }
                // The result is cut at the first NUL character, which pads the last block. A NUL
                // at index 0 leaves pad at 0, so in that case the text is not trimmed.
                for (pc = 0; pc < sbDecryptedPassword.Length; pc++)
                {
                    if (sbDecryptedPassword[pc] == 0)
                    {
                        pad = pc;
                        break;
                    }
                }
                #region TrimPassword
                string sDecryptedPassword = sbDecryptedPassword.ToString();
                if (pad != 0)
                {
                    sDecryptedPassword = sDecryptedPassword.Remove(pad);
                }
                #endregion
                return sDecryptedPassword;
            }
            return EncryptedPassword;
        }

        /// <summary>
        /// Decrypts the byte array into a string.
        /// </summary>
        /// <param name="ByteEncryptedPassphrase">The encrypted password.</param>
        /// <param name="password">An output string which represents the password.</param>
        /// <returns>A boolean indicating if the decryption succeeded.</returns>
        internal static bool DeCrypt(byte[] ByteEncryptedPassphrase, out string password)
        {
            // Set first, so the caller receives an empty string on any failure.
            password = "";
            try
            {
                string uid;
                byte[] ByteUnencryptedPassword = DPAPI.Decrypt(ByteEncryptedPassphrase, ByteEntropy, out uid);
                UTF8Encoding utf8enc = new UTF8Encoding();
                // may now be UTF
                password = utf8enc.GetString(ByteUnencryptedPassword);
                return true;
            }
            catch
            {
                // Any DPAPI or decoding exception is reported only through the false result.
                return false;
            }
        }

        /// <summary>
        /// The success flag is dropped, so a failed decryption looks the same as an empty password.
        /// </summary>
        internal static string DeCrypt(byte[] ByteEncryptedPassphrase)
        {
            string rtnValue;
            DeCrypt(ByteEncryptedPassphrase, out rtnValue);
            return rtnValue;
        }

        /// <summary>
        /// Looks the service up by name through WMI and turns its logon account into a name
        /// NTAccount can translate. Backslashes and single quotes are escaped for the WQL string
        /// literal, and a null name queries for an empty name. Only the first match is used; no
        /// match throws FileNotFoundException.
        /// </summary>
        public static string GetServiceLogon(string serviceName)
        {
            string escapedName = (serviceName ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
            SelectQuery sq = new SelectQuery(string.Format("select name, startname from Win32_Service where name = '{0}'", escapedName));
            using (ManagementObjectSearcher mgsr = new ManagementObjectSearcher(sq))
            {
                foreach (ManagementObject svc in mgsr.Get())
                {
                    string startName = (string)svc["startname"];
                    if (startName != null && startName.IndexOf('\\') >= 0)
                        return startName.Replace(@".\", Environment.MachineName + '\\');

                    // A missing start name is treated as LocalSystem. The name is taken from the
                    // well-known SID so that it matches the system's localized account name.
                    if ((null == startName) || ("LocalSystem" == startName))
                    {
                        SecurityIdentifier lsid = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
                        NTAccount lsidntaccount = (NTAccount)lsid.Translate(typeof(NTAccount));
                        return lsidntaccount.Value;
                    }

                    return startName;
                }
            }
            throw new FileNotFoundException();
        }

        /// <summary>
        /// Any failure, such as a service that does not exist or an account that cannot be
        /// translated, yields null instead of an exception.
        /// </summary>
        public static SecurityIdentifier GetServiceLogonSID(string serviceName)
        {
            try
            {
                NTAccount account = new NTAccount(GetServiceLogon(serviceName));
                return (SecurityIdentifier)account.Translate(typeof(SecurityIdentifier));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Grants the user with given sid "full-control"-like access to the directory at the path.
        /// </summary>
        /// <param name="sid">the Windows sid identifying the user we're granting permission to.</param>
        /// <param name="dir">path to the directory.</param>
        /// <param name="logger">A logging instance.</param>
        internal static bool SetFullControl(SecurityIdentifier sid, string dir, ILog logger)
        {
            try
            {
                if ( false == Directory.Exists(dir ))
                {
                    Directory.CreateDirectory(dir);
                }
                DirectorySecurity security = Directory.GetAccessControl(dir);

                FileSystemAccessRule accessRule = new FileSystemAccessRule(sid, FileSystemRights.FullControl,
                    InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow);
                security.AddAccessRule(accessRule);
                Directory.SetAccessControl(dir, security);
                return true;
            }
            catch (Exception x)
            {
                logger.WarnFormat("Could not set full control on export config for user {0} at dir {1}", x, sid, dir);
                return false;
            }
        }



        /// <summary>
        /// Grants the fixed service's logon account ReadData on the folder, which on a directory is
        /// the right to list its contents. The rule has ContainerInherit without ObjectInherit, so
        /// subfolders inherit it and files do not. Any exception, including the rule constructor
        /// rejecting a null SID from a failed lookup, is only logged.
        /// </summary>
        public static void SetFolderTraverseAccess(string strFolderPath)
        {
            try
            {
                SecurityIdentifier sid = GetServiceLogonSID("RoboFTPServer");
                DirectorySecurity security = Directory.GetAccessControl(strFolderPath, AccessControlSections.Access);

                FileSystemAccessRule accessRule = new FileSystemAccessRule(sid, FileSystemRights.ReadData,
                    InheritanceFlags.ContainerInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow);
                security.AddAccessRule(accessRule);

                Directory.SetAccessControl(strFolderPath, security);
            }
            catch (Exception e)
            {
                LogManager.GetLogger("ConfigHelpers").Error( e ) ;                
            }
        }

        /// <summary>
        /// Runs an import when one is explicitly requested, or once on first run as recorded by the
        /// ImportOffered flag. The manager reports which versions are available. When there are
        /// none, only an explicit request tells the user that nothing can be imported. A named
        /// service that is running is stopped for the import and started again afterwards.
        /// </summary>
        public static void ImportSettings(IConfigManager registry, bool bImport, bool bSourceCU, string strImportVersion, string service = null)
        {
            ILog logger = LogManager.GetLogger("ImportSettings");
            bool firstRun = !registry.Read<bool>("ImportOffered", false);
            logger.Debug("bFirstRun = " + firstRun.ToString());
            logger.Debug("bImport = " + bImport.ToString());
            if (firstRun || bImport)
            {
                logger.Debug("InitVersions");
                // True selects the admin scope and false the user scope.
                string[] sver = registry.InitVersions(bSourceCU ? ConfigScope.admin : ConfigScope.user);
                if (sver.Length > 0)
                {
                    ServiceController controller = null;
                    bool serviceStarted = false;
                    if (service != null)
                    {
                        # region pause/stop service
                        controller = new ServiceController(service);
                        try
                        {
                            // Reading Status throws InvalidOperationException when the service
                            // isn't installed. The controller and the name are then cleared, so
                            // neither stop nor restart is tried.
                            serviceStarted = controller.Status == ServiceControllerStatus.Running;
                        }
                        catch (InvalidOperationException)
                        {
                            // service not installed just yet
                            serviceStarted = false;
                            controller = null;
                            service = null;
                            // ignore this error
                        }
                        if (serviceStarted)
                        {
                            logger.Info("Stopping service for import");
                            controller.Stop();
                            // Waits up to 300 seconds. If the service hasn't stopped by then,
                            // WaitForStatus throws a timeout exception that is not caught here,
                            // and the import does not run.
                            controller.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(300));
                        }
                        #endregion
                    }
                    // A non-empty version imports without a dialog and its results are discarded.
                    // An empty version shows the modal dialog with every version found, so the
                    // user can choose.
                    if (strImportVersion.Length > 0)
                    {
                        logger.Info("registry.ImportVersion " + strImportVersion);
                        ImportSettingsResults results;
                        registry.ImportVersion(strImportVersion, out results);
                    }
                    else 
                    {
                        logger.Info("ImportSettings");
                        ImportSettings importDiag = new ImportSettings(registry, sver);
                        importDiag.ShowDialog();
                    }
                    if (service != null)
                    {
                        #region restart service
                        // Restarts only a service that was running before; Start returns without
                        // waiting for the running state.
                        if (serviceStarted)
                        {
                            logger.Info("Starting service after import");
                            controller.Start();
                        }
                        #endregion
                    }
                }
                else if (bImport)
                {
                    logger.Info("No Settings to Import");
                    MessageBox.Show("No Settings to Import", ConfigHelpers.c_strAppName + " Configurator", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                // Only the first run sets the flag, so later calls import only when bImport is
                // true.
                if (firstRun)
                    registry.Write<bool>("ImportOffered", true);
            }
        }
    }
}
