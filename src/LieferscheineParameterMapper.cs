/*
 * Reads the print settings of one print order and turns the first returned row into a
 * LieferscheineParameter. ErstelleFuer checks the server parameters, then runs the query defined
 * in _DefiniereGenerierteSqlStatements with the client and order key. It returns null when no row
 * comes back. ErzeugeDatenObjektAus maps a row, and _AktualisiereDatenobjektAus splits its field
 * list text into FeldListe.
 */
namespace ElvoNex.Datenzugriff
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using GlobaleDefinitionen;

    public class LieferscheineParameterMapper : DatenMapper<LieferscheineParameter> , ILieferscheineParameterMapper
    {
        private string _SqlSelectParameterFuerEinenAuftrag;

        protected override void _DefiniereGenerierteSqlStatements()
        {
            // The LEFT JOINs keep the order row even when no matching dsvr or dale row exists. In
            // that case dale_sortierung falls back to 1 through ISNULL, while the other dale
            // columns and Feldliste come back as NULL.
            _SqlSelectParameterFuerEinenAuftrag = 
                @"
SELECT dauf_jobnr,
       ISNULL(dale_sortierung, 1) AS dale_sortierung,
       dale_seitenumbruch,
       dale_kopie,
       dsvr_feldliste AS Feldliste
FROM dbo.dauf
LEFT JOIN dbo.dsvr ON dsvr_mandant = dauf_mandant AND dsvr_key_dsvr = dauf_key_dsvr
LEFT JOIN dbo.dale ON dale_mandant = dauf_mandant AND dale_key_dauf = dauf_key_dauf
WHERE dauf_mandant = @Mandant
AND dauf_key_dauf = @KeyDauf
";
        }

        public LieferscheineParameter ErstelleFuer(ServerParameter serverParameter, int druckAuftragsNummer)
        {
            _PruefeServerParameter(serverParameter);
            // _ErstelleFuer and ErzeugeDatenObjektAus read the _ServerParameter field, not the
            // argument.
            return _ErstelleFuer(druckAuftragsNummer);
        }

        private LieferscheineParameter _ErstelleFuer(int druckAuftragsNummer)
        {
            var parameters = new IDataParameter[]
                             {
                                 Abfragen.ErzeugeParameter("@Mandant", _ServerParameter.Mandant), 
                                 Abfragen.ErzeugeParameter("@KeyDauf", druckAuftragsNummer)
                             };

            var liste = _FuehreSqlStatementAus(_ServerParameter, parameters, _SqlSelectParameterFuerEinenAuftrag);
            
            if (liste == null || !liste.Any())
            {
                return null;
            }

            // Only the first row is returned when the query yields several.
            return liste.First();
        }

        public override LieferscheineParameter ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            return new LieferscheineParameter
                       {
                           JobNr = _ErmittleWert<int>(datensatz, "dauf_jobnr"),
                           Kopie = _ErmittleWert<bool>(datensatz, "dale_kopie"),
                           Seitenumbruch = _ErmittleWert<bool>(datensatz, "dale_seitenumbruch"),
                           Sortierung = _ErmittleWert<byte>(datensatz, "dale_sortierung"),
                           FeldListeAlsString = _ErmittleWert<string>(datensatz, "Feldliste"),
                           Sprache = _ServerParameter.Sprache,
                           Status = ElementStatus.Unveraendert
                       };
        }

        protected override LieferscheineParameter _AktualisiereDatenobjektAus(IDataRecord datensatz, LieferscheineParameter element)
        {
            // Example: " a, ,b" splits into " a", " " and "b". The blank part is dropped and the
            // rest are trimmed to "a" and "b". Null text gives an empty list, and so does empty
            // text, because its single empty part is filtered out.
            if (element.FeldListeAlsString == null)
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

        protected override void _PruefeSchluesselFelder(LieferscheineParameter element)
        {
            throw new NotImplementedException();
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(LieferscheineParameter element)
        {
            throw new NotImplementedException();
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(LieferscheineParameter element)
        {
            throw new NotImplementedException();
        }
    }
}
