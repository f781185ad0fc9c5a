/*
 * Holds one line of article, manufacturer, branch, quantity, price and date data together with a
 * size list and an ART object. Equality and hashing use the same fixed set of fields, namely the
 * IAbbildung members plus selected line fields, so the two stay consistent. The == and !=
 * operators go through object.Equals, which handles nulls and then reaches the overridden Equals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Interfaces;

namespace ElvoNex.Datenzugriff
{
    public class LieferscheinDaten : ILieferscheinDaten
    {
        public int KeyAgru { get; set; }
        public byte KeyAaus { get; set; }
        public byte PosRef { get; set; }
        public int Herstellernummer { get; set; }
        public string Hersteller { get; set; }
        public string Artikelnummer { get; set; }
        public string Modell { get; set; }
        public string HerstellerAnr { get; set; }
        public string LsArtikel { get; set; }
        public string Lagerplatz { get; set; }
        public DateTime Buchungsdatum { get; set; }
        public int AnFiliFili { get; set; }
        public string AnFiliKurz { get; set; }
        public int VonFiliFili { get; set; }
        public string VonFiliKurz { get; set; }
        public int Menge { get; set; }
        public int MengeOffen { get; set; }
        public decimal VkSollChargeBrutto { get; set; }
        public decimal VkAktBrutto { get; set; }
        public string Benutzer { get; set; }
        public string BildName { get; set; }
        public DateTime Druckdatum { get; set; }
        public bool IstFortsetzung { get; set; }
        public ART Art { get; set; }
        /// <summary>
        /// Groessen is a public field, not a property. It is not compared in Equals or hashed, and
        /// neither are KeyAgru, KeyAaus, PosRef, Herstellernummer, Hersteller, Modell,
        /// Buchungsdatum, Druckdatum, both prices, Benutzer, IstFortsetzung or Art, so lines that
        /// differ only in these count as equal.
        /// </summary>
        public List<DruckGroesseInfo> Groessen;

        /// <summary>
        /// The label Anr shows Artikelnummer; null strings appear as empty text in the output.
        /// </summary>
        public override string ToString()
        {

            return String.Format(
                "LsArtikel {0}, VonFiliale {1}-{2}, AnFiliale {3}-{4}, Anr {5}, HerstellerAnr {6}, MengeOffen {7}, Menge {8}, Lagerplatz {9} ",
                LsArtikel, VonFiliFili, VonFiliKurz, AnFiliFili, AnFiliKurz, Artikelnummer, HerstellerAnr, MengeOffen, Menge, Lagerplatz);
        }

        #region Implementation of IEquatable<LieferscheinDaten>

        /// <summary>
        /// ID is a Dictionary compared with object.Equals, which for Dictionary means reference
        /// identity, so two lines holding separate dictionaries with equal content are not equal.
        /// Suchen is compared as a delegate, by target and method.
        /// </summary>
        public bool Equals(LieferscheinDaten other)
        {
            if(ReferenceEquals(null, other))
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(Kennzeichen, other.Kennzeichen)
                   && string.Equals(Kennzeichentext, other.Kennzeichentext) && Equals(Schluessel, other.Schluessel)
                   && string.Equals(Bezeichnung, other.Bezeichnung) && string.Equals(Anzeigetext, other.Anzeigetext)
                   && Equals(ID, other.ID) && Status == other.Status && Mandant == other.Mandant && Equals(Suchen, other.Suchen)
                   && Ausgewaehlt.Equals(other.Ausgewaehlt) && NichtAusgewaehlt.Equals(other.NichtAusgewaehlt)
                   && string.Equals(LsArtikel, other.LsArtikel) && AnFiliFili == other.AnFiliFili
                   && string.Equals(AnFiliKurz, other.AnFiliKurz) && VonFiliFili == other.VonFiliFili
                   && string.Equals(VonFiliKurz, other.VonFiliKurz) && string.Equals(Artikelnummer, other.Artikelnummer)
                   && string.Equals(HerstellerAnr, other.HerstellerAnr) && string.Equals(BildName, other.BildName)
                   && MengeOffen == other.MengeOffen && Menge == other.Menge && string.Equals(Lagerplatz, other.Lagerplatz);
        }

        #endregion

        /// <summary>
        /// The exact runtime type must match, so a derived instance is never equal to a base
        /// instance even when all compared fields agree.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(ReferenceEquals(null, obj))
            {
                return false;
            }

            if(ReferenceEquals(this, obj))
            {
                return true;
            }

            if(obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((LieferscheinDaten) obj);
        }

        /// <summary>
        /// Folds the fields that Equals compares, in the same order, as hash = hash * 397 ^ next,
        /// with null references contributing 0. For example, with hash 1 and next value 2, 1 * 397
        /// = 397 and 397 ^ 2 = 399.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the multiplication wrap on overflow instead of throwing. Every hashed
            // member can change after construction, so an instance changed while it sits in a
            // hash-based collection can no longer be found under its old hash.
            unchecked
            {
                int hashCode = Kennzeichen != null ? Kennzeichen.GetHashCode() : 0;

                hashCode = (hashCode * 397) ^ (Kennzeichentext != null ? Kennzeichentext.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ (Schluessel != null ? Schluessel.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ (Bezeichnung != null ? Bezeichnung.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ (Anzeigetext != null ? Anzeigetext.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ (ID != null ? ID.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ (int) Status;

                hashCode = (hashCode * 397) ^ Mandant.GetHashCode();

                hashCode = (hashCode * 397) ^ (Suchen != null ? Suchen.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ Ausgewaehlt.GetHashCode();

                hashCode = (hashCode * 397) ^ NichtAusgewaehlt.GetHashCode();

                hashCode = (hashCode * 397) ^ (LsArtikel != null ? LsArtikel.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ AnFiliFili;

                hashCode = (hashCode * 397) ^ (AnFiliKurz != null ? AnFiliKurz.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ VonFiliFili;

                hashCode = (hashCode * 397) ^ (VonFiliKurz != null ? VonFiliKurz.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ (Artikelnummer != null ? Artikelnummer.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ (HerstellerAnr != null ? HerstellerAnr.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ (BildName != null ? BildName.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ MengeOffen;

                hashCode = (hashCode * 397) ^ Menge;

                hashCode = (hashCode * 397) ^ (Lagerplatz != null ? Lagerplatz.GetHashCode() : 0);
                return hashCode;
            }
        }

        #region Implementation of IAbbildung

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                throw new NotImplementedException();
            }

            remove
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Kennzeichen through Anzeigetext, and ID, have private setters; they are compared in
        /// Equals and hashed like the other fields.
        /// </summary>
        public IComparable Kennzeichen { get; private set; }

        public string Kennzeichentext { get; private set; }

        public object Schluessel { get; private set; }

        public string Bezeichnung { get; private set; }

        public string Anzeigetext { get; private set; }

        public void AktualisiereZuletztgeaendert(ServerParameter serverParameter)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, object> ID { get; private set; }

        /// <summary>
        /// Compared with == in Equals and hashed as its underlying integer value.
        /// </summary>
        public ElementStatus Status { get; set; }

        public byte Mandant { get; set; }

        public Func<Dictionary<string, object>, Type, IAbbildung> Suchen { get; set; }

        public bool Ausgewaehlt { get; set; }

        public bool NichtAusgewaehlt { get; set; }

        public void SetzeAusgewaehltOhnePropertyChanged(bool ausgewaehlt)
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// Static object.Equals returns true for two nulls and false for exactly one null;
        /// otherwise it calls the Equals(object) override.
        /// </summary>
        public static bool operator ==(LieferscheinDaten left, LieferscheinDaten right)
        {
            return Equals(left, right);
        }

        /// <summary>
        /// Exact negation of ==, so it follows the same null handling.
        /// </summary>
        public static bool operator !=(LieferscheinDaten left, LieferscheinDaten right)
        {
            return !Equals(left, right);
        }
    }
}
