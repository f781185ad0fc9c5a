/*
 * Maps rows of dbo.djob to Djob objects and back for the DatenMapper base. It adds job-specific
 * queries: the highest job number, copying a job, status updates for one or several jobs, and the
 * newest job of an editor with djob_druck_typ 1. The overrides define SQL text and parameter lists
 * whose @ names must match each other, while the extra methods build their own parameters and run
 * statements through Abfragen directly. The status methods call _PruefeServerParameter and
 * _Initialisiere first and reset AktuelleFehlermeldungen; the several-job update also returns its
 * own FehlerObjekt.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public class DjobMapper : DatenMapper<Djob>, IDjobMapper
    {
        /// <summary>
        /// This field and the four below are filled by _DefiniereZusaetzlicheSqlStatements and stay
        /// null until it has run.
        /// </summary>
        private string _SqlMaxDjobNr;
        private string _SqlAktualisiereStatusFuerFilter;
        private string _SqlKopiereDjobStatement;
        private string _SqlAktualisiereDjobStatus;
        private string _SqlLetzterEtikettenDruckjobFuerEditor;

        protected override void _DefiniereZusaetzlicheSqlStatements()
        {
            _SqlSelectKurzliste = "SELECT djob_mandant FROM dbo.djob WHERE djob_mandant = @Mandant";
            // MAX over no rows yields NULL, which ErmittleMaxDjobNr turns into 0.
            _SqlMaxDjobNr = "SELECT MAX(djob_jobnr) AS djob_jobnr FROM dbo.djob WHERE djob_mandant = @Mandant";
            // Only djob_druck_typ 1 rows of the given user qualify. TOP 1 with a descending job
            // number picks the highest number: jobs 12, 40 and 17 give 40.
            _SqlLetzterEtikettenDruckjobFuerEditor =
                "SELECT TOP 1 * FROM dbo.djob WHERE djob_mandant = @Mandant AND djob.djob_userid = @Editor AND djob.djob_druck_typ = 1 ORDER BY djob.djob_jobnr DESC";
            // Changes only the status and print date of one job, keyed by @DjobMandant and
            // @DjobJobnr, the names that _ErstelleParameterListeFuerStatusAenderung produces.
            _SqlAktualisiereStatusFuerFilter = @"UPDATE djob SET djob_status = @DjobStatus, djob_drdatum = @DjobDrdatum WHERE djob_mandant = @DjobMandant AND djob_jobnr = @DjobJobnr";
            // Copies one job row into a new row: @djob_ettyp replaces the type, the status is set
            // to 1, and the other listed columns are taken over, while djob_jobnr and djob_datum
            // are not in the column list. SELECT SCOPE_IDENTITY() then returns the identity value
            // created by this insert, or NULL when no source row was found and nothing was
            // inserted.
            _SqlKopiereDjobStatement = @" 
                INSERT INTO djob (
                    djob_mandant, 
                    djob_userid, 
                    djob_ettyp, 
                    djob_druck_typ, 
                    djob_status, 
                    djob_printername, 
                    djob_printerdriver, 
                    djob_printerport, 
                    djob_drdatum, 
                    djob_key_fili, 
                    djob_Kasse, 
                    djob_kasse_JobNr
                )
                SELECT
                    djob_mandant, 
                    djob_userid, 
                    @djob_ettyp, 
                    djob_druck_typ, 
                    1, 
                    djob_printername, 
                    djob_printerdriver, 
                    djob_printerport, 
                    djob_drdatum, 
                    djob_key_fili, 
                    djob_Kasse, 
                    djob_kasse_JobNr
                FROM djob
                WHERE djob_mandant = @djob_mandant
                AND   djob_jobnr = @djob_jobnr;
                SELECT SCOPE_IDENTITY()";
            // Template for the several-job update. <<PlatzhalterJobnrIn>> is replaced by a comma
            // list of job numbers on each call, and the field keeps the placeholder because
            // string.Replace returns a new string.
            _SqlAktualisiereDjobStatus = @"UPDATE  dbo.djob 
                SET     djob_status = @NeuerStatus
                WHERE   djob_mandant = @Mandant
                AND     djob_jobnr IN (<<PlatzhalterJobnrIn>>)";
        }

        /// <summary>
        /// Returns the highest job number of the given mandant, or 0 when that mandant has no jobs.
        /// </summary>
        public int ErmittleMaxDjobNr(ServerParameter parameter)
        {
            var statementParameter = new IDataParameter[]
                                         {
                                             Abfragen.ErzeugeParameter("@Mandant", parameter.Mandant)
                                         };
            var ergebnis = Abfragen.ErmittleWertAusStatement(parameter,
                this._SqlMaxDjobNr,
                statementParameter,
                CommandType.Text);

            // This check must come before the conversion, because Convert.ToInt32 throws on
            // DBNull.Value.
            if (_IstErgebnisNull(ergebnis))
            {
                return 0;
            }

            return Convert.ToInt32(ergebnis);
        }

        /// <summary>
        /// Copies job djobNr with a new type through the statement above and returns the new
        /// identity value, or 0 when no source row exists.
        /// </summary>
        public int KopiereDjobEintrag(ServerParameter parameter, int djobNr, string djobEttyp)
        {
            IDataParameter[] queryParam =
                                 {
                                     this.Abfragen.ErzeugeParameter("@djob_mandant", parameter.Mandant),
                                     this.Abfragen.ErzeugeParameter("@djob_jobnr", djobNr),
                                     this.Abfragen.ErzeugeParameter("@djob_ettyp", djobEttyp)
                                 };

            // The insert and SCOPE_IDENTITY run in one command, which keeps the identity lookup in
            // the same scope as the insert.
            var result = this.Abfragen.ErmittleWertAusStatement(parameter,
                                                                this._SqlKopiereDjobStatement,
                                                                queryParam, CommandType.Text);
            if (_IstErgebnisNull(result))
            {
                return 0;
            }

            // SCOPE_IDENTITY returns a numeric value, so the boxed result is converted to int
            // here.
            return Convert.ToInt32(result);
        }

        /// <summary>
        /// Writes djob's status and print date to its stored row; no other field of djob is saved.
        /// </summary>
        public void AktualisiereStatus(ServerParameter serverParameter, Djob djob)
        {
            // The server parameter is checked and the mapper initialised before the argument
            // check, so the messages are reset even when the argument is rejected.
            this._PruefeServerParameter(serverParameter);
            this._Initialisiere();
            this.AktuelleFehlermeldungen = new FehlerObjekt();
            
            // Only zero counts as invalid here. The mandant is compared to 0 and the job number
            // too, so a negative job number passes.
            if (djob.djob_jobnr == 0
                || djob.djob_mandant == 0)
            {
                throw new ArgumentException("Ungültiges Objekt", "djob");
            }

            var queryParam = _ErstelleParameterListeFuerStatusAenderung(djob);

            // The statement goes through _PasseStatementAn before it runs. The affected-row count
            // is not read, so a job that matches no row raises no error.
            this.Abfragen.FuehreStatementAus(serverParameter, 
                                             this._PasseStatementAn(this._SqlAktualisiereStatusFuerFilter), 
                                             queryParam,
                                             CommandType.Text);
        }

        /// <summary>
        /// Sets one status on several jobs of the current mandant in a single UPDATE and reports
        /// the outcome through the returned FehlerObjekt.
        /// </summary>
        public FehlerObjekt AktualisiereStatusFuerDjobs(ServerParameter serverParameter, 
                                                                     IList<int> djobNummern,
                                                                     DjobStatusEnum neuerDjobStatus)
        {
            // A null or empty list returns an empty FehlerObjekt before any other check, which
            // also keeps an empty IN () from reaching the database.
            if (djobNummern == null || !djobNummern.Any())
            {
                return new FehlerObjekt();
            }

            this._PruefeServerParameter(serverParameter);
            this._Initialisiere();
            this.AktuelleFehlermeldungen = new FehlerObjekt();
         
            // Only mandant and status are bound as parameters; the job numbers are written into
            // the statement text.
            var queryParam = new IDataParameter[]
                                 {
                                     this.Abfragen.ErzeugeParameter("@Mandant", serverParameter.Mandant),
                                     this.Abfragen.ErzeugeParameter("@NeuerStatus", neuerDjobStatus)
                                 };

            // Joins the integers with commas: [4, 9, 12] gives "4,9,12".
            var jobNummernListe = string.Join(",", djobNummern);

            var statement = this._SqlAktualisiereDjobStatus.Replace("<<PlatzhalterJobnrIn>>", jobNummernListe);

            var zugriffe = this.Abfragen.FuehreStatementAus(serverParameter,
                                                            statement,
                                                            queryParam,
                                                            CommandType.Text);

            // Only zero affected rows counts as failure. If some listed jobs exist and others do
            // not, no error is reported.
            if (zugriffe == 0)
            {
                // The message carries the full statement, including the inserted job numbers.
                return new FehlerObjekt("DjobMapper: Statusaktualisierung fehlgeschlagen. Statement:"
                                        + statement);
            }
       
            return new FehlerObjekt();
        }

        /// <summary>
        /// Returns the newest djob_druck_typ 1 job of serverParameter.Editor for its mandant, or
        /// the default of Djob when there is none.
        /// </summary>
        public Djob HoleLetztenEtikettenDruckjobFuerEditor(ServerParameter serverParameter)
        {
            _PruefeServerParameter(serverParameter);
            _Initialisiere();

            IDataParameter[] queryParam =
                                 {
                                     this.Abfragen.ErzeugeParameter("@Mandant", serverParameter.Mandant),
                                     this.Abfragen.ErzeugeParameter("@Editor", serverParameter.Editor),
                                 };

            // Schlüsselwerte für SQL übergeben und Statement ausführen
            var elemente = this._FuehreSqlStatementAus(serverParameter,
                                                        queryParam,
                                                        this._SqlLetzterEtikettenDruckjobFuerEditor);

            // The statement returns at most one row, so FirstOrDefault either takes that row or
            // yields the default.
            return elemente.FirstOrDefault();
        }

        private static bool _IstErgebnisNull(object ergebnis)
        {
            // True for both a null reference and DBNull.Value.
            return ergebnis == null || ergebnis == DBNull.Value;
        }

        /// <summary>
        /// Supplies the values for _SqlAktualisiereStatusFuerFilter, exactly the four placeholders
        /// of that statement.
        /// </summary>
        protected IDataParameter[] _ErstelleParameterListeFuerStatusAenderung(Djob element)
        {
            return new[] {
    	                    this.Abfragen.ErzeugeParameter("@DjobMandant", element.djob_mandant),
    	                    this.Abfragen.ErzeugeParameter("@DjobJobnr", element.djob_jobnr),
    	                    this.Abfragen.ErzeugeParameter("@DjobStatus", element.djob_status),
    	                    this.Abfragen.ErzeugeParameter("@DjobDrdatum", element.djob_drdatum)
                            };
        }

        /// <summary>
        /// Definiert die SQL-Statements für alle generierten Datenbankzugriffe.
        /// </summary>
        protected override void _DefiniereGenerierteSqlStatements()
        {
            _SqlSelectAlle = "SELECT * FROM dbo.djob WHERE djob_mandant = @Mandant";
            // Both key placeholders here are the ones _ErstelleParameterListeFuerLoeschung
            // produces.
            _SqlSelectEinen = "SELECT * FROM djob WHERE djob_mandant = @DjobMandant " +
                                   "  AND djob_jobnr = @DjobJobnr";
            _SqlDelete = "DELETE FROM djob WHERE djob_mandant = @DjobMandant " +
                              "  AND djob_jobnr = @DjobJobnr";
            // Rewrites every non-key column, including djob_datum, which KopiereDjobEintrag does
            // not copy.
            _SqlUpdate = " UPDATE djob " +
                              "   SET djob_userid = @DjobUserid, " +
                              "       djob_ettyp = @DjobEttyp, " +
                              "       djob_druck_typ = @DjobDruckTyp, " +
                              "       djob_datum = @DjobDatum, " +
                              "       djob_status = @DjobStatus, " +
                              "       djob_printername = @DjobPrintername, " +
                              "       djob_printerdriver = @DjobPrinterdriver, " +
                              "       djob_printerport = @DjobPrinterport, " +
                              "       djob_drdatum = @DjobDrdatum, " +
                              "       djob_key_fili = @DjobKeyFili, " +
                              "       djob_Kasse = @DjobKasse, " +
                              "       djob_kasse_JobNr = @DjobKasseJobNr " +
                              "WHERE djob_mandant = @DjobMandant " +
                              "  AND djob_jobnr = @DjobJobnr";
            // Inserts with an explicit djob_jobnr from @DjobJobnr. Its 14 columns are in the same
            // order as the value list.
            _SqlInsert = "INSERT djob (djob_mandant, djob_jobnr, djob_userid, djob_ettyp,  " +
                                 "  djob_druck_typ, djob_datum, djob_status, djob_printername,  " +
                                 "  djob_printerdriver, djob_printerport, djob_drdatum, djob_key_fili,  " +
                                 "  djob_Kasse, djob_kasse_JobNr) " +
                              "VALUES (@DjobMandant, @DjobJobnr, @DjobUserid, @DjobEttyp,  " +
                                 "  @DjobDruckTyp, @DjobDatum, @DjobStatus, @DjobPrintername,  " +
                                 "  @DjobPrinterdriver, @DjobPrinterport, @DjobDrdatum, @DjobKeyFili,  " +
                                 "  @DjobKasse, @DjobKasseJobNr)";
            // Deletes all jobs of the mandant in @Mandant.
            _SqlDeleteFuerFilter = "DELETE FROM djob WHERE djob_mandant = @Mandant";
        }

        /// <summary>
        /// Prüft die Existenz der Schlüsselwerte des Elements.
        /// </summary>
        /// <param name="element">Das zu prüfende Element.</param>
        protected override void _PruefeSchluesselFelder(Djob element)
        {
            // Only the mandant is checked, so a job number of 0 passes here but is rejected in
            // AktualisiereStatus.
            if (element.djob_mandant <= 0)
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Erzeugt ein Datenobjekt aus einem Datensatz, der die Objektinformationen beinhaltet.
        /// </summary>
        /// <param name="datensatz">Die Fundstelle im Datenbestand mit den Objektinformationen.</param>
        /// <returns>Datenobjekt, das mit den Informationen befüllt ist.</returns>
        public override Djob ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            // djob_status and djob_drdatum are read as nullable types, and the other value columns
            // as non-nullable. djob_Kasse and djob_kasse_JobNr keep the spelling used in the SQL.
            return new Djob {
                                            djob_mandant = this._ErmittleWert<byte>(datensatz, "djob_mandant"),
                                            djob_jobnr = this._ErmittleWert<int>(datensatz, "djob_jobnr"),
                                            djob_userid = this._ErmittleWert<short>(datensatz, "djob_userid"),
                                            djob_ettyp = this._ErmittleWert<string>(datensatz, "djob_ettyp"),
                                            djob_druck_typ = this._ErmittleWert<byte>(datensatz, "djob_druck_typ"),
                                            djob_datum = this._ErmittleWert<DateTime>(datensatz, "djob_datum"),
                                            djob_status = this._ErmittleWert<byte?>(datensatz, "djob_status"),
                                            djob_printername = this._ErmittleWert<string>(datensatz, "djob_printername"),
                                            djob_printerdriver = this._ErmittleWert<string>(datensatz, "djob_printerdriver"),
                                            djob_printerport = this._ErmittleWert<string>(datensatz, "djob_printerport"),
                                            djob_drdatum = this._ErmittleWert<DateTime?>(datensatz, "djob_drdatum"),
                                            djob_key_fili = this._ErmittleWert<int>(datensatz, "djob_key_fili"),
                                            djob_kasse = this._ErmittleWert<byte>(datensatz, "djob_Kasse"),
                                            djob_kasse_jobnr = this._ErmittleWert<int>(datensatz, "djob_kasse_JobNr"),
                                            Status = ElementStatus.PersistentUnveraendert
                                        };
        }

        /// <summary>
        /// Erzeugt die Parameterliste für den Speicherungszugriff.
        /// </summary>
        /// <param name="element">Das Datenobjekt, für das die Parameterwerte ermittelt werden.</param>
        /// <returns>IDataParameter-Array mit den Parameterwerten.</returns>
        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Djob element)
        {
            // Supplies 14 values, each matching a placeholder in _SqlInsert and _SqlUpdate.
            return new[] {
    	                    Abfragen.ErzeugeParameter("@DjobMandant", element.djob_mandant),
    	                    Abfragen.ErzeugeParameter("@DjobJobnr", element.djob_jobnr),
    	                    Abfragen.ErzeugeParameter("@DjobUserid", element.djob_userid),
    	                    Abfragen.ErzeugeParameter("@DjobEttyp", element.djob_ettyp),
    	                    Abfragen.ErzeugeParameter("@DjobDruckTyp", element.djob_druck_typ),
    	                    Abfragen.ErzeugeParameter("@DjobDatum", element.djob_datum),
    	                    Abfragen.ErzeugeParameter("@DjobStatus", element.djob_status),
    	                    Abfragen.ErzeugeParameter("@DjobPrintername", element.djob_printername),
    	                    Abfragen.ErzeugeParameter("@DjobPrinterdriver", element.djob_printerdriver),
    	                    Abfragen.ErzeugeParameter("@DjobPrinterport", element.djob_printerport),
    	                    Abfragen.ErzeugeParameter("@DjobDrdatum", element.djob_drdatum),
    	                    Abfragen.ErzeugeParameter("@DjobKeyFili", element.djob_key_fili),
    	                    Abfragen.ErzeugeParameter("@DjobKasse", element.djob_kasse),
    	                    Abfragen.ErzeugeParameter("@DjobKasseJobNr", element.djob_kasse_jobnr)
                       };

        }

        /// <summary>
        /// Erzeugt die Parameterliste für den Löschzugriff.
        /// </summary>
        /// <param name="element">Das Datenobjekt, für das die Parameterwerte ermittelt werden.</param>
        /// <returns>IDataParameter-Array mit den Parameterwerten.</returns>
        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(Djob element)
        {
            // Supplies the two key values used by _SqlDelete and _SqlSelectEinen.
            return new[] {
                            Abfragen.ErzeugeParameter("@DjobMandant", element.djob_mandant),
                            Abfragen.ErzeugeParameter("@DjobJobnr", element.djob_jobnr)
                            };
        }

        /// <summary>
        /// Ermittelt lokale Fehlermeldungen für das angegebene Objekt.
        /// </summary>
        /// <param name="element">Zu prüfendes Objekt.</param>
        protected override void _SetzeAktuelleFehlermeldungenFuer(Djob element)
        {
            // Creates a new DjobPruefung on each call; its result replaces earlier messages.
            this.AktuelleFehlermeldungen = new DjobPruefung().Pruefe(element);
        }
    }
}
