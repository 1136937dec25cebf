// Stands in for the client engine's automation object (ROBOFTPAUTOMATIONLib.Automate): one
// session with its variables and working folder. Commands are "SET name = value"; any other
// command is a script error named in %lasterrormsg. Calls made with no session open fail as a
// broken connection does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace ROBOFTPAUTOMATIONLib
{
    public class Automate : IAutomate
    {
        private const int SessionStarted = -1;
        private const int CommandDone = 0;
        private const int ScriptError = 1;
        private const int NotConnected = -2;
        private const int RPC_E_DISCONNECTED = unchecked((int)0x80010108);
        private const int HRESULT_PATH_NOT_FOUND = unchecked((int)0x80070003);

        private Dictionary<string, string> m_Variables;
        private string m_WorkingDir;

        /// <summary>
        /// The engine, both option sets and the command line are ignored and no engine process is
        /// started, whereas the real automation object launches the engine.
        /// </summary>
        public int RoboStartSession(string engine, int startOptions, int launchOptions, string commandLine)
        {
            m_Variables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            m_WorkingDir = Environment.CurrentDirectory;
            return SessionStarted;
        }

        public void RoboEndSession()
        {
            m_Variables = null;
            m_WorkingDir = null;
        }

        public void RoboGetVariable(string name, ref string value)
        {
            Session();
            string stored;
            if (m_Variables.TryGetValue(name, out stored))
            {
                value = stored;
            }
        }

        public void RoboSetVariable(string name, string value)
        {
            Session();
            m_Variables[name] = value;
        }

        /// <summary>
        /// A relative folder is taken from the current working folder.
        /// </summary>
        public void RoboSetWorkingDir(string dirName)
        {
            Session();
            string dir = Path.Combine(m_WorkingDir, dirName);
            if (!Directory.Exists(dir))
            {
                throw new COMException("The folder " + dir + " does not exist.", HRESULT_PATH_NOT_FOUND);
            }
            m_WorkingDir = Path.GetFullPath(dir);
        }

        public int RoboSendCommand(string command, int timeout)
        {
            if (m_Variables == null)
            {
                return NotConnected;
            }
            string[] words = command.Trim().Split(new[] { ' ' }, 2);
            int equals = words.Length > 1 ? words[1].IndexOf('=') : -1;
            if (!string.Equals(words[0], "SET", StringComparison.OrdinalIgnoreCase) || equals <= 0)
            {
                m_Variables["%lasterrormsg"] = "Unknown command: " + command.Trim();
                return ScriptError;
            }
            m_Variables[words[1].Substring(0, equals).Trim()] = words[1].Substring(equals + 1).Trim();
            return CommandDone;
        }

        private void Session()
        {
            if (m_Variables == null)
            {
                throw new COMException("No automation session is open.", RPC_E_DISCONNECTED);
            }
        }
    }
}
