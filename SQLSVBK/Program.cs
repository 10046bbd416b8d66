/*
 * Entry point for a command-line SQL Server backup tool. With no arguments it prints Japanese
 * usage text listing the /Name:value options and an example. Otherwise it hands control to
 * SQLSVBK.Execute, which reads the options itself from the raw process command line rather than
 * from args.
 */
using System;
using System.Data.SqlClient;

using SQLServerTaskCon;

namespace SQLSVBK
{
    public class Program
    {
        public static void Main(string[] args)
        {
            // args is used only for its count, so any argument at all, even an unrecognised one,
            // skips the help text and starts a run.
            if (args.Length == 0)
            {
                Console.WriteLine("オプション");
                Console.WriteLine("/Server:サーバ名");
                Console.WriteLine("/UserName:ユーザ名（SQL Server認証の場合）");
                Console.WriteLine("/Password:パスワード（SQL Server認証の場合）");
                Console.WriteLine("/DBNames:データベース名　複数ある場合は「,」で区切る");
                Console.WriteLine("/RemoteDir:サーバ側の作業フォルダ　デフォルトは「C:\\」「\"」で囲む");
                Console.WriteLine("/LocalDir:ローカル側の作業フォルダ　デフォルトは「C:\\」「\"」で囲む");
                Console.WriteLine("/Method:0-2のうちどれか　デフォルトは0　0=なし　1=divide.exe　2=FileStream");
                Console.WriteLine("/Save:0-8のうちどれか　デフォルトは0　0=削除しない　1=1日前まで　2=1週間前まで");
                Console.WriteLine("　　　　　　　　　　　 3=2週間前まで　4=3週間前まで　5=4週間前まで");
                Console.WriteLine("　　　　　　　　　　　 6=1か月前まで　7=3か月前まで　8=1年前まで");
                Console.WriteLine("/Auth:0-1のうちどれか　デフォルトは0　0=SQL Server認証　1=Windows認証");
                Console.WriteLine("　　　　　　　　ユーザ名とパスワードがともに空欄ならWindows認証と判断");
                Console.WriteLine("例");
                Console.WriteLine("SQLSVBK.exe /Server:192.168.1.1 /UserName:sa /Password:root /DBNames:db1,db2");
                Console.WriteLine("　　/RemoteDir:\"C:\\testdir\\\" /LocalDir:\"C:\\backupdir\\\" /Method:0 /Save:0");
                return;
            }

            // Execute takes no parameters, so every parsed option is held in this instance's
            // properties.
            SQLSVBK sv = new SQLSVBK();
            sv.Execute();
        }
    }
}
