using System;
using System.Windows.Forms;

namespace SQLServerTask
{
	static class Program
	{
		/// <summary>
		/// アプリケーションのエントリ ポイント
		/// </summary>
		[STAThread]
		static void Main()
		{
			// カルチャ情報を日本語（日本）で設定（スレッド上）
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ja-JP", false);
			Application.EnableVisualStyles();
			Application.Run(new FormMain());
		}
	}
}
