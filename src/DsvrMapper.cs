/*
 * Maintains printer definitions in dbo.dsvr for one tenant. _DefiniereGenerierteSqlStatements
 * supplies the select, insert, update and delete statements, and
 * _DefiniereZusaetzlicheSqlStatements adds a cleanup delete and a query for distinct computer
 * names. ErzeugeDatenObjektAus reads rows, and the single parameter list from
 * _ErstelleParameterListeFuerSpeicherung matches both the update and the insert. Validation is
 * handed to DsvrPruefung.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Collections.Generic;
using System;

using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public class DsvrMapper : DatenMapper<GlobaleDefinitionen.Dsvr>, IDsvrMapper
    {
               
        private string _SqlDeleteWennNichtInDaufReferenziert;
        private string _SqlSelectDistinctListe;


        protected override void _DefiniereZusaetzlicheSqlStatements()
        {

            this._SqlSelectKurzliste = @"SELECT dsvr_mandant FROM dbo.dsvr WHERE dsvr_mandant = @Mandant";
           
            // The left join pairs each definition with the jobs that point at it. dauf_key_dauf IS
            // NULL keeps only definitions that no job refers to, so this statement never deletes a
            // referenced definition.
            _SqlDeleteWennNichtInDaufReferenziert = @"DELETE a FROM dsvr a LEFT JOIN dauf b ON dsvr_mandant = dauf_mandant AND dsvr_key_dsvr = dauf_key_dsvr WHERE dsvr_mandant = @Mandant AND dauf_key_dauf IS NULL";
            _SqlSelectDistinctListe = @"Select distinct dsvr_rechnername from dbo.dsvr Where dsvr_mandant = @Mandant";
        }

        /// <summary>
        /// Deletes the definition with key id only if no job references it and returns the affected
        /// row count: 1 when deleted, 0 when referenced or absent. _ErgaenzeStatementUmFilter,
        /// _PasseStatementAn and _ErstelleParameterliste take no filter argument, so they depend on
        /// the state left by _WandleFilterkriterien, and this call order must be kept.
        /// </summary>
        public int LoescheWennNichtInDruckauftragReferenziert(ServerParameter serverParameter,int id)
        {
            _PruefeServerParameter(serverParameter);
            _Initialisiere();

            _WandleFilterkriterien(serverParameter, new List<Filterkriterium>()
            {
                new Filterkriterium()
                {
                    Filtertyp = Filtertyp.Gleich,
                    Tabellenfeld = "dsvr_key_dsvr",
                    Operator = Operator.Gleich,
                    Wert = id
                }
            });
            // The error object is reset only after the filter has been set up, right before the
            // delete runs.
            AktuelleFehlermeldungen = new FehlerObjekt();
            String sqlStatement = _ErgaenzeStatementUmFilter(_SqlDeleteWennNichtInDaufReferenziert);
            return Abfragen.FuehreStatementAus(serverParameter,
                                       _PasseStatementAn(sqlStatement),
                                       _ErstelleParameterliste(),
                                       CommandType.Text);
        }

        /// <summary>
        /// Returns one element per distinct computer name of the tenant; only dsvr_rechnername is
        /// selected.
        /// </summary>
        public ObservableCollection<Dsvr> HoleDruckerListeDistinct(ServerParameter serverParameter)
        {
            _PruefeServerParameter(serverParameter);
            
            return this._FuehreSqlStatementAus(serverParameter,  _SqlSelectDistinctListe);
        }

        protected override void _DefiniereGenerierteSqlStatements()
        {
            // These statements bind the tenant as @Mandant, while the single-row ones use
            // @DsvrMandant to match the parameter lists below.
            this._SqlSelectAlle = @"SELECT * FROM dbo.dsvr WHERE dsvr_mandant = @Mandant";

            this._SqlSelectEinen = @"SELECT * FROM dbo.dsvr WHERE dsvr_key_dsvr = @DsvrKeyDsvr   AND dsvr_mandant = @DsvrMandant";

            this._SqlDelete = @"DELETE FROM dbo.dsvr WHERE dsvr_key_dsvr = @DsvrKeyDsvr   AND dsvr_mandant = @DsvrMandant";

            // Key and tenant appear only in the WHERE clause, so an update cannot change them.
            this._SqlUpdate = @" UPDATE dbo.dsvr    SET dsvr_rechnername = @DsvrRechnername,        dsvr_reportname = @DsvrReportname,        dsvr_direktdruck = @DsvrDirektDruck,        dsvr_editor = @DsvrEditor,        dsvr_editdat = @DsvrEditdat,        dsvr_typ = @DsvrTyp,        dsvr_feldliste = @DsvrFeldliste WHERE dsvr_key_dsvr = @DsvrKeyDsvr   AND dsvr_mandant = @DsvrMandant";

            this._SqlInsert = @"INSERT dbo.dsvr (dsvr_key_dsvr, dsvr_mandant, dsvr_rechnername, dsvr_reportname, dsvr_direktdruck,  dsvr_editor, dsvr_editdat, dsvr_typ, dsvr_feldliste) VALUES (@DsvrKeyDsvr, @DsvrMandant, @DsvrRechnername, @DsvrReportname, @DsvrDirektDruck,  @DsvrEditor, @DsvrEditdat, @DsvrTyp, @DsvrFeldliste)";
            this._SqlDeleteFuerFilter = @"DELETE FROM dbo.dsvr WHERE dsvr_mandant = @Mandant";

        }

        /// <summary>
        /// dsvr_mandant is read as a byte, so this check rejects only tenant 0.
        /// </summary>
        protected override void _PruefeSchluesselFelder(Dsvr element)
        {
            if (element.dsvr_mandant <= 0)
                throw new ArgumentException();
        }

        public override Dsvr ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            Dsvr element = new Dsvr();
            element.dsvr_key_dsvr = _ErmittleWert<int>(datensatz, "dsvr_key_dsvr");
            element.dsvr_mandant = _ErmittleWert<byte>(datensatz, "dsvr_mandant");
            element.dsvr_rechnername = _ErmittleWert<string>(datensatz, "dsvr_rechnername");
            element.dsvr_direktdruck = _ErmittleWert<bool>(datensatz, "dsvr_direktdruck");
            element.dsvr_reportname = _ErmittleWert<string>(datensatz, "dsvr_reportname");
            element.dsvr_editor = _ErmittleWert<Int16>(datensatz, "dsvr_editor");
            element.dsvr_editdat = _ErmittleWert<DateTime>(datensatz, "dsvr_editdat");
            element.dsvr_typ = _ErmittleWert<Byte>(datensatz, "dsvr_typ");
            element.dsvr_feldliste = _ErmittleWert<String>(datensatz, "dsvr_feldliste");

            // Initialisiere Status
            element.Status = ElementStatus.Unveraendert;

            return element;
        }

        /// <summary>
        /// One list serves both insert and update, because both statements use the same nine
        /// parameter names.
        /// </summary>
        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Dsvr element)
        {
            return new IDataParameter[]
            {
                Abfragen.ErzeugeParameter("@DsvrKeyDsvr", element.dsvr_key_dsvr),
                Abfragen.ErzeugeParameter("@DsvrMandant", element.dsvr_mandant),
                Abfragen.ErzeugeParameter("@DsvrRechnername", element.dsvr_rechnername),
                Abfragen.ErzeugeParameter("@DsvrDirektDruck", element.dsvr_direktdruck),
                Abfragen.ErzeugeParameter("@DsvrReportname", element.dsvr_reportname),
                Abfragen.ErzeugeParameter("@DsvrEditor", element.dsvr_editor),
                Abfragen.ErzeugeParameter("@DsvrEditdat", element.dsvr_editdat),
                Abfragen.ErzeugeParameter("@DsvrTyp", element.dsvr_typ),
                Abfragen.ErzeugeParameter("@DsvrFeldliste", element.dsvr_feldliste)
            };
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(Dsvr element)
        {
            return new IDataParameter[]
            {
                Abfragen.ErzeugeParameter("@DsvrKeyDsvr", element.dsvr_key_dsvr),
                Abfragen.ErzeugeParameter("@DsvrMandant", element.dsvr_mandant)
            };
        }
        /// <summary>
        /// Replaces the current error object with the validation result instead of adding to it.
        /// </summary>
        protected override void _SetzeAktuelleFehlermeldungenFuer(Dsvr element)
        {
            this.AktuelleFehlermeldungen = new DsvrPruefung().Pruefe(element);
        }
    }
}
