using System;
using System.IO;
using System.Windows.Forms;
using TaskScheduler;

namespace SQLServerTask
{
	/// <summary>
	/// メイン画面：登録されたタスクの一覧、新規作成、編集、環境設定
	/// </summary>
	public class FormMain : Form
	{
		private ListBox listBoxTasks = new ListBox();
		private Button buttonNew = new Button();
		private Button buttonEdit = new Button();
		private Button buttonEnv = new Button();

		public FormMain()
		{
			this.Text = "SQLServerTask";
			this.ClientSize = new System.Drawing.Size(420, 260);
			this.listBoxTasks.SetBounds(10, 10, 300, 240);
			this.buttonNew.SetBounds(320, 10, 90, 28);
			this.buttonEdit.SetBounds(320, 44, 90, 28);
			this.buttonEnv.SetBounds(320, 78, 90, 28);
			this.buttonNew.Text = "新規作成";
			this.buttonEdit.Text = "編集";
			this.buttonEnv.Text = "環境設定";
			this.buttonNew.Click += new EventHandler(buttonNew_Click);
			this.buttonEdit.Click += new EventHandler(buttonEdit_Click);
			this.buttonEnv.Click += new EventHandler(buttonEnv_Click);
			// Double-clicking a task reuses the edit handler, so it also does nothing when no item
			// is selected.
			this.listBoxTasks.DoubleClick += new EventHandler(buttonEdit_Click);
			this.Controls.AddRange(new Control[] { listBoxTasks, buttonNew, buttonEdit, buttonEnv });
			RefreshTasks();
		}

		/// <summary>
		/// 登録されたタスクの一覧を表示
		/// </summary>
		public void RefreshTasks()
		{
			listBoxTasks.Items.Clear();
			foreach(string name in new ScheduledTasks().GetTaskList())
			{
				// Only the name without its extension is listed, and that listed text is what
				// ShowFormSet receives as the task name.
				listBoxTasks.Items.Add(Path.GetFileNameWithoutExtension(name));
			}
		}

		/// <summary>
		/// TaskName is set before TaskToForm runs, and the list is reloaded after the dialog closes
		/// so that it shows the current task files.
		/// </summary>
		private void ShowFormSet(string _TaskName)
		{
			FormSet frmSet = new FormSet();
			frmSet.TaskName = _TaskName;
			frmSet.TaskToForm();
			frmSet.ShowDialog(this);
			frmSet.Dispose();
			RefreshTasks();
		}

		private void buttonNew_Click(object sender, EventArgs e)
		{
			// An empty task name is what the New button passes to the dialog.
			ShowFormSet("");
		}

		private void buttonEdit_Click(object sender, EventArgs e)
		{
			if(listBoxTasks.SelectedItem != null)
			{
				ShowFormSet(listBoxTasks.SelectedItem.ToString());
			}
		}

		private void buttonEnv_Click(object sender, EventArgs e)
		{
			FormEnv frmEnv = new FormEnv();
			frmEnv.ShowDialog(this);
			frmEnv.Dispose();
		}
	}
}
