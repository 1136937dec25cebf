/*
 * Builds a settings archive: an outer zip holding a version entry and one inner zip per
 * configuration owner, each inner zip first written to a temporary stream. ExportAll chooses which
 * configurations to visit: either the machine-wide and current-user ones, or the machine-wide one
 * plus every folder beside the application data folder. For machine-wide exports it can first dump
 * scheduler data to a temporary database. ExportConfig names each inner zip after the folder's
 * owner and hands the folder to ZipDirectory, which walks it recursively and selects entries by
 * the export flags, while dataDir and dtData are passed by reference through every call.
 */
using Common.Logging;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Quartz;
using Quartz.Impl;
using RoboLibrary.Schedule;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;

namespace RoboLibrary
{
    public static class SettingsExporter
    {
        /// <summary>
        /// Produces the version.txt entry, holding a fixed ASCII version string, that ExportAll
        /// places first in the outer archive.
        /// </summary>
        private static TempFileStream CreateVersionFile()
        {
            TempFileStream verFile = new TempFileStream("version.txt", FileShare.None, 4096);
            string strVer = "3.11.0";
            byte[] bVer = System.Text.Encoding.ASCII.GetBytes(strVer);
            verFile.Write(bVer, 0, bVer.Length);
            return verFile;
        }

        /// <summary>
        /// Maps absolute paths under a configuration folder to archive entry names by dropping the
        /// first length_ characters (the folder path with its trailing separator) and turning
        /// backslashes into forward slashes. For example, with length 8, C:\Data\PGP Keys\a.asc
        /// becomes PGP Keys/a.asc.
        /// </summary>
        private class NameTransformer : INameTransform
        {
            int length_;

            internal NameTransformer(int length)
            {
                length_ = length;
            }

            #region INameTransform Members

            /// <summary>
            /// Directory entries get a trailing slash, which is how zip entries mark a folder.
            /// </summary>
            public string TransformDirectory(string name)
            {
                return name.Substring(length_).Replace('\\', '/') + '/';
            }

            public string TransformFile(string name)
            {
                // The keyring files inside PGP Keys are stored under the Export names, so the
                // archive does not carry them under their live names.
                if (name.EndsWith(Path.Combine("PGP Keys", "Robo-FTP.skr")))
                {
                    return name.Substring(length_).Replace("Robo-FTP.skr", "Export.skr").Replace('\\', '/');
                }
                else if (name.EndsWith(Path.Combine("PGP Keys", "Robo-FTP.pkr")))
                {
                    return name.Substring(length_).Replace("Robo-FTP.pkr", "Export.pkr").Replace('\\', '/');
                }

                return name.Substring(length_).Replace('\\', '/');
            }

            #endregion
        }

        /// <summary>
        /// Adds the selected entries of one folder level to zipStream and recurses into selected
        /// subfolders with depth + 1, where depth 0 is the configuration folder itself. Paths under
        /// the Logs, Debug, FrameWork data and asptemp prefixes, and the live config file named by
        /// config, are skipped even when selected. Only the top-level call can move datadir and
        /// dtData, because nested calls get an empty datadir, which turns the newest-entry check
        /// off.
        /// </summary>
        private static void ZipDirectory(ZipOutputStream zipStream, ZipEntryFactory eFact, DirectoryInfo exportPathInfo, int item, string message, int count, ILog logger, BackgroundWorker backgroundWorker, RoboXMLConfig config, string excludeLogs, string excludeDebug, string excludeData, string excludeAspTemp, int depth, bool exportConfig, bool exportPGP, bool exportScheduler, bool exportFiles, ref string datadir, ref DateTime dtData)
        {
            FileSystemInfo[] fsinfos = exportPathInfo.GetFileSystemInfos();
            int step = 4;
            int numsteps = fsinfos.Length + 3;
            foreach (FileSystemInfo fsinfo in fsinfos)
            {
                // Top-level entries are chosen by name, and so are the files directly inside
                // the top-level PGP Keys folder. Anything below FrameWork\ini is
                // picked up at any depth when scheduler data is exported. The exportFiles branch
                // takes everything except the named config, key and scheduler items, and
                // SchedulerService.sdf is never packed.
                if (exportConfig && depth == 0 && (fsinfo.Name == "export.xml" || fsinfo.Name == "config.xml")
                    || exportPGP && depth == 0 && fsinfo.Name == "PGP Keys"
                    || exportPGP && depth == 1 && exportPathInfo.Name == "PGP Keys"
                    || exportScheduler && depth == 0 && (fsinfo.Name == "SchedulerExport.sdf" || fsinfo.Name == "FrameWork")
                    || exportScheduler && fsinfo.FullName.Contains(Path.DirectorySeparatorChar + Path.Combine("FrameWork", "ini"))
                    || exportFiles && fsinfo.Name != "export.xml" && fsinfo.Name != "config.xml" && fsinfo.Name != "PGP Keys" && fsinfo.Name != "SchedulerService.sdf" && fsinfo.Name != "SchedulerExport.sdf" && fsinfo.Name != "FrameWork")
                {
                    // The data prefix is compared ignoring case while the other three prefixes are
                    // case-sensitive; the config file is matched on its whole path ignoring case.
                    if (fsinfo.FullName.StartsWith(excludeLogs) || fsinfo.FullName.StartsWith(excludeDebug) || fsinfo.FullName.ToLower().StartsWith(excludeData.ToLower()) || fsinfo.FullName.StartsWith(excludeAspTemp) || string.Compare(fsinfo.FullName, config.FileName, true) == 0)
                    {
                        continue;
                    }

                    // When a selected top-level entry was written later than dtData, datadir
                    // becomes the folder being walked. Across calls it therefore settles on the
                    // configuration folder holding the most recently written selected entry.
                    if (datadir.Length > 0)
                    {
                        if (fsinfo.LastWriteTime > dtData)
                        {
                            datadir = exportPathInfo.FullName;
                            dtData = fsinfo.LastWriteTime;
                        }
                    }

                    // Progress is computed as step * item / (numsteps * count) in integer
                    // arithmetic. step starts at 4 and advances only for selected entries, while
                    // numsteps counts every entry plus three.
                    if (backgroundWorker != null)
                    {
                        backgroundWorker.ReportProgress(step++ * item / (numsteps * count), string.Format("{0}, {1}", message, fsinfo.FullName));
                    }

                    // A folder gets its own directory entry before its contents. The recursive
                    // call receives fresh locals, so it cannot change this level's datadir.
                    if ((fsinfo.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        string datadir2 = "";
                        DateTime dt2 = DateTime.MaxValue;
                        zipStream.PutNextEntry(eFact.MakeDirectoryEntry(fsinfo.FullName));
                        ZipDirectory(zipStream, eFact, (DirectoryInfo)fsinfo, item, message, count, logger, backgroundWorker, config, excludeLogs, excludeDebug, excludeData, excludeAspTemp, depth + 1, exportConfig, exportPGP, exportScheduler, exportFiles, ref datadir2, ref dt2);
                    }
                    else if (fsinfo is FileInfo)
                    {
                        try
                        {
                           // Opening with FileShare.ReadWrite lets a file that another process
                           // holds open for writing still be read. A file that cannot be opened or
                           // copied is logged as a warning, and the walk continues.
                           using (FileStream fs = new FileStream(fsinfo.FullName, FileMode.Open, FileAccess.Read, System.IO.FileShare.ReadWrite))
                            {
                                ZipEntry zipEntry = eFact.MakeFileEntry(fsinfo.FullName);
                                zipEntry.Size = -1; // setting Size to -1 causes ICSharpCode SharpZipLib to calc the size
                                zipStream.PutNextEntry(zipEntry);
                                fs.CopyTo(zipStream);
                            }
                        }
                        catch (Exception e)
                        {
                            logger.WarnFormat("Could not open {0}", e, fsinfo.FullName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the account owning a profile folder, trying three sources in order. First, the
        /// folder's ACL owner is used if its user part (after the last backslash) appears in the
        /// folder name; for example, owner CORP\alice on folder alice yields CORP\alice. Next, the
        /// ProfileList registry key is searched for a subkey whose ProfileImagePath ends in the
        /// folder's name, and that subkey name is translated as a SID to an account. If neither
        /// matches, the bare folder name is returned.
        /// </summary>
        private static string FindOwnerOfProfile(DirectoryInfo exportDir)
        {
            // Only PlatformNotSupportedException falls through to the registry search; any other
            // exception from the ACL step leaves the method.
            try
            {
                DirectorySecurity ds = exportDir.GetAccessControl();
                NTAccount acc = ds.GetOwner(typeof(NTAccount)) as NTAccount;
                string[] names = acc.Value.Split(new[]{'\\'});
                string owner = names[names.Length-1];
                if (exportDir.Name.Contains(owner))
                {
                    return acc.Value;
                }
            }
            catch (PlatformNotSupportedException)
            {
            }

            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList");

            // A missing ProfileList key gives an empty loop, so the method falls back to the
            // folder name.
            foreach (string subkeyName in key == null ? new string[0] : key.GetSubKeyNames())
            {
                RegistryKey subkey = key.OpenSubKey(subkeyName);

                if (subkey != null)
                {
                    string val = subkey.GetValue("ProfileImagePath") as string;
                    if (val != null)
                    {
                        // Only the last path component is compared with the folder name, exactly
                        // and case-sensitively.
                        string dir = Path.GetFileName(val);
                        if (dir == exportDir.Name)
                        {
                            SecurityIdentifier secId = new SecurityIdentifier(subkeyName);
                            NTAccount ntacct = secId.Translate(typeof(NTAccount)) as NTAccount;
                            return ntacct.Value;
                        }
                    }
                }
            }

            return exportDir.Name;
        }
        /// <summary>
        /// Exports one configuration into an inner zip held in a temporary stream, which is
        /// returned still open for the caller to copy and dispose. config.Export supplies the path
        /// of the exported file, and the folder containing it is what gets zipped. On any failure
        /// the method logs, deletes a file at the path held in owner if one exists, and rethrows so
        /// the caller decides whether to continue.
        /// </summary>
        private static TempFileStream ExportConfig(RoboXMLConfig config, int item, int count, bool exportForCurrentUser, string password, BackgroundWorker backgroundWorker, ILog logger, bool decryptPasswords, bool exportScheduler, bool exportConfig, bool exportPGP, bool exportFiles, ref string dataDir, ref DateTime dtData)
        {
            string fileName = config.Export(decryptPasswords, null);

            // owner becomes the inner zip's name: ProgramData for the system-wide folder,
            // CurrentUser in current-user mode, and otherwise a name derived from the owning
            // account.
            string owner = "ProgramData";

            string ownerName = "System Wide";

            try
            {
                // Cutting off the last ten characters removes a ten-character file name such as
                // export.xml. That leaves the folder path with its trailing separator, which the
                // exclude prefixes and NameTransformer rely on.
                string exportPath = fileName.Substring(0, fileName.Length - 10).Replace('\\', Path.DirectorySeparatorChar);
                DirectoryInfo exportDir = new DirectoryInfo(exportPath);

                if (backgroundWorker != null)
                {
                    backgroundWorker.ReportProgress(2 * item / count);
                }

                // A configuration counts as per-user when its scope says so or when the exported
                // path does not lie under a ProgramData folder. Slashes are normalised first so
                // the check works with either separator.
                if (config.Scope == ConfigScope.CurrentUser || !fileName.Replace('/', '\\').Contains(@"\ProgramData\"))
                {
                    ownerName = FindOwnerOfProfile(exportDir);

                    if (exportForCurrentUser)
                    {
                        owner = "CurrentUser";
                    }
                    else
                    {
                        string[] names = ownerName.Split(new[] { '\\' });

                        if (names.Length > 1)
                        {
                            if (names[0] == Environment.MachineName)
                            {
                                owner = string.Format("{0}@MachineName", names[1]);
                            }
                            else
                            {
                                owner = string.Format("{0}@{1}", names[1], names[0]);
                            }
                        }
                        else
                        {
                            owner = ownerName;
                        }
                    }
                }

                string message = string.Format("Exporting {0} settings", ownerName);

                if (logger != null)
                {
                    logger.InfoFormat(message);
                }

                if (backgroundWorker != null)
                {
                    backgroundWorker.ReportProgress(3 * item / count, message);
                }

                // ZipDirectory matches these prefixes against full paths with StartsWith. Anything
                // whose path begins with this text is left out, including a sibling whose name
                // only starts the same way.
                string excludeLogs = exportPath + @"Logs";
                string excludeDebug = exportPath + @"Debug";
                string excludeData = exportPath + @"FrameWork\data";
                string excludeAspTemp = exportPath + @"FrameWork\asptemp";

                TempFileStream tmpFile = new TempFileStream(owner, FileShare.None, 4096);

                ZipEntryFactory eFact = new ZipEntryFactory(ZipEntryFactory.TimeSetting.LastWriteTimeUtc);
                eFact.NameTransform = new NameTransformer(exportPath.Length);

                using (ZipOutputStream zipStream = new ZipOutputStream(tmpFile))
                {
                    // The zip stream must not close tmpFile when disposed, because the stream is
                    // returned and later copied into the outer archive.
                    zipStream.IsStreamOwner = false;

                    zipStream.UseZip64 = UseZip64.Off;
                    // A non-empty password encrypts the inner zip as well as the outer one.
                    // password must not be null, since its Length is read.
                    if (password.Length > 0)
                    {
                        zipStream.Password = password;
                    }

                    // The walk starts at depth 0, so the name-based selection in ZipDirectory
                    // applies to this folder's direct entries.
                    ZipDirectory(zipStream, eFact, exportDir, item, message, count, logger, backgroundWorker, config, excludeLogs, excludeDebug, excludeData, excludeAspTemp, 0, exportConfig, exportPGP, exportScheduler, exportFiles, ref dataDir, ref dtData);
                }

                return tmpFile;
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.Warn("Could not export config for " + ownerName, ex);
                }

                if (File.Exists(owner))
                {
                    File.Delete(owner);
                }

                throw;
            }
        }

        /// <summary>
        /// Writes the complete settings archive to fileName, replacing any existing file. All
        /// temporary inner zips live in lstFiles and are disposed when the using block ends,
        /// whether or not the write succeeds. In current-user mode, scheduler data is not exported
        /// whatever exportScheduler says.
        /// </summary>
        public static void ExportAll(string fileName, bool exportForCurrentUser, string password, RoboConfigManager<RoboXMLConfig> configManager, BackgroundWorker backgroundWorker, ILog logger, bool decryptPasswords, bool exportConfig = true, bool exportPGP = true, bool exportScheduler = true, bool exportFiles = true)
        {
            if (backgroundWorker != null)
            {
                backgroundWorker.ReportProgress(1);
            }

            string appDataDir, localAppDataDir;
            DateTime dtData = DateTime.MinValue;

            // dataDir starts at the local application data folder and dtData at the earliest date.
            // When dataDir is non-empty, the first selected top-level entry ZipDirectory meets
            // replaces both.
            ConfigHelpers.GetConfigPaths(out localAppDataDir, out appDataDir);

            string dataDir = localAppDataDir;

            using (TempFileStreamList lstFiles = new TempFileStreamList())
            {
                lstFiles.Add(CreateVersionFile());
                if (exportForCurrentUser)
                {
                    // Only UnauthorizedAccessException is swallowed here. Other failures of the
                    // machine-wide pass abort the whole export, as does any failure of the
                    // current-user pass below.
                    try
                    {
                        lstFiles.Add(ExportConfig(configManager.LMConfig, 1, 2, exportForCurrentUser, password, backgroundWorker, logger, decryptPasswords, false, exportConfig, exportPGP, exportFiles, ref dataDir, ref dtData));
                    }
                    catch (UnauthorizedAccessException)
                    {  // we're not running as administrator so don't export this
                    }

                    lstFiles.Add(ExportConfig(configManager.CUConfig, 2, 2, exportForCurrentUser, password, backgroundWorker, logger, decryptPasswords, false, exportConfig, exportPGP, exportFiles, ref dataDir, ref dtData));
                }
                else
                {
                    // Every folder under the same parent as the application data folder is treated
                    // as a per-user configuration folder expected to hold config.xml. count adds
                    // one for the machine-wide pass.
                    DirectoryInfo parent = new DirectoryInfo(appDataDir).Parent;
                    DirectoryInfo[] dirs = parent.GetDirectories();

                    int count = dirs.Length + 1;

                    int item = 1;

                    string tmpDbFile = null;
                    try
                    {
                        // Scheduler data is first written to SchedulerExport.sdf in the
                        // application data folder, a name ZipDirectory selects at depth 0 when
                        // exportScheduler is set. The finally below deletes it after the
                        // machine-wide pass, even on failure.
                        if (exportScheduler)
                        {
                            try
                            {
                                if (backgroundWorker != null)
                                {
                                    backgroundWorker.ReportProgress(2, "Exporting Scheduler Groups and Jobs");
                                }

                                tmpDbFile = Path.Combine(configManager.AppDataDir, "SchedulerExport.sdf");
                                try
                                {
                                    // The live scheduler store is tried first. If that fails, a
                                    // sandbox scheduler exports from the store's install folder
                                    // instead and is disposed afterwards.
                                    new ScheduleStore(configManager, null);
                                    IScheduler scheduler = ScheduleStore.Store.Scheduler;

                                    RoboSchedulerProxyFactory.SchedulerExtensions.ExportScheduleDB("RoboExport", tmpDbFile, decryptPasswords);
                                }
                                catch (Exception ex)
                                {
                                    logger.Warn("Could not access scheduler", ex);

                                    StdScheduler scheduler = ImportExport.OpenSandbox();

                                    try
                                    {
                                        ImportExport.ExportSchedulerToDB(scheduler, ScheduleStore.Store.InstallDir, "RoboExport", tmpDbFile, decryptPasswords);
                                    }
                                    finally
                                    {
                                        scheduler.Dispose();
                                    }
                                }

                                logger.Info("Scheduler data exported successfully");
                            }
                            catch (Exception ex)
                            {
                                // A scheduler failure is only logged, and the export goes on
                                // without the database.
                                logger.Error("Could not access scheduler database", ex);
                            }
                        }

                        lstFiles.Add(ExportConfig(configManager.LMConfig, item, count, exportForCurrentUser, password, backgroundWorker, logger, decryptPasswords, exportScheduler, exportConfig, exportPGP, exportFiles, ref dataDir, ref dtData));
                    }
                    finally
                    {
                        if (tmpDbFile != null && File.Exists(tmpDbFile))
                            File.Delete(tmpDbFile);
                    }

                    // Each profile folder gets its own inner zip. A folder whose config cannot be
                    // loaded or exported is logged and skipped, so the others are still exported.
                    foreach (DirectoryInfo exportDir in dirs)
                    {
                        try
                        {
                            RoboXMLConfig cfg = new RoboXMLConfig(exportDir.FullName + @"\config.xml");
                            lstFiles.Add(ExportConfig(cfg, item++, count, exportForCurrentUser, password, backgroundWorker, logger, decryptPasswords, false, exportConfig, exportPGP, exportFiles, ref dataDir, ref dtData));
                        }
                        catch (Exception ex)
                        {
                            if (logger != null)
                            {
                                logger.Error("Could not export config for " + exportDir, ex);
                            }
                        }
                    }
                }

                // Every outer entry is stamped with the current time rather than a file time.
                ZipEntryFactory eFactTmp = new ZipEntryFactory(DateTime.Now);

                if (backgroundWorker != null)
                {
                    backgroundWorker.ReportProgress(95, fileName);
                }

                using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    using (ZipOutputStream zipStream = new ZipOutputStream(fs))
                    {
                        zipStream.UseZip64 = UseZip64.Off;
                        if (password.Length > 0)
                        {
                            zipStream.Password = password;
                        }

                        // Each temporary stream is rewound before copying because writing left its
                        // position at the end. The version file comes first, followed by the inner
                        // zips in the order they were added.
                        foreach (TempFileStream tf in lstFiles)
                        {
                            ZipEntry newEntry = eFactTmp.MakeFileEntry(tf.ObjName, false);
                            newEntry.Size = -1;
                            zipStream.PutNextEntry(newEntry);
                            tf.Seek(0, SeekOrigin.Begin);
                            tf.CopyTo(zipStream);
                        }
                    }
                }
            }
        }
    }
}
