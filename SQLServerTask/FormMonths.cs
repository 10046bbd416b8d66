/*
 * Shows a month-picker dialog and converts between its twelve check boxes and a TaskScheduler
 * MonthsOfTheYear flags value. A caller sets MOY, calls SetForm to tick the matching boxes, shows
 * the form, and reads MOY back after it closes. OK rebuilds MOY from the ticked boxes and refuses
 * an empty choice with a warning from MsgBox. MsgBox centres that warning over its owner by
 * hooking the message box's activation for one call. CV holds shared string constants.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TaskScheduler;

namespace SQLServerTask {
    /// <summary>
    /// Neither button sets DialogResult, so the outcome is read from MOY rather than from the value
    /// ShowDialog returns.
    /// </summary>
    public class FormMonths : System.Windows.Forms.Form {
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// The declaration order of these fields does not match the months, but TabIndex runs 1 to
        /// 12 from January to December, and the layout follows month order.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxJan;
        private System.Windows.Forms.CheckBox checkBoxFeb;
        private System.Windows.Forms.CheckBox checkBoxApr;
        private System.Windows.Forms.CheckBox checkBoxMar;
        private System.Windows.Forms.CheckBox checkBoxJun;
        private System.Windows.Forms.CheckBox checkBoxMay;
        private System.Windows.Forms.CheckBox checkBoxDec;
        private System.Windows.Forms.CheckBox checkBoxNov;
        private System.Windows.Forms.CheckBox checkBoxOct;
        private System.Windows.Forms.CheckBox checkBoxSep;
        private System.Windows.Forms.CheckBox checkBoxAug;
        private System.Windows.Forms.CheckBox checkBoxJul;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// InitializeComponent never assigns this container, so Dispose skips it while it stays
        /// null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Stays 0 until OK succeeds, so 0 after the dialog closes means no choice was confirmed,
        /// unless MOY was set beforehand.
        /// </summary>
        private MonthsOfTheYear _MOY = 0;
        /// <summary>
        /// Disposes the designer container first, then lets the base form release its controls and
        /// handle.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds two columns of six boxes, January to June at x 24 and July to December at x 115,
        /// with rows 21 or 22 pixels apart. SuspendLayout and ResumeLayout group the property
        /// changes into one layout pass.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormMonths));
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxJan = new System.Windows.Forms.CheckBox();
            this.checkBoxFeb = new System.Windows.Forms.CheckBox();
            this.checkBoxApr = new System.Windows.Forms.CheckBox();
            this.checkBoxMar = new System.Windows.Forms.CheckBox();
            this.checkBoxJun = new System.Windows.Forms.CheckBox();
            this.checkBoxMay = new System.Windows.Forms.CheckBox();
            this.checkBoxDec = new System.Windows.Forms.CheckBox();
            this.checkBoxNov = new System.Windows.Forms.CheckBox();
            this.checkBoxOct = new System.Windows.Forms.CheckBox();
            this.checkBoxSep = new System.Windows.Forms.CheckBox();
            this.checkBoxAug = new System.Windows.Forms.CheckBox();
            this.checkBoxJul = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(186, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "タスクを実行する月を選択してください。";
            //
            // checkBoxJan
            //
            this.checkBoxJan.AutoSize = true;
            this.checkBoxJan.Location = new System.Drawing.Point(24, 47);
            this.checkBoxJan.Name = "checkBoxJan";
            this.checkBoxJan.Size = new System.Drawing.Size(42, 16);
            this.checkBoxJan.TabIndex = 1;
            this.checkBoxJan.Text = "1月";
            this.checkBoxJan.UseVisualStyleBackColor = true;
            //
            // checkBoxFeb
            //
            this.checkBoxFeb.AutoSize = true;
            this.checkBoxFeb.Location = new System.Drawing.Point(24, 69);
            this.checkBoxFeb.Name = "checkBoxFeb";
            this.checkBoxFeb.Size = new System.Drawing.Size(42, 16);
            this.checkBoxFeb.TabIndex = 2;
            this.checkBoxFeb.Text = "2月";
            this.checkBoxFeb.UseVisualStyleBackColor = true;
            //
            // checkBoxApr
            //
            this.checkBoxApr.AutoSize = true;
            this.checkBoxApr.Location = new System.Drawing.Point(24, 113);
            this.checkBoxApr.Name = "checkBoxApr";
            this.checkBoxApr.Size = new System.Drawing.Size(42, 16);
            this.checkBoxApr.TabIndex = 4;
            this.checkBoxApr.Text = "4月";
            this.checkBoxApr.UseVisualStyleBackColor = true;
            //
            // checkBoxMar
            //
            this.checkBoxMar.AutoSize = true;
            this.checkBoxMar.Location = new System.Drawing.Point(24, 91);
            this.checkBoxMar.Name = "checkBoxMar";
            this.checkBoxMar.Size = new System.Drawing.Size(42, 16);
            this.checkBoxMar.TabIndex = 3;
            this.checkBoxMar.Text = "3月";
            this.checkBoxMar.UseVisualStyleBackColor = true;
            //
            // checkBoxJun
            //
            this.checkBoxJun.AutoSize = true;
            this.checkBoxJun.Location = new System.Drawing.Point(24, 156);
            this.checkBoxJun.Name = "checkBoxJun";
            this.checkBoxJun.Size = new System.Drawing.Size(42, 16);
            this.checkBoxJun.TabIndex = 6;
            this.checkBoxJun.Text = "6月";
            this.checkBoxJun.UseVisualStyleBackColor = true;
            //
            // checkBoxMay
            //
            this.checkBoxMay.AutoSize = true;
            this.checkBoxMay.Location = new System.Drawing.Point(24, 134);
            this.checkBoxMay.Name = "checkBoxMay";
            this.checkBoxMay.Size = new System.Drawing.Size(42, 16);
            this.checkBoxMay.TabIndex = 5;
            this.checkBoxMay.Text = "5月";
            this.checkBoxMay.UseVisualStyleBackColor = true;
            //
            // checkBoxDec
            //
            this.checkBoxDec.AutoSize = true;
            this.checkBoxDec.Location = new System.Drawing.Point(115, 156);
            this.checkBoxDec.Name = "checkBoxDec";
            this.checkBoxDec.Size = new System.Drawing.Size(48, 16);
            this.checkBoxDec.TabIndex = 12;
            this.checkBoxDec.Text = "12月";
            this.checkBoxDec.UseVisualStyleBackColor = true;
            //
            // checkBoxNov
            //
            this.checkBoxNov.AutoSize = true;
            this.checkBoxNov.Location = new System.Drawing.Point(115, 134);
            this.checkBoxNov.Name = "checkBoxNov";
            this.checkBoxNov.Size = new System.Drawing.Size(48, 16);
            this.checkBoxNov.TabIndex = 11;
            this.checkBoxNov.Text = "11月";
            this.checkBoxNov.UseVisualStyleBackColor = true;
            //
            // checkBoxOct
            //
            this.checkBoxOct.AutoSize = true;
            this.checkBoxOct.Location = new System.Drawing.Point(115, 113);
            this.checkBoxOct.Name = "checkBoxOct";
            this.checkBoxOct.Size = new System.Drawing.Size(48, 16);
            this.checkBoxOct.TabIndex = 10;
            this.checkBoxOct.Text = "10月";
            this.checkBoxOct.UseVisualStyleBackColor = true;
            //
            // checkBoxSep
            //
            this.checkBoxSep.AutoSize = true;
            this.checkBoxSep.Location = new System.Drawing.Point(115, 91);
            this.checkBoxSep.Name = "checkBoxSep";
            this.checkBoxSep.Size = new System.Drawing.Size(42, 16);
            this.checkBoxSep.TabIndex = 9;
            this.checkBoxSep.Text = "9月";
            this.checkBoxSep.UseVisualStyleBackColor = true;
            //
            // checkBoxAug
            //
            this.checkBoxAug.AutoSize = true;
            this.checkBoxAug.Location = new System.Drawing.Point(115, 69);
            this.checkBoxAug.Name = "checkBoxAug";
            this.checkBoxAug.Size = new System.Drawing.Size(42, 16);
            this.checkBoxAug.TabIndex = 8;
            this.checkBoxAug.Text = "8月";
            this.checkBoxAug.UseVisualStyleBackColor = true;
            //
            // checkBoxJul
            //
            this.checkBoxJul.AutoSize = true;
            this.checkBoxJul.Location = new System.Drawing.Point(115, 47);
            this.checkBoxJul.Name = "checkBoxJul";
            this.checkBoxJul.Size = new System.Drawing.Size(42, 16);
            this.checkBoxJul.TabIndex = 7;
            this.checkBoxJul.Text = "7月";
            this.checkBoxJul.UseVisualStyleBackColor = true;
            //
            // buttonOK
            //
            this.buttonOK.Location = new System.Drawing.Point(24, 200);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 13;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOKClick);
            //
            // buttonCancel
            //
            this.buttonCancel.Location = new System.Drawing.Point(133, 200);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 14;
            this.buttonCancel.Text = "キャンセル";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancelClick);
            //
            // FormMonths
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(250, 241);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.checkBoxDec);
            this.Controls.Add(this.checkBoxNov);
            this.Controls.Add(this.checkBoxOct);
            this.Controls.Add(this.checkBoxSep);
            this.Controls.Add(this.checkBoxAug);
            this.Controls.Add(this.checkBoxJul);
            this.Controls.Add(this.checkBoxJun);
            this.Controls.Add(this.checkBoxMay);
            this.Controls.Add(this.checkBoxApr);
            this.Controls.Add(this.checkBoxMar);
            this.Controls.Add(this.checkBoxFeb);
            this.Controls.Add(this.checkBoxJan);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormMonths";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "実行する月の選択";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        /// <summary>
        /// Stores any value without checks, including bits outside the twelve months, and OK
        /// overwrites it only after a valid choice.
        /// </summary>
        public TaskScheduler.MonthsOfTheYear MOY { get { return _MOY; } set { _MOY = value; } }
        /// <summary>
        /// Every box starts unchecked here, so MOY is not shown until SetForm runs.
        /// </summary>
        public FormMonths() {
            InitializeComponent();
        }
        /// <summary>
        /// Call this after setting MOY. It only ever ticks boxes, so any box it skips keeps its
        /// designer state, which is unchecked. A MOY of 0 (no months) is shown as all twelve
        /// ticked, so an unset value opens as "every month".
        /// </summary>
        public void SetForm() {
            if (MOY == 0) {
                this.checkBoxJan.Checked = true;
                this.checkBoxFeb.Checked = true;
                this.checkBoxMar.Checked = true;
                this.checkBoxApr.Checked = true;
                this.checkBoxMay.Checked = true;
                this.checkBoxJun.Checked = true;
                this.checkBoxJul.Checked = true;
                this.checkBoxAug.Checked = true;
                this.checkBoxSep.Checked = true;
                this.checkBoxOct.Checked = true;
                this.checkBoxNov.Checked = true;
                this.checkBoxDec.Checked = true;
            } else {
                // A combined flags value prints as its member names joined by commas, for example
                // January | March gives "January, March". Each month is found as a substring of
                // that text. This relies on the enum having names for all bits set.
                if (MOY.ToString().IndexOf(MonthsOfTheYear.January.ToString()) != -1) {
                    this.checkBoxJan.Checked = true;
                }
                // Each substring test is exact because no month name is contained in another; for
                // example "June" does not appear inside "July".
                if (MOY.ToString().IndexOf(MonthsOfTheYear.February.ToString()) != -1) {
                    this.checkBoxFeb.Checked = true;
                }
                if (MOY.ToString().IndexOf(MonthsOfTheYear.March.ToString()) != -1) {
                    this.checkBoxMar.Checked = true;
                }
                if (MOY.ToString().IndexOf(MonthsOfTheYear.April.ToString()) != -1) {
                    this.checkBoxApr.Checked = true;
                }
                if (MOY.ToString().IndexOf(MonthsOfTheYear.May.ToString()) != -1) {
                    this.checkBoxMay.Checked = true;
                }
                if (MOY.ToString().IndexOf(MonthsOfTheYear.June.ToString()) != -1) {
                    this.checkBoxJun.Checked = true;
                }
                if (MOY.ToString().IndexOf(MonthsOfTheYear.July.ToString()) != -1) {
                    this.checkBoxJul.Checked = true;
                }
                if (MOY.ToString().IndexOf(MonthsOfTheYear.August.ToString()) != -1) {
                    this.checkBoxAug.Checked = true;
                }
                if (MOY.ToString().IndexOf(MonthsOfTheYear.September.ToString()) != -1) {
                    this.checkBoxSep.Checked = true;
                }
                if (MOY.ToString().IndexOf(MonthsOfTheYear.October.ToString()) != -1) {
                    this.checkBoxOct.Checked = true;
                }
                if (MOY.ToString().IndexOf(MonthsOfTheYear.November.ToString()) != -1) {
                    this.checkBoxNov.Checked = true;
                }
                if (MOY.ToString().IndexOf(MonthsOfTheYear.December.ToString()) != -1) {
                    this.checkBoxDec.Checked = true;
                }
            }
        }
        /// <summary>
        /// Runs only from the OK button, and it is the only place where _MOY is rebuilt from the
        /// boxes.
        /// </summary>
        private void buttonOKClick(object sender, EventArgs e) {
            // If no month is ticked, the warning is shown and the form stays open, with MOY still
            // holding its earlier value.
            if (!this.checkBoxJan.Checked && !this.checkBoxFeb.Checked && !this.checkBoxMar.Checked && !this.checkBoxApr.Checked && !this.checkBoxMay.Checked && !this.checkBoxJun.Checked && !this.checkBoxJul.Checked && !this.checkBoxAug.Checked && !this.checkBoxSep.Checked && !this.checkBoxOct.Checked && !this.checkBoxNov.Checked && !this.checkBoxDec.Checked) {
                // Passing this form as owner makes MsgBox centre the warning over the month
                // dialog.
                MsgBox.Show(this, "月単位のタスクが無効です。月が1つ以上選択されていることを確認してください。");
            } else {
                // Starts again from 0 so that months cleared in this session don't carry over from
                // an earlier MOY.
                this._MOY = 0;
                // Each ticked box ORs in its own bit, so ticking January and March gives January |
                // March, regardless of the order the boxes were ticked in.
                if (this.checkBoxJan.Checked) {
                    this._MOY |= MonthsOfTheYear.January;
                }
                if (this.checkBoxFeb.Checked) {
                    this._MOY |= MonthsOfTheYear.February;
                }
                if (this.checkBoxMar.Checked) {
                    this._MOY |= MonthsOfTheYear.March;
                }
                if (this.checkBoxApr.Checked) {
                    this._MOY |= MonthsOfTheYear.April;
                }
                if (this.checkBoxMay.Checked) {
                    this._MOY |= MonthsOfTheYear.May;
                }
                if (this.checkBoxJun.Checked) {
                    this._MOY |= MonthsOfTheYear.June;
                }
                if (this.checkBoxJul.Checked) {
                    this._MOY |= MonthsOfTheYear.July;
                }
                if (this.checkBoxAug.Checked) {
                    this._MOY |= MonthsOfTheYear.August;
                }
                if (this.checkBoxSep.Checked) {
                    this._MOY |= MonthsOfTheYear.September;
                }
                if (this.checkBoxOct.Checked) {
                    this._MOY |= MonthsOfTheYear.October;
                }
                if (this.checkBoxNov.Checked) {
                    this._MOY |= MonthsOfTheYear.November;
                }
                if (this.checkBoxDec.Checked) {
                    this._MOY |= MonthsOfTheYear.December;
                }
                // Closes only after every bit has been added, so a caller never reads a partly
                // built MOY.
                this.Close();
            }
        }
        private void buttonCancelClick(object sender, EventArgs e) {
            // Cancel leaves MOY exactly as it was given.
            this.Close();
        }
    }
    /// <summary>
    /// Wraps MessageBox.Show so the box opens centred on its owner window. Each static overload
    /// creates a new instance, so the owner and hook handle belong to that one call.
    /// </summary>
    public class MsgBox {
        /// <summary>
        /// This overload uses the text as the caption too. All overloads default to a Warning icon
        /// and an OK button.
        /// </summary>
        public static DialogResult Show(System.Windows.Forms.IWin32Window owner, string messageBoxText) {
            MsgBox msgBox = new MsgBox(owner);
            return msgBox.Show(messageBoxText, messageBoxText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }
        public static DialogResult Show(System.Windows.Forms.IWin32Window owner, string messageBoxText, string caption) {
            MsgBox msgBox = new MsgBox(owner);
            return msgBox.Show(messageBoxText, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }
        public static DialogResult Show(System.Windows.Forms.IWin32Window owner, string messageBoxText, string caption, System.Windows.Forms.MessageBoxButtons button) {
            MsgBox msgBox = new MsgBox(owner);
            return msgBox.Show(messageBoxText, caption, button, System.Windows.Forms.MessageBoxIcon.Warning);
        }
        public static DialogResult Show(System.Windows.Forms.IWin32Window owner, string messageBoxText, string caption, System.Windows.Forms.MessageBoxButtons button, System.Windows.Forms.MessageBoxIcon icon) {
            MsgBox msgBox = new MsgBox(owner);
            return msgBox.Show(messageBoxText, caption, button, icon);
        }

        /// <summary>
        /// These flags are combined in HookProc so that SetWindowPos changes only the position.
        /// </summary>
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOZORDER = 0x0004;
        private const uint SWP_NOACTIVATE = 0x0010;
        /// <summary>
        /// Must be a non-null window, since both Show and HookProc read its Handle.
        /// </summary>
        private System.Windows.Forms.IWin32Window m_ownerWindow = null;
        /// <summary>
        /// Zero when no hook is installed. Show sets it, and HookProc clears it once the hook is
        /// removed.
        /// </summary>
        private IntPtr m_hHook = IntPtr.Zero;
        /// <summary>
        /// Private, so every caller goes through the static Show overloads.
        /// </summary>
        private MsgBox(System.Windows.Forms.IWin32Window window) {
            this.m_ownerWindow = window;
        }
        /// <summary>
        /// Blocks until the box closes, because MessageBox.Show is modal, and returns the button
        /// the user chose.
        /// </summary>
        private DialogResult Show(string messageBoxText, string caption, System.Windows.Forms.MessageBoxButtons button, System.Windows.Forms.MessageBoxIcon icon) {
            // Takes the owner window's instance handle to use as the module argument of
            // SetWindowsHookEx.
            IntPtr ownerHandle = WinAPI.GetWindowLong(this.m_ownerWindow.Handle, (int)WinAPI.GWL_STYLE.GWL_HINSTANCE);
            // The thread id is passed as the last argument of SetWindowsHookEx, which restricts
            // the hook to this thread.
            IntPtr threadId = WinAPI.GetCurrentThreadId();
            // Installs a CBT hook on this thread only, just before MessageBox.Show, so that the
            // box's own activation reaches HookProc. m_hHook is kept so HookProc can pass it on
            // and remove it.
            // The delegate is kept alive until the box closes, since only native code holds it.
            WinAPI.HOOKPROC hookProc = new WinAPI.HOOKPROC(HookProc);
            this.m_hHook = WinAPI.SetWindowsHookEx((int)WinAPI.HookType.WH_CBT, hookProc, ownerHandle, threadId);
            DialogResult result = System.Windows.Forms.MessageBox.Show(this.m_ownerWindow, messageBoxText, caption, button, icon);
            GC.KeepAlive(hookProc);
            return result;
        }
        /// <summary>
        /// Called by Windows for each CBT event on this thread while the hook is installed.
        /// </summary>
        private IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam) {
            // On activation, wParam is the message box's window handle.
            if (nCode == (int)WinAPI.HookType.HCBT_ACTIVATE) {
                WinAPI.RECT rcOwner = new WinAPI.RECT(0, 0, 0, 0);
                WinAPI.RECT rcMsgBox = new WinAPI.RECT(0, 0, 0, 0);
                // GetWindowRect gives screen coordinates for both windows, so the x and y computed
                // below are screen positions for SetWindowPos.
                WinAPI.GetWindowRect(this.m_ownerWindow.Handle, out rcOwner);
                WinAPI.GetWindowRect(wParam, out rcMsgBox);

                // Centres the box on the owner. For example, an owner with Left 100 and width 400
                // and a box 200 wide gives x = 100 + 200 - 100 = 200. The same sum is used for y.
                int x = rcOwner.Left + ((rcOwner.Right - rcOwner.Left) / 2) - ((rcMsgBox.Right - rcMsgBox.Left) / 2);
                // Integer division drops remainders, so odd sizes can leave the box up to a pixel
                // off centre in each direction.
                int y = rcOwner.Top + ((rcOwner.Bottom - rcOwner.Top) / 2) - ((rcMsgBox.Bottom - rcMsgBox.Top) / 2);
                // Moves the box only. Its size, Z order and focus stay as MessageBox left them.
                WinAPI.SetWindowPos(wParam, IntPtr.Zero, x, y, 0, 0, SWP_NOSIZE | SWP_NOZORDER | SWP_NOACTIVATE);

                // Passes the event down the hook chain before unhooking. The hook is then removed
                // on the first activation, so later activations never move the box again.
                IntPtr result = WinAPI.CallNextHookEx(this.m_hHook, nCode, wParam, lParam);
                WinAPI.UnhookWindowsHookEx(this.m_hHook);
                this.m_hHook = IntPtr.Zero;

                // Returns the next hook's result, so other hooks in the chain still see the
                // activation.
                return result;
            } else {
                // Every other CBT event is passed on unchanged, and the hook stays installed until
                // an activation arrives.
                return WinAPI.CallNextHookEx(this.m_hHook, nCode, wParam, lParam);
            }
        }
    }
    /// <summary>
    /// These are const, so any assembly that uses them compiles the value in and must be rebuilt
    /// after a change.
    /// </summary>
    public class CV {
        public const string DefaultTaskName = "SQLServerTask";
        /// <summary>
        /// CV values are compiled into each using assembly, so changing a value here affects
        /// callers only after they are rebuilt.
        /// </summary>
        public const string ApplicationName = "SQLServerTaskCon.exe";
        public const string Comment = "SQLServerTaskの設定";
        public const string CryptoWord = "CRYPTO_WORD_PLACEHOLDER";
        /// <summary>
        /// These two separators are kept apart so each can be changed without touching the other.
        /// </summary>
        public const string Sep1 = "/";
        public const string Sep2 = ":";
        public const string RegKeyName = @"Software\\SQLServerTask\\";
        /// <summary>
        /// From here on, each constant's value equals its own name, so renaming a constant leaves
        /// the stored text unchanged unless the value is edited too.
        /// </summary>
        public const string TimeOut = "TimeOut";
        public const string DeleteRemoteBak = "DeleteRemoteBak";
        public const string DeleteRemoteDivide = "DeleteRemoteDivide";
        public const string DeleteWorkingDataBase = "DeleteWorkingDataBase";
        public const string DeleteLocalDivide = "DeleteLocalDivide";
        public const string DeleteRemoteBakCopyFrom = "DeleteRemoteBakCopyFrom";
        public const string DeleteRemoteDivideCopyFrom = "DeleteRemoteDivideCopyFrom";
        public const string DeleteLocalDivideCopy = "DeleteLocalDivideCopy";
        public const string DeleteRemoteBakCopyTo = "DeleteRemoteBakCopyTo";
        public const string DeleteRemoteDivideCopyTo = "DeleteRemoteDivideCopyTo";
        public const string UseEasyCopy = "UseEasyCopy";
    }
}
