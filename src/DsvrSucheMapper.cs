/*
 * Searches printer definitions in dbo.dsvr for one tenant and returns key, computer name, report
 * name and alias. Both search methods derive the printer type from the grouping level: Beleg
 * selects DsvrTyp2Defs.Drucker, and every other level selects DsvrTyp2Defs.BelegDrucker. One
 * method runs a fixed statement with bound parameters; the other builds filter criteria and passes
 * them, with a select that has no WHERE clause, to _HoleAlleFuerFilter. Deleting, saving and key
 * checks throw NotSupportedException.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Collections.Generic;
using System;
using System.Linq;

using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace ElvoNex.Datenzugriff
{
    public class DsvrSucheMapper : DatenMapper<DsvrSuche>, IDsvrSucheMapper
    {
        
        /// <summary>
        /// Matches the computer either by its name or by its alias in dbo.dsvb, returns only
        /// definitions not set to direct print, and sorts by computer, then report.
        /// </summary>
        private const string _SqlSelectSuche = @"
SELECT dsvr_key_dsvr, dsvr_rechnername, dsvr_reportname, dsvb_alias
FROM dbo.dsvr left join dbo.dsvb on dsvb.dsvb_rechnername = dsvr_rechnername
WHERE dsvr_mandant = @Mandant 
  AND dsvr_reportname LIKE @ReportName
  AND (dsvr_rechnername = @Rechnername OR dsvb_alias = @Rechnername)
  AND dsvr_typ = @DsvrTyp
  AND dsvr_direktdruck = 0
ORDER BY dsvr_rechnername, dsvr_reportname";

        private String _ErmittleSqlSelectAlleStatement()
        {
            return @"SELECT dsvr_key_dsvr, dsvr_rechnername, dsvr_reportname FROM dbo.dsvr";
        }

        public ObservableCollection<DsvrSuche> HoleSuchergebnisFuerTyp(ServerParameter serverParameter, String suchText, Int32 maximaleAnzahlTreffer, GruppierungsebeneTyp gruppierungsebeneTyp, String filter)
        {
            _PruefeServerParameter(serverParameter);
            _Initialisiere();

            String[] teile = suchText.Split(new String[] { "@@@" }, StringSplitOptions.None);
            if (teile.Length == 1)
            {
                _ErweitereAktuelleFehlermeldungenUm("Fehlerhafter Suchtext");
                return new ObservableCollection<DsvrSuche>();
            }

            // DruckerTyp muss vom BelegTyp abgeleitetwerden
            var druckerTyp = (gruppierungsebeneTyp == GruppierungsebeneTyp.Beleg) 
                                ? (int)DsvrTyp2Defs.Drucker
                                : (int)DsvrTyp2Defs.BelegDrucker;


            IDataParameter[] parameter = new IDataParameter[]
            {
                Abfragen.ErzeugeParameter("@Mandant", serverParameter.Mandant)
                ,Abfragen.ErzeugeParameter("@ReportName", teile[0].ErsetzeSuchplatzhalter())
                ,Abfragen.ErzeugeParameter("@Rechnername", teile[1])
                ,Abfragen.ErzeugeParameter("@DsvrTyp", druckerTyp)
            };
            return _FuehreSqlStatementAus(serverParameter, parameter, _SqlSelectSuche);
        }

        /// <summary>
        /// Matches any of the given layouts through an IN criterion on dsvr_reportname.
        /// </summary>
        public ObservableCollection<DsvrSuche> HoleSuchergebnisFuerTyp(ServerParameter serverParameter, String rechnerName, IList<String> druckLayouts, GruppierungsebeneTyp gruppierungsebeneTyp)
        {
            _PruefeServerParameter(serverParameter);
            _Initialisiere();

            // An empty layout list returns an empty result with an error instead of running a
            // query.
            if (!druckLayouts.Any())
            {
                _ErweitereAktuelleFehlermeldungenUm("Keine DruckLayouts angegeben");
                return new ObservableCollection<DsvrSuche>();
            }
            var druckerTyp = (gruppierungsebeneTyp == GruppierungsebeneTyp.Beleg) 
                                ? (int)DsvrTyp2Defs.Drucker
                                : (int)DsvrTyp2Defs.BelegDrucker;


            var platzhalter = new List<Filterkriterium>()
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Gleich, Operator.Gleich, "dsvr_mandant", serverParameter.Mandant)
                , Filterkriterium.FilterkriteriumFuer(Filtertyp.Gleich, Operator.SelectIn, "dsvr_reportname", druckLayouts.ToArray())
                , Filterkriterium.FilterkriteriumFuer(Filtertyp.Gleich, Operator.Gleich, "dsvr_rechnername", rechnerName)
                , Filterkriterium.FilterkriteriumFuer(Filtertyp.Gleich, Operator.Gleich, "dsvr_typ", druckerTyp)
            };

            // The select has no WHERE clause, so the tenant condition comes only from the criteria
            // list.
            return _HoleAlleFuerFilter(serverParameter, platzhalter, _ErmittleSqlSelectAlleStatement());
        }

        #region Underlying methods and attributes
        public override DsvrSuche ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            return new DsvrSuche
            {
                dsvr_key_dsvr = _ErmittleWert<Int32>(datensatz, "dsvr_key_dsvr"),
                dsvr_rechnername = _ErmittleWert<String>(datensatz, "dsvr_rechnername")
                , dsvr_reportname = _ErmittleWert<String>(datensatz, "dsvr_reportname")
                , dsvb_alias = _ErmittleWert<String>(datensatz, "dsvb_alias")
            };
        }

        protected override void _DefiniereGenerierteSqlStatements()
        {
           
        }
        /// <summary>
        /// Search results are read-only: the key check, delete and save overrides all throw
        /// NotSupportedException.
        /// </summary>
        protected override void _PruefeSchluesselFelder(DsvrSuche element)
        {
            throw new NotSupportedException();
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(DsvrSuche element)
        {
            throw new NotSupportedException();
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(DsvrSuche element)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
