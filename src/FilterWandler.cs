/*
 * Turns filter criteria into SQL condition strings and a parameter dictionary, which DatenMapper
 * splices into its statements and binds as parameters.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Wandelt Filterkriterien in SQL-Bedingungen mit Parametern; die Parameterliste enthält
    /// immer @Mandant.
    /// </summary>
    public class FilterWandler
    {
        public FilterWandler(ServerParameter serverParameter, IEnumerable<Filterkriterium> filterkriterien)
        {
            // @Mandant takes the first entry, so the first filter value gets the name @Filter1.
            Parameterliste = new Dictionary<string, object> { { "@Mandant", serverParameter.Mandant } };
            Bedingungen = new List<string>();

            foreach (var filterkriterium in filterkriterien)
            {
                // Conditions keep the order of the criteria.
                Bedingungen.Add(_WandleUm(filterkriterium));
            }
        }

        public Dictionary<string, object> Parameterliste { get; private set; }

        /// <summary>
        /// Eine Bedingung je Filterkriterium, etwa "feld = @Filter1" oder "feld IN (@Filter2, @Filter3)".
        /// </summary>
        public IList<string> Bedingungen { get; private set; }

        private string _WandleUm(Filterkriterium filterkriterium)
        {
            if (filterkriterium.Operator == Operator.SelectIn)
            {
                // Every element of the value gets its own parameter, in enumeration order.
                var namen = ((IEnumerable)filterkriterium.Wert).Cast<object>().Select(_FuegeParameterHinzu).ToList();
                return string.Format("{0} IN ({1})", filterkriterium.Tabellenfeld, string.Join(", ", namen));
            }

            return string.Format("{0} = {1}", filterkriterium.Tabellenfeld, _FuegeParameterHinzu(filterkriterium.Wert));
        }

        private string _FuegeParameterHinzu(object wert)
        {
            // The name follows the current entry count, so the second value added after @Mandant
            // becomes @Filter2; names never repeat within one wandler.
            var name = "@Filter" + Parameterliste.Count;
            Parameterliste.Add(name, wert);
            return name;
        }
    }
}
