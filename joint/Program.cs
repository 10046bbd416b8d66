using System;
using System.IO;

namespace joint
{
    /// <summary>
    /// サーバ側で分割ファイルを結合する（DBCopy が xp_cmdshell で実行する）
    /// joint.exe 分割ファイル+分割ファイル+… 結合先
    /// 分割ファイルを順に結合先へ書く。
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("joint.exe 分割ファイル+分割ファイル+… 結合先");
                return 1;
            }
            try
            {
                byte[] buffer = new byte[1024 * 1024 * 8];
                using (FileStream dst = new FileStream(args[1], FileMode.Create, FileAccess.Write))
                {
                    foreach (string part in args[0].Split('+'))
                    {
                        using (FileStream src = new FileStream(part, FileMode.Open, FileAccess.Read))
                        {
                            int n;
                            while ((n = src.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                dst.Write(buffer, 0, n);
                            }
                        }
                    }
                }
                Console.WriteLine(args[1]);
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
