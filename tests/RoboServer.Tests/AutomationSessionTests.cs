/*
 * Takes one automation session from creation to its end. A working folder that exists gives 0 and
 * a missing one gives 3. A variable that was set reads back, and one that was never set gives the
 * fallback. An unrecognised script command throws with its own text, and once the session has
 * ended a command fails with an error ending in -2.
 */
using System;
using System.IO;
using RoboLibrary;
using Xunit;

namespace RoboServer.Tests
{
    public class AutomationSessionTests
    {
        [Fact]
        public void ASessionSetsAndReadsVariablesAndRefusesCommandsOnceEnded()
        {
            IAutomateSessionManager session = new IAutomateSessionManager();
            string folder = TestInstall.NewFolder("automation");

            Assert.True(session.RoboCreateSession());
            Assert.Equal(0, session.RoboSetWorkingDir(folder));
            Assert.Equal(3, session.RoboSetWorkingDir(Path.Combine(folder, "missing")));
            session.RoboSetVariable("partner", "acme");
            Assert.Equal("acme", session.RoboGetVariable("partner", null));
            Assert.Equal("unset", session.RoboGetVariable("batch", "unset"));
            // Assert.Throws matches the exact type, so these checks pass only while RoboRunCommand
            // throws a plain Exception; a subclass would fail the test.
            Exception script = Assert.Throws<Exception>(() => session.RoboRunCommand("SEND report.txt", true, 10));
            Assert.Equal("Unknown command: SEND report.txt", script.Message);

            session.RoboEndSession();
            Exception ended = Assert.Throws<Exception>(() => session.RoboRunCommand("SET partner = acme", true, 10));
            Assert.EndsWith("Automation Error -2", ended.Message);
        }
    }
}
