using System;
using Common.Logging;
using System.Collections.Generic;
using System.Text;
using System.Web.Services.Protocols;
using System.Diagnostics;
using System.ServiceProcess;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace RoboLibrary
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name = "SubmitEvalExtensionRequestBinding", Namespace = "https://activation.example/activate_roboftp/")]
	public class SubmitEvalExtensionRequestBinding : System.Web.Services.Protocols.SoapHttpClientProtocol
	{

		private System.Threading.SendOrPostCallback SubmitEvalExtensionRequestOperationCompleted;

		public SubmitEvalExtensionRequestBinding()
		{
			this.Url = "https://activation.example/activate_roboftp/soap-service-new.php";
		}

		public event SubmitEvalExtensionRequestCompletedEventHandler SubmitEvalExtensionRequestCompleted;

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://activation.example/activate_roboftp/soap-service-new.php#SubmitEvalExtensio" +
			"nRequest", RequestElementName = "SubmitEvalExtensionRequestRequest", RequestNamespace = "https://activation.example/activate_roboftp/", ResponseNamespace = "https://activation.example/activate_roboftp/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Result")]
		public bool SubmitEvalExtensionRequest(string SiteCode, string Name, string Phone, string Email, string Company, string Details)
		{
			object[] results = this.Invoke("SubmitEvalExtensionRequest", new object[] {
                        SiteCode,
                        Name,
                        Phone,
                        Email,
                        Company,
                        Details});
			return ((bool)(results[0]));
		}

		public System.IAsyncResult BeginSubmitEvalExtensionRequest(string SiteCode, string Name, string Phone, string Email, string Company, string Details, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("SubmitEvalExtensionRequest", new object[] {
                        SiteCode,
                        Name,
                        Phone,
                        Email,
                        Company,
                        Details}, callback, asyncState);
		}

		public bool EndSubmitEvalExtensionRequest(System.IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return ((bool)(results[0]));
		}

		public void SubmitEvalExtensionRequestAsync(string SiteCode, string Name, string Phone, string Email, string Company, string Details)
		{
			this.SubmitEvalExtensionRequestAsync(SiteCode, Name, Phone, Email, Company, Details, null);
		}

		public void SubmitEvalExtensionRequestAsync(string SiteCode, string Name, string Phone, string Email, string Company, string Details, object userState)
		{
			if ((this.SubmitEvalExtensionRequestOperationCompleted == null))
			{
				this.SubmitEvalExtensionRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSubmitEvalExtensionRequestOperationCompleted);
			}
			this.InvokeAsync("SubmitEvalExtensionRequest", new object[] {
                        SiteCode,
                        Name,
                        Phone,
                        Email,
                        Company,
                        Details}, this.SubmitEvalExtensionRequestOperationCompleted, userState);
		}

		private void OnSubmitEvalExtensionRequestOperationCompleted(object arg)
		{
			if ((this.SubmitEvalExtensionRequestCompleted != null))
			{
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.SubmitEvalExtensionRequestCompleted(this, new SubmitEvalExtensionRequestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		new public void CancelAsync(object userState)
		{
			base.CancelAsync(userState);
		}
	}



	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name = "SubmitReauthRequestBinding", Namespace = "https://activation.example/activate_roboftp/")]
	public class SubmitReauthRequestBinding : System.Web.Services.Protocols.SoapHttpClientProtocol
	{

		private System.Threading.SendOrPostCallback SubmitReauthRequestOperationCompleted;

		public SubmitReauthRequestBinding()
		{
			this.Url = "https://activation.example/activate_roboftp/soap-service-new.php";
		}

		public event SubmitReauthRequestCompletedEventHandler SubmitReauthRequestCompleted;

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://activation.example/activate_roboftp/soap-service-new.php#SubmitReauthRe" +
			"quest", RequestElementName = "SubmitReauthRequestRequest", RequestNamespace = "https://activation.example/activate_roboftp/", ResponseNamespace = "https://activation.example/activate_roboftp/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Result")]
		public bool SubmitReauthRequest(string SerialNumber, string SiteCode, string Name, string Phone, string Email, string Company, string Details)
		{
			object[] results = this.Invoke("SubmitReauthRequest", new object[] {
                        SerialNumber,
                        SiteCode,
                        Name,
                        Phone,
                        Email,
                        Company,
                        Details});
			return ((bool)(results[0]));
		}

		public System.IAsyncResult BeginSubmitReauthRequest(string SerialNumber, string SiteCode, string Name, string Phone, string Email, string Company, string Details, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("SubmitReauthRequest", new object[] {
                        SerialNumber,
                        SiteCode,
                        Name,
                        Phone,
                        Email,
                        Company,
                        Details}, callback, asyncState);
		}

		public bool EndSubmitReauthRequest(System.IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return ((bool)(results[0]));
		}

		public void SubmitReauthRequestAsync(string SerialNumber, string SiteCode, string Name, string Phone, string Email, string Company, string Details)
		{
			this.SubmitReauthRequestAsync(SerialNumber, SiteCode, Name, Phone, Email, Company, Details, null);
		}

		public void SubmitReauthRequestAsync(string SerialNumber, string SiteCode, string Name, string Phone, string Email, string Company, string Details, object userState)
		{
			if ((this.SubmitReauthRequestOperationCompleted == null))
			{
				this.SubmitReauthRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSubmitReauthRequestOperationCompleted);
			}
			this.InvokeAsync("SubmitReauthRequest", new object[] {
                        SerialNumber,
                        SiteCode,
                        Name,
                        Phone,
                        Email,
                        Company,
                        Details}, this.SubmitReauthRequestOperationCompleted, userState);
		}

		private void OnSubmitReauthRequestOperationCompleted(object arg)
		{
			if ((this.SubmitReauthRequestCompleted != null))
			{
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.SubmitReauthRequestCompleted(this, new SubmitReauthRequestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		new public void CancelAsync(object userState)
		{
			base.CancelAsync(userState);
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class GetUnitsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
	{

		private object[] results;

		internal GetUnitsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
				base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public int Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((int)(this.results[0]));
			}
		}
	}

	public class RoboLicenseInternals
	{

		private static readonly string[] versions = {
            "3.11",	"3.10", "3.9",	"3.8", "3.7", "3.6",	"3.5", "3.4", "3.3", "3.2", "3.1", "3.0", "2.1"
		};

		public enum RoboActivationType
		{
			Unknown = -1,

			None = 0,

			Eval = 1,

			EvalExtension = 2,

			Standard = 3,

			XE = 4,

			Enterprise = 5,

			FirstAttemptToActivateFailed = 6,

			FirstTimeModeServerNeverActivated = 7,

			Time_Limited_Trial_Expired = 8
		}

		private const uint RTT_FLAG = 0x01020304;

		private const string c_strCurrentVersion = "3.11";
		private const string SCHEDULER_SERVICE_NAME = "Robo-FTP 3.11 Scheduler";

		private int m_nNumCopies;
		private uint m_nMaxInstances;
		private uint m_nOpLevel;
		private string m_strRemovalCode;

		private ILog logger = LogManager.GetLogger<RoboLicenseInternals>();

		private int m_nAuthResult = 1;
		private uint m_nNumDays = uint.MaxValue;
		private string m_strSiteCode = "";
		private string m_strVersion = c_strCurrentVersion;
		private string m_strSerialNumber = "*EVAL*";

		[DllImport("RoboFTPDLL.dll", EntryPoint = "LWSaveSiteKey", CharSet = CharSet.Ansi, ExactSpelling = false,
		CallingConvention = CallingConvention.Cdecl)]
		static extern int LWSaveSiteKey([MarshalAs(UnmanagedType.LPStr)] string szSiteKey, [MarshalAs(UnmanagedType.LPStr)] string szVersion);

		[DllImport("RoboFTPDLL.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern int LWKillLicense([MarshalAs(UnmanagedType.LPStr)] StringBuilder szRemovalCode, [MarshalAs(UnmanagedType.LPStr)] string szVersion);

		[DllImport("RoboFTPDLL.dll", EntryPoint = "LWGetLicenseDetails", CharSet = CharSet.Ansi, ExactSpelling = false,
		CallingConvention = CallingConvention.Cdecl)]
		static extern int LWGetLicenseDetails(


		[In, Out, MarshalAs(UnmanagedType.LPStr)]
                    StringBuilder szSiteCode,

		[In, Out, MarshalAs(UnmanagedType.LPStr)]
                    StringBuilder szSerialNumber,

		[In, Out, MarshalAs(UnmanagedType.LPStr)]
                    StringBuilder szRemovalCode,

				[Out] out uint nNumDays,

				[Out] out int nNumCopies,

				[Out] out uint nMaxInstances,

		[Out]
					out uint nOpLevel,

		[In, MarshalAs(UnmanagedType.LPStr)]
                    string szVersion);

		[DllImport("RoboFTPDLL.dll", EntryPoint = "SetSerialNumber", CharSet = CharSet.Ansi, ExactSpelling = false,
		CallingConvention = CallingConvention.Cdecl)]
		static extern bool SetSerialNumber([MarshalAs(UnmanagedType.LPStr)] string strSerialNumber, [MarshalAs(UnmanagedType.LPStr)] string strVersion);

		[DllImport("RoboFTPDLL.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern int DeleteRemovalCode([MarshalAs(UnmanagedType.LPStr)] string strVersion);

		[DllImport("RoboFTPDLL.dll", EntryPoint = "GetCurrentVersion", CharSet = CharSet.Ansi, ExactSpelling = false,
		CallingConvention = CallingConvention.Cdecl)]
		public static extern void GetCurrentVersion([In, Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder szCurrentVersion);

		[DllImport("RoboFTPDLL.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public static extern bool LWAreSiteCodePathsWritable();

		// this is public to refresh license status
		public void ResetLicenseData()
		{
			StringBuilder szSiteCode = new StringBuilder(256);
			StringBuilder szSerialNumber = new StringBuilder(128);
			StringBuilder szRemovalCode = new StringBuilder(256);
			this.m_nAuthResult = LWGetLicenseDetails(szSiteCode, szSerialNumber, szRemovalCode, out this.m_nNumDays, out this.m_nNumCopies, out this.m_nMaxInstances, out this.m_nOpLevel, this.m_strVersion);

			this.m_strSiteCode = szSiteCode.ToString();
			this.m_strSerialNumber = szSerialNumber.ToString();
			this.m_strRemovalCode = szRemovalCode.ToString();
		}

		public RoboLicenseInternals()
		{
			this.m_strVersion = CurrentVersion;
			this.ResetLicenseData();
		}

		public RoboLicenseInternals(string strVersion)
		{
			this.m_strVersion = strVersion;
			this.ResetLicenseData();
		}

		public string SiteCode
		{
			get { return this.m_strSiteCode; }
		}

		public uint MaxInstances
		{
			get { return this.m_nMaxInstances; }
		}

		public string SerialNumber
		{
			get { return this.m_strSerialNumber; }
			set
			{
				if (value != this.m_strSerialNumber)
				{
					if (SetSerialNumber(value, m_strVersion))
					{
						this.m_strSerialNumber = value;
					}
					else
					{
						throw new Exception("Could not set serial number");
					}
				}
			}
		}

		public int CurrentInstances
		{
			get { return this.m_nNumCopies; }
		}

		public uint DaysLeft
		{
			get
			{
				uint nNumDaysLeft = this.m_nNumDays;
				return nNumDaysLeft;
			}
		}

		public int AuthResult
		{
			get { return this.m_nAuthResult; }
		}

		public string Version
		{
			get
			{
				if (this.m_strVersion == null)
					return CurrentVersion;

				return this.m_strVersion;
			}
		}

		public string ShortVersion
		{
			get
			{
				string strVersion = this.Version;
				int nShortVersionLen = IndexOfNth(strVersion, '.', 2);
				if (nShortVersionLen < 0)
					return strVersion;
				return strVersion.Substring(0, nShortVersionLen);
			}
		}

		private static int IndexOfNth(string str, char c, int n)
		{
			int nOffset = -1;
			for (int i = 0; i < n; ++i)
			{
				nOffset = str.IndexOf(c, nOffset + 1);
				if (nOffset == -1)
					break;
			}
			return nOffset;
		}

		public RoboActivationType ActivationType
		{
			get
			{
				if (this.m_nAuthResult != 0)
					return RoboActivationType.None;
				else if (this.m_nOpLevel == RTT_FLAG)
					return RoboActivationType.Eval;
				else if (this.m_nNumDays != 0)
					return RoboActivationType.EvalExtension;

				switch (this.MaxInstances)
				{
					case 16:
						return RoboActivationType.XE;
					case 31:
						return RoboActivationType.Enterprise;
					default:
						return RoboActivationType.Standard;
				}
			}
		}

		public string RemovalCode
		{
			get { return this.m_strRemovalCode; }
			set
			{
				if (value.Length > 0)
				{
					throw new NotSupportedException("Removal code may only be set to empty string");
				}
				DeleteRemovalCode(m_strVersion);
				this.m_strRemovalCode = "";
			}
		}

		public bool SaveSiteKey(string strSiteKey)
		{
			if (0 == LWSaveSiteKey(strSiteKey, this.m_strVersion))
			{
				RestartSchedulerService();
			}
			else
			{
				this.DeactivateLicense();
			}
			this.ResetLicenseData();
			return this.m_nAuthResult == 0;
		}

		public bool DeactivateLicense()
		{
			StringBuilder szRemovalCode = new StringBuilder(256);
			int nResult = LWKillLicense(szRemovalCode, this.m_strVersion);
			this.ResetLicenseData();
			if (nResult == 0)
			{
				this.m_strRemovalCode = szRemovalCode.ToString();
				RestartSchedulerService();
			}
			return nResult == 0;
		}

		public static List<RoboLicenseInternals> LicensedRoboVersions
		{
			get
			{
				List<RoboLicenseInternals> liLicenses = new List<RoboLicenseInternals>();
				foreach (string strVersion in versions)
				{
					RoboLicenseInternals license = new RoboLicenseInternals(strVersion);
					if (license.AuthResult == 0)
						liLicenses.Add(license);
				}
				return liLicenses;
			}
		}

		public static List<RoboLicenseInternals> VersionsWithRemovalCodes
		{
			get
			{
				List<RoboLicenseInternals> liLicenses = new List<RoboLicenseInternals>();
				foreach (string strVersion in versions)
				{
					RoboLicenseInternals license = new RoboLicenseInternals(strVersion);
					if (license.RemovalCode.Length > 0)
						liLicenses.Add(license);
				}
				return liLicenses;
			}
		}

		public static string CurrentVersion
		{
			get
			{
				StringBuilder szCurrentVersion = new StringBuilder(64);
				GetCurrentVersion(szCurrentVersion);
				return szCurrentVersion.ToString();
			}
		}

		private void RestartSchedulerService()
		{
			ServiceController schedulerService = null;
			try
			{
				schedulerService = new ServiceController(SCHEDULER_SERVICE_NAME);
				schedulerService.Refresh();
				if (schedulerService.Status == ServiceControllerStatus.Running)
				{
					schedulerService.Stop();
					schedulerService.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
					schedulerService.Start();
				}
			}
			catch
			{
			}
			finally
			{
				if (schedulerService != null)
					schedulerService.Close();
			}
		}
	}
}
