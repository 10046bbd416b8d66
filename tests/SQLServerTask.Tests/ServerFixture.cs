using System;
using System.Data.SqlClient;
using System.IO;
using SqlServerStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SQLServerTask.Tests
{
    /// <summary>
    /// SQL Server の代わり（stubs/SqlServer）を一度だけ起こす: SQL1 と SQL2 (2019)、OLD (2000)、NEW (未対応の版)。
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public const string Password = "Passw0rd";
        /// <summary>「/」を含むパスワード（ログイン op）</summary>
        public const string SlashPassword = "Pass/w0rd";
        public readonly Host Host;
        public readonly string Dir = Programs.NewDir();

        /// <summary>
        /// Started once for the whole "server" collection. Test parallelization is off, so tests
        /// never share the servers, registry or task folder at the same time.
        /// </summary>
        public ServerFixture()
        {
            string ini = Path.Combine(Dir, "sqlserver.ini");
            // BrowserPort 1434 is what the form's server search reaches.
            File.WriteAllText(ini, "BrowserPort=1434\n" +
                Section("SQL1", "Microsoft SQL Server 2019 (RTM) - 15.0.2000.5 (X64)") +
                Section("SQL2", "Microsoft SQL Server 2019 (RTM) - 15.0.2000.5 (X64)") +
                Section("OLD", "Microsoft SQL Server  2000 - 8.00.194 (Intel X86)") +
                Section("NEW", "Microsoft SQL Server 2030 (RTM) - 17.0.100.1 (X64)"));
            Host = Host.Start(ini);
        }

        private string Section(string name, string version)
        {
            // Port=0 in each section, so the real port is read back from the instance. Every
            // instance has the logins sa and op and the databases db1 and db2.
            return "[" + name + "]\nPort=0\nRoot=" + Path.Combine(Dir, name) + "\nVersion=" + version + "\nLogin=sa:" + Password + "\nLogin=op:" + SlashPassword + "\nDatabase=db1\nDatabase=db2\n";
        }

        public Instance this[string name]
        {
            // An unknown name gives null, and the members below then throw.
            get { return Host.Instances.Find(i => i.Name == name); }
        }

        public string Server(string name)
        {
            // "host,port" is the SQL Server form for a fixed port.
            return "127.0.0.1," + this[name].Port;
        }

        /// <summary>サーバーのディスク上のパス（C:\x → Root/C/x）</summary>
        public string Disk(string name, string serverPath)
        {
            return this[name].MapPath(serverPath);
        }

        /// <summary>データベースのデータファイルに中身を書く</summary>
        public byte[] Fill(string name, string db, int size)
        {
            byte[] data = new byte[size];
            // The seed is the size, so the same size always gives the same bytes.
            new Random(size).NextBytes(data);
            File.WriteAllBytes(Disk(name, this[name].Databases[db][0].Physical), data);
            return data;
        }

        public object Scalar(string name, string sql)
        {
            // Pooling is off so every call opens its own connection.
            using (SqlConnection c = new SqlConnection("Data Source=" + Server(name) + ";Initial Catalog=master;User Id=sa;Password=" + Password + ";Pooling=false"))
            {
                c.Open();
                return new SqlCommand(sql, c).ExecuteScalar();
            }
        }

        /// <summary>構成を決める（テストの前の状態を決めておく）</summary>
        public void Configure(string name, int showAdvancedOptions, int xpCmdShell)
        {
            // xp_cmdshell can be set only while advanced options are shown. They are shown first,
            // then set to the requested value at the end.
            Scalar(name, "EXEC sp_configure 'show advanced options', 1;RECONFIGURE;EXEC sp_configure 'xp_cmdshell', " + xpCmdShell +
                ";RECONFIGURE;EXEC sp_configure 'show advanced options', " + showAdvancedOptions + ";RECONFIGURE");
        }

        public int XpCmdShell(string name)
        {
            return Convert.ToInt32(Scalar(name, "SELECT value FROM sys.configurations WHERE name = 'xp_cmdshell'"));
        }

        public void Dispose()
        {
            Host.Stop();
        }
    }

    /// <summary>
    /// Every class in this collection shares the single ServerFixture.
    /// </summary>
    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
