/*
 * Delivery notes are assembled by LieferscheinDatenErmittler from the rows a statement returns.
 * The tests use the database's own statement and statements built from synthetic rows. _Zeilen
 * builds those rows with a recursive counter from 1 to 30. The tests check how rows are grouped:
 * the same article and destination branch add up per size, other combinations form separate notes,
 * and a long size list goes on in a continuation. Further tests check building the delivery note
 * parameters from a job number.
 */
using System.Linq;
using ElvoNex.Datenzugriff;
using SqlServerErsatz;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Lieferscheindaten und Lieferschein-Druckparameter (Jobs 14, 15).
    /// </summary>
    public class LieferscheinTests : ErsatzTest
    {
        /// <summary>
        /// Je Teil (Anzahl, Artikel, An-Filiale, Größe als Ausdruck über i) eine Zeile für i = 1..Anzahl,
        /// sortiert nach i und Teil.
        /// </summary>
        private static string _Zeilen(params (int Anzahl, string Artikel, int AnFiliale, string Groesse)[] teile)
        {
            // Each part gives rows i = 1..Anzahl. The Groesse expression becomes both the position
            // and the print text, so "i" gives a new size per row and "1" repeats size G1. Every
            // row has quantity 2 and open quantity 1. The @Mandant and @JobNr conditions only hold
            // when mandant 1 and job 2 are bound.
            var selects = teile.Select((t, teil) => string.Format(
                @"SELECT '{0}' AS lsbp_ls_artikel, {1} AS anFiliFili, 10 AS vonFiliFili, 100 AS agru_key_agru, 1 AS aaus_key_aaus,
                         {2} AS grps_pos_ref, 'G' || {2} AS grps_druck, 2 AS lsbp_menge, 1 AS lsbp_menge_offen, i AS nr, {3} AS teil
                    FROM n WHERE i <= {4} AND @Mandant = 1 AND @JobNr = 2", t.Artikel, t.AnFiliale, t.Groesse, teil, t.Anzahl));
            // i stops at 30, so Anzahl above 30 is capped. ORDER BY nr, teil interleaves the parts
            // row by row.
            return "WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 30) "
                   + string.Join(" UNION ALL ", selects) + " ORDER BY nr, teil";
        }

        private LieferscheinErgebnis _Execute(string statement)
        {
            var ermittler = new LieferscheinDatenErmittler();
            ermittler.InitialisiereMapper(_Datenbank);
            // Job 2 matches the @JobNr condition in the generated statements.
            return ermittler.Execute(_Sp, new LieferscheineParameter { JobNr = 2 }, statement);
        }

        [Fact]
        public void Lieferscheindaten_Execute()
        {
            var ergebnis = _Execute(ErsatzDatenbank.LieferscheinStatement);

            Assert.False(ergebnis.Buchungsfehler.HatFehler);
            Assert.Equal(new[] { "A-100 38:3 39:1 4/4", "A-101 40:4 4/3" },
                         ergebnis.Daten.Select(x => x.LsArtikel + " " + string.Concat(x.Groessen.Select(g => g.Groesse + ":" + g.Menge + " ")) + x.Menge + "/" + x.MengeOffen));
            var lieferschein = ergebnis.Daten[0];
            Assert.Equal(new object[] { "Zentrale", 10, "City", 20, 4711, "anna", "Wanderstiefel Alpin" },
                         new object[] { lieferschein.VonFiliKurz, lieferschein.VonFiliFili, lieferschein.AnFiliKurz, lieferschein.AnFiliFili, lieferschein.Herstellernummer, lieferschein.Benutzer, lieferschein.Art.Modell });
        }

        [Fact]
        public void Lieferscheindaten_GleicheGroesseAddiertAndererArtikelOderFilialeNeuerLieferschein()
        {
            // In row order, A/20 rows 1, 2 and 3 are interleaved with B and A/30. A/20 still ends
            // up as one note: G1 comes from three rows (6), G2 and G3 from one row each, giving 10
            // from five rows.
            var ergebnis = _Execute(_Zeilen((3, "A", 20, "i"), (1, "B", 20, "1"), (1, "A", 30, "1"), (2, "A", 20, "1")));

            Assert.Equal(new[] { "A 20 3 G1:6 G2:2 G3:2 10", "B 20 1 G1:2 2", "A 30 1 G1:2 2" },
                         ergebnis.Daten.Select(x => string.Format("{0} {1} {2} {3}{4}", x.LsArtikel, x.AnFiliFili, x.Groessen.Count,
                                                                  string.Concat(x.Groessen.Select(g => g.Groesse + ":" + g.Menge + " ")), x.Menge)));
            // G1 has 3 open from three rows, and the whole note has 5 open from five rows.
            Assert.Equal(new[] { 3, 5 }, new[] { ergebnis.Daten[0].Groessen[0].MengeOffen, ergebnis.Daten[0].MengeOffen });
        }

        [Fact]
        public void Lieferscheindaten_Die24GroesseBeginntEineFortsetzung()
        {
            // 25 distinct sizes of 2 each: the first note holds 23 sizes (46) and the continuation
            // holds 2 sizes (4).
            var ergebnis = _Execute(_Zeilen((25, "A", 20, "i")));

            Assert.Equal(new[] { "23 False 46", "2 True 4" }, ergebnis.Daten.Select(x => x.Groessen.Count + " " + x.IstFortsetzung + " " + x.Menge));
            // Anzahl 0 gives no rows and therefore no notes.
            Assert.Empty(_Execute(_Zeilen((0, "A", 20, "i"))).Daten);
        }

        [Fact]
        public void LieferscheineParameter_ErstelleFuer()
        {
            // Job 2 has sorting 2, a copy, no page break and an empty field list.
            var parameter = _Mapper<LieferscheineParameterMapper>().ErstelleFuer(_Sp, 2);

            Assert.Equal(new object[] { 2, (byte)2, true, false, "de" },
                         new object[] { parameter.JobNr, parameter.Sortierung, parameter.Kopie, parameter.Seitenumbruch, parameter.Sprache });
            Assert.Empty(parameter.FeldListe);
        }

        [Fact]
        public void LieferscheineParameter_OhneEinstellungenUndUnbekannterAuftrag()
        {
            var mapper = _Mapper<LieferscheineParameterMapper>();

            // Job 1 gets sorting 1 with no copy and no page break, and keeps the field list anr,
            // groesse, vk_akt. Unknown job 99 returns null.
            var parameter = mapper.ErstelleFuer(_Sp, 1);

            Assert.Equal(new object[] { (byte)1, false, false }, new object[] { parameter.Sortierung, parameter.Kopie, parameter.Seitenumbruch });
            Assert.Equal(new[] { "anr", "groesse", "vk_akt" }, parameter.FeldListe);
            Assert.Null(mapper.ErstelleFuer(_Sp, 99));
        }
    }
}
