// スタブ（stand-in）: SQL Server の代わりのプログラムの一インスタンスの状態。
// データベース（データとログのファイル、論理名）、構成（sys.configurations）、グローバル一時テーブル。
// サーバーのディスクは <Root>: C:\x\y は <Root>/C/x/y。データベースの一覧は <Root>/catalog.txt に残す。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStandIn
{
    public class DbFile
    {
        public string Logical;
        public char Type;       // D: データ, L: ログ, S: FILESTREAM のフォルダ
        public string Physical; // サーバー上のパス
    }

    public class Config
    {
        public int Id, Value, InUse, Max;
        public bool Advanced;
    }

    /// <summary>varbinary(max) / image の値。大きな値でもメモリに置かないようファイルに持つ。</summary>
    public class Blob
    {
        public long Serial;
        public string Path;

        public FileStream Open(FileAccess access)
        {
            return new FileStream(Path, access == FileAccess.Read ? FileMode.Open : FileMode.OpenOrCreate, access, FileShare.ReadWrite);
        }

        public long Length
        {
            get { return new FileInfo(Path).Length; }
        }
    }

    public class Table
    {
        public string Name;
        public Column[] Columns;
        public List<object[]> Rows = new List<object[]>();
        public long NextIdentity = 1;
    }

    public class Instance
    {
        public string Name = "MSSQLSERVER", ServerName = "localhost", Root, DataDir = @"C:\Data\";
        public string Version = "Microsoft SQL Server 2019 (RTM) - 15.0.2000.5 (X64)";
        public int Port;
        public readonly object Lock = new object();
        public readonly Dictionary<string, string> Logins = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, List<DbFile>> Databases = new Dictionary<string, List<DbFile>>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, Config> Configs = new Dictionary<string, Config>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, Table> Tables = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<long, Blob> Blobs = new Dictionary<long, Blob>();
        public readonly List<Session> Sessions = new List<Session>();
        private long _nextBlob = 1;
        private TcpListener _listener;

        public Instance()
        {
            Configs["show advanced options"] = new Config { Id = 518, Max = 1 };
            Configs["xp_cmdshell"] = new Config { Id = 16390, Max = 1, Advanced = true };
            Configs["filestream access level"] = new Config { Id = 1580, Max = 2 };
        }

        /// <summary>バージョン 7.0 / 2000 には xp_cmdshell の構成オプションがなく、いつでも使える</summary>
        public bool Before2005
        {
            get { string v = Version.Replace(" ", ""); return v.Contains("SQLServer7.00") || v.Contains("SQLServer2000"); }
        }

        /// <summary>サーバー上のパスをこの機械のパスにする。ドライブ文字のないものは null。</summary>
        public string MapPath(string serverPath)
        {
            Match m = Regex.Match(serverPath ?? "", @"([A-Za-z]):(?:[\\/](.*)|$)");
            if (!m.Success) return null;
            string rest = m.Groups[2].Value.Replace('\\', '/').Trim('/');
            string local = System.IO.Path.Combine(Root, m.Groups[1].Value.ToUpperInvariant());
            return rest == "" ? local : System.IO.Path.Combine(local, rest);
        }

        public Blob NewBlob()
        {
            Directory.CreateDirectory(System.IO.Path.Combine(Root, ".tempdb"));
            Blob b = new Blob { Serial = _nextBlob++ };
            b.Path = System.IO.Path.Combine(Root, ".tempdb", b.Serial + ".blob");
            File.WriteAllBytes(b.Path, new byte[0]);
            Blobs[b.Serial] = b;
            return b;
        }

        public void DropTable(string name)
        {
            Table t = Tables[name];
            foreach (object[] row in t.Rows)
                foreach (object v in row)
                {
                    Blob b = v as Blob;
                    if (b != null) { Blobs.Remove(b.Serial); File.Delete(b.Path); }
                }
            Tables.Remove(name);
        }

        /// <summary>グローバル一時テーブルは作ったセッションが終わると消える</summary>
        public void EndSession(Session s)
        {
            lock (Lock)
            {
                Sessions.Remove(s);
                foreach (string name in s.OwnedTables)
                    if (Tables.ContainsKey(name)) DropTable(name);
            }
        }

        private string CatalogPath
        {
            get { return System.IO.Path.Combine(Root, "catalog.txt"); }
        }

        public void SaveCatalog()
        {
            File.WriteAllLines(CatalogPath, Databases.SelectMany(d => d.Value.Select(f => d.Key + "|" + f.Logical + "|" + f.Type + "|" + f.Physical)));
        }

        /// <summary>データベースを登録し、まだないファイルを作る</summary>
        public void AddDatabase(string name, List<DbFile> files)
        {
            foreach (DbFile f in files)
            {
                string local = MapPath(f.Physical);
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(local));
                if (f.Type == 'S') Directory.CreateDirectory(local);
                else if (!File.Exists(local)) File.WriteAllBytes(local, new byte[8192]);
            }
            Databases[name] = files;
            SaveCatalog();
        }

        public List<DbFile> DefaultFiles(string name)
        {
            return new List<DbFile> {
                new DbFile { Logical = name, Type = 'D', Physical = DataDir + name + ".mdf" },
                new DbFile { Logical = name + "_log", Type = 'L', Physical = DataDir + name + "_log.ldf" } };
        }

        public void Start()
        {
            Directory.CreateDirectory(Root);
            if (File.Exists(CatalogPath))
            {
                foreach (string line in File.ReadAllLines(CatalogPath))
                {
                    string[] p = line.Split('|');
                    if (!Databases.ContainsKey(p[0])) Databases[p[0]] = new List<DbFile>();
                    Databases[p[0]].Add(new DbFile { Logical = p[1], Type = p[2][0], Physical = p[3] });
                }
            }
            foreach (string sys in new[] { "master", "tempdb" })
                if (!Databases.ContainsKey(sys)) AddDatabase(sys, DefaultFiles(sys));
            _listener = new TcpListener(IPAddress.Loopback, Port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;     // Port=0 なら空いているポート
            Thread t = new Thread(Accept) { IsBackground = true };
            t.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                client.NoDelay = true;
                Session s = new Session(this, client);
                lock (Lock) Sessions.Add(s);
                new Thread(s.Run) { IsBackground = true }.Start();
            }
        }
    }
}
