/*
 * Runs SQL Server database backups, or copies databases from one server to another, from a single
 * option string. Progress and failures are written to the Windows Application event log. Execute
 * first calls AnalyzeParam, which resets the settings and fills the properties from "/Name:value"
 * options. Method then picks DBBackUpExecute (0 to 2) or DBCopyExecute (3). Each of those checks
 * its settings with a Check method, enables the backup privilege through AdjustToken, and loops
 * over the comma-separated database names, handing each one to SQLBackUp or DBCopy. All job state
 * lives in the instance's properties, so AnalyzeParam must run before either execute method reads
 * them.
 */
using System;
using System.Runtime.InteropServices;

namespace SQLServerTaskCon
{
    /// <summary>
    /// Holds one job's settings as properties. TimeOut is read once in the constructor. The other
    /// settings are parsed again on each Execute call, after most of them are reset.
    /// </summary>
    class SQLServerTaskConsole
    {
        #region API
        [DllImport("user32.dll")]
        public static extern void LockWorkStation();

        [DllImport("user32.dll",SetLastError=true)]
        public static extern bool ExitWindowsEx(ExitWindows uFlags, int dwReason);

        [DllImport("kernel32.dll")]
        public static extern IntPtr CreateWaitableTimer( IntPtr lpTimerAttributes, System.Boolean bManualReset, System.String lpTimerName);

        [DllImport("kernel32.dll")]
        public static extern bool SetWaitableTimer(System.IntPtr hTimer,[In] ref long pDueTime,System.Int32 lPeriod,System.IntPtr pfnCompletionRoutine,System.IntPtr lpArgToCompletionRoutine,System.Boolean fResume);

        [DllImport("kernel32",SetLastError=true,ExactSpelling=true)]
        public static extern Int32 WaitForSingleObject( IntPtr handle, UInt32 milliseconds);

        [DllImport("kernel32.dll")]
        static extern bool CancelWaitableTimer(System.IntPtr hTimer);
        /// <summary>
        /// Returns a pseudo-handle for the current process, which AdjustToken passes to
        /// OpenProcessToken to reach this process's own token.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern IntPtr GetCurrentProcess();

        /// <summary>
        /// Opens the access token of a process with the rights given in DesiredAccess. AdjustToken
        /// asks for the rights to query and to adjust privileges.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool OpenProcessToken(IntPtr ProcessHandle, UInt32 DesiredAccess, out IntPtr TokenHandle);

        /// <summary>
        /// Resolves a privilege name to its 64-bit LUID. The out long receives the whole LUID, so
        /// AdjustToken can write it straight into TOKEN_PRIVILEGES.Luid.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern bool LookupPrivilegeValue(string lpSystemName, string lpName, out long lpLuid);

        /// <summary>
        /// Changes privileges on the token using the entries in NewState. With BufferLength 0 and
        /// null PreviousState and ReturnLength, no copy of the earlier state is asked for.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool AdjustTokenPrivileges(IntPtr TokenHandle, bool DisableAllPrivileges, ref TOKEN_PRIVILEGES NewState, Int32 BufferLength, IntPtr PreviousState, IntPtr ReturnLength);
        const int _dwReason = 0x40040000; // 計画的なシャットダウン用のdwReason
        const string cpt = ".";         // マシン名（「.」はローカルマシン）
        const string log = "Application";   // イベントログの種類を指定します
        const string src = "SQLServerTaskCon.exe";     // ソースを入力します
        #region Win32 API
        /// <summary>
        /// Mirrors a native TOKEN_PRIVILEGES that holds exactly one privilege entry. The native
        /// LUID is two 32-bit halves aligned to 4 bytes. Pack = 1 keeps the Int64 at offset 4
        /// instead of 8, so the fields sit at offsets 0, 4 and 12, as the native layout expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct TOKEN_PRIVILEGES
        {
            public Int32 PrivilegeCount;
            /// <summary>
            /// The two 32-bit halves of the LUID read as one Int64, so the 8 bytes match the native
            /// order on little-endian Windows.
            /// </summary>
            public Int64 Luid;
            public Int32 Attributes;
        }
        public enum ExitWindows : uint
        {
            // ONE of the following five:
            EWX_LOGOFF = 0x00,
            EWX_SHUTDOWN = 0x01,
            EWX_REBOOT = 0x02,
            EWX_POWEROFF = 0x08,
            EWX_RESTARTAPPS = 0x40,
            // plus AT MOST ONE of the following two:
            EWX_FORCE = 0x00000004,
            EWX_FORCEIFHUNG = 0x10,
        }
        #endregion
        #endregion

        /// <summary>
        /// Chooses the job in Execute. 0, 1 and 2 run a backup and are also passed to
        /// SQLBackUp.DoBackup as its last argument. 3 runs a copy, and any other value runs
        /// nothing.
        /// </summary>
        public int Method
        {
            get { return _Method; }
            set{ _Method = value;}
        }
        /// <summary>
        /// Copied onto each SQLBackUp and DBCopy object before it does its work.
        /// </summary>
        public int TimeOut
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        #region DBBackUpPrameter
        public string Server
        {
            get { return _Server; }
            set { _Server = value; }
        }
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }
        /// <summary>
        /// Setting Password stores its encrypted form in CryptoPassword, whose setter decrypts it
        /// again. The comparisons stop the mutual calls once both sides agree: Password "p" sets
        /// CryptoPassword to E("p"), which decrypts back to "p" and so stops. This depends on
        /// DecryptString undoing EncryptString with the same key.
        /// </summary>
        public string Password
        {
            get { return _Password; }
            set 
            { 
                _Password = value;
                CryptoValue oCv = new CryptoValue();
                if (CryptoPassword != oCv.EncryptString(value,"CRYPTO_KEY_PLACEHOLDER"))
                {
                    CryptoPassword = oCv.EncryptString(value, "CRYPTO_KEY_PLACEHOLDER");
                }
            }
        }
        /// <summary>
        /// The reverse side of the pair: an encrypted value decrypts into Password, so either form
        /// given on the command line fills both.
        /// </summary>
        public string CryptoPassword
        {
            get { return _CryptoPassword; }
            set
            {
                _CryptoPassword = value;
                CryptoValue oCv = new CryptoValue();
                if (Password != oCv.DecryptString(value, "CRYPTO_KEY_PLACEHOLDER"))
                {
                    Password = oCv.DecryptString(value, "CRYPTO_KEY_PLACEHOLDER");
                }
            }
        }
        /// <summary>
        /// The raw comma-separated list as given. AnalyzeParam splits it into DBName, and
        /// CheckDBBackUp tests this raw string rather than the array.
        /// </summary>
        public string DBNames
        {
            get { return _DBNames; }
            set 
            { 
                _DBNames = value;
            }
        }
        /// <summary>
        /// The per-database names that the backup loop walks, one SQLBackUp run per entry.
        /// </summary>
        public string[] DBName
        {
            get { return _DBName; }
            set { _DBName = value; }
        }
        /// <summary>
        /// Removes one surrounding double quote at each end and makes sure the path ends in a
        /// backslash. For example, "\"D:\Backup\"" becomes D:\Backup and then D:\Backup\. An empty
        /// value is stored as empty.
        /// </summary>
        public string RemoteDir
        {
            get { return _RemoteDir; }
            set
            {
                // The empty check comes first because the Substring calls below need at least one
                // character.
                if (value != "")
                {
                    if (value.Substring(0,1)=="\"")
                    {
                        value = value.Substring(1);
                    }
                    if (value.Substring(value.Length - 1, 1) == "\"")
                    {
                        value = value.Substring(0,value.Length-1);
                    }
                    // Adding the backslash only when it is missing keeps a path like "D:\Work\"
                    // from becoming "D:\Work\\".
                    if (value.Substring(value.Length - 1, 1) == "\\")
                    {
                        _RemoteDir = value;
                    }
                    else
                    {
                        _RemoteDir = value + @"\";
                    }
                }
                else
                {
                    _RemoteDir = "";
                }
            }
        }
        /// <summary>
        /// Same quote stripping and trailing backslash as RemoteDir. The result is handed to
        /// SQLBackUp.DoBackup as its second argument.
        /// </summary>
        public string LocalDir
        {
            get { return _LocalDir; }
            set
            {
                if (value != "")
                {
                    if (value.Substring(0, 1) == "\"")
                    {
                        value = value.Substring(1);
                    }
                    if (value.Substring(value.Length - 1, 1) == "\"")
                    {
                        value = value.Substring(0, value.Length - 1);
                    }
                    if (value.Substring(value.Length - 1, 1) == "\\")
                    {
                        _LocalDir = value;
                    }
                    else
                    {
                        _LocalDir = value + @"\";
                    }
                }
                else
                {
                    _LocalDir = "";
                }
            }
        }
        /// <summary>
        /// AnalyzeParam accepts any integer here and passes it unchanged to DoBackup; a non-numeric
        /// value becomes 0.
        /// </summary>
        public int Save
        {
            get { return _Save; }
            set { _Save = value; }
        }
        /// <summary>
        /// AnalyzeParam forces this to 0 or 1. With 0, CheckDBBackUp requires UserName and
        /// Password; the value is also passed into SQLBackUp.
        /// </summary>
        public int Auth
        {
            get { return _Auth; }
            set { _Auth = value; }
        }
        #endregion

        #region DBCopyParameter
        public string ServerFrom
        {
            get { return _ServerFrom; }
            set { _ServerFrom = value; }
        }
        public string UserNameFrom
        {
            get { return _UserNameFrom; }
            set { _UserNameFrom = value; }
        }
        /// <summary>
        /// Same encrypt/decrypt pairing as Password and CryptoPassword, for the copy source.
        /// </summary>
        public string PasswordFrom
        {
            get { return _PasswordFrom; }
            set
            {
                _PasswordFrom = value;
                CryptoValue oCv = new CryptoValue();
                if (CryptoPasswordFrom != oCv.EncryptString(value, "CRYPTO_KEY_PLACEHOLDER"))
                {
                    CryptoPasswordFrom = oCv.EncryptString(value, "CRYPTO_KEY_PLACEHOLDER");
                }
            }
        }
        /// <summary>
        /// Decrypts into PasswordFrom, so the source password can be given in either form.
        /// </summary>
        public string CryptoPasswordFrom
        {
            get { return _CryptoPasswordFrom; }
            set
            {
                _CryptoPasswordFrom = value;
                CryptoValue oCv = new CryptoValue();
                if (PasswordFrom != oCv.DecryptString(value, "CRYPTO_KEY_PLACEHOLDER"))
                {
                    PasswordFrom = oCv.DecryptString(value, "CRYPTO_KEY_PLACEHOLDER");
                }
            }
        }
        /// <summary>
        /// The raw source list. It goes as a string to DBCopy.GetDBName, while its split form
        /// DBNameFrom drives the copy loop.
        /// </summary>
        public string DBNamesFrom
        {
            get { return _DBNamesFrom; }
            set
            {
                _DBNamesFrom = value;
            }
        }
        public string[] DBNameFrom
        {
            get { return _DBNameFrom; }
            set { _DBNameFrom = value; }
        }
        /// <summary>
        /// Same quote and backslash handling as RemoteDir. An empty value makes CheckDBCopy fail.
        /// </summary>
        public string RemoteDirFrom
        {
            get { return _RemoteDirFrom; }
            set
            {
                if (value!="")
                {
                    if (value.Substring(0, 1) == "\"")
                    {
                        value = value.Substring(1);
                    }
                    if (value.Substring(value.Length - 1, 1) == "\"")
                    {
                        value = value.Substring(0, value.Length - 1);
                    }
                    if (value.Substring(value.Length - 1, 1) == "\\")
                    {
                        _RemoteDirFrom = value;
                    }
                    else
                    {
                        _RemoteDirFrom = value + @"\";
                    }
                }
                else
                {
                    _RemoteDirFrom = "";
                }
            }
        }
        /// <summary>
        /// Unlike Auth, any integer is kept. Only 0 makes CheckDBCopy require the source user name
        /// and password.
        /// </summary>
        public int AuthFrom
        {
            get { return _AuthFrom; }
            set { _AuthFrom = value; }
        }

        public string ServerTo
        {
            get { return _ServerTo; }
            set { _ServerTo = value; }
        }
        public string UserNameTo
        {
            get { return _UserNameTo; }
            set { _UserNameTo = value; }
        }
        /// <summary>
        /// Same encrypt/decrypt pairing as Password and CryptoPassword, for the copy target.
        /// </summary>
        public string PasswordTo
        {
            get { return _PasswordTo; }
            set
            {
                _PasswordTo = value;
                CryptoValue oCv = new CryptoValue();
                if (CryptoPasswordTo != oCv.EncryptString(value, "CRYPTO_KEY_PLACEHOLDER"))
                {
                    CryptoPasswordTo = oCv.EncryptString(value, "CRYPTO_KEY_PLACEHOLDER");
                }
            }
        }
        /// <summary>
        /// Decrypts into PasswordTo, so the target password can be given in either form.
        /// </summary>
        public string CryptoPasswordTo
        {
            get { return _CryptoPasswordTo; }
            set 
            { 
                _CryptoPasswordTo = value;
                CryptoValue oCv = new CryptoValue();
                if (PasswordTo != oCv.DecryptString(value, "CRYPTO_KEY_PLACEHOLDER"))
                {
                    PasswordTo = oCv.DecryptString(value, "CRYPTO_KEY_PLACEHOLDER");
                }
            }
        }
        public string DBNamesTo
        {
            get { return _DBNamesTo; }
            set
            {
                _DBNamesTo = value;
            }
        }
        /// <summary>
        /// AnalyzeParam splits this from DBNamesTo so CheckDBCopy can compare counts. DBCopyExecute
        /// then replaces it with the names GetDBName returns.
        /// </summary>
        public string[] DBNameTo
        {
            get { return _DBNameTo; }
            set { _DBNameTo = value; }
        }
        /// <summary>
        /// A Constants.DBNameToPattern value that decides how target names are built. Only the
        /// UseTo patterns make CheckDBCopy require DBNamesTo.
        /// </summary>
        public int DBNamesToPattern
        {
            get { return _DBNamesToPattern; }
            set { _DBNamesToPattern = value; }
        }
        /// <summary>
        /// Same quote and backslash handling as RemoteDir. An empty value makes CheckDBCopy fail.
        /// </summary>
        public string RemoteDirTo
        {
            get { return _RemoteDirTo; }
            set
            {
                if (value != "")
                {
                    if (value.Substring(0, 1) == "\"")
                    {
                        value = value.Substring(1);
                    }
                    if (value.Substring(value.Length - 1, 1) == "\"")
                    {
                        value = value.Substring(0, value.Length - 1);
                    }
                    if (value.Substring(value.Length - 1, 1) == "\\")
                    {
                        _RemoteDirTo = value;
                    }
                    else
                    {
                        _RemoteDirTo = value + @"\";
                    }
                }
                else
                {
                    _RemoteDirTo = "";
                }
            }
        }
        public int AuthTo
        {
            get { return _AuthTo; }
            set { _AuthTo = value; }
        }

        /// <summary>
        /// Same quote and backslash handling as RemoteDir. It is passed to DBCopy.Connect as its
        /// last argument, and an empty value fails CheckDBCopy.
        /// </summary>
        public string LocalDirCopy
        {
            get { return _LocalDirCopy; }
            set
            {
                if (value != "")
                {
                    if (value.Substring(0, 1) == "\"")
                    {
                        value = value.Substring(1);
                    }
                    if (value.Substring(value.Length - 1, 1) == "\"")
                    {
                        value = value.Substring(0, value.Length - 1);
                    }
                    if (value.Substring(value.Length - 1, 1) == "\\")
                    {
                        _LocalDirCopy = value;
                    }
                    else
                    {
                        _LocalDirCopy = value + @"\";
                    }
                }
                else
                {
                    _LocalDirCopy = "";
                }
            }
        }

        
        #endregion
        /// <summary>
        /// With 0 as the default, an option string without /Method runs a backup.
        /// </summary>
        private int _Method=0;
        /// <summary>
        /// Replaced by the registry value in the constructor.
        /// </summary>
        private int _timeout=30;

        #region DBBackUpパラメータ
        private string _Server="";
        private string _UserName="";
        private string _Password="";
        private string _CryptoPassword="";
        private string _DBNames="";
        /// <summary>
        /// Starts as a single empty name and is only replaced when a non-empty DBNames value is
        /// parsed.
        /// </summary>
        private string[] _DBName = { "" };
        /// <summary>
        /// The C:\ defaults already end in a backslash, the form the directory setters produce.
        /// </summary>
        private string _RemoteDir=@"C:\";
        private string _LocalDir = @"C:\";
        private int _Save=0;
        private int _Auth=0;
        #endregion

        #region DBCopyパラメータ
        private string _ServerFrom = "";
        private string _UserNameFrom = "";
        private string _PasswordFrom = "";
        private string _CryptoPasswordFrom = "";
        private string _DBNamesFrom = "";
        private string[] _DBNameFrom = { "" };
        private string _RemoteDirFrom = @"C:\";
        private int _AuthFrom = 0;

        private string _ServerTo = "";
        private string _UserNameTo = "";
        private string _PasswordTo = "";
        private string _CryptoPasswordTo = "";
        private string _DBNamesTo = "";
        private string[] _DBNameTo = { "" };
        /// <summary>
        /// Target names default to the WithYMDHMS pattern when no /DBNamesToPattern is given.
        /// </summary>
        private int _DBNamesToPattern = (int)Constants.DBNameToPattern.WithYMDHMS;
        private string _RemoteDirTo = @"C:\";
        private int _AuthTo = 0;
        private string _LocalDirCopy = @"C:\";
        #endregion



        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SQLServerTaskConsole()
        {
            
            // Reads TimeOut from the registry. A value that is not a whole number makes int.Parse
            // throw, and there is no handler here, so the constructor itself fails.
            WinRegistry oWr = new WinRegistry();
            TimeOut = int.Parse(oWr.GetRegistry("TimeOut"));
        }

        /// <summary>
        /// 指定された処理を行う
        /// </summary>
        /// <param name="_Param"></param>
        public void Execute(string _Param)
        {
            // Any exception from parsing or from the chosen job is logged as an Information entry
            // with code 0001. Execute then returns normally.
            try
            {
                AnalyzeParam(_Param);
                // Values 0, 1 and 2 take the same backup path; DoBackup later receives Method to
                // tell them apart.
                switch (Method)
                {
                    case 0:
                        DBBackUpExecute();
                        break;
                    case 1:
                        DBBackUpExecute();
                        break;
                    case 2:
                        DBBackUpExecute();
                        break;
                    case 3:
                        DBCopyExecute();
                        break;
                }
            }
            catch (System.Exception e)
            {
                // Registers the source under the Application log on the local machine when it is
                // first needed. After that, the EventLog object is bound to that source.
                if (!System.Diagnostics.EventLog.SourceExists(src, cpt))
                {
                    System.Diagnostics.EventSourceCreationData MySrcData =new System.Diagnostics.EventSourceCreationData(src, log);
                    System.Diagnostics.EventLog.CreateEventSource(MySrcData);
                }
                System.Diagnostics.EventLog MyLog = new System.Diagnostics.EventLog(log, cpt, src);
                MyLog.WriteEntry("SQLServerTaskCon.exe 0001:" + e.Message, System.Diagnostics.EventLogEntryType.Information);
            }
        }

        /// <summary>
        /// 指定されたパラメータの解析を行う
        /// </summary>
        public void AnalyzeParam(string _Param)
        {
            try
            {
                // Resets every backup setting and most copy settings so that options left out of
                // this call do not carry over from an earlier one. Each pair of password
                // properties is set back to "" through its sync. RemoteDirFrom, RemoteDirTo and
                // LocalDirCopy are not in this list and keep their previous values.
                Method = 0;
                Server = "";
                UserName = "";
                Password = "";
                CryptoPassword = "";
                DBNames = "";
                DBName = new string[] { "" };
                RemoteDir = @"C:\";
                LocalDir = @"C:\";
                Save =0 ;
                Auth = 0;

                ServerFrom = "";
                UserNameFrom = "";
                PasswordFrom = "";
                CryptoPasswordFrom = "";
                DBNamesFrom = "";
                DBNameFrom = new string[] { "" };
                AuthFrom = 0;

                ServerTo = "";
                UserNameTo = "";
                PasswordTo = "";
                CryptoPasswordTo = "";
                DBNamesTo = "";
                DBNameTo = new string[] { "" };
                DBNamesToPattern = (int)Constants.DBNameToPattern.WithYMDHMS;
                AuthTo = 0;

                // Trimming drops trailing spaces so the last option's value does not end in
                // whitespace.
                _Param = _Param.Trim();
                // Options are split on a '/' at the start or after a space, so a value may contain
                // '/'. The text before the first '/' gives an empty token, which SepParam maps to
                // {"",""} and no case matches. Example: "/Method:3 /ServerFrom:db1" gives "",
                // "Method:3" and "ServerFrom:db1".
                string[] TmpParam=System.Text.RegularExpressions.Regex.Split(_Param, @"(?:^|\s)/");
                foreach (string TmpStr in TmpParam)
                {

                    // SepParam splits at the first colon only, so a value keeps its own colons.
                    // For example, "RemoteDir:D:\Work" gives the key "RemoteDir" and the value
                    // "D:\Work".
                    string[] TmpSepStr = SepParam(TmpStr.Trim());
                    // Keys are matched exactly, including case, and unknown keys are ignored. When
                    // a key appears twice, the later value wins.
                    switch (TmpSepStr[0])
                    {
                        case "Method":
                            // An empty or non-numeric value falls back to 0, which runs a backup.
                            if (TmpSepStr[1] != "")
                            {
                                Int32 Tmp;
                                if (Int32.TryParse(TmpSepStr[1], out Tmp))
                                {
                                    Method = Tmp;
                                }
                                else
                                {
                                    Method = 0;
                                }
                            }
                            else
                            {
                                Method = 0;
                            }
                            break;

                        case "Server":
                            Server = TmpSepStr[1];
                            break;
                        case "UserName":
                            UserName = TmpSepStr[1];
                            break;
                        // Password and CryptoPassword fill each other through their setters, so
                        // whichever of the two comes later in the string decides both.
                        case "Password":
                            Password = TmpSepStr[1];
                            break;
                        case "CryptoPassword":
                            CryptoPassword = TmpSepStr[1];
                            break;

                        case "DBNames":
                            DBNames = TmpSepStr[1];
                            // An empty value leaves DBName as reset above. Names are split on
                            // commas without trimming, so "a, b" gives "a" and " b", and "a,,b"
                            // gives an empty middle entry that the backup loop reports instead of
                            // backing up.
                            if (TmpSepStr[1] != "")
                            {
                                DBName = DBNames.Split(",".ToCharArray());
                            }
                            break;

                        case "RemoteDir":
                            RemoteDir = TmpSepStr[1];
                            break;
                        case "LocalDir":
                            LocalDir = TmpSepStr[1];
                            break;
                        case "Save":
                            // An empty or non-numeric Save becomes 0.
                            if (TmpSepStr[1] != "")
                            {
                                Int32 Tmp;
                                if (Int32.TryParse(TmpSepStr[1], out Tmp))
                                {
                                    Save = Tmp;
                                }
                                else
                                {
                                    Save = 0;
                                }
                            }
                            else
                            {
                                Save = 0;
                            }
                            break;
                        case "Auth":
                            if (TmpSepStr[1] != "")
                            {
                                Int32 Tmp;
                                // 0 と 1 のほかは、数でない値と同じく 0
                                if (Int32.TryParse(TmpSepStr[1], out Tmp) && (Tmp == 0 || Tmp == 1))
                                {
                                    Auth = Tmp;
                                }
                                else
                                {
                                    Auth = 0;
                                }
                            }
                            else
                            {
                                Auth = 0;
                            }
                            break;
                        case "ServerFrom":
                            ServerFrom = TmpSepStr[1];
                            break;
                        case "UserNameFrom":
                            UserNameFrom = TmpSepStr[1];
                            break;
                        case "PasswordFrom":
                            PasswordFrom = TmpSepStr[1];
                            break;
                        case "CryptoPasswordFrom":
                            CryptoPasswordFrom = TmpSepStr[1];
                            break;

                        // Splits the same way as DBNames: by commas, with no trimming.
                        case "DBNamesFrom":
                            DBNamesFrom = TmpSepStr[1];
                            if (TmpSepStr[1] != "")
                            {
                                DBNameFrom = DBNamesFrom.Split(",".ToCharArray());
                            }
                            break;

                        case "RemoteDirFrom":
                            RemoteDirFrom = TmpSepStr[1];
                            break;
                       
                        // Any integer is accepted here, unlike Auth; only non-numeric or empty
                        // input becomes 0.
                        case "AuthFrom":
                            if (TmpSepStr[1] != "")
                            {
                                Int32 Tmp;
                                if (Int32.TryParse(TmpSepStr[1], out Tmp))
                                {
                                    AuthFrom = Tmp;
                                }
                                else
                                {
                                    AuthFrom = 0;
                                }
                            }
                            else
                            {
                                AuthFrom = 0;
                            }
                            break;

                        case "ServerTo":
                            ServerTo = TmpSepStr[1];
                            break;
                        case "UserNameTo":
                            UserNameTo = TmpSepStr[1];
                            break;
                        case "PasswordTo":
                            PasswordTo = TmpSepStr[1];
                            break;
                        case "CryptoPasswordTo":
                            CryptoPasswordTo = TmpSepStr[1];
                            break;
                        // A non-numeric or empty value falls back to WithYMDHMS. Any integer is
                        // kept, even one outside the enum, and CheckDBCopy's switch then makes no
                        // name checks for it.
                        case "DBNamesToPattern":
                            if (TmpSepStr[1] != "")
                            {
                                Int32 Tmp;
                                if (Int32.TryParse(TmpSepStr[1], out Tmp))
                                {
                                    DBNamesToPattern = Tmp;
                                }
                                else
                                {
                                    DBNamesToPattern = (int)Constants.DBNameToPattern.WithYMDHMS;
                                }
                            }
                            else
                            {
                                DBNamesToPattern = (int)Constants.DBNameToPattern.WithYMDHMS;
                            }
                            break;
                        // Splits by commas like the other name lists. The resulting count is
                        // compared with DBNameFrom in CheckDBCopy.
                        case "DBNamesTo":
                            DBNamesTo = TmpSepStr[1];
                            if (TmpSepStr[1] != "")
                            {
                                DBNameTo = DBNamesTo.Split(",".ToCharArray());
                            }
                            break;

                        case "RemoteDirTo":
                            RemoteDirTo = TmpSepStr[1];
                            break;
                        case "AuthTo":
                            if (TmpSepStr[1] != "")
                            {
                                Int32 Tmp;
                                if (Int32.TryParse(TmpSepStr[1], out Tmp))
                                {
                                    AuthTo = Tmp;
                                }
                                else
                                {
                                    AuthTo = 0;
                                }
                            }
                            else
                            {
                                AuthTo = 0;
                            }
                            break;

                        case "LocalDirCopy":
                            LocalDirCopy = TmpSepStr[1];
                            break;

                    }
                }

            }
            catch
            {
                // Execute logs the message and runs nothing with the settings left half-read.
                throw;
            }
        }

        /// <summary>
        /// データベースのバックアップを行う。
        /// </summary>
        public void DBBackUpExecute()
        {
            try
            {
                if (!System.Diagnostics.EventLog.SourceExists(src, cpt))
                {
                    System.Diagnostics.EventSourceCreationData MySrcData = new System.Diagnostics.EventSourceCreationData(src, log);
                    System.Diagnostics.EventLog.CreateEventSource(MySrcData);
                }
                // One log object is used for every per-database entry in the loop.
                System.Diagnostics.EventLog MyLog = new System.Diagnostics.EventLog(log, cpt, src);

                // CheckDBBackUp has already logged what is missing, so this only returns.
                if (!CheckDBBackUp())
                {
                    return;
                }

                // Enables the backup privilege on this process before any database is handled.
                AdjustToken();

                
                // Each database gets its own SQLBackUp object. The object is given TimeOut, runs
                // DoBackup with the shared folders, Save and Method, and is closed with Exit
                // before the next name. An exception at any step skips the remaining names and is
                // logged by the catch below.
                for (int iForCount = 0; iForCount < DBName.Length; iForCount++)
                {
                    if (DBName[iForCount] != "")
                    {
                        MyLog.WriteEntry("SQLServerTaskCon.exe 0001:データベース：" + DBName[iForCount] + "のバックアップを実行します。", System.Diagnostics.EventLogEntryType.Information);
                        SQLBackUp oSql;
                        // Both branches make the same calls and pass Auth into SQLBackUp, so a
                        // value other than 0 or 1 builds no object. The start and end messages are
                        // still logged in that case.
                        if (Auth==0)
                        {
                            oSql = new SQLBackUp(Server, UserName, Password, DBName[iForCount],Auth);
                            oSql.TimeOut = TimeOut;
                            oSql.DoBackup(RemoteDir, LocalDir, Save, Method);
                            oSql.Exit();
                        }
                        if (Auth==1)
                        {
                            oSql = new SQLBackUp(Server, UserName, Password, DBName[iForCount], Auth);
                            oSql.TimeOut = TimeOut;
                            oSql.DoBackup(RemoteDir, LocalDir, Save, Method);
                            oSql.Exit();
                        }
                        MyLog.WriteEntry("SQLServerTaskCon.exe 0002:データベース：" + DBName[iForCount] + "のバックアップが終了しました。", System.Diagnostics.EventLogEntryType.Information);
                    }
                    else
                    {
                        // An empty entry, for example from "a,,b", is reported and skipped; the
                        // loop goes on with the next name.
                        MyLog.WriteEntry("SQLServerTaskCon.exe 0001:データベース：" + DBName[iForCount] + "の名前を確認してください。", System.Diagnostics.EventLogEntryType.Information);
                    }
                }

            }
            catch (System.Exception e)
            {
                // Failures are logged here with code 0001 and do not reach Execute.
                if (!System.Diagnostics.EventLog.SourceExists(src, cpt))
                {
                    System.Diagnostics.EventSourceCreationData MySrcData = new System.Diagnostics.EventSourceCreationData(src, log);
                    System.Diagnostics.EventLog.CreateEventSource(MySrcData);
                }
                System.Diagnostics.EventLog MyLog = new System.Diagnostics.EventLog(log, cpt, src);
                MyLog.WriteEntry("SQLServerTaskCon.exe 0001:" + e.Message, System.Diagnostics.EventLogEntryType.Information);

            }

        }

        /// <summary>
        /// DB間のデータベースコピーを行う。
        /// 2005以上限定。
        /// </summary>
        public void DBCopyExecute()
        {
            try
            {
                if (!System.Diagnostics.EventLog.SourceExists(src, cpt))
                {
                    System.Diagnostics.EventSourceCreationData MySrcData = new System.Diagnostics.EventSourceCreationData(src, log);
                    System.Diagnostics.EventLog.CreateEventSource(MySrcData);
                }
                System.Diagnostics.EventLog MyLog = new System.Diagnostics.EventLog(log, cpt, src);

                // CheckDBCopy has already logged what is missing, so this only returns.
                if (!CheckDBCopy())
                {
                    return;
                }

                AdjustToken();

                // One DBCopy object serves every pair: Connect is called for each pair, and Exit
                // once after the loop.
                DBCopy oDBCopy = new DBCopy();
                // Builds the target names from the raw source and target lists and the pattern.
                // The result replaces the DBNameTo array parsed from the options. The loop indexes
                // it in step with DBNameFrom, so it must hold at least as many names.
                DBNameTo=oDBCopy.GetDBName(DBNamesFrom, DBNamesTo, DBNamesToPattern);

                for (int iForCount = 0; iForCount < DBNameFrom.Length; iForCount++)
                {
                    if (DBNameFrom[iForCount] != "")
                    {
                        MyLog.WriteEntry("SQLServerTaskCon.exe 0001:データベース：" + DBNameFrom[iForCount] + "をデータベース："+DBNameTo[iForCount]+"としてコピーします。", System.Diagnostics.EventLogEntryType.Information);
                        // Passes both ends' server, credentials, database name, working folder and
                        // auth mode, plus the local working folder. TimeOut is set after Connect
                        // and before DoCopy.
                        oDBCopy.Connect(ServerFrom, UserNameFrom, PasswordFrom, DBNameFrom[iForCount], RemoteDirFrom, AuthFrom, ServerTo, UserNameTo, PasswordTo, DBNameTo[iForCount], RemoteDirTo, AuthTo, LocalDirCopy);
                        oDBCopy.TimeOut = TimeOut;
                        oDBCopy.DoCopy();
                        MyLog.WriteEntry("SQLServerTaskCon.exe 0001:データベース：" + DBNameFrom[iForCount] + "をデータベース：" + DBNameTo[iForCount] + "としてコピーしました。", System.Diagnostics.EventLogEntryType.Information);
                    }
                    else
                    {
                        // An empty source name is reported and skipped, and the loop goes on to
                        // the next pair.
                        MyLog.WriteEntry("SQLServerTaskCon.exe 0001:データベース：" + DBNameFrom[iForCount] + "の名前を確認してください。", System.Diagnostics.EventLogEntryType.Information);
                    }
                }
                oDBCopy.Exit();

            }
            catch (System.Exception e)
            {
                // An exception from any pair ends the loop. Later pairs are not copied, and the
                // message is logged here.
                if (!System.Diagnostics.EventLog.SourceExists(src, cpt))
                {
                    System.Diagnostics.EventSourceCreationData MySrcData = new System.Diagnostics.EventSourceCreationData(src, log);
                    System.Diagnostics.EventLog.CreateEventSource(MySrcData);
                }
                System.Diagnostics.EventLog MyLog = new System.Diagnostics.EventLog(log, cpt, src);
                MyLog.WriteEntry("SQLServerTaskCon.exe 0001:" + e.Message, System.Diagnostics.EventLogEntryType.Information);
            }
        }

        /// <summary>
        /// Collects the names of missing settings, joined by "・", and logs them in one entry with
        /// code 0101. For example, Auth 1 with empty Server and DBNames logs
        /// "サーバー・データベースが設定されていません。". A false result stops the backup before any database is
        /// touched.
        /// </summary>
        private bool CheckDBBackUp()
        {
            try
            {
                bool Ret = true;
                string ErrorMsg = "";
                if (Server=="")
                {
                    ErrorMsg = "サーバー";
                    Ret = false;
                }
                // A user name and password are only required when Auth is 0.
                if (Auth==0)
                {
                    if (UserName=="")
                    {
                        if (ErrorMsg!="")
                        {
                            ErrorMsg = ErrorMsg + "・ユーザ名";
                        }
                        else
                        {
                            ErrorMsg = "ユーザ名";
                        }
                        Ret = false;
                    }
                    if (Password == "")
                    {
                        if (ErrorMsg != "")
                        {
                            ErrorMsg = ErrorMsg + "・パスワード";
                        }
                        else
                        {
                            ErrorMsg = "パスワード";
                        }
                        Ret = false;
                    }
                }
                if (DBNames=="")
                {
                    if (ErrorMsg != "")
                    {
                        ErrorMsg = ErrorMsg + "・データベース";
                    }
                    else
                    {
                        ErrorMsg = "データベース";
                    }
                    Ret = false;
                }

                if (!Ret)
                {
                    if (!System.Diagnostics.EventLog.SourceExists(src, cpt))
                    {
                        System.Diagnostics.EventSourceCreationData MySrcData = new System.Diagnostics.EventSourceCreationData(src, log);
                        System.Diagnostics.EventLog.CreateEventSource(MySrcData);
                    }
                    System.Diagnostics.EventLog MyLog = new System.Diagnostics.EventLog(log, cpt, src);
                    
                    MyLog.WriteEntry("SQLServerTaskCon.exe 0101:" + ErrorMsg + "が設定されていません。", System.Diagnostics.EventLogEntryType.Information);
                    return false;
                }

                return true;

            }
            catch (System.Exception e)
            {

                // A failure in the check itself is logged with code 0102 and also returns false,
                // so the job does not run.
                System.Diagnostics.EventLog MyLog = new System.Diagnostics.EventLog(log, cpt, src);
                MyLog.WriteEntry("SQLServerTaskCon.exe 0102:" + e.Message, System.Diagnostics.EventLogEntryType.Information);
                return false;
            }
        }

        /// <summary>
        /// Builds three messages: missing source settings, missing target settings, and a separate
        /// count-mismatch text. They are combined into one 0101 entry. Any failure returns false so
        /// DBCopyExecute stops before touching either server.
        /// </summary>
        private bool CheckDBCopy()
        {
            try
            {
                bool Ret = true;
                string ErrorMsg = "";
                string ErrorMsgFrom = "";
                string ErrorMsgTo = "";

                if (ServerFrom == "")
                {
                    ErrorMsgFrom = "サーバー";
                    Ret = false;
                }
                if (AuthFrom == 0)
                {
                    if (UserNameFrom == "")
                    {
                        if (ErrorMsgFrom != "")
                        {
                            ErrorMsgFrom = ErrorMsgFrom + "・ユーザ名";
                        }
                        else
                        {
                            ErrorMsgFrom = "ユーザ名";
                        }
                        Ret = false;
                    }
                    if (PasswordFrom == "")
                    {
                        if (ErrorMsgFrom != "")
                        {
                            ErrorMsgFrom = ErrorMsgFrom + "・パスワード";
                        }
                        else
                        {
                            ErrorMsgFrom = "パスワード";
                        }
                        Ret = false;
                    }
                }
                if (DBNamesFrom == "")
                {
                    if (ErrorMsgFrom != "")
                    {
                        ErrorMsgFrom = ErrorMsgFrom + "・データベース";
                    }
                    else
                    {
                        ErrorMsgFrom = "データベース";
                    }
                    Ret = false;
                }
                if (RemoteDirFrom == "")
                {
                    if (ErrorMsgFrom != "")
                    {
                        ErrorMsgFrom = ErrorMsgFrom + "・コピー元サーバの作業フォルダ";
                    }
                    else
                    {
                        ErrorMsgFrom = "コピー元サーバの作業フォルダ";
                    }
                    Ret = false;
                }

                if (ServerTo == "")
                {
                    ErrorMsgTo = "サーバー";
                    Ret = false;
                }
                if (AuthTo == 0)
                {
                    if (UserNameTo == "")
                    {
                        if (ErrorMsgTo != "")
                        {
                            ErrorMsgTo = ErrorMsgTo + "・ユーザ名";
                        }
                        else
                        {
                            ErrorMsgTo = "ユーザ名";
                        }
                        Ret = false;
                    }
                    if (PasswordTo == "")
                    {
                        if (ErrorMsgTo != "")
                        {
                            ErrorMsgTo = ErrorMsgTo + "・パスワード";
                        }
                        else
                        {
                            ErrorMsgTo = "パスワード";
                        }
                        Ret = false;
                    }
                }
                // The UseFrom and WithYMD patterns need no target names. The UseTo patterns need
                // DBNamesTo, and the same number of names on both sides. An integer matching no
                // case skips these checks.
                switch (DBNamesToPattern)
                {
                    case (int)Constants.DBNameToPattern.UseFrom:
                    case (int)Constants.DBNameToPattern.WithYMD:
                    case (int)Constants.DBNameToPattern.WithYMDHMS:
                        break;
                    case (int)Constants.DBNameToPattern.UseTo:
                    case (int)Constants.DBNameToPattern.UseToWithYMD:
                    case (int)Constants.DBNameToPattern.UseToWithYMDHMS:
                        if (DBNamesTo == "")
                        {
                            if (ErrorMsgTo != "")
                            {
                                ErrorMsgTo = ErrorMsgTo + "・データベース";
                            }
                            else
                            {
                                ErrorMsgTo = "データベース";
                            }
                            Ret = false;
                        }
                        else
                        {
                            // Uses DBNameTo as split from DBNamesTo, before DBCopyExecute replaces
                            // it. For example, source "a,b" with target "x" fails here.
                            if (DBNameFrom.Length!=DBNameTo.Length)
                            {
                                if (ErrorMsg == "")
                                {
                                    ErrorMsg = "コピー元とコピー先のデータベースの数が一致しません。";
                                }
                                else
                                {
                                    ErrorMsg = ErrorMsg + "　コピー元とコピー先のデータベースの数が一致しません。";
                                }
                                Ret = false;
                            }
                        }
                        break;
                }

                if (RemoteDirTo == "")
                {
                    if (ErrorMsgTo != "")
                    {
                        ErrorMsgTo = ErrorMsgTo + "・コピー先サーバの作業フォルダ";
                    }
                    else
                    {
                        ErrorMsgTo = "コピー先サーバの作業フォルダ";
                    }
                    Ret = false;
                }

                // The local working folder is listed with the source settings in the message.
                if (LocalDirCopy == "")
                {
                    if (ErrorMsgFrom != "")
                    {
                        ErrorMsgFrom = ErrorMsgFrom + "・ローカルの作業フォルダ";
                    }
                    else
                    {
                        ErrorMsgFrom = "ローカルの作業フォルダ";
                    }
                    Ret = false;
                }

                if (!Ret)
                {
                    if (!System.Diagnostics.EventLog.SourceExists(src, cpt))
                    {
                        System.Diagnostics.EventSourceCreationData MySrcData = new System.Diagnostics.EventSourceCreationData(src, log);
                        System.Diagnostics.EventLog.CreateEventSource(MySrcData);
                    }
                    System.Diagnostics.EventLog MyLog = new System.Diagnostics.EventLog(log, cpt, src);
                    // The combined text is the mismatch text first, then "コピー元：" with its list,
                    // then "コピー先：" with its list, separated by full-width spaces.
                    if (ErrorMsgFrom !="")
                    {
                        if (ErrorMsg == "")
                        {
                            ErrorMsg = "コピー元：" + ErrorMsgFrom;
                        }
                        else
                        {
                            ErrorMsg = ErrorMsg + "　コピー元：" + ErrorMsgFrom;
                        }
                    }
                    if (ErrorMsgTo != "")
                    {
                        if (ErrorMsg == "")
                        {
                            ErrorMsg = "コピー先：" + ErrorMsgTo;
                        }
                        else
                        {
                            ErrorMsg = ErrorMsg + "　コピー先：" + ErrorMsgTo;
                        }
                    }

                    MyLog.WriteEntry("SQLServerTaskCon.exe 0101:" + ErrorMsg + "が設定されていません。", System.Diagnostics.EventLogEntryType.Information);
                    return false;
                }

                return true;

            }
            catch (System.Exception e)
            {
                // A failure in the check is logged with code 0102 and returns false like a missing
                // setting.
                System.Diagnostics.EventLog MyLog = new System.Diagnostics.EventLog(log, cpt, src);
                MyLog.WriteEntry("SQLServerTaskCon.exe 0102:" + e.Message, System.Diagnostics.EventLogEntryType.Information);
                return false;
            }
        }

        /// <summary>
        /// Splits one option into {key, value} at its first colon. An empty option, or one without
        /// a colon, gives {"", ""}, which matches no key in AnalyzeParam. On an exception it logs
        /// code 0103 and returns null.
        /// </summary>
        private string[] SepParam(string _param)
        {
            try
            {
                string[] Ret = { "", "" };
                if (_param == "")
                {
                    return Ret;
                }
                if (_param.IndexOf(":")==-1)
                {
                    return Ret;
                }
                // Only the first colon counts, so "LocalDir:C:\tmp" gives "LocalDir" and "C:\tmp".
                Ret[0] = _param.Substring(0, _param.IndexOf(":"));
                Ret[1] = _param.Substring(_param.IndexOf(":")+1);
                return Ret;
            }
            catch (System.Exception e)
            {
                System.Diagnostics.EventLog MyLog = new System.Diagnostics.EventLog(log, cpt, src);
                MyLog.WriteEntry("SQLServerTaskCon.exe 0103:" + e.Message, System.Diagnostics.EventLogEntryType.Information);
                return null;
            }
        }

        /// <summary>
        /// Opens this process's token and asks Windows to enable the single privilege named below,
        /// so the backup and copy steps that follow run with it.
        /// </summary>
        public void AdjustToken()
        {
            // Privilege tokens exist only on NT-family Windows; on other platforms this returns
            // without changing anything.
            if (System.Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;
            const uint TOKEN_QUERY = 0x00000008;
            const uint TOKEN_ADJUST_PRIVILEGES = 0x00000020;
            IntPtr hproc = GetCurrentProcess();
            IntPtr htok;
            // The token is opened with both query and adjust rights, as AdjustTokenPrivileges
            // needs.
            OpenProcessToken(hproc, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, out htok);
            TOKEN_PRIVILEGES tkp = new TOKEN_PRIVILEGES();
            // Attribute 0x2 is the Win32 flag that enables a privilege, and the count is 1 because
            // the struct holds one entry.
            tkp.Attributes = 0x00000002;
            tkp.PrivilegeCount = 1;
            // A null system name looks the privilege up on the local machine, and the LUID is
            // written straight into the struct.
            LookupPrivilegeValue(null, "SeBackUpPrivilege", out tkp.Luid);
            // With DisableAllPrivileges false, only the listed privilege changes, and the rest of
            // the token is left as it was.
            AdjustTokenPrivileges(htok,
                                     false, ref tkp, 0,
                                     IntPtr.Zero, IntPtr.Zero);
        }

    }
    
}
