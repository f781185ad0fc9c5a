/*
 * Label data is tested along two paths: with a select statement completed by hand, and with the
 * statement the data collector uses itself. Label print parameters are built from a job number,
 * and the tests check what happens when a job has no settings or does not exist. Helpers build a
 * one-row DataTable reader already positioned on its row. ArtObjektErsteller turns that row into
 * an article, which lets tests check which column wins for an article property and how dates up to
 * 1900 are handled.
 */
using System;
using System.Data;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Etikettendaten und Etiketten-Druckparameter (Jobs 12, 13).
    /// </summary>
    public class EtikettenTests : ErsatzTest
    {
        /// <summary>
        /// Both Execute tests share these parameters for job 1.
        /// </summary>
        private readonly EtikettenParameter _Parameter = new EtikettenParameter { JobNr = 1, Sprache = "de", Sortierungsliste = "19,35" };

        [Fact]
        public void Etikettendaten_ExecuteMitStatement()
        {
            var ermittler = new EtikettenDatenErmittler(new AbfragenAusfuehrer(_Datenbank));
            // The field list, join and order placeholders are filled in by hand. ORDER BY anr DESC
            // puts A-101 first. The two barcode columns are replaced by string literals, so their
            // values are fixed.
            var statement = ermittler.LiesSelectStatement()
                                     .Replace("<<PlatzhalterFeldListe>>", ", agru_anr, agru_libez, aaus_farbe, aaus_eigenschaft1, aaus_war_eing_dat")
                                     .Replace("<<PlatzhalterJoin>>", string.Empty)
                                     .Replace("<<PlatzhalterOrderBy>>", "ORDER BY anr DESC, pos_ref")
                                     .Replace(" barDaten, code25int,", " 'BAR-0815' AS barDaten, 'C25-4711' AS code25int,");

            var ergebnis = ermittler.Execute(_Sp, _Parameter, statement);

            Assert.False(ergebnis.Buchungsfehler.HatFehler);
            Assert.Equal(new[] { "A-101 40 City", "A-100 38 Zentrale", "A-100 39 Zentrale" }, ergebnis.Daten.Select(x => x.Anr + " " + x.Groesse + " " + x.Fili_Kurz));
            // Daten[1] is the first A-100 row, size 38.
            var etikett = ergebnis.Daten[1];
            Assert.Equal(new object[] { 5001, 89.95m, 99.95m, (decimal?)47.60m, "4711", "L-100", "R1-01" },
                         new object[] { etikett.Matchcode, etikett.Vk_akt, etikett.Vk_mond, etikett.EBrutto, etikett.Lief_lief, etikett.Bestellnummer, etikett.Lagerplatz });
            Assert.Equal(new[] { "BAR-0815", "C25-4711" }, new[] { etikett.BarDaten, etikett.Code25int });
            Assert.Equal(new[] { "A-100", "Wanderstiefel Alpin", "braun", "Nubukleder", new DateTime(2026, 11, 2).ToShortDateString() },
                         new[] { etikett.Art.ArtikelNr, etikett.Art.Modell, etikett.Art.Farbe, etikett.Art.Eigenschaft1, etikett.Art.LetzterWareneingang });
        }

        [Fact]
        public void Etikettendaten_ExecuteUeberDieProzedur()
        {
            var ermittler = new EtikettenDatenErmittler();
            // The collector is wired with InitialisiereAusfuehrer. Execute without a statement
            // returns rows ordered by article and position.
            ermittler.InitialisiereAusfuehrer(_Datenbank);

            var ergebnis = ermittler.Execute(_Sp, _Parameter);

            Assert.Equal(new[] { "A-100 1 38", "A-100 2 39", "A-101 3 40" }, ergebnis.Daten.Select(x => x.Anr + " " + x.Pos_ref + " " + x.Groesse));
            Assert.Equal(new DateTime(2026, 11, 20).ToShortDateString(), ergebnis.Daten[2].LetzterWareneingang);
            // Null parameters throw ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => ermittler.Execute(_Sp, null));
        }

        [Fact]
        public void EtikettenParameter_ErstelleFuer()
        {
            var parameter = _Mapper<EtikettenParameterMapper>().ErstelleFuer(_Sp, 1);

            // Job 1 has settings: sorting "35,19", two blank labels and a field list of three
            // entries.
            Assert.Equal(new object[] { 1, "35,19", 2, "de" }, new object[] { parameter.JobNr, parameter.Sortierungsliste, parameter.AnzahlLeereEtiketten, parameter.Sprache });
            Assert.Equal(new[] { "anr", "groesse", "vk_akt" }, parameter.FeldListe);
        }

        [Fact]
        public void EtikettenParameter_OhneEinstellungenUndUnbekannterAuftrag()
        {
            var mapper = _Mapper<EtikettenParameterMapper>();

            // Job 3 has no settings, so it gets the sorting "19,35" and an empty field list.
            // Unknown job 99 returns null.
            var parameter = mapper.ErstelleFuer(_Sp, 3);

            Assert.Equal("19,35", parameter.Sortierungsliste);
            Assert.Empty(parameter.FeldListe);
            Assert.Null(mapper.ErstelleFuer(_Sp, 99));
        }

        private static IDataReader _Datensatz(params (string Name, object Wert)[] felder)
        {
            var tabelle = new DataTable();
            foreach (var feld in felder)
            {
                // The column type is taken from each value, so no value may be null.
                tabelle.Columns.Add(feld.Name, feld.Wert.GetType());
            }

            tabelle.Rows.Add(felder.Select(x => x.Wert).ToArray());
            var reader = tabelle.CreateDataReader();
            // Read moves to the only row, so ErstelleAus can read the fields directly.
            reader.Read();
            return reader;
        }

        private static ART _ErstelleArt(params (string Name, object Wert)[] felder)
        {
            var ersteller = new ArtObjektErsteller();
            // The executor gets no database, and these tests rely only on what is read from the
            // record.
            ersteller.Initialisiere(new AbfragenAusfuehrer(null));
            return ersteller.ErstelleAus(_Datensatz(felder));
        }

        [Fact]
        public void ArtObjekt_EigenschaftenNehmenDenErstenNichtLeerenWert()
        {
            // The attr_ column wins over aaus_eigenschaft and the plain name. The whitespace in
            // attr_matr_bez counts as empty, so aaus_eigenschaft2 is used.
            var ausAttribut = _ErstelleArt(("attr_farb_bez", "Nachtblau"), ("aaus_eigenschaft1", "Blau"), ("farb_bez", "blau"),
                                           ("attr_matr_bez", " "), ("aaus_eigenschaft2", "Glattleder"), ("matr_bez", "Leder"));
            // An empty attr_farb_bez and missing aaus columns fall through to farb_bez and
            // matr_bez.
            var ausBezeichnung = _ErstelleArt(("attr_farb_bez", ""), ("farb_bez", "blau"), ("matr_bez", "Leder"));

            Assert.Equal(new[] { "Nachtblau", "Glattleder" }, new[] { ausAttribut.Eigenschaft1, ausAttribut.Eigenschaft2 });
            Assert.Equal(new[] { "blau", "Leder" }, new[] { ausBezeichnung.Eigenschaft1, ausBezeichnung.Eigenschaft2 });
        }

        [Fact]
        public void ArtObjekt_DatumBis1900IstLeer()
        {
            // 1 Jan 1900 gives an empty string, while 2 Jan 1900 is formatted, so the empty range
            // includes the first day of 1900. A missing delivery-date column also gives an empty
            // string.
            var art = _ErstelleArt(("aaus_war_eing_dat", new DateTime(1900, 1, 1)), ("agru_editdat", new DateTime(1900, 1, 2)));

            Assert.Equal(string.Empty, art.LetzterWareneingang);
            Assert.Equal(new DateTime(1900, 1, 2).ToShortDateString(), art.ZuletztGeaendert);
            Assert.Equal(string.Empty, art.Liefertermin);
        }

        [Fact]
        public void ArtObjekt_OhneInitialisierungWirft()
        {
            // Without Initialisiere, ErstelleAus throws NullReferenceException with a message
            // saying the creator is not initialised.
            var ausnahme = Assert.Throws<NullReferenceException>(() => new ArtObjektErsteller().ErstelleAus(_Datensatz(("agru_anr", "A-100"))));

            Assert.Contains("nicht initialisiert", ausnahme.Message);
        }
    }
}
