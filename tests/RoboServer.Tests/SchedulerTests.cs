/*
 * Exercises the scheduler through the client of an ExampleHost. A durable FrameWorkJob with a
 * nightly cron trigger is scheduled, listed, inspected and renamed through the proxy extensions,
 * licence refusals are checked, and jobs are carried through a settings archive. ExportArchive
 * writes an archive, and ArchivedJobs opens the scheduler database inside it.
 * ImportInAFreshProcess replays the import in a separate application domain, handing the archive
 * path in and the result strings out through domain data. All jobs and triggers live in group
 * "Default", the only group Jobs lists.
 */
using System;
using System.IO;
using System.Linq;
using Common.Logging;
using ICSharpCode.SharpZipLib.Zip;
using Quartz;
using Quartz.Impl.Matchers;
using RoboLibrary;
using RoboLibrary.Schedule;
using Xunit;

namespace RoboServer.Tests
{
    public class SchedulerTests
    {
        /// <summary>
        /// StoreDurably lets Quartz keep the job stored while it has no trigger.
        /// </summary>
        private static IJobDetail FrameWorkJob(string name)
        {
            return JobBuilder.Create<FrameWorkJob>().WithIdentity(name, "Default").StoreDurably().Build();
        }

        /// <summary>
        /// The trigger is named after the job, e.g. job "listed" gets "cron_listed" in the job's
        /// group; the Quartz cron fields second 0, minute 0, hour 2, any day fire it at 02:00:00
        /// daily.
        /// </summary>
        private static ITrigger Nightly(JobKey job)
        {
            return TriggerBuilder.Create().WithIdentity("cron_" + job.Name, job.Group).ForJob(job)
                .WithCronSchedule("0 0 2 * * ?").Build();
        }

        private static JobKey[] Jobs(IScheduler scheduler)
        {
            // Blocks on the asynchronous call; jobs in any group other than "Default" are not
            // returned.
            return scheduler.GetJobKeys(GroupMatcher<JobKey>.GroupEquals("Default")).GetAwaiter().GetResult().ToArray();
        }

        private static string ExportArchive()
        {
            // Each export goes to a new uniquely named folder, so archives of different tests
            // never overwrite one another.
            string archive = Path.Combine(TestInstall.NewFolder("scheduler-export"), "settings.sar");
            SettingsExporter.ExportAll(archive, false, "", new RoboConfigManager<RoboXMLConfig>("Robo-FTP_Server 3.4"), null,
                LogManager.GetLogger<SchedulerTests>(), false, true, false, true, false);
            return archive;
        }

        /// <summary>
        /// The jobs of the scheduler database an archive holds, read by a sandbox scheduler.
        /// </summary>
        private static JobKey[] ArchivedJobs(string archive)
        {
            // The archive's "ProgramData" entry is itself a zip; its SchedulerExport.sdf entry is
            // copied to a file of its own so a database provider can open it.
            string sdf = Path.Combine(TestInstall.NewFolder("scheduler-archive"), "SchedulerExport.sdf");
            using (ZipFile outer = new ZipFile(archive))
            {
                using (ZipFile inner = SettingsArchiveTests.ProgramData(outer))
                using (FileStream file = File.Create(sdf))
                {
                    // The file stream closes at the end of this using block, before the database
                    // is opened below, so the copy is complete and no longer held open.
                    inner.GetInputStream(inner.GetEntry("SchedulerExport.sdf")).CopyTo(file);
                }
            }
            // The SQL Server Compact 4.0 provider reads the copied file; the JobKey of each
            // returned entry is projected out.
            return ImportExport.GetDBSchedulerData("RoboExport", DataStore.SchedulerPrefix, "Data Source=" + sdf,
                "System.Data.SqlServerCe.4.0").Keys.Select(job => job.Key).ToArray();
        }

        /// <summary>
        /// A job added through the client must come back with its type and cron expression, its
        /// group must be listed, and it must have no history and not be running.
        /// </summary>
        [Fact]
        public void AClientListsAFrameWorkJobItAddedThroughTheProxyWithItsGroupsAndHistory()
        {
            using (new ExampleHost())
            {
                IScheduler scheduler = ExampleHost.Client();
                IJobDetail job = FrameWorkJob("listed");
                scheduler.ScheduleJob(job, Nightly(job.Key)).GetAwaiter().GetResult();

                Assert.Contains(job.Key, Jobs(scheduler));
                Assert.Equal(typeof(FrameWorkJob), scheduler.GetJobDetail(job.Key).GetAwaiter().GetResult().JobType);
                ICronTrigger trigger = (ICronTrigger)scheduler.GetTriggersOfJob(job.Key).GetAwaiter().GetResult().Single();
                Assert.Equal("0 0 2 * * ?", trigger.CronExpressionString);
                IRoboSchedulerExtensions extensions = RoboSchedulerProxyFactory.SchedulerExtensions;
                Assert.Contains("Default", extensions.GetGroups());
                Assert.Empty(extensions.JobHistory(job.Key));
                Assert.Equal(0, extensions.IsRunning(job.Key));

                // After the rename the old key is gone; DeleteJob returns true only when a job
                // with the given key existed, so the delete checks the new name and removes the
                // job.
                extensions.RenameJob(job.Key, new JobKey("renamed", "Default"));
                Assert.DoesNotContain(job.Key, Jobs(scheduler));
                Assert.True(scheduler.DeleteJob(new JobKey("renamed", "Default")).GetAwaiter().GetResult());
            }
        }

        /// <summary>
        /// Start and adding a RoboJob must both throw. ToString is searched because it includes the
        /// messages of inner exceptions.
        /// </summary>
        [Fact]
        public void RemoteStartAndAddingARoboJobAreRefusedByTheLicence()
        {
            using (new ExampleHost())
            {
                IScheduler scheduler = ExampleHost.Client();

                Exception start = Assert.ThrowsAny<Exception>(() => scheduler.Start().GetAwaiter().GetResult());
                Assert.Contains("License not valid, Scheduler can't start", start.ToString());
                Assert.False(scheduler.IsStarted);
                IJobDetail roboJob = JobBuilder.Create<RoboJob>().WithIdentity("robo", "Default").StoreDurably().Build();
                Exception add = Assert.ThrowsAny<Exception>(() => scheduler.AddJob(roboJob, true).GetAwaiter().GetResult());
                Assert.Contains("License not valid, Add job denied", add.ToString());
                Assert.DoesNotContain(roboJob.Key, Jobs(scheduler));
            }
        }

        /// <summary>
        /// Imports an archive as a process that has not reached the scheduler yet does: in an
        /// application domain of its own. Returns the imported jobs, or the import's failures.
        /// </summary>
        private static string[] ImportInAFreshProcess(string archive)
        {
            // The domain's base is the test assembly's folder so it loads the same assemblies. The
            // path and the result array cross over through SetData and GetData, and the domain is
            // unloaded even when the import throws.
            AppDomain domain = AppDomain.CreateDomain("import", null,
                new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(SchedulerTests).Assembly.Location) });
            try
            {
                domain.SetData("archive", archive);
                domain.DoCallBack(ImportArchive);
                return (string[])domain.GetData("imported");
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Runs inside the import domain. When importedJobs is null, the failures come back
        /// instead, each as "key: value", so a failed import shows its reasons in the assertion
        /// that then misses the job.
        /// </summary>
        private static void ImportArchive()
        {
            ImportSettingsFileCore core = new ImportSettingsFileCore((string)AppDomain.CurrentDomain.GetData("archive"),
                new RoboConfigManager<RoboXMLConfig>("Robo-FTP_Server 3.4"), "", ImportDestination.ToThisVersionKeepName, null);
            core.Import();
            ImportSettingsResults results = core.ImportSettingsResults;
            AppDomain.CurrentDomain.SetData("imported", results.importedJobs == null
                ? results.m_Failures.Select(failure => failure.Key + ": " + failure.Value).ToArray()
                : results.importedJobs.Select(key => key.ToString()).ToArray());
        }

        private static void AssertImportedPaused(IScheduler scheduler, JobKey job, string[] imported)
        {
            // Imported entries are JobKey strings, which in Quartz read as group and name joined
            // by a dot, e.g. "Default.archived".
            Assert.Contains(job.ToString(), imported);
            // Single fails on zero triggers or more than one; the trigger must come back paused,
            // then the job is deleted.
            ITrigger trigger = scheduler.GetTriggersOfJob(job).GetAwaiter().GetResult().Single();
            Assert.Equal(TriggerState.Paused, scheduler.GetTriggerState(trigger.Key).GetAwaiter().GetResult());
            scheduler.DeleteJob(job).GetAwaiter().GetResult();
        }

        [Fact]
        public void ASettingsArchiveExportedWithTheSchedulerHoldsItsJobsAndAFreshProcessImportsThemBack()
        {
            using (new ExampleHost())
            {
                IScheduler scheduler = ExampleHost.Client();
                IJobDetail job = FrameWorkJob("archived");
                scheduler.ScheduleJob(job, Nightly(job.Key)).GetAwaiter().GetResult();

                string archive = ExportArchive();
                Assert.Contains(job.Key, ArchivedJobs(archive));
                // The live job is deleted before the import, so finding it afterwards shows the
                // import recreated it.
                scheduler.DeleteJob(job.Key).GetAwaiter().GetResult();

                AssertImportedPaused(scheduler, job.Key, ImportInAFreshProcess(archive));
            }
        }

        [Fact]
        public void WithTheSchedulerServiceGoneAFreshProcessImportsTheJobsIntoTheSchedulerDatabase()
        {
            IJobDetail job = FrameWorkJob("offline-import");
            string archive;
            using (new ExampleHost())
            {
                IScheduler scheduler = ExampleHost.Client();
                scheduler.ScheduleJob(job, Nightly(job.Key)).GetAwaiter().GetResult();
                archive = ExportArchive();
                scheduler.DeleteJob(job.Key).GetAwaiter().GetResult();
            }

            // The import runs between the two host scopes, while no host exists.
            string[] imported = ImportInAFreshProcess(archive);

            using (new ExampleHost())
            {
                AssertImportedPaused(ExampleHost.Client(), job.Key, imported);
            }
        }

        [Fact]
        public void WithTheSchedulerServiceGoneTheExportReadsTheJobsThroughASandboxScheduler()
        {
            IJobDetail job = FrameWorkJob("offline");
            using (new ExampleHost())
            {
                // The host is disposed before the export, so the archive is made with no host
                // running.
                ExampleHost.Client().ScheduleJob(job, Nightly(job.Key)).GetAwaiter().GetResult();
            }

            Assert.Contains(job.Key, ArchivedJobs(ExportArchive()));
        }
    }
}
