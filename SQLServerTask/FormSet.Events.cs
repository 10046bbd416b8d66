/*
 * Event handlers for a dialog that edits a scheduled task's triggers and its SQL Server backup or
 * copy settings. Date, time, schedule-type, interval and weekday controls write into the current
 * trigger through SetFromFormToTrigger or a new WeeklyTrigger. After each change the trigger's
 * label in comboBoxTrigger is refreshed, using the form "n:" plus the trigger text. Most trigger
 * edits apply only when Trigger is non-null and TriggerEnable is true. AnalyzeParameters splits a
 * "/"-separated key:value string into the connection fields, and the Set and Apply buttons store
 * the account and save Task.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TaskScheduler;
using System.Data.SqlClient;

namespace SQLServerTask
{
	/// <summary>
	/// SQLServerTaskのタスク登録に用いるダイアログのクラス
	/// </summary>
	public partial class FormSet : System.Windows.Forms.Form
	{
		// TimerPicker上のボタンを押した時の動作
		private void btnMinutesTo00_Click(object sender, System.EventArgs e)
		{
			// Subtracts the current minute count, so the hour and date stay as they are: 14:37
			// becomes 14:00. The seconds are not touched. The change raises
			// dateTimePickerTime_ValueChanged, which copies the new value into the trigger.
			dateTimePickerTime.Value = dateTimePickerTime.Value.AddMinutes(-dateTimePickerTime.Value.Minute);
		}

		// トリガーの日時を変更した時の動作
		private void dateTimePickerDate_ValueChanged(object sender, System.EventArgs e)
		{
			// The date and time pickers mirror one full DateTime. Copying only when the values
			// differ means the other picker's handler finds them equal and stops, instead of the
			// two handlers setting each other back and forth.
			if(dateTimePickerTime.Value!=dateTimePickerDate.Value){
				dateTimePickerTime.Value = dateTimePickerDate.Value;
			}
			if(this.Trigger!=null){
				// BeginDate takes the whole picker value, time of day included.
				this.Trigger.BeginDate = dateTimePickerDate.Value;
				// The label is the 1-based position plus the trigger text, so index 0 shows as
				// "1:...". The entry is replaced only when its text has changed. This same check
				// and replacement follows every trigger edit in this file.
				if(this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex].ToString() != (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString()){
					this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex] = (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString();
				}
			}
		}
		/// <summary>
		/// Mirrors dateTimePickerDate_ValueChanged: it copies the value to the date picker and then
		/// sets the trigger's start time of day.
		/// </summary>
		private void dateTimePickerTime_ValueChanged(object sender, System.EventArgs e)
		{
			if(dateTimePickerDate.Value!=dateTimePickerTime.Value){
				dateTimePickerDate.Value = dateTimePickerTime.Value;
			}
			if(this.Trigger!=null){
				// Builds the time string from hour and minute with seconds fixed at zero: 9:05
				// gives "9:5:00", which parses to 09:05:00. Any seconds in the picker are dropped.
				this.Trigger.StartTime = TimeSpan.Parse(dateTimePickerTime.Value.Hour+":"+dateTimePickerTime.Value.Minute+":00");
				if(this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex].ToString() != (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString()){
					this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex] = (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString();
				}
			}
		}

		// トリガー情報の選択を変更した時の動作
		private void comboBoxTrigger_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Loads the trigger at the newly selected position into the controls. Nothing happens
			// while TriggerEnable is false, so setting the selection during loading does not
			// reload the form.
			if(this.Trigger!=null){
				if(TriggerEnable==true){
					this.SetFromTriggerToForm(this.comboBoxTrigger.SelectedIndex);
				}
			}
		}

		// タスク方法選択を変更した時の動作
		private void comboBoxMethod_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.Trigger!=null){
				if(TriggerEnable==true){
					// Indexes 0 to 3 show exactly one of the AtOnce, Daily, Weekly and Monthly
					// group boxes. Any other index leaves visibility as it was, but the trigger is
					// still rebuilt below.
					switch(comboBoxMethod.SelectedIndex){
						case 0:
							groupBoxAtOnce.Visible = true;
							groupBoxDaily.Visible = false;
							groupBoxWeekly.Visible = false;
							groupBoxMonthly.Visible = false;
							break;
						case 1:
							groupBoxAtOnce.Visible = false;
							groupBoxDaily.Visible = true;
							groupBoxWeekly.Visible = false;
							groupBoxMonthly.Visible = false;
							break;
						case 2:
							groupBoxAtOnce.Visible = false;
							groupBoxDaily.Visible = false;
							groupBoxWeekly.Visible = true;
							groupBoxMonthly.Visible = false;
							break;
						case 3:
							groupBoxAtOnce.Visible = false;
							groupBoxDaily.Visible = false;
							groupBoxWeekly.Visible = false;
							groupBoxMonthly.Visible = true;
							break;
					}
					// The trigger is rebuilt from the controls after the matching group box is
					// shown, so the new schedule type takes effect at once.
					this.SetFromFormToTrigger(false);
					if(this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex].ToString() != (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString()){
						this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex] = (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString();
					}
				}
			}
		}

		// 日単位間隔を変更した時の動作
		private void numericUpDownDaily_ValueChanged(object sender, System.EventArgs e)
		{
			if(this.Trigger!=null){
				if(TriggerEnable==true){
					this.SetFromFormToTrigger(false);
					if(this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex].ToString() != (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString()){
						this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex] = (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString();
					}
				}
			}
		}

		// 週単位間隔を変更した時の動作
		private void numericUpDownWeekly_ValueChanged(object sender, System.EventArgs e)
		{
			if(this.Trigger!=null){
				if(TriggerEnable==true){
					this.SetFromFormToTrigger(false);
					if(this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex].ToString() != (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString()){
						this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex] = (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString();
					}
				}
			}
		}

		// 月単位間隔を変更した時の動作
		private void numericUpDownMonthly_ValueChanged(object sender, System.EventArgs e)
		{
			if(this.Trigger!=null){
				if(TriggerEnable==true){
					this.SetFromFormToTrigger(false);
					if(this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex].ToString() != (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString()){
						this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex] = (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString();
					}
				}
			}
		}

		// 月単位週間隔を変更した時の動作
		private void radioButtonMonthlyDay_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.Trigger!=null){
				if(TriggerEnable==true){
					// With the day option checked, only the day-number box is enabled. Otherwise
					// the two interval combo boxes are enabled and the day box is disabled, so
					// only one way of choosing the day is editable.
					if(radioButtonMonthlyDay.Checked==true){
						numericUpDownMonthly.Enabled = true;
						comboBoxMonthlyInterval01.Enabled = false;
						comboBoxMonthlyInterval02.Enabled = false;
					}else{
						numericUpDownMonthly.Enabled = false;
						comboBoxMonthlyInterval01.Enabled = true;
						comboBoxMonthlyInterval02.Enabled = true;
					}
					this.SetFromFormToTrigger(false);
					if(this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex].ToString() != (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString()){
						this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex] = (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString();
					}
				}
			}
		}

		// 月単位間隔を変更した時の動作
		private void comboBoxMonthlyInterval01_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.Trigger!=null){
				if(TriggerEnable==true){
					this.SetFromFormToTrigger(false);
					if(this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex].ToString() != (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString()){
						this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex] = (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString();
					}
				}
			}
		}

		// 月単位間隔を変更した時の動作
		private void comboBoxMonthlyInterval02_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.Trigger!=null){
				if(TriggerEnable==true){
					this.SetFromFormToTrigger(false);
					if(this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex].ToString() != (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString()){
						this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex] = (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString();
					}
				}
			}
		}

		// 週単位のタスクの曜日にチェックがついているか判定
		private void checkBoxMonday_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// CheckDayOfTheWeek is true when at least one weekday box is checked. Cancelling the
			// Validating event keeps focus on the checkbox until one is checked. Each failed check
			// also shows the warning message. The other six weekday Validating handlers work the
			// same way.
			if(this.CheckDayOfTheWeek()==false){
				e.Cancel = true;
			}
		}
		private void checkBoxTuesday_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this.CheckDayOfTheWeek()==false){
				e.Cancel = true;
			}
		}
		private void checkBoxWednesday_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this.CheckDayOfTheWeek()==false){
				e.Cancel = true;
			}
		}
		private void checkBoxThursday_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this.CheckDayOfTheWeek()==false){
				e.Cancel = true;
			}
		}
		private void checkBoxFriday_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this.CheckDayOfTheWeek()==false){
				e.Cancel = true;
			}
		}
		private void checkBoxSaturday_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this.CheckDayOfTheWeek()==false){
				e.Cancel = true;
			}
		}
		private void checkBoxSunday_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this.CheckDayOfTheWeek()==false){
				e.Cancel = true;
			}
		}

		// 曜日選択を変更した時の動作
		private void checkBoxMonday_CheckedChanged(object sender, System.EventArgs e)
		{
			// If unchecking this box would leave no weekday checked, the box is checked again.
			// Setting it raises this handler once more; that inner call passes the check and
			// rebuilds the trigger, and the outer call then rebuilds it again with the same days.
			// The other six weekday handlers follow the same pattern.
			if(this.CheckDayOfTheWeek()==false){
				checkBoxMonday.Checked =true;
			}
			this.ChangeDayOfTheWeek();
		}
		private void checkBoxTuesday_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.CheckDayOfTheWeek()==false){
				checkBoxTuesday.Checked =true;
			}
			this.ChangeDayOfTheWeek();
		}
		private void checkBoxWednesday_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.CheckDayOfTheWeek()==false){
				checkBoxWednesday.Checked =true;
			}
			this.ChangeDayOfTheWeek();
		}
		private void checkBoxThursday_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.CheckDayOfTheWeek()==false){
				checkBoxThursday.Checked =true;
			}
			this.ChangeDayOfTheWeek();
		}
		private void checkBoxFriday_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.CheckDayOfTheWeek()==false){
				checkBoxFriday.Checked =true;
			}
			this.ChangeDayOfTheWeek();
		}
		private void checkBoxSaturday_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.CheckDayOfTheWeek()==false){
				checkBoxSaturday.Checked =true;
			}
			this.ChangeDayOfTheWeek();
		}
		private void checkBoxSunday_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.CheckDayOfTheWeek()==false){
				checkBoxSunday.Checked =true;
			}
			this.ChangeDayOfTheWeek();
		}

		// 週単位のタスクの曜日にチェックがついているか判定
		private bool CheckDayOfTheWeek()
		{
			// Returns true as soon as any of the seven boxes is checked. When none is checked, it
			// shows the warning and returns false.
			if(checkBoxMonday.Checked==false
				&& checkBoxTuesday.Checked==false
				&& checkBoxWednesday.Checked==false
				&& checkBoxThursday.Checked==false
				&& checkBoxFriday.Checked==false
				&& checkBoxSaturday.Checked==false
				&& checkBoxSunday.Checked==false
			){
				MsgBox.Show(this,"週単位のタスクが無効です。曜日が1つ以上選択されていることを確認してください。");
				return(false);
			}
			return(true);
		}

		// 曜日選択を変更した時の動作
		private void ChangeDayOfTheWeek()
		{
			// ChangeDayOfTheWeek returns without touching the trigger when there is no task, a
			// trigger is being loaded into the form, or no weekday is checked. A weekly trigger
			// is therefore never built with an empty day mask or half-loaded values.
			if(this.Task==null || TriggerEnable==false){
				return;
			}
			if(checkBoxMonday.Checked==false
				&& checkBoxTuesday.Checked==false
				&& checkBoxWednesday.Checked==false
				&& checkBoxThursday.Checked==false
				&& checkBoxFriday.Checked==false
				&& checkBoxSaturday.Checked==false
				&& checkBoxSunday.Checked==false
			)
			{
				return;
			}
			// The mask starts empty, and each checked box ORs in its day flag. For example, Monday
			// and Friday give DaysOfTheWeek.Monday | DaysOfTheWeek.Friday.
			DaysOfTheWeek tmpDayOfTheWeek = 0;
			if(checkBoxMonday.Checked==true)
				tmpDayOfTheWeek=tmpDayOfTheWeek | DaysOfTheWeek.Monday;
			if(checkBoxTuesday.Checked==true)
				tmpDayOfTheWeek=tmpDayOfTheWeek | DaysOfTheWeek.Tuesday;
			if(checkBoxWednesday.Checked==true)
				tmpDayOfTheWeek=tmpDayOfTheWeek | DaysOfTheWeek.Wednesday;
			if(checkBoxThursday.Checked==true)
				tmpDayOfTheWeek=tmpDayOfTheWeek | DaysOfTheWeek.Thursday;
			if(checkBoxFriday.Checked==true)
				tmpDayOfTheWeek=tmpDayOfTheWeek | DaysOfTheWeek.Friday;
			if(checkBoxSaturday.Checked==true)
				tmpDayOfTheWeek=tmpDayOfTheWeek | DaysOfTheWeek.Saturday;
			if(checkBoxSunday.Checked==true)
				tmpDayOfTheWeek=tmpDayOfTheWeek | DaysOfTheWeek.Sunday;
			// Replaces the trigger at the selected position in Task.Triggers with a weekly
			// trigger. It uses the picker's hour and minute, the day mask, and the week interval
			// from numericUpDownWeekly, cast to short.
			this.Task.Triggers[this.comboBoxTrigger.SelectedIndex]
				= new WeeklyTrigger((short)dateTimePickerTime.Value.Hour
									,(short)dateTimePickerTime.Value.Minute
									,tmpDayOfTheWeek
									,(short)numericUpDownWeekly.Value
								);
			// Reads the trigger back from Task.Triggers so the Trigger field refers to the entry
			// now stored in the task. The label refresh below then uses the new weekly trigger's
			// text.
			this.Trigger = this.Task.Triggers[this.comboBoxTrigger.SelectedIndex];
			if(this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex].ToString() != (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString()){
				this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex] = (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString();
			}
		}
		
		// 月単位のダイアログを呼び出し
		private void buttonMonthlySelect_Click(object sender, System.EventArgs e)
		{
			FormMonths frmMonths = new FormMonths();
			// The current months value is passed in, and SetForm is called before the dialog opens
			// so it shows that value. Whatever result ShowDialog returns, MOY is read back, and
			// the dialog is then disposed.
			frmMonths.MOY = MOY;
			frmMonths.SetForm();
			frmMonths.ShowDialog(this);
			MOY=frmMonths.MOY;
			frmMonths.Dispose();
			// The months value is stored even when there is no trigger. It reaches a trigger only
			// when one exists to rebuild.
			if(this.Trigger!=null){
				this.SetFromFormToTrigger(false);
				if(this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex].ToString() != (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString()){
					this.comboBoxTrigger.Items[this.comboBoxTrigger.SelectedIndex] = (this.comboBoxTrigger.SelectedIndex+1).ToString()+":"+this.Trigger.ToString();
				}
			}
		}

		// トリガー新規作成ボタンを押した時の動作
		private void btnCreateTrigger_Click(object sender, System.EventArgs e)
		{
			CreateTrigger();
		}
		// トリガー新規作成を作成
		private void CreateTrigger()
		{
			// Saves the task name typed so far before the trigger list changes.
			this.TaskName = textBoxTaskName.Text;
			this.comboBoxTrigger.Enabled = true;
			// Removes the "-未設定-" placeholder before any entry is added, so numbering starts at 1
			// and the placeholder check in the Set and Apply buttons no longer blocks saving.
			if(this.comboBoxTrigger.Items.IndexOf("-未設定-")!=-1){
				this.comboBoxTrigger.Items.RemoveAt(this.comboBoxTrigger.Items.IndexOf("-未設定-"));
			}
			if(this.Trigger!=null){
				// Appends a clone of the current trigger, so later edits to the selected trigger
				// do not change the copy. With two entries, the new label is "3:...". Selecting it
				// raises comboBoxTrigger_SelectedIndexChanged, which loads it into the form when
				// TriggerEnable is true.
				Trigger tmpTrigger = (Trigger)this.Trigger.Clone();
				this.TriggerList.Add(tmpTrigger);
				this.comboBoxTrigger.Items.Add((this.comboBoxTrigger.Items.Count+1).ToString()+":"+this.Trigger.ToString());
				this.comboBoxTrigger.SelectedIndex = this.comboBoxTrigger.Items.Count - 1;
			}else{
				// With no current trigger, the first trigger is built from the form's current
				// values.
				this.SetFromFormToTrigger(true);
			}
			btnDeleteTrigger.Enabled = true;
		}

		// トリガー削除ボタンを押した時の動作
		private void btnDeleteTrigger_Click(object sender, System.EventArgs e)
		{
			try{
				// タスクが存在しない場合
				if(TriggerList==null){
					return;
				}
				// After removal, every label is rebuilt so the numbers stay consecutive: deleting
				// entry 2 of 3 leaves "1:..." and "2:...".
				this.TriggerList.RemoveAt(comboBoxTrigger.SelectedIndex);
				this.comboBoxTrigger.Items.Clear();
				// Removing the last trigger restores the placeholder, disables the list and the
				// delete button, and clears TriggerList and Trigger. That is the same state that
				// CreateTrigger and the Set and Apply checks expect when there is no trigger.
				if(this.TriggerList.Count==0){
					this.comboBoxTrigger.Items.Add("-未設定-");
					this.comboBoxTrigger.Enabled = false;
					this.TriggerList = null;
					this.Trigger = null;
					btnDeleteTrigger.Enabled = false;
				}else{
					for(Int32 i=0;i<this.TriggerList.Count;i++){
						this.comboBoxTrigger.Items.Add((i+1).ToString()+":"+this.TriggerList[i].ToString());
					}
					this.comboBoxTrigger.Enabled = true;
					// Trigger is set before SelectedIndex below, so the selection-change handler
					// sees the first remaining trigger. When the list is empty, Trigger is null
					// and the handler does nothing.
					this.Trigger = this.TriggerList[0];
				}
				comboBoxTrigger.SelectedIndex = 0;
			}catch(ArgumentOutOfRangeException ex){
                MsgBox.Show(this, ex.Message);
			}catch(ArgumentException ex){
                MsgBox.Show(this, ex.Message);
			}catch(Exception ex){
                MsgBox.Show(this, ex.Message);
			}
		}

		// サーバーの名前を入力した時の動作
		private void textBoxServer_TextChanged(object sender, System.EventArgs e)
		{
			// The connection test button is disabled after a successful test. Editing any backup
			// connection field enables it again so the new values can be tested.
			buttonConnectTest.Enabled = true;
		}

		// SQL接続でロゴン名を入力した時の動作
		private void textBoxUserNameSQL_TextChanged(object sender, System.EventArgs e)
		{
			buttonConnectTest.Enabled = true;
		}

		// SQL接続でパスワードを入力した時の動作
		private void textBoxPasswordSQL_TextChanged(object sender, System.EventArgs e)
		{
			buttonConnectTest.Enabled = true;
		}

		// 統合接続でロゴン名を入力した時の動作
		private void textBoxUserNameWin_TextChanged(object sender, System.EventArgs e)
		{
			buttonConnectTest.Enabled = true;
		}

		// 統合接続でパスワードを入力した時の動作
		private void textBoxPasswordWin_TextChanged(object sender, System.EventArgs e)
		{
			buttonConnectTest.Enabled = true;
		}
		// データベース名を入力した時の動作
		private void textBoxDBName_TextChanged(object sender, System.EventArgs e)
		{
			// Keeps DBNames in step with the database-names box as the user types.
			DBNames = textBoxDBNames.Text;
			buttonConnectTest.Enabled = true;
		}

		// バックアップ先のフォルダを入力した時の動作
		private void textBoxRemoteDir_TextChanged(object sender, System.EventArgs e)
		{
		}

		// バックアップ先のフォルダを入力した時の動作
		private void textBoxLocalDir_TextChanged(object sender, System.EventArgs e)
		{
		}

		// コピー元のサーバーの名前を入力した時の動作
		private void textBoxServerFrom_TextChanged(object sender, System.EventArgs e)
		{
			// Same as the backup connection fields: editing any source connection field re-enables
			// the source connection test.
			btnCopyFromTest.Enabled = true;
		}
		// コピー元のSQL接続でロゴン名を入力した時の動作
		private void textBoxUserNameFromSQL_TextChanged(object sender, System.EventArgs e)
		{
			btnCopyFromTest.Enabled = true;
		}

		// コピー元の統合接続でロゴン名を入力した時の動作
		private void textBoxUserNameFromWin_TextChanged(object sender, System.EventArgs e)
		{
			btnCopyFromTest.Enabled = true;
		}

		private void textBoxPasswordFromSQL_TextChanged(object sender, System.EventArgs e)
		{
			btnCopyFromTest.Enabled = true;
		}
		// コピー元の統合接続でパスワードを入力した時の動作
		private void textBoxPasswordFromWin_TextChanged(object sender, System.EventArgs e)
		{
			btnCopyFromTest.Enabled = true;
		}
		// コピー元のデータベース名を入力した時の動作
		private void textBoxDBNamesFrom_TextChanged(object sender, System.EventArgs e)
		{
			this.btnCopyFromTest.Enabled = true;
			// Destination-name patterns 0 to 2 copy the source database names into the destination
			// box as they are typed. Patterns 3 to 5, and an index of -1, leave the destination
			// text as it is.
			switch(this.comboBoxDBNamesTo.SelectedIndex){
				case 0:
				case 1:
				case 2:
					this.textBoxDBNamesTo.Text = this.textBoxDBNamesFrom.Text;
					break;
				case 3:
				case 4:
				case 5:
					break;
			}
		}

		// コピー先のサーバーの名前を入力した時の動作
		private void textBoxServerTo_TextChanged(object sender, System.EventArgs e)
		{
			// Editing any destination connection field re-enables the destination connection test.
			btnCopyToTest.Enabled = true;
		}

		// コピー先のSQL接続でロゴン名を入力した時の動作
		private void textBoxUserNameToSQL_TextChanged(object sender, System.EventArgs e)
		{
			btnCopyToTest.Enabled = true;
		}
			
		// コピー先の統合接続でロゴン名を入力した時の動作
		private void textBoxUserNameToWin_TextChanged(object sender, System.EventArgs e)
		{
			btnCopyToTest.Enabled = true;
		}

		// コピー先のSQL接続でパスワードを入力した時の動作
		private void textBoxPasswordToSQL_TextChanged(object sender, System.EventArgs e)
		{
			btnCopyToTest.Enabled = true;
		}
			
		// コピー先の統合接続でパスワードを入力した時の動作
		private void textBoxPasswordToWin_TextChanged(object sender, System.EventArgs e)
		{
			btnCopyToTest.Enabled = true;
		}

		// コピー先のデータベース名を入力した時の動作
		private void textBoxDBNamesTo_TextChanged(object sender, System.EventArgs e)
		{
		}
		// 保存形式を変更した時の動作
		private void comboBoxSave_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Save holds the selected index directly. AnalyzeParameters fills the same field from
			// the "Save" key.
			this.Save = this.comboBoxSave.SelectedIndex;
		}

		// パラメーターを個別のパラメーターに切り分ける
		private void AnalyzeParameters(string _param)
		{
			try{
				// Every field is reset first, so a key missing from _param does not keep an older
				// value. DBNamesToPattern defaults to 2, the numeric fields to 0 and the strings
				// to "". Method and the DBName arrays are not reset here.
				this.Server="";
				this.UserName="";
				this.Password="";
				this.CryptoPassword="";
				this.DBNames="";
				this.RemoteDir="";
				this.LocalDir="";
				this.Save=0;
				this.Auth=0;
				this.ServerFrom="";
				this.UserNameFrom="";
				this.PasswordFrom="";
				this.CryptoPasswordFrom="";
				this.DBNamesFrom="";
				this.RemoteDirFrom="";
				this.AuthFrom=0;
				this.ServerTo="";
				this.UserNameTo="";
				this.PasswordTo="";
				this.CryptoPasswordTo="";
				this.DBNamesToPattern=2;
				this.DBNamesTo="";
				this.RemoteDirTo="";
				this.AuthTo=0;
				this.LocalDirCopy="";
				if(_param==""){
					return;
				}
				// The input is split on "/", so no value can contain a slash. Each piece is
				// trimmed and split at its first colon only, so "RemoteDir:C:\bk" gives the key
				// RemoteDir and the value "C:\bk".
				string[] tmpParams = _param.Split("/".ToCharArray());
				foreach(string tmpParam in tmpParams){
					string[] tmpParamV = SepParam(tmpParam.Trim());
					// Pieces with no colon give the key "", and they fall to the default case with
					// any unknown key and are ignored. For example,
					// "Server:db01/Auth:1/DBNames:a,b" sets Server to "db01", Auth to 1, DBNames
					// to "a,b" and DBName to {"a","b"}.
					switch (tmpParamV[0]) {
						case "Method":
							if(tmpParamV[1]!=""){
								int i0;
								// For numeric keys, an empty or non-numeric value becomes 0. The
								// one exception is DBNamesToPattern, which becomes 2.
								if(Int32.TryParse(tmpParamV[1],out i0))
									Method = i0;
								else
									Method=0;
							}else{
								Method=0;
							}
							break;
						case "Server":
							Server=tmpParamV[1];
							break;
						case "UserName":
							UserName=tmpParamV[1];
							break;
						case "Password":
							Password=tmpParamV[1];
							break;
						case "CryptoPassword":
							CryptoPassword=tmpParamV[1];
							break;
						case "DBNames":
							DBNames=tmpParamV[1];
							if(tmpParamV[1]!=""){
								// The comma-separated list is split into the DBName array only
								// when it is non-empty. Otherwise the array keeps what it held
								// before.
								DBName=tmpParamV[1].Split(@",".ToCharArray());
							}
							break;
						case "RemoteDir":
							RemoteDir=tmpParamV[1];
							break;
						case "LocalDir":
							LocalDir=tmpParamV[1];
							break;
						case "Save":
							if(tmpParamV[1]!=""){
								int i0;
								if(Int32.TryParse(tmpParamV[1],out i0))
									Save = i0;
								else
									Save=0;
							}else{
								Save=0;
							}
							break;
						case "Auth":
							if(tmpParamV[1]!=""){
								int i0;
								if(Int32.TryParse(tmpParamV[1],out i0))
									Auth = i0;
								else
									Auth=0;
							}else{
								Auth=0;
							}
							break;
						case "ServerFrom":
							ServerFrom=tmpParamV[1];
							break;
						case "UserNameFrom":
							UserNameFrom=tmpParamV[1];
							break;
						case "PasswordFrom":
							PasswordFrom=tmpParamV[1];
							break;
						case "CryptoPasswordFrom":
							CryptoPasswordFrom=tmpParamV[1];
							break;
						case "DBNamesFrom":
							DBNamesFrom=tmpParamV[1];
							if(tmpParamV[1]!=""){
								DBNameFrom=tmpParamV[1].Split(@",".ToCharArray());
							}
							break;
						case "RemoteDirFrom":
							RemoteDirFrom=tmpParamV[1];
							break;
						case "AuthFrom":
							if(tmpParamV[1]!=""){
								int i0;
								if(Int32.TryParse(tmpParamV[1],out i0))
									AuthFrom = i0;
								else
									AuthFrom=0;
							}else{
								AuthFrom=0;
							}
							break;
						case "ServerTo":
							ServerTo=tmpParamV[1];
							break;
						case "UserNameTo":
							UserNameTo=tmpParamV[1];
							break;
						case "PasswordTo":
							PasswordTo=tmpParamV[1];
							break;
						case "CryptoPasswordTo":
							CryptoPasswordTo=tmpParamV[1];
							break;
						case "DBNamesToPattern":
							if(tmpParamV[1]!=""){
								int i0;
								if(Int32.TryParse(tmpParamV[1],out i0))
									DBNamesToPattern = i0;
								else
									DBNamesToPattern=2;
							}else{
								DBNamesToPattern=2;
							}
							break;
						case "DBNamesTo":
							DBNamesTo=tmpParamV[1];
							if(tmpParamV[1]!=""){
								DBNameTo=tmpParamV[1].Split(@",".ToCharArray());
							}
							break;
						case "RemoteDirTo":
							RemoteDirTo=tmpParamV[1];
							break;
						case "AuthTo":
							if(tmpParamV[1]!=""){
								int i0;
								if(Int32.TryParse(tmpParamV[1],out i0))
									AuthTo = i0;
								else
									AuthTo=0;
							}else{
								AuthTo=0;
							}
							break;
						case "LocalDirCopy":
							LocalDirCopy=tmpParamV[1];
							break;
						default:
							break;
					}
				}
				// With Auth 0, UserName and Password go into the SQL fields, the Windows user is
				// the current process user, and the Windows password is empty. With Auth 1, the
				// SQL fields are blank and UserName, or the current user if it is empty, becomes
				// the Windows user. Any other value leaves these fields unchanged. AuthFrom and
				// AuthTo below follow the same rule.
				switch(this.Auth){
					case 0:
						this.SQLUserName=this.UserName;
						this.SQLPassword=this.Password;
						this.WinUserName=System.Environment.UserName;
						this.WinPassword="";
						break;
					case 1:
						this.SQLUserName="";
						this.SQLPassword="";
						if(this.UserName==""){
							this.WinUserName=System.Environment.UserName;
						}else{
							this.WinUserName=this.UserName;
						}
						this.WinPassword=this.Password;
						break;
				}
				switch(this.AuthFrom){
					case 0:
						this.SQLUserNameFrom=this.UserNameFrom;
						this.SQLPasswordFrom=this.PasswordFrom;
						this.WinUserNameFrom=System.Environment.UserName;
						this.WinPasswordFrom="";
						break;
					case 1:
						this.SQLUserNameFrom="";
						this.SQLPasswordFrom="";
						if(this.UserNameFrom==""){
							this.WinUserNameFrom=System.Environment.UserName;
						}else{
							this.WinUserNameFrom=this.UserNameFrom;
						}
						this.WinPasswordFrom=this.PasswordFrom;
						break;
				}
				switch(this.AuthTo){
					case 0:
						this.SQLUserNameTo=this.UserNameTo;
						this.SQLPasswordTo=this.PasswordTo;
						this.WinUserNameTo=System.Environment.UserName;
						this.WinPasswordTo="";
						break;
					case 1:
						this.SQLUserNameTo="";
						this.SQLPasswordTo="";
						if(this.UserNameTo==""){
							this.WinUserNameTo=System.Environment.UserName;
						}else{
							this.WinUserNameTo=this.UserNameTo;
						}
						this.WinPasswordTo=this.PasswordTo;
						break;
				}
			}catch(Exception ex){
                MsgBox.Show(this, ex.Message);
			}
		}
		/// <summary>
		/// Splits "key:value" at the first colon into a two-element array. Empty input or input
		/// with no colon gives {"", ""}. If an exception occurs, it shows the message and returns
		/// null.
		/// </summary>
		private string[] SepParam(string _param)
		{
			try{
				string[] retParams = new string[2];
				retParams[0]="";
				retParams[1]="";
				
				if(_param==""){
					return(retParams);
				}
				if(_param.IndexOf(":")==-1){
					return(retParams);
				}
				retParams[0] = _param.Substring(0 ,_param.IndexOf(":"));
				retParams[1] = _param.Substring(_param.IndexOf(":")+1);

				return(retParams);
			}catch(Exception ex){
                MsgBox.Show(this, ex.Message);
				return (null);
			}
		}

		/// <summary>
		/// Saves the task and closes the dialog. The placeholder entry means no trigger exists, so
		/// saving stops there, and CheckInput must pass before anything is written.
		/// </summary>
		private void buttonSet_Click(object sender, System.EventArgs e)
		{
			try{
				if(comboBoxTrigger.Items.IndexOf("-未設定-") != -1){
					MsgBox.Show(this,"トリガーが設定されていません。");
					return;
				}
				// 入力チェック
				if(CheckInput()==false){
					return;
				}
				// For a backup, SQL authentication registers the task with an empty account and a
				// null password; otherwise the Windows credentials are used. For a copy, the
				// source's Windows credentials win. The destination's are used only when the
				// source uses SQL authentication.
				// パスワードを保存する処理
				if(radioButtonBackUp.Checked){
					if(radioButtonSQL.Checked){
						// An empty account name with a null password is passed to
						// SetAccountInformation.
						this.Task.SetAccountInformation("",null);
					} else {
						this.Task.SetAccountInformation(textBoxUserNameWin.Text,textBoxPasswordWin.Text);
					}
				} else {
					if(radioButtonSQLFrom.Checked){
						if(radioButtonSQLTo.Checked){
							this.Task.SetAccountInformation("",null);
						} else {
							this.Task.SetAccountInformation(textBoxUserNameToWin.Text,textBoxPasswordToWin.Text);
						}
					} else {
						this.Task.SetAccountInformation(textBoxUserNameFromWin.Text,textBoxPasswordFromWin.Text);
					}
				}
				
				// タスクの登録
				this.Task.Save();
				
				// The task and trigger fields are cleared only after Save succeeds. If an
				// exception occurs, it skips these lines, leaving the dialog open with its state
				// intact.
				this.Task = null;
				this.TriggerList = null;
				this.Trigger = null;

				this.Close();
			}catch(Exception ex){
                MsgBox.Show(this, ex.Message);
			}
		}

		/// <summary>
		/// Clears the task and trigger fields without saving, then closes the dialog.
		/// </summary>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			try{
				this.Task = null;
				this.TriggerList = null;
				this.Trigger = null;
	
				this.Close();
			}catch(Exception ex){
                MsgBox.Show(this, ex.Message);
			}
		}

		/// <summary>
		/// Runs the same checks, account selection and Save as buttonSet_Click, but keeps the
		/// dialog open and its fields set, so the task can be changed and saved again.
		/// </summary>
		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			try{
				if(comboBoxTrigger.Items.IndexOf("-未設定-") != -1){
					MsgBox.Show(this,"トリガーが設定されていません。");
					return;
				}
				// 入力チェック
				if(CheckInput()==false){
					return;
				}
				// パスワードを保存する処理
				if(radioButtonBackUp.Checked){
					if(radioButtonSQL.Checked){
						this.Task.SetAccountInformation("",null);
					} else {
						this.Task.SetAccountInformation(textBoxUserNameWin.Text,textBoxPasswordWin.Text);
					}
				} else {
					if(radioButtonSQLFrom.Checked){
						if(radioButtonSQLTo.Checked){
							this.Task.SetAccountInformation("",null);
						} else {
							this.Task.SetAccountInformation(textBoxUserNameToWin.Text,textBoxPasswordToWin.Text);
						}
					} else {
						this.Task.SetAccountInformation(textBoxUserNameFromWin.Text,textBoxPasswordFromWin.Text);
					}
				}
				
				// タスクの登録
				this.Task.Save();
			}catch(Exception ex){
                MsgBox.Show(this, ex.Message);
			}
		}
		
		// バックアップの試験接続ボタンを押したときの動作
		private void buttonConnectTest_Click(object sender, System.EventArgs e)
		{
			//************************************************//
			// 入力チェック開始
			//************************************************//
			try{
				// The account fields must pass CheckInputBackupAccount before a connection is
				// attempted.
				if(CheckInputBackupAccount()==false){
					return;
				}
				// Tests only the first name in DBName, using the fields that AnalyzeParameters
				// filled: Server, UserName, Password and Auth.
				if(this.CheckConnect(Server,DBName[0],UserName,this.Password,Auth)==false){
					return;
				}
				// A successful test disables the button until one of the backup connection text
				// fields changes again.
				this.buttonConnectTest.Enabled=false;
			}catch(Exception ex){
                MsgBox.Show(this, ex.Message);
			}
		}
	}
} // namespace SQLServerTask
