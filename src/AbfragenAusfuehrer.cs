using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Führt Statements über den Datenbankzugriff des Aufrufers aus. Jeder Aufruf öffnet seine eigene
    /// Verbindung und schließt sie wieder; ein Reader schließt sie, wenn er geschlossen wird.
    /// </summary>
    public class AbfragenAusfuehrer : IAbfragenAusfuehrer
    {
        private readonly IDbZugriff _DbZugriff;

        public AbfragenAusfuehrer(IDbZugriff dbZugriff)
        {
            _DbZugriff = dbZugriff;
        }

        /// <summary>
        /// null wird als DBNull.Value übergeben.
        /// </summary>
        public IDataParameter ErzeugeParameter(string name, object wert)
        {
            return _DbZugriff.ErzeugeParameter(name, wert ?? DBNull.Value);
        }

        /// <summary>
        /// Liefert die Anzahl der betroffenen Zeilen.
        /// </summary>
        public int FuehreStatementAus(ServerParameter serverParameter, string sqlStatement, IDataParameter[] parameter, CommandType commandType = CommandType.Text)
        {
            using (var verbindung = _OeffneVerbindung(serverParameter))
            using (var befehl = _ErstelleBefehl(verbindung, sqlStatement, parameter, commandType))
            {
                return befehl.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Liefert die erste Spalte der ersten Zeile, null ohne Zeile.
        /// </summary>
        public object ErmittleWertAusStatement(ServerParameter serverParameter, string sqlStatement, IDataParameter[] parameter, CommandType commandType)
        {
            using (var verbindung = _OeffneVerbindung(serverParameter))
            using (var befehl = _ErstelleBefehl(verbindung, sqlStatement, parameter, commandType))
            {
                return befehl.ExecuteScalar();
            }
        }

        public IDataReader ErstelleReader(ServerParameter serverParameter, string sqlStatement, IDataParameter[] parameter, CommandType commandType)
        {
            var verbindung = _OeffneVerbindung(serverParameter);
            try
            {
                return _ErstelleBefehl(verbindung, sqlStatement, parameter, commandType).ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                verbindung.Dispose();
                throw;
            }
        }

        public IDataReader ErstelleReader(ServerParameter serverParameter, string sqlStatement, Dictionary<string, object> parameter)
        {
            var parameterListe = parameter.Select(p => ErzeugeParameter(p.Key, p.Value)).ToArray();
            return ErstelleReader(serverParameter, sqlStatement, parameterListe, CommandType.Text);
        }

        /// <summary>
        /// Liest das Feld ohne Rücksicht auf Groß- und Kleinschreibung. Ein Feld, das der Datensatz
        /// nicht hat, und DBNull ergeben default(T); sonst wird der Wert in T (bei Nullable in dessen
        /// Grundtyp) gewandelt.
        /// </summary>
        public T ErmittleWert<T>(IDataRecord datensatz, string feldname)
        {
            for (int i = 0; i < datensatz.FieldCount; i++)
            {
                if (!string.Equals(datensatz.GetName(i), feldname, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                if (datensatz.IsDBNull(i))
                {
                    return default(T);
                }

                var zielTyp = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                return (T)Convert.ChangeType(datensatz.GetValue(i), zielTyp, CultureInfo.InvariantCulture);
            }

            return default(T);
        }

        private IDbConnection _OeffneVerbindung(ServerParameter serverParameter)
        {
            var verbindung = _DbZugriff.ErstelleVerbindung(serverParameter);
            verbindung.Open();
            return verbindung;
        }

        private static IDbCommand _ErstelleBefehl(IDbConnection verbindung, string sqlStatement, IDataParameter[] parameter, CommandType commandType)
        {
            var befehl = verbindung.CreateCommand();
            befehl.CommandText = sqlStatement;
            befehl.CommandType = commandType;
            foreach (var einParameter in parameter)
            {
                befehl.Parameters.Add(einParameter);
            }

            return befehl;
        }
    }
}
