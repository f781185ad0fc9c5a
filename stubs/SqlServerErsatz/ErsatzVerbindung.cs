// Stand-in for SQL Server: a connection to the SQLite database of ErsatzDatenbank whose commands
// take the library's T-SQL.
using System.Data;
using Microsoft.Data.Sqlite;

namespace SqlServerErsatz
{
    /// <summary>
    /// Stand-in for SQL Server: Verbindung zur Ersatzdatenbank; ihre Befehle übersetzen T-SQL.
    /// </summary>
    internal sealed class ErsatzVerbindung : IDbConnection
    {
        private readonly SqliteConnection _Verbindung;

        public ErsatzVerbindung(SqliteConnection verbindung)
        {
            _Verbindung = verbindung;
        }

        public string ConnectionString
        {
            get { return _Verbindung.ConnectionString; }
            set { _Verbindung.ConnectionString = value; }
        }

        public int ConnectionTimeout => _Verbindung.ConnectionTimeout;

        public string Database => _Verbindung.Database;

        public ConnectionState State => _Verbindung.State;

        public IDbTransaction BeginTransaction() => _Verbindung.BeginTransaction();

        public IDbTransaction BeginTransaction(IsolationLevel il) => _Verbindung.BeginTransaction(il);

        public void ChangeDatabase(string databaseName) => _Verbindung.ChangeDatabase(databaseName);

        public void Close() => _Verbindung.Close();

        public IDbCommand CreateCommand() => new ErsatzBefehl(_Verbindung.CreateCommand());

        public void Open() => _Verbindung.Open();

        public void Dispose() => _Verbindung.Dispose();
    }
}
