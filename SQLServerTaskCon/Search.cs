/*
 * Gathers the names of SQL Server instances visible from this machine and tests whether a login to
 * one of them succeeds. DoSearch asks SQL-DMO first, then SMO, and merges the two lists. DoPing
 * opens a real SMO connection and closes it again.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using System.Data;
using SQLDMO;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;
using System.Runtime.InteropServices;


namespace SQLServerTaskCon
{    
    public class Search
    {
        public Search()
        {

        }

        public ArrayList DoSearch()
        {
            try
            {
                ArrayList systems = new ArrayList();
                
                int i;
                
                // A COMException from DMO is swallowed, so the search goes on with SMO alone.
                try
                {
                    SQLDMO.ApplicationClass srv = new ApplicationClass();
                    SQLDMO.NameList nameList = srv.ListAvailableSQLServers();
                    
                    // An empty DMO list returns null at once, and SMO is never queried in that
                    // case.
                    if (nameList.Count != 0)
                    {
                        // The DMO NameList is indexed from 1, so loop index 0 reads Item(1).
                        for (i = 0; i < nameList.Count; i++)
                            systems.Add(nameList.Item(i + 1));
                    }
                    else
                        return null;
                }
                catch (COMException)
                {
                }
                catch
                {
                    throw;
                }

                // Passing false asks for servers across the network, not only local instances.
                DataTable serverTable = SmoApplication.EnumAvailableSqlServers(false);

                // Null results here only when SMO finds no rows and DMO added no names.
                if (serverTable.Rows.Count != 0)
                {
                    foreach (DataRow r in serverTable.Rows)
                    {
                        // Server names are compared without regard to case, so the same server
                        // spelt in different case is added once.
                        i = Array.FindIndex(systems.ToArray(), s => string.Equals((string)s, r["Name"].ToString(), StringComparison.OrdinalIgnoreCase));
                        if (i == -1)
                            systems.Add(r["Name"].ToString());
                    }
                }
                else if (systems.Count == 0)
                    return null;

                return systems;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// An _auth value of 0 selects SQL Server login with the given name and password. Any other
        /// value uses Windows integrated security.
        /// </summary>
        public bool DoPing(string _Server,string _UserName,string _Password,int _auth)
        {
            try
            {
                ServerConnection conn = new ServerConnection(_Server);

                // The timeout is in seconds, which keeps an unreachable server from stalling the
                // ping for long.
                conn.ConnectTimeout = 5;

                if (_auth == 0)
                {
                    conn.LoginSecure = false;
                    conn.Login = _UserName;
                    conn.Password = _Password;
                }
                else 
                    conn.LoginSecure = true;

                Server srvcMgr = new Microsoft.SqlServer.Management.Smo.Server(conn);
                // 実際に接続して確かめる（失敗すれば ConnectionFailureException）
                srvcMgr.ConnectionContext.Connect();
                srvcMgr.ConnectionContext.Disconnect();

                // Failures surface as exceptions, so the method never returns false.
                return true;
            }
            catch (ConnectionFailureException e)
            {
               throw e;
            }
            catch 
            {
                throw;
            }
        }
    }    
}
