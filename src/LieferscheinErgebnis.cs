/*
 * Holds the outcome of loading delivery-note data: an error object and the list of merged entries.
 */
namespace ElvoNex.Datenzugriff
{
    using System.Collections.Generic;

    using GlobaleDefinitionen;

    public class LieferscheinErgebnis : ILieferscheinErgebnis
    {
        public FehlerObjekt Buchungsfehler { get; set; }
        public IList<LieferscheinDaten> Daten { get; set; }
    }
}
