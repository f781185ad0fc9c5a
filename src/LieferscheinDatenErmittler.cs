/*
 * Loads delivery-note rows for one job and folds them into a list in which rows with the same
 * article, branches and grouping keys share one entry. Execute binds the client and job number to
 * a statement supplied by the caller and passes it to the base class's execution helper. Each row
 * the reader yields becomes an object holding a single size, which _FuegeLieferscheinDatenHinzu
 * then merges into the list. An entry collects at most 23 sizes, and further sizes open a
 * continuation entry. After every merge, an entry's quantities are recomputed from its sizes.
 */
namespace ElvoNex.Datenzugriff
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;

    using GlobaleDefinitionen;
    using GlobaleDefinitionen.Extensions;

    public class LieferscheinDatenErmittler : DatenMapper<LieferscheinDaten> , ILieferscheinDatenErmittler
    {
        /// <summary>
        /// Upper bound on sizes per entry. Once an entry holds this many, the next row with the
        /// same keys starts a new entry marked IstFortsetzung instead of growing it.
        /// </summary>
        private const int _AnzahlDerGroessenProLieferschein = 23;

        public LieferscheinErgebnis Execute(ServerParameter serverParameter, LieferscheineParameter parameter, string sqlStatement)
        {
            var parameters = new IDataParameter[]
                             {
                                 Abfragen.ErzeugeParameter("@Mandant", serverParameter.Mandant),
                                 Abfragen.ErzeugeParameter("@JobNr", parameter.JobNr)
                             };
            var datenliste = _FuehreSqlStatementAus(serverParameter, parameters, sqlStatement);

            if (datenliste == null)
            {
                datenliste = new ObservableCollection<LieferscheinDaten>();
            }

            var result = new LieferscheinErgebnis();
            result.Buchungsfehler = new FehlerObjekt();
            result.Daten = datenliste;

            return result;
        }

        protected override void _LiesDatenInListeAus(IDataReader reader, IList<LieferscheinDaten> ergebnisliste)
        {
            // Rows are merged in reader order, so the statement's ordering decides which sizes
            // land in the first entry and which spill into continuation entries.
            while (reader.Read())
            {
                _FuegeLieferscheinDatenHinzu(reader, ergebnisliste);
            }
        }

        /// <summary>
        /// Example with matching keys: rows with PosRef 1, 2 and 1 and Menge 2, 4 and 3 give one
        /// entry with sizes PosRef 1 (Menge 5) and PosRef 2 (Menge 4), and entry Menge 9. With 30
        /// distinct PosRef values, the first 23 fill one entry. The other 7 go to a second entry
        /// flagged IstFortsetzung, since later rows skip the full entry and find the continuation,
        /// which matches the same keys.
        /// </summary>
        private void _FuegeLieferscheinDatenHinzu(IDataRecord reader, IList<LieferscheinDaten> ergebnisliste)
        {
            var neuerLieferschein = this.ErzeugeUndAktualisiereDatenObjektAus(reader);
            var existierendeLieferscheine = _ErmittleExistierendeLieferscheine(ergebnisliste, neuerLieferschein);

            if (existierendeLieferscheine == null || !existierendeLieferscheine.Any())
            {
                ergebnisliste.Add(neuerLieferschein);
                return;
            }

            // The first matching entry that still has room receives the size, and full entries are
            // skipped.
            var lieferschein = existierendeLieferscheine.FirstOrDefault(x => x.Groessen.Count < _AnzahlDerGroessenProLieferschein);
            if (lieferschein == null)
            {
                neuerLieferschein.IstFortsetzung = true;
                ergebnisliste.Add(neuerLieferschein);
                return;
            }

            // ErzeugeDatenObjektAus always puts exactly one size, built from this row, into
            // Groessen.
            var groesse = neuerLieferschein.Groessen.First();
            // Sizes are matched by PosRef alone. A new position is appended, while a repeated one
            // adds its quantities to the size already there.
            var existierendeGroesse = lieferschein.Groessen.FirstOrDefault(x => x.PosRef == groesse.PosRef);
            if (existierendeGroesse == null)
            {
                lieferschein.Groessen.Add(groesse);
            }
            else
            {
                // Menge and MengeOffen are both summed.
                existierendeGroesse.Menge += groesse.Menge;
                existierendeGroesse.MengeOffen += groesse.MengeOffen;
            }

            // Totals are rebuilt from all sizes rather than incremented, so they always equal the
            // sum over Groessen.
            lieferschein.Menge = lieferschein.Groessen.Sum(x => x.Menge);
            lieferschein.MengeOffen = lieferschein.Groessen.Sum(x => x.MengeOffen);
        }

        /// <summary>
        /// All of LsArtikel, both branch numbers, KeyAgru and KeyAaus must match. Buchungsdatum,
        /// prices and user are not compared, so a merged entry keeps those values from its first
        /// row.
        /// </summary>
        private List<LieferscheinDaten> _ErmittleExistierendeLieferscheine(IEnumerable<LieferscheinDaten> ergebnisliste, LieferscheinDaten neuerLieferschein)
        {
            return ergebnisliste.Where(
                x =>
                x.LsArtikel.Equals(neuerLieferschein.LsArtikel)
                && x.AnFiliFili.Equals(neuerLieferschein.AnFiliFili)
                && x.VonFiliFili.Equals(neuerLieferschein.VonFiliFili)
                && x.KeyAgru.Equals(neuerLieferschein.KeyAgru)
                && x.KeyAaus.Equals(neuerLieferschein.KeyAaus)).ToList();
        }

        /// <summary>
        /// Menge, MengeOffen and both prices are read into the entry and again into its single
        /// size. The columns lief_lief, anFiliFili and vonFiliFili are read as decimal and cast to
        /// int, which drops any fractional part.
        /// </summary>
        public override LieferscheinDaten ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            return new LieferscheinDaten()
                       {
                           KeyAgru = _ErmittleWert<int>(datensatz, "agru_key_agru"),
                           KeyAaus = _ErmittleWert<byte>(datensatz, "aaus_key_aaus"),
                           Herstellernummer = (int)_ErmittleWert<decimal>(datensatz, "lief_lief"),
                           Hersteller = _ErmittleWert<string>(datensatz, "lief_kurz"),
                           HerstellerAnr = _ErmittleWert<string>(datensatz, "aaus_lianr"),
                           Artikelnummer = _ErmittleWert<string>(datensatz, "agru_anr"),
                           Modell = _ErmittleWert<string>(datensatz, "agru_libez"),
                           LsArtikel = _ErmittleWert<string>(datensatz, "lsbp_ls_artikel"),
                           Lagerplatz = _ErmittleWert<string>(datensatz, "aaus_lagerplatz"),
                           Buchungsdatum = _ErmittleWert<DateTime>(datensatz, "bkor_budat"),
                           AnFiliFili = (int)_ErmittleWert<decimal>(datensatz, "anFiliFili"),
                           AnFiliKurz = _ErmittleWert<string>(datensatz, "anFiliKurz"),
                           VonFiliFili = (int)_ErmittleWert<decimal>(datensatz, "vonFiliFili"),
                           VonFiliKurz = _ErmittleWert<string>(datensatz, "vonFiliKurz"),
                           Menge = _ErmittleWert<int>(datensatz, "lsbp_menge"),
                           MengeOffen = _ErmittleWert<int>(datensatz, "lsbp_menge_offen"),
                           VkSollChargeBrutto = _ErmittleWert<decimal>(datensatz, "bkor_vk_soll_charge_brutto"),
                           VkAktBrutto = _ErmittleWert<decimal>(datensatz, "bkor_vk_akt_brutto"),
                           BildName = _ErmittleWert<string>(datensatz, "aaus_bild_name"),
                           Benutzer = _ErmittleWert<string>(datensatz, "benu_login"),
                           Groessen = _TrageGroessenEinAus(datensatz),
                           Art = _ErstelleArtObjektAus(datensatz)
                       };
        }

        /// <summary>
        /// A new ArtObjektErsteller is made for every row and receives Abfragen through
        /// Initialisiere before ErstelleAus is called.
        /// </summary>
        private ART _ErstelleArtObjektAus(IDataRecord datensatz)
        {
            var erzeuger = new ArtObjektErsteller();
            erzeuger.Initialisiere(Abfragen);
            return erzeuger.ErstelleAus(datensatz);
        }

        /// <summary>
        /// For an object built from one row, this sets Menge and MengeOffen to that row's own
        /// values, since Groessen holds only that one size.
        /// </summary>
        protected override LieferscheinDaten _AktualisiereDatenobjektAus(IDataRecord datensatz, LieferscheinDaten element)
        {
            element.Menge = element.Groessen.Sum(x => x.Menge);
            element.MengeOffen = element.Groessen.Sum(x => x.MengeOffen);
            return element;
        }

        /// <summary>
        /// Bezeichnung and Groesse are both filled from the same column, grps_druck.
        /// </summary>
        private List<DruckGroesseInfo> _TrageGroessenEinAus(IDataRecord datensatz)
        {
            return new List<DruckGroesseInfo>
                       {
                           new DruckGroesseInfo
                               {
                                   PosRef = _ErmittleWert<byte>(datensatz, "grps_pos_ref"),
                                   Bezeichnung = _ErmittleWert<string>(datensatz, "grps_druck"),
                                   Groesse = _ErmittleWert<string>(datensatz, "grps_druck"),
                                   Menge = _ErmittleWert<int>(datensatz, "lsbp_menge"),
                                   MengeOffen = _ErmittleWert<int>(datensatz, "lsbp_menge_offen"),
                                   VkSollChargeBrutto = _ErmittleWert<decimal>(datensatz, "bkor_vk_soll_charge_brutto"),
                                   VkAktBrutto = _ErmittleWert<decimal>(datensatz, "bkor_vk_akt_brutto")
                               }
                       };
        }

        /// <summary>
        /// Nothing is defined here, because the statement arrives through Execute.
        /// </summary>
        protected override void _DefiniereGenerierteSqlStatements()
        {
        }

        protected override void _PruefeSchluesselFelder(LieferscheinDaten element)
        {
            throw new NotImplementedException();
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(LieferscheinDaten element)
        {
            throw new NotImplementedException();
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(LieferscheinDaten element)
        {
            throw new NotImplementedException();
        }
    }
}
