// Part of the SQL Server stand-in: turns the T-SQL that this project writes into SQLite's SQL.
// Only what the project's own SQL uses is translated.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public static class TSqlTranslator
    {
        /// <summary>Splits a script into its batches at lines that hold only GO.</summary>
        public static IEnumerable<string> SplitBatches(string script)
        {
            return Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
        }

        /// <summary>Splits a batch into statements at semicolons outside strings and names, each translated.</summary>
        public static List<string> Translate(string batch)
        {
            List<string> literals = new List<string>();
            string code = HideLiterals(batch, literals);
            List<string> result = new List<string>();
            foreach (string statement in code.Split(';'))
            {
                if (statement.Trim().Length == 0)
                    continue;
                result.Add(ShowLiterals(TranslateStatement(statement), literals));
            }
            return result;
        }

        // Strings and bracketed names become \u0001n\u0001 so that nothing below touches them.
        private static string HideLiterals(string sql, List<string> literals)
        {
            StringBuilder code = new StringBuilder();
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'' || c == '[')
                {
                    char close = c == '[' ? ']' : '\'';
                    int end = i + 1;
                    while (end < sql.Length && !(sql[end] == close && !(end + 1 < sql.Length && sql[end + 1] == close && close == '\'')))
                        end += sql[end] == close ? 2 : 1;
                    if (c == '\'' && code.Length > 0 && char.ToUpperInvariant(code[code.Length - 1]) == 'N' && (code.Length == 1 || !char.IsLetterOrDigit(code[code.Length - 2])))
                        code.Length--;
                    literals.Add(sql.Substring(i, System.Math.Min(end, sql.Length - 1) - i + 1));
                    code.Append('\u0001').Append(literals.Count - 1).Append('\u0001');
                    i = end;
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i < sql.Length && sql[i] != '\n')
                        i++;
                    code.Append('\n');
                }
                else
                    code.Append(c);
            }
            return code.ToString();
        }

        private static string ShowLiterals(string code, List<string> literals)
        {
            return Regex.Replace(code, "\u0001(\\d+)\u0001", m => literals[int.Parse(m.Groups[1].Value)]);
        }

        private static string TranslateStatement(string sql)
        {
            const RegexOptions options = RegexOptions.IgnoreCase;
            sql = Regex.Replace(sql, @"\bISNULL\s*\(", "IFNULL(", options);
            // GETDATE gives local time as text here, not a datetime value as in SQL Server.
            sql = Regex.Replace(sql, @"\bGETDATE\s*\(\s*\)", "(strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime'))", options);
            sql = Regex.Replace(sql, @"\bSCOPE_IDENTITY\s*\(\s*\)", "last_insert_rowid()", options);
            // A geography point becomes text such as POINT(lon lat), not a geography value as in
            // SQL Server, whose Point takes latitude first.
            sql = Regex.Replace(sql, @"\bgeography\s*::\s*Point\s*\(([^,()]+),([^,()]+),\s*4326\s*\)", "('POINT(' || ($2) || ' ' || ($1) || ')')", options);
            if (Regex.IsMatch(sql, @"^\s*CREATE\s+TABLE\b", options))
            {
                sql = Regex.Replace(sql, @"\bINT\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s+(NOT\s+NULL\s+)?PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", options);
                // NOCASE folds only ASCII letters, while SQL Server's case-insensitive collations
                // also fold other letters and ignore trailing spaces.
                sql = Regex.Replace(sql, @"\b(N?VARCHAR|N?CHAR)\s*(\(\s*(\d+|MAX)\s*\))?", "$1$2 COLLATE NOCASE", options);
            }
            sql = Regex.Replace(sql, @"\(\s*MAX\s*\)", string.Empty, options);
            return MoveTopToLimit(sql);
        }

        // SELECT TOP n ... becomes SELECT ... LIMIT n, at the end of the query that holds the TOP.
        private static string MoveTopToLimit(string sql)
        {
            Regex top = new Regex(@"\bTOP\s*(\(\s*(?<n>\d+|@\w+)\s*\)|(?<n>\d+|@\w+))", RegexOptions.IgnoreCase);
            Match match;
            while ((match = top.Match(sql)).Success)
            {
                int depth = 0, end = match.Index + match.Length;
                while (end < sql.Length && depth >= 0)
                {
                    if (sql[end] == '(') depth++;
                    else if (sql[end] == ')') depth--;
                    if (depth >= 0) end++;
                }
                sql = sql.Substring(0, match.Index) + sql.Substring(match.Index + match.Length, end - match.Index - match.Length).TrimEnd()
                    + " LIMIT " + match.Groups["n"].Value + sql.Substring(end);
            }
            return sql;
        }
    }
}
