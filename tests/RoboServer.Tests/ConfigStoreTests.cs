/*
 * Exercises RoboConfigManager over RoboXMLConfig against the test install folder: values and
 * passwords written and read back, user scope laid over machine scope, export and import with
 * retagged passwords, import of older installs registered under the local machine registry, and
 * pruning of debug logs. Each test builds its own managers, but they share config.xml under
 * TestInstall.Dir and the registry, so registry keys a test creates are deleted in finally blocks,
 * and tests run one at a time.
 */
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.Win32;
using RoboLibrary;
using Xunit;

namespace RoboServer.Tests
{
    public class ConfigStoreTests
    {
        /// <summary>
        /// Every manager in these tests is built with this same application name.
        /// </summary>
        private const string AppName = "Robo-FTP_Server 3.4";

        [Fact]
        public void ValuesAndPasswordsAreReadBackByANewManagerAndCanBeListedAndDeleted()
        {
            IConfigManager writer = new RoboConfigManager<RoboXMLConfig>(AppName);
            writer.Write(@"FTP\ScriptLogName", "run.log");
            writer.Write<bool>(@"FTP\ScriptLog", true);
            // The first argument is left empty here and in every password read and write below.
            writer.WritePassword("", @"FTP\FtpPassword", "s3cret");

            // Reloading before the second manager is built means the reads below check what came
            // back from the store, not only what the writer still holds.
            RoboXMLConfig.ReloadConfig();
            IConfigManager reader = new RoboConfigManager<RoboXMLConfig>(AppName, ConfigScope.COMMON, true, false);
            Assert.Equal("run.log", reader.Read<string>(@"FTP\ScriptLogName"));
            Assert.True(reader.Read<bool>(@"FTP\ScriptLog"));
            Assert.Equal("s3cret", reader.ReadPassword("", @"FTP\FtpPassword"));

            // Reading the file directly shows the plain value stored as written while the password
            // text does not appear.
            string stored = File.ReadAllText(Path.Combine(TestInstall.Dir, "ProgramData", "config.xml"));
            Assert.Contains("run.log", stored);
            Assert.DoesNotContain("s3cret", stored);

            // GetSettings lists the values under a key and GetItems with an empty path lists the
            // top-level keys.
            Assert.Contains("ScriptLog", reader.GetSettings("FTP"));
            Assert.Contains("FTP", reader.GetItems(""));
            Assert.True(reader.DeleteSetting(@"FTP\ScriptLogName"));
            // Reading through the writer, with a default, shows a deletion made by another manager
            // is seen there too.
            Assert.Equal("none", writer.Read<string>(@"FTP\ScriptLogName", "none"));
            reader.DeleteKey("FTP");
            // A fresh manager confirms DeleteKey removed the whole key, not just its values.
            Assert.DoesNotContain("FTP", new RoboConfigManager<RoboXMLConfig>(AppName).GetItems(""));
        }

        [Fact]
        public void UserScopeWritesGoToTheUsersConfigAndShadowTheMachineValue()
        {
            IConfigManager machine = new RoboConfigManager<RoboXMLConfig>(AppName);
            machine.Write(@"Logging\Level", "machine");
            IConfigManager user = new RoboConfigManager<RoboXMLConfig>(AppName, ConfigScope.user);
            // Before the user writes anything, a user-scope read falls through to the machine
            // value.
            Assert.Equal("machine", user.Read<string>(@"Logging\Level"));

            user.Write(@"Logging\Level", "mine");

            Assert.Equal("mine", user.Read<string>(@"Logging\Level"));
            // Backslashes are swapped for the platform separator, and trailing separators are
            // trimmed so DirectoryInfo.Name yields the last folder name instead of an empty
            // string.
            string userConfig = Path.Combine(user.UserDataDir.Replace('\\', Path.DirectorySeparatorChar),
                new DirectoryInfo(user.AppDataDir.TrimEnd('\\', '/')).Name, "config.xml");
            Assert.Contains("mine", File.ReadAllText(userConfig));
            // The machine config must stay unchanged, so the user value shadows it rather than
            // replacing it.
            Assert.DoesNotContain("mine", File.ReadAllText(Path.Combine(TestInstall.Dir, "ProgramData", "config.xml")));
        }

        [Fact]
        public void ExportRetagsPasswordsAndImportMakesThemReadableAgain()
        {
            RoboConfigManager<RoboXMLConfig> registry = new RoboConfigManager<RoboXMLConfig>(AppName);
            registry.WritePassword("", @"Sites\Main\Password", "pw1");
            registry.Write(@"Sites\Main\Host", "ftp.test");

            XmlDocument encrypted = new XmlDocument();
            // Export returns a file path; without decryption each password keeps an ENCRYPTED_PW
            // type, and the export also records an ExpInstallDir element under the root.
            encrypted.Load(registry.LMConfig.Export(false));
            Assert.Equal("ENCRYPTED_PW", ((XmlElement)encrypted.SelectSingleNode("//Sites/Main/Password")).GetAttribute("type"));
            Assert.NotNull(encrypted.SelectSingleNode("/Robo-FTP_Server/ExpInstallDir"));

            // With decryption the password is retagged DECRYPTED_PW and its plain text sits in the
            // value attribute.
            string plainFile = registry.LMConfig.Export(true);
            XmlDocument plain = new XmlDocument();
            plain.Load(plainFile);
            XmlElement password = (XmlElement)plain.SelectSingleNode("//Sites/Main/Password");
            Assert.Equal("DECRYPTED_PW", password.GetAttribute("type"));
            Assert.Equal("pw1", password.GetAttribute("value"));

            string target = Path.Combine(TestInstall.NewFolder("import-target"), "config.xml");
            // The import goes into a config at a new folder, so nothing from the exporting store
            // can leak into the reads below.
            new RoboXMLConfig(target).Import(plainFile, new ImportSettingsResults());

            RoboXMLConfig imported = new RoboXMLConfig(target);
            Assert.Equal("pw1", imported.ReadPassword("", @"Sites\Main\Password"));
            Assert.Equal("ftp.test", imported.Read<string>(@"Sites\Main\Host"));
            // The imported password reads back as pw1 but its plain text is absent from the file,
            // so import stores it encrypted again.
            Assert.DoesNotContain("pw1", File.ReadAllText(target));
        }

        [Fact]
        public void OlderVersionsAreFoundOnlyWhenInstalledAndTheirSettingsImported()
        {
            RoboConfigManager<RoboXMLConfig> registry = new RoboConfigManager<RoboXMLConfig>(AppName);
            // The key is removed first so the checks below see no installed older version; the
            // false argument keeps a missing key from throwing.
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Robo-FTP Server 3.4", false);
            Assert.Empty(registry.InitVersions(ConfigScope.Machine));
            ImportSettingsResults none;
            // With nothing installed, ImportVersion still returns and reports the failure in
            // m_Failures instead of throwing.
            registry.ImportVersion("Robo-FTP Server 3.4(All Users)", out none);
            Assert.NotEmpty(none.m_Failures);

            string old = TestInstall.NewFolder("old-3.4");
            Directory.CreateDirectory(Path.Combine(old, "UserData"));
            Directory.CreateDirectory(Path.Combine(old, "ProgramData", "Scripts"));
            // A minimal old config holding one plain string value under Old, to be carried over by
            // the import.
            File.WriteAllText(Path.Combine(old, "ProgramData", "config.xml"),
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Robo-FTP_Server version=\"3.4.0\">"
                + "<Old><Greeting type=\"SZ\" value=\"kept\" /></Old></Robo-FTP_Server>");
            File.WriteAllText(Path.Combine(old, "ProgramData", "Scripts", "nightly.s"), "LOG \"x\"");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Robo-FTP Server 3.4"))
            {
                // InstallDir ends with a separator, matching how the value is stored in the other
                // test below.
                key.SetValue("InstallDir", old + Path.DirectorySeparatorChar);
            }
            try
            {
                string[] versions = registry.InitVersions(ConfigScope.Machine);
                // A machine-scope version is listed under its name followed by "(All Users)".
                Assert.Equal(new[] { "Robo-FTP Server 3.4(All Users)" }, versions);

                ImportSettingsResults results;
                registry.ImportVersion(versions[0], out results);

                Assert.Equal("kept", registry.Read<string>(@"Old\Greeting"));
                // Besides settings, the import copies the old ProgramData scripts into the current
                // install.
                Assert.True(File.Exists(Path.Combine(TestInstall.Dir, "ProgramData", "Scripts", "nightly.s")));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Robo-FTP Server 3.4", false);
            }
        }

        [Fact]
        public void AnOlderVersionsRegistryValuesAndWorkFlowIniArriveAsTheyWereStored()
        {
            RoboConfigManager<RoboXMLConfig> registry = new RoboConfigManager<RoboXMLConfig>(AppName);
            string oldDir = TestInstall.NewFolder("old-3.7");
            Directory.CreateDirectory(Path.Combine(oldDir, "WorkFlow", "ini"));
            File.WriteAllText(Path.Combine(oldDir, "WorkFlow", "ini", "jobs.ini"), "[jobs]");
            using (RegistryKey old = Registry.LocalMachine.CreateSubKey(@"Software\Robo-FTP 3.7"))
            {
                old.SetValue("InstallDir", oldDir + Path.DirectorySeparatorChar);
                // Three registry value kinds are stored: DWord, MultiString and Binary, each
                // checked below for how it arrives.
                old.CreateSubKey(@"ServicesDefined\nightly").SetValue("StartService", 1, RegistryValueKind.DWord);
                old.CreateSubKey("FTP").SetValue("Hosts", new[] { "one", "two" }, RegistryValueKind.MultiString);
                old.CreateSubKey("FTP").SetValue("ProxyPassword", new byte[] { 1, 2, 3 }, RegistryValueKind.Binary);
            }
            try
            {
                ImportSettingsResults results;
                registry.ImportVersion(registry.InitVersions(ConfigScope.Machine).Single(), out results);

                // The DWord arrives as an unsigned 1, and the same value also reads as true
                // through the defaulted bool overload.
                Assert.Equal(1u, registry.Read<object>(@"ServicesDefined\nightly\StartService"));
                Assert.True(registry.Read(@"ServicesDefined\nightly\StartService", false));
                Assert.Equal(new[] { "one", "two" }, registry.Read<string[]>(@"FTP\Hosts"));
                // A password that cannot be decrypted here is kept as it was stored.
                Assert.Equal(new byte[] { 1, 2, 3 }, registry.Read<byte[]>(@"FTP\ProxyPassword"));
                // Files under the old WorkFlow\ini folder are copied into the folder FWINIDir
                // names.
                Assert.Equal("[jobs]", File.ReadAllText(Path.Combine(registry.FWINIDir, "jobs.ini")));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Robo-FTP 3.7", false);
            }
        }

        [Fact]
        public void DebugLogsArePrunedAfterTheDaysTheLoggingTabStores()
        {
            IConfigManager registry = new RoboConfigManager<RoboXMLConfig>(AppName);
            // The retention is written under FTP as 10 days, the same place the logging tab keeps
            // it.
            registry.DescendPath("FTP", true).Write<int>("DebugLogPruneDays", 10);
            string system, user;
            ConfigHelpers.GetConfigPaths(out system, out user);
            // Both the user and system debug folders exist before Prune runs.
            Directory.CreateDirectory(Path.Combine(user, "Debug"));
            string debug = Path.Combine(system, "Debug");
            Directory.CreateDirectory(debug);
            // A log dated 5 days ago is inside the 10 days and must survive, while one dated 12
            // days ago is past them and must be removed.
            string recent = Path.Combine(debug, "RoboFTPServer_" + System.DateTime.Now.AddDays(-5).ToString("yyyy-MM-dd") + ".log");
            string old = Path.Combine(debug, "RoboFTPServer_" + System.DateTime.Now.AddDays(-12).ToString("yyyy-MM-dd") + ".log");
            File.WriteAllText(recent, "x");
            File.WriteAllText(old, "x");

            ConfigHelpers.Prune();

            Assert.True(File.Exists(recent));
            Assert.False(File.Exists(old));
        }
    }
}
