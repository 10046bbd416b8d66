// スタブ（stand-in）: Microsoft.SqlServer.Management.Common の代わり。
// 本物の SMO パッケージは Mono 上で動かない（README 参照）ので、プロジェクトが呼ぶメンバーだけを
// System.Data.SqlClient の上に実装する。
using System;
using System.Data.SqlClient;

namespace Microsoft.SqlServer.Management.Common
{
    /// <summary>接続に失敗したときに投げる例外</summary>
    public class ConnectionFailureException : Exception
    {
        public ConnectionFailureException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>サーバーへの接続情報と SqlConnection</summary>
    public class ServerConnection
    {
        public ServerConnection()
        {
        }

        public ServerConnection(string serverInstance)
        {
            ServerInstance = serverInstance;
        }

        public string ServerInstance { get; set; }
        public bool LoginSecure { get; set; } = true;
        public string Login { get; set; }
        public string Password { get; set; }
        public int ConnectTimeout { get; set; } = 15;

        /// <summary>Connect() 後の接続</summary>
        public SqlConnection SqlConnectionObject { get; private set; }

        public void Connect()
        {
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder();
            csb.DataSource = ServerInstance ?? "";
            // Always opens master, while SMO's ServerConnection uses the login's default database
            // unless a database is named.
            csb.InitialCatalog = "master";
            csb.ConnectTimeout = ConnectTimeout;
            if (LoginSecure)
            {
                csb.IntegratedSecurity = true;
            }
            else
            {
                csb.UserID = Login ?? "";
                csb.Password = Password ?? "";
            }
            SqlConnection conn = new SqlConnection(csb.ConnectionString);
            try
            {
                conn.Open();
            }
            catch (Exception e)
            {
                conn.Dispose();
                throw new ConnectionFailureException("Failed to connect to server " + ServerInstance + ".", e);
            }
            SqlConnectionObject = conn;
        }

        public void Disconnect()
        {
            if (SqlConnectionObject != null)
            {
                SqlConnectionObject.Dispose();
                SqlConnectionObject = null;
            }
        }
    }
}
