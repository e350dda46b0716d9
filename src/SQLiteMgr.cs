using System.Collections;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

/// <summary>
/// SQLite access for the game's tables; values come back as SQLite gives them (long, string,
/// double or DBNull).
/// </summary>
public class SQLiteMgr
{
    private SqliteConnection m_Connection;

    /// <summary>
    /// Takes the connection string as the scripts write it, "URI=file:" and the file's path.
    /// </summary>
    public void SQLConnect(string connection)
    {
        m_Connection = new SqliteConnection("Data Source=" + connection.Replace("URI=file:", ""));
        m_Connection.Open();
    }

    //第一行的第一列
    public object SQLDataBaseSelectOneFiled(string sql)
    {
        using (SqliteCommand command = new SqliteCommand(sql, m_Connection))
        {
            return command.ExecuteScalar();
        }
    }

    //以某一列为键的所有行
    public Dictionary<string, List<object>> SQLBaseSelectMore(string sql, int key)
    {
        Dictionary<string, List<object>> rows = new Dictionary<string, List<object>>();
        foreach (ArrayList row in SQLDataBaseSelectMoreFiled(sql))
        {
            rows[row[key].ToString()] = new List<object>(row.ToArray());
        }
        return rows;
    }

    //所有行
    public List<ArrayList> SQLDataBaseSelectMoreFiled(string sql)
    {
        List<ArrayList> rows = new List<ArrayList>();
        using (SqliteCommand command = new SqliteCommand(sql, m_Connection))
        using (SqliteDataReader reader = command.ExecuteReader())
        {
            while (reader.Read())
            {
                ArrayList row = new ArrayList();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    row.Add(reader.GetValue(i));
                }
                rows.Add(row);
            }
        }
        return rows;
    }

    public int SQLDataBaseCreateTable_AddDeleteUpdate(string sql)
    {
        using (SqliteCommand command = new SqliteCommand(sql, m_Connection))
        {
            return command.ExecuteNonQuery();
        }
    }
}
