/*
 * Wraps the Windows Service Control Manager and LSA through P/Invoke to delete a service, read its
 * logon account, or change that account and then grant it the service logon right. SCM holds one
 * manager handle, and each service method opens it if needed. A method closes the handle before
 * returning only if it opened it, so a caller that calls OpenSCManager first keeps one handle
 * across several calls until CloseSCManager or Dispose. Service handles are opened per call and
 * closed in a finally block.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.ServiceProcess;

namespace ProcessingFramework.Services
{
    public class SCM : IDisposable
    {
        /// <summary>
        /// SERVICE_NO_CHANGE is passed for each numeric setting ChangeServiceConfig should leave as
        /// it is.
        /// </summary>
        public const uint SC_MANAGER_ALL_ACCESS = 0xF003F;
        public const uint SERVICE_ALL_ACCESS = 0xF01FF;
        public const uint SERVICE_NO_CHANGE = 0xFFFFFFFF;
        public const uint ERROR_INSUFFICIENT_BUFFER = 122;

        /// <summary>
        /// No CharSet is given, so strings marshal as ANSI, and the same default applies to the
        /// QUERY_SERVICE_CONFIG strings read back by PtrToStructure.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "OpenSCManager")]
        static extern IntPtr OpenSCManager(string machineName, string databaseName, uint desiredAccess);

        [DllImport("advapi32.dll", EntryPoint = "CloseServiceHandle")]
        static extern int CloseServiceHandle(IntPtr serviceHandle);

        [DllImport("advapi32.dll", EntryPoint = "DeleteService")]
        static extern int DeleteService(IntPtr serviceHandle);


        [DllImport("advapi32.dll", EntryPoint = "ChangeServiceConfig")]
        static extern int ChangeServiceConfig(IntPtr serviceHandle, uint serviceType, uint startType,
              uint errorControl, string binaryPath, string loadGroupOrder, uint tagId, string dependencies,
              string serviceStartName, string password, string displayName);


        [DllImport("advapi32.dll", EntryPoint = "OpenService")]
        static extern IntPtr OpenService(IntPtr scmHandle, string serviceName, uint desiredAccess);


        [DllImport("advapi32.dll", EntryPoint = "QueryServiceConfig", SetLastError = true)]
        static extern int QueryServiceConfig(IntPtr serviceHandle, IntPtr qsc, uint buffSize, out uint bytesNeeded);


        /// <summary>
        /// Mirrors the native configuration record field by field in order; its string fields point
        /// into the buffer filled by the second QueryServiceConfig call.
        /// </summary>
        struct QUERY_SERVICE_CONFIG
        {
            public uint serviceType;
            public uint startType;
            public uint errorControl;
            public string binaryPath;
            public string loadGroupOrder;
            public uint tagId;
            public string dependencies;
            public string serviceStartName;
            public string displayName;
        }

        [DllImport("kernel32.dll", EntryPoint = "GetLastError")]
        static extern uint GetLastError();


        IntPtr scmHandle = IntPtr.Zero;

        public SCM() { }

        public bool IsSCManagerOpen
        {
            get
            {
                return scmHandle != IntPtr.Zero;
            }
        }

        /// <summary>
        /// Returns true at once when a handle is already held, so repeated calls reuse it; null
        /// machine and database names select the local machine's default service database.
        /// </summary>
        public bool OpenSCManager()
        {
            if (IsSCManagerOpen)
                return true;

            return (scmHandle = OpenSCManager(null, null, SC_MANAGER_ALL_ACCESS)) != IntPtr.Zero;
        }

        public bool DeleteService(string serviceName)
        {
            // Only a handle opened by this call is closed in the outer finally, so a session the
            // caller opened with OpenSCManager survives.
            bool openedHere = !IsSCManagerOpen;

            try
            {
                if (this.OpenSCManager())
                {
                    IntPtr svc = OpenService(scmHandle, serviceName, SERVICE_ALL_ACCESS);

                    try
                    {
                        // A nonzero native result means success; returning inside the try still
                        // runs the inner finally, which closes the service handle.
                        if (svc != IntPtr.Zero)
                            return DeleteService(svc) != 0;
                    }
                    finally
                    {
                        if (svc != IntPtr.Zero)
                            CloseServiceHandle(svc);
                    }
                }

                return false;
            }
            finally
            {
                if (openedHere)
                    CloseSCManager();
            }
        }

        /// <summary>
        /// Resetting in finally marks the object closed even if closing throws, and a second call
        /// does nothing because the handle is then zero.
        /// </summary>
        public void CloseSCManager()
        {
            try
            {
                if (scmHandle != IntPtr.Zero)
                {
                    CloseServiceHandle(scmHandle);
                }
            }
            finally
            {
                scmHandle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// The result reflects only ChangeServiceConfig; if granting the logon right fails
        /// afterwards, that is shown in a message box and does not change the return value.
        /// </summary>
        public bool ChangeServiceAccount(string serviceName, string account, string password)
        {
            bool openedHere = !IsSCManagerOpen;
            try
            {
                if (!this.OpenSCManager())
                    return false;

                IntPtr svc = OpenService(scmHandle, serviceName, SERVICE_ALL_ACCESS);
                try
                {
                    if (svc == IntPtr.Zero)
                        return false;

                    string acc = account;
                    // SERVICE_NO_CHANGE keeps type, start type and error control, and the null
                    // strings keep binary path, group, dependencies and display name, so only
                    // account and password change.
                    int success = ChangeServiceConfig(svc, SERVICE_NO_CHANGE, SERVICE_NO_CHANGE, SERVICE_NO_CHANGE,
                        null, null, 0, null, acc, password, null);

                    if (success != 0)
                    {
                        string msg = "";
                        // LocalSystem, matched case-insensitively, is skipped; any other account
                        // is granted SeServiceLogonRight through LSA.
                        if (acc.ToLower() != "LocalSystem".ToLower())
                        {
                            // A leading dot-backslash is removed before the LSA lookup, so
                            // .\svcuser becomes svcuser.
                            if (acc.StartsWith(".\\")) acc = acc.Substring(2);
                            LSAUtility.SetRight(acc, "SeServiceLogonRight", out msg);
                            if (!String.IsNullOrEmpty(msg))
                            {
                                MessageBox.Show(msg,
                                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                    }

                    return success!=0;

                }
                finally
                {
                    if (svc != IntPtr.Zero)
                        CloseServiceHandle(svc);
                }
            }
            finally
            {
                if (openedHere)
                    CloseSCManager();
            }

        }

        /// <summary>
        /// Returns the service's logon account name, or null when the manager or service cannot be
        /// opened or either query fails.
        /// </summary>
        public string GetServiceAccount(string serviceName)
        {
            bool openedHere = !IsSCManagerOpen;

            try
            {
                if (!this.OpenSCManager())
                    return null;

                IntPtr svc = OpenService(scmHandle, serviceName, SERVICE_ALL_ACCESS);
                // This return comes before the try, so the finally never sees a zero service
                // handle.
                if (svc == IntPtr.Zero)
                    return null;

                try
                {

                    IntPtr qscPtr = IntPtr.Zero;

                    uint bytesNeeded = 0;

                    // The first call passes a zero-length buffer only to learn the size; it is
                    // expected to fail with ERROR_INSUFFICIENT_BUFFER and set bytesNeeded.
                    int success = QueryServiceConfig(svc, IntPtr.Zero, 0, out bytesNeeded);

                    if (success==0)
                    {
                        // GetLastWin32Error works here because the import sets SetLastError; any
                        // other error ends the lookup with null.
                        if (Marshal.GetLastWin32Error() != ERROR_INSUFFICIENT_BUFFER)
                            return null;

                        // One block holds the structure plus the strings it points to, which is
                        // why bytesNeeded exceeds the structure's own size.
                        qscPtr = Marshal.AllocHGlobal((int)bytesNeeded);

                        try
                        {
                            success = QueryServiceConfig(svc, qscPtr, bytesNeeded, out bytesNeeded);

                            if (success == 0)
                                return null;

                            // PtrToStructure copies the pointed-to strings into managed strings,
                            // so the returned name stays valid after the finally frees the buffer.
                            QUERY_SERVICE_CONFIG q = (QUERY_SERVICE_CONFIG)Marshal.PtrToStructure(qscPtr, typeof(QUERY_SERVICE_CONFIG));
                            return q.serviceStartName;
                        }
                        finally
                        {
                            Marshal.FreeHGlobal(qscPtr);
                        }
                    }

                    return null;

                }
                finally
                {
                    if (svc != IntPtr.Zero)
                        CloseServiceHandle(svc);
                }
            }
            finally
            {
                if (openedHere)
                    CloseSCManager();
            }
        }

        public void Dispose()
        {
            CloseSCManager();
        }

        /// <summary>
        /// Shows ServiceAccountForm modally for the named service and returns true only when the
        /// dialog ends with OK.
        /// </summary>
        public static bool ConfigureServiceAccount(string svcName)
        {
            using (ServiceAccountForm frm = new ServiceAccountForm())
            {
                frm.ServiceName = svcName;
                if (frm.ShowDialog() != DialogResult.OK)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// A Program Files path containing (x86), as a 32-bit process on 64-bit Windows sees it,
        /// selects SysWOW64 under windir; otherwise the runtime's system directory is used.
        /// </summary>
        public static string GetSystemDirectory()
        {
            string pf = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            if (pf.ToLower().IndexOf("(x86)") >= 0)
            {
                return Path.Combine(Environment.ExpandEnvironmentVariables("%windir%"), "SysWOW64");
            }
            else
            {
                return Environment.SystemDirectory;
            }
        }

        /// <summary>
        /// Builds config\systemprofile under GetSystemDirectory, or returns an empty string if that
        /// throws.
        /// </summary>
        public static string GetSystemProfilePath()
        {
            try
            {
                string dir = GetSystemDirectory();
                dir = Path.Combine(dir, "config\\systemprofile");
                return dir;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// True only when the system profile's Desktop folder exists; an empty path or any
        /// exception gives false.
        /// </summary>
        public static bool CheckSystemProfile()
        {
            try
            {
                string dir = GetSystemProfilePath();
                if (String.IsNullOrEmpty(dir))
                    return false;

                dir = Path.Combine(dir, "Desktop");
                return Directory.Exists(dir);
            }
            catch
            {
                return false;
            }
        }
        
        public static bool CreateSystemProfile()
        {
            try
            {
                string dir = GetSystemProfilePath();
                dir = Path.Combine(dir, "Desktop");
                if (String.IsNullOrEmpty(dir))
                    return false;
                // CreateDirectory also creates missing parent folders and succeeds when the folder
                // already exists, so repeated calls return true.
                return Directory.CreateDirectory(dir) != null;
            }
            catch
            {
                return false;
            }
        }

    }

    class LSAUtility
    {
        /// <summary>
        /// Resolves the account to a SID, opens the LSA policy and adds the right to that SID.
        /// Returns the Win32 code of the last step run, zero on success; on failure errorMessage
        /// gets a resource text plus that code.
        /// </summary>
        public static int SetRight(string accountName, string privilegeName, out string errorMessage)
        {
            int sidSize = 0, refDomainSize = 0, use = 0;
            IntPtr sid = System.IntPtr.Zero;
            int winErrCode = 0;
            StringBuilder referencedDomain = null;
            errorMessage = "";

            // This lookup passes no buffers so that sidSize and refDomainSize receive the required
            // sizes; its result is not checked.
            LookupAccountName(null, accountName, sid, ref sidSize, referencedDomain, ref refDomainSize, ref use);
            referencedDomain = new StringBuilder(refDomainSize);
            sid = Marshal.AllocHGlobal(sidSize);
            // The second lookup fills the SID buffer and domain name; on failure the error comes
            // from GetLastWin32Error, which the import's SetLastError makes available.
            if (!LookupAccountName(null, accountName, sid, ref sidSize, referencedDomain, ref refDomainSize, ref use))
            {
                winErrCode = Marshal.GetLastWin32Error();
                errorMessage = ProcessingFramework.Properties.Resources.strErrAccountName + " " + winErrCode;
            }
            else
            {
                // 0x1FFF is the bitwise OR of the thirteen LSA_AccessPolicy values, 0x0001 through
                // 0x1000.
                int POLICY_ALL_ACCESS = 0x00001FFF;
                int retVal;

                IntPtr lsaHandle = IntPtr.Zero;
                LSA_UNICODE_STRING systemName = new LSA_UNICODE_STRING();
                LSA_OBJECT_ATTRIBUTES lsaAttr = new LSA_OBJECT_ATTRIBUTES();
                retVal = LsaOpenPolicy(ref systemName, ref lsaAttr, POLICY_ALL_ACCESS, out lsaHandle);
                // LsaOpenPolicy returns an NTSTATUS; the conversion yields a Win32 code where zero
                // means success.
                winErrCode = LsaNtStatusToWinError(retVal);
                if (winErrCode != 0)
                {
                    errorMessage = ProcessingFramework.Properties.Resources.strErrOpenPolicy + " " + winErrCode;
                }
                else
                {
                    LSA_UNICODE_STRING[] privilegeString = new LSA_UNICODE_STRING[1];
                    privilegeString[0] = new LSA_UNICODE_STRING();
                    privilegeString[0].Buffer = Marshal.StringToHGlobalUni(privilegeName);
                    // Length counts bytes without a terminator and MaximumLength includes one: for
                    // SeServiceLogonRight, 19 characters, that gives 38 and 40.
                    privilegeString[0].Length = (ushort)(privilegeName.Length * sizeof(char));
                    privilegeString[0].MaximumLength = (ushort)((privilegeName.Length + 1) * sizeof(char));
                    retVal = LsaAddAccountRights(lsaHandle, sid, privilegeString, 1);
                    winErrCode = LsaNtStatusToWinError(retVal);
                    if (winErrCode != 0)
                    {
                        errorMessage = ProcessingFramework.Properties.Resources.strErrAddingAccount + " " + winErrCode;
                    }
                    // The buffer from StringToHGlobalUni is freed after LsaAddAccountRights
                    // returns, whatever status it reported.
                    Marshal.FreeHGlobal(privilegeString[0].Buffer);

                    LsaClose(lsaHandle);
                }
            }

            // The SID buffer comes from AllocHGlobal, so it is freed the same way, on failure too.
            Marshal.FreeHGlobal(sid);

            return winErrCode;
        }

        [DllImport("advapi32.dll", PreserveSig = true)]
        private static extern int LsaOpenPolicy(ref LSA_UNICODE_STRING SystemName,
                                               ref LSA_OBJECT_ATTRIBUTES ObjectAttributes, int DesiredAccess,
                                               out IntPtr PolicyHandle);


        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool LookupAccountName(
                               string lpSystemName, string lpAccountName,
                               IntPtr psid,
                               ref int cbsid,
                               StringBuilder domainName, ref int cbdomainLength, ref int use);


        [DllImport("advapi32.dll", SetLastError = true, PreserveSig = true)]
        static extern int LsaAddAccountRights(IntPtr PolicyHandle, IntPtr AccountSid, LSA_UNICODE_STRING[] UserRights, int CountOfRights);

        [DllImport("advapi32.dll")]
        static extern bool IsValidSid(IntPtr pSid);

        [DllImport("advapi32")]
        public static extern void FreeSid(IntPtr pSid);

        [DllImport("advapi32.dll")]
        static extern int LsaClose(IntPtr ObjectHandle);

        [DllImport("advapi32.dll")]
        static extern int LsaNtStatusToWinError(int status);

        [DllImport("kernel32.dll")]
        static extern int GetLastError();

        enum LSA_AccessPolicy : long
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

        /// <summary>
        /// Sequential layout keeps the fields in declaration order for marshalling; SetRight passes
        /// it with every field zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct LSA_OBJECT_ATTRIBUTES
        {
            public int Attributes;
            public int Length;
            public IntPtr RootDirectory;
            public IntPtr SecurityDescriptor;
            public IntPtr SecurityQualityOfService;
            public LSA_UNICODE_STRING ObjectName;
        };

        /// <summary>
        /// Counted UTF-16 string used by LSA: both lengths are in bytes, and Buffer need not end in
        /// a terminator.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct LSA_UNICODE_STRING
        {
            public UInt16 Length;
            public UInt16 MaximumLength;
            public IntPtr Buffer;
        };


    }
}
