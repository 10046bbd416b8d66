/*
 * Copies a SQL Server database from a source server to a target server without a shared file path.
 * The source is backed up through SQLBackUp into a local folder, possibly split into pieces. Each
 * local file is streamed into an IMAGE row of a global temporary table on the target, then written
 * back to the target's disk by bcp run through xp_cmdshell with a generated format file; split
 * pieces are joined by joint.exe before RESTORE DATABASE runs. Connect only stores settings.
 * DoCopy detects both versions, switches xp_cmdshell on through SMO where needed, runs
 * DoCopyExecute and switches it back. The file helpers all work through the shared _conn.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;

namespace SQLServerTaskCon
{
    /// <summary>
    /// Every setting lives in instance fields, and the helpers read the properties instead of
    /// taking them as arguments. Values set through Connect or the properties must therefore be in
    /// place before DoCopy runs.
    /// </summary>
    public class DBCopy
    {
        private const string cpt = @".";
        private const string log = @"Application";
        private const string src = @"SQLServerTaskCon.exe";

        /// <summary>
        /// Shared by every helper below. GetVersion, DoCopyExecute and Exit each replace or close
        /// it. DeleteFile, FileExists, GetFileSize, CreateFMT, CreateFile and Joint therefore act on
        /// whichever server it was last opened to, which is the target once DoCopyExecute has
        /// started.
        /// </summary>
        protected SqlConnection _conn;    // データベースに接続するプロパティ
        /// <summary>
        /// Passed unchanged, together with _Method, to SQLBackUp.DoBackup as its third and fourth
        /// arguments; their meaning is decided there.
        /// </summary>
        private int _Save = 0;
        private int _Method = 1;
        /// <summary>
        /// Default only: the constructor overwrites it from the registry value TimeOut. It is used
        /// both as the connection timeout and as the command timeout, in seconds.
        /// </summary>
        private int _timeout = 30;
        private int _VersionFrom = 0;
        private string _ServerFrom = "";
        private string _UserNameFrom = "";
        private string _PasswordFrom = "";
        /// <summary>
        /// Kept in step with _PasswordFrom by the two property setters, so either one may be
        /// assigned and the other follows.
        /// </summary>
        private string _CryptoPasswordFrom = "";
        private string _DBNameFrom = "";
        /// <summary>
        /// 0 selects a SQL Server login with user name and password, and 1 selects Windows
        /// integrated security. Every connection builder here handles only those two values.
        /// </summary>
        private int _AuthFrom = 0;
        /// <summary>
        /// Default used until RemoteDirFrom is set. The setter makes any non-empty value end in a
        /// backslash.
        /// </summary>
        private string _RemoteDirFrom = @"C:\";
        private string _RemoteFileNameBodyFrom = ""; 
        private string _RemoteFileNameBakFrom = "";
        private int _VersionTo = 0;
        private string _ServerTo = "";
        private string _UserNameTo = "";
        private string _PasswordTo = "";
        private string _CryptoPasswordTo = "";
        private string _DBNameTo = "";
        /// <summary>
        /// Folder on the target server's disk. bcp writes the rebuilt backup there, joint.exe is
        /// expected there, and the restore places the data and log files there as well.
        /// </summary>
        private string _RemoteDirTo = @"C:\";
        private string _RemoteFileNameBodyTo = "";
        private string _RemoteFileNameBakTo = "";
        private int _AuthTo = 0;
        /// <summary>
        /// Set by DoCopyExecute to ## plus a free name. The table is global so that bcp, which
        /// opens its own session, can read the rows written through _conn.
        /// </summary>
        private string _TempTableName = "";
        /// <summary>
        /// Folder on the machine running this code where SQLBackUp leaves the backup. PutFileToData
        /// reads the backup from here with a FileStream.
        /// </summary>
        private string _LocalDirCopy = @"C:\";
        private string _LocalFileNameBody = "";
        private string _LocalFileNameBak = "";
        /// <summary>
        /// Identity of the last row inserted by PutFileToData; CreateFile then exports exactly that
        /// row. Each file or piece gets a new row, so the value is consumed before the next
        /// PutFileToData call replaces it.
        /// </summary>
        private int _ID = 0;
        /// <summary>
        /// Full path of joint.exe on the target, built from RemoteDirTo; Joint runs it through
        /// xp_cmdshell.
        /// </summary>
        private string _RemoteJointFileName = "";
        /// <summary>
        /// Records whether xp_cmdshell was already on before DoCopy. What DoCopy must switch back
        /// is tracked separately in its local restore flags.
        /// </summary>
        private bool _EnableXp_cmdshellFrom = false;
        private bool _EnableXp_cmdshellTo = false;

        public int Save
        {
            get { return _Save; }
            set { _Save = value; }
        }

        public int Method
        {
            get { return _Method; }
            set { _Method = value; }
        }

        public int TimeOut
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        public int VersionFrom
        {
            get { return _VersionFrom; }
            set { _VersionFrom = value; }
        }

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

        public string PasswordFrom
        {
            get { return _PasswordFrom; }
            set
            {
                _PasswordFrom = value;
                CryptoValue oCv = new CryptoValue();
                // The inequality test ends the mutual calls between the two setters. Setting
                // PasswordFrom to p stores E(p) in CryptoPasswordFrom, and that setter assigns
                // PasswordFrom back only if D(E(p)) differs from p, so a matching round trip stops
                // after one round.
                if (CryptoPasswordFrom != oCv.EncryptString(value, "YOUR_ENCRYPTION_KEY")) CryptoPasswordFrom = oCv.EncryptString(value, "YOUR_ENCRYPTION_KEY");
            }
        }

        public string CryptoPasswordFrom
        {
            get { return _CryptoPasswordFrom; }
            set
            {
                _CryptoPasswordFrom = value;
                CryptoValue oCv = new CryptoValue();
                // Mirror of the PasswordFrom setter: decrypting here and encrypting there keeps
                // both fields consistent, whichever one a caller assigns first.
                if (PasswordFrom != oCv.DecryptString(value, "YOUR_ENCRYPTION_KEY")) PasswordFrom = oCv.DecryptString(value, "YOUR_ENCRYPTION_KEY");
            }
        }


        public string DBNameFrom
        {
            get { return _DBNameFrom; }
            set { _DBNameFrom = value; }
        }

        public int AuthFrom
        {
            get { return _AuthFrom; }
            set { _AuthFrom = value; }
        }

        public string RemoteDirFrom
        {
            get { return _RemoteDirFrom; }
            set {
                // An empty value stays empty. Any other value gets a trailing backslash so file
                // names can be appended directly: D:\bak becomes D:\bak\, while D:\bak\ is kept. A
                // null value passes the first test and then throws when Length is read.
                if (value != "")
                {
                    if (value.Substring(value.Length - 1, 1) == "\\")
                    {
                        _RemoteDirFrom = value;
                    }
                    else
	                {
                        _RemoteDirFrom = value + "\\";
	                }
                }
                else
                {
                    _RemoteDirFrom = "";
                }
            }
        }

        public string RemoteFileNameBodyFrom
        {
            get { return _RemoteFileNameBodyFrom; }
            set { _RemoteFileNameBodyFrom = value; }
        }

        public string RemoteFileNameBakFrom
        {
            get { return _RemoteFileNameBakFrom; }
            set { _RemoteFileNameBakFrom = value; }
        }

        public int VersionTo
        {
            get { return _VersionTo; }
            set { _VersionTo = value; }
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

        public string PasswordTo
        {
            get { return _PasswordTo; }
            set
            {
                _PasswordTo = value;
                CryptoValue oCv = new CryptoValue();
                // Same paired scheme as the source password, here for the target credentials used
                // by every target connection and by bcp.
                if (CryptoPasswordTo != oCv.EncryptString(value, "YOUR_ENCRYPTION_KEY")) CryptoPasswordTo = oCv.EncryptString(value, "YOUR_ENCRYPTION_KEY");
            }
        }

        public string CryptoPasswordTo
        {
            get { return _CryptoPasswordTo; }
            set
            {
                _CryptoPasswordTo = value;
                CryptoValue oCv = new CryptoValue();
                if (PasswordTo != oCv.DecryptString(value, "YOUR_ENCRYPTION_KEY")) PasswordTo = oCv.DecryptString(value, "YOUR_ENCRYPTION_KEY");
            }
        }

        public string DBNameTo
        {
            get { return _DBNameTo; }
            set { _DBNameTo = value; }
        }

        public int AuthTo
        {
            get { return _AuthTo; }
            set { _AuthTo = value; }
        }

        public string RemoteDirTo
        {
            get { return _RemoteDirTo; }
            set
            {
                // Same normalisation as RemoteDirFrom. RemoteDirTo is concatenated straight into
                // RemoteFileNameBodyTo, RemoteJointFileName and the restore MOVE paths, so the
                // trailing backslash matters there.
                if (value != "")
                {
                    if (value.Substring(value.Length - 1, 1) == "\\")
                    {
                        _RemoteDirTo = value;
                    }
                    else
                    {
                        _RemoteDirTo = value + "\\";
                    }
                }
                else
                {
                    _RemoteDirTo = "";
                }
            }
        }

        public string RemoteFileNameBodyTo
        {
            get { return _RemoteFileNameBodyTo; }
            set { _RemoteFileNameBodyTo = value; }
        }

        public string RemoteFileNameBakTo
        {
            get { return _RemoteFileNameBakTo; }
            set { _RemoteFileNameBakTo = value; }
        }

        public string TempTableName
        {
            get { return _TempTableName; }
            set { _TempTableName = value; }
        }
        
        public string LocalDirCopy
        {
            get { return _LocalDirCopy; }
            set
            {
                // Same normalisation. SQLBackUp receives this folder as its second argument.
                if (value != "")
                {
                    if (value.Substring(value.Length - 1, 1) == "\\")
                    {
                        _LocalDirCopy = value;
                    }
                    else
                    {
                        _LocalDirCopy = value + "\\";
                    }
                }
                else
                {
                    _LocalDirCopy = "";
                }
            }
        }

        public string LocalFileNameBody
        {
            get { return _LocalFileNameBody; }
            set { _LocalFileNameBody = value; }
        }

        public string LocalFileNameBak
        {
            get { return _LocalFileNameBak; }
            set { _LocalFileNameBak = value; }
        }

        /// <summary>
        /// Private: PutFileToData writes it and DoCopyExecute reads it for CreateFile.
        /// </summary>
        private int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private string RemoteJointFileName
        {
            get { return _RemoteJointFileName; }
            set { _RemoteJointFileName = value; }
        }

        private bool EnableXp_cmdshellFrom
        {
            get { return _EnableXp_cmdshellFrom; }
            set { _EnableXp_cmdshellFrom = value; }
        }

        private bool EnableXp_cmdshellTo
        {
            get { return _EnableXp_cmdshellTo; }
            set { _EnableXp_cmdshellTo = value; }
        }

        /// <summary>
        /// Reads the timeout once, so later registry changes do not affect an existing instance.
        /// int.Parse throws if the stored text is not an integer, so construction fails instead of
        /// keeping the default 30.
        /// </summary>
        public DBCopy()
        {
            // レジストリ操作
            WinRegistry WR = new WinRegistry();
            // 最大タイムアウト値
            TimeOut = int.Parse(WR.GetRegistry("TimeOut"));
        }

        /// <summary>
        /// Opens nothing; it only assigns, in this order, through the property setters. The
        /// password setters compute the encrypted copies and the directory setters add trailing
        /// backslashes. DBNameTo is the name the database is later restored under.
        /// </summary>
        public void Connect(string _serverFrom
                           ,string _usernameFrom
                           ,string _passwordFrom
                           ,string _dbnameFrom
                           ,string _remoteDirFrom
                           ,int _authFrom
                           ,string _serverTo
                           ,string _usernameTo
                           ,string _passwordTo
                           ,string _dbnameTo
                           ,string _remoteDirTo
                           ,int _authTo
                           ,string _LocalDirCopy)
        {
            try
            {
                ServerFrom = _serverFrom;
                UserNameFrom = _usernameFrom;
                PasswordFrom = _passwordFrom;
                DBNameFrom = _dbnameFrom;
                RemoteDirFrom = _remoteDirFrom;
                AuthFrom = _authFrom;
                ServerTo = _serverTo;
                UserNameTo = _usernameTo;
                PasswordTo = _passwordTo;
                DBNameTo = _dbnameTo;
                RemoteDirTo = _remoteDirTo;
                AuthTo = _authTo;
                LocalDirCopy = _LocalDirCopy;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns false when a step reports failure and rethrows exceptions. In both cases finally
        /// switches xp_cmdshell back off on each server where this call turned it on.
        /// </summary>
        public bool DoCopy()
        {
            // 途中で失敗しても、この呼び出しで有効にした xp_cmdshell を finally で元に戻す
            bool restoreFrom = false;
            bool restoreTo = false;
            try
            {
                // GetVersion closes and replaces _conn each time. After the second call, _conn is
                // left open to the target's master database.
                VersionFrom = GetVersion(AuthFrom, ServerFrom, UserNameFrom, PasswordFrom, DBNameFrom);
                // The target is opened on master because DBNameTo need not exist yet. The source
                // uses DBNameFrom, so a missing source database already fails when that connection
                // opens.
                VersionTo = GetVersion(AuthTo, ServerTo, UserNameTo, PasswordTo,"master");

                // Out value shared by both GetXP_CMDSHELL_SMO calls. That method assigns it in
                // every branch that returns, so its starting value does not matter.
                bool enabled = false;
                switch (VersionFrom)
                {
                    case 0:
                        throw new Exception("SQL Serverのバージョンを調べることができませんでした。");
                    // For 7 and 2000 the shell setting is left untouched. Only 2005 and later go
                    // through SMO to switch it on, each server by its own version.
                    case 7:
                        break;
                    case 2000:
                        break;
                    case 2005:
                    case 2008:
                    case 2012:
                    case 2014:
                    case 2016:
                    case 2017:
                    case 2019:
                    case 2022:
                        // restoreFrom becomes true only when the shell was off and this call
                        // switched it on. A shell that was already enabled is never switched off
                        // afterwards.
                        if (GetXP_CMDSHELL_SMO(AuthFrom, ServerFrom, UserNameFrom, PasswordFrom, ref enabled) == false)
                        {
                            return false;
                        }
                        EnableXp_cmdshellFrom = enabled;
                        restoreFrom = !enabled;
                        break;

                    default:
                        throw new Exception("対応していないSQL Serverのバージョンです。");
                }
                // コピー先は、コピー先の版で決める
                if (VersionTo >= 2005)
                {
                    // enabled is reused for the target. The source value has already been copied to
                    // EnableXp_cmdshellFrom above, so it is not lost.
                    if (GetXP_CMDSHELL_SMO(AuthTo, ServerTo, UserNameTo, PasswordTo, ref enabled) == false)
                    {
                        return false;
                    }
                    // Unlike the source, the target is not checked against a list here. Every
                    // version number of 2005 or above goes through SMO, while 7 or 2000 skips it.
                    EnableXp_cmdshellTo = enabled;
                    restoreTo = !enabled;
                }
                // A false result or an exception returns early. The shell is then restored in
                // finally.
                if (DoCopyExecute() == false)
                {
                    return false;
                }

                // Keyed on the target version but restores both servers, each only where this call
                // switched it on. A source left on here is restored in finally.
                switch (VersionTo)
                {
                    case 0:
                        throw new Exception("SQL Serverのバージョンを調べることができませんでした。");
                    case 7:
                        break;
                    case 2000:
                        break;
                    case 2005:
                    case 2008:
                    case 2012:
                    case 2014:
                    case 2016:
                    case 2017:
                    case 2019:
                    case 2022:
                        // The shell was off before the copy, so it is switched back off now.
                        if (restoreFrom)
                        {
                            // The flag is cleared before the call so that finally does not run a
                            // second restore on the same server, even when this restore returns
                            // false.
                            restoreFrom = false;
                            if (RestoreXP_CMDSHELL_SMO(AuthFrom, ServerFrom, UserNameFrom, PasswordFrom) == false)
                            {
                                return false;
                            }
                        }
                        if (restoreTo)
                        {
                            restoreTo = false;
                            if (RestoreXP_CMDSHELL_SMO(AuthTo, ServerTo, UserNameTo, PasswordTo) == false)
                            {
                                return false;
                            }
                        }
                        break;

                    default:
                        throw new Exception("対応していないSQL Serverのバージョンです。");
                }
                return true;
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs after any return or exception. The return values here are ignored, so a
                // failed restore in finally does not change a result that has already been
                // decided.
                if (restoreFrom)
                {
                    RestoreXP_CMDSHELL_SMO(AuthFrom, ServerFrom, UserNameFrom, PasswordFrom);
                }
                if (restoreTo)
                {
                    RestoreXP_CMDSHELL_SMO(AuthTo, ServerTo, UserNameTo, PasswordTo);
                }
            }
        }

        /// <summary>
        /// Expects VersionTo to be set and xp_cmdshell to be on for the target, as DoCopy arranges.
        /// The steps run in this order: backup on the source, a fresh master connection to the
        /// target, temp table, load and export of each file, an optional join, Exit, restore, and
        /// optional clean-up of the target files.
        /// </summary>
        public bool DoCopyExecute()
        {
            try
            {
                // One registry reader serves every option checked below: UseEasyCopy,
                // DeleteLocalDivideCopy, DeleteRemoteBakCopyTo and DeleteRemoteDivideCopyTo. Each
                // one is active only for the exact text 1.
                WinRegistry WR = new WinRegistry();

                // 同じサーバの場合、EasyCopyの使用有無
                if (ServerFrom == ServerTo)
                {
                    // This shortcut is taken only when the server strings match exactly, so one
                    // instance written two different ways goes the long way. DBEasyCopy works
                    // within one server and skips the backup, temp table and bcp steps; the result
                    // of its DoCopy is not looked at.
                    if (WR.GetRegistry("UseEasyCopy") == "1")
                    {
                        DBEasyCopy DBEasy = new DBEasyCopy();
                        DBEasy.Connect(ServerFrom,UserNameFrom,PasswordFrom,DBNameFrom,DBNameTo,RemoteDirFrom,AuthFrom);
                        DBEasy.TimeOut = TimeOut;
                        DBEasy.DoCopy();
                        DBEasy.Exit();
                        return true;
                    }
                }

                string strSQL = "";
                string RemoteFileName = "";

                // バックアップ
                SQLBackUp SQLBack = new SQLBackUp(ServerFrom, UserNameFrom, PasswordFrom, DBNameFrom, AuthFrom);
                // Uses the source credentials. DoCopy = true and a DivideSize of 536870912 bytes
                // ask for a possibly split backup, whose names and piece count are read back
                // below.
                SQLBack.TimeOut = TimeOut;
                SQLBack.DoCopy = true;
                SQLBack.DivideSize = 536870912; // 512MB

                // バックアップ実行
                if (SQLBack.DoBackup(RemoteDirFrom, LocalDirCopy, Save, Method) == false)
                {
                    return false;
                }
                // Closed before the long transfer; only its properties (names, Divide, FileCount)
                // are used afterwards.
                SQLBack.Exit();
                // Worked example of the derived names: with LocalFileNameBody C:\work\SalesBackup
                // and RemoteDirTo E:\data\, the target body is E:\data\SalesBackup and the target
                // backup is E:\data\SalesBackup.bak. GetFileNameWithoutExtension drops the local
                // folder and any extension.
                LocalFileNameBody = SQLBack.LocalFileNameBody;
                LocalFileNameBak = SQLBack.LocalFileNameBak;

                // 移動後のファイル名形式
                RemoteFileNameBodyTo = RemoteDirTo + Path.GetFileNameWithoutExtension(LocalFileNameBody);
                // joint.exe has to be present in RemoteDirTo already. Its presence is checked only
                // when the backup was split.
                RemoteFileNameBakTo = RemoteFileNameBodyTo + ".bak";
                // 結合バッチ
                RemoteJointFileName = RemoteDirTo + @"joint.exe";
                
                // GetVersion で開いたコピー先の接続を閉じてから作り直す
                if (_conn != null)
                {
                    _conn.Close();
                }
                // コネクションオブジェクト
                if (AuthTo == 0)
                {
                    // Always master on the target, because DBNameTo may not exist yet and is
                    // replaced later by the restore. Every helper up to Exit uses this connection,
                    // and it has to stay open while the global temporary table is needed.
                    _conn = new SqlConnection(string.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};Connection Timeout=" + TimeOut.ToString() + ";", ServerTo,"master",UserNameTo,PasswordTo));
                }
                if (AuthTo == 1)
                {
                    _conn = new SqlConnection(string.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Connection Timeout=" + TimeOut.ToString() + ";", ServerTo, "master"));
                }
                _conn.Open();
                // データベースにコマンドオブジェクトを介してSQL命令を送信する
                SqlCommand cmd = new SqlCommand();
                // コマンドオブジェクトのコネクションにコネクションオブジェクトを関連づける
                cmd.Connection = _conn;
                // コマンドのタイムアウトセット
                cmd.CommandTimeout = TimeOut;

                // 一時テーブル作成
                TempTableName = "##" + FindUniqueTemporaryTableName();
                // The two DDL forms differ only in the NOT NULL on the identity column. Any other
                // version throws here, after the backup has already been made.
                switch (VersionTo)
                {
                    case 7:
                    case 2000:
                        // The name was free when it was searched for, but another session could
                        // have created it since. Dropping first means CREATE does not fail on an
                        // existing name.
                        strSQL = string.Format(@"IF OBJECT_ID('tempdb..{0}') IS NOT NULL DROP TABLE {0}", TempTableName);
                        cmd.CommandText = strSQL;
                        cmd.ExecuteNonQuery();
                        // bck is IMAGE because PutFileToData and StoreData rely on TEXTPTR and
                        // UPDATETEXT, which work only on text, ntext and image columns.
                        strSQL = string.Format(@"CREATE TABLE {0} ([ID] [int] NOT NULL IDENTITY(1,1), [bck] [image])",TempTableName);
                        cmd.CommandText = strSQL;
                        cmd.ExecuteNonQuery();
                        break;
                    case 2005:
                    case 2008:
                    case 2012:
                    case 2014:
                    case 2016:
                    case 2017:
                    case 2019:
                    case 2022:
                        strSQL = string.Format(@"IF OBJECT_ID('tempdb..{0}') IS NOT NULL DROP TABLE {0}", TempTableName);
                        cmd.CommandText = strSQL;
                        cmd.ExecuteNonQuery();
                        strSQL = string.Format(@"CREATE TABLE {0} ([ID] int IDENTITY(1,1),[bck] IMAGE)", TempTableName);
                        cmd.CommandText = strSQL;
                        cmd.ExecuteNonQuery();
                        break;

                    default:
                        throw new Exception("対応していないSQL Serverのバージョンです。");
                }

                // 分割を使用した場合の処理
                if (SQLBack.Divide == true)
                {
                    // Each piece gets its own temp table row and is written out on the target
                    // before the next piece is loaded. For FileCount 3 the local names are
                    // body.001, body.002 and body.003, because {0:000} pads i + 1 to three digits.
                    for (int i = 0; i < SQLBack.FileCount; i++)
                    {
                        RemoteFileName = LocalFileNameBody + "." + string.Format("{0:000}", i + 1);

                        // ファイルをDBに取り込む
                        if (PutFileToData(RemoteFileName, VersionTo) == false)
                        {
                            return false;
                        }

                        // ファイルサイズを取得
                        FileInfo fi = new FileInfo(RemoteFileName);
                        // The size is taken before the optional delete below, because the format
                        // file needs the exact byte count of this piece.
                        long filesize = fi.Length;

                        // ローカル側ファイルを削除可能の時は削除
                        if (WR.GetRegistry("DeleteLocalDivideCopy") == "1")
                        {
                            File.Delete(RemoteFileName);
                        }

                        // 移転先のファイル名
                        RemoteFileName = RemoteFileNameBodyTo + "." + string.Format("{0:000}", i + 1);
                        // FMTファイル作成
                        if (CreateFMT(VersionTo, RemoteFileName + ".FMT", filesize) == false)
                        {
                            return false;
                        }

                        // ファイル作成
                        if (CreateFile(TempTableName, RemoteFileName, RemoteFileName + ".FMT", ID) == false)
                        {
                            return false;
                        }

                        // 作成したFMTファイルを削除
                        if (FileExists(RemoteFileName + ".FMT") == true)
                        {
                            if (DeleteFile(RemoteFileName + ".FMT") == false)
                            {
                                throw new Exception("サーバ側のFMTファイルの削除に失敗しました。:" + RemoteFileName + ".FMT");
                            }
                        }
                    }
                }
                // 分割を使用していない場合の処理
                else
                {
                    // Without splitting, the whole backup is one file and one temp table row. It
                    // is written straight to RemoteFileNameBakTo, so no join is needed.
                    RemoteFileName = LocalFileNameBak;
                    // ファイルをDBに取り込む
                    if (PutFileToData(RemoteFileName, VersionTo) == false)
                    {
                        return false;
                    }
                    // ファイルサイズを取得
                    FileInfo fi = new FileInfo(RemoteFileName);
                    long filesize = fi.Length;

                    // ローカル側ファイルを削除可能の時は削除
                    if (WR.GetRegistry("DeleteLocalDivideCopy") == "1")
                    {
                        File.Delete(RemoteFileName);
                    }

                    // 移転先のファイル名
                    RemoteFileName = RemoteFileNameBakTo;

                    // FMTファイル作成
                    if (CreateFMT(VersionTo, RemoteFileName + ".FMT", filesize) == false)
                    {
                        return false;
                    }

                    // ファイル作成
                    if (CreateFile(TempTableName, RemoteFileName, RemoteFileName + ".FMT", ID) == false)
                    {
                        return false;
                    }

                    // 作成したFMTファイルを削除
                    if (FileExists(RemoteFileName + ".FMT") == true)
                    {
                        if (DeleteFile(RemoteFileName + ".FMT") == false)
                        {
                            throw new Exception("サーバ側のFMTファイルの削除に失敗しました。:" + RemoteFileName + ".FMT");
                        }
                    }
                }
                
                // 分割を使用した場合の処理
                if (SQLBack.Divide == true)
                {
                    // 結合バッチんファイルがあるかチェック
                    if (FileExists(RemoteJointFileName) == false)
                    {
                        // All pieces are already on the target disk at this point. This check runs
                        // just before the join.
                        throw new Exception("サーバ側のバックアップファイルの結合に必要な「joint.exe」がありません。");
                    }
                    // Rebuilt as a plus-separated list of the target pieces and passed to Joint as
                    // its source argument. For FileCount 3:
                    // E:\data\SalesBackup.001+E:\data\SalesBackup.002+E:\data\SalesBackup.003.
                    RemoteFileName = "";

                    // 結合用ファイルをセット   
                    for (int i = 0; i < SQLBack.FileCount; i++)
                    {
                        if (RemoteFileName == "")
                        {
                            RemoteFileName = RemoteFileNameBodyTo + "." + string.Format("{0:000}", i + 1);
                        }
                        else
                        {
                            RemoteFileName = RemoteFileName + "+" + RemoteFileNameBodyTo + "." + string.Format("{0:000}", i + 1);
                        }
                    }

                    // Joint writes RemoteFileNameBodyTo + .bak, which is the same path as
                    // RemoteFileNameBakTo, the file the restore reads next. After the join, Exit
                    // ends the session that owns the temporary table.
                    if (Joint(RemoteFileName, RemoteFileNameBodyTo, SQLBack.FileCount) == false)
                    {
                        throw new Exception("データの連結に失敗しました。:" + RemoteFileName);
                    }
                }

                // DB保存を閉じる
                Exit();
                
                // 取り込んだ移転先データベースのファイルからリストアする
                if (DoRestore(VersionTo, DBNameTo, RemoteFileNameBakTo, RemoteDirTo, RemoteDirTo) == false)
                {
                    return false;
                }

                // コネクションオブジェクト
                if (AuthTo == 0)
                {
                    // DoRestore uses its own connections. This new master connection exists so
                    // that the file helpers below, which need _conn, can delete files. It is left
                    // open when the method returns.
                    _conn = new SqlConnection(string.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};Connection Timeout=" + TimeOut.ToString() + ";", ServerTo, "master", UserNameTo, PasswordTo));
                }
                if (AuthTo == 1)
                {
                    _conn = new SqlConnection(string.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Connection Timeout=" + TimeOut.ToString() + ";", ServerTo, "master"));
                }
                _conn.Open();

                // バックアップファイルを削除
                if (WR.GetRegistry("DeleteRemoteBakCopyTo") == "1")
                {
                    // RemoteFileNameBakTo is the joined or single backup. With
                    // DeleteRemoteBakCopyTo set to 1 it is removed once the restore has used it.
                    if (DeleteFile(RemoteFileNameBakTo) == false)
                    {
                        throw new Exception("サーバ側のバックアップファイルの削除に失敗しました。");
                    }
                }

                // 分割を使用した場合の処理
                if (SQLBack.Divide == true)
                {
                    // 分割したバックアップファイルを削除
                    if (WR.GetRegistry("DeleteRemoteDivideCopyTo") == "1")
                    {
                        // A piece is deleted only if it still exists; a missing piece is skipped
                        // rather than reported.
                        for (int i = 0; i < SQLBack.FileCount; i++)
                        {
                            RemoteFileName = RemoteFileNameBodyTo + "." + string.Format("{0:000}", i + 1);
                            if (FileExists(RemoteFileName) == true)
                            {
                                if (DeleteFile(RemoteFileName) == false)
                                {
                                    throw new Exception("サーバ側のファイルの削除に失敗しました。:" + RemoteFileName);
                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Inserts one placeholder row, then reads its identity and text pointer in the same batch
        /// through output parameters. The pointer is handed to StoreData, which fills the row from
        /// the local file. Returns false only when there is no connection.
        /// </summary>
        private bool PutFileToData(string _filename, int _version)
        {
            try
            {
                if (_conn == null)
                {
                    return false;
                }

                // データベースにコマンドオブジェクトを介してSQL命令を送信する
                SqlCommand cmd = new SqlCommand();
                // コマンドオブジェクトのコネクションにコネクションオブジェクトを関連づける
                cmd.Connection = _conn;
                // 一時テーブルに0x00を挿入
                switch (_version)
                {
                    // @@IDENTITY is used for versions 0 and 7, SCOPE_IDENTITY from 2000 on. In
                    // both forms the identity selects the row whose TEXTPTR is read. The SET and
                    // SELECT assign to the output parameters added below.
                    case 0:
                    case 7:
                        cmd.CommandText = "INSERT INTO " + TempTableName + " (bck) values (0x00);" + "SET @ID = (SELECT @@IDENTITY);" + "SELECT @Pointer = TEXTPTR(bck) FROM " + TempTableName + " WHERE [ID] = (SELECT @@IDENTITY)";
                        break;
                    case 2000:
                    case 2005:
                    case 2008:
                    case 2012:
                    case 2014:
                    case 2016:
                    case 2017:
                    case 2019:
                    case 2022:
                        cmd.CommandText = "INSERT INTO " + TempTableName + " (bck) values (0x00);" + "SELECT @ID = SCOPE_IDENTITY();" + "SELECT @Pointer = TEXTPTR(bck) FROM " + TempTableName + " WHERE [ID] = @ID";
                        break;
                }
                //パラメータには、ID格納用に一時テーブルに格納されたID値の取得
                SqlParameter outid = cmd.Parameters.Add("@ID", SqlDbType.Int);
                outid.Direction = ParameterDirection.Output;

                //パラメータには、列bckの格納がNULLなので、0x00を代入した
                //ポインタ値を取得
                SqlParameter outpointer = cmd.Parameters.Add("@Pointer", System.Data.SqlDbType.Binary, 16);
                outpointer.Direction = ParameterDirection.Output;

                // INSERT文を実行
                cmd.ExecuteNonQuery();

                //回数分繰り返してUPDATETEXT実行
                this.StoreData(_filename, (byte[])outpointer.Value, _conn);

                // The output values can only be read after the command has run. ID is stored only
                // after the whole file is in the row, so a failed StoreData leaves ID at the
                // previous row's value.
                ID = (int)outid.Value;

                return true;
            }
            catch
            {
                throw;
            }
        }

        // ImageデータをSQLに保存
        public void StoreData(string _fileName, byte[] pointer, SqlConnection _connection)
        {
            // Declared outside try so that the catch can close it after a failed read or
            // UPDATETEXT.
            FileStream _FileStream = null;
            try
            {
                // 更新ごとのデータサイズ(指定は、8040の倍数にすると効率が良い)
                int bufferSize = CV.BufferSize;

                // UPDATETEXTを発行して、分割データを1行分に追加するためのコマンドオブジェクト作成
                SqlCommand cmd = new SqlCommand("UPDATETEXT " + TempTableName + ".bck @Pointer @Offset null @Bytes", _connection);

                //パラメータには、ポインタ値をセット
                SqlParameter inPointer = cmd.Parameters.Add("@Pointer", System.Data.SqlDbType.Binary, 16);
                // The same pointer is used for every chunk. In UPDATETEXT bck @Pointer @Offset
                // null @Bytes, a null delete length removes everything from the offset to the end
                // before inserting. The first call therefore replaces the 0x00 placeholder, and
                // later calls at the end of the data simply append.
                inPointer.Value = pointer;

                //パラメータには、指定されたボリュームファイルからbufferSizeバイト読み取って格納する変数
                SqlParameter inData = cmd.Parameters.Add("@Bytes", SqlDbType.Image, bufferSize);

                //パラメータには、列bckの分割挿入の起点を格納
                SqlParameter inOffset = cmd.Parameters.Add("@Offset", SqlDbType.Int);
                //1回目は、INSERT文にてNULLではなくて「0x00」を代入したので上書きする先頭の位置は0からとなる
                inOffset.Value = 0;

                // 指定されたボリュームファイルを読み取り専用でオープンする
                _FileStream = new FileStream(_fileName, FileMode.Open, FileAccess.Read);
                // バイナリストリームを使用する
                BinaryReader _FileReader = new BinaryReader(_FileStream);

                // ボリュームファイルからbufferSizeバイト読み取って格納
                byte[] buf = _FileReader.ReadBytes(bufferSize);

                //次の開始位置を格納
                long nextoffset = 0;

                //UPDATETEXT実行
                while (buf.Length > 0)
                {
                    // Worked example with bufferSize 8040 and a 20000-byte file: chunks of 8040,
                    // 8040 and 3920 bytes go to offsets 0, 8040 and 16080, leaving a 20000-byte
                    // value. The loop ends when ReadBytes returns an empty array; an empty file
                    // never enters the loop and keeps the single 0x00 byte.
                    inData.Value = buf;
                    //UPDATETEXT文を実行
                    cmd.ExecuteNonQuery();

                    //OFFSETを次の開始位置にセットして、
                    //次のループでinOffsetにセットする値を求める
                    nextoffset = nextoffset + bufferSize;
                    // The offset advances by bufferSize. That equals the bytes written for every
                    // chunk except the last, and no UPDATETEXT follows the last chunk.
                    inOffset.Value = nextoffset;

                    //bufferSizeバイト読み取って格納する処理を繰り返す
                    buf = _FileReader.ReadBytes(bufferSize);
                }
                _FileReader.Close();
                _FileStream.Close();
            }
            catch
            {
                // 途中で失敗しても、ファイルを閉じる
                if (_FileStream != null)
                {
                    // Only the stream is closed here, which releases the file handle the reader
                    // was using before the exception is rethrown.
                    _FileStream.Close();
                }
                throw;
            }
        }

        /// <summary>
        /// Probes ##TempBackup1, ##TempBackup2 and so on with OBJECT_ID until a name is free. It
        /// returns the name without the ## prefix, which the caller adds, and returns an empty
        /// string when there is no connection.
        /// </summary>
        protected string FindUniqueTemporaryTableName()
        {
            try
            {
                string tempTableName;

                if (_conn == null)
                {
                    return "";
                }

                // データベースにコマンドオブジェクトを介してSQL命令を送信する
                SqlCommand cmd = new SqlCommand();
                // コマンドオブジェクトのコネクションにコネクションオブジェクトを関連づける
                cmd.Connection = _conn;

                // 探して一致する名前がなかったら終了
                int count = 0;
                while (true) {
                    count++;
                    tempTableName = "TempBackup" + count.ToString();
                    cmd.CommandText = string.Format("SELECT OBJECT_ID('tempdb..##{0}') as xyz", tempTableName);
                    // OBJECT_ID yields NULL for a missing table; ExecuteScalar returns DBNull for
                    // it, and DBNull's ToString is empty. If ##TempBackup1 and ##TempBackup2
                    // exist, the third probe succeeds and TempBackup3 is returned.
                    if (cmd.ExecuteScalar().ToString() == "") {
                        break;
                    }
                }

                return tempTableName;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Writes a three-line non-XML bcp format file describing one SQLIMAGE field, using
        /// xp_cmdshell on the server behind _conn. DeleteFile runs first, the first ECHO uses &gt;
        /// so the file starts fresh, and the next two use &gt;&gt; to append.
        /// </summary>
        private bool CreateFMT(int _version,string _filename,long _filesize)
        {
            try
            {
                if (_conn == null)
                {
                    return false;
                }

                // データベースにコマンドオブジェクトを介してSQL命令を送信する
                SqlCommand cmd = new SqlCommand();
                // コマンドオブジェクトのコネクションにコネクションオブジェクトを関連づける
                cmd.Connection = _conn;
                // コマンドのタイムアウトセット
                cmd.CommandTimeout = TimeOut;

                // 既存FMTファイルがあれば削除
                if (DeleteFile(_filename) == false)
                {
                    return false;
                }

                // The first line is the bcp format version, chosen from the target's version: 7.0
                // for SQL Server 7, then 8.0 through 16.0 for 2000 through 2022, as listed below.
                switch (_version)
                {
                    case 7:
                        // The file name is in double quotes for cmd.exe inside a single-quoted
                        // T-SQL literal. EscapeSql doubles any single quote in the name so the
                        // literal ends where intended.
                        cmd.CommandText = @"EXEC master.dbo.xp_cmdshell 'ECHO 7.0 > """ + EscapeSql(_filename) + "\"'";
                        break;
                    case 2000:
                        cmd.CommandText = @"EXEC master.dbo.xp_cmdshell 'ECHO 8.0 > """ + EscapeSql(_filename) + "\"'";
                        break;
                    case 2005:
                        cmd.CommandText = @"EXEC master.dbo.xp_cmdshell 'ECHO 9.0 > """ + EscapeSql(_filename) + "\"'";
                        break;
                    case 2008:
                        cmd.CommandText = @"EXEC master.dbo.xp_cmdshell 'ECHO 10.0 > """ + EscapeSql(_filename) + "\"'";
                        break;
                    case 2012:
                        cmd.CommandText = @"EXEC master.dbo.xp_cmdshell 'ECHO 11.0 > """ + EscapeSql(_filename) + "\"'";
                        break;
                    case 2014:
                        cmd.CommandText = @"EXEC master.dbo.xp_cmdshell 'ECHO 12.0 > """ + EscapeSql(_filename) + "\"'";
                        break;
                    case 2016:
                        cmd.CommandText = @"EXEC master.dbo.xp_cmdshell 'ECHO 13.0 > """ + EscapeSql(_filename) + "\"'";
                        break;
                    case 2017:
                        cmd.CommandText = @"EXEC master.dbo.xp_cmdshell 'ECHO 14.0 > """ + EscapeSql(_filename) + "\"'";
                        break;
                    case 2019:
                        cmd.CommandText = @"EXEC master.dbo.xp_cmdshell 'ECHO 15.0 > """ + EscapeSql(_filename) + "\"'";
                        break;
                    case 2022:
                        cmd.CommandText = @"EXEC master.dbo.xp_cmdshell 'ECHO 16.0 > """ + EscapeSql(_filename) + "\"'";
                        break;
                }
                cmd.ExecuteNonQuery();

                // Second line: the number of fields, here one.
                cmd.CommandText = @"EXEC master.dbo.xp_cmdshell 'ECHO 1 >> """ + EscapeSql(_filename) + "\"'";
                cmd.ExecuteNonQuery();
                // Third line: host field 1, type SQLIMAGE, prefix length 0, host length equal to
                // the file size, empty terminator, server column 1 named bck, empty collation.
                // With no prefix and no terminator, bcp writes exactly _filesize raw bytes, so for
                // a 536870912-byte piece the length field reads 536870912 and the output matches
                // the source bytes.
                cmd.CommandText = @"EXEC master.dbo.xp_cmdshell 'ECHO 1  SQLIMAGE  0  " + _filesize.ToString() + "  \"\" 1 bck \"\" >> \"" + EscapeSql(_filename) + "\"'";
                cmd.ExecuteNonQuery();

                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the DATALENGTH of one temp table row. It gives 0 when the value is NULL and -1
        /// when there is no connection or the text does not parse as a number. Only the first row
        /// is read.
        /// </summary>
        private long GetDataSize(string _tempTableName, int _id)
        {
            try
            {
                if (_conn == null)
                {
                    return -1;
                }

                // データベースに送信するSQL文
                string strSQL = string.Format("SELECT DATALENGTH(bck) FROM {0} WHERE [ID] =" + _id, _tempTableName);

                // データベースにコマンドオブジェクトを介してSQL命令を送信する
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = _conn;
                cmd.CommandTimeout = TimeOut;      // 最大タイムアウト値

                // SQL文のテキスト指定
                cmd.CommandText = strSQL;

                string strreturn;
                // 結果返却
                SqlDataReader objResult = cmd.ExecuteReader();

                objResult.Read();
                // if  the value is NULL, return it as "0"
                if (objResult[0] != System.DBNull.Value)
                {
                    strreturn = objResult[0].ToString();
                }
                else
                {
                    strreturn = "0";
                }
                objResult.Close();

                long lngreturn;
                if (long.TryParse(strreturn, out lngreturn) == true)
                {
                    return lngreturn;
                }
                else
                {
                    // データがない
                    return -1;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Exports one temp table row to a file on the target by running bcp queryout through
        /// xp_cmdshell, with the format file from CreateFMT. bcp is a separate process with its own
        /// login, which is why the table is a ## global one and why _conn must still be open.
        /// Returns false when there is no connection or bcp's output lacks the one-row message.
        /// </summary>
        private bool CreateFile(string _tempTableName,string _filename,string _FMTfilename, int _id)
        {
            try
            {
                if (_conn == null)
                {
                    return false;
                }

                // データベースにコマンドオブジェクトを介してSQL命令を送信する
                SqlCommand cmd = new SqlCommand();
                // コマンドオブジェクトのコネクションにコネクションオブジェクトを関連づける
                cmd.Connection = _conn;
                // コマンドのタイムアウトセット
                cmd.CommandTimeout = TimeOut;

                // 既存ファイルがあれば削除
                if (DeleteFile(_filename)==false)
                {
                    return false;
                }

                // BCPでファイルを出力するコマンド
                cmd.CommandText = "DECLARE @result nvarchar;"
                                                    + "EXEC @result = master.dbo.xp_cmdshell '"
                                                    + "BCP \"SELECT [bck] FROM " + TempTableName + " WHERE [ID] = "
                                                    + _id + "\" queryout \""
                                                    + EscapeSql(_filename)
                                                    + "\" -f \"" + EscapeSql(_FMTfilename) + "\""
                                                    + " -S \"" + EscapeSql(ServerTo) + "\"";
                //SQL認証
                switch (AuthTo)
                { 
                    case 0:
                        // For a SQL login, bcp receives the same user and password as the target
                        // connection on its command line.
                        cmd.CommandText = cmd.CommandText + " -U " + EscapeSql(UserNameTo) + " -P " + EscapeSql(PasswordTo) + "\';" + "PRINT @result;";
                        break;
                    //Windows認証
                    case 1:
                        // -T makes bcp use Windows authentication under the Windows account that
                        // xp_cmdshell runs as, not under this program's login.
                        cmd.CommandText = cmd.CommandText + " -T\';" + "PRINT @result;";
                        break;
                }

                // 1 行コピーされましたの確認用フラグ
                bool bln = false;

                // コマンドを実行して結果をSqlDataReaderオブジェクトに入れる
                SqlDataReader _list = cmd.ExecuteReader();
                string _result = "";
                // xp_cmdshell returns the tool's output as rows, one per line, with NULL for blank
                // lines. PRINT @result goes to informational messages, not to these rows. The
                // searched text is bcp's one-row-copied message in Japanese, so other wording
                // leads to false.
                while (_list.Read())
                {
                    if (_list[0] != System.DBNull.Value)
                    {
                        _result = _list[0].ToString();
                        // 1 行コピーされました。が含まれていたらtrue
                        if (_result.IndexOf("1 行コピーされました。") != -1)
                        {
                            bln = true;
                        }
                    }
                }
                _list.Close();

                return bln;
            }
            catch
            {
                throw;
            }
        }
        
        // 取り込んだ移転先データベースのファイルからリストアする
        public bool DoRestore(int _version,string _dbnameTo, string _bakupfile, string _DataDir, string _LogDir)
        {
            try
            {
                // Step1 only reads the backup's file list and builds the statement; Step2 runs it
                // on a fresh connection. DoCopyExecute passes RemoteDirTo as both _DataDir and
                // _LogDir, so data and log files land beside the backup.
                string _strSQLBackup = DoRestoreStep1(_version,_dbnameTo, _bakupfile, _DataDir, _LogDir);
                if (_strSQLBackup == "")
                {
                    return false;
                }

                if (DoRestoreStep2(_strSQLBackup) == false)
                {
                    return false;
                }

                return true;
            }
            catch
            {
                throw;
            }
        }

        // 取り込んだ移転先データベースのファイルからリストアする
        public string DoRestoreStep1(int _version,string _dbnameTo, string _bakupfile, string _DataDir, string _LogDir)
        {
            // Created empty first so that the catch can always call Dispose, even when building or
            // opening the real connection fails.
            SqlConnection _connDBTo = new SqlConnection();
            try
            {

                // コネクションオブジェクト
                if (AuthTo == 0)
                {
                    // Opens master on the target independently of _conn, which Exit has already
                    // closed when DoCopyExecute calls DoRestore.
                    _connDBTo = new SqlConnection(string.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};Connection Timeout=" + TimeOut.ToString() + ";", ServerTo, "master", UserNameTo, PasswordTo));
                }
                if (AuthTo == 1)
                {
                    _connDBTo = new SqlConnection(string.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Connection Timeout=" + TimeOut.ToString() + ";", ServerTo, "master"));
                }
                _connDBTo.Open();

                // データベースにコマンドオブジェクトを介してSQL命令を送信する
                SqlCommand cmdDB = new SqlCommand();
                // コマンドオブジェクトのコネクションにコネクションオブジェクトを関連づける
                cmdDB.Connection = _connDBTo;
                // コマンドのタイムアウトセット
                cmdDB.CommandTimeout = TimeOut;

                string _strSQL = "";

                // DB構成取得
                cmdDB.CommandText = "RESTORE FILELISTONLY FROM DISK = N'" + EscapeSql(_bakupfile) + "';";

                // Both version branches build the same base statement; the switch only rejects 0
                // and unknown versions. WITH FILE = 1 restores the first backup set in the file,
                // and the MOVE clauses are appended after it.
                switch (_version)
                {
                    case 0:
                        throw new Exception("SQL Serverのバージョンを調べることができませんでした。");
                    case 7:
                    case 2000:
                        _strSQL = string.Format(@"RESTORE DATABASE [{0}] FROM DISK = N'{1}' WITH FILE = 1", EscapeSqlIdentifier(_dbnameTo), EscapeSql(_bakupfile));
                        break;
                    case 2005:
                    case 2008:
                    case 2012:
                    case 2014:
                    case 2016:
                    case 2017:
                    case 2019:
                    case 2022:
                        _strSQL = string.Format(@"RESTORE DATABASE [{0}] FROM DISK = N'{1}' WITH FILE = 1", EscapeSqlIdentifier(_dbnameTo), EscapeSql(_bakupfile));
                        break;

                    default:
                        throw new Exception("対応していないSQL Serverのバージョンです。");
                }
                // RESTORE FILELISTONLY returns one row per database file, with the logical name in
                // column 0 and the type in column 2: D for data, L for log, and others such as F
                // or S. i and j count data files and log files separately for the name suffixes.
                SqlDataReader _list = cmdDB.ExecuteReader();
                int i = 0;
                int j = 0;
                // バックアップファイルを使用できるようにデータベースをリストアする
                while (_list.Read())
                {
                    // Worked example for database Sales and folder E:\data\: the first data file
                    // goes to E:\data\Sales.mdf and the second to E:\data\Sales_1.mdf. The first
                    // log goes to E:\data\Sales_Log.ldf and the second to E:\data\Sales_1_Log.ldf.
                    // Logical names appear only in the MOVE N'...' part.
                    _strSQL = _strSQL + ",MOVE N'" + EscapeSql(_list[0].ToString()) + "' TO N'";

                    if (_list[2].ToString() == "D")
                    {
                        _strSQL = _strSQL + EscapeSql(_DataDir);
                        _strSQL = _strSQL + EscapeSql(_dbnameTo);
                        if (i > 0)
                        {
                            _strSQL = _strSQL + "_" + i;
                        }
                        _strSQL = _strSQL + ".mdf'";
                        i = i + 1;
                    }
                    if (_list[2].ToString() == "L")
                    {
                        _strSQL = _strSQL + EscapeSql(_LogDir);
                        _strSQL = _strSQL + EscapeSql(_dbnameTo);
                        if (j > 0)
                        {
                            _strSQL = _strSQL + "_" + j;
                        }
                        _strSQL = _strSQL + "_Log.ldf'";
                        j = j + 1;
                    }
                    // Other files (FILESTREAM "S", full-text "F") go to the data folder under the
                    // database name and their logical name.
                    if (_list[2].ToString() != "D" && _list[2].ToString() != "L")
                    {
                        _strSQL = _strSQL + EscapeSql(_DataDir) + EscapeSql(_dbnameTo) + "_" + EscapeSql(_list[0].ToString()) + "'";
                    }

                }
                // REPLACE lets the restore overwrite an existing database of the same name. STATS
                // = 10 reports progress every ten percent as informational messages, which nothing
                // here reads. Example result: RESTORE DATABASE [Sales] FROM DISK =
                // N'E:\data\SalesBackup.bak' WITH FILE = 1,MOVE N'Sales_Data' TO
                // N'E:\data\Sales.mdf', NOUNLOAD, REPLACE, STATS = 10.
                _strSQL = _strSQL + ", NOUNLOAD, REPLACE, STATS = 10";
                _list.Close();

                _connDBTo.Close();
                _connDBTo.Dispose();
                cmdDB.Dispose();
                cmdDB.Connection.Close();

                return _strSQL;
            }
            catch
            {
                // 失敗しても接続を閉じる
                _connDBTo.Dispose();
                throw;
            }
        }

        // 取り込んだ移転先データベースのファイルからリストアする
        public bool DoRestoreStep2(string _sql)
        {
            // Executes the statement built by Step1 as one command, within the TimeOut limit. A
            // restore error arrives as an exception, which is rethrown after the connection is
            // disposed.
            SqlConnection _connDBTo = new SqlConnection();
            try
            {

                // コネクションオブジェクト
                if (AuthTo == 0)
                {
                    _connDBTo = new SqlConnection(string.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};Connection Timeout=" + TimeOut.ToString() + ";", ServerTo, "master", UserNameTo, PasswordTo));
                }
                if (AuthTo == 1)
                {
                    _connDBTo = new SqlConnection(string.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Connection Timeout=" + TimeOut.ToString() + ";", ServerTo, "master"));
                }
                _connDBTo.Open();

                // データベースにコマンドオブジェクトを介してSQL命令を送信する
                SqlCommand cmdDB = new SqlCommand();
                // コマンドオブジェクトのコネクションにコネクションオブジェクトを関連づける
                cmdDB.Connection = _connDBTo;
                // コマンドのタイムアウトセット
                cmdDB.CommandTimeout = TimeOut;
                // メッセージを抑止
                _connDBTo.FireInfoMessageEventOnUserErrors = false;

                cmdDB.CommandText = _sql;
                // クエリーを実行
                cmdDB.ExecuteNonQuery();

                cmdDB.Dispose();
                _connDBTo.Close();
                _connDBTo.Dispose();
                return true;
            }
            catch
            {
                // 失敗しても接続を閉じる
                _connDBTo.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Removes RemoteFileNameBakFrom through DeleteFile when the registry value DeleteRemoteBak
        /// is 1; otherwise it does nothing and returns true. It throws only when DeleteFile reports
        /// false, which happens when _conn is null.
        /// </summary>
        public bool DeleteBackup()
        {
            try
            {
                WinRegistry WR = new WinRegistry();

                // バックアップファイルを削除
                if (WR.GetRegistry("DeleteRemoteBak") == "1")
                {
                    if (DeleteFile(RemoteFileNameBakFrom) == false)
                    {
                        throw new Exception("サーバ側のバックアップファイルの削除に失敗しました。");
                    }
                }
                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes a file on the server behind _conn. DIR checks for the file first, and DEL /Q
        /// runs only when DIR's summary reports one file. A missing file is not an error: false is
        /// returned only when there is no connection, and DEL's own output is not read.
        /// </summary>
        public bool DeleteFile(string _filename)
        {
            try
            {
                if (_conn == null)
                {
                    return false;
                }

                // データベースにコマンドオブジェクトを介してSQL命令を送信する
                SqlCommand cmd = new SqlCommand();
                // コマンドオブジェクトのコネクションにコネクションオブジェクトを関連づける
                cmd.Connection = _conn;
                // コマンドのタイムアウトセット
                cmd.CommandTimeout = TimeOut;

                // @result receives xp_cmdshell's return code. The DIR output itself arrives as
                // result rows, which are joined with line breaks so that the summary line can be
                // searched.
                cmd.CommandText = "DECLARE @result nvarchar;" 
                                  + "EXEC @result = master.dbo.xp_cmdshell '" 
                                  + "DIR \"" + EscapeSql(_filename) + "\"';" + "PRINT @result;";

                // バックアップファイルが存在するか
                SqlDataReader _list = cmd.ExecuteReader();
                string _result = "";
                while (_list.Read())
                {
                    if (_list[0] != System.DBNull.Value) _result = _result + _list[0].ToString() + "\r\n";
                }
                _list.Close();

                // The searched text is the one-file summary printed by a Japanese-language DIR.
                if (_result.IndexOf("1 個のファイル") != -1)
                {
                    cmd.CommandText = @"EXEC master.dbo.xp_cmdshell 'DEL /Q """ + EscapeSql(_filename) + "\"'";
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch
            {
                throw;
            }
        }

        private int GetVersion(int _auth, string _server, string _username, string _password, string _dbname)
        {
            try
            {
                // 前の接続を閉じてから置き換える
                if (_conn != null)
                {
                    _conn.Close();
                }
                switch (_auth)
                {
                    case 0:
                        _conn = new SqlConnection(string.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};Connection Timeout=" + TimeOut.ToString() + ";", _server, _dbname, _username, _password));
                        break;
                    case 1:
                        _conn = new SqlConnection(string.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Connection Timeout=" + TimeOut.ToString() + ";", _server, _dbname));
                        break;
                }
                _conn.Open();
                
                if (_conn == null)
                {
                    return 0;
                }

                // データベースにコマンドオブジェクトを介してSQL命令を送信する
                SqlCommand cmd = new SqlCommand();
                // コマンドオブジェクトのコネクションにコネクションオブジェクトを関連づける
                cmd.Connection = _conn;
                // コマンドのタイムアウトセット
                cmd.CommandTimeout = TimeOut;

                // バージョン取得
                cmd.CommandText = "SELECT @@VERSION";

                string strreturn;
                // 結果返却
                SqlDataReader objResult = cmd.ExecuteReader();

                objResult.Read();
                // if  the value is NULL, return it as "0"
                if (objResult[0] != System.DBNull.Value)
                {
                    strreturn = objResult[0].ToString();
                }
                else
                {
                    strreturn = "0";
                }
                objResult.Close();

                // 空白削除
                strreturn = strreturn.Replace(" ", "");

                // Spaces are removed first so that the match does not depend on spacing. Example:
                // Microsoft SQL Server 2019 (RTM) - 15.0... becomes
                // MicrosoftSQLServer2019(RTM)-15.0... and matches 2019. The checks run in order
                // and the first match wins.
                if (strreturn.IndexOf("MicrosoftSQLServer7.00") != -1)
                {
                    return 7;
                }
                if (strreturn.IndexOf("MicrosoftSQLServer2000") != -1)
                {
                    return 2000;
                }
                if (strreturn.IndexOf("MicrosoftSQLServer2005") != -1)
                {
                    return 2005;
                }
                if (strreturn.IndexOf("MicrosoftSQLServer2008") != -1)
                {
                    return 2008;
                }
                if (strreturn.IndexOf("MicrosoftSQLServer2012") != -1)
                {
                    return 2012;
                }
                if (strreturn.IndexOf("MicrosoftSQLServer2014") != -1)
                {
                    return 2014;
                }
                if (strreturn.IndexOf("MicrosoftSQLServer2016") != -1)
                {
                    return 2016;
                }
                if (strreturn.IndexOf("MicrosoftSQLServer2017") != -1)
                {
                    return 2017;
                }
                if (strreturn.IndexOf("MicrosoftSQLServer2019") != -1)
                {
                    return 2019;
                }
                if (strreturn.IndexOf("MicrosoftSQLServer2022") != -1)
                {
                    return 2022;
                }

                // The connection is closed only on this path; a recognised version leaves it open
                // for the caller.
                _conn.Close();
                return 0;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Turns a comma-separated list into an array for the chosen naming pattern: the names as
        /// given, or each one followed by a yyyyMMdd or yyyyMMddHHmmss stamp from the local clock.
        /// Names are not trimmed, so a space after a comma stays in the name. Returns null when the
        /// chosen list is empty or the index matches no pattern.
        /// </summary>
        public string[] GetDBName(string _strDBNamesFrom, string _strDBNamesTo,int _SelectedIndex)
        {
            try
            {
                System.Collections.ArrayList alstSource = new System.Collections.ArrayList();
                System.Collections.ArrayList alstEdited = new System.Collections.ArrayList();
                string[] strDBNames = null;
                int i;

                switch (_SelectedIndex)
                { 
                    case (int)Constants.DBNameToPattern.UseFrom:
                        if (_strDBNamesFrom != "")
                        {
                            strDBNames = _strDBNamesFrom.Split(',');
                        }
                        break;
                    case (int)Constants.DBNameToPattern.WithYMD:
                        if (_strDBNamesFrom != "")
                        {
                            strDBNames = _strDBNamesFrom.Split(',');
                            alstSource.AddRange(strDBNames);
                            // Example with WithYMD and Sales,HR: the array holds Sales and HR,
                            // each followed by the eight digits of the current date. DateTime.Now
                            // is read once per name.
                            for (i = 0; i < alstSource.Count; i++)
                            {
                                alstEdited.Add(alstSource[i] + DateTime.Now.ToString("yyyyMMdd"));
                            }
                            strDBNames = (string[])alstEdited.ToArray(typeof(string));
                        }
                        break;
                    case (int)Constants.DBNameToPattern.WithYMDHMS:
                        if (_strDBNamesFrom != "")
                        {
                            strDBNames = _strDBNamesFrom.Split(',');
                            alstSource.AddRange(strDBNames);
                            for (i = 0; i < alstSource.Count; i++)
                            {
                                alstEdited.Add(alstSource[i] + DateTime.Now.ToString("yyyyMMddHHmmss"));
                            }
                            strDBNames = (string[])alstEdited.ToArray(typeof(string));
                        }
                        break;
                    // The Use... patterns take the target list instead of the source list and
                    // otherwise mirror the three source patterns above.
                    case (int)Constants.DBNameToPattern.UseTo:
                        if (_strDBNamesTo != "")
                        {
                            strDBNames = _strDBNamesTo.Split(',');
                        }
                        break;
                    case (int)Constants.DBNameToPattern.UseToWithYMD:
                        if (_strDBNamesTo != "")
                        {
                            strDBNames = _strDBNamesTo.Split(',');
                            alstSource.AddRange(strDBNames);
                            for (i = 0; i < alstSource.Count; i++)
                            	{
                                    alstEdited.Add(alstSource[i] + DateTime.Now.ToString("yyyyMMdd"));
                            	}
                            strDBNames = (string[])alstEdited.ToArray(typeof(string));
                        }
                    break;
                    case (int)Constants.DBNameToPattern.UseToWithYMDHMS:
                        if (_strDBNamesTo != "")
                        {
                            strDBNames = _strDBNamesTo.Split(',');
                            alstSource.AddRange(strDBNames);
                            for (i = 0; i < alstSource.Count; i++)
                            	{
                                    alstEdited.Add(alstSource[i] + DateTime.Now.ToString("yyyyMMddHHmmss"));
                            	}
                            strDBNames = (string[])alstEdited.ToArray(typeof(string));
                        }
                        break;
                }
                return strDBNames;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Concatenates the pieces on the target with joint.exe, then checks the result: every
        /// piece must still exist, and their sizes read through DIR must add up to the size of
        /// Destination.bak. Example: pieces of 536870912, 536870912 and 126000000 bytes require a
        /// 1199741824-byte .bak. A missing piece or a mismatch throws.
        /// </summary>
        private bool Joint(string Source, string Destination, long count)
        {
            try
            {
                if (_conn == null)
                {
                    return false;
                }

                // データベースにコマンドオブジェクトを介してSQL命令を送信する
                SqlCommand cmd = new SqlCommand();
                // コマンドオブジェクトのコネクションにコネクションオブジェクトを関連づける
                cmd.Connection = _conn;
                // コマンドのタイムアウトセット
                cmd.CommandTimeout = TimeOut;

                // The whole command is wrapped in an extra pair of double quotes because cmd.exe
                // strips the outer pair when a line starts with a quote and contains more. The
                // quotes around the program and both arguments then survive. @result is printed
                // but not checked.
                cmd.CommandText = "DECLARE @result nvarchar;"
                                  + "EXEC @result = master.dbo.xp_cmdshell '\"\""
                                  + EscapeSql(RemoteJointFileName) + "\" \""
                                  + EscapeSql(Source) + "\" \""
                                  + EscapeSql(Destination) + ".bak\"\"';" + "PRINT @result;";
                cmd.ExecuteNonQuery();

                // 分解したファイルの合計サイズを保存
                string strRemoteFile = "";
                long JointSize = 0;
                long DividedSize = 0;

                for (int i = 0; i < count; i++)
                {
                    strRemoteFile = Destination + "." + string.Format("{0:000}", i + 1);

                    // ファイルの存在チェック
                    if (FileExists(strRemoteFile) == false)
                    {
                        throw new Exception("データの結合に失敗しました。");
                    }

                    DividedSize = DividedSize + GetFileSize(strRemoteFile);
                }
                // 結合後のファイルサイズを保存
                JointSize = GetFileSize(Destination + ".bak");

                // 分解したファイルの合計サイズと結合したサイズが一致するか
                if (DividedSize != JointSize)
                {
                    throw new Exception("データの結合に失敗しました。");
                }
                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Reads a file's size from the summary line of DIR run through xp_cmdshell on the server
        /// behind _conn. Returns 0 when there is no connection.
        /// </summary>
        private long GetFileSize(string _filename)
        {
            try
            {
                if (_conn == null)
                {
                    return 0;
                }

                // データベースにコマンドオブジェクトを介してSQL命令を送信する
                SqlCommand cmd = new SqlCommand();
                // コマンドオブジェクトのコネクションにコネクションオブジェクトを関連づける
                cmd.Connection = _conn;
                // コマンドのタイムアウトセット
                cmd.CommandTimeout = TimeOut;

                cmd.CommandText = "DECLARE @result nvarchar;" 
                                  + "EXEC @result = master.dbo.xp_cmdshell '" 
                                  + "DIR \"" + EscapeSql(_filename) + "\"" 
                                  + "';" + "PRINT @result;";

                // バックアップファイルが存在するか
                SqlDataReader _list = cmd.ExecuteReader();
                string _result = "";
                string _tmp = "";
                // _tmp keeps the last non-NULL line, so a NULL row re-tests the previous text.
                // Only a line containing the one-file summary is kept in _result.
                while (_list.Read())
                {
                    if (_list[0] != System.DBNull.Value)
                    {
                        _tmp = _list[0].ToString();
                    }
                    if (_tmp.IndexOf("1 個のファイル") != -1)
                    {
                        _result = _list[0].ToString();
                    }
                }
                _list.Close();

                // "1 個のファイル" と "バイト" の間の数字を取得
                int startPos = _result.IndexOf("1 個のファイル") + "1 個のファイル".Length;
                int endPos = _result.IndexOf("バイト");
                _result = _result.Substring(startPos, endPos - startPos).Trim();
                _result = _result.Replace(",", ""); //カンマ取る
                return long.Parse(_result);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns false for a missing connection, an empty name, or when DIR reports that the file
        /// is not found.
        /// </summary>
        private bool FileExists(string _RemoteFile)
        {
            try
            {
                if (_conn == null)
                {
                    return false;
                }

                if (_RemoteFile == "")
                {
                    return false;
                }

                // データベースにコマンドオブジェクトを介してSQL命令を送信する
                SqlCommand cmd = new SqlCommand();
                // コマンドオブジェクトのコネクションにコネクションオブジェクトを関連づける
                cmd.Connection = _conn;
                // コマンドのタイムアウトセット
                cmd.CommandTimeout = TimeOut;

                // Same DIR probe as in DeleteFile and GetFileSize. The output lines are joined so
                // that the not-found messages can be searched for.
                cmd.CommandText = "DECLARE @result nvarchar;"
                                    + "EXEC @result = master.dbo.xp_cmdshell '"
                                    + "DIR \"" + EscapeSql(_RemoteFile) + "\""
                                    + "';" + "PRINT @result;";

                // ファイルが存在するか
                SqlDataReader _list = cmd.ExecuteReader();
                string _result = "";
                while (_list.Read())
                {
                    if (_list[0] != System.DBNull.Value) _result = _result + _list[0].ToString() + "\r\n";
                }
                _list.Close();

                if (_result.IndexOf("ファイルが見つかりません") != -1)
                {
                    return false;
                }

                if (_result.IndexOf("指定されたファイルが見つかりません。") != -1)
                {
                    throw new Exception("ディレクトリが見つかりません。:" + _RemoteFile);
                }
                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// SQL-DMO form of GetXP_CMDSHELL_SMO. It enables xp_cmdshell only when _enabled is false on
        /// entry, and shows advanced options only for as long as sp_configure needs them.
        /// </summary>
        private bool GetXP_CMDSHELL_SQLDMO(int _auth, string _server, string _username, string _password,ref bool _enabled)
        {
            try
            {
                if (_conn == null)
                {
                    return false;
                }

                // データベースにコマンドオブジェクトを介してSQL命令を送信する
                SqlCommand cmd;
                cmd = new SqlCommand();
                // コマンドオブジェクトのコネクションにコネクションオブジェクトを関連づける
                cmd.Connection = _conn;

                // データベースに接続
                SQLDMO.SQLServerClass olServer = new SQLDMO.SQLServerClass();
                // The change goes through two channels: olServer, connected here to _server
                // through SQL-DMO, and the sp_configure command sent over _conn.
                try
                {
                    switch (_auth)
                    {
                        case 0:
                            olServer.LoginSecure = false;
                            olServer.Connect(_server, _username, _password);
                            break;
                        case 1:
                            olServer.LoginSecure = true;
                            olServer.Connect(_server, null, null);
                            break;
                        // Any _auth other than 0 or 1 returns false before anything is changed.
                        default:
                            return false;
                    }
                }
                catch
                {
                    throw;
                }

                if (_enabled == false)
                {

                    // xp_cmdshell is an advanced option. When advanced options are hidden, they
                    // are shown, the shell setting is changed and reconfigured, and they are
                    // hidden again, so that option ends as it was.
                    if (olServer.Configuration.ShowAdvancedOptions  == false)
                    {
                        olServer.Configuration.ShowAdvancedOptions = true;
                        olServer.Configuration.ReconfigureWithOverride();

                        cmd.Connection = _conn;
                        // コマンドのタイムアウトセット
                        cmd.CommandTimeout = TimeOut;

                        cmd.CommandText = "EXEC sp_configure 'xp_cmdshell', 1";
                        // クエリーを実行
                        cmd.ExecuteNonQuery();

                        olServer.Configuration.ReconfigureWithOverride();
                        olServer.Configuration.ShowAdvancedOptions = false;
                        olServer.Configuration.ReconfigureWithOverride();
                    }
                    else
                    {
                        cmd.Connection = _conn;
                        // コマンドのタイムアウトセット
                        cmd.CommandTimeout = TimeOut;

                        cmd.CommandText = "EXEC sp_configure 'xp_cmdshell', 1";
                        // クエリーを実行
                        cmd.ExecuteNonQuery();
                        olServer.Configuration.ReconfigureWithOverride();
                    }
                }
                olServer.DisConnect();
                olServer.Close();
                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Connects through SMO and makes sure xp_cmdshell is on. _enabled reports its prior state: true
        /// if it was already on, false if this call turned it on. Returns true on success;
        /// connection errors are rethrown.
        /// </summary>
        private bool GetXP_CMDSHELL_SMO(int _auth, string _server, string _username, string _password, ref bool _enabled)
        {
            try
            {
                // SMOのサーバオブジェクト
                Microsoft.SqlServer.Management.Smo.Server smo =
                        new Microsoft.SqlServer.Management.Smo.Server();
                // 接続先のサーバインスタンスを指定
                smo.ConnectionContext.ServerInstance = _server; 

                //SQL認証
                if (_auth == 0)
                {
                    // For a SQL login the user and password are passed as given. _auth 1 uses the
                    // Windows account of this process, and any other value sets neither.
                    smo.ConnectionContext.LoginSecure = false;
                    smo.ConnectionContext.Login = _username;
                    //パスワード指定
                    smo.ConnectionContext.Password = _password;
                }
                //Windows認証
                else if (_auth == 1)
                {
                    smo.ConnectionContext.LoginSecure = true;
                }

                // リモートサーバーに接続
                smo.ConnectionContext.Connect();

                // xp_cmdshell を設定できるようにする
                if (smo.Configuration.ShowAdvancedOptions.ConfigValue == 0)
                {
                    // xp_cmdshell が無効
                    if (smo.Configuration.XPCmdShellEnabled.ConfigValue == 0)
                    {
                        // Each Alter applies its step before the next one: show advanced options,
                        // enable the shell, then hide advanced options again. Afterwards only
                        // xp_cmdshell differs from the earlier configuration.
                        _enabled = false;
                        smo.Configuration.ShowAdvancedOptions.ConfigValue = 1;
                        smo.Configuration.Alter();
                        smo.Configuration.XPCmdShellEnabled.ConfigValue = 1;
                        smo.Configuration.Alter();
                        smo.Configuration.ShowAdvancedOptions.ConfigValue = 0;
                        smo.Configuration.Alter();
                    }
                    // xp_cmdshell が有効
                    else
                    {
                        _enabled = true;
                    }
                }
                else
                {
                    // xp_cmdshell が無効
                    if (smo.Configuration.XPCmdShellEnabled.ConfigValue == 0)
                    {
                        // Advanced options are already visible here, so only the shell setting
                        // changes and they stay visible.
                        _enabled = false;
                        smo.Configuration.XPCmdShellEnabled.ConfigValue = 1;
                        smo.Configuration.Alter();
                    }
                    // xp_cmdshell が有効
                    else
                    {
                        _enabled = true;
                    }
                }
                smo.ConnectionContext.Disconnect();
                return true;
            }
            catch
            {
                throw;
            }
        }

        private bool RestoreXP_CMDSHELL_SQLDMO(int _auth, string _server, string _username, string _password)
        {
            try
            {
                // データベースにコマンドオブジェクトを介してSQL命令を送信する
                SqlCommand cmd;
                // SQL-DMO form of RestoreXP_CMDSHELL_SMO. It sets xp_cmdshell to 0 through
                // sp_configure on _conn without checking the current value, and shows advanced
                // options around the change when they are hidden.
                cmd = new SqlCommand();

                // データベースに接続
                SQLDMO.SQLServerClass olServer = new SQLDMO.SQLServerClass();
                SQLDMO.Database2 olDatabase = new SQLDMO.Database2Class();
                try
                {
                    switch (_auth)
                    {
                        case 0:
                            olServer.LoginSecure = false;
                            olServer.Connect(_server, _username, _password);
                            break;
                        case 1:
                            olServer.LoginSecure = true;
                            olServer.Connect(_server, null, null);
                            break;
                        default:
                            return false;
                    }
                    olDatabase.Name = "master";
                }
                catch
                {
                    throw;
                }

                if (olServer.Configuration.ShowAdvancedOptions == false)
                {
                    olServer.Configuration.ShowAdvancedOptions = true;
                    olServer.Configuration.ReconfigureWithOverride();

                    cmd.Connection = _conn;
                    // コマンドのタイムアウトセット
                    cmd.CommandTimeout = TimeOut;

                    cmd.CommandText = "EXEC sp_configure 'xp_cmdshell', 0";
                    // クエリーを実行
                    cmd.ExecuteNonQuery();

                    olServer.Configuration.ReconfigureWithOverride();
                    olServer.Configuration.ShowAdvancedOptions = false;
                    olServer.Configuration.ReconfigureWithOverride();
                }
                else
                {
                    cmd.Connection = _conn;
                    // コマンドのタイムアウトセット
                    cmd.CommandTimeout = TimeOut;

                    cmd.CommandText = "EXEC sp_configure 'xp_cmdshell', 0";
                    // クエリーを実行
                    cmd.ExecuteNonQuery();
                    olServer.Configuration.ReconfigureWithOverride();
                }
                olServer.DisConnect();
                olServer.Close();
                return true;
            }
            catch
            {
                throw;
            }
        }

        private bool RestoreXP_CMDSHELL_SMO(int _auth, string _server, string _username, string _password)
        {
            // Connects through SMO in the same way as GetXP_CMDSHELL_SMO and switches xp_cmdshell
            // off if it is on, leaving the show-advanced setting as it found it. DoCopy calls it
            // only for a server where GetXP_CMDSHELL_SMO reported the shell as previously off.
            try
            {
                // SMOのサーバオブジェクト
                Microsoft.SqlServer.Management.Smo.Server smo =
                        new Microsoft.SqlServer.Management.Smo.Server();
                // 接続先のサーバインスタンスを指定
                smo.ConnectionContext.ServerInstance = _server; 

                //SQL認証
                if (_auth == 0)
                {
                    smo.ConnectionContext.LoginSecure = false;
                    smo.ConnectionContext.Login = _username;
                    //パスワード指定
                    smo.ConnectionContext.Password = _password;
                }
                //Windows認証
                else if (_auth == 1)
                {
                    smo.ConnectionContext.LoginSecure = true;
                }

                // リモートサーバーに接続
                smo.ConnectionContext.Connect();

                // xp_cmdshell をもとの状態にする
                if (smo.Configuration.ShowAdvancedOptions.ConfigValue == 0)
                {
                    // xp_cmdshell が有効
                    if (smo.Configuration.XPCmdShellEnabled.ConfigValue == 1)
                    {
                        // Same three-step sequence as in GetXP_CMDSHELL_SMO, with the shell moved
                        // in the opposite direction.
                        smo.Configuration.ShowAdvancedOptions.ConfigValue = 1;
                        smo.Configuration.Alter();
                        smo.Configuration.XPCmdShellEnabled.ConfigValue = 0;
                        smo.Configuration.Alter();
                        smo.Configuration.ShowAdvancedOptions.ConfigValue = 0;
                        smo.Configuration.Alter(); 
                    }
                }
                else
                {
                    // xp_cmdshell が有効
                    if (smo.Configuration.XPCmdShellEnabled.ConfigValue == 1)
                    {
                        smo.Configuration.XPCmdShellEnabled.ConfigValue = 0;
                        smo.Configuration.Alter();
                    }
                }
                smo.ConnectionContext.Disconnect();
                return true;
            }
            catch
            {
                throw;
            }
        }

        // SQLの文字列リテラル用に単一引用符をエスケープ
        private static string EscapeSql(string value)
        {
            // Doubles each single quote, so O'Brien becomes O''Brien and stays inside a '...' or
            // N'...' literal. Null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        // SQLの角括弧識別子用にエスケープ
        private static string EscapeSqlIdentifier(string value)
        {
            // Doubles each closing bracket, so a]b becomes a]]b inside [ ]. It is used for the
            // database name in RESTORE DATABASE.
            return value == null ? null : value.Replace("]", "]]");
        }

        public void Exit()
        {
            try
            {
                // Throws when no connection was ever made. ClearPool discards the pooled physical
                // connections for this connection string, so the server session ends instead of
                // idling in the pool. That lets a global temporary table created on it go away.
                _conn.Close();
                // 接続プールを消去
                SqlConnection.ClearPool(_conn);
                // オブジェクトを開放
                _conn.Dispose();
            }
            catch
            {
                throw;
            }
        }
    }
}
