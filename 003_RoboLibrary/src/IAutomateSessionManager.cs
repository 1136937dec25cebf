using System;
using System.Runtime.InteropServices;
using Common.Logging;

namespace RoboLibrary
{
// This class manages a shared connection to RoboAutomate
// It supports only a singleton session although this could be extended to multiple sessions
public class IAutomateSessionManager
{

	private ROBOFTPAUTOMATIONLib.IAutomate s_robo;

	// Create new session
	public bool RoboCreateSession()
	{
		//If there is an old session, kill it first
		RoboEndSession();

		// Create session

		s_robo = new ROBOFTPAUTOMATIONLib.Automate();
		// Only -1 means the session started. Any other result clears s_robo, and the calls that
		// use it then throw NullReferenceException until a session starts.
		int n =  s_robo.RoboStartSession("",(int)ROBOFTPAUTOMATIONLib.EAutomateLib.rsoFromWeb, (int)ROBOFTPAUTOMATIONLib.EAutomateLib.rlsDontPromptAtStart, "-m -h");
		if(n == -1)
			return true;
		else
		{
			s_robo = null;
			return false;
		}
	}

	public void RoboEndSession()
	{
		if(s_robo != null)
		{
			s_robo.RoboEndSession();
		}
	}
	public string RoboGetVariable(string strVarName, string strDefault) 
	{ 
		if(strDefault == null)
			strDefault = "";
		s_robo.RoboGetVariable(strVarName, ref strDefault);
		return strDefault;
	}
		

	public void RoboSetVariable(string strVarName, string strValue) 
	{
		s_robo.RoboSetVariable(strVarName, strValue);
	}

	public int RoboSetWorkingDir(string dirName)
	{
		try
		{
			s_robo.RoboSetWorkingDir(dirName);
			return 0;
		}
		catch (COMException e)
		{
			// Keeps the low 16 bits of the HRESULT, so 0x80070005 gives 5. A result of 0 means
			// success.
			return e.ErrorCode & 0xFFFF;
		}
	}
	public int RoboRunCommand(string strCommand, bool bThrow, int timeout)
	{
		int nError = s_robo.RoboSendCommand(strCommand, timeout);

		// -5 is a timeout, below -1 is a communication error, and above 0 is a script error; -1
		// and 0 pass. Codes are returned as they are when bThrow is false.
		if(nError == -5)
		{
			// timed out
			if(bThrow)
				throw new Exception("Communication timed out");
		}
		else if(nError < -1)
		{
			// unexpected comm error
			if(bThrow)
				throw new Exception(String.Format("Unexpected Robo-FTP Automation Error {1}", strCommand, nError));
		}
		else if(nError > 0)
		{
			// script error, abort
			if(bThrow)
				throw new Exception(RoboGetVariable("%lasterrormsg", "Unknown Error!"));
		}
		return nError;
	}
}
}
