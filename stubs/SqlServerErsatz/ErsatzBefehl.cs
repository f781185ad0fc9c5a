// Stand-in for SQL Server: a command that adapts the T-SQL of the library's statements to SQLite
// when it runs, and runs the stand-in's stored procedures.
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerErsatz
{
    /// <summary>
    /// Stand-in for SQL Server: übersetzt beim Ausführen genau das T-SQL, das die Statements der
    /// Bibliothek verwenden, und führt es auf SQLite aus.
    /// </summary>
    internal sealed class ErsatzBefehl : IDbCommand
    {
        private const RegexOptions _Optionen = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        private readonly SqliteCommand _Befehl;

        public ErsatzBefehl(SqliteCommand befehl)
        {
            _Befehl = befehl;
        }

        public string CommandText { get; set; }

        public CommandType CommandType { get; set; } = CommandType.Text;

        public int CommandTimeout
        {
            get { return _Befehl.CommandTimeout; }
            set { _Befehl.CommandTimeout = value; }
        }

        public IDbConnection Connection
        {
            get { return _Befehl.Connection; }
            set { _Befehl.Connection = (SqliteConnection)value; }
        }

        public IDataParameterCollection Parameters => _Befehl.Parameters;

        public IDbTransaction Transaction
        {
            get { return _Befehl.Transaction; }
            set { _Befehl.Transaction = (SqliteTransaction)value; }
        }

        public UpdateRowSource UpdatedRowSource { get; set; }

        public void Cancel() => _Befehl.Cancel();

        public IDbDataParameter CreateParameter() => _Befehl.CreateParameter();

        public void Prepare()
        {
        }

        public int ExecuteNonQuery()
        {
            _Uebersetze();
            return _Befehl.ExecuteNonQuery();
        }

        public IDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);

        public IDataReader ExecuteReader(CommandBehavior behavior)
        {
            _Uebersetze();
            return _Befehl.ExecuteReader(behavior);
        }

        /// <summary>
        /// Ein CAST(… AS BIT) kommt wie bei SQL Server als bool zurück.
        /// </summary>
        public object ExecuteScalar()
        {
            var liefertBit = _Uebersetze();
            var wert = _Befehl.ExecuteScalar();
            return liefertBit && wert is long zahl ? zahl != 0 : wert;
        }

        public void Dispose() => _Befehl.Dispose();

        /// <summary>
        /// Setzt den übersetzten Text in den SQLite-Befehl; true, wenn das Statement ein
        /// CAST(… AS BIT) liefert.
        /// </summary>
        private bool _Uebersetze()
        {
            var sql = Regex.Replace(CommandText, @"\bdbo\.", string.Empty, _Optionen);
            if (CommandType == CommandType.StoredProcedure)
            {
                _Befehl.CommandText = ErsatzDatenbank.Prozedur(sql.Trim(), null);
                return false;
            }

            sql = Regex.Replace(sql, @"\s*WITH\s*\(\s*NOLOCK\s*\)", string.Empty, _Optionen);

            // SQL Server lehnt eine leere IN-Liste ab, SQLite nicht.
            if (Regex.IsMatch(sql, @"\bIN\s*\(\s*\)", _Optionen))
            {
                throw new InvalidOperationException("Falsche Syntax in der Nähe von ')': leere IN-Liste.");
            }

            // Tabellenvariable eines Tabellentyps und ihr Füllen aus einer Prozedur.
            sql = Regex.Replace(sql, @"\bDECLARE\s+@(\w+)\s+(\w+)", "DROP TABLE IF EXISTS temp.$1; CREATE TEMP TABLE $1 AS SELECT * FROM $2 WHERE 0;", _Optionen);
            sql = Regex.Replace(sql, @"\bINSERT\s+INTO\s+@(\w+)\s+EXEC\s+(\w+)\s+([^\r\n]*)",
                                m => "INSERT INTO " + m.Groups[1].Value + " " + ErsatzDatenbank.Prozedur(m.Groups[2].Value, m.Groups[3].Value.Split(',').ToList()) + ";",
                                _Optionen);
            sql = Regex.Replace(sql, @"\bFROM\s+@(\w+)", "FROM $1", _Optionen);

            var top = Regex.Match(sql, @"\bSELECT\s+TOP\s+(\d+)\s", _Optionen);
            if (top.Success)
            {
                sql = sql.Remove(top.Index, top.Length).Insert(top.Index, "SELECT ") + " LIMIT " + top.Groups[1].Value;
            }

            sql = Regex.Replace(sql, @"\bDELETE\s+(\w+)\s+FROM\s+(\w+)\s+\1\b(.*)", "DELETE FROM $2 WHERE rowid IN (SELECT $1.rowid FROM $2 $1$3)", _Optionen);
            sql = Regex.Replace(sql, @"\bDELETE\s+(?!FROM\b)", "DELETE FROM ", _Optionen);
            sql = Regex.Replace(sql, @"\bINSERT\s+(?!INTO\b)", "INSERT INTO ", _Optionen);
            sql = Regex.Replace(sql, @"(\bSET\s+)\w+\.", "$1", _Optionen);
            sql = Regex.Replace(sql, @"\bISNULL\s*\(", "IFNULL(", _Optionen);
            sql = Regex.Replace(sql, @"\bSCOPE_IDENTITY\(\)", "CASE WHEN changes() > 0 THEN last_insert_rowid() END", _Optionen);

            _Befehl.CommandText = Regex.Replace(sql, @"\bCAST\((.+?)\s+AS\s+BIT\)", "(($1) <> 0)", _Optionen);
            return _Befehl.CommandText != sql;
        }
    }
}
