// Stand-in for SQL Server's System.Data.SqlClient: SqlConnection, handed on to a PostgreSQL connection
// (Npgsql). The connection string's Server, Database, User Id and Password keys are read by both.
using Npgsql;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : IDisposable
    {
        internal readonly NpgsqlConnection Inner;
        internal readonly string ConnectionString;

        public SqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
            Inner = new NpgsqlConnection(connectionString);
        }

        public void Open() => Inner.Open();

        public void Close() => Inner.Close();

        public void Dispose() => Inner.Dispose();

        public SqlCommand CreateCommand() => new SqlCommand(this);
    }
}
