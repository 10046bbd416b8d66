// スタブ（stand-in）: SQL-DMO（Windows 専用の COM ライブラリ、パッケージなし）の代わり（README 参照）。
// サーバー一覧は SMO スタブと同じ SSRP の問い合わせ、それ以外は System.Data.SqlClient で行う。
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;

namespace SQLDMO
{
    public class ApplicationClass
    {
        public NameList ListAvailableSQLServers()
        {
            List<string> names = new List<string>();
            // Only servers that answer the single SSRP query of the SMO stub are listed, not a
            // search of the network as SQL-DMO makes.
            foreach (DataRow r in SmoApplication.EnumAvailableSqlServers(false).Rows)
            {
                names.Add(r["Name"].ToString());
            }
            return new NameList(names);
        }
    }

    /// <summary>名前の一覧。Item は 1 から数える。</summary>
    public class NameList
    {
        private readonly List<string> _names;

        internal NameList(List<string> names)
        {
            _names = names;
        }

        public int Count
        {
            get { return _names.Count; }
        }

        public string Item(object index)
        {
            return _names[Convert.ToInt32(index) - 1];
        }
    }

    public class SQLServerClass
    {
        private SqlConnection _conn;

        public bool LoginSecure { get; set; }

        public Configuration Configuration { get; private set; }

        public void Connect(object serverName, object login, object password)
        {
            // 接続は SMO スタブの ServerConnection と同じ
            ServerConnection conn = new ServerConnection((string)serverName);
            conn.LoginSecure = LoginSecure;
            conn.Login = (string)login;
            conn.Password = (string)password;
            conn.Connect();
            _conn = conn.SqlConnectionObject;
            Configuration = new Configuration(_conn);
        }

        public void DisConnect()
        {
            if (_conn != null)
            {
                _conn.Close();
            }
        }

        public void Close()
        {
            if (_conn != null)
            {
                _conn.Dispose();
                _conn = null;
            }
        }
    }

    public class Configuration
    {
        private readonly SqlConnection _conn;

        internal Configuration(SqlConnection conn)
        {
            _conn = conn;
        }

        public bool ShowAdvancedOptions
        {
            get
            {
                SqlCommand cmd = new SqlCommand("SELECT value FROM sys.configurations WHERE name = @name", _conn);
                cmd.Parameters.AddWithValue("@name", "show advanced options");
                return Convert.ToInt32(cmd.ExecuteScalar()) != 0;
            }
            set
            {
                SqlCommand cmd = new SqlCommand("EXEC sp_configure @name, @value", _conn);
                cmd.Parameters.AddWithValue("@name", "show advanced options");
                cmd.Parameters.AddWithValue("@value", value ? 1 : 0);
                cmd.ExecuteNonQuery();
            }
        }

        public void ReconfigureWithOverride()
        {
            new SqlCommand("RECONFIGURE WITH OVERRIDE", _conn).ExecuteNonQuery();
        }
    }

    public interface Database2
    {
        string Name { get; set; }
    }

    public class Database2Class : Database2
    {
        public string Name { get; set; }
    }
}
