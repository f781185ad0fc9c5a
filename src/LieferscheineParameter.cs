/*
 * Carries the print settings for one delivery-note job and gives them value equality. Equals,
 * GetHashCode and the == and != operators compare the job settings together with the members
 * required by the implemented mapping interfaces. The field list takes part both as text and as a
 * list. LieferscheineParameterMapper fills the list by splitting the text, so the two are stored
 * separately.
 */
namespace ElvoNex.Datenzugriff
{
    using System;
    using System.Collections.Generic;
    using GlobaleDefinitionen;
    using GlobaleDefinitionen.Interfaces;
    using System.ComponentModel;

    using GlobaleDefinitionen.Extensions;

    public class LieferscheineParameter : IBuchungsparameter, ILieferscheineParameter, IEquatable<LieferscheineParameter>, IAbbildung, IAbbildungBasis, INotifyPropertyChanged
    {
        public int JobNr { get;  set; }

        public byte Sortierung { get;  set; }

        public bool Kopie { get; set; }

        public bool Seitenumbruch { get; set; }

        public string Sprache { get; set; }

        /// <summary>
        /// Comma-separated field list as read from the database. FeldListe holds the split form,
        /// and both take part in equality and hashing.
        /// </summary>
        public string FeldListeAlsString { get; set; }
        public IList<string> FeldListe { get; set; }

        /// <summary>
        /// Shows only the job settings; Mandant, the field lists and the mapping members are left
        /// out.
        /// </summary>
        public override string ToString()
        {
            return $"JobNr {JobNr}, Sprache {Sprache}, Sortierung {Sortierung}, Kopie {Kopie}, Seitenumbruch {Seitenumbruch}";
        }

        /// <summary>
        /// The static object.Equals returns true for two nulls and false for exactly one null
        /// before calling the virtual Equals(object), so neither operator throws on null operands.
        /// </summary>
        public static bool operator ==(LieferscheineParameter left, LieferscheineParameter right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(LieferscheineParameter left, LieferscheineParameter right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// The reference checks come first: null gives false, and the same instance gives true
        /// without comparing any field. Fields are then compared in order, and evaluation stops at
        /// the first difference. FeldListe is compared through the IstGleich extension.
        /// </summary>
        public bool Equals(LieferscheineParameter other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(this.Kennzeichen, other.Kennzeichen) && string.Equals(this.Kennzeichentext, other.Kennzeichentext) && Equals(this.Schluessel, other.Schluessel)
                   && string.Equals(this.Bezeichnung, other.Bezeichnung) && string.Equals(this.Anzeigetext, other.Anzeigetext) && Equals(this.ID, other.ID) && this.Status == other.Status
                   && this.Mandant == other.Mandant && Equals(this.Suchen, other.Suchen) && this.Ausgewaehlt.Equals(other.Ausgewaehlt) && this.NichtAusgewaehlt.Equals(other.NichtAusgewaehlt)
                   && JobNr == other.JobNr && Sortierung == other.Sortierung && Kopie.Equals(other.Kopie) && Seitenumbruch.Equals(other.Seitenumbruch) && string.Equals(Sprache, other.Sprache)
                   && string.Equals(FeldListeAlsString, other.FeldListeAlsString) && FeldListe.IstGleich(other.FeldListe);
        }

        /// <summary>
        /// The exact runtime types must match, so an instance of a derived type never equals a
        /// plain LieferscheineParameter, even when all fields agree.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((LieferscheineParameter)obj);
        }

        /// <summary>
        /// Each field is combined by multiplying the running value by 397 and XOR-ing in the
        /// field's hash. Null reference fields contribute 0, and unchecked lets the multiplication
        /// wrap on overflow instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (this.Kennzeichen != null ? this.Kennzeichen.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Kennzeichentext != null ? this.Kennzeichentext.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Schluessel != null ? this.Schluessel.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Bezeichnung != null ? this.Bezeichnung.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Anzeigetext != null ? this.Anzeigetext.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.ID != null ? this.ID.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int)this.Status;
                hashCode = (hashCode * 397) ^ this.Mandant.GetHashCode();
                hashCode = (hashCode * 397) ^ (this.Suchen != null ? this.Suchen.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ this.Ausgewaehlt.GetHashCode();
                hashCode = (hashCode * 397) ^ this.NichtAusgewaehlt.GetHashCode();
                // JobNr serves as its own hash.
                hashCode = (hashCode * 397) ^ JobNr;
                hashCode = (hashCode * 397) ^ Sortierung.GetHashCode();
                hashCode = (hashCode * 397) ^ Kopie.GetHashCode();
                hashCode = (hashCode * 397) ^ Seitenumbruch.GetHashCode();
                hashCode = (hashCode * 397) ^ (Sprache != null ? Sprache.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FeldListeAlsString != null ? FeldListeAlsString.GetHashCode() : 0);
                // Hashes the list's entries, as Equals compares them.
                hashCode = (hashCode * 397) ^ (FeldListe != null ? string.Join(",", FeldListe).GetHashCode() : 0);

                return hashCode;
            }
        }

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
        public ElementStatus Status { get; set; }
        /// <summary>
        /// Mandant and Status take part in equality, so two otherwise identical settings for the
        /// same job differ when they belong to different clients.
        /// </summary>
        public byte Mandant { get; set; }
        public Func<Dictionary<string, object>, Type, IAbbildung> Suchen { get; set; }
        public bool Ausgewaehlt { get; set; }
        public bool NichtAusgewaehlt { get; set; }
        public void SetzeAusgewaehltOhnePropertyChanged(bool ausgewaehlt)
        {
            throw new NotImplementedException();
        }
    }
}
