/*
 * Collects error messages. An instance with an empty list means no error, so HatFehler depends
 * only on Meldungen.Count and not on Ausnahme or FehlerNummer. Every constructor chains to the
 * parameterless one, so Meldungen is never null.
 */
using System;
using System.Collections.Generic;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Sammelt Fehlermeldungen; ohne Meldung steht es für "kein Fehler".
    /// </summary>
    public class FehlerObjekt
    {
        public FehlerObjekt()
        {
            Meldungen = new List<string>();
        }

        public FehlerObjekt(string meldung)
            : this()
        {
            // A null meldung is still added and counts as an error.
            Meldungen.Add(meldung);
        }

        public FehlerObjekt(string meldung, Exception ausnahme, FehlerNummer fehlerNummer)
            : this(meldung)
        {
            Ausnahme = ausnahme;
            FehlerNummer = fehlerNummer;
        }

        public IList<string> Meldungen { get; private set; }

        public Exception Ausnahme { get; private set; }

        public FehlerNummer FehlerNummer { get; private set; }

        public bool HatFehler
        {
            get { return Meldungen.Count > 0; }
        }
    }
}
