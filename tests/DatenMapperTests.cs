/*
 * Tests run the generic mapper base against a substitute database that each test gets fresh with
 * the sample data. A shared helper takes every entity mapper through the same cycle: insert, read
 * back, change, save again, check the short list, then delete. Counts are compared with the count
 * taken before the insert. Further tests cover saving a list, the choice between insert and update
 * by element status, a refused save, invalid keys, filter criteria with placeholders, filtered
 * deletion and a failed query. Expected counts such as 2 or 4 are the sample rows present at the
 * start of each test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Speichern, Ändern, Lesen und Löschen über den Basismapper (Jobs 1-5, 9, 10).
    /// </summary>
    public class DatenMapperTests : ErsatzTest
    {
        /// <summary>
        /// Speichert ein neues Element, liest es, ändert und speichert es, prüft Kurzliste und
        /// Löschen.
        /// </summary>
        private void _SpeichereAendereLoesche<T>(DatenMapper<T> mapper, T neu, Func<T, bool> istNeu, Action<T> aendere, Func<T, object> geaendert)
        {
            // This helper sets up the mapper with InitialisiereMapper on the database, while the
            // other tests use _Mapper. anzahl holds the starting row count so that every later
            // check is relative to the sample data.
            mapper.InitialisiereMapper(_Datenbank);
            var anzahl = mapper.HoleAlle(_Sp).Count;

            mapper.Speichere(_Sp, neu);
            // Single throws unless exactly one row matches, so istNeu must match only the new
            // element and no sample row. The element read back is saved a second time, which takes
            // the update path for an element that came from the database.
            var gelesen = mapper.HoleAlle(_Sp).Single(istNeu);
            aendere(gelesen);
            mapper.Speichere(_Sp, gelesen);

            // A fresh HoleAlle is compared only on the field that aendere changed, so the update
            // must have reached the table.
            Assert.Equal(geaendert(gelesen), geaendert(mapper.HoleAlle(_Sp).Single(istNeu)));
            // The short list must grow by exactly one as well, which shows that it covers the same
            // rows as HoleAlle.
            Assert.Equal(anzahl + 1, mapper.HoleKurzliste(_Sp).Count);

            // The delete uses the element read back from the database. Afterwards the count must
            // be back at anzahl and no row may match istNeu.
            mapper.Loesche(_Sp, gelesen);
            Assert.Equal(anzahl, mapper.HoleAlle(_Sp).Count);
            Assert.DoesNotContain(mapper.HoleAlle(_Sp), x => istNeu(x));
        }

        [Fact]
        public void Daee_SpeichernAendernLoeschen()
        {
            // Each case passes the new element, a predicate on its key values, a change to one
            // field and a getter for that field.
            _SpeichereAendereLoesche(new DaeeMapper(),
                new Daee { daee_key_dauf = 2, daee_mandant = 1, daee_sortierung = "19", daee_start_etikett = 1, daee_editdat = new DateTime(2026, 12, 1) },
                x => x.daee_key_dauf == 2, x => x.daee_sortierung = "35,19", x => x.daee_sortierung);
        }

        [Fact]
        public void Dale_SpeichernAendernLoeschen()
        {
            _SpeichereAendereLoesche(new DaleMapper(),
                new Dale { dale_key_dauf = 1, dale_mandant = 1, dale_sortierung = 1, dale_kopie = true },
                x => x.dale_key_dauf == 1, x => x.dale_seitenumbruch = true, x => x.dale_seitenumbruch);
        }

        [Fact]
        public void Dauf_SpeichernAendernLoeschen()
        {
            _SpeichereAendereLoesche(new DaufMapper(),
                new Dauf { dauf_key_dauf = 4, dauf_mandant = 1, dauf_key_dsvr = 1, dauf_jobnr = 1, dauf_editor = 2, dauf_anlagedatum = new DateTime(2026, 12, 11) },
                x => x.dauf_key_dauf == 4, x => x.dauf_fehler = "Papierstau", x => x.dauf_fehler);
        }

        [Fact]
        public void Deti_SpeichernAendernLoeschen()
        {
            _SpeichereAendereLoesche(new DetiMapper(),
                new Deti { deti_mandant = 1, deti_jobnr = 1, deti_key_agru = 102, deti_key_aaus = 1, deti_key_fili = 1, deti_pos_ref = 5, deti_buchart = 1, deti_vk_ab = new DateTime(2026, 12, 1), deti_menge = 2, deti_redu = 19.95m },
                x => x.deti_key_agru == 102 && x.deti_jobnr == 1, x => x.deti_menge = 7, x => x.deti_menge);
        }

        [Fact]
        public void Djob_SpeichernAendernLoeschen()
        {
            _SpeichereAendereLoesche(new DjobMapper(),
                new Djob { djob_mandant = 1, djob_jobnr = 10, djob_userid = 1, djob_ettyp = "STANDARD", djob_druck_typ = 1, djob_status = 1 },
                x => x.djob_jobnr == 10, x => x.djob_drdatum = new DateTime(2026, 12, 12, 10, 30, 0), x => x.djob_drdatum);
        }

        [Fact]
        public void Dsvb_SpeichernAendernLoeschen()
        {
            _SpeichereAendereLoesche(new DsvbMapper(),
                new Dsvb { dsvb_rechnername = "LAGER03", dsvb_alias = "Lager", dsvb_mandant = 1 },
                x => x.dsvb_rechnername == "LAGER03", x => x.dsvb_alias = "Lager hinten", x => x.dsvb_alias);
        }

        [Fact]
        public void Dsvr_SpeichernAendernLoeschen()
        {
            _SpeichereAendereLoesche(new DsvrMapper(),
                new Dsvr { dsvr_key_dsvr = 5, dsvr_mandant = 1, dsvr_rechnername = "LAGER03", dsvr_reportname = "Etikett_Standard", dsvr_typ = 1 },
                x => x.dsvr_key_dsvr == 5, x => x.dsvr_feldliste = "anr", x => x.dsvr_feldliste);
        }

        [Fact]
        public void SpeichereListe_SpeichertJedesElement()
        {
            // _Mapper connects the mapper through its Abfragen executor rather than through
            // InitialisiereMapper.
            var mapper = _Mapper<DsvbMapper>();

            mapper.SpeichereListe(_Sp, new[]
            {
                new Dsvb { dsvb_rechnername = "LAGER03", dsvb_alias = "Lager", dsvb_mandant = 1 },
                new Dsvb { dsvb_rechnername = "LAGER04", dsvb_alias = "Rampe", dsvb_mandant = 1 }
            });

            // The two sample rows plus two saved elements give 4, so both list elements must have
            // been written.
            Assert.Equal(4, mapper.HoleAlle(_Sp).Count);
        }

        [Fact]
        public void Speichere_NeuesElementWirdEingefuegtGelesenesAktualisiert()
        {
            var mapper = _Mapper<DsvbMapper>();

            // Nicht aus der Datenbank gelesen: das Update trifft keine Zeile, es wird nichts eingefügt.
            mapper.Speichere(_Sp, new Dsvb { dsvb_rechnername = "LAGER03", dsvb_alias = "Lager", dsvb_mandant = 1, Status = ElementStatus.Verbunden });
            // The count stays at the two sample rows.
            Assert.Equal(2, mapper.HoleAlle(_Sp).Count);

            // Status Nichts für einen vorhandenen Schlüssel: das Insert scheitert am Schlüssel.
            Assert.ThrowsAny<Exception>(() => mapper.Speichere(_Sp, new Dsvb { dsvb_rechnername = "KASSE01", dsvb_alias = "Neu", dsvb_mandant = 1 }));

            // With status Geladen the same key KASSE01 is updated instead of inserted, so the
            // alias changes and no key conflict occurs.
            mapper.Speichere(_Sp, new Dsvb { dsvb_rechnername = "KASSE01", dsvb_alias = "Kasse hinten", dsvb_mandant = 1, Status = ElementStatus.Geladen });
            Assert.Equal("Kasse hinten", mapper.HoleAlle(_Sp).Single(x => x.dsvb_rechnername == "KASSE01").dsvb_alias);
        }

        [Fact]
        public void Speichere_AbgelehnteSpeicherungSchreibtNichts()
        {
            var mapper = _Mapper<DaufMapper>();

            // This Dauf has neither dauf_key_dsvr nor dauf_jobnr. Two messages are expected, and
            // the row must not be written.
            mapper.Speichere(_Sp, new Dauf { dauf_key_dauf = 9, dauf_mandant = 1 });

            Assert.True(mapper.AktuelleFehlermeldungen.HatFehler);
            Assert.Equal(2, mapper.AktuelleFehlermeldungen.Meldungen.Count);
            Assert.DoesNotContain(mapper.HoleAlle(_Sp), x => x.dauf_key_dauf == 9);

            mapper.Speichere(_Sp, new Dauf { dauf_key_dauf = 9, dauf_mandant = 1, dauf_key_dsvr = 1, dauf_jobnr = 1 });
            // HatFehler is false after the complete element is saved, so AktuelleFehlermeldungen
            // reflects only the latest save.
            Assert.False(mapper.AktuelleFehlermeldungen.HatFehler);
            Assert.Contains(mapper.HoleAlle(_Sp), x => x.dauf_key_dauf == 9);
        }

        [Fact]
        public void SchluesselFelder_UngueltigerSchluesselWirft()
        {
            var dsvb = _Mapper<DsvbMapper>();
            var deti = _Mapper<DetiMapper>();

            // A key made only of whitespace is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => dsvb.Speichere(_Sp, new Dsvb { dsvb_rechnername = " ", dsvb_alias = "Lager", dsvb_mandant = 1 }));
            // A delete with incomplete key fields throws before anything is removed.
            Assert.Throws<ArgumentException>(() => deti.Loesche(_Sp, new Deti { deti_mandant = 1, deti_key_aaus = 1, deti_pos_ref = 1 }));
            Assert.Throws<ArgumentNullException>(() => dsvb.HoleAlle(null));
            // None of the three rejected calls changed the table, so the two sample rows remain.
            Assert.Equal(2, dsvb.HoleAlle(_Sp).Count);
        }

        [Fact]
        public void Filter_GleichUndSelectInWerdenMitAndAngehaengt()
        {
            var mapper = _Mapper<DaufMapper>();

            // In the sample data only job key 1 has dauf_status 0.
            var offene = mapper.HoleAlleFuerFilter(_Sp, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Gleich, Operator.Gleich, "dauf_status", 0)
            });
            // SelectIn takes an array, and both criteria are joined with AND. Of keys 1 and 3,
            // only key 3 also has dauf_anlageEditor 2.
            var auswahl = mapper.HoleAlleFuerFilterListenVerarbeitung(_Sp, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Gleich, Operator.SelectIn, "dauf_key_dauf", new[] { 1, 3 }),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Gleich, Operator.Gleich, "dauf_anlageEditor", 2)
            });

            Assert.Equal(new[] { 1 }, offene.Select(x => x.dauf_key_dauf));
            Assert.Equal(new[] { 3 }, auswahl.Select(x => x.dauf_key_dauf));
        }

        [Fact]
        public void Filter_PlatzhalterWirdErsetztOderEntfernt()
        {
            // This mapper's statement carries a filter placeholder that the criteria replace.
            var mapper = _Mapper<DruckjobsEtikettenDatenMapper>();

            var gefiltert = mapper.HoleAlleFuerFilter(_Sp, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Gleich, Operator.Gleich, "deti_jobnr", 3)
            });

            // Job number 3 leaves only the entry with article group 102.
            Assert.Equal(new[] { 102 }, gefiltert.Select(x => x.KeyAgru));
            // An empty criteria list returns all 4 rows, the same as HoleAlle, so the unused
            // placeholder must not restrict the query.
            Assert.Equal(4, mapper.HoleAlleFuerFilter(_Sp, new List<Filterkriterium>()).Count);
            Assert.Equal(4, mapper.HoleAlle(_Sp).Count);
        }

        [Fact]
        public void LoescheFuerFilter_LoeschtNurDieGefiltertenZeilenDesMandanten()
        {
            var mapper = _Mapper<DsvbMapper>();

            // Only KASSE01 is removed, and BUERO02 of the same mandant remains.
            mapper.LoescheFuerFilter(_Sp, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Gleich, Operator.Gleich, "dsvb_rechnername", "KASSE01")
            });
            Assert.Equal(new[] { "BUERO02" }, mapper.HoleAlle(_Sp).Select(x => x.dsvb_rechnername));

            // An empty criteria list deletes every row of the mandant.
            mapper.LoescheFuerFilter(_Sp, new List<Filterkriterium>());
            Assert.Empty(mapper.HoleAlle(_Sp));
        }

        [Fact]
        public void FehlgeschlageneAbfrage_LiefertNullUndMeldung()
        {
            var mapper = _Mapper<DsvbMapper>();
            // Dropping the table makes the next query fail. HoleAlle then returns null instead of
            // throwing and records exactly one message that starts with the mapper name.
            _Wert("DROP TABLE dsvb");

            Assert.Null(mapper.HoleAlle(_Sp));
            Assert.Contains("DsvbMapper: Abfrage fehlgeschlagen", mapper.AktuelleFehlermeldungen.Meldungen.Single());
        }
    }
}
