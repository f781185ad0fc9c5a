/*
 * Lists print jobs with per-job totals, and changes or deletes jobs by number for one client. The
 * list statement combines label jobs, whose quantities come from dbo.deti, with delivery-note
 * jobs, whose quantities come from dbo.lsbk and dbo.lsbp. ErzeugeDatenObjektAus turns each result
 * row into a Druckjobs object with localized status and print-type texts. HoleAlleFuerFilter
 * prefixes djob filter fields with the alias d, builds the filtered statement and adds the
 * print-type parameters before reading. Status changes and deletions write the comma-joined job
 * numbers into an IN list, while single-object save and delete throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using ElvoNex;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public class DruckjobsMapper : DatenMapper<Druckjobs>, IDruckjobsMapper
    {
        /// <summary>
        /// Holds the template for status changes. _DefiniereGenerierteSqlStatements fills it, and
        /// each SetzeDruckjobStatus call replaces the job-number placeholder in a new string, so
        /// the template itself stays unchanged.
        /// </summary>
        private string _SqlUpdateStatus;

        protected override void _PruefeSchluesselFelder(Druckjobs element)
        {
            // Auf Schlüsselfelder wird nicht geprüft, da sie während der Anzeige der Druckaufräge nach dem Datenbankzugriff null sind
        }

        public override Druckjobs ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            // The names read here match the aliases and columns of _SqlSelectAlle. The print date
            // is read as nullable DateTime?, unlike the other dates.
            Druckjobs dj = new Druckjobs
            {
                DjobNr = _ErmittleWert<int>(datensatz, "djob_jobnr"),
                DjobEtTyp = _ErmittleWert<string>(datensatz, "djob_ettyp"),
                DjobDruckTyp = _ErmittleWert<byte>(datensatz, "djob_druck_typ"),

                DjobAnzahlArtikel = _ErmittleWert<int>(datensatz, "anzahl_artikel"),
                DjobAnzahl = _ErmittleWert<decimal>(datensatz, "anzahl"),
                DjobAnzahlOffen = _ErmittleWert<decimal>(datensatz, "anzahl_offen"),
                DjobAnzahlErstellterAuftraege = _ErmittleWert<int>(datensatz, "anzahl_erstellter_auftraege"),
                DjobDatum = _ErmittleWert<DateTime>(datensatz, "djob_datum"),
                DjobStatus = _ErmittleWert<byte>(datensatz, "djob_status"),
                DjobDruckDatum = _ErmittleWert<DateTime?>(datensatz, "djob_drdatum"),
                DjobKeyFili = _ErmittleWert<int>(datensatz, "djob_key_fili"),
                DjobFiliFili = _ErmittleWert<decimal>(datensatz, "fili_fili"),
                DjobKasse = _ErmittleWert<byte>(datensatz, "djob_Kasse").ToString(),
                DjobUserId = _ErmittleWert<short>(datensatz, "djob_userid"),
                DjobBenutzer = _ErmittleWert<string>(datensatz, "benu_login"),

            };

            // The byte status and print type are cast to their enums, and the enum names serve as
            // resource keys. A value with no enum member turns into its digits as the key.
            dj.DjobStatusText = StaticsResourcen.Resourcen[((DjobStatusEnum)dj.DjobStatus).ToString()];
            dj.DjobDruckTypText = StaticsResourcen.Resourcen[((DjobDrucktypEnum)dj.DjobDruckTyp).ToString()];

            // A register of 0 is shown as empty text. Example: byte 3 becomes "3", and byte 0
            // becomes "".
            if (dj.DjobKasse == "0") dj.DjobKasse = "";

            return dj;
        }

        protected override void _DefiniereGenerierteSqlStatements()
        {
            // The first branch sums label rows per job. With rows of quantity 5 at status 0 and 3
            // at status 1, anzahl is 8 and anzahl_offen is 5, while anzahl_artikel counts distinct
            // articles. The second branch does the same for delivery-note positions, taking the
            // open state from the header column lsbk_status. The correlated subquery counts open
            // print orders per job. UNION drops rows that are identical across branches, and ORDER
            // BY sorts the combined result with the highest job number first. Both branches share
            // the same filter placeholder, so filter fields must exist in both.
            _SqlSelectAlle =  @"
	    SELECT			
		  COUNT(DISTINCT deti_key_agru)  AS 'anzahl_artikel',
		  SUM(deti_menge) AS 'anzahl',
          SUM(CASE WHEN deti_status = 0 THEN deti_menge ELSE 0 END) AS 'anzahl_offen',
          (SELECT COUNT(dauf_key_dauf) FROM dbo.dauf
                WHERE dauf_mandant = d.djob_mandant
                AND dauf_status = <<PlatzhalterDaufStatusOffen>>
				AND dauf_jobnr = d.djob_jobnr) AS 'anzahl_erstellter_auftraege',
		  d.djob_jobnr, 
		  d.djob_ettyp, 
		  d.djob_druck_typ,
		  d.djob_datum,
		  d.djob_status,
		  d.djob_drdatum,
		  d.djob_key_fili,
		  d.djob_Kasse,
		  d.djob_userid,
		  benu_login,
		  fili_fili
   	 FROM dbo.djob d
   	 JOIN dbo.deti ON deti_mandant = d.djob_mandant AND deti_jobnr = d.djob_jobnr	
   	 JOIN dbo.fili ON fili_mandant = d.djob_mandant AND fili_key_fili = d.djob_key_fili	
   	 JOIN dbo.benu ON benu_userid = d.djob_userid

	 WHERE d.djob_mandant = @Mandant AND 
           d.djob_druck_typ IN (@DjobdruckTypEt, @DjobdruckTypEtSammel)
           <<PlatzhalterWhere>>
  GROUP BY d.djob_mandant, 
		   d.djob_jobnr,
		   d.djob_ettyp, 
		   d.djob_druck_typ,
		   d.djob_datum,
		   d.djob_status,
		   d.djob_drdatum,
		   d.djob_key_fili,
		   d.djob_Kasse,
		   d.djob_userid,
		   benu_login,
		   fili_fili

UNION

          SELECT COUNT(DISTINCT lsbp_key_agru)  AS 'anzahl_artikel',
          SUM(lsbp_menge) AS 'anzahl',
          SUM(CASE WHEN lsbk_status = 0 THEN lsbp_menge ELSE 0 END) AS 'anzahl_offen',
          (SELECT COUNT(dauf_key_dauf) FROM dbo.dauf
                WHERE dauf_mandant = djob_mandant
                AND dauf_status = <<PlatzhalterDaufStatusOffen>>
				AND dauf_jobnr = djob_jobnr) AS 'anzahl_erstellter_auftraege',
		  d.djob_jobnr, 
		  d.djob_ettyp, 
		  d.djob_druck_typ,
		  d.djob_datum,
		  d.djob_status,
		  d.djob_drdatum,
		  d.djob_key_fili,
		  d.djob_Kasse,
		  d.djob_userid,
		  benu_login,
		  fili_fili
     FROM dbo.djob d
     JOIN dbo.lsbk k ON lsbk_mandant = djob_mandant AND lsbk_djobnr = djob_jobnr
     JOIN dbo.lsbp ON lsbp_mandant = lsbk_mandant AND lsbp_key_lsbk = lsbk_key_lsbk 
     JOIN dbo.benu ON benu_userid  = d.djob_userid 
     JOIN dbo.fili ON fili_mandant	= djob_mandant AND fili_key_fili = djob_key_fili
     WHERE d.djob_mandant = @Mandant AND 
           d.djob_druck_typ = @DjobdruckTypLs
           <<PlatzhalterWhere>>
  GROUP BY d.djob_mandant, 
	       d.djob_jobnr,
	       d.djob_ettyp, 
	       d.djob_druck_typ,
	       d.djob_datum,
	       d.djob_status,
	       d.djob_drdatum,
	       d.djob_key_fili,
	       d.djob_Kasse,
	       d.djob_userid,
	       benu_login,
	       fili_fili

  ORDER BY d.djob_jobnr DESC";
            
            // Der Status für offene Druckaufträge wird in beide Teilabfragen eingesetzt
            _SqlSelectAlle = _SqlSelectAlle.Replace("<<PlatzhalterDaufStatusOffen>>", ((int)DaufStatusEnum.Offen).ToString());

            // The new status and the client are bound as parameters, and the job numbers are
            // inserted as text at the placeholder.
            _SqlUpdateStatus = @"
                UPDATE  dbo.djob 
                SET     djob.djob_status = @NeuerStatus
                WHERE   djob.djob_mandant = @Mandant
                AND     djob.djob_jobnr IN (<<PlatzhalterJobnrIn>>)";

            // Removes whole jobs from dbo.djob by number for the client. No deti or lsbk rows are
            // touched by this statement.
            _SqlDeleteFuerFilter = @"DELETE dbo.djob WHERE djob_mandant = @Mandant AND djob_jobnr IN (<<PlatzhalterJobnrIn>>)";
        }

        /// <summary>
        /// Setzt den Status aller Druckjobs aus der Liste listeDjobnummer 
        /// </summary>
        /// <param name="serverParameter">Serverparameter</param>
        /// <param name="listeDjobnummer">Liste mit Druckjobnummern</param>
        /// <param name="status">Neuer Statuswert</param>
        public Ergebnis SetzeDruckjobStatus(ServerParameter serverParameter, IList<int> listeDjobnummer, int status)
        {
            // An empty list returns success without touching the database.
            if (listeDjobnummer.Count == 0)
                return Ergebnis.Erfolg();

            var parameterliste = _ErstelleParameterListeFuerUpdateDruckjobStatus(serverParameter, status);

            // Job numbers are ints and are joined with commas; an empty list, which would give
            // "IN ()", has returned above.
            string statement = _SqlUpdateStatus.Replace("<<PlatzhalterJobnrIn>>", string.Join(",", listeDjobnummer));
            
            // Exceptions from this call are not caught here, unlike in LoescheDruckjobs.
            int anzahlDSaetzeBetroffen = Abfragen.FuehreStatementAus(serverParameter, statement, parameterliste);

            // Zero affected rows, for example when none of the numbers exist for this client, is
            // logged as a warning and returned as an unexpected error together with the statement
            // text.
            if (anzahlDSaetzeBetroffen == 0)
            {
                string fehlertext = "DruckjobsMapper: Update fehlgeschlagen. Statement:" + statement;
                LogSchreiber.SchreibeLogEintrag(LogLevel.Warning, fehlertext, serverParameter.UserId);
                return Ergebnis.UnerwarteterFehler(fehlertext);
            }

            return Ergebnis.Erfolg();
        }

        /// <summary>
        /// Die Druckjobs aus der Liste listeDjobnummer von <paramref name="serverParameter"/>.Mandant löschen
        /// </summary>
        /// <param name="serverParameter">serverparameter</param>
        /// <param name="listeDjobnummer">Liste mit Druckjobnummern</param>
        /// <returns>Ergebnis</returns>
        public Ergebnis LoescheDruckjobs(ServerParameter serverParameter, IList<int> listeDjobnummer)
        {
            // Only the client is bound as a parameter; the job numbers go into the statement text
            // as comma-joined ints.
            var parameterliste = new IDataParameter[] 
            { 
                Abfragen.ErzeugeParameter("@Mandant", serverParameter.Mandant)
            };

            string statement = _SqlDeleteFuerFilter.Replace("<<PlatzhalterJobnrIn>>", string.Join(",", listeDjobnummer));

            // Database exceptions are logged with the statement and turned into a failed Ergebnis.
            // The number of deleted rows is not checked, so unknown job numbers still give
            // success.
            try
            {
                Abfragen.FuehreStatementAus(serverParameter, statement, parameterliste);
            }
            catch (Exception ex)
            {
                string fehlertext = string.Format("DruckjobsMapper: Löschen fehlgeschlagen. Statement: {0} \nException: {1}", statement, ex.Message);
                LogSchreiber.SchreibeLogEintrag(LogLevel.Warning, fehlertext, serverParameter.UserId);
                return Ergebnis.Fehlschlag(fehlertext);
            }

            return Ergebnis.Erfolg();
        }

        /// <summary>
        /// Liefert eine Liste der Parameter für die Aktualisierung des Druckjob-Status.
        /// </summary>
        /// <param name="serverParameter">Serverparameter</param>
        private IDataParameter[] _ErstelleParameterListeFuerUpdateDruckjobStatus(ServerParameter serverParameter, int status)
        {
            return new IDataParameter[]
            {
                Abfragen.ErzeugeParameter("@Mandant", serverParameter.Mandant),
                Abfragen.ErzeugeParameter("@NeuerStatus", status)
            };
        }

        /// <summary>
        /// Null arguments return a failed Ergebnis with a null value instead of throwing. The
        /// etikett value selects the print type for the label branch, which always also accepts
        /// Sammeletikett, and the lieferschein value selects the print type for the delivery-note
        /// branch.
        /// </summary>
        public Ergebnis<ObservableCollection<Druckjobs>> HoleAlleFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien, int etikett, int lieferschein)
        {
            if (serverParameter == null)
            {
                return Ergebnis<ObservableCollection<Druckjobs>>.Fehlschlag(@"Die Serverparameter in der Funktion HoleAlleFuerFilter im DruckjobMapper wurden mit einem null Wert übergeben.", null);
            }

            if (filterkriterien == null)
            {
                return Ergebnis<ObservableCollection<Druckjobs>>.Fehlschlag(@"Die filterkriterien in der Funktion HoleAlleFuerFilter im DruckjobMapper wurden mit einem null Wert übergeben.", null);
            }

            // Order matters: the alias prefix must be set before the criteria are turned into SQL
            // text and parameters.
            _PasseAliasAn(filterkriterien);
            _WandleFilterkriterien(serverParameter, filterkriterien);

            string statement = _ErgaenzeStatementUmFilter(_SqlSelectAlle);

            // Adds to the filter converter's own parameter dictionary, and Dictionary.Add throws
            // if a criterion has already produced one of these names.
            Dictionary<string, object> parameters = _FilterWandler.Parameterliste;
            parameters.Add("@DjobdruckTypEt", etikett);
            parameters.Add("@DjobdruckTypEtSammel", (int)DjobDrucktypEnum.Sammeletikett);
            parameters.Add("@DjobdruckTypLs", lieferschein);

            IList<Druckjobs> liste = new List<Druckjobs>();

            // The using block disposes the reader even when reading fails.
            using (IDataReader reader = Abfragen.ErstelleReader(serverParameter, _PasseStatementAn(statement), parameters))
            {
                _LiesDatenInListeAus(reader, liste);
                reader.Close();
            }

            ObservableCollection<Druckjobs> druckjobsListe = new ObservableCollection<Druckjobs>(liste);
            return Ergebnis<ObservableCollection<Druckjobs>>.Erfolg(druckjobsListe);
        }

        /// <summary>
        /// Example: "djob_status" becomes "d.djob_status", which binds to the alias d in both union
        /// branches, while "fili_fili" is left unchanged. Each Tabellenfeld needs at least four
        /// characters, since Substring throws otherwise.
        /// </summary>
        private void _PasseAliasAn(IEnumerable<Filterkriterium> filterkriterien)
        {
            foreach (var filterkriterium in filterkriterien)
            {
                if (filterkriterium.Tabellenfeld.Substring(0, 4) == "djob")
                {
                    filterkriterium.Tabellenfeld = "d." + filterkriterium.Tabellenfeld;
                }
            }
        }


        /// <summary>
        /// Single-object delete and save are not offered. Jobs are removed through LoescheDruckjobs
        /// and changed through SetzeDruckjobStatus.
        /// </summary>
        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(Druckjobs element)
        {
            throw new NotSupportedException();
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Druckjobs element)
        {
            throw new NotSupportedException();
        }
    }
}
