/*
 * Copies one SQL Server database to a new name on the same server. It backs the database up to a
 * file in a server-side folder, restores that file under the target name with every file moved
 * into the same folder, and then may delete the file. Connect only stores the settings. DoCopy
 * opens a connection, asks GetVersion for the server version (GetVersion swaps in a fresh open
 * connection), and then runs DoBackup, DoRestore and DeleteBackup in that order over the shared
 * _conn. Files are checked and deleted on the server through xp_cmdshell, so paths are as the
 * server sees them; Exit closes the connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.Win32;

namespace SQLServerTaskCon
{
    /// <summary>
    /// DBコピー用クラス
    /// </summary>
    public class DBEasyCopy
    {
        /// <summary>
        /// Shared by every step: DoCopy sets it, GetVersion replaces it, and DoBackup, DoRestore,
        /// DeleteBackup and DeleteFile use it, each returning false while it is null.
        /// </summary>
        protected SqlConnection _conn;                  // データベースの接続に使用するオブジェクト
        /// <summary>
        /// Seconds used both as the connection timeout and as CommandTimeout for each command; the
        /// constructor replaces this default with the registry value.
        /// </summary>
        private int _timeout = 30;                      // TimeOutで指定する秒数
        /// <summary>
        /// Set from GetVersion to 7, 2000, 2005 through 2022, or 0 when no known version text
        /// matched; DoBackup and DoRestore throw on 0 or on any number they do not list.
        /// </summary>
        private int _Version = 0;                       // SQL Serverのバージョン番号（7or2000）
        private string _Server = "";                    // サーバ名
        private string _UserName = "";                  // ユーザ名
        private string _Password = "";                  // パスワード
        /// <summary>
        /// Kept in step with _Password by the paired Password and CryptoPassword setters.
        /// </summary>
        private string _CryptoPassword = "";            // パスワード
        private string _DBNameFrom = "";                // バックアップ元DB名
        /// <summary>
        /// Target name for RESTORE; because the restore uses REPLACE, an existing database with
        /// this name is overwritten.
        /// </summary>
        private string _DBNameTo = "";                  // リストア先DB名
        private int _Auth = 0;                          // 認証方式（0:SQL認証、1:Windows認証）
        /// <summary>
        /// The setter appends a trailing backslash, so file names can be joined to it directly.
        /// </summary>
        private string _RemoteDir = "C:\\";             // バックアップファイルの保存先フォルダ（サーバ側から見たパス）
        private string _RemoteFileNameBody = "";        // リモート側の保存ファイル名(フルパス)
        /// <summary>
        /// Built in DoCopy from RemoteDir and the source name, then reused by DeleteBackup to
        /// remove that same file.
        /// </summary>
        private string _RemoteFileNameBak = "";         // バックアップファイル名(フルパス)

        /// <summary>
        /// TimeOut設定
        /// </summary>
        public Int32 TimeOut
        {
            set { _timeout = value; }
            get { return _timeout; }
        }
        private Int32 Version
        {
            set { _Version = value; }
            get { return _Version; }
        }
        private string Server
        {
            set { _Server = value; }
            get { return _Server; }
        }
        private string UserName
        {
            set { _UserName = value; }
            get { return _UserName; }
        }
        /// <summary>
        /// パスワード
        /// </summary>
        private string Password
        {
            set
            {
                _Password = value;
                // パスワードの暗号化
                CryptoValue cv = new CryptoValue();
                // The new password is encrypted, and CryptoPassword is set only when the result
                // differs; that setter decrypts and sets Password again only when it differs.
                // These comparisons stop the two setters from calling each other without end: on
                // the round trip the values match and the chain stops.
                if (CryptoPassword != cv.EncryptString(value, CV.CryptoWord))
                {
                    CryptoPassword = cv.EncryptString(value, CV.CryptoWord);
                }
            }
            get { return _Password; }
        }
        /// <summary>
        /// 暗号化パスワード取得
        /// </summary>
        private string CryptoPassword
        {
            set
            {
                _CryptoPassword = value;
                // 暗号化パスワードの復号化
                CryptoValue cv = new CryptoValue();
                // Mirror of the Password setter; an empty value decrypts to an empty string, so
                // both fields end up empty together.
                if (Password != cv.DecryptString(value, CV.CryptoWord))
                {
                    Password = cv.DecryptString(value, CV.CryptoWord);
                }
            }
            get { return _CryptoPassword; }
        }
        private string DBNameFrom
        {
            set { _DBNameFrom = value; }
            get { return _DBNameFrom; }
        }
        private string DBNameTo
        {
            set { _DBNameTo = value; }
            get { return _DBNameTo; }
        }
        private int Auth
        {
            set { _Auth = value; }
            get { return _Auth; }
        }
        private string RemoteDir
        {
            set
            {
                // Example: "D:\Bak" becomes "D:\Bak\" and "D:\Bak\" is kept as it is; an empty
                // value stays empty rather than becoming a lone backslash.
                if (value != "")
                {
                    if (value.Substring(value.Length - 1, 1) == "\\")
                    {
                        _RemoteDir = value;
                    }
                    else
                    {
                        _RemoteDir = value + "\\";
                    }
                }
                else
                {
                    _RemoteDir = "";
                }
            }
            get { return _RemoteDir; }
        }
        private string RemoteFileNameBody
        {
            set { _RemoteFileNameBody = value; }
            get { return _RemoteFileNameBody; }
        }
        private string RemoteFileNameBak
        {
            set { _RemoteFileNameBak = value; }
            get { return _RemoteFileNameBak; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public DBEasyCopy()
        {
            WinRegistry wr = new WinRegistry();
            // The TimeOut registry value must exist and hold an integer; Int32.Parse throws on a
            // missing (null) or non-numeric value, and construction then fails.
            TimeOut = Int32.Parse(wr.GetRegistry(CV.TimeOut));
        }

        /// <summary>
        /// データベースの接続
        /// </summary>
        /// <param name="_server"></param>
        /// <param name="_username"></param>
        /// <param name="_password"></param>
        /// <param name="_dbnameFrom"></param>
        /// <param name="_dbnameTo"></param>
        /// <param name="_remoteDir"></param>
        /// <param name="_auth"></param>
        /// <remarks></remarks>
        public void Connect(string _server, string _username, string _password, string _dbnameFrom, string _dbnameTo, string _remoteDir, int _auth)
        {
            // Only stores values; no connection is made until DoCopy. Assigning Password here also
            // fills CryptoPassword through the setter pair.
            try
            {
                // ログインユーザオブジェクト初期化
                Server = _server;
                UserName = _username;
                Password = _password;
                DBNameFrom = _dbnameFrom;
                DBNameTo = _dbnameTo;
                RemoteDir = _remoteDir;
                Auth = _auth;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// DBコピー
        /// </summary>
        /// <remarks></remarks>
        public bool DoCopy()
        {
            try
            {
                // Auth 0 builds a SQL-login connection string and 1 uses Windows integrated
                // security; in both the initial catalog is the source database.
                if (Auth == 0)
                {
                    _conn = new SqlConnection(string.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3}" + @";Connection Timeout= " + TimeOut.ToString() + ";", Server, DBNameFrom, UserName, Password));
                }
                if (Auth == 1)
                {
                    _conn = new SqlConnection(string.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI" + @";Connection Timeout = " + TimeOut.ToString() + ";", Server, DBNameFrom));
                }

                // コネクションのオープン
                _conn.Open();

                // バージョンの取得
                Version = GetVersion(Auth, Server, UserName, Password, DBNameFrom);

                // ファイル名を作る
                RemoteFileNameBody = RemoteDir + DBNameFrom;
                // GetVersion has already closed the connection opened above and left a new open
                // one in _conn. Example: RemoteDir "D:\Bak\" and DBNameFrom "Sales" give the body
                // "D:\Bak\Sales" and the backup file "D:\Bak\Sales.bak".
                RemoteFileNameBak = RemoteFileNameBody + ".bak";

                // バックアップの実行
                if (!DoBackup(DBNameFrom, RemoteFileNameBak))
                {
                    // Each step returns false only when _conn is null; real failures inside the
                    // steps come out as exceptions, so a false result and a thrown exception mean
                    // different things.
                    return false;
                }

                // リストアの実行
                if (!DoRestore(DBNameTo, RemoteFileNameBak, RemoteDir, RemoteDir))
                {
                    return false;
                }

                // バックアップファイルの削除
                if (!DeleteBackup())
                {
                    // A false result here comes after the backup and restore have already
                    // finished.
                    return false;
                }
                
                // Backup, restore and the optional deletion have all finished; the connection
                // stays open until Exit.
                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 識別子のエスケープ
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeName(string value)
        {
            // Doubling ']' keeps a name valid inside square brackets; for example, a]b is written
            // as [a]]b].
            return value == null ? null : value.Replace("]", "]]");
        }

        /// <summary>
        /// 文字列リテラルのエスケープ
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeLiteral(string value)
        {
            // Doubling single quotes lets a value sit inside N'...'; for example, O'Neil is
            // written as N'O''Neil'.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// バックアップの実行
        /// </summary>
        /// <param name="_dbname"></param>
        /// <param name="_bakupfile"></param>
        /// <remarks></remarks>
        private bool DoBackup(string _dbname, string _bakupfile)
        {
            try
            {
                // Returns false instead of throwing when DoCopy never created a connection.
                if (_conn == null)
                {
                    return false;
                }

                string sql;
                SqlCommand comm = new SqlCommand();

                comm.Connection = _conn;
                comm.CommandTimeout = TimeOut;

                // An old file with the same name is removed on the server through xp_cmdshell
                // before the backup writes a new one.
                if (!DeleteFile(_bakupfile))
                {
                    throw new Exception("サーバ側のバックアップファイルの削除に失敗しました。");
                }


                // Version selects the BACKUP syntax: 7 and 2000 have no COPY_ONLY, while later
                // versions use it so this backup stays outside the source's regular backup
                // sequence; 0 and unlisted numbers throw.
                switch (Version)
                {
                    case 0:
                        throw new Exception("SQL Serverのバージョンを調べることができませんでした。");
                    case 7:
                    case 2000:
                        // SQL Server 7と2000は CopyOnlyオプションなし
                        sql = string.Format("BACKUP DATABASE [{0}] TO DISK = N'{1}'" + " WITH FORMAT, INIT, NAME = N'{2} - Full Database Backup', SKIP "
                            , EscapeName(_dbname), EscapeLiteral(_bakupfile), EscapeLiteral(_dbname));
                        break;
                    case 2005:
                    case 2008:
                    case 2012:
                    case 2014:
                    case 2016:
                    case 2017:
                    case 2019:
                    case 2022:
                        // Copy Onlyオプション付きでバックアップする
                        sql = string.Format("BACKUP DATABASE [{0}] TO DISK = N'{1}'" +
                            " WITH FORMAT, COPY_ONLY, INIT, NAME = N'{2} - Full Database Backup', SKIP "
                            , EscapeName(_dbname), EscapeLiteral(_bakupfile), EscapeLiteral(_dbname));
                        break;
                    default:
                        throw new Exception("対応していないSQL Serverのバージョンです。");
                }
                // Example for Sales on 2019: BACKUP DATABASE [Sales] TO DISK = N'D:\Bak\Sales.bak'
                // WITH FORMAT, COPY_ONLY, INIT, NAME = N'Sales - Full Database Backup', SKIP.
                comm.CommandText = sql;
                // Runs within CommandTimeout seconds; a timeout or a SQL error throws up through
                // DoCopy.
                comm.ExecuteNonQuery();
                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// リストアの実行
        /// </summary>
        /// <param name="_dbnameTo"></param>
        /// <param name="_bakupfile"></param>
        /// <remarks></remarks>
        private bool DoRestore(string _dbnameTo, string _bakupfile, string _DataDir, string _LogDir)
        {
            // Builds RESTORE DATABASE ... WITH FILE = 1 for the target name, then appends one MOVE
            // clause for each logical file listed by RESTORE FILELISTONLY. The restored files
            // therefore get new physical names in the given folders instead of the source's paths,
            // and REPLACE overwrites any existing target database.
            try
            {
                if (_conn == null)
                {
                    return false;
                }

                string sql = "";

                SqlCommand comm = new SqlCommand();

                comm.Connection = _conn;
                comm.CommandTimeout = TimeOut;
                // バックアップファイルから物理ファイル名の一覧を得るSQLを作る
                comm.CommandText = "RESTORE FILELISTONLY FROM " + " DISK = N'" + EscapeLiteral(_bakupfile) + "';";
                // The reader query above is set first; this switch builds only the RESTORE prefix,
                // which is the same text for every supported version.
                switch (Version)
                {
                    case 0:
                        throw new Exception("SQL Serverのバージョンを調べることができませんでした。");
                    case 7:
                    case 2000:
                        sql = string.Format("RESTORE DATABASE [{0}] FROM DISK = N'{1}' WITH FILE = 1"
                            , EscapeName(_dbnameTo), EscapeLiteral(_bakupfile));
                        break;
                    case 2005:
                    case 2008:
                    case 2012:
                    case 2014:
                    case 2016:
                    case 2017:
                    case 2019:
                    case 2022:
                        sql = string.Format("RESTORE DATABASE [{0}] FROM DISK = N'{1}' WITH FILE = 1"
                            , EscapeName(_dbnameTo), EscapeLiteral(_bakupfile));
                        break;
                    default:
                        throw new Exception("対応していないSQL Serverのバージョンです。");
                }

                // RESTORE FILELISTONLY returns one row for each file in the backup: column 0 holds
                // the logical name and column 2 the type (D for data, L for log, other letters for
                // kinds such as FILESTREAM).
                var res = comm.ExecuteReader();
                // Each further file of the same type gets a numeric suffix, so the new physical
                // names stay unique.
                Int32 DataCount = 0;
                Int32 LogCount = 0;
                // Every MOVE clause starts with a comma because it is appended after WITH FILE =
                // 1.
                while (res.Read())
                {
                    // MOVEオプションを作る
                    sql += string.Format(",MOVE N'{0}' TO N'", EscapeLiteral(res[0].ToString()));
                    // Example for target Sales with folder D:\Bak\: the first data file goes to
                    // D:\Bak\Sales.mdf and the second to D:\Bak\Sales_1.mdf; the first log goes to
                    // D:\Bak\Sales_Log.ldf and the second to D:\Bak\Sales_1_Log.ldf.
                    if (res[2].ToString() == "D")
                    {
                        // そのデータベースのデータファイルの移動先
                        sql += EscapeLiteral(_DataDir);
                        sql += EscapeLiteral(_dbnameTo);
                        if (DataCount > 0)
                        {
                            sql += "_" + DataCount;
                        }
                        sql += ".mdf'";
                        DataCount += 1;
                    }
                    if (res[2].ToString() == "L")
                    {
                        // そのデータベースのログファイルの移動先
                        sql += EscapeLiteral(_LogDir);
                        sql += EscapeLiteral(_dbnameTo);
                        if (LogCount > 0)
                        {
                            sql += "_" + LogCount;
                        }
                        sql += "_Log.ldf'";
                        LogCount += 1;
                    }
                    // Other file types get no extension; for example, logical name fs1 goes to
                    // D:\Bak\Sales_fs1.
                    if (res[2].ToString() != "D" && res[2].ToString() != "L")
                    {
                        // そのほかのファイル（FILESTREAM など）はデータの場所に、データベース名と論理名で
                        sql += EscapeLiteral(_DataDir) + EscapeLiteral(_dbnameTo) + "_" + EscapeLiteral(res[0].ToString()) + "'";
                    }
                }
                // STATS = 10 reports progress every 10 percent, and REPLACE lets the restore
                // overwrite an existing database of the target name.
                sql += ", NOUNLOAD, REPLACE, STATS = 10";
                // The reader must be closed before the same connection can run the RESTORE
                // command.
                res.Close();

                // エラーは情報メッセージにせず、例外として受け取る
                _conn.FireInfoMessageEventOnUserErrors = false;

                // リストアを実行する
                comm.CommandText = sql;
                // The restore runs within CommandTimeout seconds, so a large database needs a
                // TimeOut registry value long enough to cover it.
                comm.ExecuteNonQuery();

                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// バックアップファイルの削除
        /// </summary>
        /// <returns></returns>
        private bool DeleteBackup()
        {
            try
            {
                if (_conn == null)
                {
                    return false;
                }
                WinRegistry wr = new WinRegistry();
                // The file is deleted only when the DeleteRemoteBak registry value is exactly "1";
                // a missing value or any other text keeps the backup file.
                if (wr.GetRegistry(CV.DeleteRemoteBak) == "1")
                {
                    if (!DeleteFile(RemoteFileNameBak))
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
        /// ファイル削除
        /// </summary>
        /// <param name="_filename"></param>
        /// <returns></returns>
        private bool DeleteFile(string _filename)
        {
            // ファイルの存在チェック＆ファイル削除
            try
            {
                if (_conn == null)
                {
                    return false;
                }
                SqlCommand comm = new SqlCommand();

                comm.Connection = _conn;
                comm.CommandTimeout = TimeOut;
                // Double quotes are removed from the name and the whole path is wrapped in quotes,
                // so the shell sees one argument even when it has spaces; for example, D:\My
                // Bak\Sales.bak becomes "D:\My Bak\Sales.bak".
                string quotedFile = "\"" + (_filename ?? "").Replace("\"", "") + "\"";
                // ファイルの存在チェック
                comm.CommandText = "DECLARE @result nvarchar;" +
                    "EXEC @result = master.dbo.xp_cmdshell @cmd;" +
                    "PRINT @result;";
                // The shell command is passed as a parameter rather than spliced into the SQL;
                // xp_cmdshell returns the command's console output as rows.
                comm.Parameters.AddWithValue("@cmd", "DIR " + quotedFile);
                var reader = comm.ExecuteReader();
                string resDir = "";
                while (reader.Read())
                {
                    if (reader[0] != System.DBNull.Value)
                        resDir += reader[0].ToString() + "\r\n";
                }
                reader.Close();
                // Existence is judged from the Japanese DIR summary for a single file, so deletion
                // needs the server shell to produce that Japanese text; with any other output
                // nothing is deleted and the method still returns true.
                if (resDir.IndexOf("1 個のファイル") != -1)
                {
                    // ファイルが存在した場合は、ファイル削除
                    comm.CommandText = "EXEC master.dbo.xp_cmdshell @cmd";
                    // Reuses the same parameter for a quiet delete that does not prompt for
                    // confirmation.
                    comm.Parameters["@cmd"].Value = "DEL /Q " + quotedFile;
                    comm.ExecuteNonQuery();
                }
                // True means the check ran, not that a file was found or deleted.
                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// バージョン取得
        /// </summary>
        /// <param name="_auth"></param>
        /// <param name="_server"></param>
        /// <param name="_username"></param>
        /// <param name="_password"></param>
        /// <param name="_dbname"></param>
        /// <returns></returns>
        private Int32 GetVersion(Int32 _auth, string _server, string _username, string _password, string _dbname)
        {
            // Any existing connection is closed and replaced by a new one built from the
            // arguments, so after this call _conn is a different object, opened on the same server
            // and database.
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
                        _conn = new SqlConnection(string.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3}" +
                            @";Connection Timeout=" + TimeOut.ToString() + ";", _server, _dbname, _username, _password));
                        break;

                    case 1:
                        _conn = new SqlConnection(string.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI" +
                            @";Connection Timeout=" + TimeOut.ToString() + ";", _server, _dbname));
                        break;
                }
                _conn.Open();

                if (_conn == null)
                {
                    return 0;
                }

                // バージョン取得
                SqlCommand comm = new SqlCommand();

                comm.Connection=_conn;
                comm.CommandTimeout = TimeOut;
                comm.CommandText = "SELECT @@VERSION";
                var reader = comm.ExecuteReader();
                reader.Read();
                string verInfo;
                // A NULL version text becomes "0", which matches no check below and ends as
                // version 0.
                if (reader[0] != System.DBNull.Value)
                    verInfo = reader[0].ToString();
                else
                    verInfo = "0";
                
                // Removing spaces turns "Microsoft SQL Server 2019 (RTM) ..." into
                // "MicrosoftSQLServer2019(RTM)...", which the checks below match as a substring;
                // the first match wins.
                reader.Close();
                // Verの表示形式をいじる
                verInfo = verInfo.Replace(" ", "");
                // SQL Server 7
                if (verInfo.IndexOf("MicrosoftSQLServer7.00") != -1)
                {
                    return 7;
                }
                // SQL Server 2000
                if (verInfo.IndexOf("MicrosoftSQLServer2000") != -1)
                {
                    return 2000;
                }
                // SQL Server 2005
                if (verInfo.IndexOf("MicrosoftSQLServer2005") != -1)
                {
                    return 2005;
                }
                // SQL Server 2008
                if (verInfo.IndexOf("MicrosoftSQLServer2008") != -1)
                {
                    // A 2008 R2 version text also contains MicrosoftSQLServer2008, so it returns
                    // 2008.
                    return 2008;
                }
                // SQL Server 2012
                if (verInfo.IndexOf("MicrosoftSQLServer2012") != -1)
                {
                    return 2012;
                }
                // SQL Server 2014
                if (verInfo.IndexOf("MicrosoftSQLServer2014") != -1)
                {
                    return 2014;
                }
                // SQL Server 2016
                if (verInfo.IndexOf("MicrosoftSQLServer2016") != -1)
                {
                    return 2016;
                }
                // SQL Server 2017
                if (verInfo.IndexOf("MicrosoftSQLServer2017") != -1)
                {
                    return 2017;
                }
                // SQL Server 2019
                if (verInfo.IndexOf("MicrosoftSQLServer2019") != -1)
                {
                    return 2019;
                }
                // SQL Server 2022
                if (verInfo.IndexOf("MicrosoftSQLServer2022") != -1)
                {
                    return 2022;
                }

                _conn.Close();
                // An unmatched version text closes the connection and returns 0; the later steps
                // in DoCopy then end in an exception.
                return 0;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// DB名の抜き出し
        /// </summary>
        /// <param name="_strDBNamesFrom"></param>
        /// <param name="_strDBNamesTo"></param>
        /// <param name="_SelectedIndex"></param>
        /// <returns></returns>
        private string[] GetDBName(string _strDBNamesFrom, string _strDBNamesTo, Int32 _SelectedIndex)
        {
            // Turns a comma-separated list into target names according to the pattern index.
            // UseFrom and UseTo split the source or target list as given. The WithYMD and
            // WithYMDHMS variants append the current local date as yyyyMMdd or the date and time
            // as yyyyMMddHHmmss, so A becomes A plus 8 or 14 digits. Spaces around the commas are
            // kept.
            try
            {
                ArrayList strDBNames = new ArrayList();
                ArrayList strNewDBNames = new ArrayList();
                string[] strToDoDBName = null;

                switch (_SelectedIndex)
                {
                    case (int)Constants.DBNameToPattern.UseFrom:
                        {
                            if (_strDBNamesFrom != "")
                            {
                                strToDoDBName = _strDBNamesFrom.Split(',');
                            }
                            break;
                        }

                    case (int)Constants.DBNameToPattern.WithYMD:
                        {
                            if (_strDBNamesFrom != "")
                            {
                                strToDoDBName = _strDBNamesFrom.Split(',');
                                strDBNames.AddRange(strToDoDBName);
                                for (Int32 intCnt = 0; intCnt < strDBNames.Count; intCnt++)
                                {
                                    strNewDBNames.Add(strDBNames[intCnt] + System.DateTime.Now.ToString("yyyyMMdd"));
                                }
                                strToDoDBName = (string[])strNewDBNames.ToArray(typeof(String));
                            }
                            break;
                        }

                    case (int)Constants.DBNameToPattern.WithYMDHMS:
                        {
                            if (_strDBNamesFrom != "")
                            {
                                strToDoDBName = _strDBNamesFrom.Split(',');
                                strDBNames.AddRange(strToDoDBName);
                                for (Int32 intCnt = 0; intCnt < strDBNames.Count; intCnt++)
                                {
                                    // DateTime.Now is read once for each name, so with the
                                    // second-level format names from one call can differ if the
                                    // clock passes a second boundary between items.
                                    strNewDBNames.Add(strDBNames[intCnt] + System.DateTime.Now.ToString("yyyyMMddHHmmss"));
                                }
                                strToDoDBName = (string[])strNewDBNames.ToArray(typeof(String));
                            }
                            break;
                        }

                    case (int)Constants.DBNameToPattern.UseTo:
                        {
                            if (_strDBNamesTo != "")
                            {
                                strToDoDBName = _strDBNamesTo.Split(',');
                            }
                            break;
                        }

                    case (int)Constants.DBNameToPattern.UseToWithYMD:
                        {
                            if (_strDBNamesTo != "")
                            {
                                strToDoDBName = _strDBNamesTo.Split(',');
                                strDBNames.AddRange(strToDoDBName);
                                for (Int32 intCnt = 0; intCnt < strDBNames.Count; intCnt++)
                                {
                                    strNewDBNames.Add(strDBNames[intCnt] + System.DateTime.Now.ToString("yyyyMMdd"));
                                }
                                strToDoDBName = (string[])strNewDBNames.ToArray(typeof(String));
                            }
                            break;
                        }

                    case (int)Constants.DBNameToPattern.UseToWithYMDHMS:
                        {
                            if (_strDBNamesTo != "")
                            {
                                strToDoDBName = _strDBNamesTo.Split(',');
                                strDBNames.AddRange(strToDoDBName);
                                for (Int32 intCnt = 0; intCnt < strDBNames.Count; intCnt++)
                                {
                                    strNewDBNames.Add(strDBNames[intCnt] + System.DateTime.Now.ToString("yyyyMMddHHmmss"));
                                }
                                strToDoDBName = (string[])strNewDBNames.ToArray(typeof(String));
                            }
                            break;
                        }
                }
                // Null when the selected list is empty or the index matches no pattern.
                return strToDoDBName;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Exit
        /// </summary>
        public void Exit()
        {
            try
            {
                // Needs a connection made by DoCopy; if none was ever created, _conn is null and
                // Close throws.
                _conn.Close();
                _conn.Dispose();
            }
            catch
            {
                throw;
            }
        }
    }
}
