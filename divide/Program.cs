using System;
using System.IO;

namespace divide
{
    /// <summary>
    /// サーバ側でバックアップファイルを分割する（SQLBackUp が xp_cmdshell で実行する）
    /// divide.exe 元ファイル 分割先（拡張子なし） [サイズ]
    /// 分割先.001, 分割先.002, … をサイズ（省略時は 2000000000 バイト）ずつ作り、最後のファイルに残りを書く。
    /// ファイルの数は SQLBackUp と同じく「元のサイズ / サイズ + 1」。
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("divide.exe 元ファイル 分割先（拡張子なし） [サイズ]");
                return 1;
            }
            try
            {
                long size = args.Length > 2 ? long.Parse(args[2]) : 2000000000;
                byte[] buffer = new byte[1024 * 1024 * 8];
                using (FileStream src = new FileStream(args[0], FileMode.Open, FileAccess.Read))
                {
                    long count = src.Length / size + 1;
                    for (long i = 0; i < count; i++)
                    {
                        string name = args[1] + "." + string.Format("{0:000}", i + 1);
                        using (FileStream dst = new FileStream(name, FileMode.Create, FileAccess.Write))
                        {
                            long left = size;
                            int n;
                            while (left > 0 && (n = src.Read(buffer, 0, (int)Math.Min(buffer.Length, left))) > 0)
                            {
                                dst.Write(buffer, 0, n);
                                left -= n;
                            }
                        }
                        Console.WriteLine(name);
                    }
                }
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
