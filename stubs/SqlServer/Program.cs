// スタブ（stand-in）: SQL Server の代わりのプログラム（README 参照）。
// 使い方: mono SqlServer.exe <設定ファイル>
// 設定ファイルは [インスタンス名] の節ごとに Port, Root, ServerName, Version, DataDir, Login=名前:パスワード,
// Database=名前（なければ作る）, XpCmdShell=0|1, ShowAdvancedOptions=0|1 を書く。
// 節の外の BrowserPort（既定 1434、0 で使わない）で SQL Server Browser（SSRP, UDP）として答える。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    public class Host
    {
        public readonly List<Instance> Instances = new List<Instance>();
        private UdpClient _browser;

        public static Host Start(string settingsFile)
        {
            Host host = new Host();
            Instance cur = null;
            int browserPort = 1434;
            foreach (string raw in File.ReadAllLines(settingsFile))
            {
                string line = raw.Trim();
                if (line == "" || line.StartsWith("#")) continue;
                if (line.StartsWith("["))
                {
                    cur = new Instance { Name = line.Trim('[', ']') };
                    host.Instances.Add(cur);
                    continue;
                }
                int eq = line.IndexOf('=');
                string key = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
                if (cur == null) { if (key == "BrowserPort") browserPort = int.Parse(value); continue; }
                switch (key)
                {
                    case "Port": cur.Port = int.Parse(value); break;
                    case "Root": cur.Root = Path.GetFullPath(value); break;
                    case "ServerName": cur.ServerName = value; break;
                    case "Version": cur.Version = value; break;
                    case "DataDir": cur.DataDir = value.EndsWith("\\") ? value : value + "\\"; break;
                    case "Login": cur.Logins[value.Substring(0, value.IndexOf(':'))] = value.Substring(value.IndexOf(':') + 1); break;
                    case "XpCmdShell": cur.Configs["xp_cmdshell"].Value = cur.Configs["xp_cmdshell"].InUse = int.Parse(value); break;
                    case "ShowAdvancedOptions": cur.Configs["show advanced options"].Value = cur.Configs["show advanced options"].InUse = int.Parse(value); break;
                    case "Database": cur.Databases[value] = null; break;
                }
            }
            foreach (Instance inst in host.Instances)
            {
                List<string> wanted = inst.Databases.Where(d => d.Value == null).Select(d => d.Key).ToList();
                foreach (string db in wanted) inst.Databases.Remove(db);
                inst.Start();
                lock (inst.Lock)
                {
                    Directory.CreateDirectory(inst.MapPath(inst.DataDir));
                    foreach (string db in wanted)
                        if (!inst.Databases.ContainsKey(db)) inst.AddDatabase(db, inst.DefaultFiles(db));
                }
            }
            if (browserPort != 0)
            {
                host._browser = new UdpClient(new IPEndPoint(IPAddress.Loopback, browserPort));
                new Thread(host.Browse) { IsBackground = true }.Start();
            }
            return host;
        }

        public void Stop()
        {
            if (_browser != null) _browser.Close();
            foreach (Instance inst in Instances) inst.Stop();
        }

        private string Describe(Instance inst)
        {
            string[] years = { "2000", "2005", "2008", "2012", "2014", "2016", "2017", "2019", "2022" };
            int i = Array.FindIndex(years, y => inst.Version.Contains(" " + y));
            return "ServerName;" + inst.ServerName + ";InstanceName;" + inst.Name + ";IsClustered;No;Version;" + (i < 0 ? 7 : 8 + i) + ".0.0.0;tcp;" + inst.Port + ";;";
        }

        /// <summary>SSRP: 0x02/0x03 にはすべてのインスタンス、0x04 + 名前にはそのインスタンスを答える</summary>
        private void Browse()
        {
            while (true)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] req;
                try { req = _browser.Receive(ref from); }
                catch (SocketException) { continue; }
                catch (ObjectDisposedException) { return; }
                if (req.Length == 0) continue;
                string text;
                if (req[0] == 0x02 || req[0] == 0x03) text = string.Concat(Instances.Select(Describe));
                else if (req[0] == 0x04)
                {
                    string name = Encoding.ASCII.GetString(req, 1, req.Length - 1).TrimEnd('\0');
                    Instance inst = Instances.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                    if (inst == null) continue;
                    text = Describe(inst);
                }
                else continue;
                byte[] body = Encoding.ASCII.GetBytes(text);
                byte[] answer = new byte[3 + body.Length];
                answer[0] = 0x05;
                answer[1] = (byte)body.Length;
                answer[2] = (byte)(body.Length >> 8);
                body.CopyTo(answer, 3);
                try { _browser.Send(answer, answer.Length, from); } catch (Exception) { }
            }
        }

        public static void Main(string[] args)
        {
            Host host = Start(args.Length > 0 ? args[0] : "sqlserver.ini");
            foreach (Instance inst in host.Instances)
                Console.WriteLine(inst.ServerName + "\\" + inst.Name + " を 127.0.0.1," + inst.Port + " で待っています（" + inst.Root + "）");
            Console.Out.Flush();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
