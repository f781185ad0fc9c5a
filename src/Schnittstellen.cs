/*
 * Declares the contracts of the data-access layer. These are a generic mapper interface for
 * reading, saving and deleting table elements, specialised mappers for print orders, print jobs,
 * print layouts, label and delivery-note data, and the query executor and database access
 * underneath them. A mapper receives its database access through InitialisiereMapper and exposes
 * its query executor as Abfragen. The delivery-note code uses Abfragen to create parameters and to
 * initialise helper objects.
 */
namespace ElvoNex.Datenzugriff
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;

    using GlobaleDefinitionen;

    /// <summary>
    /// Initialisiere must be called with a query executor before ErstelleAus.
    /// LieferscheinDatenErmittler does so on a new instance for every row.
    /// </summary>
    public interface IArtObjektErsteller
    {
        void Initialisiere(IAbfragenAusfuehrer abfragen);

        /// <summary>
        /// Builds an ART from the record passed in, which for a reader is the row it is currently
        /// positioned on.
        /// </summary>
        ART ErstelleAus(IDataRecord datensatz);
    }

    public interface IDaufMapper : IDatenMapper<Dauf>
    {
        void AktualisiereStatus(ServerParameter serverParameter, Dauf dauf);

        bool WirdReferenziert(ServerParameter serverParameter, string reportName);

        int LoescheReportZuordnungen(ServerParameter serverParameter, string reportName);
    }
    
    public interface IDetiMapper : IDatenMapper<Deti>
    {
        int ErmittleAnzahlDetis(ServerParameter serverParameter, int djobNr, int ungleichStatus);
    }

    public interface IDjobMapper : IDatenMapper<Djob>
    {
        int ErmittleMaxDjobNr(ServerParameter parameter);
        int KopiereDjobEintrag(ServerParameter parameter, int djobNr, string djobEttyp);
        void AktualisiereStatus(ServerParameter serverParameter, Djob djob);
        FehlerObjekt AktualisiereStatusFuerDjobs(ServerParameter serverParameter, IList<int> djobNummern, DjobStatusEnum neuerDjobStatus);
        Djob HoleLetztenEtikettenDruckjobFuerEditor(ServerParameter serverParameter);
    }

    public interface IDruckauftragMapper : IDatenMapper<Druckauftrag>
    {
        /// <summary>
        /// Erstellt ObseravableCollection des vorhandenen Druckauftragsobjekte, wenn keine
        /// vorhanden sind wird eine leere ObservableCollection zurückgegeben
        /// </summary>
        /// <param name="serverParameter">Parameter vom Server</param>
        /// <returns>Liefert ggf vorhandene Druckaufträge als ObservableCollection</returns>
        ObservableCollection<Druckauftrag> HoleDruckauftraege(ServerParameter serverParameter);

        /// <summary>
        /// Erstellt ein Druckauftragsobjekte zu einem übergebenen Namen
        /// </summary>
        /// <param name="serverParameter">Parameter vom Server</param>
        /// <param name="rechnerName">Rechnername</param>
        /// <returns>Druckauftragsobjekte für den übergebenen Namen</returns>
        Druckauftrag HoleDruckauftragFuer(ServerParameter serverParameter, string rechnerName);

        /// <summary>
        /// Löscht die Druckaufträge mit den angegebenen Nummern
        /// </summary>
        /// <param name="serverParameter">Parameter vom Server</param>
        /// <param name="listeDaufKeys">Nummern der zu löschenden Druckaufträge</param>
        /// <returns>Ergebnis des Löschens</returns>
        FehlerObjekt LoescheDruckauftraege(ServerParameter serverParameter, IList<int> listeDaufKeys);

        FehlerObjekt AktualisiereDruckauftraegeStatus( ServerParameter parameter, IList<int> druckauftragKeys, DaufStatusEnum druckauftragStatus );

        Druckauftrag HoleEtikettenDruckauftragFuer(ServerParameter serverParameter, string rechnerName, int druckauftragNummer);
    }

    public interface IDruckjobsEtikettenDatenMapper: IDatenMapper<DruckjobsEtikettenDaten>
    {
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Aufträge", Justification = "BenutzerFachassistent sind Namen von Programmen / Programmnamen")]
        FehlerObjekt PruefeOffeneDruckjobs(ServerParameter serverParameter, int jobNr);

    }

    public interface IDruckjobsMapper : IDatenMapper<Druckjobs>
    {
        Ergebnis SetzeDruckjobStatus( ServerParameter serverParameter, IList<int> listeDjobnummer, int status);

        Ergebnis LoescheDruckjobs(ServerParameter serverParameter, IList<int> listeDjobnummer);

        /// <summary>
        /// Besides the filter criteria, this overload takes two int arguments, etikett and
        /// lieferschein. It returns the list wrapped in an Ergebnis rather than directly, as the
        /// base overload does.
        /// </summary>
        Ergebnis<ObservableCollection<Druckjobs>> HoleAlleFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien, int etikett, int lieferschein);
    }

    public interface IDsvrMapper : IDatenMapper<Dsvr>
    {
        int LoescheWennNichtInDruckauftragReferenziert(ServerParameter serverParameter,int id);

        ObservableCollection<Dsvr> HoleDruckerListeDistinct(ServerParameter serverParameter);
    }

    public interface IDsvrSucheMapper : IDatenMapper<DsvrSuche>
    {
        /// <summary>
        /// One overload searches by text with a hit limit and an optional filter; the other
        /// searches by computer name and a list of print layouts.
        /// </summary>
        ObservableCollection<DsvrSuche> HoleSuchergebnisFuerTyp( ServerParameter serverParameter, string suchText, int maximaleAnzahlTreffer, GruppierungsebeneTyp gruppierungsebeneTyp, string filter = "");
        ObservableCollection<DsvrSuche> HoleSuchergebnisFuerTyp(ServerParameter serverParameter, string rechnerName, IList<string> druckLayouts, GruppierungsebeneTyp gruppierungsebeneTyp );
    }

    public interface IEtikettenDatenErmittler
    {
        /// <summary>
        /// Liste von LEFT JOIN Statements, für den Select.
        /// </summary>
        IList<string> JoinListe { get; set; }

        /// <summary>
        /// Liste von Feldnamen, für den Select.
        /// </summary>
        IList<string> Feldliste { get; set; }

        void InitialisiereAusfuehrer(IDbZugriff dbZugriff);
        /// <summary>
        /// One overload takes no statement; the other takes the SQL text from the caller, like the
        /// delivery-note reader does.
        /// </summary>
        EtikettenErgebnis Execute(ServerParameter serverParameter, EtikettenParameter etikettenParameter);
        EtikettenErgebnis Execute(ServerParameter serverParameter, EtikettenParameter etikettenParameter, string sqlStatement);

        string LiesSelectStatement();
    }

    public interface IEtikettenParameterMapper : IDatenMapper<EtikettenParameter>
    {
        /// <summary>
        /// Same shape as ILieferscheineParameterMapper.ErstelleFuer, keyed by the print order
        /// number.
        /// </summary>
        EtikettenParameter ErstelleFuer(ServerParameter serverParameter, int druckAuftragsNummer);
    }

    /// <summary>
    /// LieferscheinDatenErmittler maps one row onto these members. It sets PosRef only on an
    /// entry's sizes, not on the entry itself.
    /// </summary>
    public interface ILieferscheinDaten
    {
        int KeyAgru { get; set; }
        byte KeyAaus { get; set; }
        byte PosRef { get; set; }
        int Herstellernummer { get; set; }
        string Hersteller { get; set; }
        string Artikelnummer { get; set; }
        string Modell { get; set; }
        string HerstellerAnr { get; set; }
        string LsArtikel { get; set; }
        string Lagerplatz { get; set; }
        DateTime Buchungsdatum { get; set; }
        int AnFiliFili { get; set; }
        string AnFiliKurz { get; set; }
        int VonFiliFili { get; set; }
        string VonFiliKurz { get; set; }
        /// <summary>
        /// For a merged entry, Menge and MengeOffen are sums over its sizes.
        /// </summary>
        int Menge { get; set; }
        int MengeOffen { get; set; }
        decimal VkSollChargeBrutto { get; set; }
        decimal VkAktBrutto { get; set; }
        string Benutzer { get; set; }
        string BildName { get; set; }
    }

    public interface ILieferscheinDatenErmittler
    {
        LieferscheinErgebnis Execute(ServerParameter serverParameter, LieferscheineParameter parameter, string sqlStatement);
    }

    public interface ILieferscheinErgebnis
    {
        FehlerObjekt Buchungsfehler { get; set; }
        /// <summary>
        /// Holds the entries already merged by article, branches and grouping keys, with
        /// continuation entries once an entry reaches 23 sizes.
        /// </summary>
        IList<LieferscheinDaten> Daten { get; set; }
    }

    /// <summary>
    /// A subset of the settings in LieferscheineParameter; the field list is not part of it.
    /// </summary>
    public interface ILieferscheineParameter
    {
        int JobNr { get; set; }
        byte Sortierung { get; set; }
        bool Kopie { get; set; }
        bool Seitenumbruch { get; set; }
        string Sprache { get; set; }
    }

    public interface ILieferscheineParameterMapper : IDatenMapper<LieferscheineParameter>
    {
        /// <summary>
        /// The implementation returns null when no settings row exists for the print order.
        /// </summary>
        LieferscheineParameter ErstelleFuer(ServerParameter serverParameter, int druckAuftragsNummer);
           
    }

    /// <summary>
    /// Lesen, Speichern und Löschen der Elemente einer Tabelle.
    /// </summary>
    public interface IDatenMapper<T> : IMitAbfragenAusfuehrern
    {
        ObservableCollection<T> HoleAlle(ServerParameter parameter);

        ObservableCollection<T> HoleKurzliste(ServerParameter parameter);

        ObservableCollection<T> HoleAlleFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien);

        ObservableCollection<T> HoleAlleFuerFilterListenVerarbeitung(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien);

        void Speichere(ServerParameter parameter, T element);

        void SpeichereListe(ServerParameter parameter, IList<T> element);

        void Loesche(ServerParameter parameter, T element);

        /// <summary>
        /// Meldungen der letzten Prüfung oder der letzten fehlgeschlagenen Abfrage.
        /// </summary>
        FehlerObjekt AktuelleFehlermeldungen { get; set; }

        void LoescheFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien);

        void InitialisiereMapper(IDbZugriff dbZugriff);
    }

    public interface IMitAbfragenAusfuehrern
    {
        /// <summary>
        /// The query executor a mapper uses for parameters, typed values and statements.
        /// LieferscheinDatenErmittler passes it on to ArtObjektErsteller.
        /// </summary>
        IAbfragenAusfuehrer Abfragen { get; set; }
    }

    public interface IDatenMapperZurSuche<T>
    {
        ObservableCollection<T> HoleSuchergebnis(ServerParameter parameter, string suchText, int maximaleAnzahlTreffer, string filter = "");
    }

    public interface IDaeeMapper : IDatenMapper<Daee>
    {
    }

    public interface IDaleMapper : IDatenMapper<Dale>
    {
    }

    public interface IDsvbMapper : IDatenMapper<Dsvb>
    {
    }

    public interface IEtikettDruckDatenMapper : IDatenMapper<EtikettDruckDaten>
    {
    }

    public interface IDruckLayoutMapper : IDatenMapper<DruckLayout>, IDatenMapperZurSuche<DruckLayout>
    {
    }

    /// <summary>
    /// Führt Statements über einen Datenbankzugriff aus; jeder Aufruf öffnet und schließt seine
    /// eigene Verbindung.
    /// </summary>
    public interface IAbfragenAusfuehrer
    {
        IDataParameter ErzeugeParameter(string name, object wert);

        /// <summary>
        /// CommandType defaults to Text, so plain SQL needs no extra argument.
        /// </summary>
        int FuehreStatementAus(ServerParameter serverParameter, string sqlStatement, IDataParameter[] parameter, CommandType commandType = CommandType.Text);

        /// <summary>
        /// Returns a single value typed as object, which the caller converts.
        /// </summary>
        object ErmittleWertAusStatement(ServerParameter serverParameter, string sqlStatement, IDataParameter[] parameter, CommandType commandType);

        /// <summary>
        /// Der Reader schließt seine Verbindung, wenn er geschlossen wird.
        /// </summary>
        IDataReader ErstelleReader(ServerParameter serverParameter, string sqlStatement, IDataParameter[] parameter, CommandType commandType);

        /// <summary>
        /// This overload takes parameters as a name-to-value dictionary instead of prepared
        /// IDataParameter objects.
        /// </summary>
        IDataReader ErstelleReader(ServerParameter serverParameter, string sqlStatement, Dictionary<string, object> parameter);

        /// <summary>
        /// Reads the named column of the given record as a value of type T.
        /// </summary>
        T ErmittleWert<T>(IDataRecord datensatz, string feldname);
    }

    /// <summary>
    /// Der Datenbankzugriff, den der Aufrufer übergibt.
    /// </summary>
    public interface IDbZugriff
    {
        IDbConnection ErstelleVerbindung(ServerParameter serverParameter);

        IDataParameter ErzeugeParameter(string name, object wert);
    }
}
