/*
 * Every connection goes through one SQLite connection under a single lock, so statements run
 * strictly one at a time, unlike SQL Server, which runs sessions concurrently.
 */
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

/// <summary>What one statement gave: rows (Columns set) or a count, or an error.</summary>
public class StatementResult
{
    public byte Command;            // TDS current command: 0xC1 select, 0xC3 insert, 0xC5 update, 0xC4 delete, 0 other
    public List<string> Columns;    // null when the statement returned no result set
    public List<object[]> Rows = new();
    public long Count;
    public string Error;
}

/// <summary>One SQLite file holds the tables of every catalog; access is serialised.</summary>
public class Engine
{
    readonly SqliteConnection _conn;
    readonly object _lock = new();

    public Engine(string file)
    {
        _conn = new SqliteConnection("Data Source=" + file);
        _conn.Open();
        // Here newid and getdate return text, an uppercase GUID string and a local time with
        // milliseconds, whereas SQL Server returns uniqueidentifier and datetime values.
        _conn.CreateFunction("newid", () => Guid.NewGuid().ToString().ToUpperInvariant(), isDeterministic: false);
        _conn.CreateFunction("getdate", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), isDeterministic: false);
        _conn.CreateFunction("tsql_convert", (long n, object value) =>
        {
            string text = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            return text == null ? null : text.Length > n ? text.Substring(0, (int)n) : text;
        });
    }

    public void RunScript(string script)
    {
        foreach (string batch in TSql.SplitBatches(script))
            foreach (var r in Execute(batch, new Dictionary<string, object>()))
                if (r.Error != null) throw new InvalidOperationException(r.Error + "\n" + batch);
    }

    /// <summary>Runs a batch; stops at the first statement that fails.</summary>
    public List<StatementResult> Execute(string sql, Dictionary<string, object> parameters)
    {
        var results = new List<StatementResult>();
        lock (_lock)
        {
            List<TSql.Statement> statements;
            try { statements = TSql.Rewrite(sql); }
            catch (Exception ex) { results.Add(new StatementResult { Error = ex.Message }); return results; }
            foreach (var st in statements)
            {
                var r = new StatementResult { Command = CommandOf(st.Sql) };
                results.Add(r);
                try
                {
                    using var cmd = _conn.CreateCommand();
                    cmd.CommandText = st.Sql;
                    foreach (string name in st.Parameters)
                    {
                        var key = parameters.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
                        if (key != null) cmd.Parameters.AddWithValue(name, parameters[key] ?? DBNull.Value);
                    }
                    using var reader = cmd.ExecuteReader();
                    if (reader.FieldCount > 0)
                    {
                        r.Columns = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToList();
                        while (reader.Read())
                        {
                            var row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            r.Rows.Add(row);
                        }
                        r.Count = r.Rows.Count;
                    }
                    else r.Count = Math.Max(0, reader.RecordsAffected);
                }
                catch (Exception ex)
                {
                    r.Error = ex.Message;
                    break;
                }
            }
        }
        return results;
    }

    static byte CommandOf(string sql)
    {
        string word = new string(sql.TakeWhile(char.IsLetter).ToArray()).ToUpperInvariant();
        return word switch { "SELECT" => 0xC1, "INSERT" => 0xC3, "UPDATE" => 0xC5, "DELETE" => 0xC4, _ => 0 };
    }
}
