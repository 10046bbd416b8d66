using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace SQLServerTask.Tests
{
    /// <summary>フォームの部品とハンドラに、クリックのように手を届かせる（Xvfb の上で）</summary>
    public static class Forms
    {
        /// <summary>
        /// Designer fields and click handlers are private, hence NonPublic.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Get<T>(object form, string field)
        {
            return (T)form.GetType().GetField(field, Any).GetValue(form);
        }

        public static void Click(object form, string handler)
        {
            // The form is passed as sender and EventArgs.Empty as the arguments. An exception in
            // the handler arrives wrapped in TargetInvocationException.
            form.GetType().GetMethod(handler, Any).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        public static void Text(object form, string textBox, string text)
        {
            Get<TextBox>(form, textBox).Text = text;
        }

        /// <summary>メッセージを処理しながら、条件が満ちるまで待つ</summary>
        public static void Pump(Func<bool> done)
        {
            // The wait gives up silently after 60 seconds; the asserts that follow then fail.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done() && DateTime.Now < end)
            {
                // DoEvents lets work that ends on the UI thread complete, and lets the Dialogs
                // timer tick.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }

    /// <summary>
    /// モーダルのダイアログに答える: メッセージボックスは文を控えて閉じ、ほかのダイアログには Answer を行う
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        public Action<Form> Answer;
        /// <summary>
        /// A Forms timer ticks on the UI thread only while messages are pumped. That happens inside
        /// a modal dialog's loop, which is why it can answer a dialog that blocks the test.
        /// </summary>
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 50 };

        public Dialogs()
        {
            _timer.Tick += Tick;
            _timer.Start();
        }

        private void Tick(object sender, EventArgs e)
        {
            // A snapshot is needed because closing a form changes OpenForms during the loop.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
            {
                if (f.GetType().Name.Contains("MessageBox"))
                {
                    Messages.Add(f.Text);
                    f.Close();
                }
                else if (Answer != null)
                {
                    Action<Form> a = Answer;
                    // The answer is cleared before it runs, so it serves exactly one dialog, and a
                    // dialog opened from inside it is not answered again.
                    Answer = null;
                    a(f);
                }
            }
        }

        public void Dispose()
        {
            _timer.Stop();
            _timer.Dispose();
        }
    }
}
