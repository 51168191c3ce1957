// Stand-in for System.Data.OleDb, for machines with no OLE DB provider: Mono's OleDb throws
// NotImplementedException and the Access engine exists only on Windows. Each class wraps its
// sealed Mono.Data.Sqlite counterpart; the Data Source of the OLE DB connection string names the
// SQLite file. It holds only the members that AccessV1 and its callers use, and is compiled
// together with src/ by the tests and the example, never into the library itself.
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// A provider error (bad SQL, a missing table), as the real provider reports it.
    /// </summary>
    public class OleDbException : DbException
    {
        public OleDbException(Exception inner) : base(inner.Message, inner)
        {
        }

        // Runs one call into SQLite and turns its error into an OleDbException.
        internal static T Run<T>(Func<T> work)
        {
            try
            {
                return work();
            }
            catch (SqliteException ex)
            {
                throw new OleDbException(ex);
            }
        }
    }

    public class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection Sqlite;

        public OleDbConnection(string connectionString)
        {
            // Only Data Source is kept; Provider and the other OLE DB keys mean nothing to SQLite.
            SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
            sqlite.DataSource = new SqliteConnectionStringBuilder(connectionString).DataSource;
            Sqlite = new SqliteConnection(sqlite.ConnectionString);
        }

        public ConnectionState State
        {
            get { return Sqlite.State; }
        }

        public void Open()
        {
            OleDbException.Run(() => { Sqlite.Open(); return 0; });
        }

        public void Close()
        {
            Sqlite.Close();
        }

        public void Dispose()
        {
            Sqlite.Dispose();
        }
    }

    public class OleDbParameter
    {
        internal readonly SqliteParameter Sqlite = new SqliteParameter();

        /// <summary>
        /// The name is not handed on: OLE DB binds parameters by position to the ? placeholders.
        /// </summary>
        public OleDbParameter(string name, object value)
        {
            Sqlite.Value = value;
        }
    }

    public class OleDbParameterCollection
    {
        private readonly SqliteParameterCollection _Sqlite;

        internal OleDbParameterCollection(SqliteParameterCollection sqlite)
        {
            _Sqlite = sqlite;
        }

        public void Add(OleDbParameter value)
        {
            _Sqlite.Add(value.Sqlite);
        }
    }

    public class OleDbCommand
    {
        internal readonly SqliteCommand Sqlite = new SqliteCommand();

        public CommandType CommandType
        {
            set { Sqlite.CommandType = value; }
        }

        public string CommandText
        {
            set { Sqlite.CommandText = value; }
        }

        public OleDbParameterCollection Parameters
        {
            get { return new OleDbParameterCollection(Sqlite.Parameters); }
        }

        public OleDbConnection Connection
        {
            set { Sqlite.Connection = value.Sqlite; }
        }

        public int ExecuteNonQuery()
        {
            return OleDbException.Run(() => Sqlite.ExecuteNonQuery());
        }

        public object ExecuteScalar()
        {
            return OleDbException.Run(() => Sqlite.ExecuteScalar());
        }
    }

    public class OleDbDataAdapter
    {
        internal readonly SqliteDataAdapter Sqlite;

        public OleDbDataAdapter()
        {
            Sqlite = new SqliteDataAdapter();
        }

        public OleDbDataAdapter(string selectCommandText, string selectConnectionString)
        {
            Sqlite = new SqliteDataAdapter(selectCommandText, new OleDbConnection(selectConnectionString).Sqlite);
        }

        public OleDbCommand SelectCommand
        {
            set { Sqlite.SelectCommand = value.Sqlite; }
        }

        public MissingSchemaAction MissingSchemaAction
        {
            set { Sqlite.MissingSchemaAction = value; }
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            return OleDbException.Run(() => Sqlite.Fill(dataSet, srcTable));
        }

        public int Update(DataSet dataSet, string srcTable)
        {
            return OleDbException.Run(() => Sqlite.Update(dataSet, srcTable));
        }
    }

    /// <summary>
    /// Gives the adapter the INSERT, UPDATE and DELETE that Update runs, built from its SELECT.
    /// </summary>
    public class OleDbCommandBuilder
    {
        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            new SqliteCommandBuilder(adapter.Sqlite);
        }
    }
}
