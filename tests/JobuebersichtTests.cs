/*
 * These tests cover the job overview mappers. They check a print job's label entries with a status
 * change and deletion, the check for open print orders, the job list with its texts and counts,
 * setting job status, deleting jobs, report assignments that can only be deleted when
 * unreferenced, the distinct printer list, and the search by text or by layout list. _Filter
 * builds a list holding one equality criterion, and every test starts from the sample data.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Etiketteneinträge, Jobübersicht, Reportzuordnungen und ihre Suche (Jobs 7, 8, 10, 11).
    /// </summary>
    public class JobuebersichtTests : ErsatzTest
    {
        private static List<Filterkriterium> _Filter(string feld, object wert)
        {
            return new List<Filterkriterium> { Filterkriterium.FilterkriteriumFuer(Filtertyp.Gleich, Operator.Gleich, feld, wert) };
        }

        [Fact]
        public void EtikettenDaten_ListeStatusaenderungUndLoeschen()
        {
            var mapper = _Mapper<DruckjobsEtikettenDatenMapper>();

            // Job 1 has three entries in the sample data.
            var eintraege = mapper.HoleAlleFuerFilter(_Sp, _Filter("deti_jobnr", 1));
            var eintrag = eintraege.Single(x => x.KeyAgru == 101);
            Assert.Equal(3, eintraege.Count);
            // An entry combines label-row data with the article, branch, manufacturer and job
            // label type.
            Assert.Equal(new object[] { "A-101", "Laufschuh Sprint", "40", "City", "Schuhwerk", "STANDARD", 49.95m, 3m },
                         new object[] { eintrag.Artikelnummer, eintrag.Modell, eintrag.Druckgroesse, eintrag.Filiale, eintrag.Hersteller, eintrag.DjobEttyp, eintrag.VkRedu, eintrag.Menge });

            // The change is saved through the combined entry mapper and checked through
            // DetiMapper, so the save must reach the label table.
            eintrag.DetiStatus = 0;
            mapper.Speichere(_Sp, eintrag);
            Assert.Equal(0, _Mapper<DetiMapper>().ErmittleAnzahlDetis(_Sp, 1, 0));

            // Deleting the entry with PosRef 1 leaves positions 2 and 3. PosRef is a byte, hence
            // the byte array.
            mapper.Loesche(_Sp, eintraege.Single(x => x.PosRef == 1));
            Assert.Equal(new byte[] { 2, 3 }, mapper.HoleAlleFuerFilter(_Sp, _Filter("deti_jobnr", 1)).Select(x => x.PosRef).OrderBy(x => x));
        }

        [Fact]
        public void EtikettenDaten_PruefeOffeneDruckjobs()
        {
            var mapper = _Mapper<DruckjobsEtikettenDatenMapper>();

            // Job 1 still has open print orders, so exactly one message key comes back. Job 2 has
            // none.
            Assert.Equal("EtikettKannNichtGelöschtWerden_EsGibtNochOffeneDruckaufträge", mapper.PruefeOffeneDruckjobs(_Sp, 1).Meldungen.Single());
            Assert.False(mapper.PruefeOffeneDruckjobs(_Sp, 2).HatFehler);
        }

        [Fact]
        public void Druckjobs_HoleAlleFuerFilter()
        {
            var mapper = _Mapper<DruckjobsMapper>();

            var jobs = mapper.HoleAlleFuerFilter(_Sp, new List<Filterkriterium>(), 1, 2);

            Assert.True(jobs.IstErfolgreich);
            // Each line shows job number, type text, status text, articles/count/open, created
            // orders, user, branch and Kasse. Jobs come in descending number order, and jobs 1 and
            // 2 have an empty Kasse value.
            Assert.Equal(new[] { "3 Etikett Abgeschlossen 1/1/0 0 bernd 20 Kasse 3", "2 Lieferschein Neu 2/8/8 0 anna 10 Kasse ", "1 Etikett Neu 2/6/3 1 anna 10 Kasse " },
                         jobs.Wert.Select(j => string.Format("{0} {1} {2} {3}/{4:0}/{5:0} {6} {7} {8} Kasse {9}", j.DjobNr, j.DjobDruckTypText, j.DjobStatusText,
                                                             j.DjobAnzahlArtikel, j.DjobAnzahl, j.DjobAnzahlOffen, j.DjobAnzahlErstellterAuftraege, j.DjobBenutzer, j.DjobFiliFili, j.DjobKasse)));

            // Filtering on djob_userid 2 leaves only job 3, the job of user bernd.
            var gefiltert = mapper.HoleAlleFuerFilter(_Sp, _Filter("djob_userid", 2), 1, 2);
            Assert.Equal(new[] { 3 }, gefiltert.Wert.Select(x => x.DjobNr));
        }

        [Fact]
        public void Druckjobs_HoleAlleFuerFilterOhneArgumenteSchlaegtFehl()
        {
            var mapper = _Mapper<DruckjobsMapper>();

            // Missing server parameters or a missing filter list give an unsuccessful result
            // instead of an exception.
            Assert.False(mapper.HoleAlleFuerFilter(null, new List<Filterkriterium>(), 1, 2).IstErfolgreich);
            Assert.False(mapper.HoleAlleFuerFilter(_Sp, null, 1, 2).IstErfolgreich);
        }

        [Fact]
        public void Druckjobs_SetzeDruckjobStatus()
        {
            var mapper = _Mapper<DruckjobsMapper>();

            Assert.True(mapper.SetzeDruckjobStatus(_Sp, new List<int> { 1 }, 2).IstErfolgreich);
            Assert.Equal((byte?)2, _Mapper<DjobMapper>().HoleAlle(_Sp).Single(x => x.djob_jobnr == 1).djob_status);
            // An unknown job number gives an unsuccessful result.
            Assert.False(mapper.SetzeDruckjobStatus(_Sp, new List<int> { 99 }, 2).IstErfolgreich);
        }

        [Fact]
        public void Druckjobs_LoescheDruckjobs()
        {
            var mapper = _Mapper<DruckjobsMapper>();

            Assert.True(mapper.LoescheDruckjobs(_Sp, new List<int> { 1, 3 }).IstErfolgreich);
            Assert.Equal(new[] { 2 }, _Mapper<DjobMapper>().HoleAlle(_Sp).Select(x => x.djob_jobnr));
            // An empty job list is not a success.
            Assert.False(mapper.LoescheDruckjobs(_Sp, new List<int>()).IstErfolgreich);
        }

        [Fact]
        public void Dsvr_LoescheWennNichtInDruckauftragReferenziert()
        {
            var mapper = _Mapper<DsvrMapper>();

            // Report assignment 1 is still referenced by a print order, so nothing is deleted and
            // 0 is returned. Assignment 4 is not referenced, so 1 is returned and keys 1 to 3
            // remain.
            Assert.Equal(0, mapper.LoescheWennNichtInDruckauftragReferenziert(_Sp, 1));
            Assert.Equal(1, mapper.LoescheWennNichtInDruckauftragReferenziert(_Sp, 4));
            Assert.Equal(new[] { 1, 2, 3 }, mapper.HoleAlle(_Sp).Select(x => x.dsvr_key_dsvr).OrderBy(x => x));
        }

        [Fact]
        public void Dsvr_HoleDruckerListeDistinct()
        {
            var drucker = _Mapper<DsvrMapper>().HoleDruckerListeDistinct(_Sp);

            // Several assignments can share a machine, and the distinct list has one entry per
            // machine name.
            Assert.Equal(new[] { "BUERO02", "KASSE01" }, drucker.Select(x => x.dsvr_rechnername).OrderBy(x => x));
        }

        [Fact]
        public void DsvrSuche_HoleSuchergebnisFuerTypMitSuchtext()
        {
            var mapper = _Mapper<DsvrSucheMapper>();

            // The search text is split at "@@@" into a report name pattern with * and ? wildcards
            // and a machine name or alias. "Kasse vorne" matches the alias of KASSE01.
            var ueberAlias = mapper.HoleSuchergebnisFuerTyp(_Sp, "Etikett*@@@Kasse vorne", 10, GruppierungsebeneTyp.Beleg, "").Single();
            Assert.Equal(new object[] { 1, "KASSE01", "Kasse vorne" }, new object[] { ueberAlias.dsvr_key_dsvr, ueberAlias.dsvr_rechnername, ueberAlias.dsvb_alias });
            Assert.Equal(new[] { 3 }, mapper.HoleSuchergebnisFuerTyp(_Sp, "Etikett_St?ndard@@@BUERO02", 10, GruppierungsebeneTyp.Beleg, "").Select(x => x.dsvr_key_dsvr));
            // With grouping level Artikel, * together with KASSE01 finds only assignment 2.
            Assert.Equal(new[] { 2 }, mapper.HoleSuchergebnisFuerTyp(_Sp, "*@@@KASSE01", 10, GruppierungsebeneTyp.Artikel, "").Select(x => x.dsvr_key_dsvr));

            // Text without "@@@" gives an empty result and the message "Fehlerhafter Suchtext".
            Assert.Empty(mapper.HoleSuchergebnisFuerTyp(_Sp, "Etikett*", 10, GruppierungsebeneTyp.Beleg, ""));
            Assert.Equal("Fehlerhafter Suchtext", mapper.AktuelleFehlermeldungen.Meldungen.Single());
        }

        [Fact]
        public void DsvrSuche_HoleSuchergebnisFuerTypMitDruckLayouts()
        {
            var mapper = _Mapper<DsvrSucheMapper>();

            // The list overload takes the machine name and the allowed layouts, and BUERO02
            // matches assignments 3 and 4.
            var treffer = mapper.HoleSuchergebnisFuerTyp(_Sp, "BUERO02", new List<string> { "Etikett_Standard", "Etikett_Klein", "Lieferschein_A4" }, GruppierungsebeneTyp.Beleg);
            Assert.Equal(new[] { 3, 4 }, treffer.Select(x => x.dsvr_key_dsvr).OrderBy(x => x));
            // An alias finds nothing in this overload.
            Assert.Empty(mapper.HoleSuchergebnisFuerTyp(_Sp, "Kasse vorne", new List<string> { "Etikett_Standard" }, GruppierungsebeneTyp.Beleg));

            // An empty layout list gives an empty result and the message "Keine DruckLayouts
            // angegeben".
            Assert.Empty(mapper.HoleSuchergebnisFuerTyp(_Sp, "BUERO02", new List<string>(), GruppierungsebeneTyp.Beleg));
            Assert.Equal("Keine DruckLayouts angegeben", mapper.AktuelleFehlermeldungen.Meldungen.Single());
        }
    }
}
