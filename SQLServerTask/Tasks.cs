using System;
using System.IO;
using TaskScheduler;

namespace SQLServerTask
{
	/// <summary>
	/// 登録されているタスクの名前の確認
	/// </summary>
	public class Tasks
	{
		/// <summary>
		/// どのタスクも使っていない名前を返す（使われていれば名前の後ろに 1, 2, … を付ける）
		/// </summary>
		public string CreateTaskName(string _TaskName)
		{
			string name = _TaskName;
			// Names are compared without case. For example, if "Backup" and "Backup1" both exist,
			// the result is "Backup2".
			for(int i = 1; CheckTaskName(name); i++)
			{
				name = _TaskName + i.ToString();
			}
			return name;
		}

		/// <summary>
		/// その名前のタスクがあるか
		/// </summary>
		public bool CheckTaskName(string _TaskName)
		{
			foreach(string name in new ScheduledTasks().GetTaskList())
			{
				if(string.Equals(Path.GetFileNameWithoutExtension(name), _TaskName, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}
	}
}
