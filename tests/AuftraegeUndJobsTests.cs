/*
 * Exercises the extra operations of the print mappers: status updates on orders and jobs, checking
 * and deleting report assignments, counting label lines, numbering and copying jobs, and the
 * joined print-order queries. Each test gets a mapper through _Mapper, calls one operation and
 * reads the result back through HoleAlle or a query to confirm it. The expected numbers come from
 * the seeded rows for mandant 1. Several tests delete or change those rows, so each test relies on
 * starting from unchanged data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Druckaufträge, Etikettenzeilen und Druckjobs über die eigenen Aufrufe ihrer Mapper (Jobs 3-6).
    /// </summary>
    public class AuftraegeUndJobsTests : ErsatzTest
    {
        [Fact]
        public void Dauf_AktualisiereStatus()
        {
            var mapper = _Mapper<DaufMapper>();
            // A fixed timestamp lets the read-back compare the edit date exactly.
            var editdat = new DateTime(2026, 12, 11, 14, 0, 0);

            mapper.AktualisiereStatus(_Sp, new Dauf { dauf_key_dauf = 1, dauf_mandant = 1, dauf_status = 5, dauf_fehler = "Papierstau", dauf_editor = 2, dauf_editdat = editdat });

            var dauf = mapper.HoleAlle(_Sp).Single(x => x.dauf_key_dauf == 1);
            // Status, error text, editor and edit date change, while dauf_jobnr keeps its stored 1
            // although the passed object has 0, so the update writes only those columns.
            Assert.Equal(new object[] { (byte)5, "Papierstau", (short)2, editdat, 1 },
                         new object[] { dauf.dauf_status, dauf.dauf_fehler, dauf.dauf_editor, dauf.dauf_editdat, dauf.dauf_jobnr });
            // A key or mandant of 0 throws ArgumentException.
            Assert.Throws<ArgumentException>(() => mapper.AktualisiereStatus(_Sp, new Dauf { dauf_key_dauf = 0, dauf_mandant = 1 }));
            Assert.Throws<ArgumentException>(() => mapper.AktualisiereStatus(_Sp, new Dauf { dauf_key_dauf = 1, dauf_mandant = 0 }));
        }

        [Fact]
        public void Dauf_WirdReferenziert()
        {
            var mapper = _Mapper<DaufMapper>();

            // Etikett_Standard is expected to be used by an order, and Etikett_Klein not.
            Assert.True(mapper.WirdReferenziert(_Sp, "Etikett_Standard"));
            Assert.False(mapper.WirdReferenziert(_Sp, "Etikett_Klein"));
        }

        [Fact]
        public void Dauf_LoescheReportZuordnungen()
        {
            var mapper = _Mapper<DaufMapper>();

            // The first call removes two matching assignments and returns 2. A repeat finds none
            // and returns 0. Two report assignments remain in Dsvr afterwards.
            Assert.Equal(2, mapper.LoescheReportZuordnungen(_Sp, "Etikett_Standard"));
            Assert.Equal(0, mapper.LoescheReportZuordnungen(_Sp, "Etikett_Standard"));
            Assert.Equal(2, _Mapper<DsvrMapper>().HoleAlle(_Sp).Count);
        }

        [Fact]
        public void Deti_ErmittleAnzahlDetis()
        {
            var mapper = _Mapper<DetiMapper>();

            // For job 1 the count is 1 with a second argument of 0 and 2 with 1, and an unknown
            // job gives 0.
            Assert.Equal(1, mapper.ErmittleAnzahlDetis(_Sp, 1, 0));
            Assert.Equal(2, mapper.ErmittleAnzahlDetis(_Sp, 1, 1));
            Assert.Equal(0, mapper.ErmittleAnzahlDetis(_Sp, 99, 0));
        }

        [Fact]
        public void Djob_ErmittleMaxDjobNr()
        {
            var mapper = _Mapper<DjobMapper>();

            // The highest number is counted per mandant: 3 for mandant 1, and 0 rather than an
            // exception for a mandant without jobs.
            Assert.Equal(3, mapper.ErmittleMaxDjobNr(_Sp));
            Assert.Equal(0, mapper.ErmittleMaxDjobNr(new ServerParameter { Mandant = 2 }));
        }

        [Fact]
        public void Djob_KopiereDjobEintrag()
        {
            var mapper = _Mapper<DjobMapper>();

            // The copy takes the next number, 3 + 1 = 4, and the given label type. It is expected
            // to carry status 1, user 2, key_fili 2 and kasse 3. Copying a job that does not exist
            // returns 0.
            var neueNummer = mapper.KopiereDjobEintrag(_Sp, 3, "GROSS");

            Assert.Equal(4, neueNummer);
            var kopie = mapper.HoleAlle(_Sp).Single(x => x.djob_jobnr == neueNummer);
            Assert.Equal(new object[] { (byte?)1, "GROSS", (short)2, 2, (byte)3 },
                         new object[] { kopie.djob_status, kopie.djob_ettyp, kopie.djob_userid, kopie.djob_key_fili, kopie.djob_kasse });
            Assert.True(kopie.djob_datum > new DateTime(2026, 1, 1));
            Assert.Equal(0, mapper.KopiereDjobEintrag(_Sp, 99, "GROSS"));
        }

        [Fact]
        public void Djob_AktualisiereStatus()
        {
            var mapper = _Mapper<DjobMapper>();
            var druckdatum = new DateTime(2026, 12, 11, 9, 15, 0);

            // Only mandant, job number, status and print date are set, and the read-back checks
            // the last two.
            mapper.AktualisiereStatus(_Sp, new Djob { djob_mandant = 1, djob_jobnr = 1, djob_status = 2, djob_drdatum = druckdatum });

            var djob = mapper.HoleAlle(_Sp).Single(x => x.djob_jobnr == 1);
            Assert.Equal((byte?)2, djob.djob_status);
            Assert.Equal(druckdatum, djob.djob_drdatum);
            // A job number of 0 throws ArgumentException.
            Assert.Throws<ArgumentException>(() => mapper.AktualisiereStatus(_Sp, new Djob { djob_mandant = 1 }));
        }

        [Fact]
        public void Djob_AktualisiereStatusFuerDjobs()
        {
            var mapper = _Mapper<DjobMapper>();

            // The unknown id 99 mixed with known ids gives no error, and afterwards every job read
            // back has status 2.
            Assert.False(mapper.AktualisiereStatusFuerDjobs(_Sp, new List<int> { 1, 2, 99 }, DjobStatusEnum.Abgeschlossen).HatFehler);
            Assert.All(mapper.HoleAlle(_Sp), x => Assert.Equal((byte?)2, x.djob_status));

            // A list holding only an unknown id reports an error. An empty list gives no error
            // even with null server parameters, so that case must return before any database
            // access.
            Assert.True(mapper.AktualisiereStatusFuerDjobs(_Sp, new List<int> { 99 }, DjobStatusEnum.Neu).HatFehler);
            Assert.False(mapper.AktualisiereStatusFuerDjobs(null, new List<int>(), DjobStatusEnum.Neu).HatFehler);
        }

        [Fact]
        public void Djob_HoleLetztenEtikettenDruckjobFuerEditor()
        {
            var mapper = _Mapper<DjobMapper>();
            // A LIEFERSCHEIN copy is added first, and the expected job numbers show it is never
            // picked. An editor without label jobs gets null.
            mapper.KopiereDjobEintrag(_Sp, 2, "LIEFERSCHEIN");

            Assert.Equal(1, mapper.HoleLetztenEtikettenDruckjobFuerEditor(_Sp).djob_jobnr);
            Assert.Equal(3, mapper.HoleLetztenEtikettenDruckjobFuerEditor(new ServerParameter { Mandant = 1, Editor = 2 }).djob_jobnr);
            Assert.Null(mapper.HoleLetztenEtikettenDruckjobFuerEditor(new ServerParameter { Mandant = 1, Editor = 7 }));
        }

        [Fact]
        public void Druckauftrag_HoleDruckauftraege()
        {
            var mapper = _Mapper<DruckauftragMapper>();

            var auftraege = mapper.HoleDruckauftraege(_Sp);

            // Order 3 is not listed, and the status appears as display text with a space. The
            // results are sorted here because the query order is not asserted.
            Assert.Equal(new[] { "1 Offen Kasse vorne", "2 In Bearbeitung Kasse vorne" },
                         auftraege.Select(x => x.dauf_key_dauf + " " + x.DaufStatusText + " " + x.dsvb_alias).OrderBy(x => x));
            _Wert("DROP TABLE dauf");
            // After DROP TABLE dauf is passed to _Wert, the query is expected to return an empty
            // list rather than throw.
            Assert.Empty(mapper.HoleDruckauftraege(_Sp));
        }

        [Fact]
        public void Druckauftrag_HoleDruckauftragFuer()
        {
            var mapper = _Mapper<DruckauftragMapper>();

            var auftrag = mapper.HoleDruckauftragFuer(_Sp, "KASSE01");

            // Workstation KASSE01 resolves to order 1 with report Etikett_Standard, type 1 and
            // status text Offen. BUERO02 yields null.
            Assert.Equal(new object[] { 1, 1, "Etikett_Standard", (byte)1, "Offen" },
                         new object[] { auftrag.dauf_key_dauf, auftrag.dauf_jobnr, auftrag.dsvr_reportname, auftrag.dsvr_typ, auftrag.DaufStatusText });
            Assert.Null(mapper.HoleDruckauftragFuer(_Sp, "BUERO02"));
        }

        [Fact]
        public void Druckauftrag_HoleEtikettenDruckauftragFuer()
        {
            var mapper = _Mapper<DruckauftragMapper>();

            // For KASSE01 the third argument 2 finds order 2, while 3 finds nothing.
            Assert.Equal(2, mapper.HoleEtikettenDruckauftragFuer(_Sp, "KASSE01", 2).dauf_key_dauf);
            Assert.Null(mapper.HoleEtikettenDruckauftragFuer(_Sp, "KASSE01", 3));
            Assert.Null(mapper.HoleEtikettenDruckauftragFuer(_Sp, "BUERO02", 3));
        }

        [Fact]
        public void Druckauftrag_LoescheDruckauftraege()
        {
            var mapper = _Mapper<DruckauftragMapper>();

            // Deleting orders 1 and 2 leaves only order 3 and also empties Daee and Dale, so the
            // deletion reaches those tables too. An empty id list gives no error, even with null
            // server parameters.
            Assert.False(mapper.LoescheDruckauftraege(_Sp, new List<int> { 1, 2 }).HatFehler);

            Assert.Equal(new[] { 3 }, _Mapper<DaufMapper>().HoleAlle(_Sp).Select(x => x.dauf_key_dauf));
            Assert.Empty(_Mapper<DaeeMapper>().HoleAlle(_Sp));
            Assert.Empty(_Mapper<DaleMapper>().HoleAlle(_Sp));
            Assert.False(mapper.LoescheDruckauftraege(null, new List<int>()).HatFehler);
        }

        [Fact]
        public void Druckauftrag_AktualisiereDruckauftraegeStatus()
        {
            var mapper = _Mapper<DruckauftragMapper>();

            Assert.False(mapper.AktualisiereDruckauftraegeStatus(_Sp, new List<int> { 1, 2 }, DaufStatusEnum.Gedruckt).HatFehler);
            // Once both orders are marked Gedruckt, KASSE01 gets no order, so the lookup is
            // expected to skip printed orders.
            Assert.Null(mapper.HoleDruckauftragFuer(_Sp, "KASSE01"));

            // An id with no row yields an error object with FehlerNummer.SQLAusfuehrung rather
            // than an exception.
            var fehler = mapper.AktualisiereDruckauftraegeStatus(_Sp, new List<int> { 99 }, DaufStatusEnum.Offen);
            Assert.Equal(FehlerNummer.SQLAusfuehrung, fehler.FehlerNummer);
            Assert.True(fehler.HatFehler);
        }
    }
}
