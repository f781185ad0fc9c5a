/*
 * Maps rows of dbo.dsvb, which pairs a computer name with an alias per client, to Dsvb objects and
 * back. Computer name and client together are the key for reading one row, updating, deleting and
 * inserting, and the update writes only the alias. _PruefeSchluesselFelder rejects objects without
 * that key, and content validation is delegated to DsvbPruefung.
 */
using System;
using System.Data;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public class DsvbMapper : DatenMapper<Dsvb>, IDsvbMapper
    {
        protected override void _DefiniereZusaetzlicheSqlStatements()
        {
            // The short list reads only the client column.
            _SqlSelectKurzliste = "SELECT dsvb_mandant FROM dbo.dsvb WHERE dsvb_mandant = @Mandant";
        }

        protected override void _DefiniereGenerierteSqlStatements()
        {
            _SqlSelectAlle = "SELECT * FROM dbo.dsvb WHERE dsvb_mandant = @Mandant";
            // Single-row statements name the client @DsvbMandant to match the parameter lists
            // below, while the list and filter statements use @Mandant.
            _SqlSelectEinen = "SELECT * FROM dbo.dsvb WHERE dsvb_rechnername = @DsvbRechnername   AND dsvb_mandant = @DsvbMandant";
            _SqlDelete = "DELETE FROM dbo.dsvb WHERE dsvb_rechnername = @DsvbRechnername   AND dsvb_mandant = @DsvbMandant";
            _SqlUpdate = " UPDATE dbo.dsvb    SET dsvb_alias = @DsvbAlias WHERE dsvb_rechnername = @DsvbRechnername   AND dsvb_mandant = @DsvbMandant";
            _SqlInsert = "INSERT dbo.dsvb (dsvb_rechnername, dsvb_alias, dsvb_mandant) VALUES (@DsvbRechnername, @DsvbAlias, @DsvbMandant)";
            _SqlDeleteFuerFilter = "DELETE FROM dbo.dsvb WHERE dsvb_mandant = @Mandant";
        }

        protected override void _PruefeSchluesselFelder(Dsvb element)
        {
            // The client is a byte, so "<= 0" rejects only 0. A computer name that is null, empty
            // or only spaces also throws.
            if (string.IsNullOrWhiteSpace(element.dsvb_rechnername) || element.dsvb_mandant <= 0)
                throw new ArgumentException();
        }

        public override Dsvb ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            return new Dsvb
            {
                dsvb_rechnername = _ErmittleWert<string>(datensatz, "dsvb_rechnername"),
                dsvb_alias = _ErmittleWert<string>(datensatz, "dsvb_alias"),
                dsvb_mandant = _ErmittleWert<byte>(datensatz, "dsvb_mandant"),
                Status = ElementStatus.Verbunden
            };
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Dsvb element)
        {
            // Insert needs all three values. Update binds the same three, with the alias as the
            // new value and the other two as key.
            return new[]
            {
                Abfragen.ErzeugeParameter("@DsvbRechnername", element.dsvb_rechnername),
                Abfragen.ErzeugeParameter("@DsvbAlias", element.dsvb_alias),
                Abfragen.ErzeugeParameter("@DsvbMandant", element.dsvb_mandant)
            };
        }

        /// <summary>
        /// Deletion needs only the two key values.
        /// </summary>
        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(Dsvb element)
        {
            return new[]
            {
                Abfragen.ErzeugeParameter("@DsvbRechnername", element.dsvb_rechnername),
                Abfragen.ErzeugeParameter("@DsvbMandant", element.dsvb_mandant)
            };
        }

        protected override void _SetzeAktuelleFehlermeldungenFuer(Dsvb element)
        {
            // Replaces the current error messages with the result of DsvbPruefung for this
            // element.
            AktuelleFehlermeldungen = new DsvbPruefung().Pruefe(element);
        }
    }

}
