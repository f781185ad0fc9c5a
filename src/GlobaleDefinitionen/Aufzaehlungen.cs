namespace GlobaleDefinitionen
{
    /// <summary>
    /// Zustand eines Datenobjekts gegenüber der Datenbank; Nichts kennzeichnet ein neues Element.
    /// </summary>
    public enum ElementStatus
    {
        Nichts = 0,
        Geladen,
        Verbunden,
        Unveraendert,
        PersistentUnveraendert
    }

    /// <summary>
    /// Status eines Druckauftrags (dauf_status); alles unter Gedruckt gilt als offen.
    /// </summary>
    public enum DaufStatusEnum
    {
        Offen = 0,
        InBearbeitung = 1,
        Gedruckt = 5
    }

    /// <summary>
    /// Status eines Druckjobs (djob_status); ein neuer oder kopierter Job hat Status Neu.
    /// </summary>
    public enum DjobStatusEnum
    {
        Neu = 1,
        Abgeschlossen = 2
    }

    /// <summary>
    /// Drucktyp eines Druckjobs (djob_druck_typ).
    /// </summary>
    public enum DjobDrucktypEnum
    {
        Etikett = 1,
        Lieferschein = 2,
        Sammeletikett = 5
    }

    /// <summary>
    /// Ebene, nach der Suchergebnisse gruppiert werden.
    /// </summary>
    public enum GruppierungsebeneTyp
    {
        Beleg,
        Artikel
    }

    /// <summary>
    /// Druckertyp einer Reportzuordnung (dsvr_typ).
    /// </summary>
    public enum DsvrTyp2Defs
    {
        Drucker = 1,
        BelegDrucker = 2
    }

    public enum Filtertyp
    {
        Keiner,
        Gleich
    }

    public enum Operator
    {
        Gleich,
        SelectIn
    }

    public enum FehlerNummer
    {
        Keine,
        SQLAusfuehrung
    }

    public enum LogLevel
    {
        Error,
        Warning
    }
}
