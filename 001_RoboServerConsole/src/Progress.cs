using RoboLibrary;

namespace RoboServerConsole
{
    /// <summary>
    /// The status dialog shown while the servers start; the starting worker sets Status and
    /// closes it.
    /// </summary>
    public class Progress : ProgressBarForm
    {
        public Progress()
            : base("Robo-FTP Server Console", null)
        {
        }
    }
}
