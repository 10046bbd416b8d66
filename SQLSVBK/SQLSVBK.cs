/*
 * Parses /Name:value options from the raw process command line into properties, checks them, and
 * runs a backup for each listed database. Execute first resets every property, then splits the
 * command line into options. Each option goes to SepParam to separate its name from its value, and
 * the value is assigned through the matching property, whose setter may normalise it. CheckInput
 * then picks the authentication mode and reports missing settings. Only if it passes does Execute
 * create one SQLBackUp per database name and call DoBackup and then Exit on it. Errors are printed
 * to the console instead of being thrown to the caller.
 */
using System;
using System.Data.SqlClient;

using SQLServerTaskCon;

namespace SQLSVBK
{
    public class SQLSVBK
    {
        private string _Server = "";
        /// <summary>
        /// サーバ
        /// </summary>
        public string Server
        {
            get { return _Server; }
            set { _Server = value; }
        }

        private string _UserName = "";
        /// <summary>
        /// ユーザ名
        /// </summary>
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        private string _Password = "";
        /// <summary>
        /// パスワード
        /// </summary>
        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        private string _DBNames = "";
        /// <summary>
        /// データベース名
        /// 複数ある場合は「,」で区切る
        /// </summary>
        public string DBNames
        {
            get { return _DBNames; }
            set { _DBNames = value; }
        }

        /// <summary>
        /// Per-database names split from DBNames. The single empty entry is the default until a
        /// non-empty /DBNames value is parsed, and Execute skips empty entries with a message
        /// instead of backing them up.
        /// </summary>
        private string[] _DBName = new string[] { "" };
        /// <summary>
        /// データベース名
        /// </summary>
        public string[] DBName
        {
            get { return _DBName; }
            set { _DBName = value; }
        }

        private string _RemoteDir = "C:\\";
        /// <summary>
        /// リモート作業フォルダ
        /// </summary>
        public string RemoteDir
        {
            get { return _RemoteDir; }
            // Strips one double quote from each end and makes sure the path ends in a backslash.
            // For example, a quoted "C:\testdir" becomes C:\testdir\, and C:\testdir\ is kept as
            // is. An empty value is stored as empty with no backslash added, so the C:\ default
            // applies only when the option is absent.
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
        }

        private string _LocalDir = "C:\\";
        /// <summary>
        /// ローカル作業フォルダ
        /// </summary>
        public string LocalDir
        {
            get { return _LocalDir; }
            // Same normalisation as RemoteDir: one leading and one trailing quote are removed,
            // then a backslash is appended if the path lacks one.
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
                        _LocalDir = value + "\\";
                    }
                }
                else
                {
                    _LocalDir = "";
                }
            }
        }

        /// <summary>
        /// Passed straight to SQLBackUp.DoBackup. The parser turns an empty or non-numeric value
        /// into 0, and no range check against the 0–2 listed in the help is made here.
        /// </summary>
        private int _Method = 0;
        /// <summary>
        /// バックアップ方法
        /// </summary>
        public int Method
        {
            get { return _Method; }
            set { _Method = value; }
        }

        /// <summary>
        /// Handed to DoBackup together with Method. As with Method, empty or non-numeric input
        /// becomes 0, and no range check is made in this class.
        /// </summary>
        private int _Save = 0;
        /// <summary>
        /// 履歴保存方法
        /// </summary>
        public int Save
        {
            get { return _Save; }
            set { _Save = value; }
        }

        /// <summary>
        /// Whatever /Auth supplies is replaced in CheckInput: it becomes 1 when UserName and
        /// Password are both empty, and 0 otherwise.
        /// </summary>
        private int _Auth = 0;
        /// <summary>
        /// 認証方法
        /// </summary>
        public int Auth
        {
            get { return _Auth; }
            set { _Auth = value; }
        }

        /// <summary>
        /// 実行
        /// </summary>
        public void Execute()
        {
            try
            {
                // Every property is reset before parsing, so a second call on the same instance
                // does not carry options over from an earlier run. RemoteDir and LocalDir pass
                // through their setters and come out as C:\.
                this.Server = "";
                this.UserName = "";
                this.Password = "";
                this.DBNames = "";
                this.RemoteDir = "C:\\";
                this.LocalDir = "C:\\";
                this.Method = 0;
                this.Save = 0;
                this.Auth = 0;
                
                string CL = "";
                string[] _params;
                string[] _sepparam;
                int _int;

                // Reset separately because DBNames and DBName are two properties; without this,
                // names from an earlier run would survive an absent /DBNames.
                DBName = new string[] { "" };

                // Splitting the whole command line on "/" also yields the executable path as the
                // first item. Only a "/" at the start or after a space begins an option, so a value
                // may contain "/".
                CL = System.Environment.CommandLine;
                CL = CL.Trim();
                _params = System.Text.RegularExpressions.Regex.Split(CL, @"(?:^|\s)/");
                // The first item is the executable path, and it, like any name not listed in the
                // switch, falls through with no effect. A repeated option overwrites the earlier
                // value.
                foreach (string item in _params)
                {
                    // SepParam splits at the first colon only, so a value such as "C:\testdir\"
                    // keeps its own drive colon.
                    _sepparam = SepParam(item.Trim());

                    switch (_sepparam[0])
                    {
                        case "Server":
                            //サーバ名の取得
                            this.Server = _sepparam[1];
                            break;
                        case "UserName":
                            //ユーザ名の取得
                            this.UserName = _sepparam[1];
                            break;
                        case "Password":
                            //パスワードの取得
                            this.Password = _sepparam[1];
                            break;
                        case "DBNames":
                            //データベース名の取得
                            this.DBNames = _sepparam[1];
                            if (_sepparam[1] != "")
                            {
                                // Split on commas with no trimming. db1,db2 gives two names, while
                                // db1,,db2 or a trailing comma gives an empty name that the loop
                                // below reports instead of backing up.
                                this.DBName = this.DBNames.Split(",".ToCharArray());
                            }
                            break;
                        case "RemoteDir":
                            //リモート作業フォルダの取得
                            this.RemoteDir = _sepparam[1];
                            break;
                        case "LocalDir":
                            //ローカル作業フォルダの取得
                            this.LocalDir = _sepparam[1];
                            break;
                        case "Method":
                            //バックアップ方法の取得
                            if (_sepparam[1] != "")
                            {
                                // An empty or non-integer value falls back to the default 0. For
                                // example, /Method:x gives 0 and /Method:2 gives 2.
                                if (int.TryParse(_sepparam[1], out _int))
                                {
                                    this.Method = _int;
                                }
                                else
                                {
                                    this.Method = 0;
                                }
                            }
                            else
                            {
                                this.Method = 0;
                            }
                            break;
                        case "Save":
                            //履歴保存方法の取得
                            if (_sepparam[1] != "")
                            {
                                // Same fallback as Method: /Save:abc or /Save: leaves Save at 0,
                                // meaning nothing is deleted.
                                if (int.TryParse(_sepparam[1], out _int))
                                {
                                    this.Save = _int;
                                }
                                else
                                {
                                    this.Save = 0;
                                }
                            }
                            else
                            {
                                this.Save = 0;
                            }
                            break;
                        case "Auth":
                            //認証方法の取得
                            if (_sepparam[1] != "")
                            {
                                if (int.TryParse(_sepparam[1], out _int))
                                {
                                    this.Auth = _int;
                                }
                                else
                                {
                                    this.Auth = 0;
                                }
                            }
                            else
                            {
                                this.Auth = 0;
                            }
                            break;
                    }
                }

                // The check runs only after all options are parsed, because choosing the
                // authentication mode needs both the user name and the password. When it returns
                // false it has already printed which settings are missing.
                if (!CheckInput()){ return; }

                // Databases are processed one after another in command-line order. An exception
                // from any backup jumps to the catch below, so the databases after it are not
                // attempted.
                for (int i = 0; i < DBName.Length; i++)
                {
                    if (DBName[i] != "")
                    {
                        Console.WriteLine("データベース：" + DBName[i] + "のバックアップを実行します。");

                        // A fresh SQLBackUp is created for each database using the Auth value that
                        // CheckInput decided. Exit is called after DoBackup, before the next
                        // database starts.
                        SQLBackUp SQLBack = new SQLBackUp(this.Server, this.UserName, this.Password, DBName[i], this.Auth);

                        //バックアップ実行
                        SQLBack.DoBackup(RemoteDir, LocalDir, Save, Method);
                        //終了
                        SQLBack.Exit();

                        Console.WriteLine("データベース：" + DBName[i] + "のバックアップが終了しました。");
                    }
                    else
                    {
                        Console.WriteLine("データベース：" + DBName[i] + "の名前を確認してください。");
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is printed; Main gets no failure signal back from
                // Execute.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 入力チェック
        /// </summary>
        private bool CheckInput()
        {
            try
            {
                // All missing items are collected into one message joined by ・ rather than
                // stopping at the first. For example, with no server and no databases the output
                // is サーバー・データベースが設定されていません。
                bool _result = true;
                string _msg = "";

                if (this.Server == "")
                {
                    _msg = "サーバー";
                    _result = false;
                }
                // Empty credentials mean Windows authentication, and then neither credential is
                // required. Supplying only one of them selects SQL Server authentication, and the
                // other is then reported as missing.
                if (this.UserName == "" && this.Password == "")
                {
                    this.Auth = 1;
                }
                else
                {
                    this.Auth = 0;
                }
                if (this.Auth == 0)
                {
                    if (this.UserName == "")
                    {
                        if (_msg != "")
                        {
                            _msg += "・ユーザ名";
                        }
                        else
                        {
                            _msg = "ユーザ名";
                        }
                        _result = false;
                    }
                    if (this.Password == "")
                    {
                        if (_msg != "")
                        {
                            _msg += "・パスワード";
                        }
                        else
                        {
                            _msg = "パスワード";
                        }
                        _result = false;
                    }
                }
                // Checks the raw DBNames string, so a value made only of commas passes here; its
                // empty names are handled one by one in Execute.
                if (this.DBNames == "")
                {
                    if (_msg != "")
                    {
                        _msg += "・データベース";
                    }
                    else
                    {
                        _msg = "データベース";
                    }
                    _result = false;
                }

                if (!_result)
                {
                    Console.WriteLine(_msg + "が設定されていません。");
                }

                return _result;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// パラメータを分割する
        /// </summary>
        /// <param name="_param">分割するパラメータ</param>
        private string[] SepParam(string _param)
        {
            try
            {
                // Returns a name and a value. Both stay empty when the input is empty or has no
                // colon, which matches no case in Execute's switch.
                string[] _rparam = { "", "" };

                if (_param == "")
                {
                    return _rparam;
                }

                if (_param.IndexOf(":") == -1)
                {
                    return _rparam;
                }

                // The name is the text before the first colon and the value is everything after
                // it. So Server: gives an empty value, and RemoteDir:"C:\x\" keeps the drive colon
                // inside the value.
                _rparam[0] = _param.Substring(0, _param.IndexOf(":"));
                _rparam[1] = _param.Substring(_param.IndexOf(":") + 1);

                return _rparam;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }
    }
}
