namespace SQLServerTask
{
    public partial class FormSet
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSet));
            this.buttonSet = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.comboBoxMethod = new System.Windows.Forms.ComboBox();
            this.comboBoxTrigger = new System.Windows.Forms.ComboBox();
            this.btnCreateTrigger = new System.Windows.Forms.Button();
            this.btnDeleteTrigger = new System.Windows.Forms.Button();
            this.textBoxTaskName = new System.Windows.Forms.TextBox();
            this.labelTaskName = new System.Windows.Forms.Label();
            this.buttonApply = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBoxDaily = new System.Windows.Forms.GroupBox();
            this.numericUpDownDaily = new System.Windows.Forms.NumericUpDown();
            this.labelDaily02 = new System.Windows.Forms.Label();
            this.labelDaily01 = new System.Windows.Forms.Label();
            this.groupBoxMonthly = new System.Windows.Forms.GroupBox();
            this.buttonMonthlySelect = new System.Windows.Forms.Button();
            this.comboBoxMonthlyInterval02 = new System.Windows.Forms.ComboBox();
            this.comboBoxMonthlyInterval01 = new System.Windows.Forms.ComboBox();
            this.radioButtonMonthlyInterval = new System.Windows.Forms.RadioButton();
            this.radioButtonMonthlyDay = new System.Windows.Forms.RadioButton();
            this.numericUpDownMonthly = new System.Windows.Forms.NumericUpDown();
            this.labelMonthly02 = new System.Windows.Forms.Label();
            this.groupBoxWeekly = new System.Windows.Forms.GroupBox();
            this.checkBoxSunday = new System.Windows.Forms.CheckBox();
            this.checkBoxSaturday = new System.Windows.Forms.CheckBox();
            this.checkBoxFriday = new System.Windows.Forms.CheckBox();
            this.checkBoxThursday = new System.Windows.Forms.CheckBox();
            this.checkBoxWednesday = new System.Windows.Forms.CheckBox();
            this.checkBoxTuesday = new System.Windows.Forms.CheckBox();
            this.checkBoxMonday = new System.Windows.Forms.CheckBox();
            this.numericUpDownWeekly = new System.Windows.Forms.NumericUpDown();
            this.labelWeekly02 = new System.Windows.Forms.Label();
            this.labelWeekly01 = new System.Windows.Forms.Label();
            this.groupBoxAtOnce = new System.Windows.Forms.GroupBox();
            this.labelAtOnce01 = new System.Windows.Forms.Label();
            this.dateTimePickerDate = new System.Windows.Forms.DateTimePicker();
            this.EventTime = new System.Windows.Forms.GroupBox();
            this.btnMinutesTo00 = new System.Windows.Forms.Button();
            this.btn12HoursMinus = new System.Windows.Forms.Button();
            this.btn5MinutesMinus = new System.Windows.Forms.Button();
            this.btn1HourMinus = new System.Windows.Forms.Button();
            this.btn30MinutesMinus = new System.Windows.Forms.Button();
            this.btnMinutesTo0 = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btn12Hours = new System.Windows.Forms.Button();
            this.btn5Minutes = new System.Windows.Forms.Button();
            this.btn1Hour = new System.Windows.Forms.Button();
            this.btn30Minutes = new System.Windows.Forms.Button();
            this.dateTimePickerTime = new System.Windows.Forms.DateTimePicker();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBoxBackUpOrCopy = new System.Windows.Forms.GroupBox();
            this.radioButtonCopy = new System.Windows.Forms.RadioButton();
            this.radioButtonBackUp = new System.Windows.Forms.RadioButton();
            this.groupBoxCopy = new System.Windows.Forms.GroupBox();
            this.buttonClearCopy = new System.Windows.Forms.Button();
            this.labelLine2 = new System.Windows.Forms.Label();
            this.btnLocalDirCopy = new System.Windows.Forms.Button();
            this.labelLocalDirCopy = new System.Windows.Forms.Label();
            this.textBoxLocalDirCopy = new System.Windows.Forms.TextBox();
            this.btnRemoteDirTo = new System.Windows.Forms.Button();
            this.labelRemoteDirTo = new System.Windows.Forms.Label();
            this.textBoxRemoteDirTo = new System.Windows.Forms.TextBox();
            this.btnRemoteDirFrom = new System.Windows.Forms.Button();
            this.labelRemoteDirFrom = new System.Windows.Forms.Label();
            this.textBoxRemoteDirFrom = new System.Windows.Forms.TextBox();
            this.labelLine1 = new System.Windows.Forms.Label();
            this.comboBoxDBNamesTo = new System.Windows.Forms.ComboBox();
            this.labelProgress2 = new System.Windows.Forms.Label();
            this.buttonExecuteCopy = new System.Windows.Forms.Button();
            this.btnCopyToTest = new System.Windows.Forms.Button();
            this.btnCopyToSet = new System.Windows.Forms.Button();
            this.btnCopyFromTest = new System.Windows.Forms.Button();
            this.btnCopyFromSet = new System.Windows.Forms.Button();
            this.textBoxServerTo = new System.Windows.Forms.TextBox();
            this.labelServerTo = new System.Windows.Forms.Label();
            this.groupBoxAuthTo = new System.Windows.Forms.GroupBox();
            this.textBoxPasswordToWin = new System.Windows.Forms.TextBox();
            this.textBoxUserNameToWin = new System.Windows.Forms.TextBox();
            this.labelPasswordTo = new System.Windows.Forms.Label();
            this.textBoxPasswordToSQL = new System.Windows.Forms.TextBox();
            this.labelUserNameTo = new System.Windows.Forms.Label();
            this.textBoxUserNameToSQL = new System.Windows.Forms.TextBox();
            this.radioButtonSQLTo = new System.Windows.Forms.RadioButton();
            this.radioButtonWindowsTo = new System.Windows.Forms.RadioButton();
            this.labelDBNameTo = new System.Windows.Forms.Label();
            this.textBoxDBNamesTo = new System.Windows.Forms.TextBox();
            this.textBoxServerFrom = new System.Windows.Forms.TextBox();
            this.labelServerFrom = new System.Windows.Forms.Label();
            this.groupBoxAuthFrom = new System.Windows.Forms.GroupBox();
            this.textBoxPasswordFromWin = new System.Windows.Forms.TextBox();
            this.textBoxUserNameFromWin = new System.Windows.Forms.TextBox();
            this.labelPasswordFrom = new System.Windows.Forms.Label();
            this.textBoxPasswordFromSQL = new System.Windows.Forms.TextBox();
            this.labelUserNameFrom = new System.Windows.Forms.Label();
            this.textBoxUserNameFromSQL = new System.Windows.Forms.TextBox();
            this.radioButtonSQLFrom = new System.Windows.Forms.RadioButton();
            this.radioButtonWindowsFrom = new System.Windows.Forms.RadioButton();
            this.labelDBNameFrom = new System.Windows.Forms.Label();
            this.textBoxDBNamesFrom = new System.Windows.Forms.TextBox();
            this.groupBoxBackUp = new System.Windows.Forms.GroupBox();
            this.groupBox2GB = new System.Windows.Forms.GroupBox();
            this.radioButtonFileStream = new System.Windows.Forms.RadioButton();
            this.radioButtonDivide = new System.Windows.Forms.RadioButton();
            this.radioButtonNon = new System.Windows.Forms.RadioButton();
            this.btnSearch = new System.Windows.Forms.Button();
            this.labelServer = new System.Windows.Forms.Label();
            this.labelProgress = new System.Windows.Forms.Label();
            this.buttonConnectTest = new System.Windows.Forms.Button();
            this.groupBoxAuth = new System.Windows.Forms.GroupBox();
            this.textBoxPasswordWin = new System.Windows.Forms.TextBox();
            this.textBoxUserNameWin = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPasswordSQL = new System.Windows.Forms.TextBox();
            this.labelUserName = new System.Windows.Forms.Label();
            this.textBoxUserNameSQL = new System.Windows.Forms.TextBox();
            this.radioButtonSQL = new System.Windows.Forms.RadioButton();
            this.radioButtonWindows = new System.Windows.Forms.RadioButton();
            this.buttonClear = new System.Windows.Forms.Button();
            this.comboBoxSave = new System.Windows.Forms.ComboBox();
            this.labelDBName = new System.Windows.Forms.Label();
            this.WorkingDirectory = new System.Windows.Forms.GroupBox();
            this.btnLocalDir = new System.Windows.Forms.Button();
            this.btnRemoteDir = new System.Windows.Forms.Button();
            this.labelLocalDir = new System.Windows.Forms.Label();
            this.textBoxLocalDir = new System.Windows.Forms.TextBox();
            this.labelRemoteDir = new System.Windows.Forms.Label();
            this.textBoxRemoteDir = new System.Windows.Forms.TextBox();
            this.labelSave = new System.Windows.Forms.Label();
            this.textBoxDBNames = new System.Windows.Forms.TextBox();
            this.textBoxServer = new System.Windows.Forms.TextBox();
            this.buttonExecute = new System.Windows.Forms.Button();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.bgWorker = new System.ComponentModel.BackgroundWorker();
            this.bgWorker2 = new System.ComponentModel.BackgroundWorker();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBoxDaily.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDaily)).BeginInit();
            this.groupBoxMonthly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMonthly)).BeginInit();
            this.groupBoxWeekly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWeekly)).BeginInit();
            this.groupBoxAtOnce.SuspendLayout();
            this.EventTime.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBoxBackUpOrCopy.SuspendLayout();
            this.groupBoxCopy.SuspendLayout();
            this.groupBoxAuthTo.SuspendLayout();
            this.groupBoxAuthFrom.SuspendLayout();
            this.groupBoxBackUp.SuspendLayout();
            this.groupBox2GB.SuspendLayout();
            this.groupBoxAuth.SuspendLayout();
            this.WorkingDirectory.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonSet
            // 
            this.buttonSet.Location = new System.Drawing.Point(46, 648);
            this.buttonSet.Name = "buttonSet";
            this.buttonSet.Size = new System.Drawing.Size(75, 23);
            this.buttonSet.TabIndex = 7;
            this.buttonSet.Text = "設定";
            this.buttonSet.UseVisualStyleBackColor = true;
            this.buttonSet.Click += new System.EventHandler(this.buttonSet_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(127, 648);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "キャンセル";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // comboBoxMethod
            // 
            this.comboBoxMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMethod.FormattingEnabled = true;
            this.comboBoxMethod.Items.AddRange(new object[] {
            "繰り返しなし（1回のみ）",
            "繰り返しあり（日単位）",
            "繰り返しあり（週単位）",
            "繰り返しあり（月単位）"});
            this.comboBoxMethod.Location = new System.Drawing.Point(12, 57);
            this.comboBoxMethod.Name = "comboBoxMethod";
            this.comboBoxMethod.Size = new System.Drawing.Size(183, 20);
            this.comboBoxMethod.TabIndex = 3;
            this.comboBoxMethod.TabStop = false;
            this.comboBoxMethod.SelectedIndexChanged += new System.EventHandler(this.comboBoxMethod_SelectedIndexChanged);
            // 
            // comboBoxTrigger
            // 
            this.comboBoxTrigger.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTrigger.DropDownWidth = 320;
            this.comboBoxTrigger.FormattingEnabled = true;
            this.comboBoxTrigger.Location = new System.Drawing.Point(12, 31);
            this.comboBoxTrigger.Name = "comboBoxTrigger";
            this.comboBoxTrigger.Size = new System.Drawing.Size(320, 20);
            this.comboBoxTrigger.TabIndex = 2;
            this.comboBoxTrigger.SelectedIndexChanged += new System.EventHandler(this.comboBoxTrigger_SelectedIndexChanged);
            // 
            // btnCreateTrigger
            // 
            this.btnCreateTrigger.Location = new System.Drawing.Point(240, 57);
            this.btnCreateTrigger.Name = "btnCreateTrigger";
            this.btnCreateTrigger.Size = new System.Drawing.Size(40, 23);
            this.btnCreateTrigger.TabIndex = 4;
            this.btnCreateTrigger.Text = "新規作成";
            this.btnCreateTrigger.UseVisualStyleBackColor = true;
            this.btnCreateTrigger.Click += new System.EventHandler(this.btnCreateTrigger_Click);
            // 
            // btnDeleteTrigger
            // 
            this.btnDeleteTrigger.Location = new System.Drawing.Point(286, 57);
            this.btnDeleteTrigger.Name = "btnDeleteTrigger";
            this.btnDeleteTrigger.Size = new System.Drawing.Size(40, 23);
            this.btnDeleteTrigger.TabIndex = 5;
            this.btnDeleteTrigger.Text = "削除";
            this.btnDeleteTrigger.UseVisualStyleBackColor = true;
            this.btnDeleteTrigger.Click += new System.EventHandler(this.btnDeleteTrigger_Click);
            // 
            // textBoxTaskName
            // 
            this.textBoxTaskName.Location = new System.Drawing.Point(58, 6);
            this.textBoxTaskName.Name = "textBoxTaskName";
            this.textBoxTaskName.Size = new System.Drawing.Size(274, 19);
            this.textBoxTaskName.TabIndex = 1;
            // 
            // labelTaskName
            // 
            this.labelTaskName.AutoSize = true;
            this.labelTaskName.Location = new System.Drawing.Point(10, 9);
            this.labelTaskName.Name = "labelTaskName";
            this.labelTaskName.Size = new System.Drawing.Size(42, 12);
            this.labelTaskName.TabIndex = 0;
            this.labelTaskName.Text = "タスク名";
            // 
            // buttonApply
            // 
            this.buttonApply.Location = new System.Drawing.Point(208, 648);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(75, 23);
            this.buttonApply.TabIndex = 9;
            this.buttonApply.Text = "適用";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(12, 83);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(679, 559);
            this.tabControl1.TabIndex = 6;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBoxDaily);
            this.tabPage1.Controls.Add(this.groupBoxMonthly);
            this.tabPage1.Controls.Add(this.groupBoxWeekly);
            this.tabPage1.Controls.Add(this.groupBoxAtOnce);
            this.tabPage1.Controls.Add(this.EventTime);
            this.tabPage1.Location = new System.Drawing.Point(4, 21);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(671, 534);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "スケジュール";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBoxDaily
            // 
            this.groupBoxDaily.Controls.Add(this.numericUpDownDaily);
            this.groupBoxDaily.Controls.Add(this.labelDaily02);
            this.groupBoxDaily.Controls.Add(this.labelDaily01);
            this.groupBoxDaily.Location = new System.Drawing.Point(343, 223);
            this.groupBoxDaily.Name = "groupBoxDaily";
            this.groupBoxDaily.Size = new System.Drawing.Size(319, 100);
            this.groupBoxDaily.TabIndex = 4;
            this.groupBoxDaily.TabStop = false;
            this.groupBoxDaily.Text = "タスクのスケジュール（日単位）";
            // 
            // numericUpDownDaily
            // 
            this.numericUpDownDaily.Location = new System.Drawing.Point(45, 24);
            this.numericUpDownDaily.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownDaily.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownDaily.Name = "numericUpDownDaily";
            this.numericUpDownDaily.Size = new System.Drawing.Size(120, 19);
            this.numericUpDownDaily.TabIndex = 1;
            this.numericUpDownDaily.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownDaily.ValueChanged += new System.EventHandler(this.numericUpDownDaily_ValueChanged);
            // 
            // labelDaily02
            // 
            this.labelDaily02.AutoSize = true;
            this.labelDaily02.Location = new System.Drawing.Point(171, 26);
            this.labelDaily02.Name = "labelDaily02";
            this.labelDaily02.Size = new System.Drawing.Size(44, 12);
            this.labelDaily02.TabIndex = 2;
            this.labelDaily02.Text = "日に1回";
            // 
            // labelDaily01
            // 
            this.labelDaily01.AutoSize = true;
            this.labelDaily01.Location = new System.Drawing.Point(10, 26);
            this.labelDaily01.Name = "labelDaily01";
            this.labelDaily01.Size = new System.Drawing.Size(29, 12);
            this.labelDaily01.TabIndex = 0;
            this.labelDaily01.Text = "間隔";
            // 
            // groupBoxMonthly
            // 
            this.groupBoxMonthly.Controls.Add(this.buttonMonthlySelect);
            this.groupBoxMonthly.Controls.Add(this.comboBoxMonthlyInterval02);
            this.groupBoxMonthly.Controls.Add(this.comboBoxMonthlyInterval01);
            this.groupBoxMonthly.Controls.Add(this.radioButtonMonthlyInterval);
            this.groupBoxMonthly.Controls.Add(this.radioButtonMonthlyDay);
            this.groupBoxMonthly.Controls.Add(this.numericUpDownMonthly);
            this.groupBoxMonthly.Controls.Add(this.labelMonthly02);
            this.groupBoxMonthly.Location = new System.Drawing.Point(343, 117);
            this.groupBoxMonthly.Name = "groupBoxMonthly";
            this.groupBoxMonthly.Size = new System.Drawing.Size(319, 100);
            this.groupBoxMonthly.TabIndex = 3;
            this.groupBoxMonthly.TabStop = false;
            this.groupBoxMonthly.Text = "タスクのスケジュール（月単位）";
            // 
            // buttonMonthlySelect
            // 
            this.buttonMonthlySelect.Location = new System.Drawing.Point(11, 65);
            this.buttonMonthlySelect.Name = "buttonMonthlySelect";
            this.buttonMonthlySelect.Size = new System.Drawing.Size(120, 23);
            this.buttonMonthlySelect.TabIndex = 6;
            this.buttonMonthlySelect.Text = "実行する月の選択";
            this.buttonMonthlySelect.UseVisualStyleBackColor = true;
            this.buttonMonthlySelect.Click += new System.EventHandler(this.buttonMonthlySelect_Click);
            // 
            // comboBoxMonthlyInterval02
            // 
            this.comboBoxMonthlyInterval02.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMonthlyInterval02.FormattingEnabled = true;
            this.comboBoxMonthlyInterval02.Items.AddRange(new object[] {
            "月曜日",
            "火曜日",
            "水曜日",
            "木曜日",
            "金曜日",
            "土曜日",
            "日曜日"});
            this.comboBoxMonthlyInterval02.Location = new System.Drawing.Point(176, 39);
            this.comboBoxMonthlyInterval02.Name = "comboBoxMonthlyInterval02";
            this.comboBoxMonthlyInterval02.Size = new System.Drawing.Size(94, 20);
            this.comboBoxMonthlyInterval02.TabIndex = 5;
            this.comboBoxMonthlyInterval02.SelectedIndexChanged += new System.EventHandler(this.comboBoxMonthlyInterval02_SelectedIndexChanged);
            // 
            // comboBoxMonthlyInterval01
            // 
            this.comboBoxMonthlyInterval01.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMonthlyInterval01.FormattingEnabled = true;
            this.comboBoxMonthlyInterval01.Items.AddRange(new object[] {
            "第1",
            "第2",
            "第3",
            "第4",
            "最終"});
            this.comboBoxMonthlyInterval01.Location = new System.Drawing.Point(76, 39);
            this.comboBoxMonthlyInterval01.Name = "comboBoxMonthlyInterval01";
            this.comboBoxMonthlyInterval01.Size = new System.Drawing.Size(94, 20);
            this.comboBoxMonthlyInterval01.TabIndex = 4;
            this.comboBoxMonthlyInterval01.SelectedIndexChanged += new System.EventHandler(this.comboBoxMonthlyInterval01_SelectedIndexChanged);
            // 
            // radioButtonMonthlyInterval
            // 
            this.radioButtonMonthlyInterval.AutoSize = true;
            this.radioButtonMonthlyInterval.Location = new System.Drawing.Point(11, 40);
            this.radioButtonMonthlyInterval.Name = "radioButtonMonthlyInterval";
            this.radioButtonMonthlyInterval.Size = new System.Drawing.Size(47, 16);
            this.radioButtonMonthlyInterval.TabIndex = 3;
            this.radioButtonMonthlyInterval.TabStop = true;
            this.radioButtonMonthlyInterval.Text = "間隔";
            this.radioButtonMonthlyInterval.UseVisualStyleBackColor = true;
            // 
            // radioButtonMonthlyDay
            // 
            this.radioButtonMonthlyDay.AutoSize = true;
            this.radioButtonMonthlyDay.Checked = true;
            this.radioButtonMonthlyDay.Location = new System.Drawing.Point(11, 18);
            this.radioButtonMonthlyDay.Name = "radioButtonMonthlyDay";
            this.radioButtonMonthlyDay.Size = new System.Drawing.Size(59, 16);
            this.radioButtonMonthlyDay.TabIndex = 0;
            this.radioButtonMonthlyDay.TabStop = true;
            this.radioButtonMonthlyDay.Text = "実行日";
            this.radioButtonMonthlyDay.UseVisualStyleBackColor = true;
            this.radioButtonMonthlyDay.CheckedChanged += new System.EventHandler(this.radioButtonMonthlyDay_CheckedChanged);
            // 
            // numericUpDownMonthly
            // 
            this.numericUpDownMonthly.Location = new System.Drawing.Point(76, 15);
            this.numericUpDownMonthly.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownMonthly.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownMonthly.Name = "numericUpDownMonthly";
            this.numericUpDownMonthly.Size = new System.Drawing.Size(55, 19);
            this.numericUpDownMonthly.TabIndex = 1;
            this.numericUpDownMonthly.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownMonthly.ValueChanged += new System.EventHandler(this.numericUpDownMonthly_ValueChanged);
            // 
            // labelMonthly02
            // 
            this.labelMonthly02.AutoSize = true;
            this.labelMonthly02.Location = new System.Drawing.Point(141, 17);
            this.labelMonthly02.Name = "labelMonthly02";
            this.labelMonthly02.Size = new System.Drawing.Size(17, 12);
            this.labelMonthly02.TabIndex = 2;
            this.labelMonthly02.Text = "日";
            // 
            // groupBoxWeekly
            // 
            this.groupBoxWeekly.Controls.Add(this.checkBoxSunday);
            this.groupBoxWeekly.Controls.Add(this.checkBoxSaturday);
            this.groupBoxWeekly.Controls.Add(this.checkBoxFriday);
            this.groupBoxWeekly.Controls.Add(this.checkBoxThursday);
            this.groupBoxWeekly.Controls.Add(this.checkBoxWednesday);
            this.groupBoxWeekly.Controls.Add(this.checkBoxTuesday);
            this.groupBoxWeekly.Controls.Add(this.checkBoxMonday);
            this.groupBoxWeekly.Controls.Add(this.numericUpDownWeekly);
            this.groupBoxWeekly.Controls.Add(this.labelWeekly02);
            this.groupBoxWeekly.Controls.Add(this.labelWeekly01);
            this.groupBoxWeekly.Location = new System.Drawing.Point(343, 11);
            this.groupBoxWeekly.Name = "groupBoxWeekly";
            this.groupBoxWeekly.Size = new System.Drawing.Size(319, 100);
            this.groupBoxWeekly.TabIndex = 2;
            this.groupBoxWeekly.TabStop = false;
            this.groupBoxWeekly.Text = "タスクのスケジュール（週単位）";
            // 
            // checkBoxSunday
            // 
            this.checkBoxSunday.AutoSize = true;
            this.checkBoxSunday.Checked = true;
            this.checkBoxSunday.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSunday.Location = new System.Drawing.Point(54, 66);
            this.checkBoxSunday.Name = "checkBoxSunday";
            this.checkBoxSunday.Size = new System.Drawing.Size(36, 16);
            this.checkBoxSunday.TabIndex = 9;
            this.checkBoxSunday.Text = "日";
            this.checkBoxSunday.UseVisualStyleBackColor = true;
            this.checkBoxSunday.CheckedChanged += new System.EventHandler(this.checkBoxSunday_CheckedChanged);
            // 
            // checkBoxSaturday
            // 
            this.checkBoxSaturday.AutoSize = true;
            this.checkBoxSaturday.Checked = true;
            this.checkBoxSaturday.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSaturday.Location = new System.Drawing.Point(12, 66);
            this.checkBoxSaturday.Name = "checkBoxSaturday";
            this.checkBoxSaturday.Size = new System.Drawing.Size(36, 16);
            this.checkBoxSaturday.TabIndex = 8;
            this.checkBoxSaturday.Text = "土";
            this.checkBoxSaturday.UseVisualStyleBackColor = true;
            this.checkBoxSaturday.CheckedChanged += new System.EventHandler(this.checkBoxSaturday_CheckedChanged);
            // 
            // checkBoxFriday
            // 
            this.checkBoxFriday.AutoSize = true;
            this.checkBoxFriday.Checked = true;
            this.checkBoxFriday.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxFriday.Location = new System.Drawing.Point(180, 44);
            this.checkBoxFriday.Name = "checkBoxFriday";
            this.checkBoxFriday.Size = new System.Drawing.Size(36, 16);
            this.checkBoxFriday.TabIndex = 7;
            this.checkBoxFriday.Text = "金";
            this.checkBoxFriday.UseVisualStyleBackColor = true;
            this.checkBoxFriday.CheckedChanged += new System.EventHandler(this.checkBoxFriday_CheckedChanged);
            // 
            // checkBoxThursday
            // 
            this.checkBoxThursday.AutoSize = true;
            this.checkBoxThursday.Checked = true;
            this.checkBoxThursday.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxThursday.Location = new System.Drawing.Point(138, 44);
            this.checkBoxThursday.Name = "checkBoxThursday";
            this.checkBoxThursday.Size = new System.Drawing.Size(36, 16);
            this.checkBoxThursday.TabIndex = 6;
            this.checkBoxThursday.Text = "木";
            this.checkBoxThursday.UseVisualStyleBackColor = true;
            this.checkBoxThursday.CheckedChanged += new System.EventHandler(this.checkBoxThursday_CheckedChanged);
            // 
            // checkBoxWednesday
            // 
            this.checkBoxWednesday.AutoSize = true;
            this.checkBoxWednesday.Checked = true;
            this.checkBoxWednesday.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxWednesday.Location = new System.Drawing.Point(96, 44);
            this.checkBoxWednesday.Name = "checkBoxWednesday";
            this.checkBoxWednesday.Size = new System.Drawing.Size(36, 16);
            this.checkBoxWednesday.TabIndex = 5;
            this.checkBoxWednesday.Text = "水";
            this.checkBoxWednesday.UseVisualStyleBackColor = true;
            this.checkBoxWednesday.CheckedChanged += new System.EventHandler(this.checkBoxWednesday_CheckedChanged);
            // 
            // checkBoxTuesday
            // 
            this.checkBoxTuesday.AutoSize = true;
            this.checkBoxTuesday.Checked = true;
            this.checkBoxTuesday.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxTuesday.Location = new System.Drawing.Point(54, 44);
            this.checkBoxTuesday.Name = "checkBoxTuesday";
            this.checkBoxTuesday.Size = new System.Drawing.Size(36, 16);
            this.checkBoxTuesday.TabIndex = 4;
            this.checkBoxTuesday.Text = "火";
            this.checkBoxTuesday.UseVisualStyleBackColor = true;
            this.checkBoxTuesday.CheckedChanged += new System.EventHandler(this.checkBoxTuesday_CheckedChanged);
            // 
            // checkBoxMonday
            // 
            this.checkBoxMonday.AutoSize = true;
            this.checkBoxMonday.Checked = true;
            this.checkBoxMonday.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxMonday.Location = new System.Drawing.Point(12, 44);
            this.checkBoxMonday.Name = "checkBoxMonday";
            this.checkBoxMonday.Size = new System.Drawing.Size(36, 16);
            this.checkBoxMonday.TabIndex = 3;
            this.checkBoxMonday.Text = "月";
            this.checkBoxMonday.UseVisualStyleBackColor = true;
            this.checkBoxMonday.CheckedChanged += new System.EventHandler(this.checkBoxMonday_CheckedChanged);
            // 
            // numericUpDownWeekly
            // 
            this.numericUpDownWeekly.Location = new System.Drawing.Point(45, 19);
            this.numericUpDownWeekly.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownWeekly.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownWeekly.Name = "numericUpDownWeekly";
            this.numericUpDownWeekly.Size = new System.Drawing.Size(120, 19);
            this.numericUpDownWeekly.TabIndex = 1;
            this.numericUpDownWeekly.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownWeekly.ValueChanged += new System.EventHandler(this.numericUpDownWeekly_ValueChanged);
            // 
            // labelWeekly02
            // 
            this.labelWeekly02.AutoSize = true;
            this.labelWeekly02.Location = new System.Drawing.Point(171, 21);
            this.labelWeekly02.Name = "labelWeekly02";
            this.labelWeekly02.Size = new System.Drawing.Size(44, 12);
            this.labelWeekly02.TabIndex = 2;
            this.labelWeekly02.Text = "週に1回";
            // 
            // labelWeekly01
            // 
            this.labelWeekly01.AutoSize = true;
            this.labelWeekly01.Location = new System.Drawing.Point(10, 21);
            this.labelWeekly01.Name = "labelWeekly01";
            this.labelWeekly01.Size = new System.Drawing.Size(29, 12);
            this.labelWeekly01.TabIndex = 0;
            this.labelWeekly01.Text = "間隔";
            // 
            // groupBoxAtOnce
            // 
            this.groupBoxAtOnce.Controls.Add(this.labelAtOnce01);
            this.groupBoxAtOnce.Controls.Add(this.dateTimePickerDate);
            this.groupBoxAtOnce.Location = new System.Drawing.Point(6, 135);
            this.groupBoxAtOnce.Name = "groupBoxAtOnce";
            this.groupBoxAtOnce.Size = new System.Drawing.Size(319, 100);
            this.groupBoxAtOnce.TabIndex = 1;
            this.groupBoxAtOnce.TabStop = false;
            this.groupBoxAtOnce.Text = "1回のみタスクを実行";
            // 
            // labelAtOnce01
            // 
            this.labelAtOnce01.AutoSize = true;
            this.labelAtOnce01.Location = new System.Drawing.Point(6, 34);
            this.labelAtOnce01.Name = "labelAtOnce01";
            this.labelAtOnce01.Size = new System.Drawing.Size(41, 12);
            this.labelAtOnce01.TabIndex = 0;
            this.labelAtOnce01.Text = "実行日";
            // 
            // dateTimePickerDate
            // 
            this.dateTimePickerDate.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.dateTimePickerDate.Location = new System.Drawing.Point(53, 31);
            this.dateTimePickerDate.Name = "dateTimePickerDate";
            this.dateTimePickerDate.Size = new System.Drawing.Size(183, 19);
            this.dateTimePickerDate.TabIndex = 1;
            this.dateTimePickerDate.ValueChanged += new System.EventHandler(this.dateTimePickerDate_ValueChanged);
            // 
            // EventTime
            // 
            this.EventTime.Controls.Add(this.btnMinutesTo00);
            this.EventTime.Controls.Add(this.btn12HoursMinus);
            this.EventTime.Controls.Add(this.btn5MinutesMinus);
            this.EventTime.Controls.Add(this.btn1HourMinus);
            this.EventTime.Controls.Add(this.btn30MinutesMinus);
            this.EventTime.Controls.Add(this.btnMinutesTo0);
            this.EventTime.Controls.Add(this.btnReset);
            this.EventTime.Controls.Add(this.btn12Hours);
            this.EventTime.Controls.Add(this.btn5Minutes);
            this.EventTime.Controls.Add(this.btn1Hour);
            this.EventTime.Controls.Add(this.btn30Minutes);
            this.EventTime.Controls.Add(this.dateTimePickerTime);
            this.EventTime.Location = new System.Drawing.Point(6, 6);
            this.EventTime.Name = "EventTime";
            this.EventTime.Size = new System.Drawing.Size(319, 120);
            this.EventTime.TabIndex = 0;
            this.EventTime.TabStop = false;
            this.EventTime.Text = "時刻設定";
            // 
            // btnMinutesTo00
            // 
            this.btnMinutesTo00.Location = new System.Drawing.Point(180, 18);
            this.btnMinutesTo00.Name = "btnMinutesTo00";
            this.btnMinutesTo00.Size = new System.Drawing.Size(47, 23);
            this.btnMinutesTo00.TabIndex = 3;
            this.btnMinutesTo00.Text = "M->00";
            this.btnMinutesTo00.UseVisualStyleBackColor = true;
            this.btnMinutesTo00.Click += new System.EventHandler(this.btnMinutesTo00_Click);
            // 
            // btn12HoursMinus
            // 
            this.btn12HoursMinus.Location = new System.Drawing.Point(5, 75);
            this.btn12HoursMinus.Name = "btn12HoursMinus";
            this.btn12HoursMinus.Size = new System.Drawing.Size(40, 23);
            this.btn12HoursMinus.TabIndex = 8;
            this.btn12HoursMinus.Text = "-12h";
            this.btn12HoursMinus.UseVisualStyleBackColor = true;
            this.btn12HoursMinus.Click += new System.EventHandler(this.btn12HoursMinus_Click);
            // 
            // btn5MinutesMinus
            // 
            this.btn5MinutesMinus.Location = new System.Drawing.Point(143, 75);
            this.btn5MinutesMinus.Name = "btn5MinutesMinus";
            this.btn5MinutesMinus.Size = new System.Drawing.Size(40, 23);
            this.btn5MinutesMinus.TabIndex = 11;
            this.btn5MinutesMinus.Text = "-5m";
            this.btn5MinutesMinus.UseVisualStyleBackColor = true;
            this.btn5MinutesMinus.Click += new System.EventHandler(this.btn5MinutesMinus_Click);
            // 
            // btn1HourMinus
            // 
            this.btn1HourMinus.Location = new System.Drawing.Point(51, 75);
            this.btn1HourMinus.Name = "btn1HourMinus";
            this.btn1HourMinus.Size = new System.Drawing.Size(40, 23);
            this.btn1HourMinus.TabIndex = 9;
            this.btn1HourMinus.Text = "-1h";
            this.btn1HourMinus.UseVisualStyleBackColor = true;
            this.btn1HourMinus.Click += new System.EventHandler(this.btn1HourMinus_Click);
            // 
            // btn30MinutesMinus
            // 
            this.btn30MinutesMinus.Location = new System.Drawing.Point(97, 75);
            this.btn30MinutesMinus.Name = "btn30MinutesMinus";
            this.btn30MinutesMinus.Size = new System.Drawing.Size(40, 23);
            this.btn30MinutesMinus.TabIndex = 10;
            this.btn30MinutesMinus.Text = "-30m";
            this.btn30MinutesMinus.UseVisualStyleBackColor = true;
            this.btn30MinutesMinus.Click += new System.EventHandler(this.btn30MinutesMinus_Click);
            // 
            // btnMinutesTo0
            // 
            this.btnMinutesTo0.Location = new System.Drawing.Point(127, 18);
            this.btnMinutesTo0.Name = "btnMinutesTo0";
            this.btnMinutesTo0.Size = new System.Drawing.Size(47, 23);
            this.btnMinutesTo0.TabIndex = 2;
            this.btnMinutesTo0.Text = "M->0";
            this.btnMinutesTo0.UseVisualStyleBackColor = true;
            this.btnMinutesTo0.Click += new System.EventHandler(this.btnMinutesTo0_Click);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(81, 18);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(40, 23);
            this.btnReset.TabIndex = 1;
            this.btnReset.Text = "Now";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btn12Hours
            // 
            this.btn12Hours.Location = new System.Drawing.Point(5, 46);
            this.btn12Hours.Name = "btn12Hours";
            this.btn12Hours.Size = new System.Drawing.Size(40, 23);
            this.btn12Hours.TabIndex = 4;
            this.btn12Hours.Text = "+12h";
            this.btn12Hours.UseVisualStyleBackColor = true;
            this.btn12Hours.Click += new System.EventHandler(this.btn12Hours_Click);
            // 
            // btn5Minutes
            // 
            this.btn5Minutes.Location = new System.Drawing.Point(143, 46);
            this.btn5Minutes.Name = "btn5Minutes";
            this.btn5Minutes.Size = new System.Drawing.Size(40, 23);
            this.btn5Minutes.TabIndex = 7;
            this.btn5Minutes.Text = "+5m";
            this.btn5Minutes.UseVisualStyleBackColor = true;
            this.btn5Minutes.Click += new System.EventHandler(this.btn5Minutes_Click);
            // 
            // btn1Hour
            // 
            this.btn1Hour.Location = new System.Drawing.Point(51, 46);
            this.btn1Hour.Name = "btn1Hour";
            this.btn1Hour.Size = new System.Drawing.Size(40, 23);
            this.btn1Hour.TabIndex = 5;
            this.btn1Hour.Text = "+1h";
            this.btn1Hour.UseVisualStyleBackColor = true;
            this.btn1Hour.Click += new System.EventHandler(this.btn1Hour_Click);
            // 
            // btn30Minutes
            // 
            this.btn30Minutes.Location = new System.Drawing.Point(97, 46);
            this.btn30Minutes.Name = "btn30Minutes";
            this.btn30Minutes.Size = new System.Drawing.Size(40, 23);
            this.btn30Minutes.TabIndex = 6;
            this.btn30Minutes.Text = "+30m";
            this.btn30Minutes.UseVisualStyleBackColor = true;
            this.btn30Minutes.Click += new System.EventHandler(this.btn30Minutes_Click);
            // 
            // dateTimePickerTime
            // 
            this.dateTimePickerTime.CustomFormat = "";
            this.dateTimePickerTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerTime.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.dateTimePickerTime.Location = new System.Drawing.Point(6, 18);
            this.dateTimePickerTime.Name = "dateTimePickerTime";
            this.dateTimePickerTime.ShowUpDown = true;
            this.dateTimePickerTime.Size = new System.Drawing.Size(69, 19);
            this.dateTimePickerTime.TabIndex = 0;
            this.dateTimePickerTime.ValueChanged += new System.EventHandler(this.dateTimePickerTime_ValueChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBoxBackUpOrCopy);
            this.tabPage2.Controls.Add(this.groupBoxCopy);
            this.tabPage2.Controls.Add(this.groupBoxBackUp);
            this.tabPage2.Location = new System.Drawing.Point(4, 21);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(671, 534);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "SQL Server";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBoxBackUpOrCopy
            // 
            this.groupBoxBackUpOrCopy.Controls.Add(this.radioButtonCopy);
            this.groupBoxBackUpOrCopy.Controls.Add(this.radioButtonBackUp);
            this.groupBoxBackUpOrCopy.Location = new System.Drawing.Point(11, 6);
            this.groupBoxBackUpOrCopy.Name = "groupBoxBackUpOrCopy";
            this.groupBoxBackUpOrCopy.Size = new System.Drawing.Size(314, 31);
            this.groupBoxBackUpOrCopy.TabIndex = 0;
            this.groupBoxBackUpOrCopy.TabStop = false;
            // 
            // radioButtonCopy
            // 
            this.radioButtonCopy.AutoSize = true;
            this.radioButtonCopy.Location = new System.Drawing.Point(164, 9);
            this.radioButtonCopy.Name = "radioButtonCopy";
            this.radioButtonCopy.Size = new System.Drawing.Size(107, 16);
            this.radioButtonCopy.TabIndex = 1;
            this.radioButtonCopy.Text = "データベースコピー";
            this.radioButtonCopy.UseVisualStyleBackColor = true;
            this.radioButtonCopy.CheckedChanged += new System.EventHandler(this.radioButtonCopy_CheckedChanged);
            // 
            // radioButtonBackUp
            // 
            this.radioButtonBackUp.AutoSize = true;
            this.radioButtonBackUp.Checked = true;
            this.radioButtonBackUp.Location = new System.Drawing.Point(11, 9);
            this.radioButtonBackUp.Name = "radioButtonBackUp";
            this.radioButtonBackUp.Size = new System.Drawing.Size(130, 16);
            this.radioButtonBackUp.TabIndex = 0;
            this.radioButtonBackUp.TabStop = true;
            this.radioButtonBackUp.Text = "データベースバックアップ";
            this.radioButtonBackUp.UseVisualStyleBackColor = true;
            this.radioButtonBackUp.CheckedChanged += new System.EventHandler(this.radioButtonBackUp_CheckedChanged);
            // 
            // groupBoxCopy
            // 
            this.groupBoxCopy.Controls.Add(this.buttonClearCopy);
            this.groupBoxCopy.Controls.Add(this.labelLine2);
            this.groupBoxCopy.Controls.Add(this.btnLocalDirCopy);
            this.groupBoxCopy.Controls.Add(this.labelLocalDirCopy);
            this.groupBoxCopy.Controls.Add(this.textBoxLocalDirCopy);
            this.groupBoxCopy.Controls.Add(this.btnRemoteDirTo);
            this.groupBoxCopy.Controls.Add(this.labelRemoteDirTo);
            this.groupBoxCopy.Controls.Add(this.textBoxRemoteDirTo);
            this.groupBoxCopy.Controls.Add(this.btnRemoteDirFrom);
            this.groupBoxCopy.Controls.Add(this.labelRemoteDirFrom);
            this.groupBoxCopy.Controls.Add(this.textBoxRemoteDirFrom);
            this.groupBoxCopy.Controls.Add(this.labelLine1);
            this.groupBoxCopy.Controls.Add(this.comboBoxDBNamesTo);
            this.groupBoxCopy.Controls.Add(this.labelProgress2);
            this.groupBoxCopy.Controls.Add(this.buttonExecuteCopy);
            this.groupBoxCopy.Controls.Add(this.btnCopyToTest);
            this.groupBoxCopy.Controls.Add(this.btnCopyToSet);
            this.groupBoxCopy.Controls.Add(this.btnCopyFromTest);
            this.groupBoxCopy.Controls.Add(this.btnCopyFromSet);
            this.groupBoxCopy.Controls.Add(this.textBoxServerTo);
            this.groupBoxCopy.Controls.Add(this.labelServerTo);
            this.groupBoxCopy.Controls.Add(this.groupBoxAuthTo);
            this.groupBoxCopy.Controls.Add(this.labelDBNameTo);
            this.groupBoxCopy.Controls.Add(this.textBoxDBNamesTo);
            this.groupBoxCopy.Controls.Add(this.textBoxServerFrom);
            this.groupBoxCopy.Controls.Add(this.labelServerFrom);
            this.groupBoxCopy.Controls.Add(this.groupBoxAuthFrom);
            this.groupBoxCopy.Controls.Add(this.labelDBNameFrom);
            this.groupBoxCopy.Controls.Add(this.textBoxDBNamesFrom);
            this.groupBoxCopy.Location = new System.Drawing.Point(331, 43);
            this.groupBoxCopy.Name = "groupBoxCopy";
            this.groupBoxCopy.Size = new System.Drawing.Size(324, 485);
            this.groupBoxCopy.TabIndex = 2;
            this.groupBoxCopy.TabStop = false;
            this.groupBoxCopy.Text = "データベースコピー";
            // 
            // buttonClearCopy
            // 
            this.buttonClearCopy.Location = new System.Drawing.Point(150, 453);
            this.buttonClearCopy.Name = "buttonClearCopy";
            this.buttonClearCopy.Size = new System.Drawing.Size(75, 23);
            this.buttonClearCopy.TabIndex = 27;
            this.buttonClearCopy.Text = "クリア";
            this.buttonClearCopy.UseVisualStyleBackColor = true;
            this.buttonClearCopy.Click += new System.EventHandler(this.buttonClearCopy_Click);
            // 
            // labelLine2
            // 
            this.labelLine2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelLine2.Location = new System.Drawing.Point(7, 242);
            this.labelLine2.Name = "labelLine2";
            this.labelLine2.Size = new System.Drawing.Size(280, 1);
            this.labelLine2.TabIndex = 14;
            this.labelLine2.Text = "label1";
            // 
            // btnLocalDirCopy
            // 
            this.btnLocalDirCopy.Location = new System.Drawing.Point(260, 212);
            this.btnLocalDirCopy.Name = "btnLocalDirCopy";
            this.btnLocalDirCopy.Size = new System.Drawing.Size(47, 23);
            this.btnLocalDirCopy.TabIndex = 13;
            this.btnLocalDirCopy.Text = "参照";
            this.btnLocalDirCopy.UseVisualStyleBackColor = true;
            this.btnLocalDirCopy.Click += new System.EventHandler(this.btnLocalDirCopy_Click);
            // 
            // labelLocalDirCopy
            // 
            this.labelLocalDirCopy.AutoSize = true;
            this.labelLocalDirCopy.Location = new System.Drawing.Point(10, 212);
            this.labelLocalDirCopy.Name = "labelLocalDirCopy";
            this.labelLocalDirCopy.Size = new System.Drawing.Size(102, 12);
            this.labelLocalDirCopy.TabIndex = 11;
            this.labelLocalDirCopy.Text = "ローカル作業フォルダ";
            // 
            // textBoxLocalDirCopy
            // 
            this.textBoxLocalDirCopy.Location = new System.Drawing.Point(120, 209);
            this.textBoxLocalDirCopy.Name = "textBoxLocalDirCopy";
            this.textBoxLocalDirCopy.Size = new System.Drawing.Size(134, 19);
            this.textBoxLocalDirCopy.TabIndex = 12;
            this.textBoxLocalDirCopy.Text = "C:\\";
            // 
            // btnRemoteDirTo
            // 
            this.btnRemoteDirTo.Location = new System.Drawing.Point(257, 428);
            this.btnRemoteDirTo.Name = "btnRemoteDirTo";
            this.btnRemoteDirTo.Size = new System.Drawing.Size(47, 23);
            this.btnRemoteDirTo.TabIndex = 25;
            this.btnRemoteDirTo.Text = "テスト";
            this.btnRemoteDirTo.UseVisualStyleBackColor = true;
            this.btnRemoteDirTo.Click += new System.EventHandler(this.btnRemoteDirTo_Click);
            // 
            // labelRemoteDirTo
            // 
            this.labelRemoteDirTo.AutoSize = true;
            this.labelRemoteDirTo.Location = new System.Drawing.Point(4, 431);
            this.labelRemoteDirTo.Name = "labelRemoteDirTo";
            this.labelRemoteDirTo.Size = new System.Drawing.Size(64, 12);
            this.labelRemoteDirTo.TabIndex = 23;
            this.labelRemoteDirTo.Text = "作業フォルダ";
            // 
            // textBoxRemoteDirTo
            // 
            this.textBoxRemoteDirTo.Location = new System.Drawing.Point(92, 428);
            this.textBoxRemoteDirTo.Name = "textBoxRemoteDirTo";
            this.textBoxRemoteDirTo.Size = new System.Drawing.Size(154, 19);
            this.textBoxRemoteDirTo.TabIndex = 24;
            this.textBoxRemoteDirTo.Text = "C:\\";
            // 
            // btnRemoteDirFrom
            // 
            this.btnRemoteDirFrom.Location = new System.Drawing.Point(259, 172);
            this.btnRemoteDirFrom.Name = "btnRemoteDirFrom";
            this.btnRemoteDirFrom.Size = new System.Drawing.Size(47, 23);
            this.btnRemoteDirFrom.TabIndex = 9;
            this.btnRemoteDirFrom.Text = "テスト";
            this.btnRemoteDirFrom.UseVisualStyleBackColor = true;
            this.btnRemoteDirFrom.Click += new System.EventHandler(this.btnRemoteDirFrom_Click);
            // 
            // labelRemoteDirFrom
            // 
            this.labelRemoteDirFrom.AutoSize = true;
            this.labelRemoteDirFrom.Location = new System.Drawing.Point(9, 175);
            this.labelRemoteDirFrom.Name = "labelRemoteDirFrom";
            this.labelRemoteDirFrom.Size = new System.Drawing.Size(64, 12);
            this.labelRemoteDirFrom.TabIndex = 7;
            this.labelRemoteDirFrom.Text = "作業フォルダ";
            // 
            // textBoxRemoteDirFrom
            // 
            this.textBoxRemoteDirFrom.Location = new System.Drawing.Point(94, 172);
            this.textBoxRemoteDirFrom.Name = "textBoxRemoteDirFrom";
            this.textBoxRemoteDirFrom.Size = new System.Drawing.Size(154, 19);
            this.textBoxRemoteDirFrom.TabIndex = 8;
            this.textBoxRemoteDirFrom.Text = "C:\\";
            // 
            // labelLine1
            // 
            this.labelLine1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelLine1.Location = new System.Drawing.Point(7, 198);
            this.labelLine1.Name = "labelLine1";
            this.labelLine1.Size = new System.Drawing.Size(280, 1);
            this.labelLine1.TabIndex = 10;
            this.labelLine1.Text = "label1";
            // 
            // comboBoxDBNamesTo
            // 
            this.comboBoxDBNamesTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDBNamesTo.FormattingEnabled = true;
            this.comboBoxDBNamesTo.Items.AddRange(new object[] {
            "元の名前",
            "元の名前+年月日",
            "元の名前+年月日+時分秒",
            "入力",
            "入力+年月日",
            "入力+年月日+時分秒",
            ""});
            this.comboBoxDBNamesTo.Location = new System.Drawing.Point(92, 402);
            this.comboBoxDBNamesTo.Name = "comboBoxDBNamesTo";
            this.comboBoxDBNamesTo.Size = new System.Drawing.Size(194, 20);
            this.comboBoxDBNamesTo.TabIndex = 22;
            this.comboBoxDBNamesTo.SelectedIndexChanged += new System.EventHandler(this.comboBoxDBNamesTo_SelectedIndexChanged);
            // 
            // labelProgress2
            // 
            this.labelProgress2.AutoSize = true;
            this.labelProgress2.Location = new System.Drawing.Point(5, 458);
            this.labelProgress2.Name = "labelProgress2";
            this.labelProgress2.Size = new System.Drawing.Size(53, 12);
            this.labelProgress2.TabIndex = 26;
            this.labelProgress2.Text = "進行状況";
            // 
            // buttonExecuteCopy
            // 
            this.buttonExecuteCopy.Location = new System.Drawing.Point(232, 453);
            this.buttonExecuteCopy.Name = "buttonExecuteCopy";
            this.buttonExecuteCopy.Size = new System.Drawing.Size(75, 23);
            this.buttonExecuteCopy.TabIndex = 28;
            this.buttonExecuteCopy.Text = "実行";
            this.buttonExecuteCopy.UseVisualStyleBackColor = true;
            this.buttonExecuteCopy.Click += new System.EventHandler(this.buttonExecuteCopy_Click);
            // 
            // btnCopyToTest
            // 
            this.btnCopyToTest.Location = new System.Drawing.Point(260, 247);
            this.btnCopyToTest.Name = "btnCopyToTest";
            this.btnCopyToTest.Size = new System.Drawing.Size(47, 23);
            this.btnCopyToTest.TabIndex = 18;
            this.btnCopyToTest.Text = "テスト";
            this.btnCopyToTest.UseVisualStyleBackColor = true;
            this.btnCopyToTest.Click += new System.EventHandler(this.btnCopyToTest_Click);
            // 
            // btnCopyToSet
            // 
            this.btnCopyToSet.Location = new System.Drawing.Point(209, 247);
            this.btnCopyToSet.Name = "btnCopyToSet";
            this.btnCopyToSet.Size = new System.Drawing.Size(47, 23);
            this.btnCopyToSet.TabIndex = 17;
            this.btnCopyToSet.Text = "参照";
            this.btnCopyToSet.UseVisualStyleBackColor = true;
            this.btnCopyToSet.Click += new System.EventHandler(this.btnCopyToSet_Click);
            // 
            // btnCopyFromTest
            // 
            this.btnCopyFromTest.Location = new System.Drawing.Point(264, 17);
            this.btnCopyFromTest.Name = "btnCopyFromTest";
            this.btnCopyFromTest.Size = new System.Drawing.Size(47, 23);
            this.btnCopyFromTest.TabIndex = 3;
            this.btnCopyFromTest.Text = "テスト";
            this.btnCopyFromTest.UseVisualStyleBackColor = true;
            this.btnCopyFromTest.Click += new System.EventHandler(this.btnCopyFromTest_Click);
            // 
            // btnCopyFromSet
            // 
            this.btnCopyFromSet.Location = new System.Drawing.Point(213, 17);
            this.btnCopyFromSet.Name = "btnCopyFromSet";
            this.btnCopyFromSet.Size = new System.Drawing.Size(47, 23);
            this.btnCopyFromSet.TabIndex = 2;
            this.btnCopyFromSet.Text = "参照";
            this.btnCopyFromSet.UseVisualStyleBackColor = true;
            this.btnCopyFromSet.Click += new System.EventHandler(this.btnCopyFromSet_Click);
            // 
            // textBoxServerTo
            // 
            this.textBoxServerTo.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textBoxServerTo.Location = new System.Drawing.Point(95, 251);
            this.textBoxServerTo.Name = "textBoxServerTo";
            this.textBoxServerTo.Size = new System.Drawing.Size(108, 19);
            this.textBoxServerTo.TabIndex = 16;
            this.textBoxServerTo.TextChanged += new System.EventHandler(this.textBoxServerTo_TextChanged);
            // 
            // labelServerTo
            // 
            this.labelServerTo.AutoSize = true;
            this.labelServerTo.Location = new System.Drawing.Point(5, 254);
            this.labelServerTo.Name = "labelServerTo";
            this.labelServerTo.Size = new System.Drawing.Size(84, 12);
            this.labelServerTo.TabIndex = 15;
            this.labelServerTo.Text = "コピー先サーバー";
            // 
            // groupBoxAuthTo
            // 
            this.groupBoxAuthTo.Controls.Add(this.textBoxPasswordToWin);
            this.groupBoxAuthTo.Controls.Add(this.textBoxUserNameToWin);
            this.groupBoxAuthTo.Controls.Add(this.labelPasswordTo);
            this.groupBoxAuthTo.Controls.Add(this.textBoxPasswordToSQL);
            this.groupBoxAuthTo.Controls.Add(this.labelUserNameTo);
            this.groupBoxAuthTo.Controls.Add(this.textBoxUserNameToSQL);
            this.groupBoxAuthTo.Controls.Add(this.radioButtonSQLTo);
            this.groupBoxAuthTo.Controls.Add(this.radioButtonWindowsTo);
            this.groupBoxAuthTo.Location = new System.Drawing.Point(7, 276);
            this.groupBoxAuthTo.Name = "groupBoxAuthTo";
            this.groupBoxAuthTo.Size = new System.Drawing.Size(292, 95);
            this.groupBoxAuthTo.TabIndex = 19;
            this.groupBoxAuthTo.TabStop = false;
            this.groupBoxAuthTo.Text = "認証方法とアカウント";
            // 
            // textBoxPasswordToWin
            // 
            this.textBoxPasswordToWin.Location = new System.Drawing.Point(176, 62);
            this.textBoxPasswordToWin.Name = "textBoxPasswordToWin";
            this.textBoxPasswordToWin.PasswordChar = '*';
            this.textBoxPasswordToWin.Size = new System.Drawing.Size(73, 19);
            this.textBoxPasswordToWin.TabIndex = 7;
            this.textBoxPasswordToWin.TextChanged += new System.EventHandler(this.textBoxPasswordToWin_TextChanged);
            // 
            // textBoxUserNameToWin
            // 
            this.textBoxUserNameToWin.Location = new System.Drawing.Point(176, 37);
            this.textBoxUserNameToWin.Name = "textBoxUserNameToWin";
            this.textBoxUserNameToWin.Size = new System.Drawing.Size(73, 19);
            this.textBoxUserNameToWin.TabIndex = 4;
            this.textBoxUserNameToWin.TextChanged += new System.EventHandler(this.textBoxUserNameToWin_TextChanged);
            // 
            // labelPasswordTo
            // 
            this.labelPasswordTo.AutoSize = true;
            this.labelPasswordTo.Location = new System.Drawing.Point(6, 65);
            this.labelPasswordTo.Name = "labelPasswordTo";
            this.labelPasswordTo.Size = new System.Drawing.Size(52, 12);
            this.labelPasswordTo.TabIndex = 5;
            this.labelPasswordTo.Text = "パスワード";
            // 
            // textBoxPasswordToSQL
            // 
            this.textBoxPasswordToSQL.Location = new System.Drawing.Point(88, 62);
            this.textBoxPasswordToSQL.Name = "textBoxPasswordToSQL";
            this.textBoxPasswordToSQL.PasswordChar = '*';
            this.textBoxPasswordToSQL.Size = new System.Drawing.Size(73, 19);
            this.textBoxPasswordToSQL.TabIndex = 6;
            this.textBoxPasswordToSQL.TextChanged += new System.EventHandler(this.textBoxPasswordToSQL_TextChanged);
            // 
            // labelUserNameTo
            // 
            this.labelUserNameTo.AutoSize = true;
            this.labelUserNameTo.Location = new System.Drawing.Point(6, 40);
            this.labelUserNameTo.Name = "labelUserNameTo";
            this.labelUserNameTo.Size = new System.Drawing.Size(57, 12);
            this.labelUserNameTo.TabIndex = 2;
            this.labelUserNameTo.Text = "ユーザー名";
            // 
            // textBoxUserNameToSQL
            // 
            this.textBoxUserNameToSQL.Location = new System.Drawing.Point(88, 37);
            this.textBoxUserNameToSQL.Name = "textBoxUserNameToSQL";
            this.textBoxUserNameToSQL.Size = new System.Drawing.Size(73, 19);
            this.textBoxUserNameToSQL.TabIndex = 3;
            this.textBoxUserNameToSQL.TextChanged += new System.EventHandler(this.textBoxUserNameToSQL_TextChanged);
            // 
            // radioButtonSQLTo
            // 
            this.radioButtonSQLTo.AutoSize = true;
            this.radioButtonSQLTo.Checked = true;
            this.radioButtonSQLTo.Location = new System.Drawing.Point(18, 15);
            this.radioButtonSQLTo.Name = "radioButtonSQLTo";
            this.radioButtonSQLTo.Size = new System.Drawing.Size(105, 16);
            this.radioButtonSQLTo.TabIndex = 0;
            this.radioButtonSQLTo.TabStop = true;
            this.radioButtonSQLTo.Text = "SQL Server認証";
            this.radioButtonSQLTo.UseVisualStyleBackColor = true;
            this.radioButtonSQLTo.CheckedChanged += new System.EventHandler(this.radioButtonSQLTo_CheckedChanged);
            // 
            // radioButtonWindowsTo
            // 
            this.radioButtonWindowsTo.AutoSize = true;
            this.radioButtonWindowsTo.Location = new System.Drawing.Point(134, 15);
            this.radioButtonWindowsTo.Name = "radioButtonWindowsTo";
            this.radioButtonWindowsTo.Size = new System.Drawing.Size(91, 16);
            this.radioButtonWindowsTo.TabIndex = 1;
            this.radioButtonWindowsTo.Text = "Windows認証";
            this.radioButtonWindowsTo.UseVisualStyleBackColor = true;
            this.radioButtonWindowsTo.CheckedChanged += new System.EventHandler(this.radioButtonWindowsTo_CheckedChanged);
            // 
            // labelDBNameTo
            // 
            this.labelDBNameTo.AutoSize = true;
            this.labelDBNameTo.Location = new System.Drawing.Point(6, 380);
            this.labelDBNameTo.Name = "labelDBNameTo";
            this.labelDBNameTo.Size = new System.Drawing.Size(62, 12);
            this.labelDBNameTo.TabIndex = 20;
            this.labelDBNameTo.Text = "データベース";
            // 
            // textBoxDBNamesTo
            // 
            this.textBoxDBNamesTo.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textBoxDBNamesTo.Location = new System.Drawing.Point(92, 377);
            this.textBoxDBNamesTo.Name = "textBoxDBNamesTo";
            this.textBoxDBNamesTo.Size = new System.Drawing.Size(194, 19);
            this.textBoxDBNamesTo.TabIndex = 21;
            this.textBoxDBNamesTo.TextChanged += new System.EventHandler(this.textBoxDBNamesTo_TextChanged);
            // 
            // textBoxServerFrom
            // 
            this.textBoxServerFrom.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textBoxServerFrom.Location = new System.Drawing.Point(96, 21);
            this.textBoxServerFrom.Name = "textBoxServerFrom";
            this.textBoxServerFrom.Size = new System.Drawing.Size(111, 19);
            this.textBoxServerFrom.TabIndex = 1;
            this.textBoxServerFrom.TextChanged += new System.EventHandler(this.textBoxServerFrom_TextChanged);
            // 
            // labelServerFrom
            // 
            this.labelServerFrom.AutoSize = true;
            this.labelServerFrom.Location = new System.Drawing.Point(6, 24);
            this.labelServerFrom.Name = "labelServerFrom";
            this.labelServerFrom.Size = new System.Drawing.Size(84, 12);
            this.labelServerFrom.TabIndex = 0;
            this.labelServerFrom.Text = "コピー元サーバー";
            // 
            // groupBoxAuthFrom
            // 
            this.groupBoxAuthFrom.Controls.Add(this.textBoxPasswordFromWin);
            this.groupBoxAuthFrom.Controls.Add(this.textBoxUserNameFromWin);
            this.groupBoxAuthFrom.Controls.Add(this.labelPasswordFrom);
            this.groupBoxAuthFrom.Controls.Add(this.textBoxPasswordFromSQL);
            this.groupBoxAuthFrom.Controls.Add(this.labelUserNameFrom);
            this.groupBoxAuthFrom.Controls.Add(this.textBoxUserNameFromSQL);
            this.groupBoxAuthFrom.Controls.Add(this.radioButtonSQLFrom);
            this.groupBoxAuthFrom.Controls.Add(this.radioButtonWindowsFrom);
            this.groupBoxAuthFrom.Location = new System.Drawing.Point(6, 46);
            this.groupBoxAuthFrom.Name = "groupBoxAuthFrom";
            this.groupBoxAuthFrom.Size = new System.Drawing.Size(292, 95);
            this.groupBoxAuthFrom.TabIndex = 4;
            this.groupBoxAuthFrom.TabStop = false;
            this.groupBoxAuthFrom.Text = "認証方法とアカウント";
            // 
            // textBoxPasswordFromWin
            // 
            this.textBoxPasswordFromWin.Location = new System.Drawing.Point(176, 62);
            this.textBoxPasswordFromWin.Name = "textBoxPasswordFromWin";
            this.textBoxPasswordFromWin.PasswordChar = '*';
            this.textBoxPasswordFromWin.Size = new System.Drawing.Size(78, 19);
            this.textBoxPasswordFromWin.TabIndex = 7;
            this.textBoxPasswordFromWin.TextChanged += new System.EventHandler(this.textBoxPasswordFromWin_TextChanged);
            // 
            // textBoxUserNameFromWin
            // 
            this.textBoxUserNameFromWin.Location = new System.Drawing.Point(176, 37);
            this.textBoxUserNameFromWin.Name = "textBoxUserNameFromWin";
            this.textBoxUserNameFromWin.Size = new System.Drawing.Size(78, 19);
            this.textBoxUserNameFromWin.TabIndex = 4;
            this.textBoxUserNameFromWin.TextChanged += new System.EventHandler(this.textBoxUserNameFromWin_TextChanged);
            // 
            // labelPasswordFrom
            // 
            this.labelPasswordFrom.AutoSize = true;
            this.labelPasswordFrom.Location = new System.Drawing.Point(6, 65);
            this.labelPasswordFrom.Name = "labelPasswordFrom";
            this.labelPasswordFrom.Size = new System.Drawing.Size(52, 12);
            this.labelPasswordFrom.TabIndex = 5;
            this.labelPasswordFrom.Text = "パスワード";
            // 
            // textBoxPasswordFromSQL
            // 
            this.textBoxPasswordFromSQL.Location = new System.Drawing.Point(88, 62);
            this.textBoxPasswordFromSQL.Name = "textBoxPasswordFromSQL";
            this.textBoxPasswordFromSQL.PasswordChar = '*';
            this.textBoxPasswordFromSQL.Size = new System.Drawing.Size(78, 19);
            this.textBoxPasswordFromSQL.TabIndex = 6;
            this.textBoxPasswordFromSQL.TextChanged += new System.EventHandler(this.textBoxPasswordFromSQL_TextChanged);
            // 
            // labelUserNameFrom
            // 
            this.labelUserNameFrom.AutoSize = true;
            this.labelUserNameFrom.Location = new System.Drawing.Point(6, 40);
            this.labelUserNameFrom.Name = "labelUserNameFrom";
            this.labelUserNameFrom.Size = new System.Drawing.Size(57, 12);
            this.labelUserNameFrom.TabIndex = 2;
            this.labelUserNameFrom.Text = "ユーザー名";
            // 
            // textBoxUserNameFromSQL
            // 
            this.textBoxUserNameFromSQL.Location = new System.Drawing.Point(88, 37);
            this.textBoxUserNameFromSQL.Name = "textBoxUserNameFromSQL";
            this.textBoxUserNameFromSQL.Size = new System.Drawing.Size(78, 19);
            this.textBoxUserNameFromSQL.TabIndex = 3;
            this.textBoxUserNameFromSQL.TextChanged += new System.EventHandler(this.textBoxUserNameFromSQL_TextChanged);
            // 
            // radioButtonSQLFrom
            // 
            this.radioButtonSQLFrom.AutoSize = true;
            this.radioButtonSQLFrom.Checked = true;
            this.radioButtonSQLFrom.Location = new System.Drawing.Point(18, 15);
            this.radioButtonSQLFrom.Name = "radioButtonSQLFrom";
            this.radioButtonSQLFrom.Size = new System.Drawing.Size(105, 16);
            this.radioButtonSQLFrom.TabIndex = 0;
            this.radioButtonSQLFrom.TabStop = true;
            this.radioButtonSQLFrom.Text = "SQL Server認証";
            this.radioButtonSQLFrom.UseVisualStyleBackColor = true;
            this.radioButtonSQLFrom.CheckedChanged += new System.EventHandler(this.radioButtonSQLFrom_CheckedChanged);
            // 
            // radioButtonWindowsFrom
            // 
            this.radioButtonWindowsFrom.AutoSize = true;
            this.radioButtonWindowsFrom.Location = new System.Drawing.Point(134, 15);
            this.radioButtonWindowsFrom.Name = "radioButtonWindowsFrom";
            this.radioButtonWindowsFrom.Size = new System.Drawing.Size(91, 16);
            this.radioButtonWindowsFrom.TabIndex = 1;
            this.radioButtonWindowsFrom.Text = "Windows認証";
            this.radioButtonWindowsFrom.UseVisualStyleBackColor = true;
            this.radioButtonWindowsFrom.CheckedChanged += new System.EventHandler(this.radioButtonWindowsFrom_CheckedChanged);
            // 
            // labelDBNameFrom
            // 
            this.labelDBNameFrom.AutoSize = true;
            this.labelDBNameFrom.Location = new System.Drawing.Point(7, 150);
            this.labelDBNameFrom.Name = "labelDBNameFrom";
            this.labelDBNameFrom.Size = new System.Drawing.Size(62, 12);
            this.labelDBNameFrom.TabIndex = 5;
            this.labelDBNameFrom.Text = "データベース";
            // 
            // textBoxDBNamesFrom
            // 
            this.textBoxDBNamesFrom.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textBoxDBNamesFrom.Location = new System.Drawing.Point(94, 147);
            this.textBoxDBNamesFrom.Name = "textBoxDBNamesFrom";
            this.textBoxDBNamesFrom.Size = new System.Drawing.Size(207, 19);
            this.textBoxDBNamesFrom.TabIndex = 6;
            this.textBoxDBNamesFrom.TextChanged += new System.EventHandler(this.textBoxDBNamesFrom_TextChanged);
            // 
            // groupBoxBackUp
            // 
            this.groupBoxBackUp.Controls.Add(this.groupBox2GB);
            this.groupBoxBackUp.Controls.Add(this.btnSearch);
            this.groupBoxBackUp.Controls.Add(this.labelServer);
            this.groupBoxBackUp.Controls.Add(this.labelProgress);
            this.groupBoxBackUp.Controls.Add(this.buttonConnectTest);
            this.groupBoxBackUp.Controls.Add(this.groupBoxAuth);
            this.groupBoxBackUp.Controls.Add(this.buttonClear);
            this.groupBoxBackUp.Controls.Add(this.comboBoxSave);
            this.groupBoxBackUp.Controls.Add(this.labelDBName);
            this.groupBoxBackUp.Controls.Add(this.WorkingDirectory);
            this.groupBoxBackUp.Controls.Add(this.labelSave);
            this.groupBoxBackUp.Controls.Add(this.textBoxDBNames);
            this.groupBoxBackUp.Controls.Add(this.textBoxServer);
            this.groupBoxBackUp.Controls.Add(this.buttonExecute);
            this.groupBoxBackUp.Location = new System.Drawing.Point(11, 43);
            this.groupBoxBackUp.Name = "groupBoxBackUp";
            this.groupBoxBackUp.Size = new System.Drawing.Size(314, 485);
            this.groupBoxBackUp.TabIndex = 1;
            this.groupBoxBackUp.TabStop = false;
            this.groupBoxBackUp.Text = "データベースバックアップ";
            // 
            // groupBox2GB
            // 
            this.groupBox2GB.Controls.Add(this.radioButtonFileStream);
            this.groupBox2GB.Controls.Add(this.radioButtonDivide);
            this.groupBox2GB.Controls.Add(this.radioButtonNon);
            this.groupBox2GB.Location = new System.Drawing.Point(10, 290);
            this.groupBox2GB.Name = "groupBox2GB";
            this.groupBox2GB.Size = new System.Drawing.Size(289, 64);
            this.groupBox2GB.TabIndex = 10;
            this.groupBox2GB.TabStop = false;
            this.groupBox2GB.Text = "2GB超のバックアップファイルの扱い";
            // 
            // radioButtonFileStream
            // 
            this.radioButtonFileStream.AutoSize = true;
            this.radioButtonFileStream.Location = new System.Drawing.Point(6, 38);
            this.radioButtonFileStream.Name = "radioButtonFileStream";
            this.radioButtonFileStream.Size = new System.Drawing.Size(271, 16);
            this.radioButtonFileStream.TabIndex = 2;
            this.radioButtonFileStream.Text = "FileSteamデータ型を利用（SQL Server2008/2012）";
            this.radioButtonFileStream.UseVisualStyleBackColor = true;
            // 
            // radioButtonDivide
            // 
            this.radioButtonDivide.AutoSize = true;
            this.radioButtonDivide.Checked = true;
            this.radioButtonDivide.Location = new System.Drawing.Point(54, 18);
            this.radioButtonDivide.Name = "radioButtonDivide";
            this.radioButtonDivide.Size = new System.Drawing.Size(219, 16);
            this.radioButtonDivide.TabIndex = 1;
            this.radioButtonDivide.TabStop = true;
            this.radioButtonDivide.Text = "付属のdivide.exeをサーバにコピーして使う";
            this.radioButtonDivide.UseVisualStyleBackColor = true;
            // 
            // radioButtonNon
            // 
            this.radioButtonNon.AutoSize = true;
            this.radioButtonNon.Location = new System.Drawing.Point(6, 17);
            this.radioButtonNon.Name = "radioButtonNon";
            this.radioButtonNon.Size = new System.Drawing.Size(42, 16);
            this.radioButtonNon.TabIndex = 0;
            this.radioButtonNon.Text = "なし";
            this.radioButtonNon.UseVisualStyleBackColor = true;
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(199, 17);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(47, 23);
            this.btnSearch.TabIndex = 2;
            this.btnSearch.Text = "参照";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // labelServer
            // 
            this.labelServer.AutoSize = true;
            this.labelServer.Location = new System.Drawing.Point(6, 24);
            this.labelServer.Name = "labelServer";
            this.labelServer.Size = new System.Drawing.Size(45, 12);
            this.labelServer.TabIndex = 0;
            this.labelServer.Text = "サーバー";
            // 
            // labelProgress
            // 
            this.labelProgress.AutoSize = true;
            this.labelProgress.Location = new System.Drawing.Point(9, 368);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(53, 12);
            this.labelProgress.TabIndex = 11;
            this.labelProgress.Text = "進行状況";
            // 
            // buttonConnectTest
            // 
            this.buttonConnectTest.Location = new System.Drawing.Point(252, 17);
            this.buttonConnectTest.Name = "buttonConnectTest";
            this.buttonConnectTest.Size = new System.Drawing.Size(47, 23);
            this.buttonConnectTest.TabIndex = 3;
            this.buttonConnectTest.Text = "テスト";
            this.buttonConnectTest.UseVisualStyleBackColor = true;
            this.buttonConnectTest.Click += new System.EventHandler(this.buttonConnectTest_Click);
            // 
            // groupBoxAuth
            // 
            this.groupBoxAuth.Controls.Add(this.textBoxPasswordWin);
            this.groupBoxAuth.Controls.Add(this.textBoxUserNameWin);
            this.groupBoxAuth.Controls.Add(this.labelPassword);
            this.groupBoxAuth.Controls.Add(this.textBoxPasswordSQL);
            this.groupBoxAuth.Controls.Add(this.labelUserName);
            this.groupBoxAuth.Controls.Add(this.textBoxUserNameSQL);
            this.groupBoxAuth.Controls.Add(this.radioButtonSQL);
            this.groupBoxAuth.Controls.Add(this.radioButtonWindows);
            this.groupBoxAuth.Location = new System.Drawing.Point(8, 46);
            this.groupBoxAuth.Name = "groupBoxAuth";
            this.groupBoxAuth.Size = new System.Drawing.Size(292, 95);
            this.groupBoxAuth.TabIndex = 4;
            this.groupBoxAuth.TabStop = false;
            this.groupBoxAuth.Text = "認証方法とアカウント";
            // 
            // textBoxPasswordWin
            // 
            this.textBoxPasswordWin.Location = new System.Drawing.Point(177, 62);
            this.textBoxPasswordWin.Name = "textBoxPasswordWin";
            this.textBoxPasswordWin.PasswordChar = '*';
            this.textBoxPasswordWin.Size = new System.Drawing.Size(86, 19);
            this.textBoxPasswordWin.TabIndex = 7;
            this.textBoxPasswordWin.TextChanged += new System.EventHandler(this.textBoxPasswordWin_TextChanged);
            // 
            // textBoxUserNameWin
            // 
            this.textBoxUserNameWin.Location = new System.Drawing.Point(177, 37);
            this.textBoxUserNameWin.Name = "textBoxUserNameWin";
            this.textBoxUserNameWin.Size = new System.Drawing.Size(86, 19);
            this.textBoxUserNameWin.TabIndex = 4;
            this.textBoxUserNameWin.TextChanged += new System.EventHandler(this.textBoxUserNameWin_TextChanged);
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(6, 65);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(52, 12);
            this.labelPassword.TabIndex = 5;
            this.labelPassword.Text = "パスワード";
            // 
            // textBoxPasswordSQL
            // 
            this.textBoxPasswordSQL.Location = new System.Drawing.Point(74, 62);
            this.textBoxPasswordSQL.Name = "textBoxPasswordSQL";
            this.textBoxPasswordSQL.PasswordChar = '*';
            this.textBoxPasswordSQL.Size = new System.Drawing.Size(86, 19);
            this.textBoxPasswordSQL.TabIndex = 6;
            this.textBoxPasswordSQL.TextChanged += new System.EventHandler(this.textBoxPasswordSQL_TextChanged);
            // 
            // labelUserName
            // 
            this.labelUserName.AutoSize = true;
            this.labelUserName.Location = new System.Drawing.Point(6, 40);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(57, 12);
            this.labelUserName.TabIndex = 2;
            this.labelUserName.Text = "ユーザー名";
            // 
            // textBoxUserNameSQL
            // 
            this.textBoxUserNameSQL.Location = new System.Drawing.Point(74, 37);
            this.textBoxUserNameSQL.Name = "textBoxUserNameSQL";
            this.textBoxUserNameSQL.Size = new System.Drawing.Size(86, 19);
            this.textBoxUserNameSQL.TabIndex = 3;
            this.textBoxUserNameSQL.TextChanged += new System.EventHandler(this.textBoxUserNameSQL_TextChanged);
            // 
            // radioButtonSQL
            // 
            this.radioButtonSQL.AutoSize = true;
            this.radioButtonSQL.Checked = true;
            this.radioButtonSQL.Location = new System.Drawing.Point(18, 15);
            this.radioButtonSQL.Name = "radioButtonSQL";
            this.radioButtonSQL.Size = new System.Drawing.Size(105, 16);
            this.radioButtonSQL.TabIndex = 0;
            this.radioButtonSQL.TabStop = true;
            this.radioButtonSQL.Text = "SQL Server認証";
            this.radioButtonSQL.UseVisualStyleBackColor = true;
            this.radioButtonSQL.CheckedChanged += new System.EventHandler(this.radioButtonSQL_CheckedChanged);
            // 
            // radioButtonWindows
            // 
            this.radioButtonWindows.AutoSize = true;
            this.radioButtonWindows.Location = new System.Drawing.Point(134, 15);
            this.radioButtonWindows.Name = "radioButtonWindows";
            this.radioButtonWindows.Size = new System.Drawing.Size(91, 16);
            this.radioButtonWindows.TabIndex = 1;
            this.radioButtonWindows.Text = "Windows認証";
            this.radioButtonWindows.UseVisualStyleBackColor = true;
            this.radioButtonWindows.CheckedChanged += new System.EventHandler(this.radioButtonWindows_CheckedChanged);
            // 
            // buttonClear
            // 
            this.buttonClear.Location = new System.Drawing.Point(143, 456);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(75, 23);
            this.buttonClear.TabIndex = 12;
            this.buttonClear.Text = "クリア";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // comboBoxSave
            // 
            this.comboBoxSave.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSave.FormattingEnabled = true;
            this.comboBoxSave.Items.AddRange(new object[] {
            "削除しない",
            "1日前まで",
            "1週間前まで",
            "2週間前まで",
            "3週間前まで",
            "4週間前まで",
            "1か月前まで",
            "3か月前まで",
            "1年前まで"});
            this.comboBoxSave.Location = new System.Drawing.Point(164, 262);
            this.comboBoxSave.Name = "comboBoxSave";
            this.comboBoxSave.Size = new System.Drawing.Size(136, 20);
            this.comboBoxSave.TabIndex = 9;
            this.comboBoxSave.TabStop = false;
            this.comboBoxSave.SelectedIndexChanged += new System.EventHandler(this.comboBoxSave_SelectedIndexChanged);
            // 
            // labelDBName
            // 
            this.labelDBName.AutoSize = true;
            this.labelDBName.Location = new System.Drawing.Point(7, 150);
            this.labelDBName.Name = "labelDBName";
            this.labelDBName.Size = new System.Drawing.Size(62, 12);
            this.labelDBName.TabIndex = 5;
            this.labelDBName.Text = "データベース";
            // 
            // WorkingDirectory
            // 
            this.WorkingDirectory.Controls.Add(this.btnLocalDir);
            this.WorkingDirectory.Controls.Add(this.btnRemoteDir);
            this.WorkingDirectory.Controls.Add(this.labelLocalDir);
            this.WorkingDirectory.Controls.Add(this.textBoxLocalDir);
            this.WorkingDirectory.Controls.Add(this.labelRemoteDir);
            this.WorkingDirectory.Controls.Add(this.textBoxRemoteDir);
            this.WorkingDirectory.Location = new System.Drawing.Point(9, 172);
            this.WorkingDirectory.Name = "WorkingDirectory";
            this.WorkingDirectory.Size = new System.Drawing.Size(292, 81);
            this.WorkingDirectory.TabIndex = 7;
            this.WorkingDirectory.TabStop = false;
            this.WorkingDirectory.Text = "作業フォルダ";
            // 
            // btnLocalDir
            // 
            this.btnLocalDir.Location = new System.Drawing.Point(234, 51);
            this.btnLocalDir.Name = "btnLocalDir";
            this.btnLocalDir.Size = new System.Drawing.Size(47, 23);
            this.btnLocalDir.TabIndex = 5;
            this.btnLocalDir.Text = "参照";
            this.btnLocalDir.UseVisualStyleBackColor = true;
            this.btnLocalDir.Click += new System.EventHandler(this.btnLocalDir_Click);
            // 
            // btnRemoteDir
            // 
            this.btnRemoteDir.Location = new System.Drawing.Point(234, 23);
            this.btnRemoteDir.Name = "btnRemoteDir";
            this.btnRemoteDir.Size = new System.Drawing.Size(47, 23);
            this.btnRemoteDir.TabIndex = 2;
            this.btnRemoteDir.Text = "テスト";
            this.btnRemoteDir.UseVisualStyleBackColor = true;
            this.btnRemoteDir.Click += new System.EventHandler(this.btnRemoteDir_Click);
            // 
            // labelLocalDir
            // 
            this.labelLocalDir.AutoSize = true;
            this.labelLocalDir.Location = new System.Drawing.Point(8, 51);
            this.labelLocalDir.Name = "labelLocalDir";
            this.labelLocalDir.Size = new System.Drawing.Size(55, 12);
            this.labelLocalDir.TabIndex = 3;
            this.labelLocalDir.Text = "ローカル側";
            // 
            // textBoxLocalDir
            // 
            this.textBoxLocalDir.Location = new System.Drawing.Point(73, 48);
            this.textBoxLocalDir.Name = "textBoxLocalDir";
            this.textBoxLocalDir.Size = new System.Drawing.Size(155, 19);
            this.textBoxLocalDir.TabIndex = 4;
            this.textBoxLocalDir.Text = "C:\\";
            this.textBoxLocalDir.TextChanged += new System.EventHandler(this.textBoxLocalDir_TextChanged);
            // 
            // labelRemoteDir
            // 
            this.labelRemoteDir.AutoSize = true;
            this.labelRemoteDir.Location = new System.Drawing.Point(6, 26);
            this.labelRemoteDir.Name = "labelRemoteDir";
            this.labelRemoteDir.Size = new System.Drawing.Size(57, 12);
            this.labelRemoteDir.TabIndex = 0;
            this.labelRemoteDir.Text = "サーバー側";
            // 
            // textBoxRemoteDir
            // 
            this.textBoxRemoteDir.Location = new System.Drawing.Point(73, 23);
            this.textBoxRemoteDir.Name = "textBoxRemoteDir";
            this.textBoxRemoteDir.Size = new System.Drawing.Size(155, 19);
            this.textBoxRemoteDir.TabIndex = 1;
            this.textBoxRemoteDir.Text = "C:\\";
            this.textBoxRemoteDir.TextChanged += new System.EventHandler(this.textBoxRemoteDir_TextChanged);
            // 
            // labelSave
            // 
            this.labelSave.AutoSize = true;
            this.labelSave.Location = new System.Drawing.Point(7, 265);
            this.labelSave.Name = "labelSave";
            this.labelSave.Size = new System.Drawing.Size(151, 12);
            this.labelSave.TabIndex = 8;
            this.labelSave.Text = "ローカルバックアップの保存期間";
            // 
            // textBoxDBNames
            // 
            this.textBoxDBNames.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textBoxDBNames.Location = new System.Drawing.Point(81, 147);
            this.textBoxDBNames.Name = "textBoxDBNames";
            this.textBoxDBNames.Size = new System.Drawing.Size(220, 19);
            this.textBoxDBNames.TabIndex = 6;
            this.textBoxDBNames.TextChanged += new System.EventHandler(this.textBoxDBName_TextChanged);
            // 
            // textBoxServer
            // 
            this.textBoxServer.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textBoxServer.Location = new System.Drawing.Point(80, 21);
            this.textBoxServer.Name = "textBoxServer";
            this.textBoxServer.Size = new System.Drawing.Size(111, 19);
            this.textBoxServer.TabIndex = 1;
            this.textBoxServer.TextChanged += new System.EventHandler(this.textBoxServer_TextChanged);
            // 
            // buttonExecute
            // 
            this.buttonExecute.Location = new System.Drawing.Point(224, 456);
            this.buttonExecute.Name = "buttonExecute";
            this.buttonExecute.Size = new System.Drawing.Size(75, 23);
            this.buttonExecute.TabIndex = 13;
            this.buttonExecute.Text = "実行";
            this.buttonExecute.UseVisualStyleBackColor = true;
            this.buttonExecute.Click += new System.EventHandler(this.buttonExecute_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(169, 48);
            this.contextMenuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip1_ItemClicked);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem1.Text = "toolStripMenuItem1";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(168, 22);
            this.toolStripMenuItem2.Text = "toolStripMenuItem2";
            // 
            // bgWorker
            // 
            this.bgWorker.WorkerReportsProgress = true;
            this.bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker_DoWork);
            this.bgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorker_RunWorkerCompleted);
            this.bgWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgWorker_ProgressChanged);
            // 
            // bgWorker2
            // 
            this.bgWorker2.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker2_DoWork);
            this.bgWorker2.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorker2_RunWorkerCompleted);
            this.bgWorker2.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgWorker2_ProgressChanged);
            // 
            // FormSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(698, 681);
            this.Controls.Add(this.labelTaskName);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.textBoxTaskName);
            this.Controls.Add(this.comboBoxTrigger);
            this.Controls.Add(this.btnDeleteTrigger);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.btnCreateTrigger);
            this.Controls.Add(this.comboBoxMethod);
            this.Controls.Add(this.buttonSet);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSet";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "タスクの設定";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBoxDaily.ResumeLayout(false);
            this.groupBoxDaily.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDaily)).EndInit();
            this.groupBoxMonthly.ResumeLayout(false);
            this.groupBoxMonthly.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMonthly)).EndInit();
            this.groupBoxWeekly.ResumeLayout(false);
            this.groupBoxWeekly.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWeekly)).EndInit();
            this.groupBoxAtOnce.ResumeLayout(false);
            this.groupBoxAtOnce.PerformLayout();
            this.EventTime.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.groupBoxBackUpOrCopy.ResumeLayout(false);
            this.groupBoxBackUpOrCopy.PerformLayout();
            this.groupBoxCopy.ResumeLayout(false);
            this.groupBoxCopy.PerformLayout();
            this.groupBoxAuthTo.ResumeLayout(false);
            this.groupBoxAuthTo.PerformLayout();
            this.groupBoxAuthFrom.ResumeLayout(false);
            this.groupBoxAuthFrom.PerformLayout();
            this.groupBoxBackUp.ResumeLayout(false);
            this.groupBoxBackUp.PerformLayout();
            this.groupBox2GB.ResumeLayout(false);
            this.groupBox2GB.PerformLayout();
            this.groupBoxAuth.ResumeLayout(false);
            this.groupBoxAuth.PerformLayout();
            this.WorkingDirectory.ResumeLayout(false);
            this.WorkingDirectory.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
