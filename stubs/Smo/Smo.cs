// スタブ（stand-in）: Microsoft.SqlServer.Management.Smo の代わり（README 参照）。
// Configuration は sys.configurations から読み、Alter() は変わった値だけを sp_configure と
// RECONFIGURE で書き込む。EnumAvailableSqlServers は設定（環境変数 SQLSERVER_BROWSER、
// 既定はループバック）の SQL Server Browser へ SSRP の問い合わせを送り、答えたインスタンスを返す。
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Management.Smo
{
    public class Server
    {
        private Configuration _configuration;

        public Server() : this(new ServerConnection())
        {
        }

        public Server(ServerConnection serverConnection)
        {
            ConnectionContext = serverConnection;
        }

        public ServerConnection ConnectionContext { get; private set; }

        public Configuration Configuration
        {
            get
            {
                if (_configuration == null)
                {
                    if (ConnectionContext.SqlConnectionObject == null)
                    {
                        ConnectionContext.Connect();
                    }
                    _configuration = new Configuration(ConnectionContext.SqlConnectionObject);
                }
                return _configuration;
            }
        }
    }

    public class ConfigProperty
    {
        internal ConfigProperty(string name, int value)
        {
            Name = name;
            ConfigValue = value;
            StoredValue = value;
        }

        internal string Name { get; private set; }
        internal int StoredValue { get; set; }
        public int ConfigValue { get; set; }
    }

    public class Configuration
    {
        private readonly SqlConnection _conn;

        internal Configuration(SqlConnection conn)
        {
            _conn = conn;
            ShowAdvancedOptions = Read("show advanced options");
            XPCmdShellEnabled = Read("xp_cmdshell");
        }

        public ConfigProperty ShowAdvancedOptions { get; private set; }
        public ConfigProperty XPCmdShellEnabled { get; private set; }

        private ConfigProperty Read(string name)
        {
            SqlCommand cmd = new SqlCommand("SELECT value FROM sys.configurations WHERE name = @name", _conn);
            cmd.Parameters.AddWithValue("@name", name);
            return new ConfigProperty(name, Convert.ToInt32(cmd.ExecuteScalar()));
        }

        /// <summary>変更された値を sp_configure で書き込み、RECONFIGURE で有効にする</summary>
        public void Alter()
        {
            // Only these two options exist here, while SMO's Configuration has many more.
            foreach (ConfigProperty p in new ConfigProperty[] { ShowAdvancedOptions, XPCmdShellEnabled })
            {
                if (p.ConfigValue == p.StoredValue)
                {
                    continue;
                }
                SqlCommand cmd = new SqlCommand("EXEC sp_configure @name, @value", _conn);
                cmd.Parameters.AddWithValue("@name", p.Name);
                cmd.Parameters.AddWithValue("@value", p.ConfigValue);
                cmd.ExecuteNonQuery();
                new SqlCommand("RECONFIGURE", _conn).ExecuteNonQuery();
                p.StoredValue = p.ConfigValue;
            }
        }
    }

    public static class SmoApplication
    {
        /// <summary>
        /// SQL Server Browser (SSRP, UDP 1434) に CLNT_UCAST_EX を送り、答えたインスタンスを
        /// Name 列（サーバ名 または サーバ名\インスタンス名）の表で返す。
        /// </summary>
        public static DataTable EnumAvailableSqlServers(bool localOnly)
        {
            // localOnly is ignored, one address is asked, and the table has only Name, unlike SMO,
            // which searches the network and returns more columns.
            DataTable table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            string address = Environment.GetEnvironmentVariable("SQLSERVER_BROWSER");
            if (string.IsNullOrEmpty(address))
            {
                address = "127.0.0.1";
            }
            using (UdpClient udp = new UdpClient(AddressFamily.InterNetwork))
            {
                udp.Client.ReceiveTimeout = 1000;
                udp.Send(new byte[] { 0x03 }, 1, address, 1434);
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                while (true)
                {
                    byte[] answer;
                    try
                    {
                        answer = udp.Receive(ref from);
                    }
                    catch (SocketException)
                    {
                        break;
                    }
                    if (answer.Length < 3 || answer[0] != 0x05)
                    {
                        continue;
                    }
                    foreach (string name in ParseInstances(Encoding.ASCII.GetString(answer, 3, answer.Length - 3)))
                    {
                        table.Rows.Add(name);
                    }
                }
            }
            return table;
        }

        // "ServerName;X;InstanceName;Y;...;;" の並びからインスタンスの名前を取り出す
        private static IEnumerable<string> ParseInstances(string text)
        {
            foreach (string record in text.Split(new string[] { ";;" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = record.Split(';');
                string server = null, instance = null;
                for (int i = 0; i + 1 < parts.Length; i += 2)
                {
                    if (parts[i] == "ServerName") server = parts[i + 1];
                    if (parts[i] == "InstanceName") instance = parts[i + 1];
                }
                if (server == null)
                {
                    continue;
                }
                yield return (instance == null || instance == "MSSQLSERVER") ? server : server + "\\" + instance;
            }
        }
    }
}
