// Stand-in for SQL Server's System.Data.SqlClient: SqlCommand and its parameters, handed on to Npgsql.
// The T-SQL text is rewritten for PostgreSQL (TSql.Translate) each time the command runs.
using Npgsql;
using NpgsqlTypes;

namespace System.Data.SqlClient
{
    public sealed class SqlCommand
    {
        internal readonly NpgsqlCommand Inner;
        private readonly SqlConnection connection;

        internal SqlCommand(SqlConnection connection)
        {
            this.connection = connection;
            Inner = connection.Inner.CreateCommand();
            Parameters = new SqlParameterCollection(Inner.Parameters);
        }

        public string CommandText { get; set; }

        public CommandType CommandType
        {
            get => Inner.CommandType;
            set => Inner.CommandType = value;
        }

        public SqlParameterCollection Parameters { get; }

        public int ExecuteNonQuery()
        {
            Prepare();
            return Inner.ExecuteNonQuery();
        }

        internal void Prepare() => Inner.CommandText = TSql.Translate(CommandText, connection.ConnectionString);
    }

    public sealed class SqlParameterCollection
    {
        private readonly NpgsqlParameterCollection inner;

        internal SqlParameterCollection(NpgsqlParameterCollection inner) => this.inner = inner;

        // The declared type is left to the value: Npgsql types a DateTime as timestamp and an int as integer.
        public SqlParameter Add(string parameterName, SqlDbType sqlDbType) =>
            new SqlParameter(inner.Add(new NpgsqlParameter { ParameterName = parameterName }));

        public SqlParameter AddWithValue(string parameterName, object value)
        {
            SqlParameter parameter = Add(parameterName, SqlDbType.Variant);
            parameter.Value = value;
            return parameter;
        }
    }

    public sealed class SqlParameter
    {
        private readonly NpgsqlParameter inner;

        internal SqlParameter(NpgsqlParameter inner) => this.inner = inner;

        public object Value
        {
            get => inner.Value;
            set
            {
                inner.Value = value;
                // SQL Server turns a string into the type of the column it meets ("03" into an int);
                // PostgreSQL does the same with a value sent untyped.
                if (value is string) inner.NpgsqlDbType = NpgsqlDbType.Unknown;
            }
        }
    }
}
