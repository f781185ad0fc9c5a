/*
 * Row classes for the print tables and for the lists built from them. Those implementing
 * IAbbildungBasis carry a Status that DatenMapper.Speichere reads. A new object has Status Nichts,
 * the enum's default, and is inserted; any other status leads to an update. DsvrSuche,
 * Druckauftrag, Druckjobs, DruckLayout and EtikettDruckDaten have no Status, so Speichere would
 * always insert them.
 */
using System;
using System.Collections.Generic;
using GlobaleDefinitionen.Interfaces;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Etiketten-Druckeinstellungen eines Druckauftrags (Tabelle daee).
    /// </summary>
    public class Daee : IAbbildungBasis
    {
        public int daee_key_dauf { get; set; }
        /// <summary>
        /// Mandant is a byte in every row class here that has one, so values range from 0 to 255.
        /// </summary>
        public byte daee_mandant { get; set; }
        /// <summary>
        /// daee_sortierung is text, while dale_sortierung in Dale is a byte.
        /// </summary>
        public string daee_sortierung { get; set; }
        public int daee_editor { get; set; }
        public DateTime daee_editdat { get; set; }
        public byte daee_start_etikett { get; set; }
        public ElementStatus Status { get; set; }
    }

    /// <summary>
    /// Lieferschein-Druckeinstellungen eines Druckauftrags (Tabelle dale).
    /// </summary>
    public class Dale : IAbbildungBasis
    {
        public int dale_key_dauf { get; set; }
        public byte dale_mandant { get; set; }
        public bool dale_kopie { get; set; }
        public bool dale_seitenumbruch { get; set; }
        public byte dale_sortierung { get; set; }
        public int dale_editor { get; set; }
        public DateTime dale_editdat { get; set; }
        public ElementStatus Status { get; set; }
    }

    /// <summary>
    /// Druckauftrag (Tabelle dauf).
    /// </summary>
    public class Dauf : IAbbildungBasis
    {
        public int dauf_key_dauf { get; set; }
        public byte dauf_mandant { get; set; }
        public int dauf_key_dsvr { get; set; }
        public int dauf_jobnr { get; set; }
        public DateTime dauf_anlagedatum { get; set; }
        /// <summary>
        /// dauf_status holds DaufStatusEnum values as a byte: 0 Offen, 1 InBearbeitung, 5 Gedruckt.
        /// Under that enum, anything below 5 counts as open.
        /// </summary>
        public byte dauf_status { get; set; }
        /// <summary>
        /// dauf_editor and dauf_anlageEditor are short here, whereas Druckauftrag keeps
        /// dauf_anlageEditor as an int and Daee and Dale keep their editors as ints.
        /// </summary>
        public short dauf_editor { get; set; }
        public DateTime dauf_editdat { get; set; }
        public string dauf_fehler { get; set; }
        public short dauf_anlageEditor { get; set; }
        /// <summary>
        /// dauf_direktdruck on the order and dsvr_direktdruck on the report assignment are separate
        /// fields.
        /// </summary>
        public bool dauf_direktdruck { get; set; }
        public ElementStatus Status { get; set; }
    }

    /// <summary>
    /// Etikettenzeile eines Druckjobs (Tabelle deti).
    /// </summary>
    public class Deti : IAbbildungBasis
    {
        public byte deti_mandant { get; set; }
        public int deti_jobnr { get; set; }
        public int deti_key_agru { get; set; }
        public byte deti_key_aaus { get; set; }
        public int deti_key_fili { get; set; }
        public byte deti_pos_ref { get; set; }
        public byte deti_buchart { get; set; }
        public int deti_aktion { get; set; }
        public DateTime deti_vk_ab { get; set; }
        /// <summary>
        /// Quantity and current price are non-nullable decimals. The mond, soll, redu and purchase
        /// prices are nullable, so a missing value stays null rather than 0.
        /// </summary>
        public decimal deti_menge { get; set; }
        public decimal deti_vk_akt { get; set; }
        public decimal? deti_mond { get; set; }
        public decimal? deti_soll { get; set; }
        public decimal? deti_redu { get; set; }
        public DateTime deti_anlagedatum { get; set; }
        public DateTime deti_editdat { get; set; }
        public decimal? deti_ek_netto { get; set; }
        public decimal? deti_ek_brutto { get; set; }
        /// <summary>
        /// deti_status is a byte column, kept separate from the mapper Status below.
        /// </summary>
        public byte deti_status { get; set; }
        public ElementStatus Status { get; set; }
    }

    /// <summary>
    /// Kopf eines Druckjobs (Tabelle djob).
    /// </summary>
    public class Djob : IAbbildungBasis
    {
        public byte djob_mandant { get; set; }
        public int djob_jobnr { get; set; }
        public short djob_userid { get; set; }
        public string djob_ettyp { get; set; }
        /// <summary>
        /// djob_druck_typ stores DjobDrucktypEnum values as a byte: 1 Etikett, 2 Lieferschein, 5
        /// Sammeletikett.
        /// </summary>
        public byte djob_druck_typ { get; set; }
        public DateTime djob_datum { get; set; }
        /// <summary>
        /// djob_status is nullable, so a NULL column read through ErmittleWert yields null. Stored
        /// values follow DjobStatusEnum, with 1 Neu and 2 Abgeschlossen.
        /// </summary>
        public byte? djob_status { get; set; }
        public string djob_printername { get; set; }
        public string djob_printerdriver { get; set; }
        public string djob_printerport { get; set; }
        /// <summary>
        /// djob_drdatum is nullable, unlike djob_datum, so it can stay empty.
        /// </summary>
        public DateTime? djob_drdatum { get; set; }
        public int djob_key_fili { get; set; }
        public byte djob_kasse { get; set; }
        /// <summary>
        /// djob_kasse is a byte and djob_kasse_jobnr an int, while Druckjobs shows the register as
        /// the text DjobKasse.
        /// </summary>
        public int djob_kasse_jobnr { get; set; }
        public ElementStatus Status { get; set; }
    }

    /// <summary>
    /// Zuordnung eines Reports zu einem Arbeitsplatz (Tabelle dsvr).
    /// </summary>
    public class Dsvr : IAbbildungBasis
    {
        public int dsvr_key_dsvr { get; set; }
        public byte dsvr_mandant { get; set; }
        public string dsvr_rechnername { get; set; }
        public bool dsvr_direktdruck { get; set; }
        public string dsvr_reportname { get; set; }
        public short dsvr_editor { get; set; }
        public DateTime dsvr_editdat { get; set; }
        /// <summary>
        /// dsvr_typ stores DsvrTyp2Defs values: 1 Drucker, 2 BelegDrucker.
        /// </summary>
        public byte dsvr_typ { get; set; }
        public string dsvr_feldliste { get; set; }
        public ElementStatus Status { get; set; }
    }

    /// <summary>
    /// Alias eines Arbeitsplatzes (Tabelle dsvb).
    /// </summary>
    public class Dsvb : IAbbildungBasis
    {
        public string dsvb_rechnername { get; set; }
        public string dsvb_alias { get; set; }
        public byte dsvb_mandant { get; set; }
        public ElementStatus Status { get; set; }
    }

    /// <summary>
    /// Treffer der Suche nach Reportzuordnungen.
    /// </summary>
    public class DsvrSuche
    {
        public int dsvr_key_dsvr { get; set; }
        public string dsvr_rechnername { get; set; }
        public string dsvr_reportname { get; set; }
        /// <summary>
        /// Each hit combines report assignment columns with the workplace alias from dsvb.
        /// </summary>
        public string dsvb_alias { get; set; }
    }

    /// <summary>
    /// Druckauftrag mit Reportzuordnung und Arbeitsplatzalias für die Auftragsliste.
    /// </summary>
    public class Druckauftrag
    {
        public int dauf_key_dauf { get; set; }
        public byte dauf_mandant { get; set; }
        public int dauf_jobnr { get; set; }
        public string dsvr_reportname { get; set; }
        public DateTime dauf_anlagedatum { get; set; }
        /// <summary>
        /// dauf_status is the raw byte, while DaufStatusText holds a display text, which the
        /// example prints.
        /// </summary>
        public byte dauf_status { get; set; }
        public DateTime dauf_editdat { get; set; }
        public int dsvr_key_dsvr { get; set; }
        public string dsvr_rechnername { get; set; }
        public string dsvb_alias { get; set; }
        public byte dsvr_typ { get; set; }
        public string dauf_fehler { get; set; }
        public int dauf_anlageEditor { get; set; }
        public bool dauf_direktdruck { get; set; }
        public string DaufStatusText { get; set; }
    }

    /// <summary>
    /// Druckjob in der Jobübersicht mit Mengen und Anzeigetexten.
    /// </summary>
    public class Druckjobs
    {
        public int DjobNr { get; set; }
        public string DjobEtTyp { get; set; }
        public byte DjobDruckTyp { get; set; }
        /// <summary>
        /// The counts of articles and of created orders are ints, while the total and open
        /// quantities are decimals like deti_menge.
        /// </summary>
        public int DjobAnzahlArtikel { get; set; }
        public decimal DjobAnzahl { get; set; }
        public decimal DjobAnzahlOffen { get; set; }
        public int DjobAnzahlErstellterAuftraege { get; set; }
        public DateTime DjobDatum { get; set; }
        public byte DjobStatus { get; set; }
        /// <summary>
        /// DjobDruckDatum is nullable, like djob_drdatum.
        /// </summary>
        public DateTime? DjobDruckDatum { get; set; }
        public int DjobKeyFili { get; set; }
        /// <summary>
        /// DjobFiliFili is a decimal, while DjobKeyFili is an int key.
        /// </summary>
        public decimal DjobFiliFili { get; set; }
        public string DjobKasse { get; set; }
        public short DjobUserId { get; set; }
        public string DjobBenutzer { get; set; }
        public string DjobStatusText { get; set; }
        public string DjobDruckTypText { get; set; }
    }

    /// <summary>
    /// Etiketteneintrag eines Druckjobs mit Artikel-, Filial-, Lieferanten- und Jobdaten.
    /// </summary>
    public class DruckjobsEtikettenDaten : IAbbildungBasis
    {
        public byte Mandant { get; set; }
        public int DjobNr { get; set; }
        public string DjobEttyp { get; set; }
        public int KeyAgru { get; set; }
        public string Bildname { get; set; }
        public string HerstellerArtikelnummer { get; set; }
        public string Artikelnummer { get; set; }
        public string Modell { get; set; }
        public string Druckgroesse { get; set; }
        public byte KeyAaus { get; set; }
        public int KeyFili { get; set; }
        public byte PosRef { get; set; }
        public byte Buchart { get; set; }
        public int Aktion { get; set; }
        public decimal Menge { get; set; }
        public decimal Uvp { get; set; }
        public decimal VkRedu { get; set; }
        public decimal VkSoll { get; set; }
        public DateTime VkAb { get; set; }
        public decimal VkAkt { get; set; }
        public DateTime Anlagedatum { get; set; }
        public DateTime EditDat { get; set; }
        /// <summary>
        /// Unlike in Deti, the purchase prices here are non-nullable and default to 0.
        /// </summary>
        public decimal EkBrutto { get; set; }
        public decimal EkNetto { get; set; }
        /// <summary>
        /// DetiStatus carries deti_status and is kept apart from the mapper Status.
        /// </summary>
        public byte DetiStatus { get; set; }
        public string Filiale { get; set; }
        public string Hersteller { get; set; }
        public ElementStatus Status { get; set; }
    }

    /// <summary>
    /// Druckparameter für die Etiketten eines Druckauftrags.
    /// </summary>
    public class EtikettenParameter : IAbbildungBasis
    {
        public int JobNr { get; set; }
        public string Sortierungsliste { get; set; }
        /// <summary>
        /// FeldListeAlsString and FeldListe hold the field list twice, once as one string and once
        /// as a list; nothing here keeps them in step.
        /// </summary>
        public string FeldListeAlsString { get; set; }
        /// <summary>
        /// FeldListe is null on a new instance, and the example joins its entries with "|".
        /// </summary>
        public IList<string> FeldListe { get; set; }
        public string Sprache { get; set; }
        public int AnzahlLeereEtiketten { get; set; }
        public ElementStatus Status { get; set; }
    }

    /// <summary>
    /// Druckvorlage; noch ohne Daten.
    /// </summary>
    public class DruckLayout
    {
    }

    /// <summary>
    /// Druckdaten eines Etiketts; noch ohne Daten.
    /// </summary>
    public class EtikettDruckDaten
    {
    }
}
