namespace GlobaleDefinitionen
{
    /// <summary>
    /// Angaben des aufrufenden Servers: Mandant, Benutzer, Bearbeiter und Sprache.
    /// </summary>
    public class ServerParameter
    {
        public byte Mandant { get; set; }

        public short UserId { get; set; }

        public short Editor { get; set; }

        public string Sprache { get; set; }
    }
}
