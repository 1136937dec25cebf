/*
 * Round-trips a settings archive. A registry value, a stored password, a script and a PGP keyring
 * are written into the install, exported, checked in the archive's inner ProgramData zip, wiped
 * and imported back. A second export with other flags must carry the keyrings but not the script.
 * ProgramData, which opens that inner zip, is shared with the scheduler tests.
 */
using System.Collections.Generic;
using System.IO;
using Common.Logging;
using ICSharpCode.SharpZipLib.Zip;
using RoboLibrary;
using SBPGPKeys;
using Xunit;

namespace RoboServer.Tests
{
    public class SettingsArchiveTests
    {
        private const string AppName = "Robo-FTP_Server 3.4";

        private static List<string> EntryNames(ZipFile zip)
        {
            List<string> names = new List<string>();
            foreach (ZipEntry entry in zip)
                names.Add(entry.Name);
            return names;
        }

        /// <summary>
        /// The archive's inner zip of the install's ProgramData folder.
        /// </summary>
        public static ZipFile ProgramData(ZipFile outer)
        {
            // The inner zip is copied whole into memory, so it stays readable after the outer
            // archive is closed; the caller disposes the returned ZipFile.
            MemoryStream programData = new MemoryStream();
            outer.GetInputStream(outer.GetEntry("ProgramData")).CopyTo(programData);
            return new ZipFile(programData);
        }

        [Fact]
        public void ExportAllArchiveIsImportedBackIntoAWipedInstall()
        {
            RoboConfigManager<RoboXMLConfig> registry = new RoboConfigManager<RoboXMLConfig>(AppName);
            registry.Write(@"Archive\Banner", "hello");
            registry.WritePassword("", @"Archive\Password", "zip-pw");
            string script = registry.GetSystemFilePath("Scripts", "upload.s");
            File.WriteAllText(script, "SENDFILE \"*\"");
            string publicRing = registry.GetSystemFilePath("PGP Keys", "Robo-FTP.pkr");
            string secretRing = registry.GetSystemFilePath("PGP Keys", "Robo-FTP.skr");
            TElPGPSecretKey key = new TElPGPSecretKey();
            key.Generate("ring-pw", 1024, 1, "Archive <archive@test>", false, 0);
            TElPGPKeyring keyring = new TElPGPKeyring();
            keyring.AddSecretKey(key);
            keyring.Save(publicRing, secretRing, false);
            string archive = Path.Combine(TestInstall.NewFolder("archive"), "settings.sar");

            // The flags are passed as they stand; the archive goes to a fresh unique folder.
            SettingsExporter.ExportAll(archive, false, "", registry, null, LogManager.GetLogger<SettingsArchiveTests>(),
                false, true, true, false, true);

            using (ZipFile outer = new ZipFile(archive))
            {
                Assert.Contains("version.txt", EntryNames(outer));
                Assert.Contains("ProgramData", EntryNames(outer));
                using (ZipFile inner = ProgramData(outer))
                {
                    List<string> names = EntryNames(inner);
                    Assert.Contains("export.xml", names);
                    Assert.Contains("Scripts/upload.s", names);
                    // The rings enter the archive as Export.pkr and Export.skr rather than their
                    // installed names, yet the import below must restore them to the installed
                    // paths.
                    Assert.Contains("PGP Keys/Export.pkr", names);
                    Assert.Contains("PGP Keys/Export.skr", names);
                }
            }

            string keysOnly = Path.Combine(TestInstall.NewFolder("archive"), "keys.sar");
            // This export differs only in its flags and must hold the keyrings without the script.
            SettingsExporter.ExportAll(keysOnly, false, "", registry, null, LogManager.GetLogger<SettingsArchiveTests>(),
                false, false, true, false, false);
            using (ZipFile outer = new ZipFile(keysOnly))
            using (ZipFile inner = ProgramData(outer))
            {
                List<string> names = EntryNames(inner);
                Assert.Contains("PGP Keys/Export.pkr", names);
                Assert.Contains("PGP Keys/Export.skr", names);
                Assert.DoesNotContain("Scripts/upload.s", names);
            }

            // The config is wiped and the files are deleted first, so each restored value below
            // can only come from the archive; the empty banner read confirms the wipe.
            RoboXMLConfig.ResetConfig();
            File.Delete(script);
            File.Delete(publicRing);
            File.Delete(secretRing);
            Assert.Equal("", registry.Read<string>(@"Archive\Banner", ""));

            ImportSettingsFileCore core = new ImportSettingsFileCore(archive, registry, "", ImportDestination.ToThisVersionKeepName, null);
            Assert.True(core.Import());

            Assert.Equal("hello", registry.Read<string>(@"Archive\Banner"));
            Assert.Equal("zip-pw", registry.ReadPassword("", @"Archive\Password"));
            Assert.Equal("SENDFILE \"*\"", File.ReadAllText(script));
            TElPGPKeyring restored = new TElPGPKeyring();
            restored.Load(publicRing, secretRing, true);
            Assert.Equal(1, restored.SecretCount);
            // The one restored secret key must carry the fingerprint of the key generated above.
            Assert.Equal(key.PublicKey.KeyFP(), restored.get_PublicKeys(0).KeyFP());
        }
    }
}
