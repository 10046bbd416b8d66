using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using SQLServerTaskCon;

namespace SQLServerTask.Tests
{
    /// <summary>ビルドされたプログラムを Mono で起動し、出力とイベントログを読むための補助</summary>
    public static class Programs
    {
        public static readonly string Root = FindRoot();
        public static readonly string Bin = Path.Combine(Root, "bin");

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Directory.Build.props")))
            {
                // BaseDirectory ends with "/", and GetDirectoryName would only strip that
                // separator without the trim.
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            return dir;
        }

        /// <summary>コンソールクラスが読むレジストリの値を書く</summary>
        public static void SetRegistry(string timeOut = "30", string flags = "1", string useEasyCopy = "0")
        {
            WinRegistry reg = new WinRegistry();
            reg.SetRegistry(CV.TimeOut, timeOut);
            foreach (string name in new[] { CV.DeleteRemoteBak, CV.DeleteRemoteDivide, CV.DeleteWorkingDataBase, CV.DeleteLocalDivide,
                CV.DeleteRemoteBakCopyFrom, CV.DeleteRemoteDivideCopyFrom, CV.DeleteLocalDivideCopy, CV.DeleteRemoteBakCopyTo, CV.DeleteRemoteDivideCopyTo })
            {
                reg.SetRegistry(name, flags);
            }
            reg.SetRegistry(CV.UseEasyCopy, useEasyCopy);
        }

        public static string NewDir()
        {
            // Eight hex characters of a new GUID under the temp folder.
            string dir = Path.Combine(Path.GetTempPath(), "sst-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// bin/ のプログラムを mono で実行し、標準出力を返す。eventDir にイベントログが書かれる。
        /// asStored なら、タスクに保存された引数の文字列をそのまま（サービスが起こすとおりに）渡す。
        /// </summary>
        public static string Run(string exe, string args, string eventDir = null, bool asStored = false)
        {
            // mono は引数の文字列をシェルのように分けるので、'\' をそのまま渡すには重ねる
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, exe) + "\" " + (asStored ? args : args.Replace("\\", "\\\\")));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.StandardOutputEncoding = System.Text.Encoding.UTF8;
            // Lets Windows-style paths and names resolve under Mono.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            // Event log entries are written as files under this folder, which Events reads.
            psi.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + (eventDir ?? NewDir());
            using (Process p = Process.Start(psi))
            {
                // Standard error is read asynchronously while standard output is read, so neither
                // pipe can fill and block the process.
                var err = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output + err.Result;
            }
        }

        /// <summary>イベントログのエントリのメッセージを書かれた順に返す</summary>
        public static string[] Events(string eventDir)
        {
            string dir = Path.Combine(eventDir, "Application");
            // No Application folder means nothing was logged.
            if (!Directory.Exists(dir)) return new string[0];
            // Files are named by number and sorted numerically, so 10 comes after 9. The message
            // is the text after the last "ReplacementStrings: 1" line, with trailing NUL
            // characters removed.
            return Directory.GetFiles(dir, "*.log").OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f)))
                .Select(f => File.ReadAllText(f).Split(new[] { "ReplacementStrings: 1\n" }, StringSplitOptions.None).Last().Trim().TrimEnd((char)0))
                .ToArray();
        }
    }
}
