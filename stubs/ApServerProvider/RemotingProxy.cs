// 替代品：应用服务器客户端 ApServerProvider.RemotingProxy 的替代实现（原客户端与服务器均不在此项目中）。
// 它不经应用服务器，直接用 MySqlConnector 在 MariaDB（代替 SQL Server）上执行调用者给出的 SQL。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using MySqlConnector;

namespace ApServerProvider
{
    public class RemotingProxy
    {
        public enum RecordStatus
        {
            Enabled,
            Disabled,
            All
        }

        private string _connectionString;

        // 连接串取环境变量 MES_DB，否则以 root 经本机 socket 连接 MariaDB 的 dbo 库
        public RemotingProxy()
        {
            _connectionString = Environment.GetEnvironmentVariable("MES_DB");
            if (string.IsNullOrEmpty(_connectionString))
            {
                _connectionString = "Server=/run/mysqld/mysqld.sock;Protocol=Unix;User ID=root;Database=dbo";
            }
        }

        // 取得 enabled 栏位的条件，不带表别名
        public string GetStatusString(RecordStatus status)
        {
            switch (status)
            {
                case RecordStatus.Enabled:
                    return "enabled='Y'";
                case RecordStatus.Disabled:
                    return "enabled='N'";
                default:
                    return "enabled in ('Y','N')";
            }
        }

        public DataTable GetDataTable(string strSql)
        {
            return GetDataTable(strSql, null);
        }

        // 执行查询，ht 的键（如 @part_no）即参数名
        public DataTable GetDataTable(string strSql, Hashtable ht)
        {
            using (MySqlConnection conn = new MySqlConnection(_connectionString))
            using (MySqlCommand cmd = CreateCommand(conn, strSql, ht))
            {
                DataTable dt = new DataTable();
                new MySqlDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }

        // 在一个事务中执行所有语句：提交则返回 true，数据库出错则回滚并返回 false
        public bool ExecuteSqlTransaction(List<string> lstSql, List<Hashtable> lstHt)
        {
            using (MySqlConnection conn = new MySqlConnection(_connectionString))
            {
                conn.Open();
                using (MySqlTransaction trans = conn.BeginTransaction())
                {
                    try
                    {
                        for (int i = 0; i < lstSql.Count; i++)
                        {
                            using (MySqlCommand cmd = CreateCommand(conn, lstSql[i], lstHt[i]))
                            {
                                cmd.Transaction = trans;
                                cmd.ExecuteNonQuery();
                            }
                        }
                        trans.Commit();
                        return true;
                    }
                    catch (MySqlException)
                    {
                        trans.Rollback();
                        return false;
                    }
                }
            }
        }

        private MySqlCommand CreateCommand(MySqlConnection conn, string strSql, Hashtable ht)
        {
            MySqlCommand cmd = new MySqlCommand(strSql, conn);
            if (ht != null)
            {
                foreach (DictionaryEntry entry in ht)
                {
                    cmd.Parameters.AddWithValue((string)entry.Key, entry.Value);
                }
            }
            return cmd;
        }
    }
}
