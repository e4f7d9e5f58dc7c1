// Stand-in for SQL Server: rewrites the T-SQL that the library sends so that PostgreSQL reads it as
// SQL Server does. General rules only, none per query.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Npgsql;

namespace System.Data.SqlClient
{
    internal static class TSql
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;

        public static string Translate(string sql, string connectionString)
        {
            // DELETE table WHERE ... → DELETE FROM table WHERE ...
            sql = Regex.Replace(sql, @"^\s*delete\s+(?!from\b)", "delete from ", Options);
            sql = MoveTop(sql);
            if (Regex.IsMatch(sql, @"\bunion\b", Options))
            {
                // In a UNION SQL Server reads a date-time literal as the date-time column beside it,
                // and the literal '' as 0 where the column is a number.
                sql = Regex.Replace(sql, @"'(\d{4}-\d\d-\d\d \d\d:\d\d:\d\d)'(?=\s*as\s)", "timestamp '$1'", Options);
                HashSet<string> numeric = null;
                sql = Regex.Replace(sql, @"(?<![\w'])''(?=\s*as\s+(\w+))", m =>
                    (numeric ??= NumericColumns(connectionString)).Contains(m.Groups[1].Value.ToLowerInvariant()) ? "0" : "''", Options);
            }
            return sql;
        }

        // SELECT TOP n ... → SELECT ... LIMIT n, the LIMIT placed at the end of that select: before the
        // parenthesis that closes it, or at the end of the text.
        private static string MoveTop(string sql)
        {
            Match top;
            while ((top = Regex.Match(sql, @"\bselect\s+top\s+(\d+)\s", Options)).Success)
            {
                int end = top.Index + top.Length, depth = 0;
                bool quoted = false;
                for (; end < sql.Length; end++)
                {
                    char c = sql[end];
                    if (c == '\'') quoted = !quoted;
                    else if (!quoted && c == '(') depth++;
                    else if (!quoted && c == ')' && depth-- == 0) break;
                }
                sql = sql.Substring(0, top.Index) + "select " + sql.Substring(top.Index + top.Length, end - top.Index - top.Length)
                    + " limit " + top.Groups[1].Value + " " + sql.Substring(end);
            }
            return sql;
        }

        // Names of the columns that are numbers in every table that has them.
        private static HashSet<string> NumericColumns(string connectionString)
        {
            HashSet<string> names = new HashSet<string>();
            using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
            {
                connection.Open();
                using NpgsqlCommand command = new NpgsqlCommand(
                    "select column_name from information_schema.columns where table_schema = current_schema() group by column_name" +
                    " having bool_and(data_type in ('smallint', 'integer', 'bigint', 'real', 'double precision', 'numeric'))", connection);
                using NpgsqlDataReader reader = command.ExecuteReader();
                while (reader.Read()) names.Add(reader.GetString(0));
            }
            return names;
        }
    }
}
