/*
 * Declares a mapper for EtikettDruckDaten whose overrides all refuse work: row mapping, key checks
 * and both parameter lists throw NotSupportedException.
 */
using System;
using System.Data;

namespace ElvoNex.Datenzugriff
{
    public class EtikettDruckDatenMapper : DatenMapper<GlobaleDefinitionen.EtikettDruckDaten>, IEtikettDruckDatenMapper
    {
        /// <summary>
        /// Rows cannot be turned into EtikettDruckDaten here; any read that maps rows through this
        /// method throws.
        /// </summary>
        public override GlobaleDefinitionen.EtikettDruckDaten ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Leaves every generated statement unset.
        /// </summary>
        protected override void _DefiniereGenerierteSqlStatements()
        {

        }

        protected override void _PruefeSchluesselFelder(GlobaleDefinitionen.EtikettDruckDaten element)
        {
            throw new System.NotSupportedException();
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(GlobaleDefinitionen.EtikettDruckDaten element)
        {
            throw new System.NotSupportedException();
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(GlobaleDefinitionen.EtikettDruckDaten element)
        {
            throw new System.NotSupportedException();
        }

    }
}
