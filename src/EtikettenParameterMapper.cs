/*
 * Loads the EtikettenParameter for one dauf row. ErstelleFuer checks the server parameters, then
 * queries that row by client and key together with its optional dsvr and daee rows, and returns
 * the first mapped row or null. ErzeugeDatenObjektAus fills the job number, sorting, raw field
 * list, language and count of empty labels. _AktualisiereDatenobjektAus turns the raw field list
 * into a list of names. Both helpers read the inherited _ServerParameter field rather than the
 * argument given to ErstelleFuer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public class EtikettenParameterMapper : DatenMapper<EtikettenParameter>, IEtikettenParameterMapper
    {
        /// <summary>
        /// These two criterion codes together form the default sorting used when no sort string is
        /// stored.
        /// </summary>
        private const int _SortierkriterienFuerArtikelnr = 19;
        private const int _SortierkriterienFuerGroesse = 35;
        private string _SqlSelectParameterFuerEinenAuftrag;

        #region Overrides of DatenMapper<EtikettenParameter>

        protected override void _DefiniereGenerierteSqlStatements()
        {
            // Both joins are LEFT joins, so a dauf row without dsvr or daee rows still yields a
            // result, with nulls in those columns. ISNULL turns a missing sort string into an
            // empty one.
            _SqlSelectParameterFuerEinenAuftrag =
                @"
SELECT dauf_jobnr,
       ISNULL(daee_sortierung, '') AS daee_sortierung, daee_start_etikett,
       dsvr_feldliste AS Feldliste
 FROM dbo.dauf WITH (NOLOCK)
 LEFT JOIN dbo.dsvr WITH (NOLOCK) ON dsvr_mandant = dauf_mandant AND dsvr_key_dsvr = dauf_key_dsvr
 LEFT JOIN dbo.daee WITH (NOLOCK) ON daee_mandant = dauf_mandant AND daee_key_dauf = dauf_key_dauf
 WHERE dauf_mandant = @Mandant
   AND dauf_key_dauf = @KeyDauf";
        }

        public EtikettenParameter ErstelleFuer(ServerParameter serverParameter, int druckAuftragsNummer)
        {
            _PruefeServerParameter(serverParameter);

            return _ErstelleFuer(druckAuftragsNummer);
        }

        private EtikettenParameter _ErstelleFuer(int druckAuftragsNummer)
        {
            var parameterListe = new[]
                                 {
                                     Abfragen.ErzeugeParameter("@Mandant", _ServerParameter.Mandant),
                                     Abfragen.ErzeugeParameter("@KeyDauf", druckAuftragsNummer)
                                 };

            var ergebnismenge = _FuehreSqlStatementAus(_ServerParameter, parameterListe, _SqlSelectParameterFuerEinenAuftrag);

            // No matching row gives null rather than an exception; if there are several rows, only
            // the first is used.
            if(null == ergebnismenge || !ergebnismenge.Any())
            {
                return null;
            }

            return ergebnismenge.First();
        }

        /// <summary>
        /// AnzahlLeereEtiketten is the start label minus one: start 1 gives 0 and start 5 gives 4,
        /// while a stored 0 gives -1. Sprache comes from the server parameters, not from the
        /// database.
        /// </summary>
        public override EtikettenParameter ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            return new EtikettenParameter
                   {
                       JobNr = _ErmittleWert<int>(datensatz, "dauf_jobnr"),
                       Sortierungsliste = _ErmittleDieSortierung(datensatz),
                       FeldListeAlsString = _ErmittleWert<string>(datensatz, "Feldliste"),
                       Sprache = _ServerParameter.Sprache,
                       Status = ElementStatus.Nichts,
                       AnzahlLeereEtiketten = _ErmittleWert<byte>(datensatz, "daee_start_etikett") - 1
                   };
        }

        /// <summary>
        /// Falls back to "19,35", built from the two constants, when the stored string is null,
        /// empty or whitespace only.
        /// </summary>
        private string _ErmittleDieSortierung(IDataRecord datensatz)
        {
            var sortierungAlsString = _ErmittleWert<string>(datensatz, "daee_sortierung");

            if(string.IsNullOrWhiteSpace(sortierungAlsString))
            {
                return string.Format("{0},{1}", _SortierkriterienFuerArtikelnr, _SortierkriterienFuerGroesse);
            }

            return sortierungAlsString;
        }

        /// <summary>
        /// Splitting drops empty or whitespace-only pieces and then trims the rest, so " a, ,b "
        /// becomes ["a", "b"]. A null string gives an empty list, so FeldListe is set after this
        /// runs.
        /// </summary>
        protected override EtikettenParameter _AktualisiereDatenobjektAus(IDataRecord datensatz,
                                                                          EtikettenParameter element)
        {
            if(null == element.FeldListeAlsString)
            {
                element.FeldListe = new List<string>();
            }
            else
            {
                element.FeldListe = element.FeldListeAlsString.Split(',')
                                           .Where(x => !string.IsNullOrWhiteSpace(x))
                                           .Select(x => x.Trim())
                                           .ToList();
            }

            return element;
        }

        /// <summary>
        /// No key fields are checked for this type.
        /// </summary>
        protected override void _PruefeSchluesselFelder(EtikettenParameter element)
        {
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(EtikettenParameter element)
        {
            throw new NotImplementedException();
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(EtikettenParameter element)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
