/*
 * A plain data holder with seven settable properties: a byte PosRef, two strings, two int
 * quantities and two decimal amounts, with no behavior.
 */
namespace ElvoNex.Datenzugriff
{
    public class DruckGroesseInfo
    {
        public byte PosRef { get; set; }

        public string Bezeichnung { get; set; }

        public string Groesse { get; set; }

        public int Menge { get; set; }

        public int MengeOffen { get; set; }

        public decimal VkSollChargeBrutto { get; set; }

        public decimal VkAktBrutto { get; set; }
    }
}
