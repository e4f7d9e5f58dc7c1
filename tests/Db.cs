using System;
using System.Linq;
using IXVOTEC.MfMis.MfFrame;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IXVOTEC.MfMis.MfDataAccess.Tests
{
    /// <summary>
    /// Seeds the test database (the one the test App.config names) with Npgsql.
    /// </summary>
    internal static class Db
    {
        public const string All = "---全部---";

        /// <summary>A time on 2026-01-05, the day the tests use.</summary>
        public static DateTime At(int hour, int minute = 0, int second = 0) => new DateTime(2026, 1, 5, hour, minute, second);

        /// <summary>Empties the tables, making each dated one from its layout first.</summary>
        public static void Clear(params string[] tables)
        {
            foreach (string table in tables)
            {
                if (char.IsDigit(table[^1]))
                    Run($"create table if not exists {table} (like {table[..table.LastIndexOf('_')]}_{(table.StartsWith("MR_") ? "yyyyMMdd" : "yyyyMM")})");
                Run($"truncate table {table} restart identity");
            }
        }

        /// <summary>Inserts one row: the columns in a comma-separated list, the values in the same order.</summary>
        public static void Insert(string table, string columns, params object[] values)
        {
            Run($"insert into {table} ({columns}) values ({string.Join(", ", values.Select((v, i) => "@p" + i))})", values);
        }

        public static object Scalar(string sql, params object[] values)
        {
            using NpgsqlConnection connection = new NpgsqlConnection(AppConfig.GetConnectionString("MfConnectionString"));
            connection.Open();
            using NpgsqlCommand command = new NpgsqlCommand(sql, connection);
            for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
            return command.ExecuteScalar();
        }

        private static void Run(string sql, params object[] values) => Scalar(sql, values);
    }
}
