/*
 * Validates the settings form's input, turns it into the task's stored argument string, and runs a
 * backup or a database copy from the same form. CheckInput chooses the backup or copy branch from
 * radioButtonBackUp and calls the matching CheckInput helpers. Each helper shows a message at the
 * first bad field; otherwise it copies the control values into the form's fields. CheckInput then
 * builds Task.Parameters from those fields. The execute buttons run only once their
 * connection-test buttons are disabled; they call CheckInput, disable the form's buttons and start
 * a BackgroundWorker, whose summary text RunWorkerCompleted shows before enabling the buttons
 * again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SQLServerTask{
	public partial class FormSet:Form{
		/// <summary>
		/// Resets the backup tab to its defaults: the remote folder goes back to the C:\ root, the
		/// save combo to its first item and the method to the divide option. The Windows user name
		/// and the local folder are left as they are, and the copy tab is not touched.
		/// </summary>
		private void buttonClear_Click(object sender,EventArgs e){
			textBoxServer.Text="";
			textBoxUserNameSQL.Text="";
			textBoxPasswordSQL.Text="";
			textBoxPasswordWin.Text="";
			textBoxDBNames.Text="";
			textBoxRemoteDir.Text="C:\\";
			comboBoxSave.SelectedIndex=0;
			radioButtonDivide.Checked=true;
		}
		/// <summary>
		/// Returns false at the first helper that fails, so later helpers do not run and the fields
		/// they would set keep their earlier values. Any exception is shown as a message and also
		/// counts as failure.
		/// </summary>
		private bool CheckInput(){
			try{
				if(radioButtonBackUp.Checked){
					if(!CheckInputBackupAccount())
						return false;
					if(!CheckInputRemoteDir())
						return false;
					if(!CheckInputLocalDir())
						return false;
					// The stored job arguments are built from fields that the CheckInput helpers
					// above set. The checks must run first or stale values from an earlier run are
					// written. RemoteDir and LocalDir are quoted so that paths with spaces stay
					// one argument, and written without their last backslash, which would escape
					// the closing quote; SQLServerTaskCon adds it back.
					Task.Parameters="/Method:"+Method+" /Server:"+Server+" /UserName:"+UserName+" /CryptoPassword:"+CryptoPassword+" /DBNames:"+DBNames+" /RemoteDir:\""+RemoteDir.TrimEnd('\\')+"\" /LocalDir:\""+LocalDir.TrimEnd('\\')+"\" /Save:"+Save+" /Auth:"+Auth;
				}else{
					if(!CheckInputCopyFromAccount())
						return false;
					if(!CheckInputCopyToAccount())
						return false;
					if(!CheckInputRemoteDirFrom())
						return false;
					if(!CheckInputRemoteDirTo())
						return false;
					if(!CheckInputLocalDirCopy())
						return false;
					// This rule applies only when neither side uses SQL Server authentication. If
					// either side uses a SQL login, the two Windows credentials may differ.
					if(!radioButtonSQLFrom.Checked&&!radioButtonSQLTo.Checked){
						if(textBoxUserNameFromWin.Text!=textBoxUserNameToWin.Text){
							MsgBox.Show(this,"Windows認証のユーザー名はコピー元とコピー先を同じにしてください。");
							return false;
						}
						if(textBoxPasswordFromWin.Text!=textBoxPasswordToWin.Text){
							MsgBox.Show(this,"Windows認証のパスワードはコピー元とコピー先を同じにしてください。");
							return false;
						}
					}
					SQLServerTaskCon.DBCopy dbc=new SQLServerTaskCon.DBCopy();
					// DBNameTo is built from the source list, the target text and the combo
					// pattern chosen in CheckInputCopyToAccount. bgWorker2_DoWork later pairs
					// DBNameTo[i] with DBNameFrom[i] by position.
					DBNameTo=dbc.GetDBName(DBNamesFrom,DBNamesTo,DBNamesToPattern);
					// For a copy, Method is 3, set by both account checks. DBNamesToPattern is
					// written as the combo index, so the saved value depends on the order of the
					// combo items. The folders are quoted the same way as for a backup.
					Task.Parameters="/Method:"+Method+" /ServerFrom:"+ServerFrom+" /UserNameFrom:"+UserNameFrom+" /CryptoPasswordFrom:"+CryptoPasswordFrom+" /DBNamesFrom:"+DBNamesFrom+" /RemoteDirFrom:\""+RemoteDirFrom.TrimEnd('\\')+"\" /AuthFrom:"+AuthFrom+" /ServerTo:"+ServerTo+" /UserNameTo:"+UserNameTo+" /CryptoPasswordTo:"+CryptoPasswordTo+" /DBNamesToPattern:"+comboBoxDBNamesTo.SelectedIndex+" /DBNamesTo:"+DBNamesTo+" /RemoteDirTo:\""+RemoteDirTo.TrimEnd('\\')+"\" /AuthTo:"+AuthTo+" /LocalDirCopy:\""+LocalDirCopy.TrimEnd('\\')+"\"";
				}
				return true;
			}catch(Exception e){
				MsgBox.Show(this,e.Message);
				return false;
			}
		}
		/// <summary>
		/// Checks the server, the credentials for the chosen authentication mode and the database
		/// list, in that order. Only when all pass does it write Method, Server, Auth, the
		/// credential fields and DBName, so a failed check leaves the previous values in place.
		/// </summary>
		private bool CheckInputBackupAccount(){
			try{
				if(textBoxServer.Text==""){
					MsgBox.Show(this,"サーバーを指定してください。");
					return false;
				}
				if(radioButtonSQL.Checked){
					if(textBoxUserNameSQL.Text==""){
						MsgBox.Show(this,"SQL Server認証のユーザー名を指定してください。");
						return false;
					}
					if(textBoxPasswordSQL.Text==""){
						MsgBox.Show(this,"SQL Server認証のパスワードを指定してください。");
						return false;
					}
				}else{
					if(textBoxUserNameWin.Text==""){
						MsgBox.Show(this,"Windows認証のユーザー名を指定してください。");
						return false;
					}
					if(textBoxPasswordWin.Text==""){
						MsgBox.Show(this,"Windows認証のパスワードを指定してください。");
						return false;
					}
				}
				if(textBoxDBNames.Text==""){
					MsgBox.Show(this,"データベースを指定してください。");
					return false;
				}
				// The whole comma list is checked as one string, so the comma itself must not be
				// among invalidFileNameChars for a multi-database entry to pass.
				if(textBoxDBNames.Text.IndexOfAny(invalidFileNameChars)>=0){
					MsgBox.Show(this,"データベース名に使用できない文字が使われています。");
					return false;
				}
				// If none of the three method radios is checked, Method keeps whatever value it
				// had before, for example 3 from an earlier copy check.
				if(radioButtonNon.Checked)
					Method=0;
				if(radioButtonDivide.Checked)
					Method=1;
				if(radioButtonFileStream.Checked)
					Method=2;
				Server=textBoxServer.Text;
				// Auth is 0 for SQL Server authentication and 1 for Windows authentication.
				// UserName and Password always hold the pair for the active mode. In SQL mode the
				// Windows name falls back to the account the process runs under.
				if(radioButtonSQL.Checked){
					Auth=0;
					SQLUserName=textBoxUserNameSQL.Text;
					SQLPassword=textBoxPasswordSQL.Text;
					WinUserName=Environment.UserName;
					WinPassword="";
					UserName=textBoxUserNameSQL.Text;
					Password=textBoxPasswordSQL.Text;
				}else{
					Auth=1;
					SQLUserName="";
					SQLPassword="";
					WinUserName=textBoxUserNameWin.Text;
					WinPassword=textBoxPasswordWin.Text;
					UserName=textBoxUserNameWin.Text;
					Password=textBoxPasswordWin.Text;
				}
				DBNames=textBoxDBNames.Text;
				if(DBNames!="")
					DBName=DBNames.Split(',');
				return true;
			}catch(Exception e){
				MsgBox.Show(this,e.Message);
				return false;
			}
		}
		private bool CheckInputRemoteDir(){
			try{
				if(textBoxRemoteDir.Text==""){
					MsgBox.Show(this,"サーバー側作業フォルダを指定してください。");
					return false;
				}
				if(textBoxRemoteDir.Text.IndexOfAny(invalidFolderNameChars)>=0){
					MsgBox.Show(this,"サーバー側の作業フォルダにフォルダ名に使用できない文字が使われています。");
					return false;
				}
				RemoteDir=textBoxRemoteDir.Text;
				return true;
			}catch(Exception e){
				MsgBox.Show(this,e.Message);
				return false;
			}
		}
		private bool CheckInputLocalDir(){
			try{
				if(textBoxLocalDir.Text==""){
					MsgBox.Show(this,"ローカル側作業フォルダを指定してください。");
					return false;
				}
				if(textBoxLocalDir.Text.IndexOfAny(invalidFolderNameChars)>=0){
					MsgBox.Show(this,"ローカル側の作業フォルダにフォルダ名に使用できない文字が使われています。");
					return false;
				}
				LocalDir=textBoxLocalDir.Text;
				return true;
			}catch(Exception e){
				MsgBox.Show(this,e.Message);
				return false;
			}
		}
		/// <summary>
		/// Mirrors CheckInputBackupAccount for the copy source and sets Method to 3. RemoteDirFrom
		/// is copied here unchecked, and CheckInputRemoteDirFrom validates it and sets it again
		/// later in CheckInput.
		/// </summary>
		private bool CheckInputCopyFromAccount(){
			try{
				if(textBoxServerFrom.Text==""){
					MsgBox.Show(this,"コピー元サーバーを指定してください。");
					return false;
				}
				if(radioButtonSQLFrom.Checked){
					if(textBoxUserNameFromSQL.Text==""){
						MsgBox.Show(this,"SQL Server認証のユーザー名を指定してください。");
						return false;
					}
					if(textBoxPasswordFromSQL.Text==""){
						MsgBox.Show(this,"SQL Server認証のパスワードを指定してください。");
						return false;
					}
				}else{
					if(textBoxUserNameFromWin.Text==""){
						MsgBox.Show(this,"Windows認証のユーザー名を指定してください。");
						return false;
					}
					if(textBoxPasswordFromWin.Text==""){
						MsgBox.Show(this,"Windows認証のパスワードを指定してください。");
						return false;
					}
				}
				if(textBoxDBNamesFrom.Text==""){
					MsgBox.Show(this,"コピー元のデータベースを指定してください。");
					return false;
				}
				if(textBoxDBNamesFrom.Text.IndexOfAny(invalidFileNameChars)>=0){
					MsgBox.Show(this,"コピー元のデータベース名に使用できない文字が使われています。");
					return false;
				}
				ServerFrom=textBoxServerFrom.Text;
				if(radioButtonSQLFrom.Checked){
					AuthFrom=0;
					SQLUserNameFrom=textBoxUserNameFromSQL.Text;
					SQLPasswordFrom=textBoxPasswordFromSQL.Text;
					WinUserNameFrom=Environment.UserName;
					WinPasswordFrom="";
					UserNameFrom=textBoxUserNameFromSQL.Text;
					PasswordFrom=textBoxPasswordFromSQL.Text;
				}else{
					AuthFrom=1;
					SQLUserNameFrom="";
					SQLPasswordFrom="";
					WinUserNameFrom=textBoxUserNameFromWin.Text;
					WinPasswordFrom=textBoxPasswordFromWin.Text;
					UserNameFrom=textBoxUserNameFromWin.Text;
					PasswordFrom=textBoxPasswordFromWin.Text;
				}
				DBNamesFrom=textBoxDBNamesFrom.Text;
				if(DBNamesFrom!="")
					DBNameFrom=DBNamesFrom.Split(',');
				RemoteDirFrom=textBoxRemoteDirFrom.Text;
				Method=3;
				return true;
			}catch(Exception e){
				MsgBox.Show(this,e.Message);
				return false;
			}
		}
		private bool CheckInputCopyToAccount(){
			try{
				if(textBoxServerTo.Text==""){
					MsgBox.Show(this,"コピー先サーバーを指定してください。");
					return false;
				}
				if(radioButtonSQLTo.Checked){
					if(textBoxUserNameToSQL.Text==""){
						MsgBox.Show(this,"SQL Server認証のユーザー名を指定してください。");
						return false;
					}
					if(textBoxPasswordToSQL.Text==""){
						MsgBox.Show(this,"SQL Server認証のパスワードを指定してください。");
						return false;
					}
				}else{
					if(textBoxUserNameToWin.Text==""){
						MsgBox.Show(this,"Windows認証のユーザー名を指定してください。");
						return false;
					}
					if(textBoxPasswordToWin.Text==""){
						MsgBox.Show(this,"Windows認証のパスワードを指定してください。");
						return false;
					}
				}
				// Combo items 0 to 2 need no target name. Items 3 to 5 require a non-empty target
				// name without invalid characters. Any other index, including -1 when nothing is
				// selected, passes without a check.
				switch(comboBoxDBNamesTo.SelectedIndex){
					case 0:
					case 1:
					case 2:
						break;
					case 3:
					case 4:
					case 5:
						if(textBoxDBNamesTo.Text==""){
							MsgBox.Show(this,"コピー先のデータベースを指定してください。");
							return false;
						}
						if(textBoxDBNamesTo.Text.IndexOfAny(invalidFileNameChars)>=0){
							MsgBox.Show(this,"コピー先のデータベース名に使用できない文字が使われています。");
							return false;
						}
						break;
				}
				ServerTo=textBoxServerTo.Text;
				if(radioButtonSQLTo.Checked){
					AuthTo=0;
					SQLUserNameTo=textBoxUserNameToSQL.Text;
					SQLPasswordTo=textBoxPasswordToSQL.Text;
					WinUserNameTo=Environment.UserName;
					WinPasswordTo="";
					UserNameTo=textBoxUserNameToSQL.Text;
					PasswordTo=textBoxPasswordToSQL.Text;
				}else{
					AuthTo=1;
					SQLUserNameTo="";
					SQLPasswordTo="";
					WinUserNameTo=textBoxUserNameToWin.Text;
					WinPasswordTo=textBoxPasswordToWin.Text;
					UserNameTo=textBoxUserNameToWin.Text;
					PasswordTo=textBoxPasswordToWin.Text;
				}
				// The pattern is stored as the raw combo index, so reordering the combo items
				// changes what GetDBName receives.
				DBNamesToPattern=comboBoxDBNamesTo.SelectedIndex;
				DBNamesTo=textBoxDBNamesTo.Text;
				RemoteDirTo=textBoxRemoteDirTo.Text;
				Method=3;
				return true;
			}catch(Exception e){
				MsgBox.Show(this,e.Message);
				return false;
			}
		}
		private bool CheckInputRemoteDirFrom(){
			try{
				if(textBoxRemoteDirFrom.Text==""){
					MsgBox.Show(this,"コピー元サーバー側作業フォルダを指定してください。");
					return false;
				}
				if(textBoxRemoteDirFrom.Text.IndexOfAny(invalidFolderNameChars)>=0){
					MsgBox.Show(this,"コピー元サーバー側の作業フォルダにフォルダ名に使用できない文字が使われています。");
					return false;
				}
				RemoteDirFrom=textBoxRemoteDirFrom.Text;
				return true;
			}catch(Exception e){
				MsgBox.Show(this,e.Message);
				return false;
			}
		}
		private bool CheckInputRemoteDirTo(){
			try{
				if(textBoxRemoteDirTo.Text==""){
					MsgBox.Show(this,"コピー先サーバー側作業フォルダを指定してください。");
					return false;
				}
				if(textBoxRemoteDirTo.Text.IndexOfAny(invalidFolderNameChars)>=0){
					MsgBox.Show(this,"コピー先サーバー側の作業フォルダにフォルダ名に使用できない文字が使われています。");
					return false;
				}
				RemoteDirTo=textBoxRemoteDirTo.Text;
				return true;
			}catch(Exception e){
				MsgBox.Show(this,e.Message);
				return false;
			}
		}
		private bool CheckInputLocalDirCopy(){
			try{
				if(textBoxLocalDirCopy.Text==""){
					MsgBox.Show(this,"ローカル側作業フォルダを指定してください。");
					return false;
				}
				if(textBoxLocalDirCopy.Text.IndexOfAny(invalidFolderNameChars)>=0){
					MsgBox.Show(this,"ローカル側の作業フォルダにフォルダ名に使用できない文字が使われています。");
					return false;
				}
				LocalDirCopy=textBoxLocalDirCopy.Text;
				return true;
			}catch(Exception e){
				MsgBox.Show(this,e.Message);
				return false;
			}
		}
		/// <summary>
		/// Tests only the server-side folder of the backup tab. It needs both the folder check and
		/// the account check, because the account check fills Server, UserName, Password, Auth and
		/// DBName, and the connection below uses them.
		/// </summary>
		private void btnRemoteDir_Click(object sender,EventArgs e){
			try{
				if(buttonConnectTest.Enabled){
					MsgBox.Show(this,"接続テストを実行してください。");
					return;
				}
				if(!CheckInputRemoteDir())
					return;
				if(!CheckInputBackupAccount())
					return;
				string ng="";
				string ok="";
				// Only the first database name is used for the connection: for "a,b" the test
				// connects through "a". A list starting with an empty entry, such as ",b", is
				// rejected here.
				if(DBName[0]!=""){
					SQLServerTaskCon.SQLBackUp sqlbu=new SQLServerTaskCon.SQLBackUp(Server,UserName,Password,DBName[0],Auth);
					try{
						if(!sqlbu.CheckDir(RemoteDir))
							ng=ng+"\n"+RemoteDir;
						else
							ok=ok+"\n"+RemoteDir;
					}finally{
						// The test connection is closed before the result is shown, also when the
						// check throws.
						sqlbu.Exit();
					}
				}else{
					MsgBox.Show(this,"データベース名を確認してください。");
					return;
				}
				string msg="";
				if(ng!="")
					msg="フォルダ:\n"+ng+"\n\nの接続に失敗しました。";
				if(ok!=""){
					// When one folder failed and another succeeded, this assignment replaces the
					// failure text. With a single folder only one of ng and ok is ever filled, so
					// this branch is not reached.
					if(msg!="")
						msg="\n\nフォルダ:\n"+ok+"\n\nの接続に成功しました。";
					else
						msg="フォルダ:\n"+ok+"\n\nの接続に成功しました。";
				}
				MsgBox.Show(this,msg);
			}catch(Exception ex){
				MsgBox.Show(this,ex.Message);
			}
		}
		private void btnLocalDir_Click(object sender,EventArgs e){
			try{
				// The dialog opens at the current local folder when that folder exists. A chosen
				// folder updates both the text box and LocalDir directly, without the character
				// check in CheckInputLocalDir.
				System.Windows.Forms.FolderBrowserDialog fbd=new System.Windows.Forms.FolderBrowserDialog();
				fbd.Description="フォルダを指定してください。";
				fbd.RootFolder=Environment.SpecialFolder.Desktop;
				if(textBoxLocalDir.Text!=""){
					if(System.IO.Directory.Exists(textBoxLocalDir.Text))
						fbd.SelectedPath=textBoxLocalDir.Text;
					else
						fbd.SelectedPath=Environment.SpecialFolder.Desktop.ToString();
				}else{
					fbd.SelectedPath=Environment.SpecialFolder.Desktop.ToString();
				}
				fbd.ShowNewFolderButton=true;
				if(fbd.ShowDialog(this)==DialogResult.OK){
					textBoxLocalDir.Text=fbd.SelectedPath;
					LocalDir=textBoxLocalDir.Text;
				}
			}catch(Exception ex){
				MsgBox.Show(this,ex.Message);
			}
		}
		/// <summary>
		/// The buttons are disabled before the worker starts so that neither the fields nor the
		/// settings can change while DoWork reads them. RunWorkerCompleted enables them again.
		/// </summary>
		private void buttonExecute_Click(System.Object sender,System.EventArgs e){
			try{
				if(buttonConnectTest.Enabled){
					MsgBox.Show(this,"接続テストを実行してください。");
					return;
				}
				if(!CheckInput())
					return;
				labelProgress.Text="バックアップの実行中です......";
				buttonExecute.Enabled=false;
				buttonClear.Enabled=false;
				buttonSet.Enabled=false;
				buttonCancel.Enabled=false;
				buttonApply.Enabled=false;
				// The argument 100 reaches DoWork as e.Argument, but DoWork does not read it.
				bgWorker.RunWorkerAsync(100);
			}catch(Exception ex){
				MsgBox.Show(this,ex.Message);
			}
		}
		/// <summary>
		/// Runs on a worker thread and reads only the fields that CheckInput filled, never the
		/// controls. Each non-empty name gets its own SQLBackUp object, which is exited in finally
		/// whether the backup returned or threw.
		/// </summary>
		private void bgWorker_DoWork(object sender,DoWorkEventArgs e){
			try{
				string ng="";
				string ok="";
				string msg="";
				for(int i=0;i<DBName.Length;i++){
					if(DBName[i]!=""){
						SQLServerTaskCon.SQLBackUp sqlbu=null;
						try{
							sqlbu=new SQLServerTaskCon.SQLBackUp(Server,UserName,Password,DBName[i],Auth);
							if(!sqlbu.DoBackup(RemoteDir,LocalDir,Save,Method))
								ng=ng+"\n"+DBName[i];
							else
								ok=ok+"\n"+DBName[i];
						}catch(Exception ex){
							// A database that threw is listed as failed. msg keeps the message of the
							// last one that threw, and the summary below is put after it.
							ng=ng+"\n"+DBName[i];
							msg=ex.Message;
						}finally{
							if(sqlbu!=null)
								sqlbu.Exit();
						}
					}
				}
				// Builds the summary from the failure list first and the success list second. For
				// "a,b" where a returns false and b succeeds, the text names a as failed, then b
				// as succeeded. If a had thrown, its exception message would come first.
				if(ng!="")
					msg=(msg!=""?msg+"\n\n":"")+"データベース:\n"+ng+"\n\nのバックアップに失敗しました。";
				if(ok!=""){
					if(msg!="")
						msg=msg+"\nデータベース:\n"+ok+"\n\nのバックアップに成功しました。";
					else
						msg="データベース:\n"+ok+"\n\nのバックアップに成功しました。";
				}
				// RunWorkerCompleted reads this value back on the UI thread and shows it.
				e.Result=msg;
			}catch{
				throw;
			}
		}
		private void bgWorker_ProgressChanged(System.Object sender,System.ComponentModel.ProgressChangedEventArgs e){
		}
		private void bgWorker_RunWorkerCompleted(System.Object sender,System.ComponentModel.RunWorkerCompletedEventArgs e){
			labelProgress.Text="";
			MsgBox.Show(this,e.Result.ToString());
			buttonExecute.Enabled=true;
			buttonClear.Enabled=true;
			buttonSet.Enabled=true;
			buttonCancel.Enabled=true;
			buttonApply.Enabled=true;
		}
		/// <summary>
		/// Switches which credential boxes are visible and updates Auth at once. An empty Windows
		/// user name box is prefilled with the current logon name, so switching to Windows mode
		/// shows a ready name.
		/// </summary>
		private void radioButtonSQL_CheckedChanged(object sender,EventArgs e){
			if(radioButtonSQL.Checked){
				textBoxUserNameSQL.Visible=true;
				textBoxPasswordSQL.Visible=true;
				textBoxUserNameWin.Visible=false;
				textBoxPasswordWin.Visible=false;
				Auth=0;
			}else{
				textBoxUserNameSQL.Visible=false;
				textBoxPasswordSQL.Visible=false;
				textBoxUserNameWin.Visible=true;
				textBoxPasswordWin.Visible=true;
				Auth=1;
			}
			if(textBoxUserNameWin.Text==""){
				textBoxUserNameWin.Text=Environment.UserName;
				WinUserName=Environment.UserName;
			}
		}
		/// <summary>
		/// Tests a server in two stages: DoPing on Search first, then a real SqlConnection opened
		/// and closed with a 5-second timeout. It returns false at the first stage that fails. Both
		/// tabs' progress labels are set, since either tab may call it, and they are cleared on
		/// every exit path.
		/// </summary>
		private bool CheckConnect(string _Server,string _DBName,string _UserName,string _Password,int _Auth){
			try{
				labelProgress.Text="SMOを使って接続しています....";
				labelProgress2.Text="SMOを使って接続しています....";
				SQLServerTaskCon.Search _Search=new SQLServerTaskCon.Search();
				if(!_Search.DoPing(_Server,_UserName,_Password,_Auth)){
					labelProgress.Text="";
					labelProgress2.Text="";
					return false;
				}
				try{
					labelProgress.Text="SQLConnectionを使って接続しています....";
					labelProgress2.Text="SQLConnectionを使って接続しています....";
					// For SQL authentication the given user name and password go into the
					// connection string. The null coalescing keeps null arguments out of the
					// builder.
					if(_Auth==0){
						System.Data.SqlClient.SqlConnectionStringBuilder csb=new System.Data.SqlClient.SqlConnectionStringBuilder();
						csb.DataSource=_Server??"";
						csb.InitialCatalog=_DBName??"";
						csb.UserID=_UserName??"";
						csb.Password=_Password??"";
						csb.ConnectTimeout=5;
						System.Data.SqlClient.SqlConnection SQLCN=new System.Data.SqlClient.SqlConnection(csb.ConnectionString);
						SQLCN.Open();
						SQLCN.Close();
					}
					// Windows authentication uses integrated security, so the connection runs as
					// the process account and _UserName and _Password are not used. An _Auth other
					// than 0 or 1 skips this stage and still reports success.
					if(_Auth==1){
						System.Data.SqlClient.SqlConnectionStringBuilder csb=new System.Data.SqlClient.SqlConnectionStringBuilder();
						csb.DataSource=_Server??"";
						csb.InitialCatalog=_DBName??"";
						csb.IntegratedSecurity=true;
						csb.ConnectTimeout=5;
						System.Data.SqlClient.SqlConnection SQLCN=new System.Data.SqlClient.SqlConnection(csb.ConnectionString);
						SQLCN.Open();
						SQLCN.Close();
					}
				}catch(Exception e){
					labelProgress.Text="";
					labelProgress2.Text="";
					MsgBox.Show(this,e.Message);
					return false;
				}
				labelProgress.Text="";
				labelProgress2.Text="";
				MsgBox.Show(this,_DBName+"に接続しました。");
				return true;
			}catch(Exception e){
				labelProgress.Text="";
				labelProgress2.Text="";
				MsgBox.Show(this,e.Message);
				return false;
			}
		}
		/// <summary>
		/// Requires both the source and the target connection tests to be done. CheckInput takes
		/// the copy branch only when radioButtonBackUp is unchecked.
		/// </summary>
		private void buttonExecuteCopy_Click(object sender,EventArgs e){
			try{
				if(btnCopyFromTest.Enabled){
					MsgBox.Show(this,"コピー元の接続テストを実行してください。");
					return;
				}
				if(btnCopyToTest.Enabled){
					MsgBox.Show(this,"コピー先の接続テストを実行してください。");
					return;
				}
				if(!CheckInput())
					return;
				labelProgress2.Text="コピーの実行中です......";
				buttonExecuteCopy.Enabled=false;
				buttonClearCopy.Enabled=false;
				buttonSet.Enabled=false;
				buttonCancel.Enabled=false;
				buttonApply.Enabled=false;
				bgWorker2.RunWorkerAsync(100);
			}catch(Exception ex){
				MsgBox.Show(this,ex.Message);
			}
		}
		/// <summary>
		/// Same loop shape as bgWorker_DoWork. Each non-empty source name gets a new DBCopy,
		/// connected with its positional target name DBNameTo[i] and the shared folders, and that
		/// DBCopy is exited in finally.
		/// </summary>
		private void bgWorker2_DoWork(object sender,DoWorkEventArgs e){
			try{
				string ng="";
				string ok="";
				string msg="";
				for(int i=0;i<DBNameFrom.Length;i++){
					if(DBNameFrom[i]!=""){
						SQLServerTaskCon.DBCopy dbc=null;
						try{
							dbc=new SQLServerTaskCon.DBCopy();
							dbc.Connect(ServerFrom,UserNameFrom,PasswordFrom,DBNameFrom[i],RemoteDirFrom,AuthFrom,ServerTo,UserNameTo,PasswordTo,DBNameTo[i],RemoteDirTo,AuthTo,LocalDirCopy);
							if(!dbc.DoCopy())
								ng=ng+"\n"+DBNameFrom[i];
							else
								ok=ok+"\n"+DBNameFrom[i];
						}catch(Exception ex){
							// 例外の出たデータベースも失敗に数え、その文の後ろにまとめを付ける
							ng=ng+"\n"+DBNameFrom[i];
							msg=ex.Message;
						}finally{
							if(dbc!=null)
								dbc.Exit();
						}
					}
				}
				// Same message layout as the backup summary, with failures listed before successes
				// and any last exception message in front.
				if(ng!="")
					msg=(msg!=""?msg+"\n\n":"")+"データベース:\n"+ng+"\n\nのコピーに失敗しました。";
				if(ok!=""){
					if(msg!="")
						msg=msg+"\nデータベース:\n"+ok+"\n\nのコピーに成功しました。";
					else
						msg="データベース:\n"+ok+"\n\nのコピーに成功しました。";
				}
				e.Result=msg;
			}catch(Exception ex){
				throw ex;
			}
		}
		private void bgWorker2_ProgressChanged(System.Object sender,System.ComponentModel.ProgressChangedEventArgs e){
		}
		private void bgWorker2_RunWorkerCompleted(System.Object sender,System.ComponentModel.RunWorkerCompletedEventArgs e){
			labelProgress2.Text="";
			MsgBox.Show(this,e.Result.ToString());
			buttonExecuteCopy.Enabled=true;
			buttonClearCopy.Enabled=true;
			buttonSet.Enabled=true;
			buttonCancel.Enabled=true;
			buttonApply.Enabled=true;
		}
		/// <summary>
		/// Source-side counterpart of radioButtonSQL_CheckedChanged. It sets AuthFrom and prefills
		/// the source Windows user name when that box is empty.
		/// </summary>
		private void radioButtonSQLFrom_CheckedChanged(object sender,EventArgs e){
			if(radioButtonSQLFrom.Checked){
				textBoxUserNameFromSQL.Visible=true;
				textBoxPasswordFromSQL.Visible=true;
				textBoxUserNameFromWin.Visible=false;
				textBoxPasswordFromWin.Visible=false;
				AuthFrom=0;
			}else{
				textBoxUserNameFromSQL.Visible=false;
				textBoxPasswordFromSQL.Visible=false;
				textBoxUserNameFromWin.Visible=true;
				textBoxPasswordFromWin.Visible=true;
				AuthFrom=1;
			}
			if(textBoxUserNameFromWin.Text==""){
				textBoxUserNameFromWin.Text=Environment.UserName;
				WinUserNameFrom=Environment.UserName;
			}
		}
		/// <summary>
		/// Target-side counterpart. It sets AuthTo and prefills the target Windows user name when
		/// that box is empty.
		/// </summary>
		private void radioButtonSQLTo_CheckedChanged(object sender,EventArgs e){
			if(radioButtonSQLTo.Checked){
				textBoxUserNameToSQL.Visible=true;
				textBoxPasswordToSQL.Visible=true;
				textBoxUserNameToWin.Visible=false;
				textBoxPasswordToWin.Visible=false;
				AuthTo=0;
			}else{
				textBoxUserNameToSQL.Visible=false;
				textBoxPasswordToSQL.Visible=false;
				textBoxUserNameToWin.Visible=true;
				textBoxPasswordToWin.Visible=true;
				AuthTo=1;
			}
			if(textBoxUserNameToWin.Text==""){
				textBoxUserNameToWin.Text=Environment.UserName;
				WinUserNameTo=Environment.UserName;
			}
		}
		private void radioButtonWindows_CheckedChanged(object sender,EventArgs e){
		}
		private void radioButtonWindowsFrom_CheckedChanged(object sender,EventArgs e){
		}
		private void radioButtonWindowsTo_CheckedChanged(object sender,EventArgs e){
		}
	}
}
