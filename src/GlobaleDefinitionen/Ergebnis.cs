/*
 * Carries the outcome of a call as a success flag plus an optional message, and the generic
 * subclass adds a value. The setters are protected or private, so instances come from the static
 * factories. Erfolg sets IstErfolgreich to true and leaves Meldung null. The failure factories
 * leave the flag at its default false.
 */
namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ergebnis eines Aufrufs: Erfolg oder Fehlschlag mit Meldung.
    /// </summary>
    public class Ergebnis
    {
        public bool IstErfolgreich { get; protected set; }

        public string Meldung { get; protected set; }

        public static Ergebnis Erfolg()
        {
            return new Ergebnis { IstErfolgreich = true };
        }

        public static Ergebnis Fehlschlag(string meldung)
        {
            return new Ergebnis { Meldung = meldung };
        }

        public static Ergebnis UnerwarteterFehler(string meldung)
        {
            // Builds the same result as Fehlschlag, so the caller sees no difference between the
            // two in the returned object.
            return new Ergebnis { Meldung = meldung };
        }
    }

    /// <summary>
    /// Ergebnis eines Aufrufs mit einem Wert.
    /// </summary>
    public class Ergebnis<T> : Ergebnis
    {
        public T Wert { get; private set; }

        public static Ergebnis<T> Erfolg(T wert)
        {
            return new Ergebnis<T> { IstErfolgreich = true, Wert = wert };
        }

        /// <summary>
        /// A failure still carries the given value in Wert, while IstErfolgreich stays false.
        /// </summary>
        public static Ergebnis<T> Fehlschlag(string meldung, T wert)
        {
            return new Ergebnis<T> { Meldung = meldung, Wert = wert };
        }
    }
}
