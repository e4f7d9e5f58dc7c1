// Stand-in for SQL Server's System.Data.SqlClient: SqlDataAdapter and SqlCommandBuilder, handed on to
// NpgsqlDataAdapter and NpgsqlCommandBuilder.
using Npgsql;

namespace System.Data.SqlClient
{
    public sealed class SqlDataAdapter : IDisposable
    {
        internal readonly NpgsqlDataAdapter Inner;

        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection)
        {
            SelectCommand = selectConnection.CreateCommand();
            SelectCommand.CommandText = selectCommandText;
            Inner = new NpgsqlDataAdapter(SelectCommand.Inner);
        }

        public SqlCommand SelectCommand { get; }

        public int Fill(DataTable dataTable)
        {
            SelectCommand.Prepare();
            return Inner.Fill(dataTable);
        }

        public int Update(DataTable dataTable)
        {
            SelectCommand.Prepare();
            return Inner.Update(dataTable);
        }

        public void Dispose() => Inner.Dispose();
    }

    public sealed class SqlCommandBuilder
    {
        private readonly NpgsqlCommandBuilder inner;

        // Builds the adapter's INSERT, UPDATE and DELETE from its select; the table needs a primary key.
        public SqlCommandBuilder(SqlDataAdapter adapter) => inner = new NpgsqlCommandBuilder(adapter.Inner);
    }
}
