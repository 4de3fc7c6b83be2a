/*
 * Runs one ADO.NET command per call, each on its own connection that is created, used and disposed
 * inside that call, so no connection outlives a method. Every public method builds its command
 * through PrepareCommand and differs only in how it reads the result: a filled DataTable, the
 * first cell, or the affected-row count. Errors are not caught here and reach the caller.
 */
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace DBUtility
{
    /// <summary>
    /// 数据库访问帮助类。异常不在此处理，由调用方捕获并记录。
    /// </summary>
    public abstract class SqlHelper
    {
        /// <summary>
        /// 本系统数据库连接串(connectionStrings中的SqlConnString)
        /// </summary>
        public static readonly string SqlConnString = ConfigurationManager.ConnectionStrings["SqlConnString"].ConnectionString;

        /// <summary>
        /// 执行查询，返回第一个结果集
        /// </summary>
        public static DataTable GetDataDateTable(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            // The connection is never opened here, because SqlDataAdapter.Fill opens a closed
            // connection itself and closes it again when it is done.
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = PrepareCommand(conn, cmdType, cmdText, commandParameters))
            using (SqlDataAdapter da = new SqlDataAdapter(cmd))
            {
                DataTable dt = new DataTable();
                da.Fill(dt);
                return dt;
            }
        }

        /// <summary>
        /// 执行查询，返回第一行第一列
        /// </summary>
        public static object ExecuteScalar(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = PrepareCommand(conn, cmdType, cmdText, commandParameters))
            {
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// 执行增删改，返回影响的行数
        /// </summary>
        public static int ExecuteNonQuery(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = PrepareCommand(conn, cmdType, cmdText, commandParameters))
            {
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        private static SqlCommand PrepareCommand(SqlConnection conn, CommandType cmdType, string cmdText, SqlParameter[] cmdParms)
        {
            SqlCommand cmd = new SqlCommand(cmdText, conn);
            cmd.CommandType = cmdType;
            // 参数数组为null时不带参数
            if (cmdParms != null)
            {
                // A call with no parameters passes an empty params array, not null, so this branch
                // is skipped only when a caller passes null explicitly.
                cmd.Parameters.AddRange(cmdParms);
            }
            return cmd;
        }
    }
}
