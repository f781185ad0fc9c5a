/*
 * Reads Etikettendaten rows for one job and turns each result row into an Etikettendaten object.
 * Execute checks its arguments, builds the five SQL parameters, opens a reader for the SQL text it
 * is handed, fills a list from it and wraps the list in an EtikettenErgebnis with an empty error
 * object. The template returned by LiesSelectStatement runs the stored procedure into a table
 * variable, then selects fixed columns and leaves placeholder tokens for extra fields, joins and
 * ordering. Execute runs whatever text it receives, so any substitution of those tokens happens
 * before the call. Both constructors fill Feldliste and JoinListe, which are public and can be
 * replaced afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public class EtikettenDatenErmittler : SpAusfuehrerMitErgebnis<Etikettendaten, EtikettenParameter, EtikettenErgebnis>,
                                           IEtikettenDatenErmittler
    {
        /// <summary>
        /// The procedure result is captured with INSERT ... EXEC into a variable of table type
        /// EtikettenTabelleTyp, so it can be joined to agru and aaus on data_mandant, data_key_agru
        /// and data_key_aaus and extended through the placeholder tokens. The parameter names here
        /// must match those produced by _ErzeugeParameter.
        /// </summary>
        protected const string _EtikettenSelect = @"
DECLARE @EtikettenTabelle EtikettenTabelleTyp

INSERT INTO @EtikettenTabelle EXEC dbo.SR_Etiketten_IPOS @Mandant, @JobNr, @Sprache, @Sortierung, @Filiale

SELECT anr, fili, fili_kurz, matchcode, KeyAgru, ausfuehrung, groesse, groesse_us, groesse_uk, groesse_eu, pos_ref, vk_akt, vk_akt_fili, vk_akt_fili2, vk_mond, vk_mond_fili, vk_mond_fili2, barDaten, code25int,
	   fremdEan, Mand_kurz, vk_soll, vk_soll_fili, vk_soll_fili2, vk_redu, vk_redu_fili, vk_redu_fili2, hauswaer, filiwaer, filiwaer2, waer2, vk_akt_EUR, KontrNr, Bestellnummer,
	   Warengruppe, WarengruppenBez, Saison, Saisonbez, Bild, editdat, ett.lief_lief, lief_kurzbez, Farbe, Farbbez, Handelsmarke, HandelsmarkeBez, Groessengang, Zugabetext,
	   EkNetto, EBrutto, Lagerplatz, LagerNum, Matr, Matrbez, Absatz, Absatzbez, Sohle, Sohlebez, Form, Formbez, Futter, Futterbez, Weite, Weitebez, Farbe_Id, Farbe_Eas, Farbe_Bez,
	   Model, LetzterWE, KeyKund, data_mandant, data_key_agru, data_key_aaus, data_pos_ref, KundenEtikett, vedes_lieferantenanr
    <<PlatzhalterFeldListe>>
 FROM @EtikettenTabelle as ett
 LEFT JOIN dbo.agru WITH (NOLOCK) ON agru_mandant = data_mandant AND agru_key_agru = data_key_agru
 LEFT JOIN dbo.aaus WITH (NOLOCK) ON aaus_mandant = data_mandant AND aaus_key_agru = data_key_agru AND aaus_key_aaus = data_key_aaus
 <<PlatzhalterJoin>>
 <<PlatzhalterOrderBy>>
";

        /// <summary>
        /// Filled with the two table names the template already joins, agru and aaus.
        /// </summary>
        public IList<string> JoinListe { get; set; }
        /// <summary>
        /// Holds the output column names of the template's fixed select list, without data_mandant,
        /// data_key_agru, data_key_aaus and data_pos_ref, and with lief_lief written without its
        /// ett alias.
        /// </summary>
        public IList<string> Feldliste { get; set; }

        /// <summary>
        /// Both constructors end in _InitialisiereListen, so Feldliste and JoinListe are set as
        /// soon as construction finishes.
        /// </summary>
        public EtikettenDatenErmittler()
        {
            _InitialisiereListen();
        }

        /// <summary>
        /// The executor goes to the base constructor; the parameterless constructor calls the base
        /// without one.
        /// </summary>
        public EtikettenDatenErmittler(IAbfragenAusfuehrer abfragenAusfuehrer)
            : base(abfragenAusfuehrer)
        {
            _InitialisiereListen();
        }

        /// <summary>
        /// Creates new list instances on every call, so each instance owns its own lists and a
        /// change to one does not reach another.
        /// </summary>
        private void _InitialisiereListen()
        {
            Feldliste = new List<string>
                        {
                            "anr", "fili", "fili_kurz", "matchcode", "KeyAgru", "ausfuehrung", "groesse", "groesse_us", "groesse_uk", "groesse_eu", "pos_ref", "vk_akt", "vk_akt_fili", "vk_akt_fili2", "vk_mond", "vk_mond_fili", "vk_mond_fili2",
                            "barDaten", "code25int", "fremdEan", "Mand_kurz", "vk_soll", "vk_soll_fili", "vk_soll_fili2", "vk_redu", "vk_redu_fili", "vk_redu_fili2", "hauswaer", "filiwaer", "filiwaer2", "waer2", "vk_akt_EUR", "KontrNr", "Bestellnummer",
                            "Warengruppe", "WarengruppenBez", "Saison", "Saisonbez", "Bild", "editdat", "lief_lief", "lief_kurzbez", "Farbe", "Farbbez", "Handelsmarke", "HandelsmarkeBez", "Groessengang", "Zugabetext", "EkNetto", "EBrutto",
                            "Lagerplatz", "LagerNum", "Matr", "Matrbez", "Absatz", "Absatzbez", "Sohle", "Sohlebez", "Form", "Formbez", "Futter", "Futterbez", "Weite", "Weitebez", "Farbe_Id", "Farbe_Eas", "Farbe_Bez", "Model", "LetzterWE", "KeyKund",
                            "KundenEtikett", "vedes_lieferantenanr"
                        };

            JoinListe = new List<string>
                        {
                            "agru", "aaus"
                        };
        }

        #region Implementation of IEtikettenDatenErmittler

        /// <summary>
        /// sqlStatement is run as CommandType.Text rather than through the procedure name set in
        /// _SetzeSpAufruf, so the text the caller passes is what reaches the server.
        /// </summary>
        public EtikettenErgebnis Execute(ServerParameter serverParameter, EtikettenParameter etikettenParameter, string sqlStatement)
        {
            // Checking comes first, because the parameter building below dereferences both
            // serverParameter and etikettenParameter.
            _PruefeParameter(serverParameter, etikettenParameter);

            var parameterListe = _ErzeugeParameter(serverParameter, etikettenParameter);

            IList<Etikettendaten> etikettendatenListe = new List<Etikettendaten>();

            // The using block disposes the reader even when reading a row throws, and all rows are
            // read before the result object is built.
            using (var reader = _Abfrage.ErstelleReader(serverParameter,
                                                        sqlStatement,
                                                        parameterListe,
                                                        CommandType.Text))
            {
                _LiesDatenInListeAus(reader, etikettendatenListe);

                reader.Close();
            }

            // Same shape as _ErzeugeRueckgabewert: a new FehlerObjekt and the filled list, which
            // is empty when the query returns no rows.
            return new EtikettenErgebnis
                   {
                       Buchungsfehler = new FehlerObjekt(),
                       Daten = etikettendatenListe
                   };
        }

        #endregion

        /// <summary>
        /// Returns the raw template with its Platzhalter tokens still in place.
        /// </summary>
        public string LiesSelectStatement()
        {
            return _EtikettenSelect;
        }

        #region Overrides of SpAusfuehrerMitErgebnis<Etikettendaten,EtikettenParameter,EtikettenErgebnis>

        /// <summary>
        /// Names the same procedure that the template calls with INSERT ... EXEC.
        /// </summary>
        protected override void _SetzeSpAufruf()
        {
            _SpAufruf = "dbo.SR_Etiketten_IPOS";
        }

        protected override IDataParameter[] _ErzeugeParameter(ServerParameter serverParameter,
                                                              EtikettenParameter etikettenParameter)
        {
            return new[]
                   {
                       _Abfrage.ErzeugeParameter("@Mandant", serverParameter.Mandant),
                       _Abfrage.ErzeugeParameter("@JobNr", etikettenParameter.JobNr),
                       _Abfrage.ErzeugeParameter("@Sprache", etikettenParameter.Sprache),
                       _Abfrage.ErzeugeParameter("@Sortierung", etikettenParameter.Sortierungsliste),
                       _Abfrage.ErzeugeParameter("@Filiale", null)
                   };
        }

        protected override EtikettenErgebnis _ErzeugeRueckgabewert(IList<Etikettendaten> liste)
        {
            return new EtikettenErgebnis
                   {
                       Buchungsfehler = new FehlerObjekt(),
                       Daten = liste
                   };
        }

        /// <summary>
        /// letzterWE is read first and later formatted with ToShortDateString, which follows the
        /// current culture's short date pattern, so the text in LetzterWareneingang depends on the
        /// thread culture.
        /// </summary>
        protected override Etikettendaten _ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            var letzterWe = _ErmittleWert<DateTime>(datensatz, "letzterWE");

            // Several columns change type or target on the way. fili and LagerNum (int), Saison
            // (byte) and lief_lief (decimal) become strings, and KontrNr fills EgalisierungsNr.
            // Farbbez goes to Farbe_Bez while the column Farbe_Bez goes to Farb_Bez. EkNetto and
            // EBrutto are read as nullable decimals while the other prices are not. Art is built
            // from the same record.
            return new Etikettendaten
                   {
                       Anr = _ErmittleWert<string>(datensatz, "anr"),
                       Fili = _ErmittleWert<int>(datensatz, "fili").ToString(),
                       Fili_Kurz = _ErmittleWert<string>(datensatz, "fili_kurz"),
                       Matchcode = _ErmittleWert<int>(datensatz, "matchcode"),
                       KeyAgru = _ErmittleWert<int>(datensatz, "KeyAgru"),
                       Ausfuehrung = _ErmittleWert<byte>(datensatz, "ausfuehrung"),
                       Groesse = _ErmittleWert<string>(datensatz, "groesse"),
                       Groesse_US = _ErmittleWert<string>(datensatz, "groesse_us"),
                       Groesse_UK = _ErmittleWert<string>(datensatz, "groesse_uk"),
                       Groesse_EU = _ErmittleWert<string>(datensatz, "groesse_eu"),
                       Pos_ref = _ErmittleWert<byte>(datensatz, "pos_ref"),
                       Vk_akt = _ErmittleWert<decimal>(datensatz, "vk_akt"),
                       Vk_akt_fili = _ErmittleWert<decimal>(datensatz, "vk_akt_fili"),
                       Vk_akt_fili2 = _ErmittleWert<decimal>(datensatz, "vk_akt_fili2"),
                       Vk_mond = _ErmittleWert<decimal>(datensatz, "vk_mond"),
                       Vk_mond_fili = _ErmittleWert<decimal>(datensatz, "vk_mond_fili"),
                       Vk_mond_fili2 = _ErmittleWert<decimal>(datensatz, "vk_mond_fili2"),
                       BarDaten = _ErmittleWert<string>(datensatz, "barDaten"),
                       Code25int = _ErmittleWert<string>(datensatz, "code25int"),
                       FremdEan = _ErmittleWert<string>(datensatz, "fremdEan"),
                       Mand_kurz = _ErmittleWert<string>(datensatz, "Mand_kurz"),
                       Vk_soll = _ErmittleWert<decimal>(datensatz, "vk_soll"),
                       Vk_soll_fili = _ErmittleWert<decimal>(datensatz, "vk_soll_fili"),
                       Vk_soll_fili2 = _ErmittleWert<decimal>(datensatz, "vk_soll_fili2"),
                       Vk_redu = _ErmittleWert<decimal>(datensatz, "vk_redu"),
                       Vk_redu_fili = _ErmittleWert<decimal>(datensatz, "vk_redu_fili"),
                       Vk_redu_fili2 = _ErmittleWert<decimal>(datensatz, "vk_redu_fili2"),
                       Hauswaer = _ErmittleWert<string>(datensatz, "hauswaer"),
                       Filiwaer = _ErmittleWert<string>(datensatz, "filiwaer"),
                       Filiwaer2 = _ErmittleWert<string>(datensatz, "filiwaer2"),
                       Waer2 = _ErmittleWert<string>(datensatz, "waer2"),
                       Vk_akt_EUR = _ErmittleWert<decimal>(datensatz, "vk_akt_EUR"),
                       EgalisierungsNr = _ErmittleWert<int>(datensatz, "KontrNr"),
                       Bestellnummer = _ErmittleWert<string>(datensatz, "Bestellnummer"),
                       Warengruppe = _ErmittleWert<string>(datensatz, "Warengruppe"),
                       Warengruppen_Bez = _ErmittleWert<string>(datensatz, "WarengruppenBez"),
                       Saison = _ErmittleWert<byte>(datensatz, "Saison").ToString(),
                       SaisonBez = _ErmittleWert<string>(datensatz, "Saisonbez"),
                       Bild = _ErmittleWert<string>(datensatz, "Bild"),
                       Editdat = _ErmittleWert<DateTime>(datensatz, "editdat"),
                       Lief_Kurz = _ErmittleWert<string>(datensatz, "lief_kurzbez"),
                       Lief_lief = _ErmittleWert<decimal>(datensatz, "lief_lief").ToString(),
                       Farbe = _ErmittleWert<string>(datensatz, "Farbe"),
                       Farbe_Bez = _ErmittleWert<string>(datensatz, "Farbbez"),
                       Handelsmarke = _ErmittleWert<string>(datensatz, "Handelsmarke"),
                       Handelsmarke_Bez = _ErmittleWert<string>(datensatz, "HandelsmarkeBez"),
                       Groessengang = _ErmittleWert<string>(datensatz, "Groessengang"),
                       Zugabetext = _ErmittleWert<string>(datensatz, "Zugabetext"),
                       EkNetto = _ErmittleWert<decimal?>(datensatz, "EkNetto"),
                       EBrutto = _ErmittleWert<decimal?>(datensatz, "EBrutto"),
                       Lagerplatz = _ErmittleWert<string>(datensatz, "Lagerplatz"),
                       LagerNum = _ErmittleWert<int>(datensatz, "LagerNum").ToString(),
                       Matr = _ErmittleWert<string>(datensatz, "Matr"),
                       Matr_Bez = _ErmittleWert<string>(datensatz, "Matrbez"),
                       Absatz = _ErmittleWert<string>(datensatz, "Absatz"),
                       Absatz_Bez = _ErmittleWert<string>(datensatz, "Absatzbez"),
                       Sohle = _ErmittleWert<string>(datensatz, "Sohle"),
                       Sohle_Bez = _ErmittleWert<string>(datensatz, "Sohlebez"),
                       Form = _ErmittleWert<string>(datensatz, "Form"),
                       Form_Bez = _ErmittleWert<string>(datensatz, "Formbez"),
                       Futter = _ErmittleWert<string>(datensatz, "Futter"),
                       Futter_Bez = _ErmittleWert<string>(datensatz, "Futterbez"),
                       Weite = _ErmittleWert<string>(datensatz, "Weite"),
                       Weite_Bez = _ErmittleWert<string>(datensatz, "Weitebez"),
                       Farb_Id = _ErmittleWert<string>(datensatz, "Farbe_Id"),
                       Farb_Eas = _ErmittleWert<string>(datensatz, "Farbe_Eas"),
                       Farb_Bez = _ErmittleWert<string>(datensatz, "Farbe_Bez"),
                       Model = _ErmittleWert<string>(datensatz, "Model"),
                       LetzterWareneingang = letzterWe.ToShortDateString(),
                       KeyKund = _ErmittleWert<int>(datensatz, "KeyKund"),
                       Art = _ErstelleArtObjektAus(datensatz)
                   };
        }

        /// <summary>
        /// A new ArtObjektErsteller is created for every record and is given the query executor
        /// through Initialisiere before ErstelleAus reads the row.
        /// </summary>
        private ART _ErstelleArtObjektAus(IDataRecord datensatz)
        {
            var artErsteller = new ArtObjektErsteller();
            artErsteller.Initialisiere(_Abfrage);

            return artErsteller.ErstelleAus(datensatz);
        }

        #endregion
    }
}
