/*
 * Base for mappers that read, save and delete the rows of one table through SQL that the derived
 * class defines. Setting Abfragen, usually through InitialisiereMapper, stores the executor and
 * then defines the statements once, so it must happen before any other call. Reads check the
 * ServerParameter and may turn filter criteria into conditions and parameters through a
 * FilterWandler. They then splice those in, strip any leftover placeholder, and map each row
 * through ErzeugeDatenObjektAus and _AktualisiereDatenobjektAus. _ServerParameter, _FilterWandler
 * and AktuelleFehlermeldungen are instance state that each call overwrites or extends.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Interfaces;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Basis der Mapper: liest, speichert und löscht die Elemente einer Tabelle mit den Statements,
    /// die die abgeleitete Klasse definiert.
    /// </summary>
    public abstract class DatenMapper<T> : IDatenMapper<T>
    {
        /// <summary>
        /// Marks where filter conditions go. Each condition is prefixed with AND, so the statement
        /// needs a WHERE before this marker.
        /// </summary>
        private const string _PlatzhalterWhere = "<<PlatzhalterWhere>>";

        private IAbfragenAusfuehrer _Abfragen;
        /// <summary>
        /// Once the flag is set, later assignments of Abfragen replace the executor but keep the
        /// statements defined the first time.
        /// </summary>
        private bool _StatementsDefiniert;

        /// <summary>
        /// These are null until the derived class assigns them in its definition methods. HoleAlle
        /// and the filter reads use _SqlSelectAlle, and HoleKurzliste uses _SqlSelectKurzliste.
        /// </summary>
        protected string _SqlSelectAlle;
        protected string _SqlSelectEinen;
        protected string _SqlSelectKurzliste;
        protected string _SqlInsert;
        protected string _SqlUpdate;
        protected string _SqlDelete;
        protected string _SqlDeleteFuerFilter;

        /// <summary>
        /// Die Serverparameter des letzten geprüften Aufrufs.
        /// </summary>
        protected ServerParameter _ServerParameter;

        /// <summary>
        /// Die zuletzt gewandelten Filterkriterien.
        /// </summary>
        protected FilterWandler _FilterWandler;

        /// <summary>
        /// Wer die Abfragen setzt, bekommt die Statements gleich mit definiert.
        /// </summary>
        public IAbfragenAusfuehrer Abfragen
        {
            get { return _Abfragen; }
            set
            {
                _Abfragen = value;
                _Initialisiere();
            }
        }

        /// <summary>
        /// Read failures append to this object, and only the check in Speichere replaces it.
        /// Messages from failed reads therefore pile up until the next save.
        /// </summary>
        public FehlerObjekt AktuelleFehlermeldungen { get; set; } = new FehlerObjekt();

        public void InitialisiereMapper(IDbZugriff dbZugriff)
        {
            Abfragen = new AbfragenAusfuehrer(dbZugriff);
        }

        public ObservableCollection<T> HoleAlle(ServerParameter parameter)
        {
            _PruefeServerParameter(parameter);
            return _FuehreSqlStatementAus(parameter, _PasseStatementAn(_SqlSelectAlle));
        }

        public ObservableCollection<T> HoleKurzliste(ServerParameter parameter)
        {
            _PruefeServerParameter(parameter);
            // Unlike HoleAlle, the short-list statement is not passed through _PasseStatementAn,
            // so a where placeholder in it stays in the SQL.
            return _FuehreSqlStatementAus(parameter, _SqlSelectKurzliste);
        }

        public ObservableCollection<T> HoleAlleFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien)
        {
            _PruefeServerParameter(serverParameter);
            return _HoleAlleFuerFilter(serverParameter, filterkriterien, _SqlSelectAlle);
        }

        public ObservableCollection<T> HoleAlleFuerFilterListenVerarbeitung(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien)
        {
            return HoleAlleFuerFilter(serverParameter, filterkriterien);
        }

        /// <summary>
        /// Schreibt nichts, wenn die Prüfung des Elements eine Meldung hinterlässt. Ein neues Element
        /// (Status Nichts) wird eingefügt, ein aus der Datenbank gelesenes aktualisiert.
        /// </summary>
        public void Speichere(ServerParameter parameter, T element)
        {
            _PruefeServerParameter(parameter);

            // When the check leaves HatFehler set, the method returns without writing and without
            // throwing, so callers must read AktuelleFehlermeldungen to notice a skipped save.
            _SetzeAktuelleFehlermeldungenFuer(element);
            if (AktuelleFehlermeldungen.HatFehler)
            {
                return;
            }

            _PruefeSchluesselFelder(element);

            var basis = element as IAbbildungBasis;
            // Elements without IAbbildungBasis are always inserted. A new Dauf has Status Nichts
            // as the enum's default, so it is inserted; one marked Geladen, or with any other
            // status, is updated.
            var sqlStatement = (basis == null || basis.Status == ElementStatus.Nichts) ? _SqlInsert : _SqlUpdate;
            // The affected row count is discarded, and errors from the write are not caught here
            // but reach the caller.
            Abfragen.FuehreStatementAus(parameter, sqlStatement, _ErstelleParameterListeFuerSpeicherung(element));
        }

        public void SpeichereListe(ServerParameter parameter, IList<T> element)
        {
            // Each element is saved on its own. One skipped by its check does not stop the loop, a
            // thrown error stops it with earlier rows already written, and AktuelleFehlermeldungen
            // ends up holding only the last element's check.
            foreach (var einElement in element)
            {
                Speichere(parameter, einElement);
            }
        }

        public void Loesche(ServerParameter parameter, T element)
        {
            _PruefeServerParameter(parameter);
            _PruefeSchluesselFelder(element);
            Abfragen.FuehreStatementAus(parameter, _SqlDelete, _ErstelleParameterListeFuerLoeschung(element));
        }

        public void LoescheFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien)
        {
            _PruefeServerParameter(serverParameter);
            _WandleFilterkriterien(serverParameter, filterkriterien);
            // Without criteria the statement keeps only its own conditions, so it deletes whatever
            // those alone match; the placeholder is removed either way.
            var sqlStatement = _PasseStatementAn(_ErgaenzeStatementUmFilter(_SqlDeleteFuerFilter));
            Abfragen.FuehreStatementAus(serverParameter, sqlStatement, _ErstelleParameterliste());
        }

        public abstract T ErzeugeDatenObjektAus(IDataRecord datensatz);

        public T ErzeugeUndAktualisiereDatenObjektAus(IDataRecord datensatz)
        {
            // The virtual step receives the object that the abstract factory built from the same
            // row, and it may return a different one.
            return _AktualisiereDatenobjektAus(datensatz, ErzeugeDatenObjektAus(datensatz));
        }

        protected abstract void _DefiniereGenerierteSqlStatements();

        protected virtual void _DefiniereZusaetzlicheSqlStatements()
        {
        }

        protected abstract void _PruefeSchluesselFelder(T element);

        protected abstract IDataParameter[] _ErstelleParameterListeFuerLoeschung(T element);

        protected abstract IDataParameter[] _ErstelleParameterListeFuerSpeicherung(T element);

        /// <summary>
        /// Setzt die Meldungen der Prüfung vor dem Speichern; ohne eigene Prüfung gibt es keine.
        /// </summary>
        protected virtual void _SetzeAktuelleFehlermeldungenFuer(T element)
        {
            AktuelleFehlermeldungen = new FehlerObjekt();
        }

        /// <summary>
        /// Ergänzt ein frisch erzeugtes Element aus demselben Datensatz.
        /// </summary>
        protected virtual T _AktualisiereDatenobjektAus(IDataRecord datensatz, T element)
        {
            return element;
        }

        protected virtual void _LiesDatenInListeAus(IDataReader reader, IList<T> ergebnisliste)
        {
            while (reader.Read())
            {
                ergebnisliste.Add(ErzeugeUndAktualisiereDatenObjektAus(reader));
            }
        }

        /// <summary>
        /// Definiert die Statements einmal, bevor sie gebraucht werden.
        /// </summary>
        protected void _Initialisiere()
        {
            if (_StatementsDefiniert)
            {
                return;
            }

            // Generated statements are defined first, so an additional definition that assigns the
            // same field wins.
            _DefiniereGenerierteSqlStatements();
            _DefiniereZusaetzlicheSqlStatements();
            _StatementsDefiniert = true;
        }

        protected void _PruefeServerParameter(ServerParameter serverParameter)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException("serverParameter");
            }

            _ServerParameter = serverParameter;
        }

        protected T2 _ErmittleWert<T2>(IDataRecord datensatz, string feldname)
        {
            return Abfragen.ErmittleWert<T2>(datensatz, feldname);
        }

        protected ObservableCollection<T> _FuehreSqlStatementAus(ServerParameter serverParameter, string sqlStatement)
        {
            // @Mandant is the only parameter, so a statement needing filter parameters fails here
            // and yields null.
            var parameter = new[] { Abfragen.ErzeugeParameter("@Mandant", serverParameter.Mandant) };
            return _FuehreSqlStatementAus(serverParameter, parameter, sqlStatement);
        }

        /// <summary>
        /// Liest alle Zeilen des Statements; ohne Zeilen eine leere Liste. Schlägt das Statement fehl,
        /// wird der Fehler protokolliert, in AktuelleFehlermeldungen aufgenommen und null geliefert.
        /// </summary>
        protected ObservableCollection<T> _FuehreSqlStatementAus(ServerParameter serverParameter, IDataParameter[] parameter, string sqlStatement)
        {
            try
            {
                var ergebnisliste = new ObservableCollection<T>();
                // Disposing the reader also closes the connection, because AbfragenAusfuehrer
                // opens it with CommandBehavior.CloseConnection.
                using (var reader = Abfragen.ErstelleReader(serverParameter, sqlStatement, parameter, CommandType.Text))
                {
                    _LiesDatenInListeAus(reader, ergebnisliste);
                }

                // No rows give an empty collection; null means the query or the mapping of a row
                // threw.
                return ergebnisliste;
            }
            catch (Exception e)
            {
                // Exceptions thrown while mapping rows are caught here too, and the rows already
                // read are discarded with the list.
                var text = string.Format("{0}: Abfrage fehlgeschlagen. Statement: {1} \nException: {2}", GetType().Name, sqlStatement, e.Message);
                LogSchreiber.SchreibeLogEintrag(LogLevel.Error, text, serverParameter.UserId);
                _ErweitereAktuelleFehlermeldungenUm(text);
                return null;
            }
        }

        protected ObservableCollection<T> _HoleAlleFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien, string sqlStatement)
        {
            // The wandler must be built first. Both the splice and the parameter list read
            // _FilterWandler, which is null before any filtered call.
            _WandleFilterkriterien(serverParameter, filterkriterien);
            var statement = _PasseStatementAn(_ErgaenzeStatementUmFilter(sqlStatement));
            return _FuehreSqlStatementAus(serverParameter, _ErstelleParameterliste(), statement);
        }

        protected void _WandleFilterkriterien(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien)
        {
            // A new wandler per call restarts the filter numbering, so the parameter names only
            // match the statement built in the same call.
            _FilterWandler = new FilterWandler(serverParameter, filterkriterien);
        }

        /// <summary>
        /// Setzt die Bedingungen als " AND ..." an die Stelle jedes Platzhalters; ohne Platzhalter
        /// werden sie angehängt, mit WHERE, wenn das Statement keins hat.
        /// </summary>
        protected string _ErgaenzeStatementUmFilter(string sqlStatement)
        {
            var bedingungen = _FilterWandler.Bedingungen;
            if (!bedingungen.Any())
            {
                return sqlStatement;
            }

            // For example, the conditions "a = @Filter1" and "b = @Filter2" give " AND a =
            // @Filter1 AND b = @Filter2".
            var undBedingungen = string.Concat(bedingungen.Select(b => " AND " + b));
            if (sqlStatement.Contains(_PlatzhalterWhere))
            {
                return sqlStatement.Replace(_PlatzhalterWhere, undBedingungen);
            }

            // A case-insensitive text match anywhere in the statement counts as an existing WHERE.
            if (sqlStatement.IndexOf("WHERE", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return sqlStatement + undBedingungen;
            }

            // Here the first condition follows WHERE directly, as in "SELECT x FROM dauf WHERE a =
            // @Filter1 AND b = @Filter2".
            return sqlStatement + " WHERE " + string.Join(" AND ", bedingungen);
        }

        protected IDataParameter[] _ErstelleParameterliste()
        {
            // The list always holds @Mandant next to the filter values, and null values go in as
            // DBNull.Value.
            return _FilterWandler.Parameterliste.Select(p => Abfragen.ErzeugeParameter(p.Key, p.Value)).ToArray();
        }

        /// <summary>
        /// Entfernt einen Platzhalter, den kein Filter gefüllt hat.
        /// </summary>
        protected string _PasseStatementAn(string sqlStatement)
        {
            return sqlStatement.Replace(_PlatzhalterWhere, string.Empty);
        }

        protected void _ErweitereAktuelleFehlermeldungenUm(string text)
        {
            AktuelleFehlermeldungen.Meldungen.Add(text);
        }
    }
}
