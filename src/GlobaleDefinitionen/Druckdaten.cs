/*
 * Data classes for label printing. Etikettendaten holds one label row with prices, sizes, article
 * attributes and a nested ART. EtikettenErgebnis pairs such rows with an error object, and ART
 * carries article data mostly as text. The classes contain only auto-properties, so every value is
 * set from outside.
 */
using System;
using System.Collections.Generic;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Daten eines Etiketts, wie sie die Etikettenprozedur liefert.
    /// </summary>
    public class Etikettendaten
    {
        public string Anr { get; set; }
        public string Fili { get; set; }
        public string Fili_Kurz { get; set; }
        public int Matchcode { get; set; }
        /// <summary>
        /// KeyAgru and Ausfuehrung use the same types as ART.KeyAgru (int) and ART.KeyAaus (byte),
        /// and as deti_key_agru and deti_key_aaus in Deti.
        /// </summary>
        public int KeyAgru { get; set; }
        public byte Ausfuehrung { get; set; }
        /// <summary>
        /// Sizes are kept as text, in a general form and in US, UK and EU variants.
        /// </summary>
        public string Groesse { get; set; }
        public string Groesse_US { get; set; }
        public string Groesse_UK { get; set; }
        public string Groesse_EU { get; set; }
        /// <summary>
        /// Pos_ref is a byte, so positions range from 0 to 255; the example sorts labels by anr and
        /// pos_ref.
        /// </summary>
        public byte Pos_ref { get; set; }
        /// <summary>
        /// Each price kind has a plain value plus _fili and _fili2 variants. As non-nullable
        /// decimals they read 0 when not set.
        /// </summary>
        public decimal Vk_akt { get; set; }
        public decimal Vk_akt_fili { get; set; }
        public decimal Vk_akt_fili2 { get; set; }
        public decimal Vk_mond { get; set; }
        public decimal Vk_mond_fili { get; set; }
        public decimal Vk_mond_fili2 { get; set; }
        /// <summary>
        /// BarDaten, Code25int and FremdEan are strings, so codes with leading zeros keep them.
        /// </summary>
        public string BarDaten { get; set; }
        public string Code25int { get; set; }
        public string FremdEan { get; set; }
        public string Mand_kurz { get; set; }
        public decimal Vk_soll { get; set; }
        public decimal Vk_soll_fili { get; set; }
        public decimal Vk_soll_fili2 { get; set; }
        public decimal Vk_redu { get; set; }
        public decimal Vk_redu_fili { get; set; }
        public decimal Vk_redu_fili2 { get; set; }
        public string Hauswaer { get; set; }
        public string Filiwaer { get; set; }
        public string Filiwaer2 { get; set; }
        public string Waer2 { get; set; }
        public decimal Vk_akt_EUR { get; set; }
        public int EgalisierungsNr { get; set; }
        public string Bestellnummer { get; set; }
        public string Warengruppe { get; set; }
        public string Warengruppen_Bez { get; set; }
        public string Saison { get; set; }
        public string SaisonBez { get; set; }
        public string Bild { get; set; }
        /// <summary>
        /// Editdat is a non-nullable DateTime, so an unset value is DateTime.MinValue.
        /// </summary>
        public DateTime Editdat { get; set; }
        public string Lief_Kurz { get; set; }
        public string Lief_lief { get; set; }
        public string Farbe { get; set; }
        public string Farbe_Bez { get; set; }
        public string Handelsmarke { get; set; }
        public string Handelsmarke_Bez { get; set; }
        public string Groessengang { get; set; }
        public string Zugabetext { get; set; }
        /// <summary>
        /// EkNetto and EBrutto are the only nullable prices, so a missing purchase price stays null
        /// instead of 0.
        /// </summary>
        public decimal? EkNetto { get; set; }
        public decimal? EBrutto { get; set; }
        public string Lagerplatz { get; set; }
        public string LagerNum { get; set; }
        public string Matr { get; set; }
        public string Matr_Bez { get; set; }
        public string Absatz { get; set; }
        public string Absatz_Bez { get; set; }
        public string Sohle { get; set; }
        public string Sohle_Bez { get; set; }
        public string Form { get; set; }
        public string Form_Bez { get; set; }
        public string Futter { get; set; }
        public string Futter_Bez { get; set; }
        public string Weite { get; set; }
        public string Weite_Bez { get; set; }
        public string Farb_Id { get; set; }
        public string Farb_Eas { get; set; }
        public string Farb_Bez { get; set; }
        /// <summary>
        /// Model sits next to Art.Modell, which is the field the example program prints.
        /// </summary>
        public string Model { get; set; }
        /// <summary>
        /// LetzterWareneingang is text here, as it is in ART, rather than a DateTime.
        /// </summary>
        public string LetzterWareneingang { get; set; }
        public int KeyKund { get; set; }
        /// <summary>
        /// Art is null until set, so code that reads Art.Modell, as the example does, needs it
        /// filled.
        /// </summary>
        public ART Art { get; set; }
    }

    /// <summary>
    /// Ergebnis des Etikettenlesens: Fehlerobjekt und Etikettendaten.
    /// </summary>
    public class EtikettenErgebnis
    {
        /// <summary>
        /// Buchungsfehler and Daten are both null on a new instance; nothing here creates them.
        /// </summary>
        public FehlerObjekt Buchungsfehler { get; set; }
        public IList<Etikettendaten> Daten { get; set; }
    }

    /// <summary>
    /// Artikeldaten für den Druck, als Text aufbereitet.
    /// </summary>
    public class ART
    {
        /// <summary>
        /// IDENTNR and IdentNr are two separate properties, since C# names are case-sensitive.
        /// </summary>
        public string IDENTNR { get; set; }
        public string NUMBER { get; set; }
        public string IdentNr { get; set; }
        public string ArtikelNr { get; set; }
        public string Barcode { get; set; }
        public string Bildname { get; set; }
        public string Bestellnummer { get; set; }
        public string Modell { get; set; }
        /// <summary>
        /// Even dates and amounts such as Valuta, Liefertermin and Mindestmenge are strings here.
        /// </summary>
        public string Valuta { get; set; }
        public string Groessengang { get; set; }
        public string GroessengangBez { get; set; }
        public string Farbe { get; set; }
        public string FarbeBez { get; set; }
        public string Form { get; set; }
        public string FormBez { get; set; }
        public string Lieferant { get; set; }
        public string LieferantBez { get; set; }
        public string Material { get; set; }
        public string MaterialBez { get; set; }
        public string StartSaison { get; set; }
        public string StartSaisonBez { get; set; }
        public string Warengruppe { get; set; }
        public string WarengruppeBez { get; set; }
        public string WarengruppeBezKurz { get; set; }
        /// <summary>
        /// The Fedas fields come in code and Bez pairs, like most attributes of this class.
        /// </summary>
        public string FedasKategorie { get; set; }
        public string FedasKategorieBez { get; set; }
        public string FedasErlebnis { get; set; }
        public string FedasErlebnisBez { get; set; }
        public string FedasHauptgruppe { get; set; }
        public string FedasHauptgruppeBez { get; set; }
        public string FedasUntergruppe { get; set; }
        public string FedasUntergruppeBez { get; set; }
        public string Weite { get; set; }
        public string WeiteBez { get; set; }
        public string Sohle { get; set; }
        public string SohleBez { get; set; }
        public string Futter { get; set; }
        public string FutterBez { get; set; }
        public string Absatz { get; set; }
        public string AbsatzBez { get; set; }
        public string Risiko { get; set; }
        public string RisikoBez { get; set; }
        public string Erlebnis { get; set; }
        public string ErlebnisBez { get; set; }
        public string Lagerplatz { get; set; }
        public string LagerplatzBez { get; set; }
        public string Jahreszeitenkennzeichen { get; set; }
        public string JahreszeitenkennzeichenBez { get; set; }
        public string Branche { get; set; }
        public string BrancheBez { get; set; }
        public string Praemie { get; set; }
        public string PraemieBez { get; set; }
        public string Handelsmarke { get; set; }
        public string HandelsmarkeBez { get; set; }
        public string Bemerkung { get; set; }
        /// <summary>
        /// ZuletztGeaendert is text, unlike Etikettendaten.Editdat, which is a DateTime.
        /// </summary>
        public string LetzterWareneingang { get; set; }
        public string ZuletztGeaendert { get; set; }
        public string Liefertermin { get; set; }
        public string Lagernummer { get; set; }
        public string LieferantenArtikelNr { get; set; }
        public string LieferantenAusfuehrung { get; set; }
        public string Eigenschaft1 { get; set; }
        public string Eigenschaft2 { get; set; }
        public string HerstellerArtikelNr { get; set; }
        public string Ursprungsland { get; set; }
        /// <summary>
        /// VPE1 to VPE6 are six separate text fields.
        /// </summary>
        public string VPE1 { get; set; }
        public string VPE2 { get; set; }
        public string VPE3 { get; set; }
        public string VPE4 { get; set; }
        public string VPE5 { get; set; }
        public string VPE6 { get; set; }
        public string Mindestmenge { get; set; }
        public string ZisFarbBez { get; set; }
        public string MindestGroesse { get; set; }
        public string MaximaleGroesse { get; set; }
        /// <summary>
        /// MwStProzent, KeyAgru and KeyAaus are the only non-string members. KeyAgru and KeyAaus
        /// share their types with Etikettendaten and Deti.
        /// </summary>
        public decimal MwStProzent { get; set; }
        public int KeyAgru { get; set; }
        public byte KeyAaus { get; set; }
    }
}
