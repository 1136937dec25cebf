/*
 * Hosts the main administration window, which swaps one of nine page controls into its panel for
 * each tree selection, but only while the Windows service reports Running. On load, StartServers
 * runs bgStartServers_DoWork on a worker thread behind a modal progress dialog. The worker makes
 * sure the service is installed and running. It then either builds first-run FTP and SFTP server
 * entries, from a legacy INI file or from generated keys, a certificate and free ports, or offers
 * a one-time import from earlier versions. Worker errors collect in m_strBgThreadError and are
 * shown after the dialog closes. For non-normal licenses, a 2-second timer handles settings-import
 * request files.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.DirectoryServices;
using System.Drawing;
using System.IO;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Windows.Forms;

using Common.Logging;
using Microsoft.Win32;

using RoboLibrary;

using BlackBoxSBUtils = SBUtils;
using BlackBoxSBX509 = SBX509;
using BlackBoxSBAlgorithmIdentifier = SBAlgorithmIdentifier;
using BlackBoxSBSSHKeyStorage = SBSSHKeyStorage;
using BlackBoxSBX509Ex = SBX509Ex;

namespace RoboServerConsole
{
    public partial class MainForm : Form
    {
         /// <summary>
         /// Window class style bit (CS_NOCLOSE) that CreateParams ORs in. It disables the title-bar
         /// close button and the Close item of the system menu, so the window is normally closed
         /// through the Exit menu items.
         /// </summary>
         private const Int32 CP_NOCLOSE_BUTTON = 0x200;

        /// <summary>
        /// Expected from the first LookupAccountName call in GrantLogonAsService, which passes a
        /// null SID buffer and zero sizes to learn how much to allocate.
        /// </summary>
        private const int ERROR_INSUFFICIENT_BUFFER = 122; //  The data area passed to a system call is too small.
        /// <summary>
        /// Also accepted by GrantLogonAsService as a signal to retry the lookup with buffers of the
        /// reported sizes.
        /// </summary>
        private const int ERROR_INVALID_FLAGS = 0x3EC; // Invalid flags.
        private const int ERROR_ACCESS_DENIED = 5;

        /// <summary>
        /// Mirrors the native TCP_TABLE_CLASS values 0 through 8, so the member order must not
        /// change. PortInUse passes TCP_TABLE_OWNER_PID_ALL (5) to get every IPv4 row together with
        /// its owning process id.
        /// </summary>
        public enum TCP_TABLE_CLASS : int
        {
            TCP_TABLE_BASIC_LISTENER,
            TCP_TABLE_BASIC_CONNECTIONS,
            TCP_TABLE_BASIC_ALL,
            TCP_TABLE_OWNER_PID_LISTENER,
            TCP_TABLE_OWNER_PID_CONNECTIONS,
            TCP_TABLE_OWNER_PID_ALL,
            TCP_TABLE_OWNER_MODULE_LISTENER,
            TCP_TABLE_OWNER_MODULE_CONNECTIONS,
            TCP_TABLE_OWNER_MODULE_ALL
        }

        // GetExtendedTcpTable has the declaration below
        [StructLayout(LayoutKind.Sequential)]
        public struct MIB_TCPROW_OWNER_PID
        {
            /// <summary>
            /// The native state DWORD is read straight into TcpState, whose values line up with the
            /// MIB_TCP_STATE numbering (Closed = 1, Listen = 2, and so on).
            /// </summary>
            public TcpState dwState;
            /// <summary>
            /// IPv4 address in network byte order as stored by the stack. PortInUse passes this
            /// uint directly to IPEndPoint, whose long constructor expects the address in that same
            /// memory layout on a little-endian machine.
            /// </summary>
            public uint dwLocalAddr;
            /// <summary>
            /// The port DWORD is split into four bytes so it can be reassembled without depending
            /// on host byte order. The port sits in the first two bytes, high byte first.
            /// </summary>
            public byte dwLocalPort1;
            public byte dwLocalPort2;
            public byte dwLocalPort3;
            public byte dwLocalPort4;
            /// <summary>
            /// The remote endpoint has the same layout as the local one; PortInUse does not read
            /// these fields.
            /// </summary>
            public uint dwRemoteAddr;
            public byte dwRemotePort1;
            public byte dwRemotePort2;
            public byte dwRemotePort3;
            public byte dwRemotePort4;
            /// <summary>
            /// Process id that owns the socket; this is the value PortInUse returns on a match.
            /// </summary>
            public int dwOwningPid;
        }

        /// <summary>
        /// Header of the buffer filled by GetExtendedTcpTable: a row count followed by that many
        /// rows back to back. Only the first row is declared here; PortInUse reaches later rows by
        /// stepping a pointer by Marshal.SizeOf(MIB_TCPROW_OWNER_PID).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MIB_TCPTABLE_OWNER_PID
        {
            /// <summary>
            /// Specifies the number of entries in the table.
            /// </summary>
            public UInt32 dwNumEntries;

            /// <summary>
            /// A MIB_TCPROW_OWNER_PID structure.
            /// </summary>
            public MIB_TCPROW_OWNER_PID table;
        }

        /// <summary>
        /// Fills pTcpTable with the TCP table of the requested class and returns 0. When the buffer
        /// is missing or too small, it instead writes the required byte count into pdwSize and
        /// returns a nonzero error. ulAf 2 selects IPv4 (AF_INET).
        /// </summary>
        [DllImport("iphlpapi.dll", SetLastError = true)]
        public static extern uint GetExtendedTcpTable(IntPtr pTcpTable,
             ref int pdwSize, bool bOrder, int ulAf, TCP_TABLE_CLASS TableClass,
             int Reserved);

        /// <summary>
        /// Returns the process id owning a TCP row whose local address and port both match. It
        /// returns 0 when no row matches or the size query itself returns 0, and -1 when anything
        /// throws. It uses the two-call pattern: a null buffer to learn the size, then an
        /// allocation of that size and a second call. Callers in this file treat any nonzero value,
        /// including -1, as a port that is taken.
        /// </summary>
        public int PortInUse(String addr, int port)
        {
            int nRetVal = 0;

            try
            {
                // Starts as IntPtr.Zero so the first call only reports the needed size. It also
                // lets the free below be skipped if allocation never happened.
                IntPtr ptrTable = IntPtr.Zero;
                int nBytes = 0;

                // Determine size needed
                if (GetExtendedTcpTable(ptrTable, ref nBytes, true, 2, TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_ALL, 0) != 0)
                {
                    // This inner try lets the allocated buffer reach the FreeHGlobal below even
                    // when parsing or marshaling throws, because its catch does not return.
                    try
                    {
                        MIB_TCPTABLE_OWNER_PID tcpRecordsTable;
                        MIB_TCPROW_OWNER_PID currentTcpRow;

                        IntPtr rowOffset;
                        int currLocalPort;
                        long localIP;
                        IPEndPoint localIpEndPoint;
                        // Parsed before allocation, so an address that doesn't parse throws here
                        // and the method returns -1 with nothing allocated.
                        IPAddress ipAddr = IPAddress.Parse(addr);

                        // nBytes now holds the size the first call reported; the second call may
                        // update it again.
                        ptrTable = Marshal.AllocHGlobal(nBytes);
                        // A nonzero result from this second call, for example when the table grew
                        // between calls, leaves nRetVal at 0.
                        if (GetExtendedTcpTable(ptrTable, ref nBytes, true, 2, TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_ALL, 0) == 0)
                        {
                            // Reads the header. Its table field is the first row, but that row is
                            // re-read below from an explicit offset.
                            tcpRecordsTable = (MIB_TCPTABLE_OWNER_PID)Marshal.PtrToStructure(ptrTable, typeof(MIB_TCPTABLE_OWNER_PID));
                            // The first row starts right after the 4-byte dwNumEntries count,
                            // which is exactly what this offset adds.
                            rowOffset = (IntPtr)((long)ptrTable + Marshal.SizeOf(tcpRecordsTable.dwNumEntries));
                            currentTcpRow = (MIB_TCPROW_OWNER_PID)Marshal.PtrToStructure(rowOffset, typeof(MIB_TCPROW_OWNER_PID));

                            for (int i = 0; i < (long)tcpRecordsTable.dwNumEntries; i++)
                            {
                                localIP = currentTcpRow.dwLocalAddr;
                                // Rebuilds the port from the network-order bytes. Port 21 arrives
                                // as bytes 0x00, 0x15, 0, 0, giving (0 << 8) + 21 + 0 + 0 = 21.
                                // Port 990 arrives as 0x03, 0xDE, giving 768 + 222 = 990. The
                                // upper two bytes are zero for real ports, so their shifted terms
                                // add nothing.
                                currLocalPort = (currentTcpRow.dwLocalPort1 << 8) + currentTcpRow.dwLocalPort2 + (currentTcpRow.dwLocalPort3 << 24) + (currentTcpRow.dwLocalPort4 << 16);
                                localIpEndPoint = new IPEndPoint(localIP, currLocalPort);
                                // Compares the dotted string forms, so the match is exact: a row
                                // on the same port but bound to a different address does not
                                // count.
                                if ((localIpEndPoint.Address.ToString() == ipAddr.ToString()) && (localIpEndPoint.Port == port))
                                {
                                    // The first match wins and the loop stops, so the earliest
                                    // matching row in table order decides the result.
                                    nRetVal = currentTcpRow.dwOwningPid;
                                    break;
                                }
                                // Advances by the size of one row to reach the next entry.
                                rowOffset = (IntPtr)((long)rowOffset + Marshal.SizeOf(typeof(MIB_TCPROW_OWNER_PID)));
                                currentTcpRow =
                                    (MIB_TCPROW_OWNER_PID)
                                        Marshal.PtrToStructure(rowOffset, typeof (MIB_TCPROW_OWNER_PID));
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any parse or marshaling failure reports -1, which stays distinct from
                        // the 0 that means no match.
                        nRetVal = -1;
                    }
                    // Free the Memory
                    if (ptrTable != IntPtr.Zero)
                    {
                        // Frees the unmanaged table on both the normal and the exception paths of
                        // the inner try.
                        Marshal.FreeHGlobal(ptrTable);
                    }
                }
            }
            catch (Exception ex)
            {
                // The outer catch covers failures of the size query itself, such as the native
                // library or entry point failing to load.
                nRetVal = -1;

            }
            return nRetVal;
        }

        #region Account rights

        /// <summary>
        /// Native SID_NAME_USE numbering starts at 1, so SidTypeUser is set explicitly and the rest
        /// follow in order. GrantLogonAsService only passes a variable of this type for
        /// LookupAccountName to fill.
        /// </summary>
        enum SID_NAME_USE
        {
            SidTypeUser = 1,
            SidTypeGroup,
            SidTypeDomain,
            SidTypeAlias,
            SidTypeWellKnownGroup,
            SidTypeDeletedAccount,
            SidTypeInvalid,
            SidTypeUnknown,
            SidTypeComputer
        }

        /// <summary>
        /// Access-right bits for LsaOpenPolicy, one bit per member. GrantLogonAsService ORs all 13
        /// together, which gives 0x1FFF.
        /// </summary>
        public enum LSA_AccessPolicy : long
        {
            POLICY_VIEW_LOCAL_INFORMATION = 0x00000001L,
            POLICY_VIEW_AUDIT_INFORMATION = 0x00000002L,
            POLICY_GET_PRIVATE_INFORMATION = 0x00000004L,
            POLICY_TRUST_ADMIN = 0x00000008L,
            POLICY_CREATE_ACCOUNT = 0x00000010L,
            POLICY_CREATE_SECRET = 0x00000020L,
            POLICY_CREATE_PRIVILEGE = 0x00000040L,
            POLICY_SET_DEFAULT_QUOTA_LIMITS = 0x00000080L,
            POLICY_SET_AUDIT_REQUIREMENTS = 0x00000100L,
            POLICY_AUDIT_LOG_ADMIN = 0x00000200L,
            POLICY_SERVER_ADMIN = 0x00000400L,
            POLICY_LOOKUP_NAMES = 0x00000800L,
            POLICY_NOTIFICATION = 0x00001000L
        }

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern void FreeSid(IntPtr pSid);

        /// <summary>
        /// Resolves an account name to its SID and domain. Called first with a null Sid and zero
        /// sizes, it fails and writes the needed SID byte count into cbsid and the domain length
        /// into cbdomainLength.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true, PreserveSig = true)]
        private static extern bool LookupAccountName(
            string lpSystemName, string lpAccountName,
            [MarshalAs(UnmanagedType.LPArray)] byte[] Sid,
            ref uint cbsid,
            StringBuilder domainName, ref uint cbdomainLength,
            ref SID_NAME_USE use);

        /// <summary>
        /// Opens a policy handle. A zero-filled SystemName targets the local machine, and
        /// ObjectAttributes is passed zero-filled. Returns an NTSTATUS, 0 on success, which
        /// LsaNtStatusToWinError turns into a Win32 code.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, PreserveSig = true)]
        private static extern uint LsaOpenPolicy(
            ref LSA_UNICODE_STRING SystemName,
            ref LSA_OBJECT_ATTRIBUTES ObjectAttributes,
            uint DesiredAccess,
            out IntPtr PolicyHandle);

        /// <summary>
        /// Adds CountOfRights named user rights to the account identified by Sid and returns an
        /// NTSTATUS, 0 on success.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, PreserveSig = true)]
        private static extern uint LsaAddAccountRights(
            IntPtr PolicyHandle,
            [MarshalAs(UnmanagedType.LPArray)]
		    byte[] Sid,
            LSA_UNICODE_STRING[] UserRights,
            uint CountOfRights);

        /// <summary>
        /// Releases the handle from LsaOpenPolicy; GrantLogonAsService calls it only after a
        /// successful open.
        /// </summary>
        [DllImport("advapi32.dll")]
        private static extern uint LsaClose(IntPtr ObjectHandle);

        [DllImport("advapi32.dll")]
        private static extern uint LsaNtStatusToWinError(uint status);

        [DllImport("kernel32.dll")]
        private static extern uint GetLastError();

        /// <summary>
        /// Counted UTF-16 string used by LSA. Length and MaximumLength are byte counts, with Length
        /// excluding the terminator, and Buffer points to unmanaged memory.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_UNICODE_STRING
        {
            public UInt16 Length;
            public UInt16 MaximumLength;
            public IntPtr Buffer;
        }

        /// <summary>
        /// Passed to LsaOpenPolicy; GrantLogonAsService leaves every field at zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_OBJECT_ATTRIBUTES
        {
            public uint Length;
            public IntPtr RootDirectory;
            public LSA_UNICODE_STRING ObjectName;
            public uint Attributes;
            public IntPtr SecurityDescriptor;
            public IntPtr SecurityQualityOfService;
        }

        /// <summary>
        /// Grants strAccount the right to log on as a service in the local security policy. The SID
        /// comes from two LookupAccountName calls, a size query then a fill, and the right is added
        /// through an LSA policy handle that is closed afterwards. Every failure is logged as a
        /// warning and the method returns normally, so callers get no error signal.
        /// </summary>
        public void GrantLogonAsService(string strAccount)
        {
            string sysAccount = strAccount;
            if (strAccount.StartsWith(".\\"))
            {
                sysAccount = strAccount.Substring(2);
            }

            // A null SID and zero counts make the first lookup a pure size query.
            byte[] SID = null;
            uint cbSid = 0;
            StringBuilder referencedDomainName = new StringBuilder();
            uint cbReferencedDomainName = 0;
            SID_NAME_USE peUse = SID_NAME_USE.SidTypeUnknown;

            if (LookupAccountName(string.Empty, sysAccount, SID,
                              ref cbSid, referencedDomainName,
                              ref cbReferencedDomainName, ref peUse) ==
                false)
            {
                // Read right after the failing call, before any other call can change it;
                // SetLastError = true on the import preserves this value.
                int err = Marshal.GetLastWin32Error();
                // An insufficient buffer is the expected outcome of the size query. Any other
                // error, such as an unknown account, skips to the warning below.
                if (err == ERROR_INSUFFICIENT_BUFFER || err == ERROR_INVALID_FLAGS)
                {
                    // Grows the builder to the reported domain length so the second call can write
                    // the domain name into it.
                    referencedDomainName.EnsureCapacity((int)cbReferencedDomainName);
                    SID = new byte[cbSid];

                    if (LookupAccountName(string.Empty, sysAccount, SID,
                                      ref cbSid,
                                      referencedDomainName,
                                      ref cbReferencedDomainName,
                                      ref peUse) == true)
                    {
                        // This all-zero string, with a null buffer and zero length, makes
                        // LsaOpenPolicy open the local machine's policy.
                        LSA_UNICODE_STRING lsaPolicyAccountSystemName = new LSA_UNICODE_STRING();

                        IntPtr PolicyHandle = IntPtr.Zero;
                        LSA_OBJECT_ATTRIBUTES objectAttributes = new LSA_OBJECT_ATTRIBUTES();
                        // Requests every listed policy right, 0x1FFF in total. If the caller lacks
                        // the rights to open the policy this way, result is nonzero and only a
                        // warning is logged.
                        uint desiredAccess = (uint)(
                                                    LSA_AccessPolicy.POLICY_VIEW_LOCAL_INFORMATION |
                                                    LSA_AccessPolicy.POLICY_VIEW_AUDIT_INFORMATION |
                                                    LSA_AccessPolicy.POLICY_GET_PRIVATE_INFORMATION |
                                                    LSA_AccessPolicy.POLICY_TRUST_ADMIN |
                                                    LSA_AccessPolicy.POLICY_CREATE_ACCOUNT |
                                                    LSA_AccessPolicy.POLICY_CREATE_SECRET |
                                                    LSA_AccessPolicy.POLICY_CREATE_PRIVILEGE |
                                                    LSA_AccessPolicy.POLICY_SET_DEFAULT_QUOTA_LIMITS |
                                                    LSA_AccessPolicy.POLICY_SET_AUDIT_REQUIREMENTS |
                                                    LSA_AccessPolicy.POLICY_AUDIT_LOG_ADMIN |
                                                    LSA_AccessPolicy.POLICY_SERVER_ADMIN |
                                                    LSA_AccessPolicy.POLICY_LOOKUP_NAMES |
                                                    LSA_AccessPolicy.POLICY_NOTIFICATION);

                        uint result = LsaOpenPolicy(ref lsaPolicyAccountSystemName,
                                                      ref objectAttributes,
                                                      desiredAccess,
                                                      out PolicyHandle);
                        if (result == 0)
                        {
                            // Name of the user right, as spelled in the Windows security policy,
                            // that lets an account log on as a service.
                            const string sprivilege = "SeServiceLogonRight";
                            LSA_UNICODE_STRING[] lusPrivilegeRights = new LSA_UNICODE_STRING[1];
                            lusPrivilegeRights[0] = new LSA_UNICODE_STRING();
                            // Copies the name into unmanaged UTF-16 memory that the LSA string
                            // points to.
                            lusPrivilegeRights[0].Buffer = Marshal.StringToHGlobalUni(sprivilege);
                            // Byte counts for the 19-character name: Length is 19 × 2 = 38, and
                            // MaximumLength, with room for the terminator, is 20 × 2 = 40.
                            lusPrivilegeRights[0].Length = (ushort)(sprivilege.Length * sizeof(char));
                            lusPrivilegeRights[0].MaximumLength = (ushort)((sprivilege.Length + 1) * sizeof(char));

                            // Passes the raw SID bytes from the second lookup and a one-element
                            // rights array.
                            uint ret = LsaAddAccountRights(PolicyHandle, SID, lusPrivilegeRights, 1);
                            if (ret != 0)
                            {
                                // Converts the NTSTATUS into a Win32 code for the log; a status
                                // that maps to 0 logs nothing.
                                uint win32Error = LsaNtStatusToWinError(ret);
                                if (win32Error != 0)
                                {
                                    logger.WarnFormat("LsaAddAccountRights failed: {0}", win32Error);
                                }
                            }
                            // Closes the handle after LsaAddAccountRights whether or not that call
                            // succeeded; this only runs after a successful open.
                            LsaClose(PolicyHandle);
                        }
                        else
                        {
                            uint win32Error = LsaNtStatusToWinError(result);
                            if (win32Error != 0)
                            {
                                logger.WarnFormat("LsaOpenPolicy failed: {0}", win32Error);
                            }
                        }
                        // Returns after any policy outcome, so the warning below is reached only
                        // when the sized second lookup fails.
                        return;
                    }

                    logger.WarnFormat("Second call to LookupAccountName returned {0}", Marshal.GetLastWin32Error());
                    return;
                }
                // Reached when the size query fails with an error other than the two buffer-size
                // codes.
                logger.WarnFormat("LookupAccountName returned {0}", err);

                return;
            }
            // Reached only if the size query unexpectedly succeeds with an empty buffer; nothing
            // is granted in that case.
            logger.Warn("LookupAccountName huh!?!");
        }

        #endregion

        /// <summary>
        /// Logger shared by the methods of this form. Warnings from the native helpers and the file
        /// moves go here rather than to the user.
        /// </summary>
        private ILog logger = LogManager.GetLogger<MainForm>();
        /// <summary>
        /// The page controls are built once in the constructor and reused.
        /// treeViewMainForm_AfterSelect swaps them in and out of panelMainForm and reloads their
        /// settings each time a page is shown.
        /// </summary>
        private FTPServer controlFTPServer;
        private SFTPServer controlSFTPServer;
        private Users controlUsers;
        private Information controlInformation;
        private VirtualFolders controlVirtualFolders;
        private ServerAccess controlServerAccess;
        private Automation controlAutomation;
        private Administration controlAdministration;
        private LicenseTab controlLicense;

        /// <summary>
        /// One-shot veto for the next close. MainForm_FormClosing cancels when this is true and
        /// then resets it, so one setting blocks a single close attempt. Exposed through
        /// CancelExiting.
        /// </summary>
        private bool bCancelExitRoboServer = false;
        /// <summary>
        /// Path of RSSecurity.ini under InstallDir. bgStartServers_DoWork assigns it before
        /// CreateRSSecurityINI writes to it; it stays null until then.
        /// </summary>
        private string LevelsINIFilePath;
        /// <summary>
        /// Path of RSCommands.ini under InstallDir, assigned in bgStartServers_DoWork before
        /// CreateRSCommandsINI writes to it.
        /// </summary>
        private string GroupsINIFilePath;

        /// <summary>
        /// Installation directory read from the config manager in the constructor. Every file path
        /// in this form is built by appending backslash-separated names to it.
        /// </summary>
        private string InstallDir;
        /// <summary>
        /// Configuration store passed to the constructor. It supplies paths, reads and writes flags
        /// such as ImportOffered, sets account permissions and imports settings from earlier
        /// versions.
        /// </summary>
        private IConfigManager Registry;

        /// <summary>
        /// Progress dialog of the current StartServers call; bgStartServers_ProgressChanged updates
        /// its text and bgStartServers_RunWorkerCompleted closes it.
        /// </summary>
        private Progress bar;
        /// <summary>
        /// Messages appended by the background worker; StartServers shows them in one warning box
        /// when the text is non-empty.
        /// </summary>
        private string m_strBgThreadError = "";
        /// <summary>
        /// Name of the tree node to select after loading; MainForm_Load sets it and uses it to
        /// choose the first page.
        /// </summary>
        private string sFirstNodeToShow;
        /// <summary>
        /// Created at most once, in MainForm_Load, and only when the license is not in its normal
        /// state.
        /// </summary>
        private Timer serviceRestartMonTimer;

        /// <summary>
        /// Setting this true makes the next FormClosing cancel itself; that close attempt clears
        /// the flag.
        /// </summary>
        public bool CancelExiting
        {
            get { return bCancelExitRoboServer; }
            set { bCancelExitRoboServer = value; }
        }

        /// <summary>
        /// Write-only switch for the tray icon: true shows the active image and false the standby
        /// image. bgStartServers_DoWork sets it according to which servers are configured to run.
        /// </summary>
        public bool IsServerActive
        {
            set
            {
                if (value)
                    notifyIconTaskBar.Icon = Properties.Resources.active;
                else
                    notifyIconTaskBar.Icon = Properties.Resources.standby;
            }
        }
        /// <summary>
        /// Service Control Manager imports that SetServiceRecovery uses to change the service's
        /// failure actions and description.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern IntPtr OpenSCManager(string lpMachineName, string lpDatabaseName, int dwDesiredAccess);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern IntPtr OpenService(IntPtr hSCManager, string lpServiceName, int dwDesiredAccess);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern IntPtr LockServiceDatabase(IntPtr hSCManager);

        /// <summary>
        /// Full access rights for the SCM and the service, as SetServiceRecovery requests them.
        /// </summary>
        const int SC_MANAGER_ALL_ACCESS = 0xF003F;
        const int SERVICE_ALL_ACCESS = 0xF01FF;
        const int SERVICE_NO_CHANGE = -1;

        /// <summary>
        /// Info levels for ChangeServiceConfig2: 1 sets the description and 2 the failure actions.
        /// </summary>
        const int SERVICE_CONFIG_DESCRIPTION = 0x1;
        const int SERVICE_CONFIG_FAILURE_ACTIONS = 0x2;

        /// <summary>
        /// ChangeServiceConfig2 is imported under two names, one per info structure, so each can be
        /// marshaled by ref with its own type.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "ChangeServiceConfig2", SetLastError = true)]
        public static extern bool ChangeServiceFailureActions(IntPtr hService, int dwInfoLevel, 
		[MarshalAs(UnmanagedType.Struct)] ref SERVICE_FAILURE_ACTIONS lpInfo);

        [DllImport("advapi32.dll", EntryPoint = "ChangeServiceConfig2", SetLastError = true)]
        public static extern bool ChangeServiceDescription(IntPtr hService, int dwInfoLevel,
		[MarshalAs(UnmanagedType.Struct)] ref SERVICE_DESCRIPTION lpInfo);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CloseServiceHandle(IntPtr hSCObject);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool UnlockServiceDatabase(IntPtr hSCManager);

        /// <summary>
        /// Managed layout of the native failure-actions structure. dwResetPeriod is in seconds,
        /// cActions counts the actions, and lpsaActions carries the address of an unmanaged array
        /// of (type, delay in ms) integer pairs.
        /// </summary>
        public struct SERVICE_FAILURE_ACTIONS
        {
            public int dwResetPeriod;
            public string lpRebootMsg;
            public string lpCommand;
            public int cActions;
            public int lpsaActions;
        }

        /// <summary>
        /// Holds one string that ChangeServiceDescription marshals as the service's description
        /// text.
        /// </summary>
        public struct SERVICE_DESCRIPTION
        {
            public string lpDescription;
        }

        /// <summary>
        /// Adds CP_NOCLOSE_BUTTON to the window class style each time the handle is created, which
        /// disables the close button.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= CP_NOCLOSE_BUTTON; 
                return cp;
            }
        }

        /// <summary>
        /// Sets the service to restart after 30 s on a first failure and after 60 s on a second,
        /// with the failure count reset after 300 s, and replaces its description text. The service
        /// database is locked around the change. All exceptions are swallowed, so a failure
        /// produces no message. Handles, the lock and the action buffer are released in finally.
        /// </summary>
        public void SetServiceRecovery()
        {
            IntPtr sc_handle = IntPtr.Zero;
            IntPtr svc_handle = IntPtr.Zero;
            IntPtr lpActionList = IntPtr.Zero;
            IntPtr lpLock = IntPtr.Zero;

            try
            {
                // Open a handle to the SC Manager database.

                sc_handle = OpenSCManager(
                        null,                    // local computer
                        null,                    // ServicesActive database
                        SC_MANAGER_ALL_ACCESS);  // full access rights

                // Locks the service database for the duration of the change; finally releases the
                // lock before closing the SCM handle.
                lpLock = LockServiceDatabase(sc_handle);

                // Open a handle to the service.

                svc_handle = OpenService(
                        sc_handle,
                        "RoboFTPServer",               // name of service
                        SERVICE_ALL_ACCESS);   // full access

                // Create an array of SC_ACTIONs: restart the service after 30 seconds,
                // then restart it again after 1 minute.

                int[] acArray = new int[4] { 1, 30000, 1, 60000 };

                // Four 4-byte ints make 16 bytes, holding two (type, delay) actions. Type 1 is the
                // Win32 restart action, so the pairs mean restart after 30000 ms, then restart
                // after 60000 ms.
                lpActionList = Marshal.AllocHGlobal(16);
                Marshal.Copy(acArray, 0, lpActionList, 4);

                // Fill in the SERVICE_FAILURE_ACTIONS structure.

                SERVICE_FAILURE_ACTIONS fa;

                // Two actions, matching the two pairs copied into the buffer.
                fa.cActions = 2;
                // The failure count resets after 300 seconds without a failure, after which the
                // 30-second restart applies again.
                fa.dwResetPeriod = 300;
                // Stores the buffer address as an int in the struct for marshaling.
                fa.lpsaActions = (int)lpActionList;
                fa.lpCommand = null;
                fa.lpRebootMsg = null;

                // Set the action.
                ChangeServiceFailureActions( svc_handle, SERVICE_CONFIG_FAILURE_ACTIONS, ref fa ) ;

                // Free memory.

                Marshal.FreeHGlobal(lpActionList);
                // Cleared so the finally block does not free the buffer a second time.
                lpActionList = IntPtr.Zero;

                SERVICE_DESCRIPTION sd;
                sd.lpDescription = "Robo-FTP Server by Lordenix Systems accepts inbound connections and may be configured to launch automation event scripts. Supported protocols include: FTP, FTPS, SFTP, HTTP, and HTTPS";
                ChangeServiceDescription(svc_handle, SERVICE_CONFIG_DESCRIPTION, ref sd);

            }
            catch
            {
                
            }
            finally
            {
                // The lock release sits under the SCM handle check because the lock was taken
                // through that handle.
                if (sc_handle != IntPtr.Zero)
                {
                    if (lpLock != IntPtr.Zero)
                        UnlockServiceDatabase( lpLock);

                    CloseServiceHandle(sc_handle);
                }
                if (svc_handle != IntPtr.Zero)
                    CloseServiceHandle(svc_handle);
                if (lpActionList != IntPtr.Zero)
                    Marshal.FreeHGlobal(lpActionList);

                lpLock = sc_handle = svc_handle = lpActionList = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Runs bgStartServers_DoWork on a worker thread and blocks in a modal progress dialog
        /// until bgStartServers_RunWorkerCompleted closes it, then shows any collected worker
        /// messages. It must be called on the UI thread. The worker's progress events and its
        /// Invoke of SetServiceRecovery are processed by the dialog's message loop.
        /// </summary>
        public void StartServers()
        {
            // Starting the worker before bar exists works because its progress events are posted
            // to this UI thread. They cannot run until ShowDialog starts pumping messages, and by
            // then bar is assigned.
            bgStartServers.RunWorkerAsync();

            bar = new Progress();
            bar.StartPosition = FormStartPosition.CenterParent;
            bar.Status = "Initializing.";

            // Modal: returns only when the completion handler calls bar.Close.
            bar.ShowDialog(this);

            if (m_strBgThreadError.Length > 0)
            {
                MessageBox.Show(this, m_strBgThreadError, "Robo-FTP Server Console init failed!", 
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Builds the window, then creates one instance of each page control; only the two server
        /// pages receive the tray icon. License events are wired so that managing the license stops
        /// the service first and restarts it afterwards. No settings load here; they load when a
        /// page is selected.
        /// </summary>
        public MainForm(IConfigManager _registry, string[] cmdLine)
        {
            Registry = _registry;
            InstallDir = Registry.InstallDir;

            logger.Debug("Initializing Component!");

            InitializeComponent();

            logger.Debug("Creating FTPServer control!");
			controlFTPServer = new FTPServer(notifyIconTaskBar);
            logger.Debug("Creating SFTPServer control!");
            controlSFTPServer = new SFTPServer(notifyIconTaskBar);
            logger.Debug("Creating Users control!");
            controlUsers = new Users();
            logger.Debug("Creating Information control!");
            controlInformation = new Information();
            logger.Debug("Creating Virtual Folders control!");
            controlVirtualFolders = new VirtualFolders();
            logger.Debug("Creating Server Access control!");
            controlServerAccess = new ServerAccess();
            logger.Debug("Creating automation control!");
            controlAutomation = new Automation();
            logger.Debug("Creating administration control!");
            controlAdministration = new Administration();

            logger.Debug("Creating license control!");
            controlLicense = new LicenseTab(Registry, "Robo-FTP Server 3.4");
            logger.Debug("Done creating license control!");
            // BeginManageLicense can veto the operation through CancelEventArgs; EndManageLicense
            // restarts the service afterwards.
            controlLicense.BeginManageLicense += new CancelEventHandler(controlLicense_BeginManageLicense);
            controlLicense.EndManageLicense += new EventHandler(controlLicense_EndManageLicense);
            controlInformation.Initialize(Registry, "Robo-FTP Server 3.4");
        }

        /// <summary>
        /// Restarts the service after license management and waits up to 60 seconds for Running. A
        /// timeout or a missing service is logged and reported with a support message.
        /// </summary>
        void controlLicense_EndManageLicense(object sender, EventArgs e)
        {
            ServiceController RoboService = new ServiceController("RoboFTPServer");
            try
            {
                if (RoboService.Status != ServiceControllerStatus.Running)
		{
                    RoboService.Start();
		    RoboService.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0,0,60));
		}
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                MessageBox.Show(this, "Service installation problem. Please contact support", "Robo-FTP Server 3.4");
            }
        }

        /// <summary>
        /// Asks before stopping the service for license work. Cancel, or any failure to stop it
        /// within 60 seconds, sets e.Cancel so the license control does not go ahead.
        /// </summary>
        void controlLicense_BeginManageLicense(object sender, CancelEventArgs e)
        {
            DialogResult ret = MessageBox.Show(this, "License management requires stopping the Robo-FTP Server service.\r\nIt will be restarted after you are done.\r\nWould you like to proceed?",
                "Robo-FTP Server 3.4", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

            if (ret == DialogResult.Cancel)
            {
                e.Cancel = true;
                return;
            }

            ServiceController RoboService = new ServiceController("RoboFTPServer");
            try
            {
                // Stop is skipped when the service is already Stopped, since only a running or
                // pending service can be stopped.
                if (RoboService.Status != ServiceControllerStatus.Stopped)
		{
                    RoboService.Stop();
		    RoboService.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0,0,60));
		}
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                MessageBox.Show(this, "Service installation problem. Please contact support", "Robo-FTP Server 3.4");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Shows the page for the selected node, but only while the Administration control reports
        /// the service Running. Otherwise it warns and shows the first sub-page of Administration.
        /// Each swap clears the panel, docks the control to fill it, reloads that page's settings
        /// and focuses it, so returning to a page always reloads it.
        /// </summary>
        private void treeViewMainForm_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (controlAdministration.ServiceState == ServiceControllerStatus.Running)
            {
                switch (e.Node.Name)
                {
                    case "NodeFTPServer":
                        panelMainForm.Controls.Clear();
                        panelMainForm.Controls.Add(controlFTPServer);
                        controlFTPServer.Dock = DockStyle.Fill;
                        controlFTPServer.LoadGeneralSettings();
                        controlFTPServer.LoadSSLSettings();
                        controlFTPServer.LoadAdvanced();
                        controlFTPServer.Focus();
                        break;
                    case "NodeSFTPServer":
                        panelMainForm.Controls.Clear();
                        panelMainForm.Controls.Add(controlSFTPServer);
                        controlSFTPServer.Dock = DockStyle.Fill;
                        controlSFTPServer.LoadGeneralSettings();
                        controlSFTPServer.LoadSSHSettings();
                        controlSFTPServer.Focus();
                        break;
                    case "NodeUsers":
                        panelMainForm.Controls.Clear();
                        panelMainForm.Controls.Add(controlUsers);
                        controlUsers.Dock = DockStyle.Fill;
                        controlUsers.LoadUserSettings();
                        controlUsers.Focus();
                        break;
                    case "NodeVirtualFolders":
                        panelMainForm.Controls.Clear();
                        panelMainForm.Controls.Add(controlVirtualFolders);
                        controlVirtualFolders.Dock = DockStyle.Fill;
                        controlVirtualFolders.LoadSettings();
                        controlVirtualFolders.Focus();
                        break;
                    case "NodeServerAccess":
                        panelMainForm.Controls.Clear();
                        panelMainForm.Controls.Add(controlServerAccess);
                        controlServerAccess.Dock = DockStyle.Fill;
                        controlServerAccess.LoadSettings();
                        controlServerAccess.Focus();
                        break;
                    case "NodeInformation":
                        panelMainForm.Controls.Clear();
                        panelMainForm.Controls.Add(controlInformation);
                        controlInformation.Dock = DockStyle.Fill;
                        controlInformation.LoadClientsOnlineSettings();
                        controlInformation.LoadLoggingSettings();
                        controlInformation.Focus();
                        break;
                    case "NodeAutomation":
                        panelMainForm.Controls.Clear();
                        panelMainForm.Controls.Add(controlAutomation);
                        controlAutomation.Dock = DockStyle.Fill;
                        controlAutomation.LoadEventScriptConfig();
                        controlAutomation.Focus();
                        break;
                    case "NodeLicense":
                        panelMainForm.Controls.Clear();
                        panelMainForm.Controls.Add(controlLicense);
                        controlLicense.Dock = DockStyle.Fill;
                        controlLicense.UpdateLicenseTabEnabled();
                        controlLicense.Focus();
                        break;
                    // Covers NodeAdministration, which has no case of its own, along with any
                    // other node name.
                    default:
                        panelMainForm.Controls.Clear();
                        panelMainForm.Controls.Add(controlAdministration);
                        controlAdministration.Dock = DockStyle.Fill;
                        controlAdministration.LoadServiceSettings();
                        controlAdministration.Focus();
                        break;
                }
            }
            else
            {
                MessageBox.Show(this, "This program will not function properly until Robo-FTP Server is running as a Windows Service.",
                    "Robo-FTP Server Console",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);

                    panelMainForm.Controls.Clear();
                    panelMainForm.Controls.Add(controlAdministration);
                    controlAdministration.LoadServiceSettings();
                    controlAdministration.LoadServiceSettings();
                    // Opens the first page of the Administration control.
                    controlAdministration.SelectPage(0);
                    controlAdministration.Focus();
            }
        }

        /// <summary>
        /// Moves the three config-sync files from InstallDir\ProgramData up into InstallDir,
        /// replacing copies already there, so they sit outside ProgramData while a settings import
        /// runs; RestoreConfigSyncSettings moves them back. Names missing from ProgramData are
        /// skipped. An exception stops the loop and is only logged, which can leave some files
        /// moved and others not.
        /// </summary>
        void PreserveConfigSyncSettings()
        {
            try
            {
                string[] syncFiles = { "slave_id.txt", "slave_list.txt", "slavemaster_behavior.txt" };
                foreach (string sElement in syncFiles)
                {
                    if ( File.Exists(InstallDir + "\\ProgramData\\" + sElement) )
                    {
                        // File.Move throws when the target exists, so any existing copy is deleted
                        // first.
                        if ( File.Exists(InstallDir + "\\" + sElement) )
                            File.Delete(  InstallDir + "\\" + sElement );
                        File.Move(InstallDir + "\\ProgramData\\" + sElement, InstallDir + "\\" + sElement);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.WarnFormat("PreserveConfigSyncSettings() failed: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Reverse of PreserveConfigSyncSettings: moves each sync file from InstallDir back into
        /// InstallDir\ProgramData, replacing any file of the same name there. It runs from a
        /// finally block, so it happens even when the import throws. Errors are logged, not thrown.
        /// </summary>
        void RestoreConfigSyncSettings()
        {
            try
            {
                string[] syncFiles = { "slave_id.txt", "slave_list.txt", "slavemaster_behavior.txt" };
                foreach (string sElement in syncFiles)
                {
                    if (File.Exists(InstallDir + "\\" + sElement))
                    {
                        if (File.Exists(InstallDir + "\\ProgramData\\" + sElement))
                            File.Delete(InstallDir + "\\ProgramData\\" + sElement);
                        File.Move(InstallDir + "\\" + sElement, InstallDir + "\\ProgramData\\" + sElement);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.WarnFormat("RestoreConfigSyncSettings() failed: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Timer tick, every 2 seconds. When InstallDir\ProgramData\loadme.rsz exists and the
        /// service is Running, it stops the service, imports that file, deletes it, restarts the
        /// service and reruns StartServers. If the service is not Running, the file is left in
        /// place and checked again on the next tick.
        /// </summary>
        private void serviceRestartMonitor(Object sender, EventArgs e)
        {
            string filepath = InstallDir + "\\ProgramData\\loadme.rsz";

            if (File.Exists(filepath))
            {
                ServiceController RoboService = new ServiceController("RoboFTPServer");
                if (RoboService.Status == ServiceControllerStatus.Running)
                {
                    try
                    {
                        // The service is stopped before the import, with a wait of up to 60
                        // seconds.
                        RoboService.Stop();
                        RoboService.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 60));

                        PreserveConfigSyncSettings();

                        // Perform settings import
                        ImportSettingsFile.Import(Registry, filepath, "", ImportDestination.ToThisVersionKeepName);
                        // Deleting the request file after a successful import keeps the next tick
                        // from importing it again.
                        File.Delete(filepath);
                    }
                    finally
                    {
                        RestoreConfigSyncSettings();

                        // ServiceController caches its status, so Refresh re-reads it before the
                        // check.
                        RoboService.Refresh();
                        if (RoboService.Status != ServiceControllerStatus.Running)
                        {
                            // Waits for Stopped before Start, because Start needs a stopped
                            // service; a service that is already Stopped passes the wait at once.
                            RoboService.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 60));
                            RoboService.Start();
                            RoboService.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 60));
                        }
                    }
                    // Runs the startup worker again behind its progress dialog, reloads the
                    // Administration page's sync settings, and then calls the FTP page's
                    // start-button handler with null arguments.
                    StartServers();
                    controlAdministration.LoadConfigSyncSettings();
                    if ( controlFTPServer != null)
                        controlFTPServer.buttonStartFTP_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Starts the servers, then picks the first page: License when activation failed, was never
        /// done or the trial expired, otherwise FTP Server. If starting throws, the error is
        /// reported and Administration stays chosen. It then restores the saved window position and
        /// state and selects the node, which fires AfterSelect and its service check. For
        /// non-normal licenses it also starts the import-request timer.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            sFirstNodeToShow = "NodeAdministration";
            try
            {
                StartServers();

                if ((controlLicense.ActivationType == RoboLibrary.RoboLicenseInternals.RoboActivationType.FirstAttemptToActivateFailed) ||
                    (controlLicense.ActivationType == RoboLibrary.RoboLicenseInternals.RoboActivationType.FirstTimeModeServerNeverActivated) ||
                    (controlLicense.ActivationType == RoboLibrary.RoboLicenseInternals.RoboActivationType.Time_Limited_Trial_Expired))
                {
                    sFirstNodeToShow = "NodeLicense";
                }
                else
                {
                    sFirstNodeToShow = "NodeFTPServer";
                }
            }
            catch (COMException ex)
            {
                Program.HandleException(ex, this, "Unexpected error starting servers.");
            }
            catch (Exception ex)
            {
                Program.HandleException(ex, this, "Unexpected error starting servers.");
            }

            try
            {
                if (WindowState == FormWindowState.Normal)
                    Location = Properties.Settings.Default.MainFormLocation;

                // The saved state may be Minimized; MainForm_Shown then hides the window so only
                // the tray icon remains.
                WindowState = Properties.Settings.Default.MainFormState;

                // When starting failed, the FTP node is selected first and then Administration on
                // the next line, so AfterSelect runs twice: once for the FTP page and once for the
                // Administration page.
                if (sFirstNodeToShow == "NodeAdministration")
                    treeViewMainForm.SelectedNode = treeViewMainForm.Nodes["NodeFTPServer"];
                treeViewMainForm.SelectedNode = treeViewMainForm.Nodes[sFirstNodeToShow];

                // Make sure the tree gets focus to support ESC and function key navigation
                treeViewMainForm.Select();
				
            }
            catch (Exception ex)
            {
                // If restoring the position throws, the chosen node is still selected before the
                // error is reported.
                treeViewMainForm.SelectedNode = treeViewMainForm.Nodes[sFirstNodeToShow];
                Program.HandleException(ex, this, "Unexpected error setting window position.");
            }

            // Register timer on request queue
            if ((serviceRestartMonTimer == null) && (!ProcessUtils.IsLicenseNormal()))
            {
                // Loads the Administration page's sync settings before the timer starts watching
                // for import requests.
                controlAdministration.LoadConfigSyncSettings();

                serviceRestartMonTimer = new Timer();
                serviceRestartMonTimer.Interval = 2000; // Mon every 2 sec for config restart requests
                serviceRestartMonTimer.Tick += new EventHandler(serviceRestartMonitor);
                serviceRestartMonTimer.Start();
            }
        }

        /// <summary>
        /// Cancels this close only if CancelExiting was set, then clears the flag. The window
        /// position and state are saved even when the close is cancelled. The location is saved
        /// only in the Normal state, because a minimized or maximized window's Location is not its
        /// restored position.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bCancelExitRoboServer)
                e.Cancel = true;

            bCancelExitRoboServer = false;

            if (WindowState == FormWindowState.Normal)
                Properties.Settings.Default.MainFormLocation = Location;

            Properties.Settings.Default.MainFormState = WindowState;

            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Asks for confirmation; Close then goes through MainForm_FormClosing, which can still
        /// cancel it.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBoxEx.Show(this, "Are you sure you want to exit Robo-FTP Server Console?", "Exit Robo-FTP Server Console",
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

            if (dr == DialogResult.Yes)
                Close();

        }

        /// <summary>
        /// Opens the about dialog modally, centered on its parent.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutRoboFTPServer aboutForm = new AboutRoboFTPServer();
            aboutForm.StartPosition = FormStartPosition.CenterParent;
            aboutForm.ShowDialog();
        }

        /// <summary>
        /// Tray-menu exit, with the same confirmation and close path as File &gt; Exit.
        /// </summary>
        private void exitRoboFTPServerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBoxEx.Show(this, "Are you sure you want to exit Robo-FTP Server Console?", "Exit Robo-FTP Server Console",
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

            if (dr == DialogResult.Yes)
                Close();
        }

        /// <summary>
        /// Launches the script editor executable from InstallDir. Process.Start throws if the file
        /// is missing, and nothing here catches the exception.
        /// </summary>
        private void scriptEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProcessStartInfo si = new ProcessStartInfo(InstallDir + "\\Robo-EDIT.exe");

            Process.Start(si);
        }

        /// <summary>
        /// Launches the configurator executable from InstallDir in the same way.
        /// </summary>
        private void configuratorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProcessStartInfo si = new ProcessStartInfo(InstallDir + "\\Configurator.exe");

            Process.Start(si);
        }

        /// <summary>
        /// Saves the location on every move while the window is Normal, so the stored position is
        /// current even if FormClosing never runs.
        /// </summary>
        private void MainForm_LocationChanged(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Normal)
            {
                Properties.Settings.Default.MainFormLocation = Location;
                Properties.Settings.Default.Save();
            }
        }
        
        /// <summary>
        /// Minimizing hides the window, leaving only the tray icon. A tray double-click or the tray
        /// menu's Administer item brings it back.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            if (FormWindowState.Minimized == WindowState)
                Hide();
        }

        /// <summary>
        /// Restores a hidden, minimized window from the tray menu; it does nothing when the window
        /// is Normal or Maximized.
        /// </summary>
        private void administerRoboFTPServerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (FormWindowState.Minimized == WindowState)
            {
                Show();
                WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// When MainForm_Load restored a Minimized state, the window is hidden to the tray once it
        /// has first been shown.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
                Hide();
        }

        /// <summary>
        /// Toggles between tray-only and normal. A minimized, hidden window is shown and restored;
        /// a normal one is minimized, which MainForm_Resize then hides. A maximized window is left
        /// alone.
        /// </summary>
        private void notifyIconTaskBar_DoubleClick(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                Show();
                WindowState = FormWindowState.Normal;
            }
            else if (WindowState == FormWindowState.Normal)
            {
                WindowState = FormWindowState.Minimized;
            }
        }

        /// <summary>
        /// Writes the default Remote Server Commands INI text from resources to GroupsINIFilePath,
        /// overwriting any file there. The path must be set first; bgStartServers_DoWork sets it
        /// just before calling this when the file is missing.
        /// </summary>
        private void CreateRSCommandsINI()
        {
            TextWriter tw = new StreamWriter(GroupsINIFilePath);
            tw.Write(Properties.Resources.RSCommandsDefaultsINI);
            tw.Close();
        }

        /// <summary>
        /// Writes the default security-levels INI text from resources to LevelsINIFilePath, which
        /// bgStartServers_DoWork sets first.
        /// </summary>
        private void CreateRSSecurityINI()
        {
            TextWriter tw = new StreamWriter(LevelsINIFilePath);
            tw.Write(Properties.Resources.RSSecurityDefautlsINI);
            tw.Close();
        }

        /// <summary>
        /// Background half of StartServers. It first makes sure the service is Running, installing
        /// it under NetworkService if querying it fails. It then sets recovery options and opens
        /// RSGlobalConfig. With no servers configured, it creates and fills FTP and SFTP entries
        /// and starts them; otherwise it runs a one-time import from earlier versions. Most
        /// failures append to m_strBgThreadError instead of throwing.
        /// </summary>
        private void bgStartServers_DoWork(object sender, DoWorkEventArgs e)
        {
            // Results from Registry.ImportVersion, one variable for each kind of source version.
            ImportSettingsResults irNew = null, irFrom33 = null, irFrom320 = null, irFrom326 = null;

            try
            {
                ServiceController ServerService;

                // Report progress to 'UserState'
                bgStartServers.ReportProgress(100, "Contacting Windows service.");
                ServerService = new ServiceController("RoboFTPServer");

                // When the service is not Running, its logon account is read through WMI and given
                // permissions before the service is started.
                if (ServerService.Status != ServiceControllerStatus.Running)
                {
                    // WQL query for the account (StartName) the service logs on as.
                    ObjectQuery query = new SelectQuery("select StartName, StartMode from Win32_Service where Name = 'RoboFTPServer'");

                    using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
                    {
                        foreach (ManagementObject mo in searcher.Get())
                        {
                            // Runs once for each matching WMI row; the filter on the service name
                            // matches at most one service.
                            Registry.SetPermissions( mo["StartName"].ToString() );
                        }
                    }
                    ServerService.Start();
                    // Waits up to 60 seconds; a timeout throws the TimeoutException caught below.
                    ServerService.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0,0,60));
                }
            }
            catch (System.ServiceProcess.TimeoutException exBg)
            {
                // A timeout ends the worker here, so no configuration or server start is
                // attempted.
                m_strBgThreadError += "Timeout attempting to run Robo-FTP Server as a Windows service.\n\n" + exBg.Message;
                return;
            }
            catch (Exception exGeneral)
            {
                // Any other failure, such as querying the status of a service that is not
                // installed, falls back to installing it.
                try
                {
                    bgStartServers.ReportProgress(100, "Creating Windows Service.");

                    #pragma warning disable 219
                    String sException = exGeneral.Message;
                    #pragma warning restore 219

                    Process ServiceSetupCommand = new Process();
                    // Runs the server executable from InstallDir with -Service
                    // NetworkService:Automatic, after giving NetworkService permissions.
                    ServiceSetupCommand.StartInfo.FileName = InstallDir + "\\RoboFTPServer.exe";

                    Registry.SetPermissions( "NetworkService" );
                    ServiceSetupCommand.StartInfo.Arguments = "-Service NetworkService:Automatic";

                    // With UseShellExecute false, the executable starts directly with InstallDir
                    // as its working directory.
                    ServiceSetupCommand.StartInfo.UseShellExecute = false;
                    ServiceSetupCommand.StartInfo.WorkingDirectory = InstallDir;
                    ServiceSetupCommand.Start();
                    // If the process is still running after 30 seconds, the code goes on anyway.
                    ServiceSetupCommand.WaitForExit(30000);

                    bgStartServers.ReportProgress(100, "Contacting Windows service. (2)");
                    // A fresh controller is created here, since the earlier one is scoped to the
                    // try block above.
                    ServiceController ServerService = new ServiceController("RoboFTPServer");
                    if (ServerService.Status != ServiceControllerStatus.Running)
                    {
                        ServerService.Start();
                        ServerService.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0,0,60));
                    }
                }
                catch (System.ServiceProcess.TimeoutException exBg)
                {
                    m_strBgThreadError += "Timeout starting Robo-FTP Server Windows service.\n\n" + exBg.Message;
                    return;
                }
                catch (Exception ex)
                {
                    // Any failure of the install fallback also ends the worker before
                    // configuration.
                    m_strBgThreadError += "Problem starting Robo-FTP Server Windows service.\n\n" + ex.Message;
                    return;
                }
            }

            // ========================
            // Start RSC server
            
            try
            {
                RoboFTPServer.RSGlobalConfig serverConfig;
                RoboFTPServer.RSServerCollection servers;
                RoboFTPServer.RSServerConfig ftpServer, sshServer;

                bgStartServers.ReportProgress(100, "Setting service recovery options.");
                // SetServiceRecovery runs on the UI thread through Invoke, and the worker waits
                // for it. The call is processed by the modal dialog's message loop in
                // StartServers.
                Invoke(new MethodInvoker(this.SetServiceRecovery));

                bgStartServers.ReportProgress(100, "Initializing config (may take several minutes).");

                serverConfig = new RoboFTPServer.RSGlobalConfig();

                // Get the server list, if no servers exist, this must be the first time running
                servers  = serverConfig.Servers;

                // An empty server list marks a first run; the else branch handles an existing
                // configuration.
                if (servers.Count == 0)
                {
                    bgStartServers.ReportProgress(100, "Preparing for first execution.");

                    try
                    {
                        // Default INI files are written only when absent, so existing files are
                        // kept.
                        GroupsINIFilePath = InstallDir + "\\RSCommands.ini";
                        if (!File.Exists(GroupsINIFilePath))
                            CreateRSCommandsINI();

                        LevelsINIFilePath = InstallDir + "\\RSSecurity.ini";
                        if (!File.Exists(LevelsINIFilePath))
                            CreateRSSecurityINI();
                    }
                    catch (Exception ex)
                    {
                        // The error is queued and setup goes on with the server defaults.
                        m_strBgThreadError += "Problem creating INI files for Remote Server Commands.\n\n" + ex.Message + "\n\n";
                    }

                    try
                    {
                        bgStartServers.ReportProgress(100, "Setting initial defaults");

                        // First entry added, with its implicit and SSH ports set to 0. The rest of
                        // this branch configures the FTP side through Servers[1] and the SFTP side
                        // through Servers[2].
                        ftpServer = new RoboFTPServer.RSServerConfig();
                        ftpServer.Name = "FTP Server";
                        ftpServer.ImplicitPort = 0;
                        ftpServer.SSHPort = 0;
                        ftpServer.LoginDisabled = false;
                        ftpServer.RootDirectory = Registry.GetSystemFilePath("ftproot","");

                        serverConfig.Servers.Add(ftpServer);
                        ftpServer = null;

                        // Second entry, the SFTP one, with its FTP, implicit, HTTP and HTTPS ports
                        // all set to 0.
                        sshServer = new RoboFTPServer.RSServerConfig();
                        sshServer.Name = "SFTP Server";
                        sshServer.FTPPort = 0;
                        sshServer.ImplicitPort = 0;
                        sshServer.HTTPPort = 0;
                        sshServer.HTTPSPort = 0;
                        sshServer.LoginDisabled = false;
                        sshServer.RootDirectory = Registry.GetSystemFilePath("ftproot","");
                        serverConfig.Servers.Add(sshServer);
                    }
                    catch (Exception ex)
                    {
                        m_strBgThreadError += "Problem configuring initial server defaults.\n\n" + ex.Message + "\n\n";
                    }

                    // A legacy INI file in InstallDir supplies the first-run settings; without it,
                    // the else branch generates defaults.
                    if (File.Exists(InstallDir + "\\Robo-FTP Server.ini"))
                    {
                        try
                        {
                            int logEvents, logResolveIP, nFTPMode, HostRestriction, HostRestrictionAllow;
                            int logMulti, LogExtended, LogMax;

                            string script_userlogon, script_userlogoff, script_usercd, script_userupload, script_userdownload, script_servicestart;
                            int nScriptMode;
                            
                            bgStartServers.ReportProgress(100, "Importing Robo-FTP Server.ini");

                            IniFile getSettings = new IniFile(InstallDir + "\\Robo-FTP Server.ini");

                            // The listen address defaults to ProcessUtils.AnyAddress when the key
                            // is absent.
                            serverConfig.Servers[1].BindAddress = getSettings.IniReadValue("FTP server", "FTPListenAddress", ProcessUtils.AnyAddress);
                            nFTPMode = getSettings.IniReadInt("FTP server", "SSLOptions", 0);
                            // SSLOptions picks the FTPS mode. Value 2 puts FTPListenPort (default
                            // 990) on the implicit port, zeroes FTPPort and requires SSL. Value 1
                            // requires SSL on the regular FTP port (default 21). Any other value
                            // sets a plain FTP port. For example, SSLOptions=2 with
                            // FTPListenPort=990 gives ImplicitPort 990 and FTPPort 0.
                            switch (nFTPMode)
                            {
                                case (2):
                                    serverConfig.Servers[1].ImplicitPort = getSettings.IniReadInt("FTP server", "FTPListenPort", 990);
                                    serverConfig.Servers[1].FTPPort = 0;
                                    serverConfig.Servers[1].FTPRequireSSL = true;
                                    break;
                                case (1):
                                    serverConfig.Servers[1].FTPRequireSSL = true;
                                    serverConfig.Servers[1].FTPPort = getSettings.IniReadInt("FTP server", "FTPListenPort", 21);
                                    break;
                                default:
                                    serverConfig.Servers[1].FTPPort = getSettings.IniReadInt("FTP server", "FTPListenPort", 21);
                                    break;
                            }
                            serverConfig.Servers[1].MaxConnections = getSettings.IniReadInt("FTP server", "FTPMaxConnections", 0);
                            serverConfig.Servers[1].Timeout = getSettings.IniReadInt("FTP server", "FTPTimeout", 300);
                            // The default banner includes the configuration's version string.
                            serverConfig.Servers[1].Banner = getSettings.IniReadValue("FTP server", "FTPBanner", "Welcome To Robo-FTP Server " + serverConfig.Version);
                            serverConfig.Servers[1].LogoutMsg = getSettings.IniReadValue("FTP server", "FTPGoodbye", "Goodbye!");
                            serverConfig.Servers[1].RootDirectory = getSettings.IniReadValue("FTP server", "FTPHomeDir", InstallDir + "\\ftproot");
                            // INI flags are integers: 0 maps to false and any other value to true.
                            serverConfig.Servers[1].RunServer = Convert.ToBoolean(getSettings.IniReadInt("FTP server", "FTPRun", 0));
                            
                            serverConfig.Servers[2].BindAddress = getSettings.IniReadValue("SFTP server", "SFTPListenAddress", ProcessUtils.AnyAddress);
                            serverConfig.Servers[2].SSHPort = getSettings.IniReadInt("SFTP server", "SFTPListenPort", 21);
                            serverConfig.Servers[2].MaxConnections = getSettings.IniReadInt("SFTP server", "SFTPMaxConnections", 0);
                            serverConfig.Servers[2].Timeout = getSettings.IniReadInt("SFTP server", "SFTPTimeout", 300);
                            serverConfig.Servers[2].Banner = getSettings.IniReadValue("SFTP server", "SFTPBanner", "");
                            serverConfig.Servers[2].LogoutMsg = getSettings.IniReadValue("SFTP server", "SFTPGoodbye", "");
                            serverConfig.Servers[2].RootDirectory = getSettings.IniReadValue("SFTP server", "SFTPHomeDir", InstallDir + "\\sftproot");
                            serverConfig.Servers[2].RunServer = Convert.ToBoolean(getSettings.IniReadInt("SFTP server", "SFTPRun", 0));

                            // Startup the user interface as necessary
                            if (serverConfig.Servers[1].RunServer)
                                IsServerActive = true;

                            // SFTP keys are applied only when the SFTP server is set to run. Each
                            // key path is tried on its own, so a COMException from one does not
                            // block the other. A message is queued only when both fail.
                            if (serverConfig.Servers[2].RunServer)
                            {
                                IsServerActive = true;

                                bool bDSSLoaded = false, bRSALoaded = false;

                                // Check if the SFTP keys are valid.
                                try
                                {
                                    serverConfig.Servers[2].RSAKeyPath = getSettings.IniReadValue("SFTP server", "RSAKeyPath", "");
                                    bRSALoaded = true;
                                }
                                catch (COMException)
                                {
                                }

                                try
                                {
                                    serverConfig.Servers[2].DSAKeyPath = getSettings.IniReadValue("SFTP server", "DSAKeyPath", "");
                                    bDSSLoaded = true;
                                }
                                catch (COMException)
                                {
                                }

                                if (!bDSSLoaded && !bRSALoaded)
                                    m_strBgThreadError += "Could not load RSA or DSA Keys, SFTP Server will not operate.\n\n";
                            }

                            string sHostRestrictions;

                            bgStartServers.ReportProgress(100, "Importing host restrictions.");

                            sHostRestrictions = getSettings.IniReadValue("Access filtering", "HostRestrictions", "");
                            if (sHostRestrictions.Length > 0)
                            {
                                // Entries are separated by backslash or slash, and empty pieces
                                // from doubled or trailing separators are skipped; for example
                                // 'a/b\c/' yields a, b and c.
                                string[] hostsSplit = sHostRestrictions.Split('\\','/');
                                foreach (string hostElement in hostsSplit)
                                {
                                    if (hostElement.Length > 0)
                                    {
                                        // Every entry goes to both servers.
                                        serverConfig.Servers[1].RestrictedHosts.Add(hostElement);
                                        serverConfig.Servers[2].RestrictedHosts.Add(hostElement);
                                    }
                                }
                            }
                            // HostRestrictionsEnabled 0 turns filtering off. Otherwise
                            // HostRestrictionsAllow picks RestrictExcept when it is 0 and
                            // RestrictOnly for any other value.
                            HostRestriction = getSettings.IniReadInt("Access filtering", "HostRestrictionsEnabled", 0);
                            if (HostRestriction == 0)
                            {
                                serverConfig.Servers[1].RestrictHostsBehavior = RoboFTPServer.RestrictBehaviors.RestrictNone;
                                serverConfig.Servers[2].RestrictHostsBehavior = RoboFTPServer.RestrictBehaviors.RestrictNone;
                            }
                            else
                            {
                                HostRestrictionAllow = getSettings.IniReadInt("Access filtering", "HostRestrictionsAllow", 0);
                                if (HostRestrictionAllow == 0)
                                {
                                    serverConfig.Servers[1].RestrictHostsBehavior = RoboFTPServer.RestrictBehaviors.RestrictExcept;
                                    serverConfig.Servers[2].RestrictHostsBehavior = RoboFTPServer.RestrictBehaviors.RestrictExcept;
                                }
                                else
                                {
                                    serverConfig.Servers[1].RestrictHostsBehavior = RoboFTPServer.RestrictBehaviors.RestrictOnly;
                                    serverConfig.Servers[2].RestrictHostsBehavior = RoboFTPServer.RestrictBehaviors.RestrictOnly;
                                }
                            }

                            bgStartServers.ReportProgress(100, "Importing logging settings.");
                            logEvents = getSettings.IniReadInt("Logging", "LogEvents", 0);
                            serverConfig.Servers[1].LogFilePath = getSettings.IniReadValue("Logging", "FTPLogFilePath", "");
                            serverConfig.Servers[2].LogFilePath = getSettings.IniReadValue("Logging", "SFTPLogFilePath", "");
                            logResolveIP = getSettings.IniReadInt("Logging", "LogResolveIP", 0);
                            // Inverts LogOneFile, so 0 gives 1 and 1 gives 0; the result becomes
                            // RotatedLogFiles on both servers.
                            logMulti = 1-getSettings.IniReadInt("Logging", "LogOneFile", 0);
                            LogExtended = getSettings.IniReadInt("Logging", "ExtendedLog", 0);
                            LogMax = getSettings.IniReadInt("Logging", "LogMaxFileSize", 100);

                            #pragma warning disable 219
                            int RSEnabled = getSettings.IniReadInt("Remote server commands", "RemoteServerMode", 0);
                            String IndividualUserMode = getSettings.IniReadValue("Remote server commands", "AllUsersRSServerMode", "");
                            #pragma warning restore 219

                            // SSL cert path for FTPS
                            try
                            {
                                // A COMException here only queues a message; the import goes on
                                // with event scripts and users.
                                serverConfig.Servers[1].CertPath = getSettings.IniReadValue("Certificate information", "CertPath", "");
                            }
                            catch ( COMException ex)
                            {
                                m_strBgThreadError += "Error importing old settings file. Unable to load FTPS certificate.\n\n" + ex.Message + "\n\n";
                            }

                            bgStartServers.ReportProgress(100, "Importing event details.");
                            nScriptMode = getSettings.IniReadInt("Server Event Scripts", "ServerScriptsMode", 0);
                            script_userlogon = getSettings.IniReadValue("Server Event Scripts", "Script_UserLogon", "");
                            script_userlogoff = getSettings.IniReadValue("Server Event Scripts", "Script_UserLogoff", "");
                            script_usercd = getSettings.IniReadValue("Server Event Scripts", "Script_UserCD", "");
                            script_userupload = getSettings.IniReadValue("Server Event Scripts", "Script_UserUpload", "");
                            script_userdownload = getSettings.IniReadValue("Server Event Scripts", "Script_UserDownloadAddress", "");
                            script_servicestart = getSettings.IniReadValue("Server Event Scripts", "Script_ServerStart", "");

                            // i takes the values 1 and 2, applying the same logging settings,
                            // script mode and server-level event scripts to both entries.
                            for (int i = 1; i < 3; i++)
                            {
                                serverConfig.Servers[i].LogEvents = Convert.ToBoolean(logEvents);                        
                                serverConfig.Servers[i].LogResolveIP = Convert.ToBoolean(logResolveIP);
                                serverConfig.Servers[i].RotatedLogFiles = logMulti;
                                serverConfig.Servers[i].ExtendedLogging = Convert.ToBoolean(LogExtended);
                                serverConfig.Servers[i].LogFileMaxSize = LogMax;

                                // The stored integer is cast straight to ServerEvtScriptModes, so
                                // the INI value must match one of its members.
                                serverConfig.Servers[i].ServerEventScriptMode = (RoboFTPServer.ServerEvtScriptModes) nScriptMode;
                                    
                                serverConfig.Servers[i][RoboFTPServer.ServerEvents.LogonEvent] = script_userlogon;
                                serverConfig.Servers[i][RoboFTPServer.ServerEvents.LogoffEvent] = script_userlogoff;
                                serverConfig.Servers[i][RoboFTPServer.ServerEvents.ChgDirEvent] = script_usercd;
                                serverConfig.Servers[i][RoboFTPServer.ServerEvents.UploadCompleteEvent] = script_userupload;
                                serverConfig.Servers[i][RoboFTPServer.ServerEvents.DownloadCompleteEvent] = script_userdownload;
                                serverConfig.Servers[i][RoboFTPServer.ServerEvents.ServerStartEvent] = script_servicestart;
                            }
                            
                            // ===================================
                            // Users : security, public keys, virtual folders
                            int userCount, FTPAuth, SFTPAuth, MaxTransfer, FTPEn, SFTPEn, script_used;
                            string UserName, FTPPassword, FTPDomain, SFTPPassword, SFTPDomain, FtpHomeDir, SftpHomeDir;
                            
                            bgStartServers.ReportProgress(100, "Importing Users.");
                            // Users are read from sections User0 through User{UserCount-1}.
                            userCount = getSettings.IniReadInt("Users", "UserCount", 0);

                            for (int i = 0; i < userCount; i++)
                            {
                                // For i = 2 this is 'User2'. Its folders then come from 'User2
                                // Virtual Folders' plus 'User2 Virtual Folder0', 'User2 Virtual
                                // Folder1' and so on, and its keys from 'User2 Public Keys'.
                                string uInfo = "User" + Convert.ToString(i);

                                UserName = getSettings.IniReadValue(uInfo, "Login", "");
                                FTPPassword = getSettings.IniReadValue(uInfo, "FTPPassword", "");
                                FTPAuth = getSettings.IniReadInt(uInfo, "FTPAuth", 0);
                                FTPDomain = getSettings.IniReadValue(uInfo, "FTPDomain", "");
                                FtpHomeDir = getSettings.IniReadValue(uInfo, "FTPHomeDir", "");
                                SFTPPassword = getSettings.IniReadValue(uInfo, "SFTPPassword", "");
                                SFTPAuth = getSettings.IniReadInt(uInfo, "SFTPAuth", 0);
                                SFTPDomain = getSettings.IniReadValue(uInfo, "SFTPDomain", "");
                                SftpHomeDir = getSettings.IniReadValue(uInfo, "SFTPHomeDir", "");
                                MaxTransfer = getSettings.IniReadInt(uInfo, "MaxTransfer", 0);
                                FTPEn = getSettings.IniReadInt(uInfo, "FTP", 0);
                                SFTPEn = getSettings.IniReadInt(uInfo, "SFTP", 0);

                                script_used = getSettings.IniReadInt(uInfo, "SSAllowed", 0);
                                script_userlogon = getSettings.IniReadValue(uInfo, "Script_UserLogon", "");
                                script_userlogoff = getSettings.IniReadValue(uInfo, "Script_UserLogoff", "");
                                script_usercd = getSettings.IniReadValue(uInfo, "Script_UserCD", "");
                                script_userupload = getSettings.IniReadValue(uInfo, "Script_UserUpload", "");
                                script_userdownload = getSettings.IniReadValue(uInfo, "Script_UserDownloadAddress", "");

                                // Do virtual folders
                                int VirtualFolderCount = getSettings.IniReadInt(uInfo + " Virtual Folders", "Count",0);
                                
                                // A user enabled for both protocols gets two separate user
                                // entries, each with its own password, auth, domain and home.
                                // MaxTransfer and the user scripts are shared.
                                if (FTPEn != 0)  // FTP server enabled for this user
                                {
                                    RoboFTPServer.RSUserConfig userConfig;
                                    userConfig = new RoboFTPServer.RSUserConfig();

                                    userConfig.Name = UserName;
                                    userConfig.PasswordHash = FTPPassword;
                                    // The INI integer is cast straight to the UserAuth enum.
                                    userConfig.Auth = (RoboFTPServer.UserAuth)FTPAuth;
                                    userConfig.Domain = FTPDomain;
                                    userConfig.Home = FtpHomeDir;

                                    userConfig.MaxTransferRate = MaxTransfer;

                                    // User-level scripts are copied only when SSAllowed is
                                    // nonzero; otherwise none are set on this entry.
                                    if (script_used != 0)
                                    {
                                        userConfig[RoboFTPServer.ServerEvents.LogonEvent] = script_userlogon;
                                        userConfig[RoboFTPServer.ServerEvents.LogoffEvent] = script_userlogoff;
                                        userConfig[RoboFTPServer.ServerEvents.ChgDirEvent] = script_usercd;
                                        userConfig[RoboFTPServer.ServerEvents.UploadCompleteEvent] = script_userupload;
                                        userConfig[RoboFTPServer.ServerEvents.DownloadCompleteEvent] = script_userdownload;
                                    }

                                    serverConfig.Servers[1].Users.Add(userConfig);
                                    // Saved right after the user is added, and again after each
                                    // folder below.
                                    serverConfig.Servers[1].SaveConfig();

                                    // The SFTP branch reads the same folder sections again, so a
                                    // user enabled for both protocols gets identical folders on
                                    // each server.
                                    for (int j = 0; j < VirtualFolderCount; j++)
                                    {
                                        RoboFTPServer.RSVirtualFolder virtualFolder;

                                        string sName = getSettings.IniReadValue(uInfo + " Virtual Folder" + j, "Name","");
                                        string sRelative = getSettings.IniReadValue(uInfo + " Virtual Folder" + j, "Relative","");
                                        string sResolved = getSettings.IniReadValue(uInfo + " Virtual Folder" + j, "Resolved","");

                                        if (sName.Length > 0)
                                        {
                                            virtualFolder = new RoboFTPServer.RSVirtualFolder();

                                            // Collapses doubled backslashes as stored in the INI,
                                            // so 'C:\\data' with two backslashes becomes
                                            // 'C:\data'.
                                            virtualFolder.Name = sName.Replace("\\\\", "\\");
                                            virtualFolder.Relative = sRelative.Replace("\\\\", "\\");
                                            virtualFolder.Resolved = sResolved.Replace("\\\\", "\\");

                                            userConfig.VirtualFolders.Add(virtualFolder);
                                            serverConfig.Servers[1].SaveConfig();
                                        }
                                        else
                                        {
                                            // Folders without a name are not imported; instead a
                                            // message naming the user and both paths is queued.
                                            m_strBgThreadError += string.Format("Migrating: Unable to import unnamed virtualfolder this is no longer supported. ({0}: {1}, {2})",
                                                        UserName, sRelative, sResolved ) + "\n\n";
                                        }
                                    }

                                }

                                // SFTP copy of the user, filled like the FTP one but from the SFTP
                                // keys, and additionally given public keys.
                                if (SFTPEn != 0)  // SFTP server enabled for this user
                                {
                                    RoboFTPServer.RSUserConfig userConfig;
                                    userConfig = new RoboFTPServer.RSUserConfig();

                                    userConfig.Name = UserName;
                                    userConfig.PasswordHash = SFTPPassword;
                                    userConfig.Auth = (RoboFTPServer.UserAuth)SFTPAuth;
                                    userConfig.Domain = SFTPDomain;
                                    userConfig.Home = SftpHomeDir;

                                    userConfig.MaxTransferRate = MaxTransfer;

                                    if (script_used != 0)
                                    {
                                        userConfig[RoboFTPServer.ServerEvents.LogonEvent] = script_userlogon;
                                        userConfig[RoboFTPServer.ServerEvents.LogoffEvent] = script_userlogoff;
                                        userConfig[RoboFTPServer.ServerEvents.ChgDirEvent] = script_usercd;
                                        userConfig[RoboFTPServer.ServerEvents.UploadCompleteEvent] = script_userupload;
                                        userConfig[RoboFTPServer.ServerEvents.DownloadCompleteEvent] = script_userdownload;
                                    }

                                    serverConfig.Servers[2].Users.Add(userConfig);
                                    serverConfig.Servers[2].SaveConfig();

                                    for (int j = 0; j < VirtualFolderCount; j++)
                                    {
                                        RoboFTPServer.RSVirtualFolder virtualFolder;

                                        string sName = getSettings.IniReadValue(uInfo + " Virtual Folder" + j, "Name","");
                                        string sRelative = getSettings.IniReadValue(uInfo + " Virtual Folder" + j, "Relative","");
                                        string sResolved = getSettings.IniReadValue(uInfo + " Virtual Folder" + j, "Resolved","");


                                        if (sName.Length > 0)
                                        {
                                            virtualFolder = new RoboFTPServer.RSVirtualFolder();

                                            virtualFolder.Name = sName.Replace("\\\\", "\\");
                                            virtualFolder.Relative = sRelative.Replace("\\\\", "\\");
                                            virtualFolder.Resolved = sResolved.Replace("\\\\", "\\");

                                            userConfig.VirtualFolders.Add(virtualFolder);
                                            serverConfig.Servers[2].SaveConfig();
                                        }
                                        else
                                        {
                                            m_strBgThreadError += string.Format("Migrating: Unable to import unnamed virtualfolder this is no longer supported. ({0}: {1}, {2})",
                                                        UserName, sRelative, sResolved) + "\n\n";
                                        }
                                    }

                                    // Import Public Keys (Lordenix Certificates)
                                    int nPubKeysCount = getSettings.IniReadInt(uInfo + " Public Keys", "Count", 0);

                                    // Each PublicKey{n} value is a file path, and the whole file
                                    // text is added as one key. A missing or unreadable file is
                                    // skipped by the empty catch with no message.
                                    for (int keyindex = 0; keyindex < nPubKeysCount; keyindex++)
                                    {
                                        try
                                        {
                                            FileStream f_stream = new FileStream(getSettings.IniReadValue(uInfo + " Public Keys", "PublicKey" + keyindex, ""), FileMode.Open, FileAccess.Read);

                                            StreamReader reader = new StreamReader(f_stream);

                                            userConfig.PublicKeys.Add(reader.ReadToEnd());
                                        }
                                        catch { }
                                    }
                                }
                            }
                            bgStartServers.ReportProgress(100, "Saving imported configuration.");
                            // Final save of the global configuration after the per-server saves.
                            serverConfig.SaveConfig();

                        }
                        catch (Exception ex)
                        {
                            m_strBgThreadError += "A problem occurred while importing settings from old Robo-FTP Server.ini.\n\n" + ex.Message + "\n\n";
                        }
                    }
                    else
                    {
                        // No legacy INI: generate the SSH keys, the certificate and the port
                        // choices the two servers need.
                        try
                        {
                            // Create Default keys if not already created.
                            if (serverConfig.Servers[2].RSAKeyPath.Length == 0)
                            {
                                // Runs only when no RSA key path is set yet. The key file goes
                                // into the Server Keys location from the config manager and is
                                // saved with an empty passphrase.
                                bgStartServers.ReportProgress(100, "Creating default RSA server key.");

                                string sRSAKeyFilePath = Registry.GetSystemFilePath( "Server Keys", "Robo-FTP Server.rsa" );

                                BlackBoxSBSSHKeyStorage.TElSSHKey RSAKey = new BlackBoxSBSSHKeyStorage.TElSSHKey();
                                RSAKey.Generate(0, 2048); // 2048 RSA key
                                RSAKey.SavePrivateKey(sRSAKeyFilePath, "");
                                serverConfig.Servers[2].RSAKeyPath = sRSAKeyFilePath;

                                serverConfig.Servers[2].SaveConfig();
                            }

                            // Create Default DSS key
                            if (serverConfig.Servers[2].DSAKeyPath.Length == 0)
                            {
                                // Same for the DSS key. This branch also turns the SFTP server on,
                                // so RunServer becomes true only when a new DSS key was created
                                // here.
                                bgStartServers.ReportProgress(100, "Creating default DSS server key.");

                                string sDSSKeyFilePath = Registry.GetSystemFilePath("Server Keys", "Robo-FTP Server.dsa");

                                BlackBoxSBSSHKeyStorage.TElSSHKey DSSKey = new BlackBoxSBSSHKeyStorage.TElSSHKey();
                                DSSKey.Generate( 1, 2048); // 2048 DSA key
                                DSSKey.SavePrivateKey(sDSSKeyFilePath, "");
                                serverConfig.Servers[2].DSAKeyPath = sDSSKeyFilePath;
                                serverConfig.Servers[2].RunServer = true;

                                serverConfig.Servers[2].SaveConfig();
                            }
                        }
                        catch (Exception ex)
                        {
                            m_strBgThreadError += "Problem creating default SSH keys.\n\n" + ex.Message + "\n\n";
                        }

                        //Create SSL cert
                        try
                        {
                            bgStartServers.ReportProgress(100, "Creating default SSL certificate.");
                            // Creates a self-signed certificate only when no certificate path is
                            // set. Subject and issuer are the same name, the certificate is valid
                            // for one year from now, the country comes from the current region,
                            // and the other name fields are 'default'.
                            if (serverConfig.Servers[1].CertPath.Length == 0)
                            {
                                BlackBoxSBX509Ex.TElX509CertificateEx X509Certificate = new BlackBoxSBX509Ex.TElX509CertificateEx(new BlackBoxSBUtils.TSBComponentBase());

                                // Set subject name
                                BlackBoxSBX509.TName Name = new BlackBoxSBX509.TName();
                                Name.CommonName = "Robo-FTP Server";
                                // Two-letter region code, such as 'US' when the current region is
                                // the United States.
                                Name.Country = System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
                                Name.EMailAddress = "default";
                                Name.Locality = "default";
                                Name.Organization = "default";
                                Name.OrganizationUnit = "default";
                                Name.StateOrProvince = "default";

                                // Set cert info
                                X509Certificate.SetSubject(Name);

                                // For example, a certificate created at 10:00 on a given date is
                                // valid until 10:00 on the same date a year later.
                                DateTime dtNow = DateTime.Now;

                                X509Certificate.ValidFrom = dtNow;
                                dtNow = dtNow.AddYears(1);
                                X509Certificate.ValidTo = dtNow;

                                X509Certificate.SetIssuer(Name);

                                X509Certificate.Generate(BlackBoxSBAlgorithmIdentifier.TElAlgorithmIdentifier.CreateByAlgorithm(0), BlackBoxSBAlgorithmIdentifier.TElAlgorithmIdentifier.CreateByAlgorithm(8), 2048);

                                string _sCertFileName = "Robo-FTP Server.pfx";
                                // The PFX file goes to the SSL Certificates store path from the
                                // config manager and has an empty password.
                                string sPFXCertificatePath = Registry.GetStoreFilePath("SSL Certificates", _sCertFileName);
                                
                                FileStream fs = new FileStream(sPFXCertificatePath, System.IO.FileMode.Create);
                                int nRet = X509Certificate.SaveToStreamPFX(fs,"");
                                fs.Close();										
                                
                                // A zero return from SaveToStreamPFX counts as success; only then
                                // is the path stored and the FTP server set to run.
                                if (nRet == 0)
                                {
                                    serverConfig.Servers[1].CertPath = sPFXCertificatePath;

                                    serverConfig.Servers[1].RunServer = true;
                                    serverConfig.Servers[1].SaveConfig();
                                }
                                else
	                                m_strBgThreadError += "Problem creating default SSL certificate file.\n\n";
                            }
                        }
                        catch (Exception ex)
                        {
                            m_strBgThreadError += "Problem creating default SSL certificate.\n\n" + ex.Message + "\n\n";
                        }

                        try
                        {
                            bgStartServers.ReportProgress(100, "Checking available ports.");


                            // Both servers bind to ProcessUtils.AnyAddress. Each standard port is
                            // claimed only when PortInUse finds no listener on it: 21 for FTP, 22
                            // for SFTP and 990 for implicit FTPS. Any nonzero result, including
                            // the -1 error value, leaves that port at 0.
                            serverConfig.Servers[1].BindAddress = ProcessUtils.AnyAddress;
                            serverConfig.Servers[2].BindAddress = ProcessUtils.AnyAddress;

                            int nRetPortCode;
                            nRetPortCode = PortInUse(ProcessUtils.AnyAddress, 21);
                            if ( nRetPortCode != 0 )
                            {
                                // Port 21 in use
                                serverConfig.Servers[1].FTPPort = 0;
                            }
                            else
                            {
                                serverConfig.Servers[1].FTPPort = 21;
                            }

                            nRetPortCode = PortInUse(ProcessUtils.AnyAddress, 22);
                            if (nRetPortCode != 0)
                            {
                                // Port 22 in use
                                serverConfig.Servers[2].SSHPort = 0;
                            }
                            else
                            {
                                serverConfig.Servers[2].SSHPort = 22;
                            }

                            // The SFTP entry is given no HTTP, HTTPS, FTP or implicit port.
                            serverConfig.Servers[2].HTTPPort = 0;
                            serverConfig.Servers[2].HTTPSPort = 0;

                            serverConfig.Servers[2].FTPPort = 0;
                            serverConfig.Servers[2].ImplicitPort = 0;

                            nRetPortCode = PortInUse(ProcessUtils.AnyAddress, 990);
                            if (nRetPortCode != 0)
                            {
                                // Port 990 in use
                                serverConfig.Servers[1].ImplicitPort = 0;
                            }
                            else
                            {
                                serverConfig.Servers[1].ImplicitPort = 990;
                            }

                            serverConfig.Servers[1].HTTPPort = 0;
                            serverConfig.Servers[1].HTTPSPort = 0;

                            serverConfig.SaveConfig();
                        }
                        catch (Exception ex)
                        {
                            m_strBgThreadError += "Problem checking available ports.\n\n" + ex.Message + "\n\n";
                        }
                    }

                    // SFTP starts before FTP, so when both run, sFirstNodeToShow ends as
                    // NodeFTPServer. Each start has its own try, so an SFTP failure does not stop
                    // the FTP start.
                    bgStartServers.ReportProgress(100, "Starting SFTP server.");

                    // Start SSH Server
                    try
                    {
                        if (serverConfig.Servers[2].RunServer == true)
                        {
                            sFirstNodeToShow = "NodeSFTPServer";
                            serverConfig.Servers[2].StartServer();
                        }
                    }
                    catch (Exception ex)
                    {
                         m_strBgThreadError += "Error starting SFTP server:\n\n" + ex.Message;
                    }

                    bgStartServers.ReportProgress(100, "Starting FTP server.");

                    // Start FTP Server
                    try
                    {
                        if (serverConfig.Servers[1].RunServer == true)
                        {
                            sFirstNodeToShow = "NodeFTPServer";
                            serverConfig.Servers[1].StartServer();
                        }
                    }
                    catch (Exception ex)
                    {
                         m_strBgThreadError += "Error starting FTP server:\n\n" + ex.Message;
                    }
                }
                else
                {
                    // Check for Legacy configuration.
                    bool bConvertSettings = !Registry.Read<bool>("ImportOffered", false);
                    // ImportOffered false means no import has been offered yet. UpgradeFrom
                    // defaults to 'v*', which matches none of the explicit cases and so searches
                    // every version.
                    string sSourceVersion = Registry.Read<string>("UpgradeFrom", "v*");

                    // Import from a prior version, if it exists.
                    if (bConvertSettings)
                    {
                        // Manifest key names of the earlier versions the config manager can import
                        // from at machine scope.
                        string[] validSourceVersions = Registry.InitVersions(ConfigScope.Machine);

                        if (validSourceVersions.Length > 0)
                        {
                            // Explicit source
                            if (sSourceVersion == "v33")
                            {
                                // Imports every manifest whose name starts with the 3.3 prefix, in
                                // the order returned.
                                foreach (string sValidSourceVersionManifestKeyname in validSourceVersions)
                                {
                                    if (sValidSourceVersionManifestKeyname.StartsWith("Robo-FTP Server 3.3"))
                                    {
                                        bgStartServers.ReportProgress(100, string.Format( "Importing settings from {0}", sValidSourceVersionManifestKeyname ));
                                        Registry.ImportVersion(sValidSourceVersionManifestKeyname, out irFrom33);
                                    }
                                }
                            }
                            else if (sSourceVersion == "v320")
                            {
                                foreach (string sValidSourceVersionManifestKeyname in validSourceVersions)
                                {
                                    if (sValidSourceVersionManifestKeyname.StartsWith("Robo-FTP Server 3.2.5"))
                                    {
                                        bgStartServers.ReportProgress(100, string.Format( "Importing settings from {0}", sValidSourceVersionManifestKeyname ));
                                        Registry.ImportVersion(sValidSourceVersionManifestKeyname, out irFrom320);
                                    }
                                }
                            }
                            else if (sSourceVersion == "v326")
                            {
                                foreach (string sValidSourceVersionManifestKeyname in validSourceVersions)
                                {
                                    if (sValidSourceVersionManifestKeyname.StartsWith("Robo-FTP Server 3.2.6"))
                                    {
                                        bgStartServers.ReportProgress(100, string.Format("Importing settings from {0}", sValidSourceVersionManifestKeyname));
                                        Registry.ImportVersion(sValidSourceVersionManifestKeyname, out irFrom326);
                                    }
                                }
                            }
                            // Search from any version
                            else
                            {
                                // Without an explicit source, every non-null manifest name with
                                // the product prefix is imported in array order, with each result
                                // going to irNew.
                                foreach (string sValidSourceVersionManifestKeyname in validSourceVersions)
                                {
                                    if (sValidSourceVersionManifestKeyname != null)
                                    {
                                        if (sValidSourceVersionManifestKeyname.StartsWith("Robo-FTP Server"))
                                        {
                                            bgStartServers.ReportProgress(100, string.Format("Importing settings from {0}",
                                                                                            sValidSourceVersionManifestKeyname));
                                            Registry.ImportVersion(sValidSourceVersionManifestKeyname, out irNew);
                                        }
                                    }
                                }
                            }
                        }
                        // Marked as offered even when no version was found, so this import runs at
                        // most once per configuration.
                        Registry.Write<bool>("ImportOffered", true);
                    }

                    bgStartServers.ReportProgress(100, "Normal load.");

                    // Check for Remote Server Commands init
                    GroupsINIFilePath = InstallDir + "\\RSCommands.ini";
                    // Existing configurations also get the default INI files recreated if they
                    // were deleted.
                    if (!File.Exists(GroupsINIFilePath))
                        CreateRSCommandsINI();

                    LevelsINIFilePath = InstallDir + "\\RSSecurity.ini";
                    if (!File.Exists(LevelsINIFilePath))
                        CreateRSSecurityINI();

                    // The tray icon starts as standby and turns active only when licensed and at
                    // least one server is set to run. FTP is checked last, so it wins the
                    // first-node choice when both run.
                    IsServerActive = false;

                    if (LicenseUtils.IsLicensed(1))
                    {
                        if (serverConfig.Servers[2].RunServer)
                        {
                            sFirstNodeToShow = "NodeSFTPServer";
                            IsServerActive = true;
                        }

                        if (serverConfig.Servers[1].RunServer)
                        {
                            sFirstNodeToShow = "NodeFTPServer";
                            IsServerActive = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything else in configuration and startup. The message is shown by
                // StartServers, not through the Error property of RunWorkerCompleted.
                System.Diagnostics.Debug.WriteLine(ex);
                m_strBgThreadError += "Error starting servers.\n\n" + ex.Message;
            }
        }

        private void bgStartServers_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Every ReportProgress call in the worker passes 100 together with a status string, so
            // only the text changes and UserState is never null here.
            bar.Status = e.UserState.ToString();
        }

        /// <summary>
        /// Closing the dialog makes ShowDialog return in StartServers, which then shows
        /// m_strBgThreadError. e.Error is set only for an exception that escaped DoWork's own catch
        /// blocks.
        /// </summary>
        private void bgStartServers_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bar.Close();
            if (e.Error != null)
            {
                MessageBoxEx.Show(this, "A problem occurred while starting the server(s):\n\n" + e.Error.ToString(),
                    "Server Console Initialization Warning",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }

        }

        /// <summary>
        /// F5 reloads the current page's settings without swapping controls. The FTP page reloads
        /// general and SSL settings but not Advanced, and Administration also reloads sync
        /// settings. The License node has no case, so F5 there does nothing.
        /// </summary>
        private void treeViewMainForm_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.F5) 
            {
                switch (treeViewMainForm.SelectedNode.Name)
                {
                    case "NodeFTPServer":
                        controlFTPServer.LoadGeneralSettings();
                        controlFTPServer.LoadSSLSettings();
                        break;
                    case "NodeSFTPServer":
                        controlSFTPServer.LoadGeneralSettings();
                        controlSFTPServer.LoadSSHSettings();
                        break;
                    case "NodeUsers":
                        controlUsers.LoadUserSettings();
                        break;
                    case "NodeVirtualFolders":
                        controlVirtualFolders.LoadSettings();
                        break;
                    case "NodeServerAccess":
                        controlServerAccess.LoadSettings();
                        break;
                    case "NodeInformation":
                        controlInformation.LoadClientsOnlineSettings();
                        controlInformation.LoadLoggingSettings();
                        break;
                    case "NodeAutomation":
                        controlAutomation.LoadEventScriptConfig();
                        break;
                    case "NodeAdministration":
                        controlAdministration.LoadServiceSettings();
                        controlAdministration.LoadConfigSyncSettings();
                        break;
                }
            }
        }
    }
}
