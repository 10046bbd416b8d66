/*
 * Copies one or more SQL Server databases from a source server to a destination server, driven by
 * /Name:value options on the command line. Main prints usage text when there are no arguments.
 * Otherwise SQLSVCP.Execute takes these steps: it re-reads the whole process command line,
 * AnalyzeParam fills the properties, CheckDBCopy validates them, and one DBCopy instance resolves
 * the destination names, then connects and copies each source database in turn before Exit. Each
 * password pair keeps a plain and an encrypted form in step through the two setters, and the
 * directory properties normalize their values to end in a backslash.
 */
using System;
using SQLServerTaskCon;

namespace SQLSVCP
{
    class Program
    {
        /// <summary>
        /// Only whether any argument exists is checked here; the args values themselves are never
        /// used, because Execute parses System.Environment.CommandLine instead.
        /// </summary>
        static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("オプション");
                Console.WriteLine("/ServerFrom:コピー元サーバ名");
                Console.WriteLine("/UserNameFrom:ユーザ名（SQL Server認証の場合）");
                Console.WriteLine("/PasswordFrom:パスワード（SQL Server認証の場合）");
                Console.WriteLine("/DBNamesFrom:データベース名　複数ある場合は「,」で区切る");
                Console.WriteLine("/AuthFrom:0-1のうちどれか　デフォルトは0　0=SQL Server認証　1=Windows認証");
                Console.WriteLine("　　　　　　　　ユーザ名とパスワードがともに空欄ならWindows認証と判断");
                Console.WriteLine("/ServerTo:コピー先サーバ名");
                Console.WriteLine("/UserNameTo:ユーザ名（SQL Server認証の場合）");
                Console.WriteLine("/PasswordTo:パスワード（SQL Server認証の場合）");
                Console.WriteLine("/DBNamesTo:データベース名　複数ある場合は「,」で区切る");
                Console.WriteLine("　　　　DBNamesToPatternが0-2のときは無視されます");
                Console.WriteLine("/DBNamesToPattern:0-5のうちどれか　デフォルトは2");
                Console.WriteLine("　　　　0=元の名前のまま　1=元の名前+年月日　2=元の名前+年月日+時分秒");
                Console.WriteLine("　　　　3=入力した名前　4=入力した名前+年月日　5=入力した名前+年月日+時分秒");
                Console.WriteLine("/AuthTo:0-1のうちどれか　デフォルトは0　0=SQL Server認証　1=Windows認証");
                Console.WriteLine("　　　　　　　　ユーザ名とパスワードがともに空欄ならWindows認証と判断");
                Console.WriteLine("例");
                Console.WriteLine("SQLSVCP.exe /ServerFrom:192.168.1.1 /UserNameFrom:sa /PasswordFrom:root"); 
                Console.WriteLine("     /DBNamesFrom:db1,db2 /AuthFrom:0 /ServerTo:192.168.1.1 /UserNameTo:sa");
                Console.WriteLine("     /PasswordTo:root /DBNamesTo:db1,db2 /DBNamesToPattern:4 /AuthTo:0");
            }
            else
            {
                SQLSVCP sv = new SQLSVCP();
                sv.Execute();
            }
        }
    }

    /// <summary>
    /// Execute calls AnalyzeParam, which resets every property, so values assigned to these
    /// properties before Execute are discarded. The properties serve as the state shared between
    /// AnalyzeParam, CheckDBCopy and the copy loop in Execute.
    /// </summary>
    public class SQLSVCP
    {
        #region 変数
        /// <summary>
        /// One key is used for both EncryptString and DecryptString in the password setters, so
        /// both directions of each password pair go through the same key.
        /// </summary>
        private const string CryptoKey = "CRYPTO_KEY_PLACEHOLDER";
        public string ServerFrom
        {
            get { return _ServerFrom; }
            set {_ServerFrom= value;}
        }
        public string UserNameFrom
        {
            get { return _UserNameFrom; }
            set { _UserNameFrom = value;}
        }
        /// <summary>
        /// Setting the plain password also stores its encrypted form in CryptoPasswordFrom. That
        /// setter decrypts and calls back here only if the result differs from the stored plain
        /// value, so the inequality checks end the mutual calls once both fields agree.
        /// </summary>
        public string PasswordFrom
        {
            get { return _PasswordFrom; }
            set { _PasswordFrom = value;
                CryptoValue ecv = new CryptoValue();
                if (CryptoPasswordFrom != ecv.EncryptString(value, CryptoKey))
                {
                    CryptoPasswordFrom = ecv.EncryptString(value, CryptoKey);
                }
            }
        }
        /// <summary>
        /// Takes an already encrypted password (the /CryptoPasswordFrom option) and derives
        /// PasswordFrom from it. Whichever of /PasswordFrom and /CryptoPasswordFrom comes later on
        /// the command line wins, since each overwrites the other.
        /// </summary>
        public string CryptoPasswordFrom
        {
            get { return _CryptoPasswordFrom; }
            set { _CryptoPasswordFrom = value;
                CryptoValue ecv = new CryptoValue();
                if (PasswordFrom != ecv.DecryptString(value, CryptoKey))
                {
                    PasswordFrom = ecv.DecryptString(value, CryptoKey);
                }
            }
        }
        public string DBNamesFrom
        {
            get { return _DBNamesFrom; }
            set { _DBNamesFrom = value; }
        }
        /// <summary>
        /// This comma-split form of DBNamesFrom is the list Execute iterates, while DBNamesFrom
        /// keeps the raw text passed to GetDBName.
        /// </summary>
        public string[] DBNameFrom
        {
            get { return _DBNameFrom; }
            set { _DBNameFrom = value; }
        }
        /// <summary>
        /// Quotes stay in the option text when a path contains spaces, so one leading and one
        /// trailing double quote are stripped, then a trailing backslash is ensured. For example,
        /// "D:\work" with quotes becomes D:\work\, and D:\work\ stays as it is. An empty value is
        /// stored as empty, which CheckDBCopy treats as missing.
        /// </summary>
        public string RemoteDirFrom
        {
            get { return _RemoteDirFrom; }
            set
            {
                if (value != "")
                {
                    if (value.Substring(0, 1) == "\"") { value = value.Substring(1); }
                    if (value.Substring(value.Length - 1, 1) == "\"")
                    {
                        value = value.Substring(0, value.Length - 1);
                    }
                    if (value.Substring(value.Length - 1, 1) == @"\")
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
        /// Any integer is stored. Only the value equal to Constants.AuthType.uid_pwd makes
        /// CheckDBCopy demand a user name and password.
        /// </summary>
        public int AuthFrom
        {
            get { return _AuthFrom; }
            set { _AuthFrom = value; }
        }
        public string ServerTo
        {
            get { return _ServerTo; }
            set { _ServerTo = value;}
        }
        public string UserNameTo
        {
            get { return _UserNameTo;}
            set { _UserNameTo = value;}
        }
        public string PasswordTo
        {
            get { return _PasswordTo; }
            set { _PasswordTo = value;
                CryptoValue ecv = new CryptoValue();
                if (CryptoPasswordTo != ecv.EncryptString(value, CryptoKey))
                {
                    CryptoPasswordTo = ecv.EncryptString(value, CryptoKey);
                }
            }
        }
        public string CryptoPasswordTo
        {
            get { return _CryptoPasswordTo; }
            set { _CryptoPasswordTo = value;
                CryptoValue ecv = new CryptoValue();
                if (PasswordTo != ecv.DecryptString(value, CryptoKey))
                {
                    PasswordTo = ecv.DecryptString(value, CryptoKey);
                }
            }
        }
        public string DBNamesTo
        {
            get { return _DBNamesTo; }
            set { _DBNamesTo = value; }
        }
        /// <summary>
        /// Until Execute resolves names, this holds the comma-split /DBNamesTo list, which only
        /// CheckDBCopy's count comparison reads. Execute then replaces it with GetDBName's result
        /// and indexes it in step with DBNameFrom.
        /// </summary>
        public string[] DBNameTo
        {
            get { return _DBNameTo; }
            set { _DBNameTo = value; }
        }
        /// <summary>
        /// Kept as a raw integer and compared against the Constants.DBNameToPattern members; a
        /// number matching none of them passes CheckDBCopy with no destination-name check.
        /// </summary>
        public int DBNamesToPattern
        {
            get { return _DBNamesToPattern; }
            set { _DBNamesToPattern = value; }
        }
        /// <summary>
        /// Normalized exactly like RemoteDirFrom: surrounding quotes are removed and a trailing
        /// backslash is ensured.
        /// </summary>
        public string RemoteDirTo
        {
            get { return _RemoteDirTo; }
            set
            {
                if (value != "")
                {
                    if (value.Substring(0, 1) == "\"") { value = value.Substring(1); }
                    if (value.Substring(value.Length - 1, 1) == "\"")
                    {
                        value =  value.Substring(0, value.Length - 1);
                    }
                    if (value.Substring(value.Length - 1, 1) == @"\")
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
        /// Normalized like the remote directories. CheckDBCopy reports it as missing under the
        /// source group of its message.
        /// </summary>
        public string LocalDirCopy
        {
            get { return _LocalDirCopy; }
            set
            {
                if (value != "")
                {
                    if (value.Substring(0, 1) == "\"") { value = value.Substring(1); }
                    if (value.Substring(value.Length - 1, 1) == "\"")
                    {
                        value = value.Substring(0, value.Length - 1);
                    }
                    if (value.Substring(value.Length - 1, 1) == @"\")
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
        private string _ServerFrom = "";
        private string _UserNameFrom = "";
        private string _PasswordFrom = "";
        private string _CryptoPasswordFrom = "";
        private string _DBNamesFrom = "";
        /// <summary>
        /// A one-element array holding "" stands for no names; the loop in Execute skips empty
        /// entries rather than copying them.
        /// </summary>
        private string[] _DBNameFrom = { ""};
        /// <summary>
        /// These C:\ defaults only live on a fresh instance. AnalyzeParam sets all three
        /// directories to "", so a run must pass /RemoteDirFrom, /RemoteDirTo and /LocalDirCopy or
        /// CheckDBCopy rejects it.
        /// </summary>
        private string _RemoteDirFrom = @"C:\";
        private int _AuthFrom = (int)Constants.AuthType.uid_pwd;
        private string _ServerTo = "";
        private string _UserNameTo = "";
        private string _PasswordTo = "";
        private string _CryptoPasswordTo = "";
        private string _DBNamesTo = "";
        private string[] _DBNameTo = { "" };
        /// <summary>
        /// The same default is applied again whenever /DBNamesToPattern is empty or not an integer.
        /// </summary>
        private int _DBNamesToPattern = (int)Constants.DBNameToPattern.WithYMDHMS;
        private string _RemoteDirTo = @"C:\";
        private int _AuthTo = (int)Constants.AuthType.uid_pwd;
        private string _LocalDirCopy = @"C:\";
        #endregion
        #region メソッド
        // 実行
        public void Execute()
        {
            // Any exception from name resolution, connecting or copying is caught here and only
            // its message is printed. A failure on one database ends the loop, so later databases
            // are not copied and Exit is not reached.
            try
            {
                // The raw command line still begins with the executable path. AnalyzeParam's split
                // leaves that path as a piece that matches no option, so it is ignored.
                String commandLine = System.Environment.CommandLine;
                // 引数を取得する
                AnalyzeParam(commandLine);
                // 入力チェック
                if (CheckDBCopy() == false) { return; }

                // One DBCopy instance is reused for every database: Connect is called with that
                // database's settings before each DoCopy, and Exit is called once after the loop.
                DBCopy dbc = new DBCopy();
                // コピー先の名前を取得
                DBNameTo = dbc.GetDBName(DBNamesFrom, DBNamesTo, DBNamesToPattern);
                // DBNameTo is read at the same index as DBNameFrom, so GetDBName's result must
                // have at least as many entries. Otherwise an IndexOutOfRangeException lands in
                // the catch below.
                for (int i = 0; i < DBNameFrom.Length; i++)
                {
                    // An empty entry comes from an empty item in the comma list, such as db1,,db2
                    // or a trailing comma; it is reported and skipped.
                    if (DBNameFrom[i] != "")
                    {
                        Console.WriteLine("データベース：" + DBNameFrom[i] + "のコピーを実行します。");
                        // 実行
                        dbc.Connect(ServerFrom, UserNameFrom, PasswordFrom, DBNameFrom[i], RemoteDirFrom, AuthFrom, ServerTo, UserNameTo, PasswordTo, DBNameTo[i],
                            RemoteDirTo, AuthTo, LocalDirCopy);
                        dbc.DoCopy();
                        Console.WriteLine("データベース：" + DBNameFrom[i] + "のコピーが終了しました。");
                    }
                    else
                    {
                        Console.WriteLine("データベース：" + DBNameFrom[i] + "名前を確認してください。");
                    }
                }
                // 後始末
                dbc.Exit();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        // メイン引数の解析
        public void AnalyzeParam(string _Param)
        {
            // Parsing errors are caught here as well, so the message is printed and Execute still
            // continues to CheckDBCopy with whatever was set so far.
            try
            {
                // Resetting first means options omitted from this command line never inherit
                // earlier values or the field defaults. The password setters also run their
                // encrypt and decrypt pairing during this reset.
                this.ServerFrom = "";
                this.UserNameFrom = "";
                this.PasswordFrom = "";
                this.CryptoPasswordFrom = "";
                this.DBNamesFrom = "";
                this.RemoteDirFrom = "";
                this.AuthFrom = (int)Constants.AuthType.uid_pwd;

                // The name arrays are reset separately because the DBNames setters do not split;
                // only the DBNamesFrom and DBNamesTo cases below fill them.
                this.DBNameFrom = new string[] { "" };
                this.DBNameTo = new string[] { "" };
                this.ServerTo = "";
                this.UserNameTo = "";
                this.PasswordTo = "";
                this.CryptoPasswordTo = "";
                this.DBNamesTo = "";
                this.DBNamesToPattern = (int)Constants.DBNameToPattern.WithYMDHMS;
                this.RemoteDirTo = "";
                this.AuthTo = (int)Constants.AuthType.uid_pwd;
                this.LocalDirCopy = "";

                // With surrounding spaces removed, an option at the very start of the text is
                // matched by the ^ alternative of the pattern.
                _Param = _Param.Trim();
                // Only a "/" at the start or after a space begins an option, so a value may contain "/".
                string[] Params = System.Text.RegularExpressions.Regex.Split(_Param, @"(?:^|\s)/");
                // For example, SQLSVCP.exe /ServerFrom:srv /DBNamesFrom:db1,db2 /AuthFrom:1 splits
                // into SQLSVCP.exe, ServerFrom:srv, DBNamesFrom:db1,db2 and AuthFrom:1. Each piece
                // is trimmed, so extra spaces between options are dropped.
                foreach (string p in Params)
                {
                    // SepParam cuts at the first colon only, so a value may contain colons:
                    // RemoteDirFrom:D:\work gives the name RemoteDirFrom and the value D:\work.
                    string[] SP = SepParam(p.Trim());
                    // Names match case-sensitively, and unknown names fall through without effect.
                    // When an option appears twice, the later one wins.
                    switch (SP[0])
                    {
                        case "ServerFrom":
                            this.ServerFrom = SP[1];
                            break;
                        case "UserNameFrom":
                            this.UserNameFrom = SP[1];
                            break;
                        case "PasswordFrom":
                            this.PasswordFrom = SP[1];
                            break;
                        case "CryptoPasswordFrom":
                            this.CryptoPasswordFrom = SP[1];
                            break;
                        case "DBNamesFrom":
                            this.DBNamesFrom = SP[1];
                            // Only a non-empty value replaces DBNameFrom. An empty /DBNamesFrom:
                            // leaves the reset array of one "", and CheckDBCopy then rejects the
                            // empty DBNamesFrom.
                            if (SP[1] != "") { DBNameFrom = DBNamesFrom.Split(','); }
                            break;
                        case "RemoteDirFrom":
                            this.RemoteDirFrom = SP[1];
                            break;
                        case "AuthFrom":
                            if (SP[1] != "")
                            {
                                int b;
                                // A missing or non-integer value falls back to uid_pwd, while any
                                // integer is taken as is with no range check; AuthFrom:7 is stored
                                // as 7.
                                if(Int32.TryParse(SP[1],out b))
                                {
                                    this.AuthFrom = b;
                                }
                                else
                                {
                                    this.AuthFrom = (int)Constants.AuthType.uid_pwd;
                                }
                            }
                            else
                            {
                                this.AuthFrom = (int)Constants.AuthType.uid_pwd;
                            }
                            break;
                        case "ServerTo":
                            this.ServerTo = SP[1];
                            break;
                        case "UserNameTo":
                            this.UserNameTo = SP[1];
                            break;
                        case "PasswordTo":
                            this.PasswordTo = SP[1];
                            break;
                        case "CryptoPasswordTo":
                            this.CryptoPasswordTo = SP[1];
                            break;
                        // Same fallback rule as AuthFrom, but defaulting to WithYMDHMS.
                        case "DBNamesToPattern":
                            if (SP[1] != "") 
                            {
                                int b;
                                if(Int32.TryParse(SP[1],out b))
                                {
                                    this.DBNamesToPattern = b;
                                }
                                else
                                {
                                    this.DBNamesToPattern = (int)Constants.DBNameToPattern.WithYMDHMS;
                                }
                            }
                            else
                            {
                                this.DBNamesToPattern = (int)Constants.DBNameToPattern.WithYMDHMS;
                            }
                            break;
                        case "DBNamesTo":
                            this.DBNamesTo = SP[1];
                            if (SP[1] != "") { DBNameTo = DBNamesTo.Split(','); }
                            break;
                        case "RemoteDirTo":
                            this.RemoteDirTo = SP[1];
                            break;
                        case "AuthTo":
                            if (SP[1] != "")
                            {
                                int b;
                                // Same parsing and uid_pwd fallback as AuthFrom.
                                if(Int32.TryParse(SP[1],out b))
                                {
                                    this.AuthTo = b;
                                }
                                else
                                {
                                    this.AuthTo = (int)Constants.AuthType.uid_pwd;
                                }
                            }
                            else
                            {
                                this.AuthTo = (int)Constants.AuthType.uid_pwd;
                            }
                            break;
                        case "LocalDirCopy":
                            this.LocalDirCopy = SP[1];
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Splits one option piece into name and value at the first colon. An empty piece, or one
        /// with no colon, gives two empty strings, which match no case in AnalyzeParam.
        /// </summary>
        private string[] SepParam(string _param)
        {
            try
            {
                string[] ret = new string[2];
                ret[0] = "";
                ret[1] = "";
                if (_param == "") { return ret; }
                if (_param.IndexOf(":") == -1) { return ret; }
                ret[0] = _param.Substring(0, _param.IndexOf(":"));
                ret[1] = _param.Substring(_param.IndexOf(":") + 1);
                return ret;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }
        private bool CheckDBCopy()
        {
            try
            {
                bool ans = true;
                string Message = "";
                string MessageFrom = "";
                string MessageTo = "";

                // コピー元のチェック
                if (this.ServerFrom == "") { MessageFrom = "サーバー"; ans = false; }
                // User name and password are demanded only for uid_pwd; any other AuthFrom value,
                // including numbers outside AuthType, skips both checks.
                if (this.AuthFrom == (int)Constants.AuthType.uid_pwd)
                {
                    if (this.UserNameFrom == "")
                    {
                        // Items in one group are joined with ・, and the first item in a group is
                        // assigned without a separator.
                        if (MessageFrom != "") { MessageFrom += "・ユーザ名"; } else { MessageFrom = "ユーザ名"; }
                        ans = false;
                    }
                    if (this.PasswordFrom == "")
                    {
                        if (MessageFrom != "") { MessageFrom += "・パスワード"; } else { MessageFrom = "パスワード"; }
                        ans = false;
                    }
                }

                if (this.DBNamesFrom == "") { if (MessageFrom != "") { MessageFrom += "・データベース"; } else { MessageFrom = "データベース"; } ans = false; }
                if (this.RemoteDirFrom == "") { if (MessageFrom != "") { MessageFrom += "・コピー元サーバの作業フォルダ"; } else { MessageFrom = "コピー元サーバの作業フォルダ"; } ans = false; }

                // コピー先のチェック
                if (this.ServerTo == "") { MessageTo = "サーバー"; ans = false; }
                if (this.AuthTo == (int)Constants.AuthType.uid_pwd)
                {
                    if (this.UserNameTo == "")
                    {
                        if (MessageTo != "") { MessageTo += "・ユーザ名"; } else { MessageTo = "ユーザ名"; }
                        ans = false;
                    }
                    if (this.PasswordTo == "")
                    {
                        if (MessageTo != "") { MessageTo += "・パスワード"; } else { MessageTo = "パスワード"; }
                        ans = false;
                    }
                }

                // Only the patterns built on entered names need DBNamesTo, and the other three
                // need nothing more here. A number outside all six cases matches no case and
                // passes unchecked.
                switch(DBNamesToPattern)
                {
                    case (int)Constants.DBNameToPattern.UseFrom:
                    case (int)Constants.DBNameToPattern.WithYMD:
                    case (int)Constants.DBNameToPattern.WithYMDHMS:
                        // 何もしない
                        break;
                    case (int)Constants.DBNameToPattern.UseTo:
                    case (int)Constants.DBNameToPattern.UseToWithYMD:
                    case (int)Constants.DBNameToPattern.UseToWithYMDHMS:
                        if (this.DBNamesTo == "") { if (MessageTo != "") { MessageTo += "・データベース"; } else { MessageTo = "データベース"; } ans = false; }
                        else
                        {
                            // The comparison uses the comma-split lists, so /DBNamesFrom:a,b with
                            // /DBNamesTo:x (2 against 1) fails. This text goes first in Message,
                            // ahead of both groups, and still receives the common suffix printed
                            // below.
                            if (DBNameFrom.Length != DBNameTo.Length)
                            {
                                if (Message == "") { Message = "コピー元とコピー先のデータベースの数が一致しません。"; } else { Message += "　コピー元とコピー先のデータベースの数が一致しません。"; }
                                ans = false;
                            }
                        }
                        break;
                }

                if (this.RemoteDirTo == "") { if (MessageTo != "") { MessageTo += "・コピー先サーバの作業フォルダ"; } else { MessageTo = "コピー先サーバの作業フォルダ"; } ans = false; }
                // The local working folder is listed under the source group even though it is
                // checked after the destination items.
                if (this.LocalDirCopy == "") { if (MessageFrom != "") { MessageFrom += "・ローカルの作業フォルダ"; } else { MessageFrom = "ローカルの作業フォルダ"; } ans = false; }
                
                if (ans == false)
                {
                    // The source group is appended before the destination group, and a full-width
                    // space separates parts once Message is non-empty.
                    if (MessageFrom != "")
                    {
                        if (Message == "") { Message = "コピー元：" + MessageFrom; } else { Message += "　コピー元：" + MessageFrom; }
                    }
                    if (MessageTo != "")
                    {
                        if (Message == "") { Message = "コピー先：" + MessageTo; } else { Message += "　コピー先：" + MessageTo; }
                    }
                    Console.WriteLine(Message + "が設定されていません。");
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }
        #endregion
    }
}
