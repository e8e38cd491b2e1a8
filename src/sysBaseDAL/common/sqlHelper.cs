/*
 * Runs SQL text against SQL Server via the stored connection string, returning rows as a DataTable
 * or a command's affected-row count; each call opens and disposes its own connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace sysBaseDAL.common
{
    public class sqlHelper
    {
        private string connectionString;

        public sqlHelper(string connectionString)
        {
            this.connectionString = connectionString;
        }
        public DataTable getTableData(string sqlText)
        {
            DataTable dt = new DataTable();
            // Fill opens and closes the connection itself, so no explicit Open is needed.
            using (SqlDataAdapter da = new SqlDataAdapter(sqlText, connectionString))
            {
                da.Fill(dt);
            }
            return dt;
        }
        public int commExec(string sqlText)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = new SqlCommand(sqlText, conn))
            {
                // ExecuteNonQuery needs an open connection; the using blocks close it even when an
                // exception is thrown.
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
