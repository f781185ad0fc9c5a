/*
 * Reads, deletes and re-flags print jobs in dbo.dauf for one tenant, joined to their printer
 * definitions in dbo.dsvr and to optional computer aliases in dbo.dsvb.
 * _DefiniereZusaetzlicheSqlStatements fills the statement fields that the other methods read, so
 * those fields are null until it has run. Reads pass a parameter array from a matching
 * _ErstelleParameter helper to _FuehreSqlStatementAus, and ErzeugeDatenObjektAus turns each row
 * into a Druckauftrag. The bulk deletes and the status update splice a comma-joined key list into
 * an IN placeholder and bind only the tenant (plus the new status) as real parameters.
 */
using GlobaleDefinitionen;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using ElvoNex.Resourcen;

namespace ElvoNex.Datenzugriff
{
    public class DruckauftragMapper : DatenMapper<Druckauftrag>, IDruckauftragMapper
    {
        /// <summary>
        /// Selects the oldest open job for one computer; like every statement field below, it is
        /// assigned in _DefiniereZusaetzlicheSqlStatements.
        /// </summary>
        private string _SqlSelectDruckauftrag;

        /// <summary>
        /// Same query as the field above, narrowed to one job key, for fetching a specific label
        /// job.
        /// </summary>
        private string _SqlSelectEtikettenDruckauftrag;
                 
        /// <summary>
        /// The bulk deletes and the status update carry a text placeholder that is replaced by a
        /// comma-joined key list at call time instead of being bound as a parameter.
        /// </summary>
        private string _SqlDeleteDruckauftrag;

        private string _SqlDeleteEinstellungFuerEtiketten;

        private string _SqlDeleteEinstellungFuerLieferscheine;

        private string _SqlUpdateDruckauftraegeStatus;

        protected override void _DefiniereZusaetzlicheSqlStatements()
        {
            // The short list returns only the tenant column of each job row of that tenant.
            this._SqlSelectKurzliste = @"SELECT dauf_mandant FROM dbo.dauf WITH (NOLOCK) WHERE dauf_mandant = @Mandant";
            // The inner join keeps only jobs whose printer definition exists for the tenant and
            // belongs to @RechnerName. The left join adds dsvb_alias where an alias row exists and
            // yields null otherwise. TOP 1 with ascending dauf_anlagedatum picks the
            // earliest-created job whose status is below 5.
            this._SqlSelectDruckauftrag = @"
    SELECT TOP 1 dauf_key_dauf,
                 dauf_mandant,
                 dauf_jobnr,
                 dauf_fehler,
                 dsvr_reportname,
                 dauf_anlagedatum,
                 dauf_status,
                 dauf_editdat,
                 dsvr_key_dsvr,
                 dsvr_rechnername,
                 dsvr_typ,
                 dsvb_alias,
                 dauf_anlageEditor,
                 dauf_direktdruck
      FROM dbo.dauf WITH (NOLOCK)
INNER JOIN dbo.dsvr WITH (NOLOCK) ON dsvr_mandant = @Mandant
                   AND dsvr_key_dsvr = dauf_key_dsvr 
LEFT JOIN dbo.dsvb ON dsvr_rechnername = dsvb_rechnername
                   AND dsvb_mandant = @Mandant
     WHERE dauf_mandant = @Mandant
       AND dsvr_rechnerName = @RechnerName
       AND dauf_status < 5
  ORDER BY dauf_anlagedatum";

            // Differs from the statement above only by the dauf_key_dauf condition, so it returns
            // the given job while its status is below 5 and it is bound to that computer, and
            // nothing otherwise.
            this._SqlSelectEtikettenDruckauftrag = @"
    SELECT TOP 1 dauf_key_dauf,
                 dauf_mandant,
                 dauf_jobnr,
                 dauf_fehler,
                 dsvr_reportname,
                 dauf_anlagedatum,
                 dauf_status,
                 dauf_editdat,
                 dsvr_key_dsvr,
                 dsvr_rechnername,
                 dsvr_typ,
                 dsvb_alias,
                 dauf_anlageEditor,
                 dauf_direktdruck
      FROM dbo.dauf  WITH (NOLOCK)
INNER JOIN dbo.dsvr WITH (NOLOCK) ON dsvr_mandant = @Mandant
                   AND dsvr_key_dsvr = dauf_key_dsvr 
LEFT JOIN dbo.dsvb ON dsvr_rechnername = dsvb_rechnername
                   AND dsvb_mandant = @Mandant
     WHERE dauf_mandant = @Mandant
       AND dsvr_rechnerName = @RechnerName
       AND dauf_key_dauf = @DruckauftragNummer
       AND dauf_status < 5
  ORDER BY dauf_anlagedatum";

            this._SqlSelectKurzliste = @"SELECT dauf_mandant FROM dbo.dauf WITH (NOLOCK) WHERE dauf_mandant = @Mandant";
            // The placeholders stay in the text; callers replace them with keys, so 12, 7 and 30
            // become IN (12,7,30).
            this._SqlDeleteDruckauftrag = @"DELETE FROM dbo.dauf WHERE dauf_mandant = @Mandant AND dauf_key_dauf IN (<<PlatzhalterJobnrIn>>)";
            this._SqlDeleteEinstellungFuerEtiketten = @"DELETE FROM dbo.daee WHERE daee_mandant = @Mandant AND daee_key_dauf IN (<<PlatzhalterAuftragsNrIn>>)";
            this._SqlDeleteEinstellungFuerLieferscheine = @"DELETE FROM dbo.dale WHERE dale_mandant = @Mandant AND dale_key_dauf IN (<<PlatzhalterAuftragsNrIn>>)";
            // Unlike the single-job queries, this has no status or computer condition and no ORDER
            // BY; it returns every job of the tenant created by @Editor.
            this._SqlSelectAlle = @"SELECT dauf_key_dauf,
                 dauf_mandant,
                 dauf_jobnr,
                 dsvr_reportname,
                 dauf_anlagedatum,
                 dauf_status,
                 dauf_editdat,
                 dauf_fehler,
                 dsvr_key_dsvr,
                 dsvr_rechnername,
                 dsvr_typ,
                 dauf_anlageEditor,
                 dauf_direktdruck,
                 dsvb_alias
      FROM dbo.dauf WITH (NOLOCK)
INNER JOIN dbo.dsvr WITH (NOLOCK) ON dsvr_mandant = @Mandant
                   AND dsvr_key_dsvr = dauf_key_dsvr 
LEFT JOIN dbo.dsvb ON dsvr_rechnername = dsvb_rechnername
                   AND dsvb_mandant = @Mandant
     WHERE dauf_mandant = @Mandant
     AND dauf_anlageEditor = @Editor";
            // Its @Mandant and @DaufKey are the names that _ErstelleParameterListeFuerLoeschung
            // supplies.
            this._SqlDelete = @"DELETE FROM dbo.dauf WHERE dauf_mandant = @Mandant AND dauf_key_dauf = @DaufKey";

            this._SqlUpdateDruckauftraegeStatus = @"
                UPDATE  dbo.dauf 
                SET     dauf_status = @NeuerStatus
                WHERE   dauf_mandant = @Mandant
                AND     dauf_key_dauf IN (<<PlatzhalterJobnrIn>>)";
        }

        /// <summary>
        /// Returns an empty collection instead of null when the query gives no result object, so
        /// callers can iterate without a null check.
        /// </summary>
        public ObservableCollection<Druckauftrag> HoleDruckauftraege(ServerParameter serverParameter)
        {
            // Resets the error object so that it reflects only this call; the other read methods
            // do the same.
            this.AktuelleFehlermeldungen = new FehlerObjekt();
            IDataParameter[] parameter = this._ErstelleParameterFuerHolenDerDruckauftraege(serverParameter);
            ObservableCollection<Druckauftrag> resultat = _FuehreSqlStatementAus(serverParameter, parameter, this._SqlSelectAlle);
            return resultat != null 
                    ? resultat 
                    : new ObservableCollection<Druckauftrag>();

        }

        /// <summary>
        /// Returns the oldest open job for the computer, or null when no row matches.
        /// </summary>
        public Druckauftrag HoleDruckauftragFuer(ServerParameter serverParameter, String rechnerName)
        {
            this.AktuelleFehlermeldungen = new FehlerObjekt();
            IDataParameter[] parameter = this._ErstelleParameterFuerHoleDruckauftrag(serverParameter, rechnerName);
            ObservableCollection<Druckauftrag> resultat = _FuehreSqlStatementAus(serverParameter, parameter, this._SqlSelectDruckauftrag);
            if (resultat == null || !resultat.Any())
                return null;
            return resultat.FirstOrDefault();
        }

        /// <summary>
        /// Returns the given job only while it is open and bound to the computer; otherwise returns
        /// null.
        /// </summary>
        public Druckauftrag HoleEtikettenDruckauftragFuer(ServerParameter serverParameter, String rechnerName, Int32 druckauftragNummer)
        {
            this.AktuelleFehlermeldungen = new FehlerObjekt();
            IDataParameter[] parameter = this._ErstelleParameterFuerHoleEtikettenDruckauftrag(serverParameter, rechnerName, druckauftragNummer);
            ObservableCollection<Druckauftrag> resultat = _FuehreSqlStatementAus(serverParameter, parameter, this._SqlSelectEtikettenDruckauftrag);
            if (resultat == null || !resultat.Any())
                return null;
            return resultat.FirstOrDefault();
        }

        /// <summary>
        /// Removes the label settings (daee) and the delivery-note settings (dale) of the jobs
        /// first, then the jobs themselves. An empty list returns an empty error object before any
        /// statement runs, because the placeholder would otherwise become IN (). Only the last
        /// delete turns an exception into a FehlerObjekt; an exception from either settings delete
        /// propagates out of this method and the jobs stay in place.
        /// </summary>
        public FehlerObjekt LoescheDruckauftraege(ServerParameter serverParameter, IList<Int32> listeDaufKeys)
        {
            if (!listeDaufKeys.Any())
                return new FehlerObjekt();

            this._LoescheEinstellungenFuerEtiketten(serverParameter, listeDaufKeys);
            this._LoescheEinstellungenFuerLieferscheine(serverParameter, listeDaufKeys);
            return this._LoescheDruckauftraege(serverParameter, listeDaufKeys);
        }

        private FehlerObjekt _LoescheDruckauftraege(ServerParameter serverParameter, IEnumerable<Int32> listeDaufKeys)
        {
            var platzhalter = new IDataParameter[]
            {
                this.Abfragen.ErzeugeParameter("@Mandant", serverParameter.Mandant)
            };
            // Example: keys 12, 7 and 30 produce "... dauf_key_dauf IN (12,7,30)"; the tenant is
            // the only bound parameter.
            String sqlStatement = _SqlDeleteDruckauftrag.Replace("<<PlatzhalterJobnrIn>>", string.Join(",", listeDaufKeys));

            try
            {
                this.Abfragen.FuehreStatementAus(serverParameter, sqlStatement, platzhalter, CommandType.Text);
            }
            catch (Exception e)
            {
                // The message contains the full statement, including the key list, and is both
                // logged and returned.
                String logMessage = string.Format("DruckauftragMapper: Löschen fehlgeschlagen. Statement: {0} \nException: {1}", sqlStatement, e.Message);
                LogSchreiber.SchreibeLogEintrag(LogLevel.Error, logMessage, serverParameter.UserId, "IPOS", null);
               
                return new FehlerObjekt(logMessage, null, FehlerNummer.SQLAusfuehrung);
            }
            return new FehlerObjekt();
        }

        private void _LoescheEinstellungenFuerEtiketten(ServerParameter serverParameter, IEnumerable<Int32> listeDaufKeys)
        {
            var platzhalter = new IDataParameter[]
            {
                this.Abfragen.ErzeugeParameter("@Mandant", serverParameter.Mandant)
            };
            // Splices the keys the same way as the job delete, using this table's placeholder
            // name.
            String sqlStatement = _SqlDeleteEinstellungFuerEtiketten.Replace("<<PlatzhalterAuftragsNrIn>>", string.Join(",", listeDaufKeys));

            // There is no try block, so an exception here reaches the caller of
            // LoescheDruckauftraege and stops the sequence before the jobs are deleted.
            this.Abfragen.FuehreStatementAus(serverParameter, sqlStatement, platzhalter, CommandType.Text);
        }

        private void _LoescheEinstellungenFuerLieferscheine(ServerParameter serverParameter, IEnumerable<Int32> listeDaufKeys)
        {
            var platzhalter = new IDataParameter[]
            {
                this.Abfragen.ErzeugeParameter("@Mandant", serverParameter.Mandant)
            };
            String sqlStatement = _SqlDeleteEinstellungFuerLieferscheine.Replace("<<PlatzhalterAuftragsNrIn>>", string.Join(",", listeDaufKeys));

            this.Abfragen.FuehreStatementAus(serverParameter, sqlStatement, platzhalter, CommandType.Text);
        }

        private IDataParameter[] _ErstelleParameterFuerHoleDruckauftrag(ServerParameter serverParameter, String rechnerName)
        {
            return new IDataParameter[]
            {
                this.Abfragen.ErzeugeParameter("@Mandant", serverParameter.Mandant)
                , this.Abfragen.ErzeugeParameter("@RechnerName", rechnerName)
            };
        }

        private IDataParameter[] _ErstelleParameterFuerHolenDerDruckauftraege(ServerParameter serverParameter)
        {
            return new IDataParameter[]
            {
                this.Abfragen.ErzeugeParameter("@Mandant", serverParameter.Mandant)
                , this.Abfragen.ErzeugeParameter("@Editor", serverParameter.Editor)
            };
        }

        private IDataParameter[] _ErstelleParameterFuerHoleEtikettenDruckauftrag(ServerParameter serverParameter, string rechnerName, int druckauftragNummer)
        {
            return new IDataParameter[]
            {
                this.Abfragen.ErzeugeParameter("@Mandant", serverParameter.Mandant)
                , this.Abfragen.ErzeugeParameter("@Editor", serverParameter.Editor)
                , this.Abfragen.ErzeugeParameter("@RechnerName", rechnerName)
                , this.Abfragen.ErzeugeParameter("@DruckauftragNummer", druckauftragNummer)
            };
        }

        public override Druckauftrag ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            Druckauftrag druckauftrag = new Druckauftrag
            {
                dauf_key_dauf = _ErmittleWert<Int32>(datensatz, "dauf_key_dauf"),
                dauf_mandant = _ErmittleWert<Byte>(datensatz, "dauf_mandant"),
                dauf_jobnr = _ErmittleWert<Int32>(datensatz, "dauf_jobnr"),
                dsvr_reportname = _ErmittleWert<String>(datensatz, "dsvr_reportname"),
                dauf_anlagedatum = _ErmittleWert<DateTime>(datensatz, "dauf_anlagedatum"),
                dauf_status = _ErmittleWert<Byte>(datensatz, "dauf_status"),
                dauf_editdat = _ErmittleWert<DateTime>(datensatz, "dauf_editdat"),
                dsvr_key_dsvr = _ErmittleWert<Int32>(datensatz, "dsvr_key_dsvr"),
                dsvr_rechnername = _ErmittleWert<String>(datensatz, "dsvr_rechnername"),
                dsvb_alias = _ErmittleWert<String>(datensatz, "dsvb_alias"),
                dsvr_typ = _ErmittleWert<Byte>(datensatz, "dsvr_typ"),
                dauf_fehler = _ErmittleWert<string>(datensatz, "dauf_fehler"),
                dauf_anlageEditor = _ErmittleWert<int>(datensatz, "dauf_anlageEditor"),
                dauf_direktdruck = _ErmittleWert<bool>(datensatz, "dauf_direktdruck")
            };
            // The status byte is cast to DaufStatusEnum, and the member name serves as the
            // resource key; a value with no matching member gives its number as text instead.
            druckauftrag.DaufStatusText = StaticsResourcen.Resourcen[((DaufStatusEnum)druckauftrag.dauf_status).ToString()];
            return druckauftrag;
        }

        /// <summary>
        /// No key check is made for jobs.
        /// </summary>
        protected override void _PruefeSchluesselFelder(Druckauftrag element)
        {
        }

        protected override void _DefiniereGenerierteSqlStatements()
        {

        }

        /// <summary>
        /// Takes the tenant from the element rather than from the server parameters.
        /// </summary>
        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(Druckauftrag element)
        {
            return new IDataParameter[]
               {
                    this.Abfragen.ErzeugeParameter("@Mandant", element.dauf_mandant)
                    , this.Abfragen.ErzeugeParameter("@DaufKey", element.dauf_key_dauf)
               };
        }

        /// <summary>
        /// Jobs cannot be saved through this mapper; any save path that reaches this method throws.
        /// </summary>
        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Druckauftrag element)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sets one status on all given jobs; an empty key list returns an empty error object, zero
        /// affected rows is logged and reported as an error, while a partial update (fewer rows
        /// than keys) is treated as success.
        /// </summary>
        public FehlerObjekt AktualisiereDruckauftraegeStatus(ServerParameter parameter, IList<Int32> druckauftragKeys, DaufStatusEnum druckauftragStatus)
        {
            if (!druckauftragKeys.Any())
                return new FehlerObjekt();

            var platzhalter = new IDataParameter[]
{
                this.Abfragen.ErzeugeParameter("@Mandant", parameter.Mandant ),
                this.Abfragen.ErzeugeParameter("@NeuerStatus", druckauftragStatus)
};
            // An empty key list has returned above, as "IN ()" would be invalid SQL.
            String sqlStatement = _SqlUpdateDruckauftraegeStatus.Replace("<<PlatzhalterJobnrIn>>", string.Join(",", druckauftragKeys));

            // The affected-row count decides the result, and exceptions from the statement are not
            // caught here.
            int rowsAffected = Abfragen.FuehreStatementAus(parameter, sqlStatement, platzhalter, CommandType.Text);

            // Example: keys 12, 7 and 30 with only 7 present give 1 row, which counts as success;
            // with none present the count is 0 and an error is returned.
            if (rowsAffected == 0)
            {
                string logMessage = "DruckauftragMapper - AktualisiereDruckauftraegeStatus: Statusaktualisierung fehlgeschlagen. Statement:" + sqlStatement;
                LogSchreiber.SchreibeLogEintrag(LogLevel.Error, logMessage, parameter.UserId, "IPOS", null);
                return new FehlerObjekt(logMessage, null, FehlerNummer.SQLAusfuehrung);
            }
            return new FehlerObjekt();

           
        }
    }
}
