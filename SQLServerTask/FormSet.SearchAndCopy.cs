/*
 * Holds the form's handlers for finding SQL Server instances and checking copy settings. Three
 * buttons run the same search and list the server names it finds in one shared context menu. Each
 * writes a mode tag into the menu's Text, and the menu's ItemClicked handler reads that tag to
 * choose which server text box gets the clicked name. The copy source and target test buttons
 * check input and connection, then disable themselves. The remote folder handlers refuse to run
 * while the matching test button is still enabled. The remaining handlers pick a local folder,
 * lock or unlock a database name box and reset the copy fields.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SQLServerTaskCon;

namespace SQLServerTask
{
	public partial class FormSet : System.Windows.Forms.Form
	{
		//検索
		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The cursor position is read once, so the placeholder menu and the result menu
				// open at the same spot even if the mouse moves during the search.
				Point p = Cursor.Position;
				contextMenuStrip1.Items.Clear();
				// The placeholder menu is shown while transparent and then made opaque, and
				// DoEvents lets it paint before DoSearch blocks the UI thread. Meanwhile the tag
				// is NotFound, so a click on the placeholder matches no case in the ItemClicked
				// handler.
				contextMenuStrip1.Opacity=0;
				contextMenuStrip1.Items.Add(new ToolStripMenuItem("検索中です......."));
				contextMenuStrip1.Text = "NotFound";					
				contextMenuStrip1.Show(this,this.PointToClient(p));
				contextMenuStrip1.Opacity=100;
				Application.DoEvents();
				Search aSearch = new Search();
				// A null result takes the not-found branch. A non-null empty list still takes the
				// first branch and leaves an empty menu tagged BackUp. Each element is cast to
				// string, so a non-string element throws and the catch shows the message.
				ArrayList retSearch = aSearch.DoSearch();
				ToolStripMenuItem opServerName;
				if(retSearch != null)
				{
					contextMenuStrip1.Items.Clear();
					for(int i=0;i<retSearch.Count;i++)
					{
						opServerName = new ToolStripMenuItem((string)retSearch[i]);
						contextMenuStrip1.Items.Add(opServerName);
					}
					// Text acts as the mode tag that contextMenuStrip1_ItemClicked reads; BackUp
					// routes a click to textBoxServer.
					contextMenuStrip1.Text = "BackUp";
					contextMenuStrip1.Refresh();
					contextMenuStrip1.Show(this,this.PointToClient(p));
				}
				else
				{
					contextMenuStrip1.Items.Clear();		
					opServerName = new ToolStripMenuItem("見つかりませんでした。");
					contextMenuStrip1.Items.Add(opServerName);
					// NotFound matches no case in ItemClicked, so clicking this message item
					// changes no text box.
					contextMenuStrip1.Text = "NotFound";
					contextMenuStrip1.Refresh();
					contextMenuStrip1.Show(this,this.PointToClient(p));
				}
			}
			catch(Exception ex)
			{
				MsgBox.Show(this,ex.Message);
			}
		}
		/// <summary>
		/// Works like btnSearch_Click except for the tag CopyFrom, which sends the picked name to
		/// textBoxServerFrom. In the found branch the menu is refreshed and shown both inside the
		/// if and again after it.
		/// </summary>
		private void btnCopyFromSet_Click(object sender, System.EventArgs e)
		{
			try
			{
				Point p = Cursor.Position;
				contextMenuStrip1.Items.Clear();
				contextMenuStrip1.Opacity=0;
				contextMenuStrip1.Items.Add(new ToolStripMenuItem("検索中です......."));
				contextMenuStrip1.Text = "NotFound";										
				contextMenuStrip1.Show(this,this.PointToClient(p));
				contextMenuStrip1.Opacity=100;
				Application.DoEvents();				
				Search aSearch = new Search();
				ArrayList retSearch = aSearch.DoSearch();
				ToolStripMenuItem opServerName;
				if(retSearch != null)
				{
					contextMenuStrip1.Items.Clear();
					for(int i=0;i<retSearch.Count;i++)
					{
						opServerName = new ToolStripMenuItem((string)retSearch[i]);
						contextMenuStrip1.Items.Add(opServerName);
					}
					contextMenuStrip1.Text = "CopyFrom";
					contextMenuStrip1.Refresh();
					contextMenuStrip1.Show(this,this.PointToClient(p));
				}
				else
				{
					contextMenuStrip1.Items.Clear();		
					opServerName = new ToolStripMenuItem("見つかりませんでした。");
					contextMenuStrip1.Items.Add(opServerName);
					contextMenuStrip1.Text = "NotFound";					
				}
				// This shared tail is the only Show call for the not-found branch.
				contextMenuStrip1.Refresh();
				contextMenuStrip1.Show(this,this.PointToClient(p));
			}
			catch(Exception ex)
			{
				MsgBox.Show(this,ex.Message);
			}
		}
		/// <summary>
		/// Works like btnSearch_Click except for the tag CopyTo, which sends the picked name to
		/// textBoxServerTo.
		/// </summary>
		private void btnCopyToSet_Click(object sender, System.EventArgs e)
		{
			try
			{
				Point p = Cursor.Position;
				contextMenuStrip1.Items.Clear();
				contextMenuStrip1.Opacity=0;
				contextMenuStrip1.Items.Add(new ToolStripMenuItem("検索中です......."));
				contextMenuStrip1.Text = "NotFound";										
				contextMenuStrip1.Show(this,this.PointToClient(p));
				contextMenuStrip1.Opacity=100;
				Application.DoEvents();							
				Search aSearch = new Search();
				ArrayList retSearch = aSearch.DoSearch();
				ToolStripMenuItem opServerName;
				if(retSearch != null)
				{
					contextMenuStrip1.Items.Clear();
					for(int i=0;i<retSearch.Count;i++)
					{
						opServerName = new ToolStripMenuItem((string)retSearch[i]);
						contextMenuStrip1.Items.Add(opServerName);
					}
					contextMenuStrip1.Text = "CopyTo";
					contextMenuStrip1.Refresh();
					contextMenuStrip1.Show(this,this.PointToClient(p));
				}
				else
				{
					contextMenuStrip1.Items.Clear();		
					opServerName = new ToolStripMenuItem("見つかりませんでした。");
					contextMenuStrip1.Items.Add(opServerName);
					contextMenuStrip1.Text = "NotFound";					
				}
				contextMenuStrip1.Refresh();
				contextMenuStrip1.Show(this,this.PointToClient(p));
			}
			catch(Exception ex)
			{
				MsgBox.Show(this,ex.Message);
			}
		}

		/// <summary>
		/// The tag from the most recent search picks the target box. For example, after
		/// btnCopyToSet_Click lists SRV1, clicking it sets textBoxServerTo to SRV1.
		/// </summary>
		private void contextMenuStrip1_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			switch(contextMenuStrip1.Text)
			{
				case "BackUp":
					textBoxServer.Text = e.ClickedItem.Text;
					break;					
				case "CopyFrom":
					textBoxServerFrom.Text = e.ClickedItem.Text; 
					break;
				case "CopyTo":
					textBoxServerTo.Text = e.ClickedItem.Text;
					break;
			}			
		}

		private void btnCopyFromTest_Click(object sender, System.EventArgs e)
		{
			try
			{			
				//FormからSQLへ接続確認
				if(CheckInputCopyFromAccount() == false) 
				{
					return;
				}
				// The source test connects to the first entry of DBNameFrom. On failure it returns
				// and the button stays enabled.
				if(CheckConnect(ServerFrom,DBNameFrom[0],UserNameFrom,PasswordFrom,AuthFrom)==false) return;
				// The disabled button is the flag btnRemoteDirFrom_Click checks before it will
				// test a folder.
				btnCopyFromTest.Enabled = false;
			}
			catch(Exception ex)
			{
				MsgBox.Show(this,ex.Message);
			}
		}

		private void btnCopyToTest_Click(object sender, System.EventArgs e)
		{
			try
			{
				//宛先DB情報チェック
				if(CheckInputCopyToAccount()==false)
				{
					return;
				}
				// The target test connects to master instead of a named database, and
				// btnRemoteDirTo_Click uses the same connection values.
				if(CheckConnect(ServerTo,"master",UserNameTo,PasswordTo,AuthTo)==false) return;				
				btnCopyToTest.Enabled = false;
			}		
			catch(Exception ex)
			{
				MsgBox.Show(this,ex.Message);
			}
		}

		private void comboBoxDBNamesTo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Indices 0 to 2 lock the free-text database name box and 3 to 5 unlock it. Any other
			// index, such as -1, leaves its state as it was.
			switch(comboBoxDBNamesTo.SelectedIndex)
			{
				case 0:
				case 1:
				case 2:
					textBoxDBNamesTo.Enabled = false;
					break;
				case 3:
				case 4:
				case 5:
					textBoxDBNamesTo.Enabled = true;
					break;
			}
		}

	
		private void btnRemoteDirFrom_Click(object sender, System.EventArgs e)
		{
			try
			{
				string retErrorDir =  "";
				string retOKDir = "";
				// An enabled test button means the source connection test has not succeeded, so
				// nothing is checked.
				if(btnCopyFromTest.Enabled == true)
				{
					MsgBox.Show(this,"接続テストを実行してください。");
					return;
				}
				if(CheckInputRemoteDirFrom()==false) return;	
				if(CheckInputCopyFromAccount()==false) return;	
				
				// An empty first database name stops here, before any connection is opened.
				if(DBNameFrom[0] != "")
				{				
					SQLBackUp aSQLConnect = new SQLBackUp(ServerFrom,UserNameFrom,PasswordFrom,DBNameFrom[0],AuthFrom);
					try
					{
						// The boolean from CheckDir decides which of the two strings receives the
						// folder.
						if(aSQLConnect.CheckDir(RemoteDirFrom) == false)
						{
							retErrorDir	= retErrorDir +"\n" + RemoteDirFrom;
						}
						else
						{
							retOKDir = retOKDir +"\n" + RemoteDirFrom;							
						}						
					}
					finally
					{
						// Exit also runs when CheckDir throws.
						aSQLConnect.Exit();
					}

				}
				else
				{
					MsgBox.Show(this,"データベース名を確認してください。");
					return;	
				}
				
				// Only one folder is checked, so when CheckDir returns, exactly one string is
				// non-empty and the message has a single failure or success section.
				string aMsg = "";
				if(retErrorDir !="")
				{
					aMsg = aMsg + "フォルダ:\n" + retErrorDir + "\n\nの接続に失敗しました。";
				}
				if(retOKDir !="")
				{
					// This join adds a blank-line separator between the two sections when both
					// strings are filled.
					if(aMsg!="")
					{
						aMsg = aMsg + "\n\nフォルダ:\n" + retOKDir + "\n\nの接続に成功しました。";
					}
					else
					{
						aMsg = aMsg+ "フォルダ:\n" + retOKDir + "\n\nの接続に成功しました。";
					}
				}					
				MsgBox.Show(this,aMsg);	

			}		
			catch(Exception ex)
			{
				MsgBox.Show(this,ex.Message);
			}
		}

		private void btnLocalDirCopy_Click(object sender, System.EventArgs e)
		{
			try
			{
				FolderBrowserDialog dlog = new FolderBrowserDialog();
				dlog.Description = "フォルダを指定してください。";
				dlog.RootFolder = Environment.SpecialFolder.Desktop;
				// The current text is preselected only when that directory exists; otherwise
				// Desktop is used.
				if(textBoxLocalDirCopy.Text!="")
				{
					if(System.IO.Directory.Exists(textBoxLocalDirCopy.Text))
					{
						dlog.SelectedPath = textBoxLocalDirCopy.Text;
					}
					else
					{
						dlog.SelectedPath = Environment.SpecialFolder.Desktop.ToString();
					}
				}
				else
				{
					dlog.SelectedPath = Environment.SpecialFolder.Desktop.ToString();
				}

				dlog.ShowNewFolderButton = true;

				// LocalDirCopy changes only on OK, so Cancel keeps the old text and the old field
				// value.
				if(dlog.ShowDialog(this) == DialogResult.OK)
				{
					textBoxLocalDirCopy.Text = dlog.SelectedPath;
					LocalDirCopy = textBoxLocalDirCopy.Text;
				}
			}
			catch(Exception ex)
			{
				MsgBox.Show(this,ex.Message);
			}
		}

		private void btnRemoteDirTo_Click(object sender, System.EventArgs e)
		{
			try
			{
				string retErrorDir =  "";
				string retOKDir = "";
				// Same guard as the source side: the target connection test must have disabled its
				// button first.
				if(btnCopyToTest.Enabled == true)
				{
					MsgBox.Show(this,"接続テストを実行してください。");
					return;
				}
				if(CheckInputRemoteDirTo()==false) return;	
				if(CheckInputCopyToAccount()==false) return;	
				
				SQLBackUp aSQLConnect = new SQLBackUp(ServerTo,UserNameTo,PasswordTo,"master",AuthTo);
				try
				{
					if(aSQLConnect.CheckDir(RemoteDirTo) == false)
					{
						retErrorDir	= retErrorDir +"\n" + RemoteDirTo;
					}
					else
					{
						retOKDir = retOKDir +"\n" + RemoteDirTo;							
					}						
				}
				finally
				{
					// Exit runs whether CheckDir returns or throws.
					aSQLConnect.Exit();
				}

				
				string aMsg = "";
				if(retErrorDir !="")
				{
					aMsg = aMsg + "フォルダ:\n" + retErrorDir + "\n\nの接続に失敗しました。";
				}
				if(retOKDir !="")
				{
					if(aMsg!="")
					{
						aMsg = aMsg + "\n\nフォルダ:\n" + retOKDir + "\n\nの接続に成功しました。";
					}
					else
					{
						aMsg = aMsg+ "フォルダ:\n" + retOKDir + "\n\nの接続に成功しました。";
					}
				}					
				MsgBox.Show(this,aMsg);	

			}		
			catch(Exception ex)
			{
				MsgBox.Show(this,ex.Message);
			}
		}

		private void buttonClearCopy_Click(object sender, System.EventArgs e)
		{
			this.textBoxServerFrom.Text = "";
			this.textBoxServerTo.Text = "";				
			this.textBoxUserNameFromSQL.Text = "";
			this.textBoxPasswordFromSQL.Text = "";
			this.textBoxPasswordFromWin.Text = "";
			this.textBoxUserNameToSQL.Text = "";
			this.textBoxPasswordToSQL.Text = "";
			this.textBoxPasswordToWin.Text = "";
			this.textBoxDBNamesFrom.Text = "";
			this.textBoxDBNamesTo.Text = "";	
			// Index 2 falls in the 0 to 2 range, so if the index changes, SelectedIndexChanged
			// locks textBoxDBNamesTo. If it was already 2, the event does not fire.
			this.comboBoxDBNamesTo.SelectedIndex = 2;
			// The folder boxes reset to C:\ instead of empty. Only the text box changes here; the
			// LocalDirCopy field keeps its value.
			this.textBoxRemoteDirFrom.Text = @"C:\";
			this.textBoxRemoteDirTo.Text = @"C:\";
			this.textBoxLocalDirCopy.Text =  @"C:\";					
		}

		/// <summary>
		/// Designer components are released only on explicit disposal, and base.Dispose runs in
		/// both cases.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
	}
}
