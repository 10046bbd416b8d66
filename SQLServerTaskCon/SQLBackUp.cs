/*
 * Backs up a SQL Server database to a folder on the server and then copies the .bak bytes back to
 * a local folder over the same SQL connection. The constructor opens one connection. The public
 * DoBackup sets the paths, detects the server version and checks Method, picks a work table or
 * work database, and switches xp_cmdshell on through SMO for 2005 and later. The private DoBackup
 * then runs BACKUP DATABASE, loads the file (or its split parts) into the work object with BULK
 * INSERT or OPENROWSET, streams the rows to local files and cleans up. Server-side file work goes
 * through xp_cmdshell DIR, DEL and ECHO, and the helpers read the Japanese text that DIR prints.
 * Call the constructor first, then DoBackup or CheckDir, then Exit.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Configuration;
using System.IO;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;

namespace SQLServerTaskCon{
	/// <summary>
	/// One instance owns one open connection. The properties below carry the state of the current
	/// run between the two DoBackup methods and their helpers, and each DoBackup call overwrites
	/// them.
	/// </summary>
	public class SQLBackUp{
		/***************
		 * 定数												   
		 ***************
		 *  cpt		：イベントログ用								
		 *  log		：ログの名前を指定します。(アプリケーションログのみ使用) 	
		 *  src		：ソース定義									
		 ***************/
		private const string cpt = ".";
		private const string log = "Application";
		/// <summary>
		/// The constructor registers this source under the Application log on the local machine
		/// when it is not there yet. Creating an event source normally needs administrator rights,
		/// so the first run may have to be elevated.
		/// </summary>
		private const string src = "SQLServerTaskCon.exe";

		/***************
		 * 変数
		 ***************
		 * evlog	：イベントログ用の変数です。
		 * _conn	：DBコネクション用の変数
		 ***************/
		private EventLog evlog;                     //EVENTLOG用の変数
		/// <summary>
		/// Every SqlCommand in the class runs on this one connection. It is opened in the
		/// constructor, closed by Exit, and protected, so derived classes share it.
		/// </summary>
		protected SqlConnection _conn;               //メインSQLコネクション用の変数
		
		/******************************
		 *  変数名：TimeOut
		 *  説明  ：DBコネクションタイムアウト値です。通信状況により設定してください。(単位：秒)
		 *          _timeoutに設定しない場合は30が設定されます。
		 ******************************/
		public int TimeOut{
			// Besides the Connection Timeout in the connection string, every command that sets
			// CommandTimeout uses this value in seconds. A long BACKUP, bulk load or divide.exe
			// run must finish within it. The constructor replaces the default of 30 with the
			// registry value TimeOut before connecting.
			get{
				return _timeout;
			}
			set{
				_timeout = value;
			}
		}

		/******************************
		 *  変数名：Version
		 *  説明	：SQL Serverのバージョンを保持します。
		 ******************************/
		private int Version{
			// Holds what GetVersion returned: 0 when unknown, otherwise 7, 2000, 2005, 2008, 2012,
			// 2014, 2016, 2017, 2019 or 2022. Every version switch in both DoBackup methods
			// branches on this value.
			get{
				return _Version;
			}
			set{
				_Version = value;
			}
		}

		/******************************
		 *  変数名：Server
		 *  説明	：接続するSQL Serverインスタンスです。
		 *				_serverに設定しない場合は""が設定されます。
		 ******************************/
		private string Server{
			get{
				return _Server;
			}
			set{
				_Server = value;
			}
		}

		/******************************
		 *  変数名	：UserName
		 *  説明	：SQL Serverインスタンスに接続するためのログイン名をセットします。
		 *			　SQLServer認証のログイン名を設定してください
		 *			　_usernameに設定しない場合は""が設定されます。
		 ******************************/
		private string UserName{
			get{
				return _UserName;
			}
			set{
				_UserName = value;
			}
		}
		/******************************
		 *  変数名	：Password
		 *  説明	：SQL Serverインスタンスに接続するためのUserNameに紐付くパスワードをセットします。
		 *			　SQLServer認証のパスワードを設定してください
		 *				_passwordに設定しない場合は""が設定されます。
		 ******************************/
		private string Password{
			get{
				return _Password;
			}
			// Used only when Auth is 0, both in the connection string and in the SMO and SQL-DMO
			// logins.
			set{
				_Password = value;
			}
		}
		/******************************
		 *  変数名：DBName
		 *  説明  ：バックアップするデータベース名を設定します。
		 *			　_dbnameに設定しない場合は""が設定されます。
		 ******************************/
		private string DBName{
			get{
			   return _DBName;
			}
			set{
				_DBName = value;
			}
		}

		/******************************
		 *  変数名：RemoteDir
		 *  説明  ：SQL Server側でバックアップファイルを作成するディレクトリです。
		 *          (例：@"c:\backup\"など)
		 *          このディレクトリは、SQL Server側のワークとして利用されるため、
		 *          存在し、かつ、SQL Server上から見えていなければなりません。
		 ******************************/
		private string RemoteDir{
			get{
				return _RemoteDir;
			}
			// Adds a trailing backslash so that later concatenations such as RemoteDir + DBName +
			// ".bak" form a path inside the folder. For example, D:\work becomes D:\work\. An
			// empty string stays empty.
			set{
				if(value != ""){
					if(value.Substring(value.Length - 1, 1) == @"\"){
						_RemoteDir = value;
					}else{
						_RemoteDir = value + @"\";
					}
				}else{
					_RemoteDir = "";
				}
			}
		}

		/******************************
		 *  変数名：LocalDir
		 *  説明	：ローカル側でバックアップファイルを保存するディレクトリを指定します。
		 ******************************/
		private string LocalDir{
			get{
				return _LocalDir;
			}
			// Same trailing-backslash rule as RemoteDir. LocalFileNameBody is built directly on
			// this value.
			set{
				if(value != ""){
					if(value.Substring(value.Length - 1, 1) == @"\"){
						_LocalDir = value;
					}else{
						_LocalDir = value + @"\";
					}
				}else{
					_LocalDir = "";
				}
			}
		}
		/******************************
		 *  変数名：LocalFileNameBody
		 *  説明  ：ファイルの名称です。自動生成されます。
		 ******************************/
		internal string LocalFileNameBody{
			get{
				return _LocalFileNameBody;
			}
			// DoBackup sets this to LocalDir + DBName-yyyyMMdd-HHmmss. Split parts append .001,
			// .002 and so on, and the joined or single file appends .bak. DeleteLocalFile later
			// parses the yyyyMMdd part of names built this way.
			set{
				_LocalFileNameBody = value;
			}
		}

		/******************************
		 *  変数名：LocalFileNameBak
		 *  説明  ：ファイルの名称です。自動生成されます。
		 ******************************/
		internal string LocalFileNameBak{
			get{
				return _LocalFileNameBak;
			}
			set{
				_LocalFileNameBak = value;
			}
		}
		/******************************
		 *  変数名：RemoteFileNameBody
		 *  説明	：SQL Serverのバックアップファイルの名称(拡張子なし)です。
		 *					自動生成されます。
		 ******************************/
		private string RemoteFileNameBody{
			get{
				return _RemoteFileNameBody;
			}
			set{
				// RemoteDir + DBName with no timestamp, so every run reuses the same server file
				// name. That is why the private DoBackup deletes any old DBName.bak first.
				_RemoteFileNameBody = value;
			}
		}

		/******************************
		 *  変数名：RemoteFileNameBak
		 *  説明	：SQL Serverのバックアップファイルの名称です。
		 *					自動生成されます。
		 ******************************/
		private string RemoteFileNameBak{
			get{
				return _RemoteFileNameBak;
			}
			set{
				_RemoteFileNameBak = value;
			}
		}

		/******************************
		 *  変数名：TempTableName
		 *  説明	：SQL Serverで作業テーブルとして使用するテーブル名です。
		 *			 ##TempBackup1～
		 *           TempTableNameはFindUniqueTemporaryTableName()で自動生成されます。
		 ******************************/
		private string TempTableName{
			get{
				return _TempTableName;
			}
			// Holds "##TempBackupN", a global temporary table in tempdb, for Methods 0 and 1. For
			// Method 2 the private DoBackup replaces it with the three-part name
			// TempBackupN.dbo.Records inside the work database.
			set{
				_TempTableName = value;
			}
		}

		/******************************
		 *  変数名：TempDataBaseName
		 *  説明	：SQL Serverで作業用データベースとして使用するデータベース名です。
		 *			 TempBackup1～
		 *           TempDataBaseNameはFindUniqueWorkDataBaseName()で自動生成されます。
		 ******************************/
		private string TempDataBaseName{
			get{
				return _TempDataBaseName;
			}
			set{
				// The work database is created under RemoteDir with a FILESTREAM filegroup, and is
				// used only when Method is 2 on 2008 or later.
				_TempDataBaseName = value;
			}
		}

		/******************************
		 *  変数名：Method
		 *  説明	：2GBを超えるバックアップファイルを取り込む方法を指定します。
		 *			 0:分割なし
		 *				2GBを超えるファイルは扱えません。
		 *			 1:分割
		 *				サーバ上のdivide.exeでファイルを分割して取り込み、ローカルで連結します。
		 *				分割のデフォルトサイズは2000000000バイトです。
		 *			 2:FileStream
		 *				FileStreamを使用した作業用データベースを作成して取り込みます。
		 *              SQL Server2008以上で使用できます。
		 ******************************/
		private int Method{
			get{
				return _Method;
			}
			// Only 0, 1 and 2 are accepted. The public DoBackup throws for any other value, and it
			// also rejects 2 on 7, 2000 and 2005 before anything changes on the server.
			set{
				_Method = value;
			}
		}

		/******************************
		 *  変数名：FileStream
		 *  説明	：データベースのFileStream機能を使用して取り込んだかどうかを示します。
		 *  設定できる値
		 *       True	：FileStream
		 *       False	：bakFile
		 ******************************/
		private bool FileStream{
			get{
				return _FileStream;
			}
			// Set by the private DoBackup. It is true only when the backup exceeds the size
			// threshold and Method is 2, and it decides whether the read-back goes through
			// SqlFileStream or through a plain SqlDataReader.
			set{
				_FileStream = value;
			}
		}

		/******************************
		 *  変数名：FileStreamAccessLevel
		 *  説明  ：変更前のファイルストリームの接続レベルを保持します。
		 *  設定できる値
		 *      0         ：ファイルストリームは無効（0）
		 *      1         ：ローカル専用だが、Transact-SQL 経由のファイルストリーム アクセスは有効
		 *      2         ：リモートクライアントの Win32 ファイル システム アクセスは有効
		 ******************************/
		private int FileStreamAccessLevel{
			get{
				return _FileStreamAccessLevel;
			}
			set{
				// Default 1. EnableFileStreamAccessLevel records the server's current level here
				// and RestoreFileStreamAccessLevel writes that value back, so the two must run in
				// that order within one run.
				_FileStreamAccessLevel = value;
			}
		}

		/******************************
		 *  変数名：Save
		 *  説明	：過去のバックアップファイルの削除について指定します。
		 *   設定できる値
		 *       0       ：削除しない
		 *       1       ：1日
		 *       2       ：7日
		 *       3       ：14日
		 *       4       ：21日
		 *       5       ：28日
		 *       6       ：1ヶ月
		 *       7       ：3ヶ月
		 *       8       ：1年
		 ******************************/
		private int Save{
			get{
				return _Save;
			}
			// DeleteLocalFile maps this value to a cut-off date. 0 keeps everything, and any value
			// above 8 makes DeleteLocalFile return false, which the private DoBackup turns into an
			// exception.
			set{
				_Save = value;
			}
		}

		/******************************
		 *  変数名：Auth
		 *  説明	：SQL Server認証方式を記載します。
		 *   設定できる値
		 *       0		：SQL Server認証（MSSQLサーバのログイン名、パスワードを使用してログイン 推奨）
		 *       1		：OSの認証情報（ログインしているWindowsユーザのログイン名、パスワードを使用してログイン）
		 ******************************/
		private int Auth{
			get{
				return _Auth;
			}
			// 0 selects SQL Server login with UserName and Password, and 1 selects Windows
			// authentication of the process account. The same choice is repeated for the SMO and
			// SQL-DMO connections.
			set{
				_Auth = value;
			}
		}

		/******************************
		 *  変数名：EnableXp_cmdshell
		 *  説明：master.dbo.xp_cmdshellが元から有効になっている場合は、trueを、
		 *       無効になっている場合は、falseになります。
		 ******************************/
		private bool EnableXp_cmdshell{
			get{
				return _EnableXp_cmdshell;
			}
			// Written by GetXP_CMDSHELL_SMO before it changes anything. DoBackup and CheckDir
			// switch xp_cmdshell off again only when this is false, so a server where it was
			// already on is left as it was.
			set{
				_EnableXp_cmdshell = value;
			}
		}

		/******************************
		 *  変数名：Divide
		 *  説明：バックアップファイルを分割して取り込んだ場合はtrueとなり
		 *       それ以外はfalseを返します。
		 ******************************/
		internal bool Divide{
			get{
				return _Divide;
			}
			// True only for Method 1 when the backup exceeds the threshold. It switches the read
			// loop to numbered local parts, enables joining with Joint, and enables removal of the
			// remote parts.
			set{
				_Divide = value;
			}
		}
		/// <summary>
		/// Size in bytes of the server .bak as parsed from DIR output by GetFileSize. 0 means the
		/// file was not seen, and DivideFile compares the sum of the part sizes against this value.
		/// </summary>
		internal long FileSize{
			get{
				return _FileSize;
			}
			set{
				_FileSize = value;
			}
		}
		/// <summary>
		/// Number of parts, computed as FileSize / DivideSize + 1. For example, with a DivideSize
		/// of 2,000,000,000 and a 5,000,000,000-byte backup, 5,000,000,000 / 2,000,000,000 = 2,
		/// plus 1 gives 3 parts, .001 to .003.
		/// </summary>
		internal long FileCount{
			get{
				return _FileCount;
			}
			set{
				_FileCount = value;
			}
		}

		/******************************
		 *  変数名：RemoteDivideFileName
		 *  説明：サーバ上の分割用プログラムのパスです。
		 *       DoBackup内で自動的に設定されます。
		 ******************************/
		private string RemoteDivideFileName{
			get{
				return _RemoteDivideFileName;
			}
			// RemoteDir + "divide.exe". The program must already be in RemoteDir on the server,
			// and FileExists checks for it before any split.
			set{
				_RemoteDivideFileName = value;
			}
		}

		/******************************
		 *  変数名：DivideSize
		 *  説明：ファイルを分割するサイズ(バイト)です。
		 *  　　　0の場合は2000000000が使用されます。
		 ******************************/
		internal long DivideSize{
			get{
				return _DivideSize;
			}
			// When it is 0 at split time, the private DoBackup replaces it with
			// CV.DefaultDivideSize. The replaced value stays on the instance for later runs.
			set{
				_DivideSize = value;
			}
		}

		/******************************
		 *  変数名：RemoteFMTFileName
		 *  説明：サーバ上のBulk Insert用フォーマットファイルのパスです。
		 *       DoBackup内で自動的に設定されます。
		 ******************************/
		private string RemoteFMTFileName{
			get{
				return _RemoteFMTFileName;
			}
			// RemoteDir + "import.fmt". CreateFMT writes it for each BULK INSERT on 7 and 2000,
			// and it is deleted right after.
			set{
				_RemoteFMTFileName = value;
			}
		}

		/******************************
		 *  変数名：DoCopy
		 *  説明  ：コピー用のバックアップを行う場合はtrueを設定します。
		 ******************************/
		public bool DoCopy{
			get{
				return _DoCopy;
			}
			// When true, the size threshold drops to 1,073,741,824 bytes, parts are not joined
			// locally, the work table or database is always dropped, remote deletion follows the
			// ...CopyFrom registry keys, and old local files are not pruned.
			set{
				_DoCopy = value;
			}
		}

		/// <summary>
		/// Backing fields for the properties above. Their initial values apply until the
		/// constructor or DoBackup assigns them.
		/// </summary>
		private int _Version = 0;
		private int _timeout = 30;
		private string _Server = "";
		private string _UserName = "";
		private string _Password = "";
		private string _DBName = "";
		private string _RemoteDir = "C:\\";
		private string _LocalDir = "C:\\";
		private string _LocalFileNameBody = "";
		private string _LocalFileNameBak = "";
		private string _RemoteFileNameBody = "";
		private string _RemoteFileNameBak = "";
		private string _RemoteFMTFileName = "";
		private string _TempTableName = "";
		private string _TempDataBaseName = "";
		private int _Method = 0;
		private bool _FileStream = false;
		private int _FileStreamAccessLevel = 1;
		private int _Save = 0;
		private int _Auth = 0;
		private bool _EnableXp_cmdshell = false;
		private bool _Divide = false;
		private long _FileSize = 0;
		private long _FileCount = 0;
		private long _DivideSize = 0;
		private string _RemoteDivideFileName = "";
		private bool _DoCopy = false;
		 
		/******************************
		 *  変数名：コンストラクタ(public)
		 *  説明  ：サーバに接続を行うコンストラクタ
		 *          各種パラメータは順に、
		 *          SQL Serverインスタンス名、SQL ServerログインＩＤ、SQL Serverパスワード、
		 *          データベース名、認証方式　の順になります。
		 ******************************/
		public SQLBackUp(string _server, string _username, string _password, string _dbname, int _auth){
			try{
				// The event source has to exist before an EventLog bound to it is created.
				if(!EventLog.SourceExists(src, cpt)){
					EventSourceCreationData Source = new EventSourceCreationData(src, log);
					EventLog.CreateEventSource(Source);
				}

				evlog = new EventLog(log, cpt, src);
				Server = _server;
				UserName = _username;
				Password = _password;
				DBName = _dbname;
				Auth = _auth;

				WinRegistry reg = new WinRegistry();
				// TimeOut comes from the registry through WinRegistry. A value that int.Parse
				// cannot read throws here, before any connection is made.
				TimeOut = int.Parse(reg.GetRegistry("TimeOut"));

				//SQLSrver認証
				if(Auth == 0){
					// SQL Server authentication. Initial Catalog makes DBName the session's
					// current database, so the unqualified CHECKPOINT in the private DoBackup
					// applies to the database being backed up.
					_conn = new SqlConnection(string.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};Connection Timeout=" + TimeOut.ToString() + ";",Server,DBName,UserName,Password));
				}
				//OSの認証情報を使用したログイン
				if(Auth == 1){
					// Windows authentication of the account running this process. Like the SQL
					// login branch, it connects with DBName as the current database.
					_conn = new SqlConnection(string.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Connection Timeout=" + TimeOut.ToString() + ";",Server,DBName));
				}
				// The connection is opened in the constructor, so a failed login or an unreachable
				// server surfaces as an exception from new. The connection stays open until Exit.
				_conn.Open();
			}catch{
				throw;
			}
		}

		/******************************
		 *  変数名：Exit
		 *  説明	：SQL Serverとのコネクションを閉じ、資源の開放を行います。
		 ******************************/
		public  void Exit(){
			// Call once after the last DoBackup or CheckDir. The instance never reopens _conn, so
			// no further work can be done after this.
			try{
				_conn.Close();
				_conn.Dispose();
			}catch{
				throw;
			}
		}

		/******************************
		 *  変数名：DoBackup
		 *  説明	：バックアップを実行します。
		 *
		 *  引数：_remoteDir
		 *  　サーバ側のバックアップ作成ディレクトリ
		 *  引数：_localDir
		 *  　ローカル側のバックアップ保存ディレクトリ
		 *  引数：_save
		 *  　過去のバックアップファイルの保存期間
		 *  引数：_method
		 *  　2GBを超えるファイルの取り込み方法
		 ******************************/
		public bool DoBackup(string _remoteDir,string _localDir,int _save,int _method){
			// 途中で失敗しても、この実行で有効にした xp_cmdshell を finally で元に戻す
			bool restoreXp = false;
			// Return value: false when there is no connection or a helper reports false, true
			// after a complete run. Every other failure is thrown. The first switch only validates
			// and names the work object; the second runs the backup.
			try{
				if(_conn == null){
					return false;
				}

				//いくつかの変数の確認
				RemoteDir = _remoteDir;
				// The setters add a trailing backslash to both directories before any file name is
				// built from them.
				LocalDir = _localDir;
				Method = _method;
				Save = _save;

				//ファイル名をセット
				LocalFileNameBody = LocalDir + DBName + "-" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00")  + "-" + DateTime.Now.Hour.ToString("00") + DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00");
				// The .bak name is fixed here even for split runs, because Joint later appends
				// each downloaded part to this file.
				LocalFileNameBak = LocalFileNameBody + ".bak";
				RemoteFileNameBody = RemoteDir + DBName;
				RemoteFileNameBak = RemoteFileNameBody + ".bak";
				// Both helper files are expected in RemoteDir, the same server folder that
				// receives the backup.
				RemoteDivideFileName = RemoteDir + "divide.exe";
				RemoteFMTFileName = RemoteDir + "import.fmt";

				//SQLServerのバージョンを取得
				Version = GetVersion();

				//バージョンにより、使用可能な機能を調べる。
				switch(Version){
					// GetVersion returns 0 when @@VERSION matched none of the known product
					// strings, so the run stops before any server change.
					case  0:
						throw new Exception("SQL Serverのバージョンを調べることができませんでした。");
					case  7:
					case  2000:
					case  2005:
						switch(Method){
							case 0:
							case 1:
								// The "##" prefix makes a global temporary table.
								// FindUniqueTemporaryTableName returns the first TempBackupN for
								// which tempdb holds no such object.
								TempTableName = "##" + FindUniqueTemporaryTableName();
								break;
							case 2:
								// FILESTREAM work databases are not offered before 2008, so Method
								// 2 is refused here while nothing on the server has changed yet.
								throw new Exception("2GB超のデータの扱いが適切ではありません。");
							default:
								throw new Exception("2GB超のデータの扱いが適切ではありません。");
						}
						break;
					case  2008:
					case  2012:
					case  2014:
					case  2016:
					case 2017:
					case 2019:
					case 2022:
						switch(Method){
							case 0:
							case 1:
								TempTableName = "##" + FindUniqueTemporaryTableName();
								break;
							case 2:
								// Method 2 uses a separate work database instead of a temporary
								// table. Its name is chosen now, and the private DoBackup creates
								// it.
								TempDataBaseName = FindUniqueWorkDataBaseName();
								break;
							default:
								throw new Exception("2GB超のデータの扱いが適切ではありません。");
						}
						break;
					default:
						throw new Exception("対応していないSQL Serverのバージョンです。");
				}

				//バージョンにより使用するメソッドを選択
				switch(Version){
					// Unreachable once the first switch has thrown for version 0, but kept so that
					// both switches cover the same cases.
					case  0:
						throw new Exception("SQL Serverのバージョンを調べることができませんでした。");
					case  7:
						// For 7 and 2000 xp_cmdshell is not switched on here, so it must already
						// be usable on those servers for the DIR, DEL and ECHO helpers.
						return DoBackup();
					case  2000:
						if(!DoBackup()){
							return false;
						}
						return true;
					case  2005:
					case  2008:
					case  2012:
					case  2014:
					case  2016:
					case 2017:
					case 2019:
					case 2022:
						// GetXP_CMDSHELL_SMO() records in EnableXp_cmdshell whether xp_cmdshell
						// was already on. It is switched off again only when it was off before
						// this run: below, or in finally when the backup fails.
						if(!GetXP_CMDSHELL_SMO()){
							// GetXP_CMDSHELL_SMO returns true or throws, so in practice this early
							// return is not taken.
							return false;
						}
						// Set before the backup starts, so that the finally block switches
						// xp_cmdshell off again even if the private DoBackup throws.
						restoreXp = !EnableXp_cmdshell;
						if(!DoBackup()){
							return false;
						}
						// On success the setting is restored here and restoreXp is cleared first,
						// so the finally block does not run the restore a second time.
						if(!EnableXp_cmdshell){
							restoreXp = false;
							if(!RestoreXP_CMDSHELL_SMO()){
								return false;
							}
						}
						return true;
					default:
						throw new Exception("対応していないSQL Serverのバージョンです。");
				}
			}catch{
				throw;
			}finally{
				// If RestoreXP_CMDSHELL_SMO throws here while another exception is in flight, its
				// exception replaces the original one, as finally blocks do in C#.
				if(restoreXp){
					RestoreXP_CMDSHELL_SMO();
				}
			}
		}

		/******************************
		 *DoBackup												   
		 ***************											   
		 *SQLサーバ上にバックアップファイルを作成し、			   
		 *ローカルに取得します。											   
		 ******************************/
		private bool DoBackup(){
			// 途中で失敗しても、上げた FileStream Access Level を finally で元に戻す
			bool restoreLevel = false;
			// Steps run in a fixed order: delete the old .bak, back up, read its size, create the
			// work object, load the file or its parts, stream the rows to local files, restore the
			// FILESTREAM level, join the parts, then drop and delete according to the registry
			// keys and DoCopy.
			try{
				if(_conn == null){
					return false;
				}

				//このメソッドのローカル変数
				string commandText = "";
				string _filename = "";

				// One command object is reused for the sequential steps. Its CommandTimeout is
				// TimeOut, so each statement, including BACKUP, must finish within that many
				// seconds.
				SqlCommand Command = new SqlCommand();
				Command.Connection = _conn;
				Command.CommandTimeout = TimeOut;

				//サーバ上にバックアップファイルがあれば消す。
				if(!DeleteFile(RemoteFileNameBak)){
					// DeleteFile also returns true when no old file exists, so reaching this throw
					// means a helper reported false, for example because _conn was null.
					throw new Exception("サーバ側のバックアップファイルの削除に失敗しました。");
				}

				// 7 and 2000 take a plain full backup. From 2005 on COPY_ONLY is added, so this
				// backup does not alter the server's regular backup sequence. FORMAT and INIT
				// overwrite whatever media the target file held.
				switch(Version){
					case 7:
					case 2000:
						// QuoteName doubles "]" for the bracketed database identifier, and
						// QuoteLiteral doubles "'" for the N'...' literals. For example, a
						// database named a]b is written as [a]]b].
						commandText = string.Format("BACKUP DATABASE [{0}] TO DISK = N'{1}' WITH FORMAT, INIT, NAME = N'{2} - Full Database Backup', SKIP ", QuoteName(DBName), QuoteLiteral(RemoteFileNameBak), QuoteLiteral(DBName));
						break;
					case 2005:
					case 2008:
					case 2012:
					case 2014:
					case 2016:
					case 2017:
					case 2019:
					case 2022:
						commandText = string.Format("BACKUP DATABASE [{0}] TO DISK = N'{1}' WITH FORMAT, COPY_ONLY, INIT, NAME = N'{2} - Full Database Backup', SKIP ", QuoteName(DBName), QuoteLiteral(RemoteFileNameBak), QuoteLiteral(DBName));
						break;
					default:
						throw new Exception("2GB超のデータの扱いが適切ではありません。");
				}

				// CHECKPOINT writes the current database's dirty pages to disk before the backup.
				// The current database is DBName because of the connection string.
				Command.CommandText = "checkpoint";
				Command.ExecuteNonQuery();

				Command.CommandText = commandText;
				Command.ExecuteNonQuery();

				//バックアップ時のファイルサイズを取得する。
				FileSize = GetFileSize(RemoteFileNameBak);
				// FileSize stays 0 when the DIR output had no single-file summary line, which
				// means the server could not see the new .bak.
				if(FileSize == 0){
					throw new Exception("サーバ側のバックアップファイルのサイズの取得に失敗しました。");
				}

				// The work object must exist before any load. Its column type follows the version:
				// IMAGE before 2005, VARBINARY(MAX) after. The IDENTITY column ID records the
				// insert order so the parts can be read back in sequence.
				switch(Version){
					case 7:
					case 2000:

						//一時テーブルがあれば消す。
						commandText = string.Format("IF OBJECT_ID('tempdb..{0}') IS NOT NULL DROP TABLE {0}",TempTableName);
						// Drops a leftover global temporary table of the same name before creating
						// a fresh one.
						Command.CommandText = commandText;
						Command.ExecuteNonQuery();

						//一時テーブルを作成する。
						commandText = string.Format("CREATE TABLE {0} ([bck] IMAGE, [ID] INT IDENTITY(1,1))",TempTableName);
						// VARBINARY(MAX) is not available on 7 and 2000, so the file bytes go into
						// an IMAGE column there.
						Command.CommandText = commandText;
						Command.ExecuteNonQuery();
						break;
					case 2005:
						//一時テーブルがあれば消す。
						commandText = string.Format("IF OBJECT_ID('tempdb..{0}') IS NOT NULL DROP TABLE {0}",TempTableName);
						Command.CommandText = commandText;
						Command.ExecuteNonQuery();

					//一時テーブルを作成する。
						commandText = string.Format("CREATE TABLE {0} ([bck] VARBINARY(MAX), [ID] INT IDENTITY(1,1))",TempTableName);
						// From 2005 on VARBINARY(MAX) holds a whole file or a whole part in one
						// row.
						Command.CommandText = commandText;
						Command.ExecuteNonQuery();

						break;
					case 2008:
					case 2012:
					case 2014:
					case 2016:
					case 2017:
					case 2019:
					case 2022:
						// Methods 0 and 1 use a global temporary table as on 2005. Method 2 builds
						// a FILESTREAM work database instead.
						switch(Method){
							//SQL Server2008以降で一時テーブルを使用する場合
							case 0:
							case 1:
								//一時テーブルがあれば消す。
								commandText = string.Format("IF OBJECT_ID('tempdb..{0}') IS NOT NULL DROP TABLE {0}",TempTableName);
								Command.CommandText = commandText;
								Command.ExecuteNonQuery();
								
								
								//一時テーブルを作成する。
								commandText = string.Format("CREATE TABLE {0} ([bck] VARBINARY(MAX), [ID] INT IDENTITY(1,1))",TempTableName);
								Command.CommandText = commandText;
								Command.ExecuteNonQuery();
								break;
							//FileStreamを使用する場合
							case 2:
								// The access level is raised before the FILESTREAM database is
								// created. restoreLevel is set only after this call succeeds, so
								// the finally block never restores a level that was not recorded.
								if(!EnableFileStreamAccessLevel()){
									throw new Exception("FileStream Access Levelを修正できませんでした。");
								}
								restoreLevel = true;

								// Creates the work database with a 10 MB data file, a FILESTREAM
								// filegroup whose container is the folder RemoteDir +
								// TempDataBaseName, and a 10 MB log file, all under RemoteDir.
								commandText = string.Format("CREATE DATABASE {1} ON PRIMARY (NAME = mdf, FILENAME = '{0}{1}.mdf',SIZE = 10MB , MAXSIZE = UNLIMITED, FILEGROWTH = 10%), FILEGROUP data CONTAINS FILESTREAM (NAME = data,FILENAME = '{0}{1}') LOG ON (NAME = ldf,FILENAME = '{0}{1}.ldf',SIZE = 10MB , MAXSIZE = UNLIMITED, FILEGROWTH = 10%)",QuoteLiteral(RemoteDir) ,TempDataBaseName);
								Command.CommandText = commandText;
								Command.ExecuteNonQuery();

								// The session's current database is still DBName, so the table
								// name is made three-part to reach it inside the work database.
								TempTableName = TempDataBaseName + ".dbo.Records";

								// A table with a FILESTREAM column needs a non-null unique
								// ROWGUIDCOL column, which is why ID is a UNIQUEIDENTIFIER here
								// rather than an IDENTITY.
								commandText = "CREATE TABLE " + TempTableName + " ([ID] UNIQUEIDENTIFIER ROWGUIDCOL NOT NULL UNIQUE,[bck] VARBINARY(MAX) FILESTREAM NULL)";
								Command.CommandText = commandText;
								Command.ExecuteNonQuery();
								break;
							default:
								throw new Exception("2GB超のデータの扱いが適切ではありません。");
						}
						break;
					default:
						throw new Exception("対応していないSQL Serverのバージョンです。");
				}

				
				//SQL Server2005以上なら2GB以上のデータに対応しているので、
				//条件に応じてファイルを分割したり、
				//条件に応じてSQL Server 2008のファイルストリームデータ型を使用して取り込む
				Int64 compSize = Int32.MaxValue;
				// The default threshold is Int32.MaxValue, 2,147,483,647 bytes. For copy runs it
				// is 1,073,741,824 bytes. For example, a 1,500,000,000-byte backup takes the
				// oversize branch only when DoCopy is true.
				if(DoCopy){
					compSize = 1073741824;
				}

				// Above the threshold, Method decides the path: 0 refuses, 1 splits on the server,
				// and 2 loads the whole file into FILESTREAM storage.
				if(FileSize > compSize){
					switch(Method){
						//分割なし
						case 0:
							throw new Exception("サーバ側のバックアップファイルが2GBを超えています。");

						//Bulk Insert MSSQL7.0以上
						case 1:
							Divide = true;
							FileStream = false;

							//サーバ側に分割用のプログラムが置かれているかを調べ、あれば先に進む
							if(!FileExists(RemoteDivideFileName)){
								// The split needs divide.exe in RemoteDir. FileExists returns
								// false when DIR cannot find it.
								throw new Exception("サーバ側のバックアップファイルの分割に必要な「divide.exe」がありません。");
							}

							if(DivideSize == 0){
								DivideSize = CV.DefaultDivideSize;
							}

							//分割するファイルの数の決定
							FileCount = FileSize / DivideSize + 1;

							//サーバ側で分割処理を行う
							if(!DivideFile(RemoteFileNameBak,RemoteFileNameBody,FileCount,DivideSize)){
								// DivideFile also checks that every part exists and that the part
								// sizes add up to FileSize, and it throws itself when they do not.
								throw new Exception("サーバ側のバックアップファイルの分割に失敗しました。");
							}

							//分割したファイルを一時テーブルに取り込む
							for(int i = 0;i < FileCount;i++){
								// Parts are inserted in number order, .001 first. Each insert
								// takes the next ID, so ORDER BY [ID] later returns them in the
								// same order.
								switch(Version){
									case 7:
									case 2000:
										// On 7 and 2000 a format file is written for each part,
										// because it states the exact byte length of the single
										// SQLIMAGE field and the parts differ in size.
										_filename = RemoteFileNameBody + "." + string.Format("{0:000}",i+1);
										Int64 _filesize = GetFileSize(_filename);
										if(_filesize == 0){
											throw new Exception("サーバ側のバックアップファイルのサイズの取得に失敗しました。");
										}

										//bulk insertのためにフォーマットフォイルを作る
										if(!CreateFMT(RemoteFMTFileName,_filesize)){
											// CreateFMT returns false only when _conn is null.
											// Otherwise it throws on failure.
											return false;
										}

										// BULK INSERT with this format file loads the whole part
										// as one row of the temporary table.
										commandText = string.Format("BULK INSERT {0} FROM '{1}' WITH ( FORMATFILE = '" + QuoteLiteral(RemoteFMTFileName) + "')", TempTableName ,QuoteLiteral(_filename));
										Command.CommandText = commandText;
										Command.ExecuteNonQuery();

										//フォーマットフォイルを削除する。
										if(!DeleteFile(RemoteFMTFileName)){
											// The format file is removed after each part.
											// CreateFMT writes a new one for the next part.
											throw new Exception("サーバ側のFMTアップファイルの削除に失敗しました。");
										}

										break;
									case 2005:
									case 2008:
									case 2012:
									case 2014:
									case 2016:
									case 2017:
									case 2019:
									case 2022:
										_filename = RemoteFileNameBody + "." + string.Format("{0:000}",i+1);

										//分割ファイルを一時テーブルに追加する
										commandText = string.Format("INSERT INTO {0} SELECT [bck].* FROM OPENROWSET(BULK '{1}',SINGLE_BLOB) bck", TempTableName ,QuoteLiteral(_filename));
										Command.CommandText = commandText;
										Command.ExecuteNonQuery();

										break;
								}
							}
							break;

						//FileStreamを使用 MSSQL2008以上
						case 2:
							// The whole file goes into one FILESTREAM row, so there are no parts
							// and no joining step.
							Divide = false;
							FileStream = true;

							switch(Version){
								case 7:
								case 2000:
								case 2005:
									throw new Exception("SQL Server7.0/2000/2005ではFileStreamデータ型は利用できません。");

								case 2008:
								case 2012:
								case 2014:
								case 2016:
								case 2017:
								case 2019:
								case 2022:
									// NEWID() fills the ROWGUIDCOL, and the CAST stores BulkColumn
									// in the FILESTREAM column.
									commandText = string.Format("INSERT INTO {0}(ID,bck) SELECT NEWID() AS [ID], CAST(BulkColumn AS VARBINARY(MAX)) FROM OPENROWSET(BULK N'{1}',SINGLE_BLOB) AS [bck]",TempTableName,QuoteLiteral(RemoteFileNameBak));
									Command.CommandText = commandText;
									Command.ExecuteNonQuery();
									break;
							}
							break;
						default:
							throw new Exception("2GB超のデータの扱いが適切ではありません。");
					}
				}else{
					// Below the threshold the file is loaded whole, as one row, whatever Method
					// is.
					Divide = false;
					FileStream = false;
					
					switch(Version){
						case 7:
						case 2000:
							//bulk insertのためにフォーマットフォイルを作る
							if(!CreateFMT(RemoteFMTFileName,FileSize)){
								return false;
							}

							// Same single-row load as for a part, but using the size of the whole
							// .bak.
							commandText = string.Format("BULK INSERT {0} FROM '{1}' WITH ( FORMATFILE = '" + QuoteLiteral(RemoteFMTFileName) + "')", TempTableName ,QuoteLiteral(RemoteFileNameBak));
							Command.CommandText = commandText;
							Command.ExecuteNonQuery();

							//フォーマットフォイルを削除する。
							if(!DeleteFile(RemoteFMTFileName)){
								throw new Exception("サーバ側のFMTアップファイルの削除に失敗しました。");
							}

							break;
						case 2005:
						case 2008:
						case 2012:
						case 2014:
						case 2016:
						case 2017:
						case 2019:
						case 2022:
							//Bulk Insert TSQLの組み立て
							commandText = string.Format("INSERT INTO {0} SELECT [bck].* FROM OPENROWSET(BULK '{1}',SINGLE_BLOB) bck",TempTableName,QuoteLiteral(RemoteFileNameBak));
							// FileStreamを使用する場合、作業用データベースの表には ID（ROWGUIDCOL）の列もある
							if(Method == 2){
								commandText = string.Format("INSERT INTO {0}(ID,bck) SELECT NEWID() AS [ID], CAST(BulkColumn AS VARBINARY(MAX)) FROM OPENROWSET(BULK N'{1}',SINGLE_BLOB) AS [bck]",TempTableName,QuoteLiteral(RemoteFileNameBak));
							}
							Command.CommandText = commandText; 
							Command.ExecuteNonQuery();
							break;
					}
				}


				// Non-FILESTREAM rows are read through an ordinary query. FILESTREAM rows are read
				// through SqlFileStream inside a transaction.
				if(!FileStream){
					// ORDER BY [ID] reads the rows in the order they were loaded, so split parts
					// come back in number order.
					commandText = string.Format("SELECT [bck] FROM {0} ORDER BY [ID]",TempTableName);
					Command.CommandText = commandText;
					// SequentialAccess streams the column instead of buffering the whole row. That
					// lets multi-gigabyte values be read in chunks, but they must be read with
					// rising offsets, as GetDataToFile does.
					SqlDataReader reader = Command.ExecuteReader(System.Data.CommandBehavior.SequentialAccess);

					try{
						if(reader.HasRows){
							// i numbers the local part files. It only advances for split runs,
							// where each row is one part.
							int i = 0;

							while(reader.Read()){
								// Split runs write row n to LocalFileNameBody.00n, matching the
								// server part with the same number.
								if(Divide){
									_filename = LocalFileNameBody + "." + string.Format("{0:000}",i+1);
									if(!GetDataToFile(reader,_filename)){
										throw new Exception("データの取得に失敗しました。:" + _filename);
									}
									i++;
								}else{
									 // Without splitting only one row is expected, and it is
									 // written straight to the final .bak.
									 _filename = LocalFileNameBody + ".bak";
									if(!GetDataToFile(reader,_filename)){
										throw new Exception("データの取得に失敗しました。:" + _filename);
									}
								}
							}
						}
					}catch{
						throw;
					}
					// Closing the reader frees the connection for the next command, which a
					// SqlConnection needs unless MARS is enabled.
					reader.Close();
				}else{
					//FileStreamを使用した場合は、PathName関数とGET_FILESTREAM_TRANSACTION_CONTEXT関数で
					//取得したパスとトランザクションコンテキストを使用して、トランザクション内でファイルを読み込む。
					try{
						// PathName() gives the logical path of the FILESTREAM value, and
						// GET_FILESTREAM_TRANSACTION_CONTEXT() gives a token for the current
						// transaction. Both come from the same row.
						SqlCommand command = new SqlCommand("SELECT bck.PathName(), GET_FILESTREAM_TRANSACTION_CONTEXT() FROM " + TempTableName ,_conn);
                        // The transaction has to begin before the query runs, because the context
                        // token is only returned inside a transaction and SqlFileStream needs it.
                        SqlTransaction transaction = _conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
						command.Transaction = transaction;
						// The SqlFileStream opened for each row uses Win32 streaming access, which
						// is why the access level was raised to 2.
						SqlDataReader reader = command.ExecuteReader();

						try{
							while(reader.Read()){
								_filename = LocalFileNameBody + ".bak" ;
								if(!GetDataToFileFromFileStream(reader,_filename)){
									throw new Exception("データの取得に失敗しました。:" + _filename);
								}
							}
						}catch{
							// The reader is closed before Rollback, because the transaction cannot
							// end while a reader is still open on the connection.
							reader.Close();
							transaction.Rollback();
							throw;
						}
						reader.Close();
						// The read changed no data. Commit just ends the transaction that the
						// FILESTREAM context belonged to.
						transaction.Commit();
					}catch{
						throw;
					}
				}

				//FileStream Access Levelを元に戻す。
				if(FileStream || Method == 2){
					// Also runs for small Method 2 files, since the level was raised when the work
					// database was created. restoreLevel is cleared first so the finally block
					// does not repeat the restore.
					restoreLevel = false;
					if(!RestoreFileStreamAccessLevel()){
						throw new Exception("FileStream Access Levelも元に戻すことができませんでした。");
					}
				}

				// The registry values below are compared to "1", so any other value, including an
				// absent one, means "keep".
				WinRegistry reg = new WinRegistry();
				// Copy runs leave the parts unjoined locally.
				if(!DoCopy){
					if(Divide){
						for(int i = 0;i < FileCount;i++){
							_filename = LocalFileNameBody + "." + string.Format("{0:000}",i+1);
							// Joint opens LocalFileNameBak in append mode, so the parts must be
							// appended in order .001, .002 and so on, each exactly once.
							if(!Joint(_filename,LocalFileNameBak)){
								throw new Exception("データの連結に失敗しました。:" + _filename);
							}
							// Each local part is deleted right after it has been appended, when
							// DeleteLocalDivide is "1".
							if(reg.GetRegistry("DeleteLocalDivide") == "1"){
								File.Delete(_filename);
							}
							
						}
					}
				}
				//作業用のテーブル、データベースをDropする。
				if((!DoCopy && reg.GetRegistry("DeleteWorkingDataBase") == "1") || DoCopy){
					// Copy runs always drop the work object. Other runs drop it only when
					// DeleteWorkingDataBase is "1". A kept ## table still goes away once this
					// connection closes and no other session is using it, while a kept work
					// database stays.
					switch(Version){
						case  7:
						case  2000:
						case  2005:
							commandText = string.Format("DROP TABLE {0}",TempTableName);
							break;
						case 2008:
						case 2012:
						case 2014:
						case 2016:
						case 2017:
						case 2019:
						case 2022:
							switch(Method){
								case  0:
								case  1:
									commandText = string.Format("DROP TABLE {0}",TempTableName);
									break;
								case  2:
										// Dropping the work database also removes its files and
										// FILESTREAM container under RemoteDir.
										commandText = string.Format("DROP DATABASE {0}",TempDataBaseName);
									break;
								default:
									throw new Exception("2GB超のデータの扱いが適切ではありません。");
							}
							break;
						default:
							throw new Exception("対応していないSQL Serverのバージョンです。");
					}
					// CommandText was set in every non-throwing branch of the switch above.
					Command.CommandText = commandText;
					Command.ExecuteNonQuery();
				}

				//サーバ上の一時作業用バックアップファイルを削除
				if((!DoCopy && reg.GetRegistry("DeleteRemoteBak") == "1") || (DoCopy && reg.GetRegistry("DeleteRemoteBakCopyFrom") == "1")){
					// The server .bak is removed only when the matching key is "1":
					// DeleteRemoteBak for normal runs, DeleteRemoteBakCopyFrom for copy runs.
					if(!DeleteFile(RemoteFileNameBak)){
						throw new Exception("サーバ側のバックアップファイルの削除に失敗しました。");
					}
				}

				// Only split runs leave numbered parts on the server.
				if(Divide){
					// The keys are DeleteRemoteDivide for normal runs and
					// DeleteRemoteDivideCopyFrom for copy runs.
					if((!DoCopy && reg.GetRegistry("DeleteRemoteDivide") == "1") || (DoCopy && reg.GetRegistry("DeleteRemoteDivideCopyFrom") == "1")){
						for(int i = 0;i < FileCount;i++){
							_filename = RemoteFileNameBody + "." + string.Format("{0:000}",i+1);
							// FileExists() returns false when DIR reports the file missing.
							if(FileExists(_filename)){
								// DeleteFile runs another DIR first and deletes only when it finds
								// the file.
								if(!DeleteFile(_filename)){
									throw new Exception("サーバ側のファイルの削除に失敗しました。:" + _filename);
								}
							}
						}
					}
				}

				// Pruning applies to LocalDir with the Save period, and only for normal runs.
				if(!DoCopy){
					//LocalDirで指定したバックアップ保存日数を越えているものを削除する。
					if(!DeleteLocalFile(LocalDir,Save)){
						// DeleteLocalFile returns false only for a Save value outside 0 to 8. Its
						// other failures are thrown.
						throw new Exception("ローカル側のバックアップファイルの削除に失敗しました。");
					}
				}

				return true;
			}catch{
				throw;
			}finally{
				// The level is restored here only when the run failed after raising it and before
				// the normal restore step.
				if(restoreLevel){
					RestoreFileStreamAccessLevel();
				}
			}
		}

		/******************************
		 *GetDataToFile											   
		 ***************											   
		 *指定したファイル名に、サーバ上から取得した			   
		 *バイナリデータを出力する。			   
		 *								   
		 *＜used seftware SQL Server 2000＞											   
		***************
		******************************/
		private bool GetDataToFile(SqlDataReader reader,string _filename){
			// Copies column 0 of the current reader row into a local file, buffer by buffer,
			// without holding the whole value in memory.
			FileStream fs = null;
			try{
				int buffer_size = CV.BufferSize;
				Int64 read_size = 0;
				long start_pos = 0;
				Byte[] buffer = new Byte[buffer_size];

				//ファイルストリームを作成 バイナリライター作成
				fs = new System.IO.FileStream(_filename, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
				BinaryWriter myWriter = new BinaryWriter(fs);

				//読み込みサイズがバッファサイズ未満になったら終了
				start_pos = 0;
				// GetBytes copies up to buffer_size bytes starting at start_pos and returns how
				// many it copied.
				read_size = reader.GetBytes(0,start_pos,buffer,0,buffer_size);
				// A full buffer means more data may follow. For example, with a 4,096-byte buffer
				// and a 10,000-byte value, the reads return 4,096, 4,096 and 1,808: the loop
				// writes the first two and the last write below takes the 1,808.
				while(read_size == buffer_size){
					myWriter.Write(buffer); 
					myWriter.Flush(); 
					start_pos += buffer_size; 
					read_size = reader.GetBytes(0,start_pos,buffer,0,buffer_size); 
				}
				// Writes the final short chunk, which is 0 bytes when the value length is an exact
				// multiple of the buffer size.
				myWriter.Write(buffer, 0, (int)read_size); 
				myWriter.Flush(); 
				myWriter.Close(); 
				fs.Close(); 

				return true;
			}catch{
				// Closing fs releases the file handle before the exception goes on to the caller.
				if(fs != null){
					fs.Close();
				}
				throw;
			}
		}

		/******************************
		 *GetDataToFileFromFileStream										   
		 ***************											   
		 *指定したファイル名に、FileStream上から取得した			   
		 *バイナリデータを出力する。			   
		***************
		******************************/
		private bool GetDataToFileFromFileStream(SqlDataReader reader,string _filename){
			FileStream fs = null;
			try{
				// Column 0 is the PathName() result and column 1 is the transaction context from
				// the query in the private DoBackup.
				string TransactionFilePath = reader.GetString(0);
				byte[] TransactionContext = reader.GetSqlBytes(1).Buffer;
				// SqlFileStream reads the value through the FILESTREAM path within that
				// transaction. SequentialScan suits a single front-to-back read.
				Stream data = new SqlFileStream(TransactionFilePath,TransactionContext,FileAccess.Read,FileOptions.SequentialScan,0);

				fs = new System.IO.FileStream(_filename, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
				BinaryWriter myWriter = new BinaryWriter(fs);

				int buffer_size = CV.BufferSize;
				Byte[] buffer = new Byte[buffer_size];

				// Read may return fewer bytes than asked before the end; only 0 means the end.
				int len = data.Read(buffer,0,buffer_size);
				// Each chunk is written with its own length, so short reads are copied correctly.
				while(len > 0){
					myWriter.Write(buffer,0,len); 
					myWriter.Flush(); 
					len = data.Read(buffer,0,buffer_size);
				}
				myWriter.Write(buffer,0,len); 
				myWriter.Flush(); 
				myWriter.Close(); 
				fs.Close(); 

				data.Close();

				return true;
			}catch{
				if(fs != null){
					fs.Close();
				}
				throw;
			}
		}

		/******************************
		 *GetFileSize												   
		 ***************											   
		 *指定したファイルのファイルサイズをサーバ上から取得する。	   
		 *								   
		 *＜used seftware SQL Server 2000＞											   
		***************
		******************************/
		private Int64 GetFileSize(string _filename){
			// Runs DIR on the server through xp_cmdshell and reads the size from the summary line
			// that DIR prints in Japanese. It returns 0 when the file was not listed.
			try{
				if(_conn == null){
					return 0;
				}
				string retVal = "";
				string tempretVal = "";

				SqlCommand Command = new SqlCommand();
				Command.Connection = _conn;
				Command.CommandTimeout = TimeOut;
				// Each line of xp_cmdshell output arrives as one row in column 0. The DECLARE and
				// PRINT only catch the return code.
				Command.CommandText = "DECLARE @result nvarchar;EXEC @result = master.dbo.xp_cmdshell 'DIR \"" + QuoteLiteral(_filename) + "\"';PRINT @result;";
				SqlDataReader reader = Command.ExecuteReader();
				while(reader.Read()){
					// xp_cmdshell returns NULL for empty output lines, and those rows are skipped.
					if(reader[0] != System.DBNull.Value){
						tempretVal = reader[0].ToString();
					}
					// The summary line for a single file contains "1 個のファイル" followed by the size
					// and "バイト".
					if(tempretVal.IndexOf("1 個のファイル") != -1){
						retVal = reader[0].ToString();
					}
				}
				reader.Close();

				// No summary line means DIR did not list exactly this one file, and callers treat
				// 0 as failure.
				if(retVal == ""){
					return 0;
				}

				// Takes the text between the file count and the byte unit. For example, "1 個のファイル
				// 2,147,483,648 バイト" gives "2,147,483,648".
				int start = retVal.IndexOf("1 個のファイル") + "1 個のファイル".Length;
				int end = retVal.IndexOf("バイト");

				retVal = retVal.Substring(start, end - start).Trim();

				retVal = retVal.Replace(",","");

				// After the commas are removed, "2,147,483,648" parses to 2147483648. Int64 holds
				// sizes above 2 GB.
				return Int64.Parse(retVal);
			}catch{
				throw;
			}
		}

		/******************************
		 *DeleteFile												   
		 ***************											   
		 *指定したファイルをサーバ上から削除する。									   
		 *								   
		 *＜used seftware SQL Server 2000＞											   
		***************
		******************************/
		private bool DeleteFile(string _filename){
			// Returns true both when the file was deleted and when DIR did not list it, and does
			// not check again after DEL. Callers use it to clear a name before writing to it.
			try{
				if(_conn == null){
					return false;
				}

				string retVal = "";

				SqlCommand Command = new SqlCommand();
				Command.Connection = _conn;
				Command.CommandTimeout = TimeOut;
				Command.CommandText = "DECLARE @result nvarchar;EXEC @result = master.dbo.xp_cmdshell 'DIR \"" + QuoteLiteral(_filename) + "\"';PRINT @result;";
				SqlDataReader reader = Command.ExecuteReader();
				while(reader.Read()){
					if(reader[0] != System.DBNull.Value)retVal += reader[0].ToString() + "\r\n";
				}
				reader.Close();

				// DEL runs only when DIR printed the single-file summary, so a missing file is not
				// an error.
				if(retVal.IndexOf("1 個のファイル") != -1){
					// /Q stops DEL from asking for confirmation, which xp_cmdshell could not
					// answer.
					Command.CommandText = "EXEC master.dbo.xp_cmdshell 'DEL /Q \"" + QuoteLiteral(_filename) + "\"'";
					Command.ExecuteNonQuery();
				}
				return true;
			}catch{
				throw;
			}
		}

		/******************************
		 *CreateFMT												   
		 ***************											   
		 *Bulk Insert時に使用するフォーマットフォイルを作成する。		   
		 *								   
		 *＜used seftware SQL Server 2000＞											   
		***************
		******************************/
		private bool CreateFMT(string _filename,long _filesize){
			// Writes a non-XML bcp format file with one field, one ECHO line at a time, through
			// xp_cmdshell on the server.
			try{
				if(_conn == null){
					return false;
				}

				SqlCommand Command = new SqlCommand();
				Command.Connection = _conn;
				Command.CommandTimeout = TimeOut;
				if(!DeleteFile(_filename)){
					return false;
				}

				// ">" starts the file with the format version line "7.0". Later lines use ">>" to
				// append.
				Command.CommandText = "EXEC master.dbo.xp_cmdshell 'ECHO 7.0 > \"" + QuoteLiteral(_filename) + "\"'";
				Command.ExecuteNonQuery();
				// The second line is the number of fields, 1.
				Command.CommandText = "EXEC master.dbo.xp_cmdshell 'ECHO 1 >> \"" + QuoteLiteral(_filename) + "\"'";
				Command.ExecuteNonQuery();
				// Field 1 is SQLIMAGE with prefix length 0, a fixed length of _filesize and no
				// terminator, mapped to server column 1, bck. For example, a 1,500,000,000-byte
				// part gives 1 SQLIMAGE 0 1500000000 "" 1 bck "".
				Command.CommandText = "EXEC master.dbo.xp_cmdshell 'ECHO 1  SQLIMAGE  0  " + _filesize.ToString() + "  \"\" 1 bck \"\" >> \"" + QuoteLiteral(_filename) + "\"'";
				Command.ExecuteNonQuery();

				return true;
			}catch{
				throw;
			}
		}

		/******************************
		 *CheckDir									   
		 ***************											   
		 *バックアップディレクトリのチェックを行う				   
		 *						   
		 *＜used seftware SQL Server 2000＞											   
		***************
		******************************/
		public bool CheckDir(string _RemoteDir){
			// Checks that RemoteDir exists, that SQL Server can write a file there, and that it
			// can write a backup there. It does this by creating and then deleting test.txt and
			// master.bak.
			// 途中で失敗しても、この確認で有効にした xp_cmdshell を finally で元に戻す
			bool restoreXp = false;
			// Returns false for an empty path, an unknown version, or a helper that reports false.
			// IsDir throws when the folder is missing, and a refused backup write surfaces as the
			// exception below.
			try{
				if(_conn == null){
					return false;
				}
				string _RemoteFile = "";

				//ディレクトリ名の存在チェック
				if(_RemoteDir == ""){
					// An empty path is refused before any server call.
					return false;
				}
				// master.bak もフォルダの中に作るため、末尾を「\」にそろえる
				if(_RemoteDir.Substring(_RemoteDir.Length - 1, 1) != @"\"){
					// Same normalisation as the RemoteDir setter, so the test file names below
					// land inside the folder.
					_RemoteDir = _RemoteDir + @"\";
				}
				//SQLServerのバージョンを取得
				int ver = GetVersion();

				//バージョンにより使用するメソッドを選択
				switch(ver){
					// GetVersion returns 0 when @@VERSION matched no known product string.
					case  0:
						return false;
					case  7:
						break;
					case  2000:
						break;
					case  2005:
					case  2008:
					case  2012:
					case  2014:
					case  2016:
					case 2017:
					case 2019:
					case 2022:
						if(!GetXP_CMDSHELL_SMO()){
							return false;
						}
						// As in DoBackup, a finally block switches xp_cmdshell off again only when
						// this run turned it on.
						restoreXp = !EnableXp_cmdshell;
						break;
					default:
						return false;
				}

				// IsDir checks through DIR on the server, so the path is resolved on the server's
				// disks, not on the local machine.
				if(!IsDir(_RemoteDir)){
					return false;
				}

				//テストファイル作成チェック（_RemoteDir は上で末尾を「\」にそろえてある）
				_RemoteFile = _RemoteDir + "test.txt";
				// The test file is written by the process that xp_cmdshell starts, so the write is
				// done with that account's rights.
				SqlCommand Command = new SqlCommand();
				Command.Connection = _conn;
				Command.CommandTimeout = TimeOut;
				// ECHO test > path creates or overwrites test.txt in the folder.
				Command.CommandText = "EXEC master.dbo.xp_cmdshell 'ECHO test > \"" + QuoteLiteral(_RemoteFile) + "\"'";
				Command.ExecuteNonQuery();
				if(!DeleteFile(_RemoteFile)){
					return false;
				}

				//テストバックアップファイル作成チェック
				if(!DeleteFile(string.Format("{1}{0}.bak","master",_RemoteDir))){
					// An old master.bak is cleared first so that the test backup writes a new
					// file.
					return false;
				}

				//テスト作成
				try{
					string commandText = "";
					switch(ver){
						case  0:
							return false;
						case  7:
						case  2000:
							// The test backs up the master database into the folder, so the SQL
							// Server service has to be able to write there. The login also needs
							// rights to back up master.
							commandText = string.Format("BACKUP DATABASE {0} TO DISK = N'{1}{0}.bak' WITH FORMAT, INIT, NAME = N'{0} - Full Database Backup', SKIP ","master",QuoteLiteral(_RemoteDir));
							break;
						case  2005:
						case  2008:
						case  2012:
						case  2014:
						case  2016:
						case 2017:
						case 2019:
						case 2022:
							commandText = string.Format("BACKUP DATABASE {0} TO DISK = N'{1}{0}.bak' WITH FORMAT, COPY_ONLY, INIT, NAME = N'{0} - Full Database Backup', SKIP ","master",QuoteLiteral(_RemoteDir));
							break;
						default:
							return false;
					}
					Command.CommandText = commandText;
					Command.ExecuteNonQuery();
				}catch(SqlException e){
					// 3201: バックアップ先を開けない（フォルダはあるので、書き込めない）
					if(e.Number == 3201){
						// Error 3201 is turned into a message about write permission on the
						// folder, because IsDir has already found the folder.
						throw new Exception("指定したフォルダに書き込み権限がありません。");
					}
					throw;
				}

				//Backupファイル削除
				if(!DeleteFile(string.Format("{1}{0}.bak","master",_RemoteDir))){
					// The test master.bak is removed again, so the check leaves no backup behind
					// when it succeeds.
					return false;
				}

				//xp_cmdshellを有効にしているのであれば、元に戻す
				switch(ver){
					case  0:
						return false;
					case  7:
					case  2000:
						break;
					case  2005:
					case  2008:
					case  2012:
					case  2014:
					case  2016:
					case 2017:
					case 2019:
					case 2022:
						// Switched off only when it was off before this check, and restoreXp is
						// cleared so the finally block does not repeat the change.
						if(!EnableXp_cmdshell){
							restoreXp = false;
							if(!RestoreXP_CMDSHELL_SMO()){
								return false;
							}
						}
						return true;
					default:
						return false;
				}
				// Reached for 7 and 2000, where xp_cmdshell was not touched.
				return true;
			}catch{
				throw;
			}finally{
				if(restoreXp){
					RestoreXP_CMDSHELL_SMO();
				}
			}
		}

		/******************************
		 *IsDir									   
		 ***************											   
		 * バックアップディレクトリのチェックプロシージャ 				   
		 *								   
		 ***************
		******************************/
		private bool IsDir(string _RemoteDir){
			// Lists a folder through xp_cmdshell and throws when DIR reports it missing. It
			// returns false only for a null connection or an empty path.
			try{
				if(_conn == null){
					return false;
				}

				if(_RemoteDir == ""){
					return false;
				}

				string tempretVal = "";

				string _parentFolder = "";
				// For a path ending in a backslash, Directory.GetParent returns the folder itself
				// without the backslash. For example, D:\work\ gives D:\work. A root such as D:\
				// has no parent and is used as is.
				if(System.IO.Directory.GetParent(_RemoteDir) != null){
					_parentFolder = System.IO.Directory.GetParent(_RemoteDir).ToString();
				}else{
					_parentFolder = _RemoteDir;
				}

				SqlCommand Command = new SqlCommand();
				Command.Connection = _conn;
				Command.CommandTimeout = TimeOut;
				// The same DIR call as in GetFileSize. All output lines are joined so that the
				// error messages can be searched.
				Command.CommandText = "DECLARE @result nvarchar;EXEC @result = master.dbo.xp_cmdshell 'DIR \"" + QuoteLiteral(_parentFolder) + "\"';PRINT @result;";
				SqlDataReader reader = Command.ExecuteReader();
				while(reader.Read()){
					if(reader[0] != System.DBNull.Value)tempretVal += reader[0].ToString() + "\r\n";
				}
				reader.Close();

				// Matches the Japanese "file not found" message from DIR.
				if(tempretVal.IndexOf("ファイルが見つかりません") != -1){
					throw new Exception(_RemoteDir + "が見つかりません。");
				}

				// Matches the Japanese "the specified path was not found" message from DIR.
				if(tempretVal.IndexOf("指定されたパスが見つかりません。") != -1){
					throw new Exception(_RemoteDir + "が見つかりません。");
				}

				return true;
			}catch{
				throw;
			}
		}

		/******************************
		 *FileExists									   
		 ***************											   
		 * サーバ上のファイルの存在チェックプロシージャ 				   
		 *								   
		 ***************
		******************************/
		private bool FileExists(string _RemoteFile){
			// Returns true unless DIR reported the name as not found. Any output without those
			// messages counts as present.
			try{
				if(_conn == null){
					return false;
				}

				if(_RemoteFile == ""){
					return false;
				}

				string tempretVal = "";

				SqlCommand Command = new SqlCommand();
				Command.Connection = _conn;
				Command.CommandTimeout = TimeOut;
				// The output is collected the same way as in IsDir and DeleteFile.
				Command.CommandText = "DECLARE @result nvarchar;EXEC @result = master.dbo.xp_cmdshell 'DIR \"" + QuoteLiteral(_RemoteFile) + "\"';PRINT @result;";
				SqlDataReader reader = Command.ExecuteReader();
				while(reader.Read()){
					if(reader[0] != System.DBNull.Value)tempretVal += reader[0].ToString() + "\r\n";
				}
				reader.Close();

				// A missing file returns false, so that the caller can report what is missing.
				if(tempretVal.IndexOf("ファイルが見つかりません") != -1){
					return false;
				}

				if(tempretVal.IndexOf("指定されたファイルが見つかりません。") != -1){
					throw new Exception("ディレクトリが見つかりません。:" + _RemoteFile);
				}

				// No not-found message in the DIR output.
				return true;
			}catch{
				throw;
			}
		}

		/******************************
		 *DivideFile												   
		 ***************											   
		 *サーバ上の divide.exeでファイルを分割し、   
		 *正常に分割されたかを確認する。					   
		 *								   
		 *＜used seftware SQL Server 2000＞											   
		***************
		******************************/
		private bool DivideFile(string Source,string Destination,long count){
			try{
				// This overload always passes CV.DefaultDivideSize as the part size.
				return DivideFile(Source,Destination,count,CV.DefaultDivideSize);
			}catch{
				throw;
			}
		}
		/// <summary>
		/// Runs divide.exe on the server to cut Source into Destination.001 up to
		/// Destination.&lt;count&gt;, then checks the result with DIR.
		/// </summary>
		private bool DivideFile(string Source,string Destination,long count,Int64 _DivideSize){
			try{
				if(_conn == null){
					return false;
				}

				SqlCommand Command = new SqlCommand();
				Command.Connection = _conn;
				Command.CommandTimeout = TimeOut;

				// divide.exe gets the size argument only when it differs from 2,000,000,000. The
				// whole command is quoted once more because cmd /c drops its first and last quote.
				if(_DivideSize == CV.DefaultDivideSize){
					Command.CommandText = "DECLARE @result nvarchar;EXEC @result = master.dbo.xp_cmdshell '\"\"" + QuoteLiteral(RemoteDivideFileName) + "\" \"" + QuoteLiteral(Source) + "\" \"" + QuoteLiteral(Destination) + "\"\"';PRINT @result;";
				}else{
					// A size that differs from CV.DefaultDivideSize is passed as a fourth
					// argument, unquoted, after the destination.
					Command.CommandText = "DECLARE @result nvarchar;EXEC @result = master.dbo.xp_cmdshell '\"\"" + QuoteLiteral(RemoteDivideFileName) + "\" \"" + QuoteLiteral(Source) + "\" \"" + QuoteLiteral(Destination) + "\" " + _DivideSize + "\"';PRINT @result;";
				}
				// xp_cmdshell waits for divide.exe to exit, so the split must finish within
				// CommandTimeout.
				Command.ExecuteNonQuery();

				string _filename = "";
				Int64 Divide_Filesize = 0;

				//分割されたファイルが数あるか調べる
				for(int i = 0;i < count;i++){
					// Part names use three digits, starting at .001, the same scheme the load and
					// download loops use.
					_filename = Destination + "." + string.Format("{0:000}",i+1);
					if(!FileExists(_filename)){
						throw new Exception("ファイルが存在しません。データの分割に失敗しました。");
					}
					// GetFileSize runs one DIR per part. A part it cannot read adds 0 and makes
					// the total fall short.
					Divide_Filesize = Divide_Filesize + GetFileSize(_filename);
				}

				//元のファイルサイズと分割されたファイルの合計サイズが一致するか調べる
				if(FileSize != Divide_Filesize){
					// For example, parts of 2,000,000,000, 2,000,000,000 and 1,000,000,000 bytes
					// must add up to a FileSize of 5,000,000,000.
					throw new Exception("ファイルサイズが一致しません。データの分割に失敗しました。");
				}

				return true;
			}catch{
				throw;
			}
		}

		/******************************
		 *GetVersion												   
		 ***************											   
		 *SQL Serverのバージョンを取得する。							   
		 *								   
		 *＜used seftware SQL Server 2000＞											   
		***************
		******************************/
		private int GetVersion(){
			// Maps the @@VERSION text to a year number. 0 stands for no connection or an unknown
			// product string.
			try{
				if(_conn == null){
					return 0;
				}
				SqlCommand Command = new SqlCommand();
				Command.Connection = _conn;
				Command.CommandTimeout = TimeOut;
				// @@VERSION returns one row, beginning with the product name and version.
				Command.CommandText = "SELECT @@VERSION";
				SqlDataReader reader = Command.ExecuteReader();
				reader.Read();
				string ret;
				if(reader[0] != System.DBNull.Value){
					ret = reader[0].ToString();
				}else{
					ret = "0";
				}
				reader.Close();
				// Spaces are removed so that each product string matches as one token. For
				// example, "Microsoft SQL Server 2008 R2 ..." becomes
				// "MicrosoftSQLServer2008R2...", which contains "MicrosoftSQLServer2008" and maps
				// to 2008.
				ret = ret.Replace(" ","");
				// Version 7 is reported as "7.00" rather than as a year.
				if(ret.IndexOf("MicrosoftSQLServer7.00") != -1){ 
					return  7;
				} 
				if(ret.IndexOf("MicrosoftSQLServer2000") != -1){
					return  2000;
				}
				if(ret.IndexOf("MicrosoftSQLServer2005") != -1){
					return  2005;
				}
				if(ret.IndexOf("MicrosoftSQLServer2008") != -1){
					return  2008;
				}
				if(ret.IndexOf("MicrosoftSQLServer2012") != -1){
					return  2012;
				}
				if(ret.IndexOf("MicrosoftSQLServer2014") != -1){
					return  2014;
				}
				if(ret.IndexOf("MicrosoftSQLServer2016") != -1){
					return  2016;
				}
				if(ret.IndexOf("MicrosoftSQLServer2017") != -1){
					return  2017;
				}
				if(ret.IndexOf("MicrosoftSQLServer2019") != -1){
					return  2019;
				}
				if(ret.IndexOf("MicrosoftSQLServer2022") != -1){
					return  2022;
				}
				// No known product string matched.
				return 0;
			}catch{
				throw;
			}
		}

		/******************************
		 *GetXP_CMDSHELL_SQLDMO								   
		 ***************											   
		 *xp_cmdshellの設定を切り替える。						   
		 *								   
		 *＜used seftware SQL Server 2000＞											   
		***************
		******************************/
		private bool GetXP_CMDSHELL_SQLDMO(){
			// Uses SQL-DMO through COM, with its own login, to change xp_cmdshell, following the
			// same Auth rules as the constructor.
			try{
				if(_conn == null){
					return false;
				}

				SqlCommand Command = new SqlCommand();
				Command.Connection = _conn;

				EnableXp_cmdshell = true;
				// A separate COM server connection is opened alongside _conn.
				SQLDMO.SQLServerClass oSrv = new SQLDMO.SQLServerClass();
				SQLDMO.Database2 oDB = new SQLDMO.Database2Class();
				
				try{
					// An Auth value other than 0 or 1 returns false before any connection or
					// change.
					switch(Auth){
						case 0:
							oSrv.LoginSecure = false;
							oSrv.Connect(Server, UserName, Password);
							break;
						case 1:
							oSrv.LoginSecure = true;
							oSrv.Connect(Server, null, null);
							break;
						default:
							return false;
					}
					oDB.Name = DBName;
				}catch{
					throw;
				}

				if(!EnableXp_cmdshell){
					if(!oSrv.Configuration.ShowAdvancedOptions){
						oSrv.Configuration.ShowAdvancedOptions = true;
						oSrv.Configuration.ReconfigureWithOverride();
						Command.Connection = _conn;
						Command.CommandTimeout = TimeOut;
						Command.CommandText = "EXEC sp_configure 'xp_cmdshell', 1";
						Command.ExecuteNonQuery();
						oSrv.Configuration.ReconfigureWithOverride();
						oSrv.Configuration.ShowAdvancedOptions = false;
						oSrv.Configuration.ReconfigureWithOverride();
					}else{
						Command.Connection = _conn;
						Command.CommandTimeout = TimeOut;
						Command.CommandText = "EXEC sp_configure 'xp_cmdshell', 1";
						Command.ExecuteNonQuery();
						oSrv.Configuration.ReconfigureWithOverride();
					}
				}

				// The SQL-DMO connection is closed before returning. _conn is not affected.
				oSrv.DisConnect();
				oSrv.Close();

				return true;
			}catch{
				throw;
			}
		}

		/******************************
		 *RestoreXP_CMDSHELL_SQLDMO								   
		 ***************											   
		 *設定されていたら初期値に戻す				   
		 *								   
		 *＜used seftware SQL Server 2000＞											   
		***************
		******************************/
		private bool RestoreXP_CMDSHELL_SQLDMO(){
			// The SQL-DMO counterpart of RestoreXP_CMDSHELL_SMO. It sets xp_cmdshell to 0 through
			// sp_configure on _conn.
			SQLDMO.Database2 oDB = new SQLDMO.Database2Class();
			try{
				if(_conn == null){
					return false;
				}

				SqlCommand Command = new SqlCommand();

				SQLDMO.SQLServerClass oSrv = new SQLDMO.SQLServerClass();
				
				try{
					switch(Auth){
						case 0:
							oSrv.LoginSecure = false;
							oSrv.Connect(Server, UserName, Password);
							break;
						case 1:
							oSrv.LoginSecure = true;
							oSrv.Connect(Server, null, null);
							break;
						default:
							return false;
					}
					oDB.Name = DBName;
				}catch{
					throw;
				}

				// xp_cmdshell is an advanced option. When show advanced options is off, it is
				// switched on around the change and off again afterwards, with a reconfigure after
				// each step.
				if(!oSrv.Configuration.ShowAdvancedOptions){
					oSrv.Configuration.ShowAdvancedOptions = true;
					oSrv.Configuration.ReconfigureWithOverride();
					Command.Connection = _conn;
					Command.CommandTimeout = TimeOut;
					Command.CommandText = "EXEC sp_configure 'xp_cmdshell', 0";
					Command.ExecuteNonQuery();
					oSrv.Configuration.ReconfigureWithOverride();
					oSrv.Configuration.ShowAdvancedOptions = false;
					oSrv.Configuration.ReconfigureWithOverride();
				}else{
					Command.Connection = _conn;
					Command.CommandTimeout = TimeOut;
					Command.CommandText = "EXEC sp_configure 'xp_cmdshell', 0";
					Command.ExecuteNonQuery();
					oSrv.Configuration.ReconfigureWithOverride();
				}

				oSrv.DisConnect();
				oSrv.Close();

				return true;
			}catch{
				throw;
			}
		}
 
		/******************************
		 *GetXP_CMDSHELL_SMO								   
		 ***************											   
		 *xp_cmdshellの設定を切り替える。						   
		***************
		******************************/
		private bool GetXP_CMDSHELL_SMO(){
			try{
				// Opens a separate SMO connection with the same login rules as the constructor,
				// records whether xp_cmdshell was on, and turns it on when it was off.
				Server oSrv = new Server();
				oSrv.ConnectionContext.ServerInstance = Server;

				// An Auth value of 0 uses the SQL login and 1 uses Windows authentication, the
				// same as the main connection.
				if(Auth == 0){
					oSrv.ConnectionContext.LoginSecure = false;
					oSrv.ConnectionContext.Login = UserName;
					oSrv.ConnectionContext.Password = Password;
				}else if(Auth == 1){
					oSrv.ConnectionContext.LoginSecure = true;
				}

				//先にサーバに接続しないと、xp_cmdshellが有効にならない
				oSrv.ConnectionContext.Connect();
				
				//xp_cmdshellが使用できるように権限変更
				if(oSrv.Configuration.ShowAdvancedOptions.ConfigValue == 0){
					// When show advanced options is 0, it is raised to 1 just long enough to
					// change xp_cmdshell, then set back to 0. Each Alter applies the value set
					// before it.
					if(oSrv.Configuration.XPCmdShellEnabled.ConfigValue == 0){
						EnableXp_cmdshell = false;
						oSrv.Configuration.ShowAdvancedOptions.ConfigValue = 1;
						oSrv.Configuration.Alter();
						oSrv.Configuration.XPCmdShellEnabled.ConfigValue = 1;
						oSrv.Configuration.Alter();
						oSrv.Configuration.ShowAdvancedOptions.ConfigValue = 0;
						oSrv.Configuration.Alter();
					}else{
						EnableXp_cmdshell = true;
					}
				}else{
					// Advanced options are already visible, so only xp_cmdshell is changed.
					if(oSrv.Configuration.XPCmdShellEnabled.ConfigValue == 0){
						EnableXp_cmdshell = false;
						oSrv.Configuration.XPCmdShellEnabled.ConfigValue = 1;
						oSrv.Configuration.Alter();
					}else{
						EnableXp_cmdshell = true;
					}
				}
				// Only the SMO connection is closed. _conn stays open for the backup.
				oSrv.ConnectionContext.Disconnect();

				return true;
			}catch{
				throw;
			}
		}

		/******************************
		 *RestoreXP_CMDSHELL_SMO								   
		 ***************											   
		 *設定されていたら初期値に戻す				   
		***************
		******************************/
		private bool RestoreXP_CMDSHELL_SMO(){
			try{
				// Switches xp_cmdshell off when it is on, without reading EnableXp_cmdshell. The
				// callers decide when to call it, based on that flag.
				Server oSrv = new Server();
				oSrv.ConnectionContext.ServerInstance = Server;

				if(Auth == 0){
					oSrv.ConnectionContext.LoginSecure = false;
					oSrv.ConnectionContext.Login = UserName;
					oSrv.ConnectionContext.Password = Password;
				}else if(Auth == 1){
					oSrv.ConnectionContext.LoginSecure = true;
				}

				//先にサーバに接続しないと、xp_cmdshellが有効にならない
				oSrv.ConnectionContext.Connect();

				// Uses the same show-advanced-options handling as GetXP_CMDSHELL_SMO, so that
				// option ends in the state it was found in.
				if(oSrv.Configuration.ShowAdvancedOptions.ConfigValue == 0){
					if(oSrv.Configuration.XPCmdShellEnabled.ConfigValue == 1){
						oSrv.Configuration.ShowAdvancedOptions.ConfigValue = 1;
						oSrv.Configuration.Alter();
						oSrv.Configuration.XPCmdShellEnabled.ConfigValue = 0;
						oSrv.Configuration.Alter();
						oSrv.Configuration.ShowAdvancedOptions.ConfigValue = 0;
						oSrv.Configuration.Alter();
					}
				}else{
					if(oSrv.Configuration.XPCmdShellEnabled.ConfigValue == 1){
						oSrv.Configuration.XPCmdShellEnabled.ConfigValue = 0;
						oSrv.Configuration.Alter();
					}
				}
				// Disconnects the SMO session only.
				oSrv.ConnectionContext.Disconnect();

				return true;
			}catch{
				throw;
			}
		}
		
		/******************************
		 *FindUniqueTemporaryTableName						   
		 ***************											   
		 *SQL Server上のワークとして使用する未使用の一時テーブル名を返却する。
		 *末尾の番号をカウントアップしながらテーブルの存在を調べ、
		 *存在しなければその名前を返却する。
		***************
		******************************/
		protected string  FindUniqueTemporaryTableName(){
			// Counts up from 1 and returns the first TempBackupN with no global temporary table of
			// that name. For example, if ##TempBackup1 and ##TempBackup2 exist, it returns
			// "TempBackup3" and the caller adds "##".
			try{
				SqlCommand Command = new SqlCommand();
				Command.Connection = _conn;
				int loopCount = 0;

				for(;;){
					loopCount = loopCount + 1;
					Command.CommandText = string.Format("SELECT OBJECT_ID('tempdb..##{0}') as xyz","TempBackup"+loopCount.ToString());
					// OBJECT_ID returns NULL for a missing object, ExecuteScalar then gives
					// DBNull.Value, and its ToString is "".
					if(Command.ExecuteScalar().ToString() == ""){
						break;
					}
				} 
				return "TempBackup"+loopCount.ToString();
			}catch{
				throw;
			}
		}	

		/******************************
		 *FindUniqueWorkDataBaseName						   
		 ***************											   
		 *SQL Server上のワークとして使用する未使用のデータベース名を返却する。
		 *末尾の番号をカウントアップしながらデータベースの存在を調べ、
		 *存在しなければその名前を返却する。
		***************
		******************************/
		protected string  FindUniqueWorkDataBaseName(){
			// Counts up from 1 and returns the first TempBackupN that no database on the server
			// uses.
			try{
				SqlCommand Command = new SqlCommand();
				Command.Connection = _conn;
				int loopCount = 0;

				for(;;){
					loopCount = loopCount + 1;
					// The name comes from the loop counter, so it needs no quoting in the literal.
					Command.CommandText = string.Format("SELECT [name] FROM master.sys.[databases] WHERE [name] = '{0}'","TempBackup" + loopCount.ToString());
					// Unlike the temporary-table check, no matching row makes ExecuteScalar return
					// null itself, so the test is against null here.
					if(Command.ExecuteScalar() == null){
						break;
					}
				}
				return "TempBackup"+ loopCount.ToString();
			}catch{
				throw;
			}
		}

		/******************************
		 *EnableFileStreamAccessLevel												   
		 ***************											   
		 *現在のFileStream Access Levelを記録し、2でなければ2に変更する。
		***************
		******************************/
		private bool EnableFileStreamAccessLevel(){
			// Reads the server's current filestream access level, keeps it in
			// FileStreamAccessLevel, and sets it to 2 when it is lower.
			try{
				if(_conn == null){
					return false;
				}
				SqlCommand Command = new SqlCommand();
				SqlDataAdapter DataAdapter = new SqlDataAdapter();
				Command.Connection = _conn;
				// The value column holds the configured level.
				Command.CommandText = "SELECT * FROM sys.configurations WHERE name = 'filestream access level'";

				DataAdapter.SelectCommand = Command;

				DataSet _dataSet = new DataSet();
				DataAdapter.Fill(_dataSet);
				DataTable _dataTable = _dataSet.Tables[0];

				// Only 0, 1 and 2 are recorded. Any other value leaves FileStreamAccessLevel
				// unchanged.
				if((int)_dataTable.Rows[0]["value"] == 0){
					FileStreamAccessLevel = 0;
				}else if((int)_dataTable.Rows[0]["value"] == 1){
					FileStreamAccessLevel = 1;
				}else if((int)_dataTable.Rows[0]["value"] == 2){
					FileStreamAccessLevel = 2;
				}

				// For example, level 1 is recorded, set to 2 here, and later written back as 1 by
				// RestoreFileStreamAccessLevel. At level 2 nothing is changed.
				if(FileStreamAccessLevel != 2){
					Command.Connection = _conn;
					Command.CommandTimeout = TimeOut;
					Command.CommandText = "EXEC sp_configure 'filestream_access_level', 2";
					Command.ExecuteNonQuery();
					Command.CommandText = "RECONFIGURE";
					Command.ExecuteNonQuery();
				}

				return true;
			}catch{
				throw;
			}
		}

		/******************************
		 *RestoreFileStreamAccessLevel												   
		 ***************											   
		 *FileStream Access Levelを記録していた値に戻す。
		***************
		******************************/
		private bool RestoreFileStreamAccessLevel(){
			// Writes the level recorded by EnableFileStreamAccessLevel back with sp_configure and
			// RECONFIGURE.
			try{
				if(_conn == null){
					return false;
				}
				SqlCommand Command = new SqlCommand();

				//  0               ：無効（既定値）
				//  1               ：ローカル専用だが、Transact-SQL 経由のファイルストリーム アクセスは有効
				//  2               ：リモート クライアントの Win32 ファイル システム アクセスは有効
				switch(FileStreamAccessLevel){
					case 0:
						Command.Connection = _conn;
						Command.CommandTimeout = TimeOut;
						Command.CommandText = "EXEC sp_configure 'filestream_access_level', 0";
						Command.ExecuteNonQuery();
						Command.CommandText = "RECONFIGURE";
						Command.ExecuteNonQuery();
						break;
					case 1:
						Command.Connection = _conn;
						Command.CommandTimeout = TimeOut;
						Command.CommandText = "EXEC sp_configure 'filestream_access_level', 1";
						Command.ExecuteNonQuery();
						Command.CommandText = "RECONFIGURE";
						Command.ExecuteNonQuery();
						break;
					// A recorded 2 means the level was not changed, so nothing is written.
					case 2:
						break;
				}

				return true;
			}catch{
				throw;
			}
		}

		/******************************
		 *DeleteLocalFile						   
		 ***************											   
		 *ローカル端末上にあるディレクトリですでに			   
		 *保存日数を過ぎたファイルを削除する。						   
		 *								   
		 *＜used seftware SQL Server 2000＞							   
		***************
		******************************/
		private bool DeleteLocalFile(string _LocalDir,int _Save){
			DateTime Attime;
			try{
				// 0 keeps every file, and only this check is needed for it.
				if(_Save == 0){
					return true;
				}

				// The pruning below identifies files by the DBName- prefix, so an empty name is
				// refused rather than matching too many files.
				if(_DBName == ""){
					throw new Exception("データベース名が空欄になっているため、ローカル側のバックアップファイルの削除に失敗しました。");
				}

				if(_DBName.IndexOf("*") != -1){
					throw new Exception("データベース名に「*」が使われているため、ローカル側のバックアップファイルの削除に失敗しました。");
				}
				if(_DBName.IndexOf("?") != -1){
					throw new Exception("データベース名に「?」が使われているため、ローカル側のバックアップファイルの削除に失敗しました。");
				}

				// The cut-off counts back from today's date at midnight.
				switch(_Save){
					case 0:
						return true;
					case 1:
						Attime = DateTime.Today.AddDays(-1);
						break;
					case 2:
						Attime = DateTime.Today.AddDays(-7);
						break;
					case 3:
						Attime = DateTime.Today.AddDays(-14);
						break;
					case 4:
						Attime = DateTime.Today.AddDays(-21);
						break;
					case 5:
						Attime = DateTime.Today.AddDays(-28);
						break;
					case 6:
						// Months and years use calendar arithmetic, so AddMonths(-1) from the 31st
						// gives the last day of the shorter previous month.
						Attime = DateTime.Today.AddMonths(-1);
						break;
					case 7:
						Attime = DateTime.Today.AddMonths(-3);
						break;
					case 8:
						Attime = DateTime.Today.AddYears(-1);
						break;
					default:
						return false;
				}

				// Only files directly in LocalDir are examined. Subfolders are not searched.
				string[] files = Directory.GetFiles(_LocalDir);
				foreach(string filename in files){
					string strfilename = Path.GetFileName(filename);
					// Names built in DoBackup() are DBName-yyyyMMdd-HHmmss. The database name may
					// itself hold '-', so the rest after it is split: retStr[1] is the yyyyMMdd part.
					if(strfilename.StartsWith(_DBName + "-", StringComparison.Ordinal)){
						// For example, with DBName my-db and the file my-db-yyyyMMdd-HHmmss.bak,
						// the text after the name is "-yyyyMMdd-HHmmss.bak", and Split gives "",
						// "yyyyMMdd" and "HHmmss.bak". Split parts and the joined .bak both match,
						// so both are pruned.
						string[] retStr = strfilename.Substring(_DBName.Length).Split('-');
						// The pattern accepts eight digits starting with 20 at the end of the
						// piece, so only years 2000 to 2099 are pruned.
						if(Regex.IsMatch(retStr[1],"[2][0][0-9][0-9][01][0-9][0-3][0-9]$")){
							DateTime fileDate = DateTime.ParseExact(retStr[1], "yyyyMMdd", null);
							// The comparison is strict. With Save 2, a file dated exactly seven
							// days ago is kept and an older one is deleted.
							if(fileDate < Attime){
								if(File.Exists(filename)){
									FileInfo fileInfo = new FileInfo(filename);
									// Read-only files are skipped, which leaves a way to keep
									// chosen backups out of pruning.
									if((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly){
									}else{
										File.Delete(filename);
									}
								}
							}
						}
					}
				}
				return true;
			}catch{
				throw;
			}
		}

		/******************************
		 *Joint						   
		 ***************											   
		 *ローカル上のダウンロードした元ファイルに
		 *分割した一時ファイルを追加で書き込んで、元ファイルを復元する。
		 *								   
		 *＜used seftware SQL Server 2000＞							   
		***************
		******************************/
		private bool Joint(string Source,string Destination) {
			try{
				// A missing part returns false, and the private DoBackup turns that into an
				// exception naming the part.
				if(!File.Exists(Source)){
					return false;
				}
				
				FileStream fsSource = new FileStream(Source,FileMode.Open,FileAccess.Read);
				// Append mode creates the destination when it does not exist and otherwise writes
				// at its end.
				FileStream fsDestination = new FileStream(Destination,FileMode.Append,FileAccess.Write);
				int readByte;
				// Copies one byte at a time until ReadByte returns -1 at end of file. The
				// FileStream buffers underneath.
				while((readByte = fsSource.ReadByte()) != -1){
					fsDestination.WriteByte((byte)readByte);
				}
				fsSource.Close();
				fsDestination.Close();
				return true;
			}catch{
				throw;
			}
		}

		/******************************
		 *QuoteLiteral						   
		 ***************											   
		 *SQLの文字列リテラルに埋め込む値の「'」をエスケープする。
		***************
		******************************/
		private static string QuoteLiteral(string value){
			if(value == null){
				return value;
			}
			// Doubles each single quote so the value can sit inside a '...' literal. For example,
			// it's becomes it''s. null is returned unchanged.
			return value.Replace("'","''");
		}

		/******************************
		 *QuoteName						   
		 ***************											   
		 *[]で囲むSQLの識別子に埋め込む値の「]」をエスケープする。
		***************
		******************************/
		private static string QuoteName(string value){
			if(value == null){
				return value;
			}
			// Doubles each "]" so the value can sit inside [ ]. For example, a]b becomes a]]b,
			// written as [a]]b].
			return value.Replace("]","]]");
		}
	}
}
