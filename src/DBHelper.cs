/*
 * Runs SQL text against a SQLite database file under the application's base directory. Each call
 * opens a fresh connection and closes it afterwards, and every failure becomes a neutral result
 * rather than an exception.
 */
using System;
using System.Data.SQLite;
using System.Data;

namespace SelectWordsFromTrain
{
   public class DBHelper
    {
        public SQLiteConnection getConnection()
        {
            // Returns an unopened connection that callers must Open themselves; the file path is
            // the base directory plus DB/wordsdb.
            SQLiteConnection cn = new SQLiteConnection();
            cn.ConnectionString = "Data Source=" + AppDomain.CurrentDomain.BaseDirectory + "/DB/wordsdb";
            return cn;
        }

        public int ExecuteNonQuery(string sql)
        {
            int total = 0;
            SQLiteConnection cn = getConnection();
            try
            {
                cn.Open();
                SQLiteCommand cmd = new SQLiteCommand(sql, cn);
                cmd.Connection = cn;
                total = cmd.ExecuteNonQuery();
            }
            catch
            {
                // Any failure yields 0, from opening the file to running the statement, so it
                // cannot be told apart from a statement that affected no rows.
                total = 0;
            }
            finally
            {
                cn.Close();
            }
           
            return total;
        }

        public DataTable getDataTable(string sql)
        {
            DataTable dt=new DataTable();
            SQLiteConnection cn = getConnection();
            try
            {
                cn.Open();
                SQLiteCommand cmd = new SQLiteCommand(sql, cn);
                cmd.Connection = cn;

                SQLiteDataAdapter da = new SQLiteDataAdapter();
                da.SelectCommand=cmd;
                DataSet ds = new DataSet();
                da.Fill(ds);
                // Only the first result set is kept; on any failure the empty DataTable created
                // above is returned instead.
                dt = ds.Tables[0];

            }
            catch
            {
            }
            finally
            {
                cn.Close();
            }
            return dt;
        }
    }
}
