/*
 * Checks print-related records before they are saved. Each check class takes one element, creates
 * a fresh FehlerObjekt, adds one message per broken rule and returns it, so an empty result means
 * the element passed. The rules are checked one after another without stopping, so one element can
 * collect several messages at once. No check tests its argument for null, so a null element throws
 * a NullReferenceException when its first field is read.
 */
using System;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Prüft Etiketten-Druckeinstellungen vor dem Speichern.
    /// </summary>
    public class DaeePruefung
    {
        public FehlerObjekt Pruefe(Daee element)
        {
            var fehler = new FehlerObjekt();
            // Accepts 1 and above; 0 and negative values are rejected.
            if (element.daee_start_etikett < 1)
                fehler.Meldungen.Add("Das Startetikett muss mindestens 1 sein.");
            return fehler;
        }
    }

    /// <summary>
    /// Prüft Lieferschein-Druckeinstellungen vor dem Speichern.
    /// </summary>
    public class DalePruefung
    {
        public FehlerObjekt Pruefe(Dale element)
        {
            var fehler = new FehlerObjekt();
            // Any value below 1, including 0, counts as not given.
            if (element.dale_sortierung < 1)
                fehler.Meldungen.Add("Die Sortierung muss angegeben sein.");
            return fehler;
        }
    }

    /// <summary>
    /// Prüft einen Druckauftrag vor dem Speichern.
    /// </summary>
    public class DaufPruefung
    {
        public FehlerObjekt Pruefe(Dauf element)
        {
            var fehler = new FehlerObjekt();
            // Both keys must be positive, and each missing key adds its own message, so a fresh
            // Dauf with both at 0 gets two.
            if (element.dauf_key_dsvr <= 0)
                fehler.Meldungen.Add("Der Druckauftrag braucht eine Reportzuordnung.");
            if (element.dauf_jobnr <= 0)
                fehler.Meldungen.Add("Der Druckauftrag braucht einen Druckjob.");
            return fehler;
        }
    }

    /// <summary>
    /// Prüft eine Etikettenzeile vor dem Speichern.
    /// </summary>
    public class DetiPruefung
    {
        public FehlerObjekt Pruefe(Deti element)
        {
            var fehler = new FehlerObjekt();
            // Only a strictly positive quantity passes; 0 fails.
            if (element.deti_menge <= 0)
                fehler.Meldungen.Add("Die Menge muss größer als 0 sein.");
            return fehler;
        }
    }

    /// <summary>
    /// Prüft einen Druckjob vor dem Speichern.
    /// </summary>
    public class DjobPruefung
    {
        public FehlerObjekt Pruefe(Djob element)
        {
            var fehler = new FehlerObjekt();
            // IsNullOrWhiteSpace rejects null, empty and blank text alike.
            if (string.IsNullOrWhiteSpace(element.djob_ettyp))
                fehler.Meldungen.Add("Der Etikettentyp muss angegeben sein.");
            // The stored number is cast to int and looked up among the members of
            // DjobDrucktypEnum; a number with no named member fails.
            if (!Enum.IsDefined(typeof(DjobDrucktypEnum), (int)element.djob_druck_typ))
                fehler.Meldungen.Add("Der Drucktyp ist unbekannt.");
            return fehler;
        }
    }

    /// <summary>
    /// Prüft einen Arbeitsplatzalias vor dem Speichern.
    /// </summary>
    public class DsvbPruefung
    {
        public FehlerObjekt Pruefe(Dsvb element)
        {
            var fehler = new FehlerObjekt();
            if (string.IsNullOrWhiteSpace(element.dsvb_alias))
                fehler.Meldungen.Add("Der Alias muss angegeben sein.");
            return fehler;
        }
    }

    /// <summary>
    /// Prüft eine Reportzuordnung vor dem Speichern.
    /// </summary>
    public class DsvrPruefung
    {
        public FehlerObjekt Pruefe(Dsvr element)
        {
            var fehler = new FehlerObjekt();
            // Both names are checked separately, so a record with neither name gets two messages.
            if (string.IsNullOrWhiteSpace(element.dsvr_rechnername))
                fehler.Meldungen.Add("Der Rechnername muss angegeben sein.");
            if (string.IsNullOrWhiteSpace(element.dsvr_reportname))
                fehler.Meldungen.Add("Der Reportname muss angegeben sein.");
            return fehler;
        }
    }
}
