/*
 * Entry point: sets the thread culture to ja-JP, joins the command-line arguments into one string
 * with a space before each (a b becomes " a b"), and passes that string to
 * SQLServerTaskConsole.Execute.
 */
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Win32;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;
using System.Web;
using System.Timers;


namespace SQLServerTaskCon
{
    class Program
    {
        static void Main(string[] args)
        {
            // カルチャ情報を日本語（日本）で設定（スレッド上）
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ja-JP", false);
            string strPara = "";
            for (int i = 0; i < args.Length; i++)
            {
                strPara += " " + args[i];
            }
            SQLServerTaskConsole sstc = new SQLServerTaskConsole();
            sstc.Execute(strPara);
        }
    }
}
