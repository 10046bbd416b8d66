using System;
using System.Drawing;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.IO;
using System.Data.SqlClient;
using TaskScheduler;

namespace SQLServerTask
{
	public partial class FormSet : System.Windows.Forms.Form
	{
		private int _Unit = 0;
		private string _TaskName = "";
		private TaskScheduler.MonthsOfTheYear _MOY = 0;
		private char[] invalidFolderNameChars = Path.GetInvalidPathChars();
		private char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
		/// <summary>
		/// Static, so TargetDate holds the same value across every FormSet instance.
		/// </summary>
		private static DateTime _TargetDate;
		private int _Method = 0;
		private int _timeout = 30;
		private string _Server = "";
		private string _UserName = "";
		private string _Password = "";
		private string _CryptoPassword = "";
		private string _DBNames = "";
		private string[] _DBName;
		private string _RemoteDir = @"C:\";
		private string _LocalDir = @"C:\";
		private int _Save = 0;
		private int _Auth = 0;
		private string _ServerFrom = "";
		private string _UserNameFrom = "";
		private string _PasswordFrom = "";
		private string _CryptoPasswordFrom = "";
		private string _DBNamesFrom = "";
		private string[] _DBNameFrom;
		private string _RemoteDirFrom = @"C:\";
		private int _AuthFrom = 0;
		private string _ServerTo = "";
		private string _UserNameTo = "";
		private string _PasswordTo = "";
		private string _CryptoPasswordTo = "";
		private int _DBNamesToPattern = 2;
		private string _DBNamesTo = "";
		private string[] _DBNameTo;
		private string _RemoteDirTo = @"C:\";
		private int _AuthTo = 0;
		private string _LocalDirCopy = @"C:\";
		private string SQLUserName = "";
		private string SQLPassword = "";
		private string WinUserName = System.Environment.UserName;
		private string WinPassword = "";
		private string SQLUserNameTo = "";
		private string SQLPasswordTo = "";
		private string WinUserNameTo = System.Environment.UserName;
		private string WinPasswordTo = "";
		private string SQLUserNameFrom = "";
		private string SQLPasswordFrom = "";
		private string WinUserNameFrom = System.Environment.UserName;
		private string WinPasswordFrom = "";
		private System.Windows.Forms.Button buttonSet;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.ComboBox comboBoxMethod;
		private System.Windows.Forms.ComboBox comboBoxTrigger;
		private System.Windows.Forms.Button btnCreateTrigger;
		private System.Windows.Forms.Button btnDeleteTrigger;
		private System.Windows.Forms.TextBox textBoxTaskName;
		private System.Windows.Forms.Label labelTaskName;
		private System.Windows.Forms.Button buttonApply;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.GroupBox groupBoxAuth;
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.TextBox textBoxPasswordSQL;
		private System.Windows.Forms.Label labelUserName;
		private System.Windows.Forms.TextBox textBoxUserNameSQL;
		private System.Windows.Forms.RadioButton radioButtonSQL;
		private System.Windows.Forms.RadioButton radioButtonWindows;
		private System.Windows.Forms.ComboBox comboBoxSave;
		private System.Windows.Forms.Label labelSave;
		private System.Windows.Forms.Button buttonExecute;
		private System.Windows.Forms.GroupBox WorkingDirectory;
		private System.Windows.Forms.Button btnLocalDir;
		private System.Windows.Forms.Button btnRemoteDir;
		private System.Windows.Forms.Label labelLocalDir;
		private System.Windows.Forms.TextBox textBoxLocalDir;
		private System.Windows.Forms.Label labelRemoteDir;
		private System.Windows.Forms.TextBox textBoxRemoteDir;
		private System.Windows.Forms.Button buttonClear;
		private System.Windows.Forms.Button buttonConnectTest;
		private System.Windows.Forms.Label labelDBName;
		private System.Windows.Forms.TextBox textBoxDBNames;
		private System.Windows.Forms.Label labelServer;
		private System.Windows.Forms.TextBox textBoxServer;
		private System.Windows.Forms.GroupBox groupBoxDaily;
		private System.Windows.Forms.NumericUpDown numericUpDownDaily;
		private System.Windows.Forms.Label labelDaily02;
		private System.Windows.Forms.Label labelDaily01;
		private System.Windows.Forms.GroupBox groupBoxMonthly;
		private System.Windows.Forms.Button buttonMonthlySelect;
		private System.Windows.Forms.ComboBox comboBoxMonthlyInterval02;
		private System.Windows.Forms.ComboBox comboBoxMonthlyInterval01;
		private System.Windows.Forms.RadioButton radioButtonMonthlyInterval;
		private System.Windows.Forms.RadioButton radioButtonMonthlyDay;
		private System.Windows.Forms.NumericUpDown numericUpDownMonthly;
		private System.Windows.Forms.Label labelMonthly02;
		private System.Windows.Forms.GroupBox groupBoxWeekly;
		private System.Windows.Forms.CheckBox checkBoxSunday;
		private System.Windows.Forms.CheckBox checkBoxSaturday;
		private System.Windows.Forms.CheckBox checkBoxFriday;
		private System.Windows.Forms.CheckBox checkBoxThursday;
		private System.Windows.Forms.CheckBox checkBoxWednesday;
		private System.Windows.Forms.CheckBox checkBoxTuesday;
		private System.Windows.Forms.CheckBox checkBoxMonday;
		private System.Windows.Forms.NumericUpDown numericUpDownWeekly;
		private System.Windows.Forms.Label labelWeekly02;
		private System.Windows.Forms.Label labelWeekly01;
		private System.Windows.Forms.GroupBox groupBoxAtOnce;
		private System.Windows.Forms.Label labelAtOnce01;
		private System.Windows.Forms.DateTimePicker dateTimePickerDate;
		private System.Windows.Forms.GroupBox EventTime;
		private System.Windows.Forms.Button btnMinutesTo00;
		private System.Windows.Forms.Button btn12HoursMinus;
		private System.Windows.Forms.Button btn5MinutesMinus;
		private System.Windows.Forms.Button btn1HourMinus;
		private System.Windows.Forms.Button btn30MinutesMinus;
		private System.Windows.Forms.Button btnMinutesTo0;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.Button btn12Hours;
		private System.Windows.Forms.Button btn5Minutes;
		private System.Windows.Forms.Button btn1Hour;
		private System.Windows.Forms.Button btn30Minutes;
		private System.Windows.Forms.DateTimePicker dateTimePickerTime;
		private System.ComponentModel.BackgroundWorker bgWorker;
		private System.Windows.Forms.Label labelProgress;
		private System.Windows.Forms.GroupBox groupBoxBackUp;
		private System.Windows.Forms.GroupBox groupBoxCopy;
		private System.Windows.Forms.TextBox textBoxServerFrom;
		private System.Windows.Forms.Label labelServerFrom;
		private System.Windows.Forms.GroupBox groupBoxAuthFrom;
		private System.Windows.Forms.Label labelPasswordFrom;
		private System.Windows.Forms.TextBox textBoxPasswordFromSQL;
		private System.Windows.Forms.Label labelUserNameFrom;
		private System.Windows.Forms.TextBox textBoxUserNameFromSQL;
		private System.Windows.Forms.RadioButton radioButtonSQLFrom;
		private System.Windows.Forms.RadioButton radioButtonWindowsFrom;
		private System.Windows.Forms.Label labelDBNameFrom;
		private System.Windows.Forms.TextBox textBoxDBNamesFrom;
		private System.Windows.Forms.TextBox textBoxServerTo;
		private System.Windows.Forms.Label labelServerTo;
		private System.Windows.Forms.GroupBox groupBoxAuthTo;
		private System.Windows.Forms.Label labelPasswordTo;
		private System.Windows.Forms.TextBox textBoxPasswordToSQL;
		private System.Windows.Forms.Label labelUserNameTo;
		private System.Windows.Forms.TextBox textBoxUserNameToSQL;
		private System.Windows.Forms.RadioButton radioButtonSQLTo;
		private System.Windows.Forms.RadioButton radioButtonWindowsTo;
		private System.Windows.Forms.Label labelDBNameTo;
		private System.Windows.Forms.TextBox textBoxDBNamesTo;
		private System.Windows.Forms.Button buttonExecuteCopy;
		private System.Windows.Forms.Button btnCopyToTest;
		private System.Windows.Forms.Button btnCopyToSet;
		private System.Windows.Forms.Button btnCopyFromTest;
		private System.Windows.Forms.Button btnCopyFromSet;
		private System.Windows.Forms.GroupBox groupBoxBackUpOrCopy;
		private System.Windows.Forms.RadioButton radioButtonCopy;
		private System.Windows.Forms.RadioButton radioButtonBackUp;
		private System.ComponentModel.BackgroundWorker bgWorker2;
		private System.Windows.Forms.Label labelProgress2;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.ComboBox comboBoxDBNamesTo;
		private System.Windows.Forms.TextBox textBoxPasswordWin;
		private System.Windows.Forms.TextBox textBoxUserNameWin;
		private System.Windows.Forms.TextBox textBoxPasswordFromWin;
		private System.Windows.Forms.TextBox textBoxUserNameFromWin;
		private System.Windows.Forms.TextBox textBoxPasswordToWin;
		private System.Windows.Forms.TextBox textBoxUserNameToWin;
		private System.Windows.Forms.Label labelLine1;
		private System.Windows.Forms.GroupBox groupBox2GB;
		private System.Windows.Forms.RadioButton radioButtonFileStream;
		private System.Windows.Forms.RadioButton radioButtonDivide;
		private System.Windows.Forms.RadioButton radioButtonNon;
		private System.Windows.Forms.Button btnRemoteDirTo;
		private System.Windows.Forms.Label labelRemoteDirTo;
		private System.Windows.Forms.TextBox textBoxRemoteDirTo;
		private System.Windows.Forms.Button btnRemoteDirFrom;
		private System.Windows.Forms.Label labelRemoteDirFrom;
		private System.Windows.Forms.TextBox textBoxRemoteDirFrom;
		private System.Windows.Forms.Button btnLocalDirCopy;
		private System.Windows.Forms.Label labelLocalDirCopy;
		private System.Windows.Forms.TextBox textBoxLocalDirCopy;
		private System.Windows.Forms.Label labelLine2;
		private System.Windows.Forms.Button buttonClearCopy;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Static, so shared by all forms. The constructor replaces it each time a FormSet is
		/// created.
		/// </summary>
		private static ScheduledTasks _ScheduledTasks;
		private static Task _Task;
		private static Trigger _Trigger;
		private static TriggerList _TriggerList;
		private static bool _TriggerEnable;
		private static bool _TargetDateEnable;
		public int Method { get { return this._Method; } set { this._Method = value; } }
		public int TimeOut { get { return this._timeout; } set { this._timeout = value; } }
		public string Server { get { return this._Server; } set { this._Server = value; } }
		public string UserName { get { return this._UserName; } set { this._UserName = value; } }

		public string Password
		{
			get { return this._Password; }
			set
			{
				this._Password = value;
				SQLServerTaskCon.CryptoValue objCrypto = new SQLServerTaskCon.CryptoValue();
				// Setting Password also refreshes CryptoPassword, whose setter decrypts back into
				// Password. The pair settles once the encrypted and decrypted forms agree, so both
				// stay in step whichever one is assigned first.
				if (this.CryptoPassword != objCrypto.EncryptString(value, "CRYPTO_KEY_PLACEHOLDER")){
					// Only assigned when the stored cipher text differs, which stops the two
					// setters from calling each other without end.
					this.CryptoPassword = objCrypto.EncryptString(value, "CRYPTO_KEY_PLACEHOLDER");
				}
			}
		}
	
		/// <summary>
		/// Stored form of Password. Assigning it decrypts into Password, so loading a saved setting
		/// fills in the plain password too.
		/// </summary>
		public string CryptoPassword
		{
			get { return this._CryptoPassword; }
			set
			{
				this._CryptoPassword = value;
				SQLServerTaskCon.CryptoValue objCrypto = new SQLServerTaskCon.CryptoValue();
				// Password is only written back when the decrypted text differs, which ends the
				// round trip between the two setters.
				if (this.Password != objCrypto.DecryptString(value, "CRYPTO_KEY_PLACEHOLDER")){
					this.Password = objCrypto.DecryptString(value, "CRYPTO_KEY_PLACEHOLDER");
				}
			}
		}

		public string DBNames { get { return this._DBNames; } set { this._DBNames = value; } }
		
		public string[] DBName { get { return this._DBName; } set { this._DBName = value; } }
		
		/// <summary>
		/// Normalises a folder path so callers can append a file name directly. One leading and one
		/// trailing double quote are removed and a backslash is added if missing. For example
		/// "C:\Work" in quotes becomes C:\Work\. An empty string is kept as empty, meaning no
		/// folder.
		/// </summary>
		public string RemoteDir
		{
			get {return this._RemoteDir;} 
			set
			{
				if (value != "")
				{
					// Removes the quotes that Windows adds around pasted paths that contain
					// spaces.
					if (value.Substring(0, 1) == "\"")
					{
						value = value.Substring(1);
					}
					if (value.Substring(value.Length - 1, 1) == "\"")
					{
						value = value.Substring(0, value.Length - 1);
					}
					// The trailing quote check runs first so that a quoted path ending in a
					// backslash is not given a second one.
					if (value.Substring(value.Length - 1, 1) == "\\")
					{
						this._RemoteDir = value;
					} 
					else 
					{
						this._RemoteDir = value + "\\";
					}
				} 
				else 
				{
					this._RemoteDir = "";
				}
			}
		}
		
		/// <summary>
		/// Same normalisation as RemoteDir: quotes are removed, the path ends with a backslash, and
		/// empty stays empty.
		/// </summary>
		public string LocalDir
		{
			get {return this._LocalDir;} 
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
						this._LocalDir = value;
					} 
					else 
					{
						this._LocalDir = value + "\\";
					}
				} 
				else 
				{
					this._LocalDir = "";
				}
			}
		}
		
		public int Save { get { return this._Save; } set { this._Save = value; } }
		
		public int Auth { get { return this._Auth; } set { this._Auth = value; } }
		
		public string ServerFrom { get { return this._ServerFrom; } set { this._ServerFrom = value; } }
		
		public string UserNameFrom { get { return this._UserNameFrom; } set { this._UserNameFrom = value; } }

		/// <summary>
		/// Same pairing as Password, for the source server of a copy. Either property can be set
		/// and the other follows.
		/// </summary>
		public string PasswordFrom
		{
			get { return this._PasswordFrom; }
			set
			{
				this._PasswordFrom = value;
				SQLServerTaskCon.CryptoValue objCrypto = new SQLServerTaskCon.CryptoValue();
				if (this.CryptoPasswordFrom != objCrypto.EncryptString(value, "CRYPTO_KEY_PLACEHOLDER"))
				{
					this.CryptoPasswordFrom = objCrypto.EncryptString(value, "CRYPTO_KEY_PLACEHOLDER");
				}
			}
		}
	
		/// <summary>
		/// Decrypts into PasswordFrom only when the result differs, so the two setters stop after
		/// one round.
		/// </summary>
		public string CryptoPasswordFrom
		{
			get { return this._CryptoPasswordFrom; }
			set
			{
				this._CryptoPasswordFrom = value;
				SQLServerTaskCon.CryptoValue objCrypto = new SQLServerTaskCon.CryptoValue();
				if (this.PasswordFrom != objCrypto.DecryptString(value, "CRYPTO_KEY_PLACEHOLDER"))
				{
					this.PasswordFrom = objCrypto.DecryptString(value, "CRYPTO_KEY_PLACEHOLDER");
				}
			}
		}

		public string DBNamesFrom { get { return this._DBNamesFrom; } set { this._DBNamesFrom = value; } }
		
		public string[] DBNameFrom { get { return this._DBNameFrom; } set { this._DBNameFrom = value; } }
		
		/// <summary>
		/// Same quote stripping and trailing backslash rule as RemoteDir, for the source server
		/// folder.
		/// </summary>
		public string RemoteDirFrom {
			get {return this._RemoteDirFrom;} 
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
						this._RemoteDirFrom = value;
					} 
					else 
					{
						this._RemoteDirFrom = value + "\\";
					}
				} 
				else 
				{
					this._RemoteDirFrom = "";
				}
			}
		}
		
		public int AuthFrom { get { return this._AuthFrom; } set { this._AuthFrom = value; } }
		
		public string ServerTo { get { return this._ServerTo; } set { this._ServerTo = value; } }
		
		public string UserNameTo { get { return this._UserNameTo; } set { this._UserNameTo = value; } }

		/// <summary>
		/// Same pairing as Password, for the destination server of a copy.
		/// </summary>
		public string PasswordTo {
			get { return this._PasswordTo; }
			set
			{
				this._PasswordTo = value;
				SQLServerTaskCon.CryptoValue objCrypto = new SQLServerTaskCon.CryptoValue();
				if (this.CryptoPasswordTo != objCrypto.EncryptString(value, "CRYPTO_KEY_PLACEHOLDER"))
				{
					this.CryptoPasswordTo = objCrypto.EncryptString(value, "CRYPTO_KEY_PLACEHOLDER");
				}
			}
		}
	
		/// <summary>
		/// Decrypts into PasswordTo only when the result differs, which ends the mutual updates.
		/// </summary>
		public string CryptoPasswordTo
		{
			get { return this._CryptoPasswordTo; }
			set
			{
				this._CryptoPasswordTo = value;
				SQLServerTaskCon.CryptoValue objCrypto = new SQLServerTaskCon.CryptoValue();
				if (this.PasswordTo != objCrypto.DecryptString(value, "CRYPTO_KEY_PLACEHOLDER"))
				{
					this.PasswordTo = objCrypto.DecryptString(value, "CRYPTO_KEY_PLACEHOLDER");
				}
			}
		}

		public int DBNamesToPattern { get { return this._DBNamesToPattern; } set { this._DBNamesToPattern = value; } }
		
		public string DBNamesTo { get { return this._DBNamesTo; } set { this._DBNamesTo = value; } }
		
		public string[] DBNameTo { get { return this._DBNameTo; } set { this._DBNameTo = value; } }
		
		/// <summary>
		/// Same quote stripping and trailing backslash rule as RemoteDir, for the destination
		/// server folder.
		/// </summary>
		public string RemoteDirTo
		{
			get {return this._RemoteDirTo;} 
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
						this._RemoteDirTo = value;
					} 
					else 
					{
						this._RemoteDirTo = value + "\\";
					}
				} 
				else 
				{
					this._RemoteDirTo = "";
				}
			}
		}
		
		public int AuthTo { get { return this._AuthTo; } set { this._AuthTo = value; } }
		
		/// <summary>
		/// Same quote stripping and trailing backslash rule as LocalDir, for the local folder used
		/// by a copy.
		/// </summary>
		public string LocalDirCopy
		{
			get {return this._LocalDirCopy;} 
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
						this._LocalDirCopy = value;
					} 
					else 
					{
						this._LocalDirCopy = value + "\\";
					}
				} 
				else 
				{
					this._LocalDirCopy = "";
				}
			}
		}
		
		public TaskScheduler.MonthsOfTheYear MOY { get { return this._MOY; } set { this._MOY = value; } }
		
		public int Unit { get { return this._Unit; } set { this._Unit = value; } }
		
		public string TaskName { get { return this._TaskName; } set { this._TaskName = value; } }

		/// <summary>
		/// These properties wrap static fields, so every FormSet instance reads and writes the same
		/// task, trigger and scheduler objects. Setting them on one form changes what every other
		/// form sees.
		/// </summary>
		public Task Task { get { return FormSet._Task; } set { FormSet._Task = value; } }
		
		public Trigger Trigger { get { return FormSet._Trigger; } set { FormSet._Trigger = value; } }

		public ScheduledTasks ScheduledTasks { get { return FormSet._ScheduledTasks; } set { FormSet._ScheduledTasks = value; } }
		
		public TriggerList TriggerList { get { return FormSet._TriggerList; } set { FormSet._TriggerList = value; } }
		
		public bool TriggerEnable { get { return FormSet._TriggerEnable; } set { FormSet._TriggerEnable = value; } }

		public DateTime TargetDate { get { return FormSet._TargetDate; } set { FormSet._TargetDate = value; } }
		
		public bool TargetDateEnable { get { return FormSet._TargetDateEnable; } set { FormSet._TargetDateEnable = value; } }
		
		/// <summary>
		/// The scheduler object must exist before the designer code runs, because event handlers
		/// raised while the controls are set up may use it. Any failure is shown to the user
		/// instead of being thrown, which leaves a partly built form.
		/// </summary>
		public FormSet()
		{
			try
			{
				// Created before InitializeComponent so that it is available to handlers fired
				// during control setup.
				this.ScheduledTasks = new ScheduledTasks();
				InitializeComponent();
				this.labelTaskName.Text = "タスク名";
				this.Width = 380;
				this.Height = 706;
				// An empty label with a one pixel height and a single border is drawn as a
				// horizontal divider line.
				this.labelLine1.Text = "";
				labelLine1.AutoSize = false;
				this.labelLine1.Size = new Size(280, 1);
				this.labelLine1.Location = new Point(7, 198);
				this.labelLine1.BorderStyle = BorderStyle.FixedSingle;
				this.labelLine2.Text = "";
				labelLine2.AutoSize = false;
				this.labelLine2.Size = new Size(280, 1);
				this.labelLine2.Location = new Point(7, 242);
				this.labelLine2.BorderStyle = BorderStyle.FixedSingle;
				this.tabControl1.Size = new Size(350, 559);
				// The copy panel sits exactly over the backup panel, and only one of them is
				// visible at a time. The two radio button handlers toggle between them.
				this.groupBoxCopy.Location = this.groupBoxBackUp.Location;
				this.groupBoxCopy.Visible = false;
				// Each credential has an SQL box and a Windows box placed at the same spot and
				// width, and only one of each pair is visible. The Windows user name box stays
				// disabled, so it only shows the current Windows account.
				this.textBoxUserNameSQL.Enabled = true;
				this.textBoxPasswordSQL.Enabled = true;
				this.textBoxUserNameWin.Enabled = false;
				this.textBoxPasswordWin.Enabled = true;
				// The widths are set before the Windows boxes copy them, so both boxes of a pair
				// match.
				this.textBoxUserNameSQL.Width = 200;
				this.textBoxPasswordSQL.Width = 200;
				this.textBoxUserNameSQL.Visible = true;
				this.textBoxPasswordSQL.Visible = true;
				this.textBoxUserNameWin.Location = this.textBoxUserNameSQL.Location;
				this.textBoxPasswordWin.Location = this.textBoxPasswordSQL.Location;
				this.textBoxUserNameWin.Width = this.textBoxUserNameSQL.Width;
				this.textBoxPasswordWin.Width = this.textBoxPasswordSQL.Width;
				this.textBoxUserNameWin.Visible = false;
				this.textBoxPasswordWin.Visible = false;
				this.textBoxUserNameFromSQL.Enabled = true;
				this.textBoxPasswordFromSQL.Enabled = true;
				this.textBoxUserNameFromWin.Enabled = false;
				this.textBoxPasswordFromWin.Enabled = true;
				this.textBoxUserNameFromSQL.Width = 190;
				this.textBoxPasswordFromSQL.Width = 190;
				this.textBoxUserNameFromSQL.Visible = true;
				this.textBoxPasswordFromSQL.Visible = true;
				this.textBoxUserNameFromWin.Location = this.textBoxUserNameFromSQL.Location;
				this.textBoxPasswordFromWin.Location = this.textBoxPasswordFromSQL.Location;
				this.textBoxUserNameFromWin.Width = this.textBoxUserNameFromSQL.Width;
				this.textBoxPasswordFromWin.Width = this.textBoxPasswordFromSQL.Width;
				this.textBoxUserNameFromWin.Visible = false;
				this.textBoxPasswordFromWin.Visible = false;
				this.textBoxUserNameToSQL.Enabled = true;
				this.textBoxPasswordToSQL.Enabled = true;
				this.textBoxUserNameToWin.Enabled = false;
				this.textBoxPasswordToWin.Enabled = true;
				this.textBoxUserNameToSQL.Width = 190;
				this.textBoxPasswordToSQL.Width = 190;
				this.textBoxUserNameToSQL.Visible = true;
				this.textBoxPasswordToSQL.Visible = true;
				this.textBoxUserNameToWin.Location = this.textBoxUserNameToSQL.Location;
				this.textBoxPasswordToWin.Location = this.textBoxPasswordToSQL.Location;
				this.textBoxUserNameToWin.Width = this.textBoxUserNameToSQL.Width;
				this.textBoxPasswordToWin.Width = this.textBoxPasswordToSQL.Width;
				this.textBoxUserNameToWin.Visible = false;
				this.textBoxPasswordToWin.Visible = false;
				this.comboBoxTrigger.Visible = true;
				this.comboBoxTrigger.DropDownWidth = 320;
				// Index 0 is the placeholder entry shown while no trigger has been chosen.
				this.comboBoxTrigger.Items.Add("-未設定-");
				this.comboBoxTrigger.SelectedIndex = 0;
				this.comboBoxTrigger.Enabled = true;
				this.comboBoxMethod.SelectedIndex = 0;
				this.comboBoxSave.SelectedIndex = 0;
				this.groupBoxAtOnce.Visible = true;
				this.groupBoxDaily.Visible = false;
				this.groupBoxWeekly.Visible = false;
				this.groupBoxMonthly.Visible = false;
				// All four schedule panels share one location. The visible one is the panel for
				// the selected schedule type, starting with run once.
				this.groupBoxAtOnce.Location = new Point(6, 135);
				this.groupBoxDaily.Location = new Point(this.groupBoxAtOnce.Location.X, this.groupBoxAtOnce.Location.Y);
				this.groupBoxWeekly.Location = new Point(this.groupBoxAtOnce.Location.X, this.groupBoxAtOnce.Location.Y);
				this.groupBoxMonthly.Location = new Point(this.groupBoxAtOnce.Location.X, this.groupBoxAtOnce.Location.Y);
				// An interval of 1 means every day, every week or every month.
				this.numericUpDownDaily.Value = 1;
				this.numericUpDownWeekly.Value = 1;
				this.numericUpDownMonthly.Value = 1;
				this.radioButtonMonthlyDay.Checked = true;
				this.numericUpDownMonthly.Enabled = true;
				this.comboBoxMonthlyInterval01.Enabled = false;
				this.comboBoxMonthlyInterval02.Enabled = false;
				this.comboBoxMonthlyInterval01.SelectedIndex = 0;
				this.comboBoxMonthlyInterval02.SelectedIndex = 0;
				this.dateTimePickerTime.Format = DateTimePickerFormat.Custom;
				this.dateTimePickerTime.CustomFormat = "HH:mm";
				// The date picker value is rebuilt without seconds or milliseconds, so that the
				// start time falls on a whole minute. For example 10:42:37.5 becomes 10:42:00.
				string TempDate = this.dateTimePickerDate.Value.Year + "/" + this.dateTimePickerDate.Value.Month + "/" + this.dateTimePickerDate.Value.Day + " " + this.dateTimePickerDate.Value.Hour + ":" + this.dateTimePickerDate.Value.Minute + ":00" ;
				this.dateTimePickerDate.Value = DateTime.Parse(TempDate);
				this.checkBoxMonday.Checked = true;
				this.checkBoxTuesday.Checked = true;
				this.checkBoxWednesday.Checked = true;
				this.checkBoxThursday.Checked = true;
				this.checkBoxFriday.Checked = true;
				this.checkBoxSaturday.Checked = true;
				this.checkBoxSunday.Checked = true;
				this.dateTimePickerDate.TabStop = false;
				this.comboBoxMethod.TabStop = false;
				// Puts the initial focus on the time picker, since the date picker and the method
				// combo box are removed from the tab order.
				this.dateTimePickerTime.Focus();
				this.labelProgress.Text = "";
				this.labelProgress2.Text = "";
				this.textBoxDBNamesTo.Enabled = false;
				// Index 2 matches the default of 2 held in _DBNamesToPattern. The free text box
				// for destination names stays disabled for that choice.
				this.comboBoxDBNamesTo.SelectedIndex = 2;
			} 
			catch (Exception objException)
			{
				MsgBox.Show(this, objException.Message);
			}
		}
		
		/// <summary>
		/// This handler only acts when the button becomes checked. The matching uncheck event is
		/// ignored, because the copy handler does the switching.
		/// </summary>
		private void radioButtonBackUp_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioButtonBackUp.Checked)
			{
				this.groupBoxBackUp.Visible = true;
				this.groupBoxCopy.Visible = false;
			}
		}
		
		/// <summary>
		/// This handler only acts on check. It shows the copy settings in the place the backup
		/// settings used to occupy.
		/// </summary>
		private void radioButtonCopy_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioButtonCopy.Checked)
			{
				this.groupBoxBackUp.Visible = false;
				this.groupBoxCopy.Visible = true;
			}
		}
	}
}
