using System.Collections.Generic;

namespace ElvoNex.Resourcen
{
    /// <summary>
    /// Anzeigetexte zu den Namen der Status- und Drucktyp-Aufzählungen; ein Name ohne Text wirft
    /// KeyNotFoundException.
    /// </summary>
    public static class StaticsResourcen
    {
        public static readonly IReadOnlyDictionary<string, string> Resourcen = new Dictionary<string, string>
        {
            { "Offen", "Offen" },
            { "InBearbeitung", "In Bearbeitung" },
            { "Gedruckt", "Gedruckt" },
            { "Neu", "Neu" },
            { "Abgeschlossen", "Abgeschlossen" },
            { "Etikett", "Etikett" },
            { "Lieferschein", "Lieferschein" },
            { "Sammeletikett", "Sammeletikett" }
        };
    }
}
