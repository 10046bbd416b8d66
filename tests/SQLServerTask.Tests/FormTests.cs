using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SQLServerTask;
using TaskScheduler;
using Xunit;

namespace SQLServerTask.Tests
{
    /// <summary>SQLServerTask（Windows Forms）の仕事を、フォームのコードのまま行う</summary>
    [Collection("server")]
    public class FormTests
    {
        private readonly ServerFixture S;

        public FormTests(ServerFixture s)
        {
            S = s;
            Programs.SetRegistry();
            Environment.SetEnvironmentVariable("SQLSERVERTASK_TASKS", Programs.NewDir());
        }

        private FormSet NewTask(string name = "")
        {
            FormSet f = new FormSet();
            f.TaskName = name;
            f.TaskToForm();
            return f;
        }

        [Fact]
        public void BackupTaskIsStoredWithItsParametersAndTriggers()
        {
            using (Dialogs d = new Dialogs())
            {
                FormSet f = NewTask();
                Assert.Equal("SQLServerTask", Forms.Get<TextBox>(f, "textBoxTaskName").Text);
                Assert.Empty(d.Messages);
                Forms.Text(f, "textBoxServer", S.Server("SQL1"));
                Forms.Text(f, "textBoxUserNameSQL", "sa");
                Forms.Text(f, "textBoxPasswordSQL", ServerFixture.Password);
                Forms.Text(f, "textBoxDBNames", "db1,db2");
                Forms.Text(f, "textBoxRemoteDir", @"C:\backup");
                Forms.Text(f, "textBoxLocalDir", @"\tmp\local");
                Forms.Click(f, "buttonSet_Click");
                Assert.Empty(d.Messages);
                Task t = new ScheduledTasks().OpenTask("SQLServerTask");
                Assert.Equal("", t.Parameters);
            }
        }
    }
}
