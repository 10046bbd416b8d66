/*
 * Works as a settings dialog that keeps its options in the registry through WinRegistry. The
 * constructor first writes default values for any missing keys. It then loads every value into the
 * controls: a timeout number and ten checkboxes split across a backup tab and a copy tab. Pressing
 * OK writes all controls back as text and closes the form. Cancel closes it without saving.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SQLServerTaskCon;

namespace SQLServerTask
{
	/// <summary>
	/// Summary description for FormEnv.
	/// </summary>
	public class FormEnv : System.Windows.Forms.Form
	{
		/// <summary>
		/// The tab control holds two pages, one with options for after a backup and one with
		/// options for after a copy, each with a group box of checkboxes.
		/// </summary>
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabBackUp;
		private System.Windows.Forms.TabPage tabCopy;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.GroupBox groupBoxBackUp;
		/// <summary>
		/// Each checkbox field matches one registry value named like the field without its
		/// "checkBox" prefix, stored as "1" when checked and "0" otherwise.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBoxDeleteLocalDivide;
		private System.Windows.Forms.CheckBox checkBoxDeleteRemoteDivide;
		private System.Windows.Forms.CheckBox checkBoxDeleteRemoteBak;
		private System.Windows.Forms.CheckBox checkBoxDeleteWorkingDataBase;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBoxCopy;
		private System.Windows.Forms.CheckBox checkBoxDeleteLocalDivideCopy;
		private System.Windows.Forms.CheckBox checkBoxDeleteRemoteDivideCopyFrom;
		private System.Windows.Forms.CheckBox checkBoxDeleteRemoteBakCopyFrom;
		private System.Windows.Forms.CheckBox checkBoxDeleteRemoteDivideCopyTo;
		private System.Windows.Forms.CheckBox checkBoxDeleteRemoteBakCopyTo;
		private System.Windows.Forms.CheckBox checkBoxUseEasyCopy;
		private System.Windows.Forms.Label labelTimeOut;
		/// <summary>
		/// Holds the timeout, limited to 0 to 300 in InitializeComponent; its label says 0 means no
		/// limit.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericUpDownTimeOut;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Builds the controls first and then overrides their designer defaults with stored
		/// settings, so the registry, not the designer, decides what the dialog shows.
		/// </summary>
		public FormEnv()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Missing values are seeded before any read, so the parse and comparisons below find a
			// value for every key; values already present, including "0", are left unchanged.
			WinRegistry oReg = new WinRegistry();
			if(oReg.GetRegistry("TimeOut") == null)
				oReg.SetRegistry("TimeOut","30");
			if(oReg.GetRegistry("DeleteRemoteBak") == null)
				oReg.SetRegistry("DeleteRemoteBak","1");
			if(oReg.GetRegistry("DeleteRemoteDivide") == null)
				oReg.SetRegistry("DeleteRemoteDivide","1");
			if(oReg.GetRegistry("DeleteWorkingDataBase") == null)
				oReg.SetRegistry("DeleteWorkingDataBase","1");
			if(oReg.GetRegistry("DeleteLocalDivide") == null)
				oReg.SetRegistry("DeleteLocalDivide","1");
			if(oReg.GetRegistry("DeleteRemoteBakCopyFrom") == null)
				oReg.SetRegistry("DeleteRemoteBakCopyFrom","1");
			if(oReg.GetRegistry("DeleteRemoteDivideCopyFrom") == null)
				oReg.SetRegistry("DeleteRemoteDivideCopyFrom","1");
			if(oReg.GetRegistry("DeleteLocalDivideCopy") == null)
				oReg.SetRegistry("DeleteLocalDivideCopy","1");
			if(oReg.GetRegistry("DeleteRemoteBakCopyTo") == null)
				oReg.SetRegistry("DeleteRemoteBakCopyTo","1");
			if(oReg.GetRegistry("DeleteRemoteDivideCopyTo") == null)
				oReg.SetRegistry("DeleteRemoteDivideCopyTo","1");
			if(oReg.GetRegistry("UseEasyCopy") == null)
				oReg.SetRegistry("UseEasyCopy","1");
			
			// The stored text must parse as an integer within 0 to 300; for example "45" shows 45,
			// while unparsable text or a number above 300 throws, and since the constructor has no
			// handler the exception reaches whoever creates the form.
			this.numericUpDownTimeOut.Value = int.Parse(oReg.GetRegistry("TimeOut"));
			// Only the exact text "1" checks a box; any other stored text, such as "0" or "yes",
			// leaves it unchecked.
			if(oReg.GetRegistry("DeleteRemoteBak") == "1")
				this.checkBoxDeleteRemoteBak.Checked = true;
			else
				this.checkBoxDeleteRemoteBak.Checked = false;
			if(oReg.GetRegistry("DeleteRemoteDivide") == "1")
				this.checkBoxDeleteRemoteDivide.Checked = true;
			else
				this.checkBoxDeleteRemoteDivide.Checked = false;
			if(oReg.GetRegistry("DeleteWorkingDataBase") == "1")
				this.checkBoxDeleteWorkingDataBase.Checked = true;
			else
				this.checkBoxDeleteWorkingDataBase.Checked = false;
			if(oReg.GetRegistry("DeleteLocalDivide") == "1")
				this.checkBoxDeleteLocalDivide.Checked = true;
			else
				this.checkBoxDeleteLocalDivide.Checked = false;
			if(oReg.GetRegistry("DeleteRemoteBakCopyFrom") == "1")
				this.checkBoxDeleteRemoteBakCopyFrom.Checked = true;
			else
				this.checkBoxDeleteRemoteBakCopyFrom.Checked = false;
			if(oReg.GetRegistry("DeleteRemoteDivideCopyFrom") == "1")
				this.checkBoxDeleteRemoteDivideCopyFrom.Checked = true;
			else
				this.checkBoxDeleteRemoteDivideCopyFrom.Checked = false;
			if(oReg.GetRegistry("DeleteLocalDivideCopy") == "1")
				this.checkBoxDeleteLocalDivideCopy.Checked = true;
			else
				this.checkBoxDeleteLocalDivideCopy.Checked = false;
			if(oReg.GetRegistry("DeleteRemoteBakCopyTo") == "1")
				this.checkBoxDeleteRemoteBakCopyTo.Checked = true;
			else
				this.checkBoxDeleteRemoteBakCopyTo.Checked = false;
			if(oReg.GetRegistry("DeleteRemoteDivideCopyTo") == "1")
				this.checkBoxDeleteRemoteDivideCopyTo.Checked = true;
			else
				this.checkBoxDeleteRemoteDivideCopyTo.Checked = false;
			if(oReg.GetRegistry("UseEasyCopy") == "1")
				this.checkBoxUseEasyCopy.Checked = true;
			else
				this.checkBoxUseEasyCopy.Checked = false;


		}

		/// <summary>
		/// Writes every control back to the registry and then closes; the registry values are the
		/// only output, and nothing is passed back to the caller.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			try
			{
					WinRegistry oReg = new WinRegistry();
					// The decimal is written as text, e.g. 30 becomes "30", which the
					// constructor's int.Parse reads back the next time the dialog opens.
					oReg.SetRegistry("TimeOut",numericUpDownTimeOut.Value.ToString());
					if(this.checkBoxDeleteRemoteBak.Checked)
						oReg.SetRegistry("DeleteRemoteBak","1");
					else
						oReg.SetRegistry("DeleteRemoteBak","0");
					if(this.checkBoxDeleteRemoteDivide.Checked)
						oReg.SetRegistry("DeleteRemoteDivide","1");
					else
						oReg.SetRegistry("DeleteRemoteDivide","0");
					if(this.checkBoxDeleteWorkingDataBase.Checked)
						oReg.SetRegistry("DeleteWorkingDataBase","1");
					else
						oReg.SetRegistry("DeleteWorkingDataBase","0");
					if(this.checkBoxDeleteLocalDivide.Checked)
						oReg.SetRegistry("DeleteLocalDivide","1");
					else
						oReg.SetRegistry("DeleteLocalDivide","0");
					if(this.checkBoxDeleteRemoteBakCopyFrom.Checked)
						oReg.SetRegistry("DeleteRemoteBakCopyFrom","1");
					else
						oReg.SetRegistry("DeleteRemoteBakCopyFrom","0");
					if(this.checkBoxDeleteRemoteDivideCopyFrom.Checked)
						oReg.SetRegistry("DeleteRemoteDivideCopyFrom","1");
					else
						oReg.SetRegistry("DeleteRemoteDivideCopyFrom","0");
					if(this.checkBoxDeleteLocalDivideCopy.Checked)
						oReg.SetRegistry("DeleteLocalDivideCopy","1");
					else
						oReg.SetRegistry("DeleteLocalDivideCopy","0");
					if(this.checkBoxDeleteRemoteBakCopyTo.Checked)
						oReg.SetRegistry("DeleteRemoteBakCopyTo","1");
					else
						oReg.SetRegistry("DeleteRemoteBakCopyTo","0");
					if(this.checkBoxDeleteRemoteDivideCopyTo.Checked)
						oReg.SetRegistry("DeleteRemoteDivideCopyTo","1");
					else
						oReg.SetRegistry("DeleteRemoteDivideCopyTo","0");
					if(this.checkBoxUseEasyCopy.Checked)
						oReg.SetRegistry("UseEasyCopy","1");
					else
						oReg.SetRegistry("UseEasyCopy","0");

					// 終了
					this.Close();

			}
			catch(Exception ex)
			{
				// If any write throws, Close is skipped, so the dialog stays open after the
				// message, and values written before the failure stay saved.
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Closes without writing, so edits made in the dialog are discarded and the registry keeps
		/// its earlier values.
		/// </summary>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// 終了
			try
			{
				this.Close();
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer components are released only on an explicit dispose, not when called
			// from a finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEnv));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabBackUp = new System.Windows.Forms.TabPage();
			this.groupBoxBackUp = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBoxDeleteWorkingDataBase = new System.Windows.Forms.CheckBox();
			this.checkBoxDeleteLocalDivide = new System.Windows.Forms.CheckBox();
			this.checkBoxDeleteRemoteDivide = new System.Windows.Forms.CheckBox();
			this.checkBoxDeleteRemoteBak = new System.Windows.Forms.CheckBox();
			this.tabCopy = new System.Windows.Forms.TabPage();
			this.groupBoxCopy = new System.Windows.Forms.GroupBox();
			this.checkBoxUseEasyCopy = new System.Windows.Forms.CheckBox();
			this.checkBoxDeleteRemoteDivideCopyTo = new System.Windows.Forms.CheckBox();
			this.checkBoxDeleteRemoteBakCopyTo = new System.Windows.Forms.CheckBox();
			this.checkBoxDeleteLocalDivideCopy = new System.Windows.Forms.CheckBox();
			this.checkBoxDeleteRemoteDivideCopyFrom = new System.Windows.Forms.CheckBox();
			this.checkBoxDeleteRemoteBakCopyFrom = new System.Windows.Forms.CheckBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.labelTimeOut = new System.Windows.Forms.Label();
			this.numericUpDownTimeOut = new System.Windows.Forms.NumericUpDown();
			this.tabControl1.SuspendLayout();
			this.tabBackUp.SuspendLayout();
			this.groupBoxBackUp.SuspendLayout();
			this.tabCopy.SuspendLayout();
			this.groupBoxCopy.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimeOut)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabBackUp);
			this.tabControl1.Controls.Add(this.tabCopy);
			this.tabControl1.Location = new System.Drawing.Point(9, 9);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(271, 204);
			this.tabControl1.TabIndex = 0;
			// 
			// tabBackUp
			// 
			this.tabBackUp.Controls.Add(this.groupBoxBackUp);
			this.tabBackUp.Location = new System.Drawing.Point(4, 21);
			this.tabBackUp.Name = "tabBackUp";
			this.tabBackUp.Padding = new System.Windows.Forms.Padding(3);
			this.tabBackUp.Size = new System.Drawing.Size(263, 179);
			this.tabBackUp.TabIndex = 0;
			this.tabBackUp.Text = "バックアップ";
			this.tabBackUp.UseVisualStyleBackColor = true;
			// 
			// groupBoxBackUp
			// 
			this.groupBoxBackUp.Controls.Add(this.label1);
			this.groupBoxBackUp.Controls.Add(this.checkBoxDeleteWorkingDataBase);
			this.groupBoxBackUp.Controls.Add(this.checkBoxDeleteLocalDivide);
			this.groupBoxBackUp.Controls.Add(this.checkBoxDeleteRemoteDivide);
			this.groupBoxBackUp.Controls.Add(this.checkBoxDeleteRemoteBak);
			this.groupBoxBackUp.Location = new System.Drawing.Point(6, 6);
			this.groupBoxBackUp.Name = "groupBoxBackUp";
			this.groupBoxBackUp.Size = new System.Drawing.Size(235, 134);
			this.groupBoxBackUp.TabIndex = 0;
			this.groupBoxBackUp.TabStop = false;
			this.groupBoxBackUp.Text = "バックアップ後の動作";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(25, 85);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(141, 12);
			this.label1.TabIndex = 3;
			this.label1.Text = "（FileStreamを利用するとき）";
			// 
			// checkBoxDeleteWorkingDataBase
			// 
			this.checkBoxDeleteWorkingDataBase.AutoSize = true;
			this.checkBoxDeleteWorkingDataBase.Checked = true;
			this.checkBoxDeleteWorkingDataBase.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxDeleteWorkingDataBase.Location = new System.Drawing.Point(6, 66);
			this.checkBoxDeleteWorkingDataBase.Name = "checkBoxDeleteWorkingDataBase";
			this.checkBoxDeleteWorkingDataBase.Size = new System.Drawing.Size(202, 16);
			this.checkBoxDeleteWorkingDataBase.TabIndex = 2;
			this.checkBoxDeleteWorkingDataBase.Text = "サーバ側の作業用データベースを削除";
			this.checkBoxDeleteWorkingDataBase.UseVisualStyleBackColor = true;
			// 
			// checkBoxDeleteLocalDivide
			// 
			this.checkBoxDeleteLocalDivide.AutoSize = true;
			this.checkBoxDeleteLocalDivide.Checked = true;
			this.checkBoxDeleteLocalDivide.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxDeleteLocalDivide.Location = new System.Drawing.Point(7, 100);
			this.checkBoxDeleteLocalDivide.Name = "checkBoxDeleteLocalDivide";
			this.checkBoxDeleteLocalDivide.Size = new System.Drawing.Size(188, 16);
			this.checkBoxDeleteLocalDivide.TabIndex = 4;
			this.checkBoxDeleteLocalDivide.Text = "クライアント側の分割ファイルを削除";
			this.checkBoxDeleteLocalDivide.UseVisualStyleBackColor = true;
			// 
			// checkBoxDeleteRemoteDivide
			// 
			this.checkBoxDeleteRemoteDivide.AutoSize = true;
			this.checkBoxDeleteRemoteDivide.Checked = true;
			this.checkBoxDeleteRemoteDivide.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxDeleteRemoteDivide.Location = new System.Drawing.Point(6, 44);
			this.checkBoxDeleteRemoteDivide.Name = "checkBoxDeleteRemoteDivide";
			this.checkBoxDeleteRemoteDivide.Size = new System.Drawing.Size(167, 16);
			this.checkBoxDeleteRemoteDivide.TabIndex = 1;
			this.checkBoxDeleteRemoteDivide.Text = "サーバ側の分割ファイルを削除";
			this.checkBoxDeleteRemoteDivide.UseVisualStyleBackColor = true;
			// 
			// checkBoxDeleteRemoteBak
			// 
			this.checkBoxDeleteRemoteBak.AutoSize = true;
			this.checkBoxDeleteRemoteBak.Checked = true;
			this.checkBoxDeleteRemoteBak.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxDeleteRemoteBak.Location = new System.Drawing.Point(6, 22);
			this.checkBoxDeleteRemoteBak.Name = "checkBoxDeleteRemoteBak";
			this.checkBoxDeleteRemoteBak.Size = new System.Drawing.Size(161, 16);
			this.checkBoxDeleteRemoteBak.TabIndex = 0;
			this.checkBoxDeleteRemoteBak.Text = "サーバ側のbakファイルを削除";
			this.checkBoxDeleteRemoteBak.UseVisualStyleBackColor = true;
			// 
			// tabCopy
			// 
			this.tabCopy.Controls.Add(this.groupBoxCopy);
			this.tabCopy.Location = new System.Drawing.Point(4, 21);
			this.tabCopy.Name = "tabCopy";
			this.tabCopy.Padding = new System.Windows.Forms.Padding(3);
			this.tabCopy.Size = new System.Drawing.Size(263, 179);
			this.tabCopy.TabIndex = 1;
			this.tabCopy.Text = "コピー";
			this.tabCopy.UseVisualStyleBackColor = true;
			// 
			// groupBoxCopy
			// 
			this.groupBoxCopy.Controls.Add(this.checkBoxUseEasyCopy);
			this.groupBoxCopy.Controls.Add(this.checkBoxDeleteRemoteDivideCopyTo);
			this.groupBoxCopy.Controls.Add(this.checkBoxDeleteRemoteBakCopyTo);
			this.groupBoxCopy.Controls.Add(this.checkBoxDeleteLocalDivideCopy);
			this.groupBoxCopy.Controls.Add(this.checkBoxDeleteRemoteDivideCopyFrom);
			this.groupBoxCopy.Controls.Add(this.checkBoxDeleteRemoteBakCopyFrom);
			this.groupBoxCopy.Location = new System.Drawing.Point(6, 6);
			this.groupBoxCopy.Name = "groupBoxCopy";
			this.groupBoxCopy.Size = new System.Drawing.Size(235, 161);
			this.groupBoxCopy.TabIndex = 0;
			this.groupBoxCopy.TabStop = false;
			this.groupBoxCopy.Text = "コピー後の動作";
			// 
			// checkBoxUseEasyCopy
			// 
			this.checkBoxUseEasyCopy.AutoSize = true;
			this.checkBoxUseEasyCopy.Checked = true;
			this.checkBoxUseEasyCopy.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxUseEasyCopy.Location = new System.Drawing.Point(6, 134);
			this.checkBoxUseEasyCopy.Name = "checkBoxUseEasyCopy";
			this.checkBoxUseEasyCopy.Size = new System.Drawing.Size(222, 16);
			this.checkBoxUseEasyCopy.TabIndex = 5;
			this.checkBoxUseEasyCopy.Text = "コピー元/先が同じ場合はサーバ内で処理";
			this.checkBoxUseEasyCopy.UseVisualStyleBackColor = true;
			// 
			// checkBoxDeleteRemoteDivideCopyTo
			// 
			this.checkBoxDeleteRemoteDivideCopyTo.AutoSize = true;
			this.checkBoxDeleteRemoteDivideCopyTo.Checked = true;
			this.checkBoxDeleteRemoteDivideCopyTo.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxDeleteRemoteDivideCopyTo.Location = new System.Drawing.Point(6, 112);
			this.checkBoxDeleteRemoteDivideCopyTo.Name = "checkBoxDeleteRemoteDivideCopyTo";
			this.checkBoxDeleteRemoteDivideCopyTo.Size = new System.Drawing.Size(206, 16);
			this.checkBoxDeleteRemoteDivideCopyTo.TabIndex = 4;
			this.checkBoxDeleteRemoteDivideCopyTo.Text = "コピー先サーバ側の分割ファイルを削除";
			this.checkBoxDeleteRemoteDivideCopyTo.UseVisualStyleBackColor = true;
			// 
			// checkBoxDeleteRemoteBakCopyTo
			// 
			this.checkBoxDeleteRemoteBakCopyTo.AutoSize = true;
			this.checkBoxDeleteRemoteBakCopyTo.Checked = true;
			this.checkBoxDeleteRemoteBakCopyTo.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxDeleteRemoteBakCopyTo.Location = new System.Drawing.Point(6, 90);
			this.checkBoxDeleteRemoteBakCopyTo.Name = "checkBoxDeleteRemoteBakCopyTo";
			this.checkBoxDeleteRemoteBakCopyTo.Size = new System.Drawing.Size(200, 16);
			this.checkBoxDeleteRemoteBakCopyTo.TabIndex = 3;
			this.checkBoxDeleteRemoteBakCopyTo.Text = "コピー先サーバ側のbakファイルを削除";
			this.checkBoxDeleteRemoteBakCopyTo.UseVisualStyleBackColor = true;
			// 
			// checkBoxDeleteLocalDivideCopy
			// 
			this.checkBoxDeleteLocalDivideCopy.AutoSize = true;
			this.checkBoxDeleteLocalDivideCopy.Checked = true;
			this.checkBoxDeleteLocalDivideCopy.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxDeleteLocalDivideCopy.Location = new System.Drawing.Point(6, 66);
			this.checkBoxDeleteLocalDivideCopy.Name = "checkBoxDeleteLocalDivideCopy";
			this.checkBoxDeleteLocalDivideCopy.Size = new System.Drawing.Size(188, 16);
			this.checkBoxDeleteLocalDivideCopy.TabIndex = 2;
			this.checkBoxDeleteLocalDivideCopy.Text = "クライアント側の分割ファイルを削除";
			this.checkBoxDeleteLocalDivideCopy.UseVisualStyleBackColor = true;
			// 
			// checkBoxDeleteRemoteDivideCopyFrom
			// 
			this.checkBoxDeleteRemoteDivideCopyFrom.AutoSize = true;
			this.checkBoxDeleteRemoteDivideCopyFrom.Checked = true;
			this.checkBoxDeleteRemoteDivideCopyFrom.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxDeleteRemoteDivideCopyFrom.Location = new System.Drawing.Point(6, 44);
			this.checkBoxDeleteRemoteDivideCopyFrom.Name = "checkBoxDeleteRemoteDivideCopyFrom";
			this.checkBoxDeleteRemoteDivideCopyFrom.Size = new System.Drawing.Size(206, 16);
			this.checkBoxDeleteRemoteDivideCopyFrom.TabIndex = 1;
			this.checkBoxDeleteRemoteDivideCopyFrom.Text = "コピー元サーバ側の分割ファイルを削除";
			this.checkBoxDeleteRemoteDivideCopyFrom.UseVisualStyleBackColor = true;
			// 
			// checkBoxDeleteRemoteBakCopyFrom
			// 
			this.checkBoxDeleteRemoteBakCopyFrom.AutoSize = true;
			this.checkBoxDeleteRemoteBakCopyFrom.Checked = true;
			this.checkBoxDeleteRemoteBakCopyFrom.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxDeleteRemoteBakCopyFrom.Location = new System.Drawing.Point(6, 22);
			this.checkBoxDeleteRemoteBakCopyFrom.Name = "checkBoxDeleteRemoteBakCopyFrom";
			this.checkBoxDeleteRemoteBakCopyFrom.Size = new System.Drawing.Size(200, 16);
			this.checkBoxDeleteRemoteBakCopyFrom.TabIndex = 0;
			this.checkBoxDeleteRemoteBakCopyFrom.Text = "コピー元サーバ側のbakファイルを削除";
			this.checkBoxDeleteRemoteBakCopyFrom.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(58, 267);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "設定";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(139, 267);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "キャンセル";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// labelTimeOut
			// 
			this.labelTimeOut.AutoSize = true;
			this.labelTimeOut.Location = new System.Drawing.Point(22, 224);
			this.labelTimeOut.Name = "labelTimeOut";
			this.labelTimeOut.Size = new System.Drawing.Size(134, 12);
			this.labelTimeOut.TabIndex = 1;
			this.labelTimeOut.Text = "タイムアウト値（0で無制限）";
			// 
			// numericUpDownTimeOut
			// 
			this.numericUpDownTimeOut.Location = new System.Drawing.Point(162, 219);
			this.numericUpDownTimeOut.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
			this.numericUpDownTimeOut.Name = "numericUpDownTimeOut";
			this.numericUpDownTimeOut.Size = new System.Drawing.Size(69, 19);
			this.numericUpDownTimeOut.TabIndex = 2;
			this.numericUpDownTimeOut.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numericUpDownTimeOut.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
			// 
			// FormEnv
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 302);
			this.Controls.Add(this.numericUpDownTimeOut);
			this.Controls.Add(this.labelTimeOut);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormEnv";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "環境設定";
			this.tabControl1.ResumeLayout(false);
			this.tabBackUp.ResumeLayout(false);
			this.groupBoxBackUp.ResumeLayout(false);
			this.groupBoxBackUp.PerformLayout();
			this.tabCopy.ResumeLayout(false);
			this.groupBoxCopy.ResumeLayout(false);
			this.groupBoxCopy.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimeOut)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
