// Stand-in for SQL Server: the database access (IDbZugriff) that the print service hands to the
// mappers, here over one SQLite database in memory instead of a SQL Server.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Microsoft.Data.Sqlite;

namespace SqlServerErsatz
{
    /// <summary>
    /// Stand-in for SQL Server: eine SQLite-Datenbank, die so lange lebt wie dieses Objekt und die
    /// alle ausgegebenen Verbindungen teilen. Sie legt beim Erzeugen ihr Schema an; die
    /// Beispieldaten lädt LadeBeispieldaten.
    /// </summary>
    public sealed class ErsatzDatenbank : IDbZugriff, IDisposable
    {
        /// <summary>
        /// Die Stored Procedures des Ersatzes mit ihren Parametern in Aufrufreihenfolge; der Rumpf
        /// steht in der gleichnamigen .sql-Datei.
        /// </summary>
        private static readonly Dictionary<string, string[]> _Prozeduren = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "SR_Etiketten_IPOS", new[] { "@Mandant", "@JobNr", "@Sprache", "@Sortierung", "@Filiale" } }
        };

        private readonly string _Verbindungstext = "Data Source=ersatz-" + Guid.NewGuid().ToString("N") + ";Mode=Memory;Cache=Shared";
        private readonly SqliteConnection _Halteverbindung;

        public ErsatzDatenbank()
        {
            _Halteverbindung = new SqliteConnection(_Verbindungstext);
            _Halteverbindung.Open();
            _FuehreSkriptAus("Schema.sql");
        }

        /// <summary>
        /// Ein Lieferschein-Statement über die Tabellen des Ersatzes, wie es der Druckdienst an
        /// LieferscheinDatenErmittler.Execute übergibt (Parameter @Mandant und @JobNr).
        /// </summary>
        public static string LieferscheinStatement
        {
            get { return _LiesRessource("Lieferscheinabfrage.sql"); }
        }

        public void LadeBeispieldaten()
        {
            _FuehreSkriptAus("Beispieldaten.sql");
        }

        public IDbConnection ErstelleVerbindung(ServerParameter serverParameter)
        {
            return new ErsatzVerbindung(new SqliteConnection(_Verbindungstext));
        }

        public IDataParameter ErzeugeParameter(string name, object wert)
        {
            return new SqliteParameter(name, wert);
        }

        public void Dispose()
        {
            _Halteverbindung.Dispose();
        }

        /// <summary>
        /// Der Rumpf der Prozedur als SELECT; mit Argumenten (EXEC name arg1, arg2, …) stehen diese
        /// an Stelle der Parameter, ohne werden die Parameter des Befehls gebunden.
        /// </summary>
        internal static string Prozedur(string name, IList<string> argumente)
        {
            var rumpf = _LiesRessource(name + ".sql");
            if (argumente == null)
            {
                return rumpf;
            }

            var ersetzungen = _Prozeduren[name].Zip(argumente, (parameter, argument) => new { parameter, argument = argument.Trim() })
                                                .ToDictionary(x => x.parameter, x => x.argument, StringComparer.OrdinalIgnoreCase);
            return Regex.Replace(rumpf, @"@\w+", m => ersetzungen.TryGetValue(m.Value, out var argument) ? argument : m.Value);
        }

        private void _FuehreSkriptAus(string name)
        {
            using (var befehl = _Halteverbindung.CreateCommand())
            {
                befehl.CommandText = _LiesRessource(name);
                befehl.ExecuteNonQuery();
            }
        }

        private static string _LiesRessource(string name)
        {
            using (var strom = typeof(ErsatzDatenbank).Assembly.GetManifestResourceStream("SqlServerErsatz." + name))
            using (var leser = new StreamReader(strom))
            {
                return leser.ReadToEnd();
            }
        }
    }
}
