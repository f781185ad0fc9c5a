/*
 * Reads, updates and deletes the print-job label rows in dbo.deti for one client (Mandant). The
 * select joins each row to article, variant, print-size, branch, supplier and job tables and gives
 * almost every column an alias. ErzeugeDatenObjektAus reads the row back by those aliases. Delete
 * and status update both take the single parameter array built by
 * _ErstelleParameterListeAnhandKeys. PruefeOffeneDruckjobs is a separate check that reports an
 * error while open print orders still exist for a job.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using ElvoNex;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public class DruckjobsEtikettenDatenMapper : DatenMapper<DruckjobsEtikettenDaten>, IDruckjobsEtikettenDatenMapper
    {
        protected override void _DefiniereGenerierteSqlStatements()
        {
            // All joins are inner joins, so a deti row is returned only when its article, variant,
            // print-size entry, branch, supplier and job rows all exist for the same client. The
            // print size comes from grps, matched through the article group agru_gg and the row's
            // position reference. Extra filter conditions are inserted at <<PlatzhalterWhere>>,
            // after the client condition.
            _SqlSelectAlle = @"
                SELECT 
                    deti_mandant, 
                    aaus_bild_name AS Bildname, 
                    aaus_lianr AS HerstellerArtikelnummer, 
                    agru_anr AS Artikelnummer, 
                    agru_libez AS Modell, 
                    grps_druck AS Druckgroesse,
                    deti_jobnr AS Jobnummer, 
                    djob_ettyp AS Etikettentyp,
                    deti_key_agru AS KeyAgru, 
                    deti_key_aaus AS KeyAaus, 
                    deti_key_fili AS KeyFili, 
                    deti_pos_ref AS PosRef, 
                    deti_Buchart AS Buchart, 
                    deti_Aktion AS Aktion, 
                    deti_menge AS Menge, 
                    deti_mond AS Uvp, 
                    deti_redu AS VkRedu, 
                    deti_soll AS VkSoll, 
                    deti_vk_ab AS VkAb, 
                    deti_vk_akt AS VkAkt, 
                    deti_anlagedatum AS Anlagedatum, 
                    deti_editdat AS EditDat, 
                    deti_ek_brutto AS EkBrutto, 
                    deti_ek_netto AS EkNetto, 
                    deti_status AS DetiStatus, 
                    fili_kurz AS Filiale, 
                    lief_kurz AS Hersteller
                FROM dbo.deti
                JOIN dbo.aaus ON aaus_mandant = deti_mandant AND aaus_key_agru = deti_key_agru AND aaus_key_aaus = deti_key_aaus
                JOIN dbo.agru ON agru_mandant = deti_mandant AND agru_key_agru = deti_key_agru
                JOIN dbo.grps ON grps_mandant = deti_mandant AND grps_gg = agru_gg AND grps_pos_ref = deti_pos_ref
                JOIN dbo.fili ON fili_mandant = deti_mandant AND fili_key_fili = deti_key_fili
                JOIN dbo.lief ON lief_mandant = deti_mandant AND lief_key_lief = agru_key_lief
                JOIN dbo.djob ON djob_mandant = deti_mandant AND djob_jobnr = deti_jobnr
                WHERE	deti_mandant	= @Mandant
                <<PlatzhalterWhere>>";
            
            // A row is identified here by client, job number, article, variant, branch, position
            // reference, booking kind, action and price-valid-from date, and all nine must match
            // for it to be deleted.
            _SqlDelete = @"DELETE FROM dbo.deti
                        WHERE deti_mandant = @Mandant
                        AND deti_jobnr = @deti_jobnr
                        AND deti_key_agru = @deti_key_agru
                        AND deti_key_aaus = @deti_key_aaus
                        AND deti_key_fili = @deti_key_fili
                        AND deti_pos_ref = @deti_pos_ref
                        AND deti_Buchart = @deti_Buchart
                        AND deti_Aktion = @deti_Aktion
                        AND deti_vk_ab = @deti_vk_ab";

            _SqlInsert = "Unter normalen Umständen wird dies eine Fehlermeldung verursachen!";
            // Only deti_status is written, and rows are matched on six of the key columns, leaving
            // out booking kind, action and valid-from date. One call therefore sets the status of
            // every row that shares those six values.
            _SqlUpdate = @"UPDATE dbo.deti
                        SET deti_status = @deti_status
                        WHERE deti_mandant = @Mandant
                        AND deti_jobnr = @deti_jobnr
                        AND deti_key_agru = @deti_key_agru
                        AND deti_key_aaus = @deti_key_aaus
                        AND deti_key_fili = @deti_key_fili
                        AND deti_pos_ref = @deti_pos_ref";

        }

        /// <summary>
        /// Deletion reuses the same key parameter list that saving uses.
        /// </summary>
        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(DruckjobsEtikettenDaten element)
        {
            return _ErstelleParameterListeAnhandKeys(element);
        }

        public override DruckjobsEtikettenDaten ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            // The column names read here must stay in step with the aliases in _SqlSelectAlle.
            // Only the client is read by its raw column name deti_mandant, because the select
            // gives it no alias.
            DruckjobsEtikettenDaten element = new DruckjobsEtikettenDaten();
            element.Mandant = base._ErmittleWert<byte>(datensatz, "deti_mandant");
            element.DjobNr = base._ErmittleWert<int>(datensatz, "Jobnummer");
            element.DjobEttyp = base._ErmittleWert<string>(datensatz, "Etikettentyp");
            element.KeyAgru = base._ErmittleWert<int>(datensatz, "KeyAgru");
            element.Bildname = base._ErmittleWert<string>(datensatz, "Bildname");
            element.HerstellerArtikelnummer = base._ErmittleWert<string>(datensatz, "HerstellerArtikelnummer");
            element.Artikelnummer = base._ErmittleWert<string>(datensatz, "Artikelnummer");
            element.Modell = base._ErmittleWert<string>(datensatz, "Modell");
            element.Druckgroesse = base._ErmittleWert<string>(datensatz, "Druckgroesse");
            element.KeyAaus = base._ErmittleWert<byte>(datensatz, "KeyAaus");
            element.KeyFili = base._ErmittleWert<int>(datensatz, "KeyFili");
            element.PosRef = base._ErmittleWert<byte>(datensatz, "PosRef");
            element.Buchart = base._ErmittleWert<byte>(datensatz, "Buchart");
            element.Aktion = base._ErmittleWert<int>(datensatz, "Aktion");
            element.Menge = base._ErmittleWert<decimal>(datensatz, "Menge");
            element.Uvp = base._ErmittleWert<decimal>(datensatz, "Uvp");
            element.VkRedu = base._ErmittleWert<decimal>(datensatz, "VkRedu");
            element.VkSoll = base._ErmittleWert<decimal>(datensatz, "VkSoll");
            element.VkAb = base._ErmittleWert<DateTime>(datensatz, "VkAb");
            element.VkAkt = base._ErmittleWert<decimal>(datensatz, "VkAkt");
            element.Anlagedatum = base._ErmittleWert<DateTime>(datensatz, "Anlagedatum");
            element.EditDat = base._ErmittleWert<DateTime>(datensatz, "EditDat");
            element.EkBrutto = base._ErmittleWert<decimal>(datensatz, "EkBrutto");
            element.EkNetto = base._ErmittleWert<decimal>(datensatz, "EkNetto");
            element.DetiStatus = base._ErmittleWert<byte>(datensatz, "DetiStatus");
            element.Filiale = base._ErmittleWert<string>(datensatz, "Filiale");
            element.Hersteller = base._ErmittleWert<string>(datensatz, "Hersteller");
            // ElementStatus.Verbunden is the same state the other mappers here set on objects
            // built from a database row.
            element.Status = ElementStatus.Verbunden;
            return element;
        }

        protected override void _PruefeSchluesselFelder(DruckjobsEtikettenDaten element)
        {
            // Auf Schlüsselfelder wird nicht geprüft, da sie nach dem Speichern noch null oder 0 sind
        }

        /// <summary>
        /// Looks in dbo.dauf for print orders of the given client and job whose status is Offen.
        /// Any returned row yields a FehlerObjekt carrying the resource key; no row yields an empty
        /// FehlerObjekt. Example: job 17 with two open orders returns two rows, and deletion is
        /// refused.
        /// </summary>
        public FehlerObjekt PruefeOffeneDruckjobs(ServerParameter serverParameter, int jobNr)
        {
            var filterliste = new List<Filterkriterium>();
            filterliste.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.Keiner, Operator.Gleich, "dauf_mandant", serverParameter.Mandant));
            filterliste.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.Keiner, Operator.Gleich, "dauf_jobnr", jobNr));
            // Status Offen is the same value the job list uses for open print orders.
            filterliste.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.Keiner, Operator.Gleich, "dauf_status", (int)DaufStatusEnum.Offen));
            // The three criteria are appended at <<PlatzhalterWhere>>, so the client is checked
            // both by @Mandant and by the dauf_mandant criterion.
            const string SqlPruefeAufOffeneDruckjobs = @"SELECT dauf_key_dauf FROM dbo.dauf WHERE dauf_mandant = @Mandant <<PlatzhalterWhere>>";
            ObservableCollection<DruckjobsEtikettenDaten> listeAller = _HoleAlleFuerFilter(serverParameter, filterliste, SqlPruefeAufOffeneDruckjobs);
            // Only the number of returned rows matters; their contents are not used.
            if (listeAller.Count > 0)
            {
                return new FehlerObjekt("EtikettKannNichtGelöschtWerden_EsGibtNochOffeneDruckaufträge");
            }
            else
            {
                return new FehlerObjekt();
            }
        }

        protected IDataParameter[] _ErstelleParameterListeAnhandKeys(DruckjobsEtikettenDaten element)
        {
            return new IDataParameter[]
            {
                Abfragen.ErzeugeParameter("@Mandant", element.Mandant),
                Abfragen.ErzeugeParameter("@deti_jobnr", element.DjobNr),
                Abfragen.ErzeugeParameter("@deti_key_agru", element.KeyAgru),
                Abfragen.ErzeugeParameter("@deti_key_aaus", element.KeyAaus),
                Abfragen.ErzeugeParameter("@deti_key_fili", element.KeyFili),
                Abfragen.ErzeugeParameter("@deti_pos_ref", element.PosRef),
                Abfragen.ErzeugeParameter("@deti_Buchart", element.Buchart),
                Abfragen.ErzeugeParameter("@deti_Aktion", element.Aktion),
                Abfragen.ErzeugeParameter("@deti_vk_ab", element.VkAb),
                Abfragen.ErzeugeParameter("@deti_status", element.DetiStatus)
            };
        }

        /// <summary>
        /// Because the update statement writes only deti_status, this list carries the row keys
        /// plus that one changed value.
        /// </summary>
        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(DruckjobsEtikettenDaten element)
        {
            return _ErstelleParameterListeAnhandKeys(element);
        }
    }
}
