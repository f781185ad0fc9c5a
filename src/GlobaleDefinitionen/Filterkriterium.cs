namespace GlobaleDefinitionen
{
    /// <summary>
    /// Eine Bedingung auf ein Tabellenfeld, die ein Mapper an sein Statement anhängt.
    /// </summary>
    public class Filterkriterium
    {
        public Filtertyp Filtertyp { get; set; }

        public string Tabellenfeld { get; set; }

        public Operator Operator { get; set; }

        /// <summary>
        /// Bei Operator.SelectIn eine Aufzählung der Werte.
        /// </summary>
        public object Wert { get; set; }

        public static Filterkriterium FilterkriteriumFuer(Filtertyp filtertyp, Operator vergleich, string tabellenfeld, object wert)
        {
            return new Filterkriterium
                   {
                       Filtertyp = filtertyp,
                       Operator = vergleich,
                       Tabellenfeld = tabellenfeld,
                       Wert = wert
                   };
        }
    }
}
