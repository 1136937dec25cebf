using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RoboServer.Tests
{
    /// <summary>
    /// The install folder ConfigHelpers falls back to when no install is registered: under the
    /// temp folder, which tests/run.sh makes new for each run.
    /// </summary>
    public static class TestInstall
    {
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "Robo-FTP Server 3.5");

        public static string NewFolder(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
