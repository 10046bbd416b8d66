/*
 * Loads a scheduled task into the form and writes the form back into the task's triggers.
 * TaskToForm opens or creates the task, copies its parsed parameters into the backup and copy
 * controls, and fills comboBoxTrigger with one numbered entry per trigger. SetFromTriggerToForm
 * shows one trigger's schedule and sets Unit, which picks the visible schedule group.
 * SetFromFormToTrigger builds a trigger from those controls and either appends it or replaces the
 * trigger at the selected combo index. The combo's item order must therefore match the task's
 * trigger order. The button handlers move the time picker within the date picker's day.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TaskScheduler;
using System.Xml.Serialization;

namespace SQLServerTask
{
	public partial class FormSet : System.Windows.Forms.Form
	{
		/// <summary>
		/// タスク情報をフォームに設定
		/// </summary>
		public void TaskToForm()
		{
			// Any exception is shown in a message box and the method returns, so the form may be
			// left partly filled.
			try
			{
				if(TaskName == "") // タスク未指定の場合
				{
					// A blank task name gets a generated name from this base that no existing task
					// uses. The name box is locked, and InitializeTask fills the new task with
					// defaults and a first trigger.
					string _NewTaskName = "SQLServerTask";
					Tasks CheckTasks = new Tasks();
					_NewTaskName = CheckTasks.CreateTaskName(_NewTaskName);	//一意な名前
					textBoxTaskName.Text = _NewTaskName;
					textBoxTaskName.Enabled = false;
					this.Task = ScheduledTasks.CreateTask(_NewTaskName);
					InitializeTask();
				}
				else
				{
					textBoxTaskName.Text = TaskName;
					textBoxTaskName.Enabled = false;
					Tasks CheckTasks = new Tasks();
					// A name that no task uses yet is created fresh with defaults. Otherwise the
					// existing task is opened and its triggers are kept in TriggerList.
					if(!CheckTasks.CheckTaskName(_TaskName))
					{
						this.Task = ScheduledTasks.CreateTask(_TaskName);
						InitializeTask();
					}
					else
					{
						this.Task = ScheduledTasks.OpenTask(_TaskName);
						TriggerList = this.Task.Triggers;
					}

					//タスクのパラメータをフォームに設定
					AnalyzeParameters(this.Task.Parameters);
					// Method, and the Server, Auth and other fields read below, are copied into
					// the controls after the task's parameter string has been passed to
					// AnalyzeParameters. Values 0 to 2 select a backup kind, and 3 shows the copy
					// group instead. Any other value leaves these controls unchanged.
					switch(Method)
					{
						case 0:	//完全バックアップ
							radioButtonBackUp.Checked = true;
							groupBoxBackUp.Visible = true;
							groupBoxCopy.Visible = false;
							radioButtonNon.Checked = true;
							break;
						case 1:	//差分バックアップ
							radioButtonBackUp.Checked = true;
							groupBoxBackUp.Visible = true;
							groupBoxCopy.Visible = false;
							radioButtonDivide.Checked = true;
							break;
						case 2:	//ファイルストリームバックアップ
							radioButtonBackUp.Checked = true;
							groupBoxBackUp.Visible = true;
							groupBoxCopy.Visible = false;
							radioButtonFileStream.Checked = true;
							break;
						case 3:	//コピー
							radioButtonCopy.Checked = true;
							groupBoxBackUp.Visible = false;
							groupBoxCopy.Visible = true;
							break;
					}
					textBoxServer.Text = Server;
					// Auth 0 selects SQL login and 1 selects Windows login. Other values leave
					// both radio buttons as they were. The source and target auth switches below
					// use the same mapping.
					switch(Auth)
					{
						case 0:
							radioButtonSQL.Checked = true;
							break;
						case 1:
							radioButtonWindows.Checked = true;
							break;
					}
					textBoxUserNameSQL.Text = SQLUserName;
					textBoxPasswordSQL.Text = SQLPassword;
					textBoxUserNameWin.Text = WinUserName;
					textBoxPasswordWin.Text = WinPassword;
					textBoxDBNames.Text = DBNames;
					// An empty directory leaves whatever text the control already holds, rather
					// than blanking it.
					if(RemoteDir != "") textBoxRemoteDir.Text = RemoteDir;
					if(LocalDir != "") textBoxLocalDir.Text = LocalDir;
					comboBoxSave.SelectedIndex = Save;

					textBoxServerFrom.Text = ServerFrom;
					switch(AuthFrom)
					{
						case 0:
							radioButtonSQLFrom.Checked = true;
							break;
						case 1:
							radioButtonWindowsFrom.Checked = true;
							break;
					}
					textBoxUserNameFromSQL.Text = SQLUserNameFrom;
					textBoxPasswordFromSQL.Text = SQLPasswordFrom;
					textBoxUserNameFromWin.Text = WinUserNameFrom;
					textBoxPasswordFromWin.Text = WinPasswordFrom;
					textBoxDBNamesFrom.Text = DBNamesFrom;
					textBoxRemoteDirFrom.Text = RemoteDirFrom;

					textBoxServerTo.Text = ServerTo;
					switch(AuthTo)
					{
						case 0:
							radioButtonSQLTo.Checked = true;
							break;
						case 1:
							radioButtonWindowsTo.Checked = true;
							break;
					}
					textBoxUserNameToSQL.Text = SQLUserNameTo;
					textBoxPasswordToSQL.Text = SQLPasswordTo;
					textBoxUserNameToWin.Text = WinUserNameTo;
					textBoxPasswordToWin.Text = WinPasswordTo;
					textBoxDBNamesTo.Text = DBNamesTo;
					comboBoxDBNamesTo.SelectedIndex = DBNamesToPattern;
					textBoxRemoteDirTo.Text = RemoteDirTo;
					textBoxLocalDirCopy.Text = LocalDirCopy;

					// Items are labelled with a 1-based number, so trigger index 2 appears as "3:"
					// followed by the trigger's text. The first pass clears the combo, so items
					// from an earlier load are not kept. It also shows trigger 0, which sets Unit
					// for the switch below.
					for(int TriggerIndex=0;TriggerIndex<this.Task.Triggers.Count;TriggerIndex++)
					{
						Trigger = this.Task.Triggers[TriggerIndex];
						// 既存のトリガーがある場合はコンボボックスに情報を設定
						if(TriggerIndex==0)
						{
							comboBoxTrigger.Items.Clear();
							comboBoxTrigger.Items.Add((TriggerIndex+1).ToString() + ":" + Trigger.ToString());
							comboBoxTrigger.SelectedIndex = 0;
							comboBoxTrigger.Enabled = true;
							// トリガーの内容をフォームに表示
							SetFromTriggerToForm(TriggerIndex);
						}
						else
							comboBoxTrigger.Items.Add((TriggerIndex+1).ToString() + ":" + Trigger.ToString());
					}
					// The loop leaves Trigger on the last trigger, so it is reset to the first
					// one, which matches the selected combo item.
					if(this.Task.Triggers.Count!=0)
					{
						Trigger = this.Task.Triggers[0];
					}
				}

				// Unit is set by SetFromTriggerToForm from the shown trigger's type. Values 0 to 2
				// show the once, daily and weekly groups. Values 3 and 4 both show the monthly
				// group: 3 enables the day number and 4 enables the week and weekday combos. For a
				// new task, the run-once trigger gives Unit 0.
				switch(Unit)
				{
					case 0:
						groupBoxAtOnce.Visible = true;
						groupBoxDaily.Visible = false;
						groupBoxWeekly.Visible = false;
						groupBoxMonthly.Visible = false;
						comboBoxMethod.SelectedIndex = 0;
						break;
					case 1:
						groupBoxAtOnce.Visible = false;
						groupBoxDaily.Visible = true;
						groupBoxWeekly.Visible = false;
						groupBoxMonthly.Visible = false;
						comboBoxMethod.SelectedIndex = 1;
						break;
					case 2:
						groupBoxAtOnce.Visible = false;
						groupBoxDaily.Visible = false;
						groupBoxWeekly.Visible = true;
						groupBoxMonthly.Visible = false;
						comboBoxMethod.SelectedIndex = 2;
						break;
					case 3:
						groupBoxAtOnce.Visible = false;
						groupBoxDaily.Visible = false;
						groupBoxWeekly.Visible = false;
						groupBoxMonthly.Visible = true;
						numericUpDownMonthly.Enabled = true;
						comboBoxMonthlyInterval01.Enabled = false;
						comboBoxMonthlyInterval02.Enabled = false;
						// Both combos are reset to their first item so they have a selection if
						// the user switches to the weekday form.
						comboBoxMonthlyInterval01.SelectedIndex = 0;
						comboBoxMonthlyInterval02.SelectedIndex = 0;
						comboBoxMethod.SelectedIndex = 3;
						break;
					case 4:
						groupBoxAtOnce.Visible = false;
						groupBoxDaily.Visible = false;
						groupBoxWeekly.Visible = false;
						groupBoxMonthly.Visible = true;
						numericUpDownMonthly.Enabled = false;
						comboBoxMonthlyInterval01.Enabled = true;
						comboBoxMonthlyInterval02.Enabled = true;
						// The week and day read from the trigger by SetFromTriggerToForm are kept.
						comboBoxMethod.SelectedIndex = 3;
						break;
				}
			}
			catch(Exception ex)
			{
				MsgBox.Show(this, ex.Message);
				return;
			}
		}
		/// <summary>
		/// 新規タスク専用の初期化
		/// </summary>
		private void InitializeTask()
		{
			try
			{
				// The task runs SQLServerTaskCon.exe from the current directory, which is also
				// used as its working directory. The path therefore depends on the directory the
				// form was started from.
				Task.ApplicationName = Environment.CurrentDirectory + "\\SQLServerTaskCon.exe";
				Task.Comment = "SQLServerTaskの設定";
				Task.Creator = Environment.UserName;
				Task.WorkingDirectory = Environment.CurrentDirectory;
				Task.Priority = System.Diagnostics.ProcessPriorityClass.High;
				Task.Hidden = false;
				Task.Flags = TaskFlags.SystemRequired;
				Task.Parameters = "";
				Task.SetAccountInformation("",null);	//常にシステムで実行，資格情報が設定されない場合は初期化される

				// With a target date, the run-once trigger gets that date at the current time of
				// day. The monthly day number gets that date's day, so the 15th of a month gives
				// 15.
				if(TargetDateEnable)
				{
					this.dateTimePickerDate.Value = TargetDate.Date + DateTime.Now.TimeOfDay;
					this.numericUpDownMonthly.Value = TargetDate.Day;
				}
				// Every new task starts with exactly one run-once trigger at the date picker's
				// value. It is therefore trigger 0, which the next lines show.
				Task.Triggers.Add(new RunOnceTrigger(dateTimePickerDate.Value));
	
				// トリガーの内容をフォームに表示
				TriggerList = this.Task.Triggers;
				Trigger = TriggerList[0];
				// 新規トリガー
				if(!(comboBoxTrigger.Items.IndexOf("-未設定-")==-1))
					comboBoxTrigger.Items.RemoveAt(comboBoxTrigger.Items.IndexOf("-未設定-"));
				// The placeholder entry is removed first, so that this entry becomes the combo's
				// only trigger label.
				comboBoxTrigger.Items.Add((comboBoxTrigger.SelectedIndex+1).ToString() + ":" + Trigger.ToString());
				SetFromTriggerToForm(0);
			}
			catch(Exception ex)
			{
				MsgBox.Show(this, ex.Message);
				return;
			}
		}

		/// <summary>
		/// トリガー情報をフォームに設定
		/// </summary>
		public void SetFromTriggerToForm(int _TriggerIndex)
		{
			try
			{
				// TriggerEnable is false while the controls are changed and set true at the end.
				// It stays false if an exception is thrown in between.
				TriggerEnable = false;
				TriggerList = this.Task.Triggers;
				Trigger = TriggerList[_TriggerIndex];
				switch((TaskScheduler.TriggerType)Trigger.Type)
				{
				// Idle, logon and system-start triggers change nothing, so Unit and the visible
				// group keep the values of the previously shown trigger.
				case TaskScheduler.TriggerType.TASK_EVENT_TRIGGER_ON_IDLE:	// アイドルトリガーは未処理
					break;
				case TaskScheduler.TriggerType.TASK_EVENT_TRIGGER_AT_LOGON:	// ログオントリガーは未処理
					break;
				case TaskScheduler.TriggerType.TASK_EVENT_TRIGGER_AT_SYSTEMSTART:	// システム起動トリガーは未処理
					break;
				// A run-once trigger is shown in the date picker. Every other time trigger uses
				// the time picker, and SetFromFormToTrigger reads each picker back the same way.
				case TaskScheduler.TriggerType.TASK_TIME_TRIGGER_ONCE:
					Unit = 0;
					this.dateTimePickerDate.Value = Trigger.BeginDate + Trigger.StartTime;
					break;
				case TaskScheduler.TriggerType.TASK_TIME_TRIGGER_DAILY:
					Unit = 1;
					this.dateTimePickerTime.Value = Trigger.BeginDate + Trigger.StartTime;
					// The daily trigger's day interval goes into the spin box that
					// SetFromFormToTrigger passes back as the DailyTrigger interval.
					numericUpDownDaily.Value = Trigger.Data.daily.DaysInterval;
					break;
				case TaskScheduler.TriggerType.TASK_TIME_TRIGGER_WEEKLY:
					Unit = 2;
					this.dateTimePickerTime.Value = Trigger.BeginDate + Trigger.StartTime;
					DaysOfTheWeek DOW = (DaysOfTheWeek)Trigger.Data.weekly.DaysOfTheWeek;
					// For a flags enum, ToString lists the set names separated by commas. A
					// substring search for each day's name therefore shows whether that day's bit
					// is set. The trigger's days are ticked first and the other boxes cleared
					// after, so no tick from a previously shown trigger remains and no moment
					// leaves every box clear.
					if (!(DOW.ToString().IndexOf(DaysOfTheWeek.TASK_SUNDAY.ToString())==-1)) checkBoxSunday.Checked = true;
					if (!(DOW.ToString().IndexOf(DaysOfTheWeek.TASK_MONDAY.ToString())==-1)) checkBoxMonday.Checked = true;
					if (!(DOW.ToString().IndexOf(DaysOfTheWeek.TASK_TUESDAY.ToString())==-1)) checkBoxTuesday.Checked = true;
					if (!(DOW.ToString().IndexOf(DaysOfTheWeek.TASK_WEDNESDAY.ToString())==-1)) checkBoxWednesday.Checked = true;
					if (!(DOW.ToString().IndexOf(DaysOfTheWeek.TASK_THURSDAY.ToString())==-1)) checkBoxThursday.Checked = true;
					if (!(DOW.ToString().IndexOf(DaysOfTheWeek.TASK_FRIDAY.ToString())==-1)) checkBoxFriday.Checked = true;
					if (!(DOW.ToString().IndexOf(DaysOfTheWeek.TASK_SATURDAY.ToString())==-1)) checkBoxSaturday.Checked = true;
					if (DOW.ToString().IndexOf(DaysOfTheWeek.TASK_SUNDAY.ToString())==-1) checkBoxSunday.Checked = false;
					if (DOW.ToString().IndexOf(DaysOfTheWeek.TASK_MONDAY.ToString())==-1) checkBoxMonday.Checked = false;
					if (DOW.ToString().IndexOf(DaysOfTheWeek.TASK_TUESDAY.ToString())==-1) checkBoxTuesday.Checked = false;
					if (DOW.ToString().IndexOf(DaysOfTheWeek.TASK_WEDNESDAY.ToString())==-1) checkBoxWednesday.Checked = false;
					if (DOW.ToString().IndexOf(DaysOfTheWeek.TASK_THURSDAY.ToString())==-1) checkBoxThursday.Checked = false;
					if (DOW.ToString().IndexOf(DaysOfTheWeek.TASK_FRIDAY.ToString())==-1) checkBoxFriday.Checked = false;
					if (DOW.ToString().IndexOf(DaysOfTheWeek.TASK_SATURDAY.ToString())==-1) checkBoxSaturday.Checked = false;
					// The week interval is cast to Int16 before it is assigned to the spin box.
					numericUpDownWeekly.Value = (System.Int16)Trigger.Data.weekly.WeeksInterval;
					break;
				case TaskScheduler.TriggerType.TASK_TIME_TRIGGER_MONTHLYDATE:
					Unit = 3;
					radioButtonMonthlyDay.Checked = true;
					// The time goes to the time picker, from which SetFromFormToTrigger saves it.
					this.dateTimePickerTime.Value = Trigger.BeginDate + Trigger.StartTime;
					// Days is a bit mask with bit n for day n+1. Taking the integer part of log2
					// gives the highest set bit. For example, Days 16 gives log2 4 and day 5, and
					// Days 5 (days 1 and 3) gives 2.32, truncated to 2, so day 3 is shown. Only
					// one day can be shown.
					numericUpDownMonthly.Value = (int)Math.Log((double)Trigger.Data.monthlyDate.Days, 2) + 1;
					// The trigger's month mask is kept in MOY. SetFromFormToTrigger uses it to
					// choose between the monthly constructors with and without months.
					MOY = (MonthsOfTheYear)Trigger.Data.monthlyDate.Months;
					break;
				case TaskScheduler.TriggerType.TASK_TIME_TRIGGER_MONTHLYDOW:
					Unit = 4;
					radioButtonMonthlyInterval.Checked = true;
					this.dateTimePickerTime.Value = Trigger.BeginDate + Trigger.StartTime;
					// The five week values map to combo items 0 to 4 in order, and
					// SetFromFormToTrigger maps them back the same way.
					TaskScheduler.WhichWeek WW = (TaskScheduler.WhichWeek)Trigger.Data.monthlyDOW.WhichWeek;
					switch(WW)
					{
					case TaskScheduler.WhichWeek.TASK_FIRST_WEEK:
						comboBoxMonthlyInterval01.SelectedIndex = 0;
						break;
					case TaskScheduler.WhichWeek.TASK_SECOND_WEEK:
						comboBoxMonthlyInterval01.SelectedIndex = 1;
						break;
					case TaskScheduler.WhichWeek.TASK_THIRD_WEEK:
						comboBoxMonthlyInterval01.SelectedIndex = 2;
						break;
					case TaskScheduler.WhichWeek.TASK_FOURTH_WEEK:
						comboBoxMonthlyInterval01.SelectedIndex = 3;
						break;
					case TaskScheduler.WhichWeek.TASK_LAST_WEEK:
						comboBoxMonthlyInterval01.SelectedIndex = 4;
						break;
					}
					// The days are checked from Monday to Sunday and each match overwrites the
					// selection. If several days are set, the latest in that order wins, with
					// Sunday last. The combo items run from Monday at 0 to Sunday at 6.
					DOW = (TaskScheduler.DaysOfTheWeek)Trigger.Data.monthlyDOW.DaysOfTheWeek;
					if (!(DOW.ToString().IndexOf(TaskScheduler.DaysOfTheWeek.TASK_MONDAY.ToString())==-1)) comboBoxMonthlyInterval02.SelectedIndex = 0;
					if (!(DOW.ToString().IndexOf(TaskScheduler.DaysOfTheWeek.TASK_TUESDAY.ToString())==-1)) comboBoxMonthlyInterval02.SelectedIndex = 1;
					if (!(DOW.ToString().IndexOf(TaskScheduler.DaysOfTheWeek.TASK_WEDNESDAY.ToString())==-1)) comboBoxMonthlyInterval02.SelectedIndex = 2;
					if (!(DOW.ToString().IndexOf(TaskScheduler.DaysOfTheWeek.TASK_THURSDAY.ToString())==-1)) comboBoxMonthlyInterval02.SelectedIndex = 3;
					if (!(DOW.ToString().IndexOf(TaskScheduler.DaysOfTheWeek.TASK_FRIDAY.ToString())==-1)) comboBoxMonthlyInterval02.SelectedIndex = 4;
					if (!(DOW.ToString().IndexOf(TaskScheduler.DaysOfTheWeek.TASK_SATURDAY.ToString())==-1)) comboBoxMonthlyInterval02.SelectedIndex = 5;
					if (!(DOW.ToString().IndexOf(TaskScheduler.DaysOfTheWeek.TASK_SUNDAY.ToString())==-1)) comboBoxMonthlyInterval02.SelectedIndex = 6;
					MOY = (TaskScheduler.MonthsOfTheYear)Trigger.Data.monthlyDOW.Months;
					break;
				}
				// This repeats the layout switch in TaskToForm so that picking another trigger
				// from the combo also updates the visible group.
				switch(Unit)
				{
					case 0:
						groupBoxAtOnce.Visible = true;
						groupBoxDaily.Visible = false;
						groupBoxWeekly.Visible = false;
						groupBoxMonthly.Visible = false;
						comboBoxMethod.SelectedIndex = 0;
						break;
					case 1:
						groupBoxAtOnce.Visible = false;
						groupBoxDaily.Visible = true;
						groupBoxWeekly.Visible = false;
						groupBoxMonthly.Visible = false;
						comboBoxMethod.SelectedIndex = 1;
						break;
					case 2:
						groupBoxAtOnce.Visible = false;
						groupBoxDaily.Visible = false;
						groupBoxWeekly.Visible = true;
						groupBoxMonthly.Visible = false;
						comboBoxMethod.SelectedIndex = 2;
						break;
					case 3:
						groupBoxAtOnce.Visible = false;
						groupBoxDaily.Visible = false;
						groupBoxWeekly.Visible = false;
						groupBoxMonthly.Visible = true;
						numericUpDownMonthly.Enabled = true;
						comboBoxMonthlyInterval01.Enabled = false;
						comboBoxMonthlyInterval02.Enabled = false;
						comboBoxMonthlyInterval01.SelectedIndex = 0;
						comboBoxMonthlyInterval02.SelectedIndex = 0;
						comboBoxMethod.SelectedIndex = 3;
						break;
					case 4:
						groupBoxAtOnce.Visible = false;
						groupBoxDaily.Visible = false;
						groupBoxWeekly.Visible = false;
						groupBoxMonthly.Visible = true;
						numericUpDownMonthly.Enabled = false;
						comboBoxMonthlyInterval01.Enabled = true;
						comboBoxMonthlyInterval02.Enabled = true;
						comboBoxMethod.SelectedIndex = 3;
						break;
				}
			// The combo must already hold an item at this index, as TaskToForm and InitializeTask
			// ensure before calling here.
			comboBoxTrigger.SelectedIndex = _TriggerIndex;
			comboBoxTrigger.Enabled = true;
				TriggerEnable = true;
			}
			catch(Exception ex)
			{
				MsgBox.Show(this, ex.Message);
				return;
			}
		}

		/// <summary>
		/// フォームをトリガー情報に設定
		/// </summary>
		/// <param name="_CreateTrigger">新規トリガーを作成するか</param>
		private void SetFromFormToTrigger(bool _CreateTrigger)
		{
			try
			{
				// When no task is loaded, the name in TaskName decides whether an existing task is
				// opened or a new one created.
				if(Task == null)
				{
					Tasks CheckTasks = new Tasks();
					if(!CheckTasks.CheckTaskName(TaskName))
					{
						Task = ScheduledTasks.CreateTask(TaskName);
					}
					else
					{
						Task = ScheduledTasks.OpenTask(TaskName);
					}
				}
	
				TaskScheduler.DaysOfTheWeek _DaysOfTheWeek = 0;
	
				// 各トリガーの設定
				switch(comboBoxMethod.SelectedIndex)
				{
					// Each case either appends a new trigger or replaces the trigger at the
					// combo's selected index. This relies on the combo items being in trigger
					// order.
					case 0:	//１回のみ
						if(_CreateTrigger)
							Task.Triggers.Add(new RunOnceTrigger(dateTimePickerDate.Value));
						else
							Task.Triggers[comboBoxTrigger.SelectedIndex] = new RunOnceTrigger(dateTimePickerDate.Value);
						break;
					case 1:	//毎日
						if(_CreateTrigger)
							Task.Triggers.Add(new DailyTrigger((short)dateTimePickerTime.Value.Hour, (short)dateTimePickerTime.Value.Minute , (short)this.numericUpDownDaily.Value));
						else
							Task.Triggers[comboBoxTrigger.SelectedIndex] = new DailyTrigger((short)dateTimePickerTime.Value.Hour, (short)dateTimePickerTime.Value.Minute , (short)this.numericUpDownDaily.Value);
						break;
					case 2:	//毎週
						// 曜日の設定
						// The mask is rebuilt from the check boxes alone, so unticked days are
						// dropped. If no box is ticked, the mask is 0.
						_DaysOfTheWeek = 0;//最初はリセット
						if (checkBoxMonday.Checked) _DaysOfTheWeek |= TaskScheduler.DaysOfTheWeek.TASK_MONDAY;
						if (checkBoxTuesday.Checked) _DaysOfTheWeek |= TaskScheduler.DaysOfTheWeek.TASK_TUESDAY;
						if (checkBoxWednesday.Checked) _DaysOfTheWeek |= TaskScheduler.DaysOfTheWeek.TASK_WEDNESDAY;
						if (checkBoxThursday.Checked) _DaysOfTheWeek |= TaskScheduler.DaysOfTheWeek.TASK_THURSDAY;
						if (checkBoxFriday.Checked) _DaysOfTheWeek |= TaskScheduler.DaysOfTheWeek.TASK_FRIDAY;
						if (checkBoxSaturday.Checked) _DaysOfTheWeek |= TaskScheduler.DaysOfTheWeek.TASK_SATURDAY;
						if (checkBoxSunday.Checked) _DaysOfTheWeek |= TaskScheduler.DaysOfTheWeek.TASK_SUNDAY;
						if(_CreateTrigger)
							Task.Triggers.Add(new WeeklyTrigger((short)dateTimePickerTime.Value.Hour, (short)dateTimePickerTime.Value.Minute , _DaysOfTheWeek , (short)this.numericUpDownWeekly.Value));
						else
							Task.Triggers[comboBoxTrigger.SelectedIndex] = new WeeklyTrigger((short)dateTimePickerTime.Value.Hour, (short)dateTimePickerTime.Value.Minute , _DaysOfTheWeek , (short)this.numericUpDownWeekly.Value);
						break;
					case 3:	//毎月
						if(radioButtonMonthlyDay.Checked)
						{
							// A single day number is passed. A value of 5 becomes the array {5},
							// so the trigger runs on the 5th of the month.
							int[] NOD = new int[] { (int)this.numericUpDownMonthly.Value };
							// An MOY of 0 means no month mask is stored, so the constructor
							// without months is used.
							if(MOY == 0)
							{
								if(_CreateTrigger)
									Task.Triggers.Add(new MonthlyTrigger((short)dateTimePickerTime.Value.Hour, (short)dateTimePickerTime.Value.Minute, NOD));
								else
									Task.Triggers[comboBoxTrigger.SelectedIndex] = new MonthlyTrigger((short)dateTimePickerTime.Value.Hour, (short)dateTimePickerTime.Value.Minute, NOD);
							}
							else
							{
								if(_CreateTrigger)
									Task.Triggers.Add(new MonthlyTrigger((short)dateTimePickerTime.Value.Hour, (short)dateTimePickerTime.Value.Minute, NOD, _MOY));
								else
									Task.Triggers[comboBoxTrigger.SelectedIndex] = new MonthlyTrigger((short)dateTimePickerTime.Value.Hour, (short)dateTimePickerTime.Value.Minute, NOD, _MOY);
							}
						}
						else if(radioButtonMonthlyInterval.Checked)
						{
							// The week and weekday combos are mapped back in the same order that
							// SetFromTriggerToForm used to fill them. For example, items 1 and 4
							// give the second Friday.
							TaskScheduler.WhichWeek _WhichWeek = 0;
							switch(comboBoxMonthlyInterval01.SelectedIndex)
							{
								case 0:
									_WhichWeek = TaskScheduler.WhichWeek.TASK_FIRST_WEEK;
									break;
								case 1:
									_WhichWeek = TaskScheduler.WhichWeek.TASK_SECOND_WEEK;
									break;
								case 2:
									_WhichWeek = TaskScheduler.WhichWeek.TASK_THIRD_WEEK;
									break;
								case 3:
									_WhichWeek = TaskScheduler.WhichWeek.TASK_FOURTH_WEEK;
									break;
								case 4:
									_WhichWeek = TaskScheduler.WhichWeek.TASK_LAST_WEEK;
									break;
							}
							_DaysOfTheWeek = 0;
							switch(comboBoxMonthlyInterval02.SelectedIndex)
							{
								case 0:
									_DaysOfTheWeek = TaskScheduler.DaysOfTheWeek.TASK_MONDAY;
									break;
								case 1:
									_DaysOfTheWeek = TaskScheduler.DaysOfTheWeek.TASK_TUESDAY;
									break;
								case 2:
									_DaysOfTheWeek = TaskScheduler.DaysOfTheWeek.TASK_WEDNESDAY;
									break;
								case 3:
									_DaysOfTheWeek = TaskScheduler.DaysOfTheWeek.TASK_THURSDAY;
									break;
								case 4:
									_DaysOfTheWeek = TaskScheduler.DaysOfTheWeek.TASK_FRIDAY;
									break;
								case 5:
									_DaysOfTheWeek = TaskScheduler.DaysOfTheWeek.TASK_SATURDAY;
									break;
								case 6:
									_DaysOfTheWeek = TaskScheduler.DaysOfTheWeek.TASK_SUNDAY;
									break;
							}
							if(MOY == 0)
							{
								if(_CreateTrigger)
									Task.Triggers.Add(new MonthlyDOWTrigger((short)dateTimePickerTime.Value.Hour, (short)dateTimePickerTime.Value.Minute, _DaysOfTheWeek, _WhichWeek));
								else
									Task.Triggers[comboBoxTrigger.SelectedIndex] = new MonthlyDOWTrigger((short)dateTimePickerTime.Value.Hour, (short)dateTimePickerTime.Value.Minute, _DaysOfTheWeek, _WhichWeek);
							}
							else
							{
								if(_CreateTrigger)
									Task.Triggers.Add(new MonthlyDOWTrigger((short)dateTimePickerTime.Value.Hour, (short)dateTimePickerTime.Value.Minute, _DaysOfTheWeek, _WhichWeek, this.MOY));
								else
									Task.Triggers[comboBoxTrigger.SelectedIndex] = new MonthlyDOWTrigger((short)dateTimePickerTime.Value.Hour, (short)dateTimePickerTime.Value.Minute, _DaysOfTheWeek, _WhichWeek, this.MOY);
							}
						}
						// If neither monthly radio button is checked, no trigger is added or
						// replaced.
						break;
				}
				TriggerList = Task.Triggers;
				if(_CreateTrigger)
				{
					// For a new trigger, the last trigger in the list is labelled with the list's
					// count and selected. With three triggers after the add, the new item reads
					// "3:" and gets index 2.
					if(Task.Triggers.Count==0)
					{
						Trigger = Task.Triggers[0];
						comboBoxTrigger.Items.Add(1 + ":" + Trigger.ToString());
						comboBoxTrigger.SelectedIndex = 0;
					}
					else
					{
						Trigger = Task.Triggers[Task.Triggers.Count-1];
						comboBoxTrigger.Items.Add(TriggerList.Count + ":" + Trigger.ToString());
						comboBoxTrigger.SelectedIndex = TriggerList.Count-1;
					}
				}
				else
				{
					// For an edited trigger, only the selected item's label is rewritten, keeping
					// its 1-based number.
					Trigger = Task.Triggers[comboBoxTrigger.SelectedIndex];
					comboBoxTrigger.Items[comboBoxTrigger.SelectedIndex] = (comboBoxTrigger.SelectedIndex+1).ToString() + ":" + Trigger.ToString();
				}

				// The combo is measured with its own font so that the drop-down becomes as wide as
				// its longest label and no trigger text is cut off.
				Graphics g = comboBoxTrigger.CreateGraphics();
				// ComboBoxアイテムの最大幅を取得
				int maxWidth = 0;
				foreach(string str in comboBoxTrigger.Items){
					maxWidth = (int)Math.Max((float)maxWidth, g.MeasureString(str, comboBoxTrigger.Font).Width);
				} 
				// 追加の表示幅
				int extraWidth = 0;
				// 最大幅をドロップダウンの幅に設定
				comboBoxTrigger.DropDownWidth = maxWidth + extraWidth;
				g.Dispose();
			}
			catch(Exception ex)
			{
				MsgBox.Show(this, ex.Message);
				return;
			}
		}

		//------------- Button Click ---------------
		//各ボタンに応じて、タイミングを調整可能
		private void btn12Hours_Click(object sender, System.EventArgs e)
		{
			// The limit is midnight at the end of the date picker's day. For a date picker at
			// 10:30:15, the limit is 00:00:00 the next day. The time picker moves forward 12 hours
			// only if it stays before that limit, and otherwise it does not change. The other
			// forward buttons use the same limit.
			DateTime limitday,limit;
			limitday = dateTimePickerDate.Value.AddDays(1);
			limitday = limitday.AddHours(-dateTimePickerDate.Value.Hour);
			limitday = limitday.AddMinutes(-dateTimePickerDate.Value.Minute);
			limit = limitday.AddSeconds(-dateTimePickerDate.Value.Second);
			if(dateTimePickerTime.Value.AddHours(12) < limit) dateTimePickerTime.Value = dateTimePickerTime.Value.AddHours(12);
		}

		private void btn12HoursMinus_Click(object sender, System.EventArgs e)
		{
			DateTime limitday,limit;
			// The limit is midnight at the start of the date picker's day. The time picker moves
			// back 12 hours only if it stays at or after that midnight, and the other backward
			// buttons use the same limit.
			limitday = dateTimePickerDate.Value;
			limitday = limitday.AddHours(-dateTimePickerDate.Value.Hour);
			limitday = limitday.AddMinutes(-dateTimePickerDate.Value.Minute);
			limit = limitday.AddSeconds(-dateTimePickerDate.Value.Second);
			if(dateTimePickerTime.Value.AddHours(-12) >= limit) dateTimePickerTime.Value = dateTimePickerTime.Value.AddHours(-12);
		}

		private void btn1Hour_Click(object sender, System.EventArgs e)
		{
			DateTime limitday,limit;
			limitday = dateTimePickerDate.Value.AddDays(1);
			limitday = limitday.AddHours(-dateTimePickerDate.Value.Hour);
			limitday = limitday.AddMinutes(-dateTimePickerDate.Value.Minute);
			limit = limitday.AddSeconds(-dateTimePickerDate.Value.Second);
			if(dateTimePickerTime.Value.AddHours(1) < limit) dateTimePickerTime.Value = dateTimePickerTime.Value.AddHours(1);
		}

		private void btn1HourMinus_Click(object sender, System.EventArgs e)
		{
			DateTime limitday,limit;
			limitday = dateTimePickerDate.Value;
			limitday = limitday.AddHours(-dateTimePickerDate.Value.Hour);
			limitday = limitday.AddMinutes(-dateTimePickerDate.Value.Minute);
			limit = limitday.AddSeconds(-dateTimePickerDate.Value.Second);
			if(dateTimePickerTime.Value.AddHours(-1) >= limit) dateTimePickerTime.Value = dateTimePickerTime.Value.AddHours(-1);
		}

		private void btn30Minutes_Click(object sender, System.EventArgs e)
		{
			DateTime limitday,limit;
			limitday = dateTimePickerDate.Value.AddDays(1);
			limitday = limitday.AddHours(-dateTimePickerDate.Value.Hour);
			limitday = limitday.AddMinutes(-dateTimePickerDate.Value.Minute);
			limit = limitday.AddSeconds(-dateTimePickerDate.Value.Second);
			if(dateTimePickerTime.Value.AddMinutes(30) < limit) dateTimePickerTime.Value = dateTimePickerTime.Value.AddMinutes(30);
		}

		private void btn30MinutesMinus_Click(object sender, System.EventArgs e)
		{
			DateTime limitday,limit;
			limitday = dateTimePickerDate.Value;
			limitday = limitday.AddHours(-dateTimePickerDate.Value.Hour);
			limitday = limitday.AddMinutes(-dateTimePickerDate.Value.Minute);
			limit = limitday.AddSeconds(-dateTimePickerDate.Value.Second);
			if(dateTimePickerTime.Value.AddMinutes(-30) >= limit) dateTimePickerTime.Value = dateTimePickerTime.Value.AddMinutes(-30);
		}

		private void btn5Minutes_Click(object sender, System.EventArgs e)
		{
			DateTime limitday,limit;
			limitday = dateTimePickerDate.Value.AddDays(1);
			limitday = limitday.AddHours(-dateTimePickerDate.Value.Hour);
			limitday = limitday.AddMinutes(-dateTimePickerDate.Value.Minute);
			limit = limitday.AddSeconds(-dateTimePickerDate.Value.Second);
			if(dateTimePickerTime.Value.AddMinutes(5) < limit) dateTimePickerTime.Value = dateTimePickerTime.Value.AddMinutes(5);
		}

		private void btn5MinutesMinus_Click(object sender, System.EventArgs e)
		{
			DateTime limitday,limit;
			limitday = dateTimePickerDate.Value;
			limitday = limitday.AddHours(-dateTimePickerDate.Value.Hour);
			limitday = limitday.AddMinutes(-dateTimePickerDate.Value.Minute);
			limit = limitday.AddSeconds(-dateTimePickerDate.Value.Second);
			if(dateTimePickerTime.Value.AddMinutes(-5) >= limit) dateTimePickerTime.Value = dateTimePickerTime.Value.AddMinutes(-5);
		}

		private void btnReset_Click(object sender, System.EventArgs e)
		{
			// The time picker is set to the date picker's day at the current hour and minute, with
			// the seconds at zero.
			DateTime resetday;
			resetday = dateTimePickerDate.Value;
			resetday = resetday.AddHours(-dateTimePickerDate.Value.Hour);
			resetday = resetday.AddMinutes(-dateTimePickerDate.Value.Minute);
			resetday = resetday.AddSeconds(-dateTimePickerDate.Value.Second);
			resetday = resetday.AddHours(DateTime.Now.Hour);
			resetday = resetday.AddMinutes(DateTime.Now.Minute);
			dateTimePickerTime.Value = resetday;
		}

		private void btnMinutesTo0_Click(object sender, System.EventArgs e)
		{
			// Only the last digit of the time picker's minute is used. For example, minute 47
			// gives 7, and the time picker moves back by 7 minutes to 40.
			string strMinutes = dateTimePickerTime.Value.Minute.ToString();
			if(strMinutes.Length == 2) strMinutes = strMinutes.Substring(1,1);
			dateTimePickerTime.Value = dateTimePickerTime.Value.AddMinutes(-Convert.ToInt16(strMinutes));
		}
	}
}
