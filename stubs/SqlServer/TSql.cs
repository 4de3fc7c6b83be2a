using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

/// <summary>
/// Rewrites the T-SQL that PaintingPC sends into SQLite's dialect, and splits it into
/// statements with the parameter names each one uses.
/// </summary>
public static class TSql
{
    public record Statement(string Sql, List<string> Parameters);

    const RegexOptions I = RegexOptions.IgnoreCase;
    const char Mark = '\u0001';

    public static List<Statement> Rewrite(string sql)
    {
        // String literals become placeholders, so that no rewrite touches their text.
        var literals = new List<string>();
        var code = new StringBuilder();
        for (int i = 0; i < sql.Length; i++)
        {
            char c = sql[i];
            if (c == '\'')
            {
                int j = i + 1;
                while (j < sql.Length && !(sql[j] == '\'' && (j + 1 >= sql.Length || sql[j + 1] != '\''))) j += sql[j] == '\'' ? 2 : 1;
                literals.Add(sql.Substring(i, Math.Min(j + 1, sql.Length) - i));
                code.Append(Mark).Append(literals.Count - 1).Append(Mark);
                i = j;
            }
            else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
            {
                while (i < sql.Length && sql[i] != '\n') i++;
                code.Append('\n');
            }
            else code.Append(c);
        }
        string s = code.ToString();

        s = Regex.Replace(s, @"WITH\s*\(\s*NOLOCK\s*\)", "", I);
        // [server].[db].[dbo].[T], [db].[dbo].[T], dbo.T -> T: one database holds every table.
        s = Regex.Replace(s, @"(?:(?:\[[^\]]*\]|\w+)\s*\.\s*){0,2}(?:\[dbo\]|\bdbo\b)\s*\.\s*", "", I);
        // DECLARE @v type; SET @v = @p;  -> uses of @v read @p
        foreach (Match m in Regex.Matches(s, @"DECLARE\s+@(\w+)\s+[^;]*;\s*SET\s+@\1\s*=\s*@(\w+)\s*;", I))
        {
            s = s.Replace(m.Value, "");
            s = Regex.Replace(s, @"(?<!@)@" + m.Groups[1].Value + @"\b", "@" + m.Groups[2].Value, I);
        }
        s = Regex.Replace(s, @"@@IDENTITY\b", "last_insert_rowid()", I);
        s = Regex.Replace(s, @"\bISNULL\s*\(", "IFNULL(", I);
        s = Regex.Replace(s, @"\bCONVERT\s*\(\s*n?varchar\s*\(\s*(\d+)\s*\)\s*,", "tsql_convert($1,", I);
        // Every plus sign outside a string literal becomes SQLite's || concatenation, so a sum
        // such as Qty+1 with Qty 2 gives '21' here, unlike SQL Server, where + adds numbers and
        // concatenates only strings.
        s = s.Replace("+", "||");
        s = Regex.Replace(s, @"\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)\s*(?:NOT\s+NULL\s+)?PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", I);
        s = Regex.Replace(s, @"\((\s*max\s*)\)", "", I);
        s = TopToLimit(s);

        var result = new List<Statement>();
        foreach (string part in SplitStatements(s))
        {
            var names = Regex.Matches(part, @"(?<![@\w])@\w+").Select(m => m.Value).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            string text = Regex.Replace(part, Mark + @"(\d+)" + Mark, m => literals[int.Parse(m.Groups[1].Value)]).Trim();
            if (text.Length > 0) result.Add(new Statement(text, names));
        }
        return result;
    }

    /// <summary>Scripts: GO lines separate batches.</summary>
    public static string[] SplitBatches(string script) =>
        Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | I);

    /// <summary>SELECT TOP n ... -> SELECT ... LIMIT n, at the end of that select (a closing
    /// parenthesis, a UNION part, a semicolon or the end of the text).</summary>
    static readonly Regex SetOperator = new Regex(@"\G(?<![\w\]])(UNION|EXCEPT|INTERSECT)\b", I);

    static string TopToLimit(string s)
    {
        var top = new Regex(@"\bTOP\s*(?:\(\s*(\d+)\s*\)|(\d+))\s*", I);
        Match m;
        while ((m = top.Match(s)).Success)
        {
            string n = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
            int end = s.Length, depth = 0;
            for (int i = m.Index + m.Length; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '(') depth++;
                else if (c == ')' && depth-- == 0) { end = i; break; }
                else if (depth == 0 && (c == ';' || SetOperator.IsMatch(s, i))) { end = i; break; }
            }
            s = s.Substring(0, end).TrimEnd() + " LIMIT " + n + " " + s.Substring(end);
            s = s.Remove(m.Index, m.Length);
        }
        return s;
    }

    static IEnumerable<string> SplitStatements(string s)
    {
        int depth = 0, start = 0;
        bool bracket = false;
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i];
            if (bracket) { if (c == ']') bracket = false; }
            else if (c == '[') bracket = true;
            else if (c == '(') depth++;
            else if (c == ')') depth--;
            else if (c == ';' && depth == 0)
            {
                yield return s.Substring(start, i - start);
                start = i + 1;
            }
        }
        yield return s.Substring(start);
    }
}
