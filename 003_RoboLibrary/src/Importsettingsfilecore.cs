/*
 * Restores an exported settings archive. The outer zip holds one inner zip per settings set; each
 * is first copied into a temporary stream and then unpacked into its destination directory. The
 * destination is either fixed by the constructor's choice of current-user or machine settings, or,
 * for a full import, chosen per inner archive: ProgramData, the current user's folder, or the
 * folder of a user mapped from the archive's name. While unpacking, a scheduler database is loaded
 * into the scheduler and key files go into the key rings. Then export.xml is merged into
 * config.xml, and the directory is granted to and owned by the matching account. Outcomes
 * accumulate in ImportSettingsResults, and progress goes to the optional handler.
 */
using System.IO;
using System.Security.AccessControl;
using System.ComponentModel;
using System.Security.Principal;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Linq;
using Quartz;
using Quartz.Impl;
using RoboLibrary.Schedule;
using RoboLibrary.Native;

namespace RoboLibrary
{
    public class ImportSettingsFileCore
    {
        /// <summary>
        /// Filled during Import with imported scheduler jobs, failures and config import outcomes;
        /// each object starts with a new, empty instance.
        /// </summary>
        public ImportSettingsResults ImportSettingsResults { get; private set; }

        Common.Logging.ILog logger = Common.Logging.LogManager.GetLogger<ImportSettingsFile>();
        public delegate void ProgressHandler(int percentProgress, object userState);

        string fileName;
        RoboConfigManager<RoboXMLConfig> m_ConfigManager;
        string password;
        ImportDestination importDestination;
        /// <summary>
        /// Optional; when it is null, ReportProgress does nothing.
        /// </summary>
        ProgressHandler reportProgress;

        public ImportSettingsFileCore(string a_fileName, RoboConfigManager<RoboXMLConfig> a_configManager, string a_password, ImportDestination a_destination, ProgressHandler a_ReportProgress)
        {
            fileName = a_fileName;
            m_ConfigManager = a_configManager;
            password = a_password;
            importDestination = a_destination;
            reportProgress = a_ReportProgress;
            ImportSettingsResults = new ImportSettingsResults();
        }

        /// <summary>
        /// Forwards the progress report to the progress handler, if one was given.
        /// </summary>
        /// <param name="percentProgress">[0,100] indicating how much progress has been made so far.</param>
        /// <param name="userState">The message to display to the user.</param>
        public void ReportProgress(int percentProgress, object userState)
        {
            if (reportProgress != null)
            {
                // DynamicInvoke calls the delegate late-bound, with both arguments boxed into an
                // object array.
                reportProgress.DynamicInvoke(percentProgress, userState);
            }
        }

        /// <summary>
        /// Maps a settings name of the form user@domain to a local account and to the UserData
        /// folder its settings belong in. The literal domain MachineName means this computer. A
        /// name without '@' splits into one part, so the whole name serves as both user and domain.
        /// The account passed by ref is replaced with the resolved one, and the returned path ends
        /// with a backslash.
        /// </summary>
        string FindUserFromName(string p, ref NTAccount account)
        {
            string[] split = p.Split('@');
            string domain = split[split.Length - 1];
            if (domain == "MachineName")
            {
                domain = Environment.MachineName;
            }
            string username = split[0];

            SecurityIdentifier replaceSid;
            try
            {
                replaceSid = new NTAccount(domain, username).Translate(typeof(SecurityIdentifier)) as SecurityIdentifier;
                account = replaceSid.Translate(typeof(NTAccount)) as NTAccount;
            }
            catch
            {
                //assume they didn't qualify the username and we should try again without a domain, maybe they have a local account instead.
                try
                {
                    // Retries with no domain so Windows resolves the bare user name; the domain is
                    // then taken from the resolved account.
                    replaceSid = new NTAccount("", username).Translate(typeof(SecurityIdentifier)) as SecurityIdentifier;
                    account = replaceSid.Translate(typeof(NTAccount)) as NTAccount;
                    domain = account.Value.Split('\\')[0];
                }
                catch (Exception e)
                {
                    logger.WarnFormat("Could not map user for {0}", e, p);
                    // If both lookups fail, the account the caller passed in is kept and its SID
                    // is used; in ImportZipStream that is the current user. A null domain then
                    // skips the profile search below.
                    replaceSid = account.Translate(typeof(SecurityIdentifier)) as SecurityIdentifier;
                    domain = null;
                }
            }

            FileInfo confPath = new FileInfo(m_ConfigManager.CUConfig.FileName);
            // The parent of the current user's config directory is the UserData root that holds
            // every user's folder.
            DirectoryInfo uDir = confPath.Directory.Parent;
            string udirdest = string.Format("{0}\\{1}", uDir.FullName, p);
            // The settings name becomes a path segment, so a name that escapes the root through
            // '..' or separators is refused. Import catches this exception and skips that archive.
            if (!IsInsideDirectory(uDir.FullName, udirdest))
            {
                throw new IdentityNotMappedException(string.Format("Settings name {0} does not map to a directory under {1}", p, uDir.FullName));
            }

            if (domain != null)
            {
                logger.InfoFormat("Mapped {0} to {1}\\{2}", p, domain, username);
                Microsoft.Win32.RegistryKey profilelist = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList");
                // Profiles are scanned in registry order, and the first decision wins. The user's
                // own profile gives UserData\<profile folder name>\. Another profile whose folder
                // name equals the settings name gives UserData\<user>.<domain>\, so the two
                // folders don't collide.
                foreach (string skey in profilelist.GetSubKeyNames())
                {
                    Microsoft.Win32.RegistryKey key = profilelist.OpenSubKey(skey);

                    // A profile without ProfileImagePath falls back to the system directory, and
                    // that path's last segment is what gets compared.
                    string ppath = (string)key.GetValue("ProfileImagePath", Environment.SystemDirectory);
                    string directory = ppath.Substring(ppath.LastIndexOf('\\') + 1); // strip the directory
                    if (skey == replaceSid.Value)
                    { // we found the user's profile directory, use that for the path
                        return string.Format(@"{0}\{1}\", uDir.FullName, directory);
                    }
                    else
                    {
                        if (string.Compare(udirdest, string.Format("{0}\\{1}", uDir.FullName, directory), true) == 0)
                        {
                            //the default directory name belongs to another profile
                            return string.Format(@"{0}\{1}.{2}\", uDir.FullName, username, domain);
                        }
                    }
                }
            }

            // When no profile matches, or no domain was resolved, the settings name itself is used
            // as the folder.
            return udirdest + "\\";
        }

        /// <summary>
        /// Imports the jobs and groups of an exported scheduler database through a sandbox
        /// scheduler over the store's database, as the settings export reads them where the
        /// scheduler service can't be reached.
        /// </summary>
        JobKey[] ImportToSandbox(byte[] dbdata)
        {
            // The export is written to a fixed temp file name, replacing any earlier one, because
            // the scheduler reads it through a SQL CE connection string.
            string path = Path.Combine(Path.GetTempPath(), "SchedulerImport.sdf");
            string source = "Data Source=" + path;
            string provider = "System.Data.SqlServerCe.4.0";
            File.WriteAllBytes(path, dbdata);

            StdScheduler scheduler = ImportExport.OpenSandbox();
            try
            {
                ScheduleStore.Store.CreateBaseSchema();
                // Jobs and triggers are read from the exported database using the export's
                // scheduler name and table prefix.
                Dictionary<IJobDetail, ISet<ITrigger>> jobs = ImportExport.GetDBSchedulerData("RoboExport", "ROBO311_", source, provider);
                // Passes the |InstallDir| token and this store's install directory, together with
                // the jobs, into the sandbox scheduler.
                ImportExport.PutSchedulerData("|InstallDir|", ScheduleStore.Store.InstallDir, jobs, scheduler);
                ScheduleStore.Store.ImportGroups(provider, source, "ROBO311_");
                // Only the job keys are returned, as the record of what was imported.
                return jobs.Keys.Select(job => job.Key).ToArray();
            }
            finally
            {
                // The sandbox scheduler is disposed even when reading or adding fails. The
                // exception still reaches the caller, which records it as a scheduler failure.
                scheduler.Dispose();
            }
        }

        /// <summary>
        /// Import a single memory stream.
        /// </summary>
        /// <param name="stream">stream containing zipped settings.</param>
        /// <param name="destination">a directory where settings will be placed if the destination isn't known because this is an 
        /// import of all settings.</param>
        /// <param name="progress">the progress bar value.</param>
        void ImportZipStream(TempFileStream stream, string destination, int progress)
        {
            // Defaults to the current Windows user, who receives the directory's access and
            // ownership unless a case below chooses another account.
            NTAccount account = new NTAccount(WindowsIdentity.GetCurrent().Name);
            bool bNeedsWinLogon = false;
            // A null destination means a full import, so the inner archive's name chooses the
            // directory.
            if (destination == null)
            { // this is an import all settings.
                if (stream.ObjName == "ProgramData")
                {
                    account = new NTAccount("BUILTIN\\Administrators");
                    destination = m_ConfigManager.InstallDir + @"\ProgramData" + @"\";
                    // Only ProgramData destinations import scheduler data; anywhere else the
                    // database entry is skipped with a warning.
                    bNeedsWinLogon = true;
                }
                else if (stream.ObjName == "CurrentUser")
                {
                    // put it where they're expecting it.
                    DirectoryInfo current = Directory.GetParent(m_ConfigManager.CUConfig.FileName);
                    destination = current.FullName + @"\";
                }
                else
                {
                    //account is NOT the admin's account, but is mapped from the user name of the settings
                    destination = FindUserFromName(stream.ObjName, ref account);
                }
            }
            else if (destination.Contains("ProgramData"))
            {
                bNeedsWinLogon = true;
                account = new NTAccount("BUILTIN\\Administrators");
            }

            if (!Directory.Exists(destination))
            {
                Directory.CreateDirectory(destination);
            }

            // The trailing backslash matters because later paths are built by plain concatenation,
            // such as destination plus export.xml and the key ring folder.
            if (!destination.EndsWith("\\")) destination += "\\";

            DirectorySecurity sec;
            // The temp stream was just written, so it is rewound before the zip reader scans it.
            stream.Seek(0, SeekOrigin.Begin);
            using (ZipFile zFile = new ZipFile(stream))
            {
                if (password.Length > 0)
                    zFile.Password = password;

                foreach (ZipEntry entry in zFile)
                {
                    string eName = Path.Combine(destination, entry.Name);
                    // Entries whose names would resolve outside the destination, for example
                    // through ..\, are skipped.
                    if (!IsInsideDirectory(destination, eName))
                    {
                        logger.WarnFormat("Skipping {0}, it lies outside {1}", entry.Name, destination);
                        continue;
                    }
                    if (entry.IsDirectory)
                    {
                        if (!Directory.Exists(eName))
                        {
                            Directory.CreateDirectory(eName);
                        }
                        else
                        {
                            // An existing directory needs nothing more.
                            continue;
                        }
                    }
                    else
                    {
                        // progress is a by-value copy, so these increments advance only this
                        // call's reports; Import keeps its own count.
                        ReportProgress(progress++, entry.Name);

                        if (entry.Name == "SchedulerExport.sdf")
                        {//<-- import schedule here
                            if (bNeedsWinLogon)
                            {
                                try
                                {
                                    MemoryStream saveStream = new MemoryStream();
                                    zFile.GetInputStream(entry).CopyTo(saveStream);
                                    byte[] dbdata = saveStream.ToArray();
                                    // The instance is not kept; only its construction runs here.
                                    new ScheduleStore(m_ConfigManager, null);
                                    try
                                    {
                                        // The running scheduler is tried first. If it can't be
                                        // reached, the data is loaded through the sandbox instead.
                                        ImportSettingsResults.importedJobs = RoboSchedulerProxyFactory.SchedulerExtensions.ImportScheduleDB("RoboExport", "ROBO311_", dbdata);
                                    }
                                    catch (Exception ex)
                                    {
                                        logger.Warn("Could not access scheduler", ex);
                                        ImportSettingsResults.importedJobs = ImportToSandbox(dbdata);
                                    }
                                }
                                catch (Exception e)
                                {
                                    logger.Error("Could not import scheduler data", e);
                                    // Any failure, including one from the sandbox path, is
                                    // recorded under the Scheduler key and does not stop the
                                    // import.
                                    ImportSettingsResults.m_Failures.Add("Scheduler", e);
                                }
                            }
                            else
                            {
                                logger.Warn(string.Format("importing scheduler data not supported to {0}", destination));
                            }
                            continue;
                        }
                        // Key exports are merged into the key rings instead of being written out
                        // as files.
                        if (entry.Name.Contains("PGP Keys/Export"))//<-- import Keys here
                        {
                            using (MemoryStream keyStream = new MemoryStream())
                            {
                                zFile.GetInputStream(entry).CopyTo(keyStream);
                                // Rewound after copying so the key ring import reads from the
                                // start.
                                keyStream.Seek(0, SeekOrigin.Begin);
                                // import PGP Key here
                                ImportKeyFile(destination, keyStream, ImportSettingsResults);
                            }
                            continue;
                        }

                        try
                        {
                            // FileMode.Create overwrites an existing file. A file that can't be
                            // opened is logged and skipped.
                            using (FileStream writer = new FileStream(eName, FileMode.Create, FileAccess.Write))
                            {
                                zFile.GetInputStream(entry).CopyTo(writer);
                            }
                        }
                        catch (Exception e)
                        {
                            logger.WarnFormat("Could not open {0}", e, eName);
                        }
                    }
                }
            }

            // Settings arrive as export.xml and are merged into the config.xml beside it; the
            // export file is then deleted.
            if (File.Exists(destination + "export.xml"))
            {
                ReportProgress(progress++, string.Format("Importing configuration data into {0} config.xml", Path.GetFileName(destination)));
                RoboXMLConfig config = new RoboXMLConfig(destination + "config.xml");
                config.Import(destination + "export.xml", ImportSettingsResults);
                File.Delete(destination + "export.xml");
            }
            else
            {
                // Keeps the step count the same whether or not a config export was present.
                progress++;
            }

            ReportProgress(progress++, "Setting file permissions in " + destination);
            DirectoryInfo di = new DirectoryInfo(destination);

            try
            {
                sec = di.GetAccessControl();
                // Adds inheritable FullControl for the chosen account to the existing rules.
                sec.AddAccessRule(new FileSystemAccessRule(account, FileSystemRights.FullControl,
                    InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                    PropagationFlags.None, AccessControlType.Allow));

                di.SetAccessControl(sec);
                // Setting an owner other than the caller requires the restore privilege, which is
                // held only while ownership is applied recursively.
                using (new SeRestorePrivilege())
                {
                    UpdateDirectoryOwner(di, account);
                }
            }
            catch (Exception e)
            {
                // Any failure here is only logged; the files already extracted stay in place.
                logger.ErrorFormat("Could not set {0} as owner of {1}", e, account, di.FullName);
            }

        }

        /// <summary>
        /// Compares full paths case-insensitively after normalizing . and .. segments. The root
        /// ends in a separator, so C:\data\ab is not taken to be inside C:\data\a.
        /// </summary>
        private static bool IsInsideDirectory(string baseDir, string path)
        {
            string root = Path.GetFullPath(baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString())) root += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Sets the owner on the directory, then depth-first on every subdirectory and file below
        /// it.
        /// </summary>
        static void UpdateDirectoryOwner(DirectoryInfo dInfo, NTAccount account)
        {
            DirectorySecurity security = dInfo.GetAccessControl();
            security.SetOwner(account);
            dInfo.SetAccessControl(security);
            foreach (FileSystemInfo info in dInfo.GetFileSystemInfos())
            {
                if (info.Attributes.HasFlag(FileAttributes.Directory))
                {
                    UpdateDirectoryOwner(info as DirectoryInfo, account);
                }
                else
                {
                    FileInfo fInfo = info as FileInfo;
                    if (fInfo != null)
                    {
                        FileSecurity fileSec = fInfo.GetAccessControl();
                        fileSec.SetOwner(account);
                        fInfo.SetAccessControl(fileSec);
                    }
                }
            }
        }

        /// <summary>
        /// Import the PGP Key
        /// </summary>
        /// <param name="destinationDir">the settings directory the key rings are placed under.</param>
        /// <param name="ImportStream">stream containing the exported keys.</param>
        /// <param name="results">collects the results of the import.</param>
        void ImportKeyFile(string destinationDir, Stream ImportStream, ImportSettingsResults results)
        {
            // destinationDir must end with a backslash, as ImportZipStream ensures, because the
            // folder name is appended directly.
            string pgpdir = destinationDir + "PGP Keys\\";
            if (!Directory.Exists(pgpdir))
            {
                Directory.CreateDirectory(pgpdir);
            }

            string name = "Robo-FTP";
            string pubkeyFile = pgpdir + name + ".pkr";
            string prikeyFile = pgpdir + name + ".skr";
            // The public and secret key rings share a fixed base name with .pkr and .skr
            // extensions; the message returned by the import is logged.
            logger.Info( PGPKeyManagement.ImportKeyRing(ImportStream, pubkeyFile, prikeyFile, results));
        }

        /// <summary>
        /// Starts the import process.
        /// </summary>
        public bool Import()
        {
            // Runs synchronously, without background-worker arguments.
            return Import(null, null);
        }

        /// <summary>
        /// Starts the import process as a background task.
        /// </summary>
        /// <param name="sender">Not used, but needed to fit the signature of the background worker "do work" function.</param>
        /// <param name="e">Not used, but if sent, its result is set to null on success or to the exception on failure.</param>
        public bool Import(object sender, DoWorkEventArgs e)
        {
            try
            {
                string importDir = null;
                // CU or LM fixes the destination to that config file's directory, trailing
                // backslash included. Any other value leaves it null, so each inner archive picks
                // its own destination.
                if (importDestination == ImportDestination.CU) importDir = m_ConfigManager.CUConfig.FileName.Substring(0, m_ConfigManager.CUConfig.FileName.LastIndexOf('\\') + 1);
                else if (importDestination == ImportDestination.LM) importDir = m_ConfigManager.LMConfig.FileName.Substring(0, m_ConfigManager.LMConfig.FileName.LastIndexOf('\\') + 1);

                int progress = 0;
                using (TempFileStreamList listStreams = new TempFileStreamList())
                {
                    // The outer zip is read in full and closed before any inner archive is
                    // unpacked.
                    using (ZipFile zFile = new ZipFile(fileName))
                    {
                        if (password.Length > 0) zFile.Password = password;
                        foreach (ZipEntry entry in zFile)
                        {
                            ReportProgress(progress, entry.Name);
                            // Progress is reported before version.txt is skipped, so that entry
                            // also appears as a step message.
                            if (entry.Name == "version.txt") continue; // This is checked by the caller.

                            // first copy each settings archive into a temporary stream.
                            TempFileStream stream = new TempFileStream(entry.Name, FileShare.None, 4096);
                            zFile.GetInputStream(entry).CopyTo(stream);
                            listStreams.Add(stream);
                            // Each copied archive counts ten points.
                            progress += 10;
                        }
                    }
                    foreach (TempFileStream s in listStreams)
                    {
                        try
                        {
                            ImportZipStream(s, importDir, progress);
                            // The remaining points are shared out with integer division. With
                            // three archives the count is 30 after copying, then 23 each for 53,
                            // 76 and 99, before the final 100. An empty archive list never reaches
                            // this division.
                            progress += (100 - (listStreams.Count * 10)) / listStreams.Count;
                        }
                        catch (System.Security.Principal.IdentityNotMappedException ide)
                        {
                            // A settings name that can't be mapped skips only that archive; any
                            // other exception ends the whole import through the outer catch.
                            logger.WarnFormat("Could not map settings for {0} to a local user", ide, s.ObjName);
                        }
                    }
                }
                ReportProgress(100, "Import completed");
                if (e != null)
                {
                    // A null Result tells a background worker's completion handler that the import
                    // succeeded.
                    e.Result = null;
                }
            }
            catch (Exception ex)
            {
                if (e != null)
                {
                    // The exception goes back through the worker result, and the false return
                    // reports failure to a direct caller.
                    e.Result = ex;
                }
                return false;
            }
            return true;
        }
    }
}
