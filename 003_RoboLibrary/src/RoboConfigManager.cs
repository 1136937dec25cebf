/*
 * Layers application configuration over two stores of type StoreImp, one machine-wide and one
 * per-user. Reads try the user store and fall back to the machine store. Writes go to the machine
 * store in admin scope, clearing any user override, and only to the user store in user scope. The
 * constructor settles the scope and derives the install, system, user and framework folders that
 * the file-path methods resolve against; DescendPath returns child managers sharing those folders.
 * The import methods copy settings and data from older registry- or XML-backed installs, and
 * InitVersions must fill the version map before ImportVersion looks a label up in it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.XPath;
using System.DirectoryServices.AccountManagement;
using System.Windows.Forms;
using System.Data.SqlServerCe;

using Microsoft.Win32;
using System.ServiceProcess;
using SBPGPKeys;
using SBX509;
using System.Net.Mail;
using Common.Logging;
using Quartz;
using RoboLibrary.Schedule;
using Microsoft.Win32.SafeHandles;

namespace RoboLibrary
{
    /// <summary>
    /// Provides an IConfigManagerImp shim for the old-style registry methodology
    /// </summary>
    public class RoboConfigManager<StoreImp> : IConfigManager
        where StoreImp : class, IRoboConfig, new()
    {
        private ILog logger = LogManager.GetLogger<RoboConfigManager<StoreImp>>();

        /// <summary>
        /// Install directory taken from the machine store. The main constructor appends a directory
        /// separator when one is missing, so later code can concatenate names directly; for example
        /// "C:\App" becomes "C:\App\".
        /// </summary>
        private String m_strInstallDir;
        /// <summary>
        /// System data directory. It is InstallDir plus "ProgramData\" when the derived version
        /// number is 308 or more, else InstallDir itself. Either way it ends in a backslash,
        /// because InstallDir does.
        /// </summary>
        private String m_strSysDocumentsDir;
        /// <summary>
        /// Per-user data directory. AppDataDir returns it in user scope, and GetLoadFilePath
        /// searches it before the system directory in every scope.
        /// </summary>
        private String m_strMyDocumentsDir;
        private String m_strWhoAmI;
        /// <summary>
        /// m_LMRoot is the machine-wide store and m_CURoot the per-user store. In admin scope
        /// m_CURoot stays null when the user store cannot be opened, which is why the routing
        /// methods test the user key for null before using it.
        /// </summary>
        private StoreImp m_LMRoot = null;
        private StoreImp m_CURoot = null;

        /// <summary>
        /// Whether the current user store uses the local machine encryption; read from the UseLMForCU setting.
        /// </summary>
        public bool UseLMCryptforCU { get; private set; }

        /// <summary>
        /// Grants a login access to the configuration. The machine store's GrantPermission is
        /// called first, then a Full Control allow rule inherited by subfolders and files is added
        /// to the system data directory. A leading ".\" local-machine prefix is stripped, so
        /// ".\Operators" becomes "Operators". Any failure is logged and swallowed, so the caller
        /// gets no signal. A failure in GrantPermission also skips the folder rule.
        /// </summary>
        public void SetPermissions(string strLogin)
        {
            try
            {
                string strGroupName = strLogin;
                if (strLogin.StartsWith(".\\"))
                {
                    strGroupName = strLogin.Substring(2);
                }
                m_LMRoot.GrantPermission(strGroupName);
                DirectoryInfo di = new DirectoryInfo(m_strSysDocumentsDir);
                DirectorySecurity ds = di.GetAccessControl();

                ds.AddAccessRule(new FileSystemAccessRule(strGroupName, FileSystemRights.FullControl
                    , InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit
                    , PropagationFlags.None, AccessControlType.Allow));
        
                // The added rule exists only in memory until SetAccessControl writes the changed
                // security descriptor back to the directory.
                di.SetAccessControl(ds);

            }
            catch (Exception e)
            {
                logger.Error(String.Format("Could not set config permission for {0}", strLogin), e);
            }
        }

        public RoboConfigManager(String strAppName, ConfigScope scope = ConfigScope.admin, bool initIfDNE = true, bool ensureVistaOrLater = true)
        {
            logger = LogManager.GetLogger<RoboConfigManager<StoreImp>>();
            m_mapVersions = new Dictionary<string, IConfigManager>();
            m_LMRoot = null;
            m_CURoot = null;
            m_strAppName = strAppName;
            // WhoAmI records the Windows account running this process, in DOMAIN\name form, not
            // any account a caller works on later.
            m_strWhoAmI = WindowsIdentity.GetCurrent().Name;

            //Start by attaching to what we need from the local machine hive
            m_LMRoot = new StoreImp();
            // In admin scope with initIfDNE, a Create failure is logged and construction goes on
            // with the machine store as it is. Without initIfDNE, an Open failure propagates to
            // the caller. InitVersions relies on that exception to leave out versions that are not
            // installed.
            if (scope == ConfigScope.admin)
            {
                //don't mind us, we're just the system admin
                if (initIfDNE)
                {
                    try
                    {
                        m_LMRoot.Create(strAppName, ConfigScope.admin);
                    }
                    catch (Exception e)
                    {
                        logger.Error("Could not create system wide settings for " + strAppName, e);
                    }
                }
                else
                {
                    m_LMRoot.Open(strAppName, ConfigScope.admin);
                }
            }
            else
            {
                // Outside admin scope the machine store is only opened, never created, and a
                // failure is just logged. A user can then still work with the per-user store
                // alone.
                try
                {
                    m_LMRoot.Open(strAppName, ConfigScope.admin);
                }
                catch (Exception e)
                {
                    logger.Error("Could not open system wide settings for " + strAppName, e);
                }
            }

            try
            {
                // The UseLMForCU flag is copied both to this property and to the machine store
                // object, and every user store assigned below receives the same value. Any read
                // failure, whether the setting is absent or the store could not be opened, yields
                // false.
                UseLMCryptforCU = m_LMRoot.UseLMCryptforCU = m_LMRoot.Read<bool>("UseLMForCU");
            }
            catch
            {
                UseLMCryptforCU = m_LMRoot.UseLMCryptforCU = false;
            }
            

            //Now to attach to what we need from the user hive
            StoreImp userRoot = null;
            // Admin scope is granted only when the machine store reports Writable. The user store
            // is then optional: it is opened without creating it, and if Open throws, m_CURoot
            // stays null while the scope remains admin.
            if (m_LMRoot.Writable && scope == ConfigScope.admin)
            {
                //Well, awright, we'll play your game, but just remember, you can't touch us!
                logger.DebugFormat("Registry Scope Admin aquired for {0}", WindowsIdentity.GetCurrent().Name);
                userRoot = new StoreImp();
                try
                {
                    userRoot.Open(strAppName, ConfigScope.user);
                    m_CURoot = userRoot;
                    m_CURoot.UseLMCryptforCU = UseLMCryptforCU;
                }
                catch
                { }

                m_Scope = ConfigScope.admin;
            }
            else if (initIfDNE)
            {
                //Hello, Dave. My favorite students.
                m_CURoot = new StoreImp();
                // This branch is reached by every user-scope request and by an admin request whose
                // machine store is not writable. The user store is created, so the manager ends in
                // user scope whatever scope was asked for.
                m_CURoot.Create(strAppName, ConfigScope.user);
                logger.DebugFormat("Registry Scope User aquired for {0}", WindowsIdentity.GetCurrent().Name);
                m_CURoot.UseLMCryptforCU = UseLMCryptforCU;
                m_Scope = ConfigScope.user;
            }
            else
            {
                //just a normal everyday pleb...
                m_CURoot = new StoreImp();
                // Without initIfDNE the user store must already exist; an Open failure propagates
                // out of the constructor.
                m_CURoot.Open(strAppName, ConfigScope.user);
                logger.DebugFormat("Registry Scope User aquired for {0}", WindowsIdentity.GetCurrent().Name);
                m_CURoot.UseLMCryptforCU = UseLMCryptforCU;
                m_Scope = ConfigScope.user;
            }

            // The separator is appended here so that concatenations below, such as InstallDir +
            // "UserData\", form valid paths.
            m_strInstallDir = m_LMRoot.InstallDir;
            if (!m_strInstallDir.EndsWith("\\") && !m_strInstallDir.EndsWith(Path.DirectorySeparatorChar.ToString())) m_strInstallDir += Path.DirectorySeparatorChar;

            // Derives a version number from substrings of the application name. The first matching
            // branch wins, and a name matching none stays at 307. For example, a name containing
            // "erver" and "3.5" gives 311, and one containing "3.9" gives 309. The number only
            // chooses the folder layout: 308 and up adds a ProgramData folder, 310 and up puts
            // user data under the install directory, and 311 and up puts framework data under the
            // system directory.
            int iVersion = 307;
            if (strAppName.Contains("3.11") || (strAppName.Contains("erver") && strAppName.Contains("3.5")))
            {
                iVersion = 311;
            }
            else if (strAppName.Contains("3.10") || (strAppName.Contains("erver") && strAppName.Contains("3.4")))
            {
                iVersion = 310;
            }
            else if (strAppName.Contains("3.9") || (strAppName.Contains("erver") && strAppName.Contains("3.3")))
            {
                iVersion = 309;
            }
            else if (strAppName.Contains("3.8"))
            {
                iVersion = 308;
            }
#pragma warning disable 0219
            // True for the NT platform at major version 6 or higher. It makes the user-folder
            // lookup below walk one extra level up from the roaming application data path.
            bool bPostWinXP = Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;
            string strAppDir;

            if (iVersion >= 308)
                m_strSysDocumentsDir = m_strInstallDir + "ProgramData\\";
            else
                m_strSysDocumentsDir = m_strInstallDir;
          
            logger.DebugFormat("Program Data Dir: {0}", m_strSysDocumentsDir);

            // Both data directories are created on demand. Directory.CreateDirectory throws if
            // this fails, and that exception leaves the constructor.
            if (!Directory.Exists(m_strSysDocumentsDir))
                Directory.CreateDirectory(m_strSysDocumentsDir);

            if (iVersion >= 310)
            {
                strAppDir = Directory.GetParent(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)).FullName;

                if (bPostWinXP)
                {
                    strAppDir = Directory.GetParent(strAppDir).ToString();
                }

                // The path is split on both backslash and Path.DirectorySeparatorChar, and the
                // last element becomes the folder name under UserData.
                string[] strTemp = strAppDir.Split('\\', Path.DirectorySeparatorChar);
                string strDirName = "UserData\\"+strTemp[strTemp.Length - 1];
                m_strMyDocumentsDir = m_strInstallDir + "UserData\\" + strTemp[strTemp.Length - 1];

                // For 311 and up, FWDataDir sits under the system data directory; otherwise it is
                // WorkFlow\data under AppDataDir. AppDataDir reads Scope, so m_Scope must already
                // be set above. In user scope m_strMyDocumentsDir must also be assigned before
                // this line, as both branches do.
                if (iVersion >= 311)
                    FWDataDir = Path.Combine(m_strSysDocumentsDir, "Framework", "data");
                else
                    FWDataDir = Path.Combine(AppDataDir, "WorkFlow", "data");
            }
            else
            {
                // Below 310, the per-user folder is a subfolder named after the application inside
                // the user's Documents (Personal) folder.
                m_strMyDocumentsDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                     strAppName);
                FWDataDir = Path.Combine(AppDataDir, "WorkFlow", "data");
            }

            // Neither layout above produces a trailing separator, so one is appended here.
            // GetLoadFilePath depends on it because it appends the namespace without a separator.
            if (!m_strMyDocumentsDir.EndsWith("\\")) m_strMyDocumentsDir += "\\";
            logger.DebugFormat("User Data Dir: {0}", m_strMyDocumentsDir);
            
            if (!Directory.Exists(m_strMyDocumentsDir))
                Directory.CreateDirectory(m_strMyDocumentsDir);
            try
            {
                // A non-empty Properties\wf_working_dir value overrides the computed FWDataDir. It
                // is read through ReadPassword, whose default overload already returns "" when
                // lookup fails, so FWDataDir is left unchanged in that case.
                string strWD = ReadPassword("", "Properties\\wf_working_dir");
                if (strWD != null && strWD.Length > 0)
                    FWDataDir = strWD;
            }
            catch { }
        }

        // Keep a copy here in case they change the value.
        private ConfigScope m_Scope;

        #region ReadReference
        /// <summary>
        /// Private constructor used by DescendPath
        /// </summary>
        private RoboConfigManager(StoreImp lmRoot, StoreImp cuRoot, RoboConfigManager<StoreImp> _this)
        {
            // Copies identity, scope, the crypt flag and every folder path from the parent, so the
            // child resolves files exactly as the parent does. Only the two store handles differ,
            // and either may be null as returned by SplitPath.
            m_strWhoAmI = _this.WhoAmI;

            m_Scope = _this.m_Scope;
            m_CURoot = cuRoot;
            m_LMRoot = lmRoot;
            UseLMCryptforCU = _this.UseLMCryptforCU;
            m_strAppName = _this.m_strAppName;
            m_strInstallDir = _this.m_strInstallDir;
            m_strMyDocumentsDir = _this.m_strMyDocumentsDir;
            m_strSysDocumentsDir = _this.m_strSysDocumentsDir;
            FWDataDir = _this.FWDataDir;
        }
        #endregion

        // Make it possible to create entries for another referenced user
        private RoboConfigManager(RoboConfigManager<StoreImp> _this, String username)
        {
            m_strWhoAmI = username;

            m_Scope = ConfigScope.user;
            m_LMRoot = _this.m_LMRoot;
            m_CURoot = new StoreImp();
            m_CURoot.Open(_this.m_strInstallDir, username);
            m_CURoot.UseLMCryptforCU = UseLMCryptforCU = _this.UseLMCryptforCU;
            m_strAppName = _this.m_strAppName;
            m_strInstallDir = _this.m_strInstallDir;
            m_strMyDocumentsDir = Path.Combine(m_strInstallDir, "UserData", username);
            m_strSysDocumentsDir = _this.m_strSysDocumentsDir;
            FWDataDir = _this.FWDataDir;
        }

        /// <summary>
        /// Convenience constructor with a fixed application name. That name contains "erver" and
        /// "3.5", so the main constructor's version detection yields 311.
        /// </summary>
        public RoboConfigManager(ConfigScope scope)
            : this(@"Robo-FTP_Server 3.5", scope)
        {
        }

        /// <summary>
        /// CUConfig can be null in admin scope when no user store could be opened.
        /// </summary>
        public StoreImp CUConfig { get { return m_CURoot; } }
        public StoreImp LMConfig { get { return m_LMRoot; } }

        public String WhoAmI
        {
            get
            {
                return m_strWhoAmI;
            }
        }

        /// <summary>
        /// Folder where this manager keeps its own files: the per-user folder in user scope and the
        /// system folder in admin scope. GetStoreFilePath and the import code build on it, so the
        /// same call lands in different places depending on the scope the constructor ended in.
        /// </summary>
        public String AppDataDir
        {
            get
            {
                if (Scope == ConfigScope.user)
                {
                    return this.m_strMyDocumentsDir;
                }
                else
                {
                    return this.m_strSysDocumentsDir;
                }
            }
        }
        /// <summary>
        /// The framework ini and log folders are under the system data directory in every scope,
        /// unlike AppDataDir.
        /// </summary>
        public String FWINIDir
        {
            get { return Path.Combine(this.m_strSysDocumentsDir, "FrameWork", "ini"); }
        }

        public String FWLogDir
        {
            get { return Path.Combine(this.m_strSysDocumentsDir, "FrameWork", "Logs"); }
        }

        /// <summary>
        /// Set by the constructor from the version and the optional wf_working_dir setting; child
        /// managers copy it unchanged.
        /// </summary>
        public String FWDataDir { get; private set; }

        private String m_strAppName;
        public String AppName { get { return m_strAppName; } }

        /// <summary>
        /// Concatenates AppDataDir and the namespace without a separator, relying on AppDataDir's
        /// trailing backslash, creates that folder, then appends "\" and the file name. Example:
        /// AppDataDir "D:\App\ProgramData\", namespace "Cron" and file "crontab.txt" give
        /// "D:\App\ProgramData\Cron\crontab.txt". An empty file name returns the folder with a
        /// trailing backslash. Every call creates the folder, including calls made only to compute
        /// a path.
        /// </summary>
        public String GetStoreFilePath(String strNamespace, String strFilename)
        {
            String strPath =
                    this.AppDataDir + strNamespace;

            Directory.CreateDirectory(strPath);

            return strPath + "\\" + strFilename;
        }

        /// <summary>
        /// Always uses the system data directory, whatever the scope. A folder that cannot be
        /// created does not throw; "" is returned when the folder still does not exist. With an
        /// empty namespace and file name, as in ImportOldSchedulerDB, it returns the system
        /// directory itself.
        /// </summary>
        public String GetSystemFilePath(String strNamespace, String strFilename)
        {
            String strPath;

            if (strNamespace != null && strNamespace.Length > 0)
                strPath = Path.Combine(m_strSysDocumentsDir, strNamespace);
            else
                strPath = m_strSysDocumentsDir;

            try
            {
                Directory.CreateDirectory(strPath);
            }
            catch { }

            if (Directory.Exists(strPath))
                return Path.Combine(strPath, strFilename);

            return "";
        }

        //even if we weren't given a path, we probably should've been given a namespace
        public String GetLoadFilePath(String strNamespace, String strFilename)
        {
            // Resolves a file for reading by trying the per-user folder first and the system
            // folder second, so a user copy shadows a shared one. A rooted name comes back
            // unchanged and is not checked for existence. An empty file name returns the first
            // existing namespace folder with a trailing backslash. "" means nothing was found. The
            // per-user folder is searched in both scopes.
            if (Path.IsPathRooted(strFilename))
            {
                return strFilename;
            }

            String strPath =
                this.m_strMyDocumentsDir + strNamespace;

            if (Directory.Exists(strPath))
            {
                if (strFilename.Length > 0)
                {
                    strPath += "\\" + strFilename;

                    if (File.Exists(strPath))
                        return strPath;
                }
                else
                {
                    return strPath + "\\";
                }
            }

            strPath =
                this.m_strSysDocumentsDir + strNamespace;

            if (Directory.Exists(strPath))
            {
                if (strFilename.Length > 0)
                {
                    strPath += "\\" + strFilename;

                    if (File.Exists(strPath))
                        return strPath;
                }
                else
                {
                    return strPath + "\\";
                }
            }

            return "";
        }

        void IConfigManager.DeleteStoredFiles(String nspace, String filename)
        {
            /*
             * Have to repeatedly use this function to find out what we're deleting
             * given that we might be dealing with two layers of directory
             */
            if (Scope == ConfigScope.admin)
            {
                // Admin scope deletes one found copy per pass: first the user copy, then the
                // system copy. The loop stops once the lookup returns "", whose length is not
                // greater than the file name's. A rooted file name comes back with the same length
                // as filename, so the loop body does not run for it. User scope deletes only the
                // path in its own AppDataDir.
                for (String path = GetLoadFilePath(nspace, filename); path.Length > filename.Length;
                    path = GetLoadFilePath(nspace, filename))
                {
                    File.Delete(path);
                }
            }
            else
            {
                String path = GetStoreFilePath(nspace, filename);

                File.Delete(path);
            }
        }

        /// <summary>
        /// Gets the installation path of Robo-FTP
        /// </summary>
        public String InstallDir
        {
            get
            {
                return m_strInstallDir;
            }
        }

        /// <summary>
        /// Gets the user data path beneath the installation path of Robo-FTP
        /// </summary>
        public String UserDataDir
        {
            get
            {
                // Root of the per-user folders in the 310-and-up layout. It relies on InstallDir
                // already ending in a separator.
                return (m_strInstallDir + "UserData\\");
            }
        }

        public ConfigScope Scope
        {
            get
            {
                return m_Scope;
            }
        }

        /**************************************************************************************/
        /**************** Registry-Emulating Methods ******************************************/
        /**************************************************************************************/

        private String SplitPath(String fullpath, out StoreImp hPathKeyLM, out StoreImp hPathKeyCU, bool bCreate)
        {
            // Splits a backslash path into a parent key path and a last segment, and resolves the
            // parent in both stores through the out parameters. The return value is the last
            // segment. Examples: "FTP\Proxy\Host" returns "Host" with keys at "FTP\Proxy"; "Host"
            // returns "Host" with the two root stores; "SSH Keys\" returns "" with keys at "SSH
            // Keys". The last form is how DescendPath, GetSettings and GetItems address a whole
            // key.
            String path, value;

            int ixLastSep = fullpath.LastIndexOf('\\');
            if (ixLastSep >= 0)
            {
                value = fullpath.Substring(ixLastSep + 1);
                path = fullpath.Remove(ixLastSep);
            }
            else
            {
                path = "";
                value = fullpath;
            }

            if (path.Length > 0)
            {
                Exception ex = null;
                hPathKeyCU = null;
                // Admin scope with bCreate creates the key in the machine store and only opens the
                // user key, never creating it. If creating in the machine store fails, the path is
                // created in the user store instead, and hPathKeyLM comes back null.
                if (m_Scope == ConfigScope.admin)
                {
                    if (bCreate)
                    {
                        try
                        {
                            hPathKeyLM = new StoreImp();
                            hPathKeyLM.Create(m_LMRoot, path);

                            try
                            {
                                hPathKeyCU = new StoreImp();
                                hPathKeyCU.Open(m_CURoot, path);

                            }
                            catch
                            {
                                hPathKeyCU = null;
                            }
                        }
                        catch (Exception e)
                        {
                            logger.Error("Could not write to LM in admin config scope!", e);
                            hPathKeyLM = null;
                            hPathKeyCU = new StoreImp();
                            hPathKeyCU.Create(m_CURoot, path);
                        }
                    }
                    else
                    {
                        // Admin scope without bCreate opens both sides independently, so either
                        // key may be null. The machine-side exception is kept in ex so the final
                        // error can carry it.
                        try
                        {
                            hPathKeyLM = new StoreImp();
                            hPathKeyLM.Open(m_LMRoot, path);
                        }
                        catch (Exception e)
                        {
                            hPathKeyLM = null;
                            ex = e;
                        }

                        try
                        {
                            hPathKeyCU = new StoreImp();
                            hPathKeyCU.Open(m_CURoot, path);
                        }
                        catch
                        {
                            hPathKeyCU = null;
                        }
                    }
                }
                else
                {
                    // User scope creates or opens only the user key. An exception from Create is
                    // not caught here and reaches the caller. The machine key is only opened and
                    // may come back null.
                    if (bCreate)
                    {
                        hPathKeyCU = new StoreImp();
                        hPathKeyCU.Create(m_CURoot, path);
                    }
                    else
                    {
                        try
                        {
                            hPathKeyCU = new StoreImp();
                            hPathKeyCU.Open(m_CURoot, path);
                        }
                        catch (Exception e)
                        {
                            hPathKeyCU = null;
                            ex = e;
                        }
                    }

                    try
                    {
                        hPathKeyLM = new StoreImp();
                        hPathKeyLM.Open(m_LMRoot, path);
                    }
                    catch
                    {
                        hPathKeyLM = null;
                    }
                }

                // Lookup fails only when neither store has the path. It then throws an
                // XmlException whose inner exception is the recorded open failure, or null when
                // none was kept, as in the bCreate branches.
                if (hPathKeyCU == null && hPathKeyLM == null) throw new System.Xml.XmlException("No matching keys found", ex);
            }
            else
            {
                // An empty parent path means the setting sits at the root, so the root stores are
                // returned as they are. In admin scope m_CURoot may be null here.
                hPathKeyCU = m_CURoot;
                hPathKeyLM = m_LMRoot;
            }

            return value;
        }

        /// <summary>
        /// Same lookup with "" as the default, so a missing password reads as an empty string.
        /// </summary>
        public String ReadPassword(String strUserName, String strPath)
        {
            return ReadPassword(strUserName, strPath, "");
        }

        public String ReadPassword(String strUserName, String strPath, out Boolean bAllowShowPassword)
        {
            return ReadPassword(strUserName, strPath, "", out bAllowShowPassword);
        }

        /// <summary>
        /// Reads from the user store when SplitPath returned a user key and falls back to the
        /// machine store if that read throws. Any failure on both sides, including SplitPath
        /// finding no key, returns strDefault. Callers therefore cannot tell a missing value from
        /// one equal to the default.
        /// </summary>
        public String ReadPassword(String strUserName, String strPath, String strDefault)
        {
            try
            {
                StoreImp hKeyLM;
                StoreImp hKeyCU;
                String value = SplitPath(strPath, out hKeyLM, out hKeyCU, false);

                try
                {
                    if (hKeyCU == null) return hKeyLM.ReadPassword(strUserName, value);
                    return hKeyCU.ReadPassword(strUserName, value);
                }
                catch (Exception e)
                {
                    logger.DebugFormat("Could not pull password for {0} from current user scope", e, strPath);
                    return hKeyLM.ReadPassword(strUserName, value);
                }
            }
            catch (Exception e)
            {
                logger.DebugFormat("Could not pull password for {0} from administrator scope", e, strPath);
                return strDefault;
            }
        }

        /// <summary>
        /// bAllowShowPassword is computed from Scope: when the user-store read succeeds it is true
        /// in user or admin scope, and when the machine store is used instead it is true only in
        /// admin scope. It is also true when everything fails and strDefault is returned.
        /// </summary>
        public String ReadPassword(String strUserName, String strPath, String strDefault,
            out Boolean bAllowShowPassword)
        {
            try
            {
                StoreImp hKeyLM;
                StoreImp hKeyCU;
                String Value = SplitPath(strPath, out hKeyLM, out hKeyCU, false);

                try
                {
                    bAllowShowPassword = Scope == ConfigScope.user || Scope == ConfigScope.admin;
                    return hKeyCU.ReadPassword(strUserName, Value);
                }
                catch (Exception e)
                {
                    logger.DebugFormat("Could not pull password for {0} from current user scope", e, strPath);
                    bAllowShowPassword = Scope == ConfigScope.admin;
                    return hKeyLM.ReadPassword(strUserName, Value);
                }
            }
            catch (Exception e)
            {
                logger.DebugFormat("Could not pull password for {0} from administrator scope", e, strPath);
                bAllowShowPassword = true;
                return strDefault;
            }
        }

        /// <summary>
        /// Writes go to the machine store in admin scope and to the user store in user scope. In
        /// admin scope the user copy of the same setting is then deleted, because reads prefer the
        /// user store and a leftover user value would hide the new machine value.
        /// </summary>
        public void WritePassword(String strUserName, String strPath, String strPassword)
        {
            StoreImp hKeyLM;
            StoreImp hKeyCU;

            String value = SplitPath(strPath, out hKeyLM, out hKeyCU, true);

            switch (m_Scope)
            {
                case ConfigScope.admin:
                    //When in Admin mode, we should erase any LM-specified data when
                    //a CU setting exists
                    hKeyLM.WritePassword(strUserName, value, strPassword);
                    if (hKeyCU != null)
                        hKeyCU.DeleteSetting(value);
                    break;

                // Nothing is written when the machine store already returns the same password, so
                // the user store holds only real overrides. If that comparison read throws, the
                // write still happens.
                case ConfigScope.user:
                    //When in User mode, we never modify LM values
                    try
                    {
                        if (strPassword == hKeyLM.ReadPassword(strUserName, strPath))
                            break;
                    }
                    catch { }

                    hKeyCU.WritePassword(strUserName, value, strPassword);
                    break;
            }
        }

        /// <summary>
        /// Uses the same routing as WritePassword. Admin scope writes the machine store and clears
        /// the user override so that reads see the new value. User scope writes the user store even
        /// when the machine store holds an equal value.
        /// </summary>
        public void Write<TheType>(String strPath, TheType value)
        {
            StoreImp hKeyLM;
            StoreImp hKeyCU;

            String name = SplitPath(strPath, out hKeyLM, out hKeyCU, true);

            switch (m_Scope)
            {
                case ConfigScope.admin:
                    hKeyLM.Write(name, value);
                    if (hKeyCU != null)
                        hKeyCU.DeleteSetting(name);
                    break;

                case ConfigScope.user:
                    hKeyCU.Write(name, value);
                    break;
            }
        }

        /// <summary>
        /// Prefers the user store when one was found and falls back to the machine store when that
        /// read throws, for example when the setting exists only machine-wide. A key path missing
        /// in both stores throws from SplitPath, and a setting missing in both throws from the
        /// machine-store read.
        /// </summary>
        public TheType Read<TheType>(String strPath)
        {
            StoreImp hKeyLM;
            StoreImp hKeyCU;

            String value = SplitPath(strPath, out hKeyLM, out hKeyCU, false);

            try
            {
                if (hKeyCU == null) return hKeyLM.Read<TheType>(value);
                return hKeyCU.Read<TheType>(value);
            }
            catch (Exception)
            {
                return hKeyLM.Read<TheType>(value);
            }
        }

        //should probably implement this as an extension, but whatever...
        public TheType Read<TheType>(String strPath, TheType _default)
        {
            // Any failure, including a missing key path or a failed conversion, yields _default.
            // ImportOldKeys relies on this to fall back to a child's key name.
            try
            {
                return Read<TheType>(strPath);
            }
            catch
            {
                return _default;
            }
        }

        /// <summary>
        /// Reads a path, with strDefPath as fallback, and collapses doubled backslashes while
        /// keeping a leading UNC pair. Examples: "C:" followed by two backslashes and "Data"
        /// becomes "C:\Data". A value starting with two backslashes that holds a further doubled
        /// pair, such as between "srv" and "share", keeps the leading pair and collapses the rest.
        /// A value whose only doubled pair is at the start is returned as it is.
        /// </summary>
        public String ReadPath(String strRegPath, String strDefPath)
        {
            String strResult = Read(strRegPath, strDefPath);

            switch (strResult.IndexOf(@"\\"))
            {
                case 0:
                    if (strResult.LastIndexOf(@"\\") > 0)
                    {
                        string strTemp = strResult.Substring(2);
                        return (@"\\" + strTemp.Replace(@"\\", @"\"));
                    }
                    else
                        return strResult;
                case -1:
                    return strResult;
                default:
                    {
                        return strResult.Replace(@"\\", @"\");
                    }
            }
        }

        /// <summary>
        /// Removes the last path segment as a subkey. SplitPath runs in create mode so the parent
        /// keys are obtained. Admin scope removes the subkey from both stores, and user scope only
        /// from the user store.
        /// </summary>
        public void DeleteKey(String strPath)
        {
            StoreImp hKeyLM;
            StoreImp hKeyCU;

            String value = SplitPath(strPath, out hKeyLM, out hKeyCU, true);

            switch (m_Scope)
            {
                case ConfigScope.admin:
                    if (hKeyCU != null)
                        hKeyCU.DeleteKey(value);
                    hKeyLM.DeleteKey(value);
                    break;

                case ConfigScope.user:
                    hKeyCU.DeleteKey(value);
                    break;
            }
        }

        /// <summary>
        /// Lists the setting names directly under strSubKey, merged from both stores. The added
        /// trailing backslash makes SplitPath treat the whole argument as the parent path, while an
        /// empty argument lists the roots. The HashSet drops names present in both stores, and the
        /// array follows the set's order, not a sorted one. A store whose listing throws is
        /// skipped.
        /// </summary>
        public String[] GetSettings(String strSubKey)
        {
            if (strSubKey.Length != 0 && !strSubKey.EndsWith("\\"))
                strSubKey += "\\";

            StoreImp hKeyLM;
            StoreImp hKeyCU;

            SplitPath(strSubKey, out hKeyLM, out hKeyCU, true);

            HashSet<String> set = new HashSet<String>();

            if (hKeyCU != null)
            {
                try
                {
                    set.UnionWith(hKeyCU.GetSettings());
                }
                catch { }
            }

            if (hKeyLM != null)
            {
                try
                {
                    set.UnionWith(hKeyLM.GetSettings());
                }
                catch { }
            }

            string[] arr = new String[set.Count];
            set.CopyTo(arr);
            return arr;
        }

        /// <summary>
        /// Builds the same merged list as GetSettings, but of child keys; ImportKey and
        /// ImportOldKeys walk the tree through it.
        /// </summary>
        public String[] GetItems(String strSubKey)
        {
            if (strSubKey.Length != 0 && !strSubKey.EndsWith("\\"))
                strSubKey += "\\";

            StoreImp hKeyLM;
            StoreImp hKeyCU;

            SplitPath(strSubKey, out hKeyLM, out hKeyCU, true);

            HashSet<String> set = new HashSet<String>();

            if (hKeyCU != null)
            {
                try
                {
                    set.UnionWith(hKeyCU.GetItems());
                }
                catch { }
            }

            if (hKeyLM != null)
            {
                try
                {
                    set.UnionWith(hKeyLM.GetItems());
                }
                catch { }
            }

            string[] arr = new String[set.Count];
            set.CopyTo(arr);
            return arr;
        }

        /// <summary>
        /// Each entry pairs a key name under Software, at index 0, with a display label, at index
        /// 1. A "\Servers" suffix is stripped from index 0 to get the application name given to the
        /// registry-backed manager.
        /// </summary>
        private static string[][] c_Reg_Versions = new string[][]
        {
            new string[]{@"Robo-FTP Server 3.3",@"Robo-FTP Server 3.3"},
            new string[]{@"Robo-FTP Server 3.2\Servers",@"Robo-FTP Server 3.2.6 - 3.2.8"},
            new string[]{@"RoboDaemonFTP\Servers",@"Robo-FTP Server 3.2.5 or Lower"},
            new string[]{@"Robo-FTP 3.9",@"Robo-FTP 3.9"},
            new string[]{@"Robo-FTP 3.8",@"Robo-FTP 3.8"},
            new string[]{@"Robo-FTP 3.7",@"Robo-FTP 3.7"},
            new string[]{@"Robo-FTP",@"Robo-FTP 3.6 or Lower"}
        };

        /// <summary>
        /// The same pairs for XML-backed installs, where index 0 is passed directly as the
        /// application name.
        /// </summary>
        private static string[][] c_Xml_Versions = new string[][]
        {
            new string[]{@"Robo-FTP Server 3.4",@"Robo-FTP Server 3.4"}
            ,new string[]{@"Robo-FTP 3.10",@"Robo-FTP 3.10"}
        };

        /// <summary>
        /// Maps the labels InitVersions returns, each with a scope suffix, to managers for those
        /// installs. ImportVersion looks its argument up here, so InitVersions must have run on the
        /// same instance first.
        /// </summary>
        Dictionary<string, IConfigManager> m_mapVersions = new Dictionary<string,IConfigManager>();
        /// <summary>
        /// Rebuilds the version map for one source scope and returns its labels. A registry entry
        /// is listed only when its key under Software opens for writing; a null result or an
        /// exception skips it. In user scope, the service account's hive under HKEY_USERS is also
        /// checked by its logon SID. A repeated label makes Dictionary.Add throw, and the
        /// surrounding catch swallows that.
        /// </summary>
        public string[] InitVersions(ConfigScope sourceScope)
        {
            m_mapVersions.Clear();

            foreach (string[] strVersion in c_Reg_Versions)
            {
                if (sourceScope == ConfigScope.admin)
                {
                    try
                    {
                        if (Registry.LocalMachine.OpenSubKey(@"Software\" + strVersion[0], true) != null)
                        {
                            String strAppName = strVersion[0].Replace("\\Servers", "");
                            m_mapVersions.Add(strVersion[1] + "(All Users)", new RoboConfigManager<RoboRegConfig>(strAppName, ConfigScope.admin, false));
                        }
                    }
                    catch { }
                }
               else if (sourceScope == ConfigScope.user)
                {
                    try
                    {
                        if (Registry.CurrentUser.OpenSubKey(@"Software\" + strVersion[0], true) != null)
                        {
                            String strAppName = strVersion[0].Replace("\\Servers", "");
                            m_mapVersions.Add(strVersion[1] + "(Current User)", new RoboConfigManager<RoboRegConfig>(strAppName, ConfigScope.user, false));
                        }
                    }
                    catch { }
                    // When the service has a logon SID, its hive is found by the SID string under
                    // Registry.Users. An existing key under it adds a third label with its own
                    // suffix.
                    SecurityIdentifier sid = ConfigHelpers.GetServiceLogonSID("RoboFTPServer");
                    if (sid != null)
                    {
                        try
                        {
                            RegistryKey configUsers = Registry.Users.OpenSubKey(sid.ToString(), true);
                            if (configUsers != null && sourceScope == ConfigScope.user && configUsers.OpenSubKey(@"Software\" + strVersion[0], true) != null)
                            {
                                String appName = strVersion[0].Replace("\\Servers", "");
                                m_mapVersions.Add(
                                    strVersion[1] + "(RoboFTPServer User)",
                                    new RoboConfigManager<RoboRegConfig>(appName, ConfigScope.user, false)
                                    );
                            }
                        }
                        catch { }
                    }

                }
            }
            
            foreach (string[] strVersion in c_Xml_Versions)
            {
                if (sourceScope == ConfigScope.admin)
                {
                    try
                    {
                        // Built with initIfDNE false so nothing is created, and an exception means
                        // the version is absent. The Scope check keeps it only if admin scope was
                        // really granted, which requires its machine store to be Writable.
                        RoboConfigManager<RoboXMLConfig> admin = new RoboConfigManager<RoboXMLConfig>(strVersion[0], ConfigScope.admin, false);

                        if (admin != null && admin.Scope == ConfigScope.admin)
                        {
                            m_mapVersions.Add(strVersion[1] + "(All Users)", admin);
                        }
                    }
                    catch { }

                }
                else if (sourceScope == ConfigScope.user)
                {
                    try
                    {
                        // A user-scope request always ends in user scope once the constructor
                        // returns, so only the exception path decides whether this version is
                        // listed.
                        RoboConfigManager<RoboXMLConfig> user = new RoboConfigManager<RoboXMLConfig>(strVersion[0], ConfigScope.user, false);
                        if (user != null && user.Scope == ConfigScope.user)
                            m_mapVersions.Add(strVersion[1] + "(Current User)", user);
                    }
                    catch { }
                }
            }

            {
                String[] strArr = new String[m_mapVersions.Keys.Count];
                m_mapVersions.Keys.CopyTo(strArr, 0);
                return strArr;
            }

        }

        /// <summary>
        /// Builds key info for the import report: for each non-null secret key its public part,
        /// then each non-null public key.
        /// </summary>
        public HashSet<PGPKeyInfo> loadkeyinfo(TElPGPKeyring KeyRing)
        {
            HashSet<PGPKeyInfo> hs = new HashSet<PGPKeyInfo>();
            for (int ix = 0; ix < KeyRing.SecretCount; ix++)
            {
                TElPGPSecretKey s = KeyRing.SecretKeys[ix];
                if (s != null)
                    hs.Add(new PGPKeyInfo(s.PublicKey));
            }
            for (int ix = 0; ix < KeyRing.PublicCount; ix++)
            {
                TElPGPPublicKey p = KeyRing.PublicKeys[ix];
                if (p != null)
                    hs.Add(new PGPKeyInfo(p));
            }
            return hs;
        }

        #region ReadReference
        /// <summary>
        /// Imports a registry-backed install in three stages: named keys into this manager's
        /// stores, then the PGP keyrings, then data folders on disk. Only FTPServers and
        /// ServicesDefined name their child entries from a setting (SiteName, ServiceName); the
        /// other keys keep their own names. Each stage logs failures and continues.
        /// </summary>
        private void ImportRegVersion(ImportSettingsResults results, RoboConfigManager<RoboRegConfig> oldreg)
        {
            string odir = oldreg.InstallDir;
            string ndir = this.InstallDir;

            ImportKey(results, oldreg, this, @"SSH Keys", odir, ndir, null);
            ImportKey(results, oldreg, this, @"FTP", odir, ndir, null);
            ImportKey(results, oldreg, this, @"PGPKeys", odir, ndir, null);
            ImportKey(results, oldreg, this, @"FTPServers", odir, ndir, @"SiteName");
            ImportKey(results, oldreg, this, @"ScriptWiz", odir, ndir, null);
            ImportKey(results, oldreg, this, @"ServicesDefined", odir, ndir, @"ServiceName");
            ImportKey(results, oldreg, this, @"SSL Certificates", odir, ndir, null);
            ImportKey(results, oldreg, this, @"Properties", odir, ndir, null);
            ImportKey(results, oldreg, this, @"Servers", odir, ndir, null);

            // Locates the old data folder. Admin-scope installs whose name ends in " 3.8" or "
            // 3.9" use InstallDir\ProgramData\, and user-scope ones ending in " 3.7" through "
            // 3.9" use ApplicationData\AppName\. Otherwise the old manager's AppDataDir is kept.
            // Every form ends in a backslash, because file names are appended to it directly
            // below.
            string odata = oldreg.AppDataDir;
            if (oldreg.Scope == ConfigScope.admin)
            {
                if (oldreg.AppName.EndsWith(@" 3.8") || oldreg.AppName.EndsWith(@" 3.9"))
                    odata = Path.Combine(oldreg.InstallDir, @"ProgramData\");
            }
            else
            {
                if (oldreg.AppName.EndsWith(@" 3.7")
                    || oldreg.AppName.EndsWith(@" 3.8") || oldreg.AppName.EndsWith(@" 3.9"))
                {
                    odata = System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.ApplicationData) + @"\"
                        + oldreg.AppName + @"\";
                }
            }

            //now to the PGP Keys
            string oldKeyRoot;
            // The keyring folder comes from FTP\PGPKeyringLocation when that can be read, and is
            // the old data folder otherwise.
            try
            {
                oldKeyRoot = oldreg.DescendPath("FTP", false).Read<string>("PGPKeyringLocation");
            }
            catch
            {
                oldKeyRoot = odata;
            }

            string strKeyPath = GetStoreFilePath("PGP Keys", "Robo-FTP.pkr");
            string strKeyPathSK = GetStoreFilePath("PGP Keys", "Robo-FTP.skr");
            string strShortPath = odata + @"Robo-FTP.pkr";
            string strShortPathSK = odata + @"Robo-FTP.skr";

            // For names ending in " 3.8" or " 3.9", the short keyring paths are inside a "PGP
            // Keys" subfolder.
            if (oldreg.AppName.EndsWith(" 3.8") || oldreg.AppName.EndsWith(" 3.9"))
            {
                strShortPath = Path.Combine(Path.Combine(odata, "PGP Keys"), "Robo-FTP.pkr");
                strShortPathSK = Path.Combine(Path.Combine(odata, "PGP Keys"), "Robo-FTP.skr");
            }

            {
                // keyRing accumulates the current keyring and both old locations, and is saved
                // back as the new keyring. oldRing loads only the old files and feeds the import
                // statistics. Each load has its own try, so a missing file only skips that source.
                TElPGPKeyring keyRing = new TElPGPKeyring();
                TElPGPKeyring oldRing = new TElPGPKeyring();
                try
                {
                    keyRing.Load(strKeyPath, strKeyPathSK, true);
                }
                catch (Exception e)
                {
                    logger.WarnFormat("Importing {0}:{1} failed\r\n{2}", strKeyPath, strKeyPathSK, e.Message);
                }

                string strPub = oldKeyRoot + @"\pubring.gpg";
                string strSec = oldKeyRoot + @"\secring.gpg";

                logger.InfoFormat("Importing pgp keys from {0}:{1}", strPub, strSec);
                try
                {
                    keyRing.Load(strPub, strSec, false);
                    oldRing.Load(strPub, strSec, false);
                }
                catch (Exception e)
                {
                    logger.WarnFormat("Importing {0}:{1} failed\r\n{2}", strPub, strSec, e.Message);
                }

                logger.InfoFormat("Importing pgp keys from {0}:{1}", strShortPath, strShortPathSK);
                try
                {
                    keyRing.Load(strShortPath, strShortPathSK, false);
                    oldRing.Load(strShortPath, strShortPathSK, false);  // Important for key stats.
                }
                catch (Exception e)
                {
                    logger.WarnFormat("Importing {0}:{1} failed\r\n{2}", strShortPath, strShortPathSK, e.Message);
                }
                results.pgpKeys = loadkeyinfo(oldRing);  // Set the calculated stats.
                // The save is outside any try block, so a save failure leaves this method and
                // skips the crontab and folder import; ImportVersion then records it.
                keyRing.Save(strKeyPath, strKeyPathSK, false);            // Save as new away.
            }

            //now to the crontab
            if (File.Exists(odata + @"crontab.txt"))
            {
                // File.Copy is called without overwrite, so an existing crontab.txt in the new
                // Cron folder makes the copy throw, and that is only logged.
                try
                {
                    File.Copy(odata + @"crontab.txt", GetStoreFilePath(@"Cron", @"crontab.txt"));
                }
                catch (Exception e)
                {
                    logger.Error(@"Importing crontab.txt failed", e);
                }
            }

            //let's check the other data as well

            string[] strStores = new String[] { 
                "Known SSH Sites", "Trusted Certificates",
                "SSH Keys", "SSL Certificates", "Cron",
                "Snapshots", "Config", "Scripts", 
                "WorkFlow\\ini"};

            // Each listed folder that exists under the old data folder is copied into the
            // same-named folder under AppDataDir, and WorkFlow\ini is renamed to FrameWork\ini on
            // the way. The destination is created first with the source's access rules. Top-level
            // files are copied without overwrite, and subfolders go through copyDirectory.
            foreach (string strOldStore in strStores)
            {
                string strStore = strOldStore;
                //LMStore
                try
                {
                    string strSource = Path.Combine(odata, strStore);
                    logger.InfoFormat("Searching for store {0} at {1}", strStore, strSource);
                    if (Directory.Exists(strSource))
                    {
                        logger.Info("Importing store " + strStore);

                        // The old WorkFlow folder is imported into FrameWork.
                        if (strStore.StartsWith("WorkFlow"))
                            strStore = strStore.Replace("WorkFlow", "FrameWork");

                        string strDest = Path.Combine(AppDataDir, strStore);
                        CreateDirectoryCopy(strSource, strDest);

                        foreach (string strKeyFile in Directory.GetFiles(strSource))
                        {
                            logger.Info("Importing file " + strKeyFile);

                            // Certificate files are not copied byte for byte. The file is parsed,
                            // and its key value is written as Base64 ASCII into a file named by
                            // the subject common name. On any failure the raw file is copied
                            // instead, overwriting an existing one, and the error message goes
                            // into the report entry.
                            if (strKeyFile.EndsWith(@".crt"))
                            {
                                //special case cause we need to convert certs
                                ImportKeyInfo keyinfo = new ImportKeyInfo();
                                keyinfo.name = Path.GetFileName(strKeyFile);
                                keyinfo.testbefore = true;
                                try
                                {
                                    TElX509Certificate cert = new TElX509Certificate();
                                    using (FileStream certKey = new FileStream(strKeyFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                                    {
                                        cert.LoadFromStream(certKey);
                                    }

                                    using (StreamWriter sw = new StreamWriter(GetStoreFilePath(strStore, cert.SubjectName.CommonName), false, Encoding.ASCII))
                                    {
                                        // 8192 is both the buffer size and the in/out length
                                        // passed to SaveKeyValueToBuffer; only the first iLength
                                        // bytes it reports are encoded.
                                        byte[] buffer = new byte[8192];
                                        int iLength = 8192;
                                        cert.SaveKeyValueToBuffer(ref buffer, ref iLength);

                                        sw.Write(Convert.ToBase64String(buffer, 0, iLength));
                                    }
                                    keyinfo.success = true;
                                }
                                catch (Exception e)
                                {
                                    logger.ErrorFormat("Importing certificate {0} failed", e, strKeyFile);
                                    keyinfo.errmsg = e.Message;

                                    // The fallback destination keeps the original file name, taken
                                    // from the part after the last backslash.
                                    var arrName = strKeyFile.Split(new char[] { '\\' });
                                    string file = arrName[arrName.Length - 1];
                                    string dstpath = GetStoreFilePath(strStore, file);

                                    try
                                    {
                                        File.Copy(strKeyFile, dstpath, true);
                                    }
                                    catch (Exception e2)
                                    {
                                        logger.ErrorFormat("Importing {0} to {1} failed", e2, strKeyFile, dstpath);
                                    }
                                }
                                results.sslCerts.Add(keyinfo);

                            }
                            else
                            {
                                string strDestPath = GetStoreFilePath(strStore, Path.GetFileName(strKeyFile));
                                try
                                {
                                    File.Copy(strKeyFile, strDestPath);
                                }
                                catch (Exception e)
                                {
                                    logger.ErrorFormat("Importing {0} to {1} failed", e, strKeyFile, strDestPath);
                                }
                            }
                        }

                        // Subfolders of a store are copied recursively under the same store name,
                        // with per-folder failures logged.
                        foreach (string strDir in Directory.GetDirectories(strSource))
                        {
                            string strSubDest = GetStoreFilePath(strStore, Path.GetFileName(strDir));

                            try
                            {
                                copyDirectory(strDir, strSubDest);
                            }
                            catch (Exception e)
                            {
                                logger.ErrorFormat("Copying {0} to {1} failed", e, strDir, strSubDest);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    logger.ErrorFormat("Importing {0} failed", e, strStore);
                }
            }
        }

        /// <summary>
        /// Moves scheduled jobs from the old install's database. The old data store's connection
        /// string has its |DataDirectory| token replaced with datadir, while the app domain's
        /// DataDirectory is pointed at this install's system folder. With a Quartz StdScheduler,
        /// the schema is created, jobs and groups are read from the old database and put into it,
        /// and the scheduler is disposed even on failure. Otherwise the import goes through the
        /// proxy extension.
        /// </summary>
        private void ImportOldSchedulerDB(RoboConfigManager<RoboXMLConfig> oldxml, string datadir)
        {
            // We need the datasource of the old XML file!
            DataStore DS = new DataStore(oldxml, "SchedulerService.exe");
            AppDomain.CurrentDomain.SetData("DataDirectory", GetSystemFilePath(@"", @""));
            String strConnKey = DS.ConnectionString.Replace("|DataDirectory|", datadir);

            IScheduler scheduler = ImportExport.GetMyScheduler();
            if (scheduler is Quartz.Impl.StdScheduler)
            {
                try {
                    ScheduleStore.Store.CreateBaseSchema();
                    var schJobs = ImportExport.GetDBSchedulerData(
                        "RoboScheduler", // Always use this; it is a required value.
                        "ROBO310_", strConnKey, DS.ProviderName);
                    // Create group names from the old settings for group based filtering
                    ScheduleStore.Store.ImportGroups(DS.ProviderName, strConnKey, "ROBO310_");
                    RoboLibrary.Schedule.ImportExport.PutSchedulerData(oldxml.InstallDir, this.InstallDir, schJobs, scheduler);
                } finally {
                    (scheduler as Quartz.Impl.StdScheduler).Dispose();
                }
            }
            else
            {
                // Old version of Robo-FTP Server - IScheduler through RoboScheduler proxy service.
                RoboSchedulerProxyFactory.SchedulerExtensions.ImportScheduleDB(
                    oldxml.InstallDir,
                    "RoboScheduler", // Always use this; it is a required value.
                    "ROBO310_", strConnKey, DS.ProviderName);
            }
        }

        /// <summary>
        /// Walks the old install's data folder into this manager's AppDataDir. When both sides are
        /// in admin scope, it also walks each old UserData subfolder into the same-named folder
        /// under this InstallDir\UserData, then imports the scheduler database. datadir starts as
        /// the old AppDataDir and is updated by the walks. A scheduler failure is recorded under
        /// "Scheduler".
        /// </summary>
        public void ImportXmlVersion(ImportSettingsResults results, RoboConfigManager<RoboXMLConfig> oldxml)
        {
            DateTime lastData = DateTime.MinValue;
            string datadir = oldxml.AppDataDir;

            //start by walking the config xml of the admin directory
            ImportXmlSettingsDirectory(results, oldxml.InstallDir, oldxml.AppDataDir, this.AppDataDir, ref datadir, ref lastData);

            //then we move on to each user in the userdatadir
            if (oldxml.Scope == ConfigScope.admin
                && this.Scope == ConfigScope.admin)
            {
                foreach (string dir in Directory.GetDirectories(oldxml.InstallDir + @"UserData", "*", SearchOption.TopDirectoryOnly))
                {
                    string newdir = this.InstallDir + @"UserData\" + Path.GetFileName(dir);
                    ImportXmlSettingsDirectory(results, oldxml.InstallDir, dir, newdir, ref datadir, ref lastData);
                }

                try
                {
                    // Now we need to import the old scheduler database.
                    ImportOldSchedulerDB(oldxml, datadir);
                }
                catch (Exception e)
                {
                    logger.Error(@"Could not copy scheduler database from old version", e);
                    results.m_Failures[@"Scheduler"] = e;
                }
            }
        }

        /// <summary>
        /// Mirrors a folder tree down to a given number of levels. Each folder is created with its
        /// source's access rules, and each file not yet present is hard-linked, or copied when
        /// CreateHardLink returns false. With levels 3, the root, its subfolders and their
        /// subfolders are mirrored, and anything deeper is left out. Int32.MaxValue makes the depth
        /// unbounded in practice.
        /// </summary>
        private void linkDirectory(DirectoryInfo parent, string newparent, int levels)
        {
            if (levels > 0)
            {
                CreateDirectoryCopy(parent.FullName, newparent);

                foreach(string s in Directory.GetDirectories(parent.FullName, "*", SearchOption.TopDirectoryOnly))
                {
                    DirectoryInfo di = new DirectoryInfo(s);
                    string newdi = Path.Combine(newparent, di.Name);
                    linkDirectory(di, newdi, levels - 1);
                }

                foreach (string s in Directory.GetFiles(parent.FullName, "*", SearchOption.TopDirectoryOnly))
                {
                    FileInfo fi = new FileInfo(s);
                    string newfile = Path.Combine(newparent, fi.Name);
                    // Files already at the destination are left untouched, so running the import
                    // again does not replace them.
                    if (!File.Exists(newfile))
                    {
                        /*If we can, we want to link this file sinse it might be really large and we don't want
                        * snapshots and sql ce to get too unwieldy */
                        try
                        {
                            if (!Win32.CreateHardLink(newfile, fi))
                            {
                                File.Copy(fi.FullName, newfile);
                            }
                        }
                        catch (Exception e)
                        {
                            logger.ErrorFormat("Could not import {0}", e, fi.FullName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies one old settings folder into newDir, choosing by subfolder name. Debug and Logs
        /// are skipped, WorkFlow is split into rewritten ini files and linked data, and PGP Keys
        /// are merged into any existing keyring. snapshot, sqlite and sqlce are hard-linked at full
        /// depth, and everything else is copied without overwrite. Files are then handled by name:
        /// config.xml is converted, SchedulerService.sdf only updates datadir, and other files are
        /// copied when absent.
        /// </summary>
        private void ImportXmlSettingsDirectory(ImportSettingsResults results, 
            string installDir, string oldDir, string newDir, 
            ref string datadir, ref DateTime dataAge)
        {
            foreach (string s in Directory.GetDirectories(oldDir, "*", SearchOption.TopDirectoryOnly))
            {
                DirectoryInfo di = new DirectoryInfo(s);

                if (!String.Equals(di.Name, "Debug", StringComparison.CurrentCultureIgnoreCase)
                    && !String.Equals(di.Name, "Logs", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (String.Equals(di.Name, @"WorkFlow", StringComparison.CurrentCultureIgnoreCase))
                    {
                        string initOldDir = Path.Combine(s, "ini");
                        DirectoryInfo fwdataDir = new DirectoryInfo(Path.Combine(s, "data"));

                        if (Directory.Exists(initOldDir))
                        {
                            CreateDirectoryCopy(initOldDir, this.FWINIDir);

                            foreach (string dir in Directory.GetDirectories(initOldDir, "*", SearchOption.TopDirectoryOnly))
                            {
                                DirectoryInfo file = new DirectoryInfo(dir);
                                string ndir = Path.Combine(FWINIDir, file.Name);

                                CreateDirectoryCopy(dir, ndir);

                                // Only .ini files one level below the old ini folder are
                                // rewritten, and the target file is overwritten. Option names
                                // change by plain text replacement; for example "min_age=5"
                                // becomes "older_than=5" and "location=C:\x" becomes "path=C:\x".
                                foreach (string infile in Directory.GetFiles(dir, "*.ini", SearchOption.TopDirectoryOnly))
                                {
                                    FileInfo ini = new FileInfo(infile);

                                    using (StreamReader sr = new StreamReader(infile))
                                    {
                                        string strContents = sr.ReadToEnd();
                                        strContents = strContents.Replace("min_age=", "older_than=");
                                        strContents = strContents.Replace("max_age=", "newer_than=");
                                        strContents = strContents.Replace("location=", "path=");

                                        string outfile = Path.Combine(ndir, ini.Name);

                                        using (StreamWriter sw = new StreamWriter(outfile, false))
                                        {
                                            sw.Write(strContents);
                                        }
                                    }
                                }
                            }
                        }

                        if (fwdataDir.Exists)
                        {
                            // Framework data goes to this manager's FWDataDir rather than newDir,
                            // three levels deep.
                            linkDirectory(fwdataDir, FWDataDir, 3);
                        }
                    }
                    else if (String.Equals(di.Name, @"PGP Keys", StringComparison.CurrentCultureIgnoreCase))
                    {
                        string strKeyPath = Path.Combine(s, "Robo-FTP.pkr");
                        string strKeyPathSK = Path.Combine(s, "Robo-FTP.skr");

                        if (File.Exists(strKeyPathSK) || File.Exists(strKeyPath))
                        {
                            TElPGPKeyring oldRing = new TElPGPKeyring();
                            try
                            {
                                // The old keyring is loaded first so the statistics reflect only
                                // old keys. Any keyring already at the destination is then merged
                                // in before saving, so the keys already there are kept.
                                oldRing.Load(strKeyPath, strKeyPathSK, true);
                                results.pgpKeys = loadkeyinfo(oldRing);

                                string ndir = Path.Combine(newDir, @"PGP Keys");

                                if (!Directory.Exists(ndir))
                                    Directory.CreateDirectory(ndir);

                                string newKeyRing = Path.Combine(ndir, "Robo-FTP.pkr");
                                string newKeyRingSK = Path.Combine(ndir, "Robo-FTP.skr");

                                if (File.Exists(newKeyRingSK) || File.Exists(newKeyRing))
                                    oldRing.Load(newKeyRing, newKeyRingSK, false);
                                oldRing.Save(newKeyRing, newKeyRingSK, false);
                            }
                            catch (Exception e)
                            {
                                logger.Error(@"Could not import PGP Keys", e);
                            }
                        }
                    }
                    // I don't like this method, but it's the easiest way & somebody might have big snapshots.
                    else if (di.Name.Equals("snapshot", StringComparison.InvariantCultureIgnoreCase)
                        || di.Name.Equals("sqlite", StringComparison.InvariantCultureIgnoreCase)
                        || di.Name.Equals("sqlce", StringComparison.InvariantCultureIgnoreCase)
                        )
                    {
                        linkDirectory(di, Path.Combine(newDir, di.Name), Int32.MaxValue);
                    }
                    else
                    {
                        DirectoryInfo d = di;
                        string ddir = Path.Combine(newDir, di.Name);
                        copyDirectory(d.FullName, ddir);
                    }
                }
            }

            foreach (string s in Directory.GetFiles(oldDir, "*", SearchOption.TopDirectoryOnly))
            {
                FileInfo fi = new FileInfo(s);

                if (String.Equals(fi.Name, @"config.xml", StringComparison.CurrentCultureIgnoreCase))
                {
                    ImportConfigXml(results, fi, Path.Combine(newDir, @"config.xml"), installDir);
                }
                else if (String.Equals(fi.Name, @"SchedulerService.sdf", StringComparison.CurrentCultureIgnoreCase))
                {
                    // dataAge is passed by reference and only read here. datadir becomes this
                    // folder, with a trailing backslash, when the database file was written later
                    // than dataAge.
                    if (fi.LastWriteTime > dataAge)
                        datadir = oldDir + '\\';
                }
                else
                {
                    try
                    {
                        String strDest = Path.Combine(newDir, fi.Name);

                        if (File.Exists(strDest))
                        {
                            logger.InfoFormat("Skipping import of {0}, file already exists", fi.FullName);
                        }
                        else
                        {
                            File.Copy(fi.FullName, Path.Combine(newDir, fi.Name));
                        }
                    }
                    catch (Exception e)
                    {
                        logger.ErrorFormat("Could not import {0}", e, fi.FullName);
                    }
                }
            }
        }

        /// <summary>
        /// Converts an old config.xml by exporting it to a file and importing that file into the
        /// new config.xml, then deleting the exported file. Nothing happens if the old file is not
        /// Readable or the new one is not Writable. Exceptions are recorded in m_Failures under the
        /// old file's full path.
        /// </summary>
        private void ImportConfigXml(ImportSettingsResults results, FileInfo xmlInfo, string newxml, string installDir)
        {
            try
            {
                RoboXMLConfig oldfile = new RoboXMLConfig(xmlInfo.FullName);
                RoboXMLConfig newfile = new RoboXMLConfig(newxml);

                if (oldfile.Readable && newfile.Writable)
                {
                    String fn = oldfile.Export(false, installDir);
                    newfile.Import(fn, results);

                    File.Delete(fn);
                }
            }
            catch (Exception e)
            {
                results.m_Failures[xmlInfo.FullName] = e;
                logger.ErrorFormat("Could not import {0}", e, xmlInfo.FullName);
            }
        }

        /// <summary>
        /// Entry point for an import. version must be a label InitVersions returned on this
        /// instance; otherwise the dictionary lookup throws and the failure is recorded under that
        /// label. Registry-backed sources go through ImportRegVersion and all others through
        /// ImportXmlVersion. results is always assigned, even when the import fails.
        /// </summary>
        public void ImportVersion(string version, out ImportSettingsResults results)
        {
            results = new ImportSettingsResults();
            
            try
            {
                IConfigManager source = m_mapVersions[version];

                ScheduleStore store = new ScheduleStore(this, null);

                if (source is RoboConfigManager<RoboRegConfig>)
                {
                    this.ImportRegVersion(results, source as RoboConfigManager<RoboRegConfig>);
                }
                else
                {
                    this.ImportXmlVersion(results, source as RoboConfigManager<RoboXMLConfig>);
                }

                logger.Info("Import settings complete!");
            }
            catch (Exception e)
            {
                results.m_Failures[version] = e;
                logger.Fatal("Could not import settings!\r\n", e);
            }
        }

        /// <summary>
        /// Creates dst only when it is missing, then applies src's access rules, taking just the
        /// Access section and not the owner or audit sections. An existing dst keeps its own rules.
        /// A failure to read or apply the rules is logged, and the new folder stays as created.
        /// </summary>
        private void CreateDirectoryCopy(string src, string dst)
        {
            DirectoryInfo di = new DirectoryInfo(src);

            if (!Directory.Exists(dst))
            {
                DirectoryInfo created = Directory.CreateDirectory(dst);
                try
                {
                    DirectorySecurity ds = di.GetAccessControl(AccessControlSections.Access);
                    created.SetAccessControl(ds);
                }
                catch (Exception e)
                {
                    logger.Error(e);
                }
            }
        }

        /// <summary>
        /// Recursive copy that never overwrites: existing destination files are skipped and logged.
        /// Each entry has its own try, so one failing file or folder does not stop the rest.
        /// </summary>
        private void copyDirectory(String Src, String Dst)
        {
            logger.InfoFormat("Importing {0} to {1}", Src, Dst);

            CreateDirectoryCopy(Src, Dst);

            String[] Files = Directory.GetFileSystemEntries(Src);

            foreach (String Element in Files)
            {
                // Sub directories
                String Path = System.IO.Path.Combine(Dst, System.IO.Path.GetFileName(Element));
                try
                {
                    if (Directory.Exists(Element))
                    {
                        copyDirectory(Element, Path);
                    }
                    else if (!File.Exists(Path))
                    {
                        logger.InfoFormat("Importing file {0}", Element);
                        File.Copy(Element, Path);
                    }
                    else
                    {
                        logger.InfoFormat("Skipping import of file {0}, already exists", Element);
                    }
                }
                catch (Exception e)
                {
                    logger.ErrorFormat("Could not copy {0} to {1}\r\n{2}", Element, Path, e.Message);
                }
            }
        }

        /// <summary>
        /// Returns dflt when the read or its conversion throws, so optional companion settings can
        /// be absent.
        /// </summary>
        private TheType ImportMessage<TheType>(IConfigManager source, String sourceValue, TheType dflt)
        {
            try
            {
                return ImportMessage<TheType>(source, sourceValue);
            }
            catch
            {
                return dflt;
            }
        }

        /// <summary>
        /// Reads through the IConfigManager interface, so the cross-store fallback of the source
        /// manager applies. The value is logged, which is why password fields are read with
        /// ReadPassword instead.
        /// </summary>
        private TheType ImportMessage<TheType>(IConfigManager source, String sourceValue)
        {
            TheType Val = source.Read<TheType>(sourceValue);
            logger.InfoFormat("Importing {0}:{1}", sourceValue, Val);
            return Val;
        }

        /// <summary>
        /// Copies every setting directly under source into target, translating values where needed.
        /// Private key and certificate settings are re-imported through the SSL and SSH key
        /// managers, and password-like names are copied as passwords. String values under the old
        /// install folder are moved to the new one, with the referenced file or folder copied.
        /// Errors are caught per setting, logged, and do not stop the loop.
        /// </summary>
        private void ImportValues(ImportSettingsResults results, String strKeyName, IConfigManager source, IConfigManager target, String oldInstDir, String newInstDir)
        {
            // Both install folders are made to end in a backslash so the prefix test and the
            // replacement below match whole folder names.
            if (!oldInstDir.EndsWith("\\")) oldInstDir += "\\";
            if (!newInstDir.EndsWith("\\")) newInstDir += "\\";

            foreach (String Key in source.GetSettings(""))
            {
                String strTemp = newInstDir;
                try
                {
                    String strLowerKey = Key.ToLower();

                    // These names are companions that are read while handling privatekeyfile,
                    // certfilename and sshkeyfilename, so they are not copied on their own.
                    if (strLowerKey == "sshkeypassphrase"
                        || strLowerKey == "certkeyname"
                        || strLowerKey == "certificatefile"
                        || strLowerKey == "privatekeypassword") continue;

                    // A PrivateKeyFile with a CertificateFile means an SSL certificate plus its
                    // key; without a certificate it is treated as an SSH key. An empty passphrase
                    // falls back to the password stored under the certificate or key name in this
                    // manager's SSL Certificates or SSH Keys key. On failure the target still gets
                    // the old file name, so the reference is kept.
                    if (strLowerKey == "privatekeyfile")
                    {
                        string sslCert = ImportMessage<String>(source, "CertificateFile", "");
                        string privKeyFile = ImportMessage<String>(source, Key);
                        string passphrase = source.ReadPassword("", "PrivateKeyPassword");

                        if (sslCert.Length > 0)
                        {
                            // first, we got a cert
                            IConfigManager cert = DescendPath(@"SSL Certificates", true);

                            if (passphrase.Length == 0)
                                passphrase = cert.ReadPassword("", sslCert);

                            try
                            {
                                sslCert = source.GetLoadFilePath("SSL Certificates", sslCert);
                                privKeyFile = source.GetLoadFilePath("SSL Certificates", privKeyFile);

                                string strNewSSLCert = SSLCertManagement.ImportCertificate(sslCert,
                                    privKeyFile, passphrase, cert, null);

                                if (strNewSSLCert.Length > 0)
                                    target.Write("CertFileName", strNewSSLCert);
                            }
                            catch (Exception e)
                            {
                                target.Write("CertFileName", sslCert);
                                logger.WarnFormat("Could not import {0}:{1}\r\n{2}", sslCert, privKeyFile, e.ToString());
                            }
                        }
                        else if (privKeyFile.Length > 0)
                        {
                            // then let's try for an ssh key
                            IConfigManager ssh = DescendPath(@"SSH Keys", true);

                            if (passphrase.Length == 0)
                                passphrase = ssh.ReadPassword("", privKeyFile);

                            try
                            {
                                string strNewName =
                                    SSHKeyManagement.ImportKey(source.GetLoadFilePath("SSH Keys", privKeyFile),
                                    passphrase, ssh);


                                if (strNewName.Length > 0)
                                    target.Write("SSHKeyFileName", strNewName);
                            }
                            catch (Exception e)
                            {
                                target.Write("SSHKeyFileName", privKeyFile);
                                logger.WarnFormat("Could not import {0}\r\n{1}", privKeyFile, e.ToString());
                            }
                        }
                    }
                    else if (strLowerKey == "certfilename")
                    {
                        // The report entry starts with the old file name and testbefore set.
                        // success and the new name are filled in only when the import returns a
                        // non-empty name, and errmsg only when it throws. An empty CertFileName
                        // adds no entry.
                        string certFile = ImportMessage<String>(source, Key);
                        string certName = ImportMessage<String>(source, @"CertKeyName", "");
                        string passphrase = source.ReadPassword("", "CertPassword");

                        ImportKeyInfo keyinfo = new ImportKeyInfo();
                        keyinfo.name = certFile;
                        keyinfo.testbefore = true;

                        if (certFile.Length > 0)
                        {
                            IConfigManager cert = DescendPath(@"SSL Certificates", true);

                            if (passphrase.Length == 0)
                                passphrase = cert.ReadPassword("", certFile);

                            try
                            {
                                string strNewSSLCert = SSLCertManagement.ImportCertificate(
                                    source.GetLoadFilePath("SSL Certificates", certFile),
                                    source.GetLoadFilePath("SSL Certificates", certName),
                                    passphrase, cert, null);

                                if (strNewSSLCert.Length > 0)
                                {
                                    target.Write("CertFileName", strNewSSLCert);
                                    keyinfo.name = strNewSSLCert;
                                    keyinfo.success = true;
                                }
                            }
                            catch (Exception e)
                            {
                                target.Write("CertFileName", certFile);
                                logger.WarnFormat("Could not import {0}:{1}", e, certFile, certName);
                                keyinfo.errmsg = e.Message;
                            }
                            results.sslCerts.Add(keyinfo);
                        }
                    }
                    else if (strLowerKey == "sshkeyfilename")
                    {
                        string sshKeyFile = ImportMessage<String>(source, Key);

                        if (sshKeyFile != "")
                        {
                            string passphrase = source.ReadPassword("", "SSHKeyPassPhrase");

                            // then let's try for an ssh key
                            IConfigManager ssh = DescendPath(@"SSH Keys", true);

                            if (passphrase.Length == 0)
                                passphrase = ssh.ReadPassword("", sshKeyFile);

                            ImportKeyInfo keyinfo = new ImportKeyInfo();
                            keyinfo.name = sshKeyFile;
                            keyinfo.testbefore = true;

                            try
                            {
                                string strNewName =
                                    SSHKeyManagement.ImportKey(source.GetLoadFilePath("SSH Keys", sshKeyFile),
                                    passphrase, ssh);

                                if (strNewName.Length > 0)
                                {
                                    target.Write("SSHKeyFileName", strNewName);
                                    keyinfo.name = strNewName;
                                    keyinfo.success = true;
                                }
                            }
                            catch (Exception e)
                            {
                                target.Write("SSHKeyFileName", sshKeyFile);
                                logger.WarnFormat("Could not import {0}", e, sshKeyFile);
                                keyinfo.errmsg = e.Message;
                            }

                            results.sshKeys.Add(keyinfo);
                        }
                    }
                    // Robo-FTP-ROBO-IMPORT-PASSWORD
                    else if (strLowerKey.Contains("passphrase") || strLowerKey.Contains("password"))
                    {
                        // With a null default, ReadPassword yields null when the value cannot be
                        // read as a password. The throw expression turns that into an exception,
                        // so the catch copies the raw value with Write instead.
                        try
                        {
                            target.WritePassword("", Key, source.ReadPassword("", Key, null) ?? throw new InvalidDataException(Key));
                        }
                        catch
                        {
                            // Not stored as a password, copy the raw value.
                            target.Write(Key, source.Read<object>(Key));
                        }
                    }
                    else if (!strLowerKey.StartsWith("securesessionlog"))
                    {
                        // Settings whose names start with securesessionlog are not imported. For
                        // workingdir, values are moved to this manager's Scripts folder instead of
                        // the new install folder. Unless the old value is an existing folder
                        // without a trailing backslash, it is replaced by that Scripts folder
                        // outright.
                        if (strLowerKey == "workingdir")
                        {
                            strTemp = this.GetStoreFilePath(@"Scripts", "");
                            if (!strTemp.EndsWith("\\"))
                                strTemp += "\\";
                        }

                        Object objValue = ImportMessage<Object>(source, Key);

                        // Dir names should end with '\\' in general.
                        try
                        {
                            // Values naming an existing folder get a trailing backslash; a
                            // ToString failure is ignored and leaves the value as read.
                            string dirValue = objValue.ToString();
                            if (Directory.Exists(dirValue) && !dirValue.EndsWith("\\"))
                            {
                                dirValue += "\\";
                                objValue = dirValue;
                            }
                            else
                            {
                                if (strLowerKey == "workingdir")
                                    objValue = strTemp;
                            }
                        }
                        catch { }

                        // Example: old root "C:\Old\", new root "D:\New\" and value
                        // "C:\Old\Scripts\a.txt" give "D:\New\Scripts\a.txt", and the file is
                        // copied there if it exists and the target does not. The length test skips
                        // copying when the result is just the new root; for example "C:\Old\" maps
                        // to "D:\New\", which is still written. Nothing is moved when the new root
                        // equals the old one.
                        if (strTemp != oldInstDir && objValue.ToString().StartsWith(oldInstDir))
                        {
                            string strPath = objValue as String;
                            string strValue = strPath.Replace(oldInstDir, strTemp);
                            if (strValue != strPath && strValue.Length > strTemp.Length + 1)
                            {
                                try
                                {
                                    if (File.Exists(strPath) && !File.Exists(strValue))
                                    {
                                        File.Copy(strPath, strValue, false);
                                    }
                                    else if (Directory.Exists(strPath))
                                    {
                                        copyDirectory(strPath, strValue);
                                    }

                                }
                                catch (Exception e)
                                {
                                    logger.ErrorFormat("Could not copy {0} to {1}\r\n{2}", strPath, strValue, e.Message);
                                }
                            }
                            target.Write(Key, strValue);
                        }
                        else if (strLowerKey == "debugloggingextra")
                        {
                            target.Write(Key, objValue);
                        }
                        else
                        {
                            target.Write(Key, objValue);
                        }
                    }

                    // Every setting name under SSH Keys, apart from the four skipped above, is
                    // also listed in the report.
                    if (strKeyName == "SSH Keys")
                    {
                        ImportKeyInfo keyinfo = new ImportKeyInfo();
                        keyinfo.name = Key;
                        results.sshKeys.Add(keyinfo);
                    }
                }
                catch (Exception e)
                {
                    logger.ErrorFormat("Could not import {0}\r\n{1}", Key, e.Message);
                }
            }
        }

        /// <summary>
        /// For each child key of source, the target child is named by its NameValue setting, such
        /// as SiteName or ServiceName, or by the child's own key name when that setting cannot be
        /// read. Its settings are then copied with ImportValues. Two children with the same name
        /// value import into one target key. Names are returned in enumeration order, and SiteName
        /// imports also go into the report.
        /// </summary>
        private String[] ImportOldKeys(String strKeyName, IConfigManager source, IConfigManager target, String oldInstDir, String newInstDir, String NameValue, ImportSettingsResults results)
        {
            List<String> lsTemp = new List<String>();
            foreach (String strGroup in source.GetItems(""))
            {
                try
                {
                    IConfigManager cfgSource = source.DescendPath(strGroup, false);
                    String strName = cfgSource.Read<String>(NameValue, strGroup);

                    IConfigManager cfgTarget =
                        target.DescendPath(strName, true);

                    lsTemp.Add(strName);

                    ImportValues(results, strKeyName, cfgSource, cfgTarget, oldInstDir, newInstDir);
                    if (NameValue == "SiteName")
                    {
                        results.siteNames.Add(strName);
                    }
                }
                catch (Exception ie)
                {
                    logger.ErrorFormat("Could not import key {0}\r\n{1}", strGroup, ie.Message);
                }
            }
            return lsTemp.ToArray();
        }

        /// <summary>
        /// Recursively imports one key. A source key that cannot be opened returns silently through
        /// the outer catch. Otherwise the target key is created and its settings are copied.
        /// Children are then imported either by name value or by recursing with the same arguments,
        /// and failures after that point are logged with the key name.
        /// </summary>
        private void ImportKey(ImportSettingsResults results, IConfigManager oldreg, IConfigManager target, String key, String oldinstdir, String newinstdir, String nameValue)
        {
            try
            {
                IConfigManager sourceReg = oldreg.DescendPath(key, false);
                try
                {
                    logger.InfoFormat("Importing config key {0}", key);

                    IConfigManager dscnd = target.DescendPath(key, true);
                    ImportValues(results, key, sourceReg, dscnd, oldinstdir, newinstdir);

                    if (nameValue != null)
                    {
                        ImportOldKeys(key, sourceReg, dscnd, oldinstdir, newinstdir, nameValue, results);
                    }
                    else
                    {
                        foreach (String str in sourceReg.GetItems(""))
                            ImportKey(results, sourceReg, dscnd, str, oldinstdir, newinstdir, nameValue);
                    }
                }
                catch (Exception e)
                {
                    logger.ErrorFormat("Could not import {0}\r\n{1}", key, e.Message);
                }
            }
            catch
            {

            }
        }
        #endregion

        /**************************************************************************************/
        /**************** Registry-Style Methods **********************************************/
        /**************************************************************************************/
        #region Registry Methods
        public IConfigManager DescendPath(String strSubKey, bool bCreate)
        {
            // Returns a manager scoped to a subkey. The appended backslash makes SplitPath resolve
            // the whole argument as the parent path, so "FTP" becomes "FTP\" with keys opened, or
            // created when bCreate is set, at "FTP". The child shares this manager's folders and
            // scope, so its file-path methods behave the same; only its stores differ. Without
            // bCreate, a subkey missing from both stores throws.
            if (!strSubKey.EndsWith("\\")) strSubKey += "\\";
            StoreImp hKeyLM;
            StoreImp hKeyCU;

            SplitPath(strSubKey, out hKeyLM, out hKeyCU, bCreate);

            return new RoboConfigManager<StoreImp>(hKeyLM, hKeyCU, this);
        }

        /// <summary>
        /// Admin scope deletes from both stores and returns true if either removal did; user scope
        /// affects only the user store. An exception from an individual delete counts as false
        /// rather than propagating.
        /// </summary>
        public Boolean DeleteSetting(String strPath)
        {
            Boolean bResult = false;
            StoreImp hKeyLM;
            StoreImp hKeyCU;

            String value = SplitPath(strPath, out hKeyLM, out hKeyCU, false);

            switch (m_Scope)
            {
                case ConfigScope.admin:
                    try
                    {
                        bResult = hKeyCU.DeleteSetting(value);
                    }
                    catch { }

                    try
                    {
                        return (hKeyLM.DeleteSetting(value) || bResult);
                    }
                    catch
                    {
                        return bResult;
                    }

                default:
                    try
                    {
                        return hKeyCU.DeleteSetting(value);
                    }
                    catch
                    {
                        return false;
                    }
            }
        }
        #endregion
    }
}
