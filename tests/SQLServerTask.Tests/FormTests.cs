using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SQLServerTask;
using SQLServerTaskCon;
using TaskScheduler;
using XPTable.Models;
using XPTable.Sorting;
using Xunit;

namespace SQLServerTask.Tests
{
    /// <summary>SQLServerTask（Windows Forms）の仕事を、フォームのコードのまま（ハンドラをクリックのように呼んで）行う</summary>
    [Collection("server")]
    public class FormTests
    {
        private readonly ServerFixture S;

        // README の起動と同じく、bin/fonts.conf のフォント（6x12）で画面を作る
        static FormTests()
        {
            // Set in the static constructor so the variable is in place before any test builds a
            // form. The button-fit check in DialogsShowAllTheirButtons depends on the layout this
            // font gives.
            Environment.SetEnvironmentVariable("FONTCONFIG_FILE", Path.Combine(Programs.Bin, "fonts.conf"));
        }

        /// <summary>
        /// xUnit makes a new instance for each test. Each test therefore gets default registry
        /// values and an empty task folder, so a task saved by one test (for example
        /// "SQLServerTask") never exists for the next.
        /// </summary>
        public FormTests(ServerFixture s)
        {
            S = s;
            Programs.SetRegistry();
            Environment.SetEnvironmentVariable("SQLSERVERTASK_TASKS", Programs.NewDir());
            // The server folders the forms point at must exist before a connection or folder
            // check. C:\backup serves the backup and C:\work serves both copy ends.
            Directory.CreateDirectory(S.Disk("SQL1", @"C:\backup"));
            Directory.CreateDirectory(S.Disk("SQL1", @"C:\work"));
            Directory.CreateDirectory(S.Disk("SQL2", @"C:\work"));
        }

        /// <summary>
        /// An empty name opens a new task; the form then proposes "SQLServerTask" as its name.
        /// </summary>
        private static FormSet Open(string name)
        {
            FormSet f = new FormSet();
            f.TaskName = name;
            f.TaskToForm();
            return f;
        }

        /// <summary>
        /// The password is a parameter so a test can make the connection test fail with a wrong
        /// one.
        /// </summary>
        private void FillBackup(FormSet f, string password, string local)
        {
            Forms.Text(f, "textBoxServer", S.Server("SQL1"));
            Forms.Text(f, "textBoxUserNameSQL", "sa");
            Forms.Text(f, "textBoxPasswordSQL", password);
            Forms.Text(f, "textBoxDBNames", "db1,db2");
            Forms.Text(f, "textBoxRemoteDir", @"C:\backup");
            Forms.Text(f, "textBoxLocalDir", BackupTests.Win(local));
            Forms.Get<RadioButton>(f, "radioButtonNon").Checked = true;
        }

        private void FillCopy(FormSet f, string local)
        {
            Forms.Get<RadioButton>(f, "radioButtonCopy").Checked = true;
            Forms.Text(f, "textBoxServerFrom", S.Server("SQL1"));
            Forms.Text(f, "textBoxUserNameFromSQL", "sa");
            Forms.Text(f, "textBoxPasswordFromSQL", ServerFixture.Password);
            Forms.Text(f, "textBoxDBNamesFrom", "db2");
            Forms.Text(f, "textBoxRemoteDirFrom", @"C:\work");
            Forms.Text(f, "textBoxServerTo", S.Server("SQL2"));
            Forms.Text(f, "textBoxUserNameToSQL", "sa");
            Forms.Text(f, "textBoxPasswordToSQL", ServerFixture.Password);
            // Index 3 is stored as /DBNamesToPattern:3 in the task parameters.
            Forms.Get<ComboBox>(f, "comboBoxDBNamesTo").SelectedIndex = 3;
            Forms.Text(f, "textBoxDBNamesTo", "formcopy");
            Forms.Text(f, "textBoxRemoteDirTo", @"C:\work");
            Forms.Text(f, "textBoxLocalDirCopy", BackupTests.Win(local));
        }

        /// <summary>
        /// Index 1 is daily, 2 is weekly and 3 is monthly. The choice applies to the trigger
        /// currently selected.
        /// </summary>
        private static void Method(FormSet f, int index)
        {
            Forms.Get<ComboBox>(f, "comboBoxMethod").SelectedIndex = index;
        }

        [Fact]
        public void BackupTaskIsStoredWithEachKindOfTrigger()
        {
            string local = Programs.NewDir();
            using (Dialogs d = new Dialogs())
            {
                FormSet f = Open("");
                Assert.Equal("SQLServerTask", Forms.Get<TextBox>(f, "textBoxTaskName").Text);
                FillBackup(f, ServerFixture.Password, local);
                // 空白のあるサーバーのフォルダ
                Directory.CreateDirectory(S.Disk("SQL1", @"C:\my backup"));
                Forms.Text(f, "textBoxRemoteDir", @"C:\my backup\");
                // 1: 1回（新しいタスクの最初のトリガー）, 2: 毎日, 3: 毎週, 4: 毎月（日と月）, 5: 毎月（第何週の曜日）
                Forms.Click(f, "btnCreateTrigger_Click");
                // The task ends with five triggers: the one a new task starts with, plus one per
                // create click. Controls set after each click shape the trigger just added.
                Method(f, 1);
                Forms.Get<NumericUpDown>(f, "numericUpDownDaily").Value = 2;
                Forms.Click(f, "btnCreateTrigger_Click");
                Method(f, 2);
                Forms.Get<CheckBox>(f, "checkBoxSunday").Checked = false;
                Forms.Get<CheckBox>(f, "checkBoxSaturday").Checked = false;
                Forms.Click(f, "btnCreateTrigger_Click");
                Method(f, 3);
                // Day 5 is stored as bit 4 of Days (day n is 1 << (n-1)).
                Forms.Get<NumericUpDown>(f, "numericUpDownMonthly").Value = 5;
                // The answer must be set before the click, because the handler blocks in a modal
                // dialog until the timer closes it.
                d.Answer = m =>
                {
                    foreach (string month in new[] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" })
                        Forms.Get<CheckBox>(m, "checkBox" + month).Checked = month == "Jan" || month == "Jul";
                    Forms.Click(m, "buttonOKClick");
                };
                Forms.Click(f, "buttonMonthlySelect_Click");
                Forms.Click(f, "btnCreateTrigger_Click");
                Forms.Get<RadioButton>(f, "radioButtonMonthlyInterval").Checked = true;
                // Week index 1 is the second week and day index 2 is Wednesday, as the asserts on
                // Triggers[4] show.
                Forms.Get<ComboBox>(f, "comboBoxMonthlyInterval01").SelectedIndex = 1;
                Forms.Get<ComboBox>(f, "comboBoxMonthlyInterval02").SelectedIndex = 2;
                Forms.Click(f, "buttonSet_Click");
                // No message box means every input check passed and the task was stored.
                Assert.Empty(d.Messages);
            }
            Task t = new ScheduledTasks().OpenTask("SQLServerTask");
            Assert.Equal(Environment.CurrentDirectory + "\\SQLServerTaskCon.exe", t.ApplicationName);
            Assert.Equal(Environment.CurrentDirectory, t.WorkingDirectory);
            // This matches only because the same password and key give the same ciphertext every
            // time.
            string enc = new CryptoValue().EncryptString(ServerFixture.Password, "CRYPTO_KEY_PLACEHOLDER");
            // フォルダは引用符で囲み、閉じる「"」を消さないよう末尾の「\」を付けない
            Assert.Equal("/Method:0 /Server:" + S.Server("SQL1") + " /UserName:sa /CryptoPassword:" + enc + " /DBNames:db1,db2 /RemoteDir:\"C:\\my backup\" /LocalDir:\"" +
                BackupTests.Win(local) + "\" /Save:0 /Auth:0", t.Parameters);
            Assert.Equal(5, t.Triggers.Count);
            Assert.Equal(TriggerType.TASK_TIME_TRIGGER_ONCE, t.Triggers[0].Type);
            Assert.Equal(2, t.Triggers[1].Data.daily.DaysInterval);
            Assert.Equal(DaysOfTheWeek.Monday | DaysOfTheWeek.Tuesday | DaysOfTheWeek.Wednesday | DaysOfTheWeek.Thursday | DaysOfTheWeek.Friday, t.Triggers[2].Data.weekly.DaysOfTheWeek);
            Assert.Equal(1 << 4, t.Triggers[3].Data.monthlyDate.Days);
            Assert.Equal(MonthsOfTheYear.January | MonthsOfTheYear.July, t.Triggers[3].Data.monthlyDate.Months);
            Assert.Equal(WhichWeek.TASK_SECOND_WEEK, t.Triggers[4].Data.monthlyDOW.WhichWeek);
            Assert.Equal(DaysOfTheWeek.Wednesday, t.Triggers[4].Data.monthlyDOW.DaysOfTheWeek);
            // サービスが起こすとおりに、保存された引数で SQLServerTaskCon を走らせる
            string ev = Programs.NewDir();
            // The stored string is passed as is, so the quoting and backslashes are read as they
            // are when the scheduler runs the task.
            Programs.Run("SQLServerTaskCon.exe", t.Parameters, ev, asStored: true);
            Assert.Equal(4, Programs.Events(ev).Length);
            // One file per database in /DBNames:db1,db2.
            Assert.Equal(2, Directory.GetFiles(local, "db?-*.bak").Length);
        }

        [Fact]
        public void CopyTaskChecksItsInputBeforeStoring()
        {
            // 空白のあるフォルダ
            string local = Path.Combine(Programs.NewDir(), "local copy");
            Directory.CreateDirectory(local);
            Directory.CreateDirectory(S.Disk("SQL1", @"C:\work dir"));
            Directory.CreateDirectory(S.Disk("SQL2", @"C:\work dir"));
            // Random bytes seeded by the size. After the copy, they are compared byte for byte
            // with the target's data file.
            byte[] data = S.Fill("SQL1", "db2", 30000);
            using (Dialogs d = new Dialogs())
            {
                FormSet f = Open("");
                Forms.Get<RadioButton>(f, "radioButtonCopy").Checked = true;
                Forms.Click(f, "buttonSet_Click");
                // Only one message appears: the checks stop at the first missing field.
                Assert.Equal(new[] { "コピー元サーバーを指定してください。" }, d.Messages);
                FillCopy(f, local);
                Forms.Text(f, "textBoxRemoteDirFrom", @"C:\work dir");
                Forms.Text(f, "textBoxRemoteDirTo", @"C:\work dir");
                Forms.Click(f, "buttonApply_Click");
                // Still the single earlier message, so Apply stored the task without complaint.
                Assert.Single(d.Messages);
                // トリガーをすべて消すと、保存できない
                Forms.Click(f, "btnDeleteTrigger_Click");
                Forms.Click(f, "buttonSet_Click");
                // The refused save leaves the task as Apply stored it, with its one trigger.
                Assert.Equal("トリガーが設定されていません。", d.Messages.Last());
            }
            Task t = new ScheduledTasks().OpenTask("SQLServerTask");
            // Method 3 is the copy.
            Assert.StartsWith("/Method:3 /ServerFrom:" + S.Server("SQL1") + " /UserNameFrom:sa /CryptoPasswordFrom:", t.Parameters);
            Assert.Contains(" /RemoteDirFrom:\"C:\\work dir\" /AuthFrom:0 ", t.Parameters);
            Assert.EndsWith(" /DBNamesToPattern:3 /DBNamesTo:formcopy /RemoteDirTo:\"C:\\work dir\" /AuthTo:0 /LocalDirCopy:\"" + BackupTests.Win(local) + "\"", t.Parameters);
            Assert.Equal(1, t.Triggers.Count);
            // サービスが起こすとおりに走らせると、空白のあるフォルダのままコピーする
            string ev = Programs.NewDir();
            Programs.Run("SQLServerTaskCon.exe", t.Parameters, ev, asStored: true);
            Assert.Equal("SQLServerTaskCon.exe 0001:データベース：db2をデータベース：formcopyとしてコピーしました。", Programs.Events(ev).Last());
            // The data file of the new database on SQL2 must hold exactly what was written into
            // db2.
            Assert.Equal(data, File.ReadAllBytes(S.Disk("SQL2", S["SQL2"].Databases["formcopy"][0].Physical)));
        }

        [Fact]
        public void StoredTaskOpensAgainAndItsTriggersChange()
        {
            // The task is written straight through the scheduler library, so the form must read a
            // task it did not write. RemoteDir here ends in "\" before the closing quote.
            Task task = new ScheduledTasks().CreateTask("Nightly");
            task.Parameters = "/Method:0 /Server:srv /UserName:sa /CryptoPassword:" + new CryptoValue().EncryptString("pw", "CRYPTO_KEY_PLACEHOLDER") +
                " /DBNames:db1 /RemoteDir:\"C:\\backup\\\" /LocalDir:\"C:\\local\\\" /Save:2 /Auth:0";
            task.Triggers.Add(new DailyTrigger(3, 30, 1));
            task.Triggers.Add(new WeeklyTrigger(4, 0, DaysOfTheWeek.Monday, 1));
            task.Triggers.Add(new RunOnceTrigger(new DateTime(2027, 1, 2, 5, 6, 0)));
            task.Save();
            using (Dialogs d = new Dialogs())
            {
                FormSet f = Open("Nightly");
                Assert.Equal("srv", Forms.Get<TextBox>(f, "textBoxServer").Text);
                // The stored password comes back decrypted.
                Assert.Equal("pw", Forms.Get<TextBox>(f, "textBoxPasswordSQL").Text);
                Assert.Equal(2, Forms.Get<ComboBox>(f, "comboBoxSave").SelectedIndex);
                ComboBox triggers = Forms.Get<ComboBox>(f, "comboBoxTrigger");
                // Each item is its 1-based position, a colon, then the trigger's own text.
                Assert.Equal(new[] { "1:" + task.Triggers[0], "2:" + task.Triggers[1], "3:" + task.Triggers[2] }, triggers.Items.Cast<string>().ToArray());
                Assert.Equal(3, Forms.Get<DateTimePicker>(f, "dateTimePickerTime").Value.Hour);
                // 一つ目の間隔を変え、二つ目を消す
                Forms.Get<NumericUpDown>(f, "numericUpDownDaily").Value = 4;
                triggers.SelectedIndex = 1;
                // Selecting a weekly trigger switches the method to weekly.
                Assert.Equal(2, Forms.Get<ComboBox>(f, "comboBoxMethod").SelectedIndex);
                // Deleting the weekly trigger moves the run-once trigger to index 1, where it
                // keeps its begin date.
                Forms.Click(f, "btnDeleteTrigger_Click");
                Forms.Text(f, "textBoxServer", S.Server("SQL1"));
                // Apply rewrites the parameters from the form, so the new server name is stored.
                Forms.Click(f, "buttonApply_Click");
                Assert.Empty(d.Messages);
            }
            Task t = new ScheduledTasks().OpenTask("Nightly");
            Assert.Equal(2, t.Triggers.Count);
            Assert.Equal(4, t.Triggers[0].Data.daily.DaysInterval);
            Assert.Equal(new DateTime(2027, 1, 2), t.Triggers[1].BeginDate);
            Assert.Contains("/Server:" + S.Server("SQL1") + " ", t.Parameters);
        }

        [Fact]
        public void MonthlyAndWeeklyTriggersKeepTheirSettingsWhenOpenedAndApplied()
        {
            Task task = new ScheduledTasks().CreateTask("Triggers");
            task.Parameters = "/Method:0 /Server:srv /UserName:sa /CryptoPassword:" + new CryptoValue().EncryptString("pw", "CRYPTO_KEY_PLACEHOLDER") +
                " /DBNames:db1 /RemoteDir:\"C:\\backup\" /LocalDir:\"C:\\local\" /Save:0 /Auth:0";
            // The first trigger runs at 5:30 on the second Wednesday of each month, and the form
            // shows it on open.
            task.Triggers.Add(new MonthlyDOWTrigger(5, 30, DaysOfTheWeek.Wednesday, WhichWeek.TASK_SECOND_WEEK));
            task.Triggers.Add(new WeeklyTrigger(4, 0, DaysOfTheWeek.Monday, 1));
            task.Triggers.Add(new WeeklyTrigger(4, 0, DaysOfTheWeek.Friday, 2));
            task.Save();
            using (Dialogs d = new Dialogs())
            {
                FormSet f = Open("Triggers");
                // 第2週の水曜日 5:30 が画面に出る
                Assert.Equal(1, Forms.Get<ComboBox>(f, "comboBoxMonthlyInterval01").SelectedIndex);
                Assert.Equal(2, Forms.Get<ComboBox>(f, "comboBoxMonthlyInterval02").SelectedIndex);
                Assert.Equal(new TimeSpan(5, 30, 0), Forms.Get<DateTimePicker>(f, "dateTimePickerTime").Value.TimeOfDay);
                // 月曜の週単位の次に金曜の週単位を選ぶと、月曜のチェックは残らない
                ComboBox triggers = Forms.Get<ComboBox>(f, "comboBoxTrigger");
                // The day check boxes are reset for each trigger loaded, not merged.
                triggers.SelectedIndex = 1;
                triggers.SelectedIndex = 2;
                Assert.False(Forms.Get<CheckBox>(f, "checkBoxMonday").Checked);
                Assert.True(Forms.Get<CheckBox>(f, "checkBoxFriday").Checked);
                Forms.Click(f, "buttonApply_Click");
                Assert.Empty(d.Messages);
            }
            Task t = new ScheduledTasks().OpenTask("Triggers");
            Assert.Equal(WhichWeek.TASK_SECOND_WEEK, t.Triggers[0].Data.monthlyDOW.WhichWeek);
            Assert.Equal(DaysOfTheWeek.Wednesday, t.Triggers[0].Data.monthlyDOW.DaysOfTheWeek);
            Assert.Equal(new TimeSpan(5, 30, 0), t.Triggers[0].StartTime);
            Assert.Equal(DaysOfTheWeek.Friday, t.Triggers[2].Data.weekly.DaysOfTheWeek);
            // Apply keeps the two-week interval it cannot show as a day check box.
            Assert.Equal(2, t.Triggers[2].Data.weekly.WeeksInterval);
        }

        [Fact]
        public void FormEnvShowsAndWritesTheRegistry()
        {
            WinRegistry reg = new WinRegistry();
            // DeleteValue throws for a missing value; these exist because the constructor wrote
            // every value.
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(reg.KeyName, true))
                foreach (string name in new[] { CV.TimeOut, CV.DeleteRemoteBak, CV.UseEasyCopy }) key.DeleteValue(name);
            // A value that exists must be shown as is, not replaced with its default.
            reg.SetRegistry(CV.DeleteLocalDivide, "0");
            using (Dialogs d = new Dialogs())
            {
                FormEnv e = new FormEnv();
                // 初めて開くと、ない値は既定で書かれる
                Assert.Equal("30", reg.GetRegistry(CV.TimeOut));
                Assert.Equal(30, Forms.Get<NumericUpDown>(e, "numericUpDownTimeOut").Value);
                Assert.False(Forms.Get<CheckBox>(e, "checkBoxDeleteLocalDivide").Checked);
                Assert.True(Forms.Get<CheckBox>(e, "checkBoxUseEasyCopy").Checked);
                Forms.Get<NumericUpDown>(e, "numericUpDownTimeOut").Value = 45;
                Forms.Get<CheckBox>(e, "checkBoxDeleteRemoteBak").Checked = false;
                Forms.Click(e, "buttonOK_Click");
                Assert.Empty(d.Messages);
            }
            Assert.Equal("45", reg.GetRegistry(CV.TimeOut));
            // DeleteRemoteBak was missing and then unchecked, so "0" is written.
            Assert.Equal("0", reg.GetRegistry(CV.DeleteRemoteBak));
            Assert.Equal("1", reg.GetRegistry(CV.UseEasyCopy));
        }

        [Fact]
        public void ConnectionTestsSearchAndFolderCheckTalkToTheServer()
        {
            using (Dialogs d = new Dialogs())
            {
                FormSet f = Open("");
                FillBackup(f, "wrong", Programs.NewDir());
                // 一つ目の段階（SMO での接続）で失敗する
                Forms.Click(f, "buttonConnectTest_Click");
                Assert.StartsWith("Failed to connect to server " + S.Server("SQL1"), d.Messages.Last());
                // The button stays enabled after a failure and is disabled after a success, so a
                // retry is possible only after a failure.
                Assert.True(Forms.Get<Button>(f, "buttonConnectTest").Enabled);
                Forms.Click(f, "btnRemoteDir_Click");
                // The folder check refuses to run until a connection test has succeeded.
                Assert.Equal("接続テストを実行してください。", d.Messages.Last());
                Forms.Text(f, "textBoxPasswordSQL", ServerFixture.Password);
                Forms.Click(f, "buttonConnectTest_Click");
                Assert.Equal("db1に接続しました。", d.Messages.Last());
                Assert.False(Forms.Get<Button>(f, "buttonConnectTest").Enabled);
                Forms.Click(f, "btnRemoteDir_Click");
                // A trailing "\" is added to the folder shown, although it was entered without
                // one.
                Assert.Equal("フォルダ:\n\nC:\\backup\\\n\nの接続に成功しました。", d.Messages.Last());
                FillCopy(f, Programs.NewDir());
                Forms.Click(f, "btnCopyFromTest_Click");
                Assert.Equal("db2に接続しました。", d.Messages.Last());
                Forms.Click(f, "btnCopyToTest_Click");
                // The copy target is checked against master, because the target database does not
                // exist yet.
                Assert.Equal("masterに接続しました。", d.Messages.Last());
                Forms.Click(f, "btnSearch_Click");
                string[] found = Forms.Get<ContextMenuStrip>(f, "contextMenuStrip1").Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
                // The search finds instances through the browser port set in the fixture's ini,
                // including the old-version one.
                Assert.Contains("localhost\\SQL1", found);
                Assert.Contains("localhost\\OLD", found);
            }
        }

        [Fact]
        public void RunNowBacksUpAndCopies()
        {
            string local = Programs.NewDir();
            using (Dialogs d = new Dialogs())
            {
                FormSet f = Open("");
                FillBackup(f, ServerFixture.Password, local);
                Forms.Click(f, "buttonExecute_Click");
                // Running is refused until a connection test has succeeded.
                Assert.Equal("接続テストを実行してください。", d.Messages.Last());
                Forms.Click(f, "buttonConnectTest_Click");
                // The run finishes in the background, so the count is taken before the click and
                // messages are pumped until a new one arrives.
                int shown = d.Messages.Count;
                Forms.Click(f, "buttonExecute_Click");
                Forms.Pump(() => d.Messages.Count > shown);
                Assert.Equal("データベース:\n\ndb1\ndb2\n\nのバックアップに成功しました。", d.Messages.Last());
                Assert.Equal(2, Directory.GetFiles(local, "*.bak").Length);
                FillCopy(f, Programs.NewDir());
                Forms.Click(f, "btnCopyFromTest_Click");
                Forms.Click(f, "btnCopyToTest_Click");
                shown = d.Messages.Count;
                Forms.Click(f, "buttonExecuteCopy_Click");
                Forms.Pump(() => d.Messages.Count > shown);
                Assert.Equal("データベース:\n\ndb2\n\nのコピーに成功しました。", d.Messages.Last());
            }
            Assert.True(S["SQL2"].Databases.ContainsKey("formcopy"));
        }

        [Fact]
        public void MainWindowListsTasksAndOpensTheChosenOne()
        {
            new ScheduledTasks().CreateTask("Weekly").Save();
            using (Dialogs d = new Dialogs())
            {
                FormMain main = new FormMain();
                ListBox list = Forms.Get<ListBox>(main, "listBoxTasks");
                Assert.Equal(new[] { "Weekly" }, list.Items.Cast<string>().ToArray());
                string shown = null;
                // The edit form is modal, so cancel must close it for the click handler to return.
                d.Answer = f => { shown = Forms.Get<TextBox>(f, "textBoxTaskName").Text; Forms.Click(f, "buttonCancel_Click"); };
                list.SelectedIndex = 0;
                Forms.Click(main, "buttonEdit_Click");
                Assert.Equal("Weekly", shown);
                d.Answer = f => { shown = f.GetType().Name; f.Close(); };
                Forms.Click(main, "buttonEnv_Click");
                Assert.Equal("FormEnv", shown);
            }
        }

        [Fact]
        public void DialogsShowAllTheirButtons()
        {
            foreach (Form f in new Form[] { Open(""), new FormEnv(), new FormMonths() })
            {
                f.Show();
                Application.DoEvents();
                // Only buttons placed directly on each form are checked; each must lie inside the
                // client area.
                foreach (Button b in f.Controls.OfType<Button>())
                    Assert.True(b.Bottom <= f.ClientSize.Height && b.Right <= f.ClientSize.Width, f.Name + "." + b.Name + " " + b.Bounds + " " + f.ClientSize);
                f.Close();
            }
        }

        [Fact]
        public void TasksNamesAreUnique()
        {
            Tasks tasks = new Tasks();
            Assert.False(tasks.CheckTaskName("SQLServerTask"));
            Assert.Equal("SQLServerTask", tasks.CreateTaskName("SQLServerTask"));
            new ScheduledTasks().CreateTask("SQLServerTask").Save();
            new ScheduledTasks().CreateTask("SQLServerTask1").Save();
            // The name check ignores case, and true means the name is taken.
            Assert.True(tasks.CheckTaskName("sqlservertask"));
            // With SQLServerTask and SQLServerTask1 taken, the next free number is 2.
            Assert.Equal("SQLServerTask2", tasks.CreateTaskName("SQLServerTask"));
        }

        private class CellComparer : IComparer
        {
            public int Compare(object a, object b)
            {
                // Cell data must implement IComparable; otherwise the cast throws.
                return ((IComparable)((Cell)a).Data).CompareTo(((Cell)b).Data);
            }
        }

        [Fact]
        public void HeapSorterSortsRowsByAColumn()
        {
            TableModel model = new TableModel();
            // The duplicate 3 covers equal keys. Only the key column is compared, since the order
            // of equal rows is not checked.
            int[] keys = { 5, 3, 9, 1, 7, 3, 8 };
            foreach (int k in keys) model.Rows.Add(new Row("r" + k, k));
            new HeapSorter(model, 1, new CellComparer(), SortOrder.Ascending).Sort();
            Assert.Equal(keys.OrderBy(k => k).ToArray(), model.Rows.Select(r => (int)r.Cells[1].Data).ToArray());
            new HeapSorter(model, 1, new CellComparer(), SortOrder.Descending).Sort();
            Assert.Equal(keys.OrderByDescending(k => k).ToArray(), model.Rows.Select(r => (int)r.Cells[1].Data).ToArray());
            // Cells move with their rows: the row holding key 9 comes first after the descending
            // sort.
            Assert.Equal("r9", model.Rows[0].Cells[0].Data);
            // 行のない表は、そのまま
            TableModel empty = new TableModel();
            new HeapSorter(empty, 1, new CellComparer(), SortOrder.Ascending).Sort();
            Assert.Empty(empty.Rows);
        }
    }
}
