// Stands in for the client engine's automation constants (ROBOFTPAUTOMATIONLib.EAutomateLib):
// how a session is started.
namespace ROBOFTPAUTOMATIONLib
{
    public enum EAutomateLib
    {
        rsoFromWeb = 1,
        rlsDontPromptAtStart = 2
    }
}
