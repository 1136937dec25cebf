// Stands in for the client engine's automation interface (ROBOFTPAUTOMATIONLib.IAutomate): the
// members IAutomateSessionManager calls.
namespace ROBOFTPAUTOMATIONLib
{
    public interface IAutomate
    {
        int RoboStartSession(string engine, int startOptions, int launchOptions, string commandLine);
        void RoboEndSession();
        void RoboGetVariable(string name, ref string value);
        void RoboSetVariable(string name, string value);
        void RoboSetWorkingDir(string dirName);
        int RoboSendCommand(string command, int timeout);
    }
}
