// スタブ（stand-in）: SQL Server の代わりのプログラムの xp_cmdshell。日本語版 Windows の cmd.exe のように
// DIR, DEL /Q, ECHO … > / >>, BCP "…" queryout, サーバーのディスク上の .exe（mono で実行）を行い、出力を一行ずつ返す。
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public class Shell
    {
        private readonly Instance _inst;

        public Shell(Instance inst)
        {
            _inst = inst;
        }

        /// <summary>コマンドを実行し、出力の行を output に入れる。戻り値は終了コード。</summary>
        public int Run(string command, List<string> output)
        {
            command = command.Trim();
            // cmd /c: 先頭が「"」で引用符が二つだけでなければ、最初と最後の「"」を外す
            if (command.StartsWith("\"") && command.Count(c => c == '"') != 2)
            {
                int last = command.LastIndexOf('"');
                command = command.Substring(1, last - 1) + command.Substring(last + 1);
            }
            Match m;
            if ((m = Regex.Match(command, @"^ECHO\s(.*?)(>>?)\s*(.+)$", RegexOptions.IgnoreCase)).Success)
                return Echo(m.Groups[1].Value, m.Groups[2].Value == ">>", Unquote(m.Groups[3].Value.Trim()), output);
            List<string> args = Tokens(command);
            if (args.Count == 0) return 0;
            switch (args[0].ToUpperInvariant())
            {
                case "DIR": return Dir(args.Count > 1 ? args[1] : @"C:\", output);
                case "DEL": return Del(args.Last(), output);
                case "BCP": return Bcp(args, output);
            }
            string exe = _inst.MapPath(args[0]);
            if (exe == null || !File.Exists(exe))
            {
                output.Add("'" + args[0] + "' は、内部コマンドまたは外部コマンド、");
                output.Add("操作可能なプログラムまたはバッチ ファイルとして認識されていません。");
                return 1;
            }
            return RunProgram(exe, args.Skip(1), output);
        }

        private static string Unquote(string s)
        {
            return s.Length > 1 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
        }

        /// <summary>空白で分ける（"…" の中は分けない、引用符は外す）</summary>
        private static List<string> Tokens(string s)
        {
            return Regex.Matches(s, "\"([^\"]*)\"|(\\S+)").Cast<Match>().Select(t => t.Groups[1].Success ? t.Groups[1].Value : t.Groups[2].Value).ToList();
        }

        private static string Display(string path)
        {
            return path.Replace('/', '\\').TrimEnd('\\');
        }

        private void Header(List<string> output)
        {
            output.Add(" ドライブ C のボリューム ラベルがありません。");
            output.Add(" ボリューム シリアル番号は 5A3C-1F2E です");
            output.Add("");
        }

        private static string Line(DateTime t, string size, string name)
        {
            return t.ToString("yyyy/MM/dd  HH:mm") + " " + size.PadLeft(17) + " " + name;
        }

        private int Dir(string path, List<string> output)
        {
            string local = _inst.MapPath(path);
            Header(output);
            bool isDir = local != null && Directory.Exists(local);
            string folder = isDir ? local : local == null ? null : Path.GetDirectoryName(local);
            if (folder == null || !Directory.Exists(folder))
            {
                output.Add("指定されたパスが見つかりません。");
                return 1;
            }
            string shown = Display(path);
            output.Add(" " + (isDir ? shown : shown.Substring(0, Math.Max(0, shown.LastIndexOf('\\')))) + " のディレクトリ");
            output.Add("");
            if (!isDir && !File.Exists(local))
            {
                output.Add("ファイルが見つかりません");
                return 1;
            }
            long bytes = 0;
            int files = 0, dirs = 0;
            if (isDir)
            {
                DirectoryInfo di = new DirectoryInfo(local);
                output.Add(Line(di.LastWriteTime, "<DIR>", "."));
                output.Add(Line(di.LastWriteTime, "<DIR>", ".."));
                dirs = 2;
                foreach (DirectoryInfo d in di.GetDirectories().OrderBy(d => d.Name)) { output.Add(Line(d.LastWriteTime, "<DIR>", d.Name)); dirs++; }
                foreach (FileInfo f in di.GetFiles().OrderBy(f => f.Name)) { output.Add(Line(f.LastWriteTime, f.Length.ToString("N0"), f.Name)); files++; bytes += f.Length; }
            }
            else
            {
                FileInfo f = new FileInfo(local);
                output.Add(Line(f.LastWriteTime, f.Length.ToString("N0"), f.Name));
                files = 1;
                bytes = f.Length;
            }
            output.Add("               " + files + " 個のファイル " + bytes.ToString("N0").PadLeft(18) + " バイト");
            long free = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(_inst.Root))).AvailableFreeSpace;
            output.Add("               " + dirs + " 個のディレクトリ " + free.ToString("N0").PadLeft(14) + " バイトの空き領域");
            return 0;
        }

        private int Del(string path, List<string> output)
        {
            string local = _inst.MapPath(path);
            if (local == null || !Directory.Exists(Path.GetDirectoryName(local)))
            {
                output.Add("指定されたパスが見つかりません。");
                return 1;
            }
            if (!File.Exists(local))
            {
                output.Add(Display(path) + " が見つかりませんでした。");
                return 1;
            }
            File.Delete(local);
            return 0;
        }

        private int Echo(string text, bool append, string path, List<string> output)
        {
            string local = _inst.MapPath(path);
            if (local == null || !Directory.Exists(Path.GetDirectoryName(local)))
            {
                output.Add("指定されたパスが見つかりません。");
                return 1;
            }
            byte[] line = Encoding.ASCII.GetBytes(text + "\r\n");
            using (FileStream fs = new FileStream(local, append ? FileMode.Append : FileMode.Create, FileAccess.Write))
                fs.Write(line, 0, line.Length);
            return 0;
        }

        /// <summary>BCP "SELECT … WHERE [ID] = n" queryout "file" -f "fmt" (-U u -P p | -T)</summary>
        private int Bcp(List<string> args, List<string> output)
        {
            string query = args[1], file = args[3], fmt = null, user = null, password = null;
            bool trusted = false;
            for (int i = 4; i < args.Count; i++)
            {
                switch (args[i])
                {
                    case "-f": fmt = args[++i]; break;
                    case "-U": user = args[++i]; break;
                    case "-P": password = args[++i]; break;
                    case "-T": trusted = true; break;
                }
            }
            string pass;
            if (!trusted && (user == null || !_inst.Logins.TryGetValue(user, out pass) || pass != password))
            {
                output.Add("SQLState = 28000, NativeError = 18456");
                output.Add("Error = [Microsoft][ODBC Driver 17 for SQL Server][SQL Server]ユーザー '" + user + "' はログインできませんでした。");
                output.Add("");
                return 1;
            }
            string fmtLocal = fmt == null ? null : _inst.MapPath(fmt);
            string local = _inst.MapPath(file);
            if (fmtLocal == null || !File.Exists(fmtLocal) || local == null || !Directory.Exists(Path.GetDirectoryName(local)))
            {
                output.Add("SQLState = S1000, NativeError = 0");
                output.Add("Error = [Microsoft][ODBC Driver 17 for SQL Server]BCP データ ファイルを開けません");
                output.Add("");
                return 1;
            }
            Blob value;
            try { value = Engine.QueryBlob(_inst, query); }
            catch (SqlError e)
            {
                output.Add("SQLState = S0002, NativeError = " + e.Number);
                output.Add("Error = [Microsoft][ODBC Driver 17 for SQL Server][SQL Server]" + e.Message);
                output.Add("");
                return 1;
            }
            // フォーマットファイルの項目: "1 SQLIMAGE 0 <長さ> "" 1 bck """（プレフィックスなしで長さまで書く）
            string[] field = Regex.Split(File.ReadAllLines(fmtLocal).Where(l => l.Trim() != "").ToArray()[2].Trim(), @"\s+");
            long max = long.Parse(field[3]);
            int rows = 0;
            using (FileStream dst = new FileStream(local, FileMode.Create, FileAccess.Write))
            {
                if (value != null)
                {
                    using (FileStream src = value.Open(FileAccess.Read))
                    {
                        byte[] buf = new byte[1 << 20];
                        long left = Math.Min(max, src.Length);
                        int n;
                        while (left > 0 && (n = src.Read(buf, 0, (int)Math.Min(buf.Length, left))) > 0) { dst.Write(buf, 0, n); left -= n; }
                    }
                    rows = 1;
                }
            }
            output.Add("");
            output.Add("コピーを開始しています...");
            output.Add("");
            output.Add(rows + " 行コピーされました。");
            output.Add("ネットワーク パケット サイズ (バイト): 4096");
            output.Add("クロック タイム (ミリ秒) 合計     : 1      平均 : (1000.00 行/秒)");
            output.Add("");
            return 0;
        }

        /// <summary>サーバーのディスクにある .exe を mono で実行する。引数のサーバー上のパスはこの機械のパスにする。</summary>
        private int RunProgram(string exe, IEnumerable<string> args, List<string> output)
        {
            string mapped = string.Join(" ", args.Select(a => "\"" + Regex.Replace(a, @"[A-Za-z]:\\[^+""]*", p => _inst.MapPath(p.Value)) + "\""));
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + mapped);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                var err = p.StandardError.ReadToEndAsync();
                string all = p.StandardOutput.ReadToEnd() + err.Result;
                p.WaitForExit();
                output.AddRange(all.Replace("\r", "").Split('\n'));
                return p.ExitCode;
            }
        }
    }
}
