/*
 * Runs the print service's lookups once against an ErsatzDatenbank. It loads data, reads the open
 * print order of workplace KASSE01 and builds that order's label parameters from its key. It then
 * fills the placeholders of the label select, prints each label, and lists the delivery notes of
 * job 2. Each object below is initialized with the same database object before its first query,
 * and the database is disposed when the using block ends.
 */
using System;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using SqlServerErsatz;

namespace Beispiel
{
    /// <summary>
    /// Der Teil des Druckdienstes, der die Mapper aufruft: holt den offenen Druckauftrag eines
    /// Arbeitsplatzes mit seinen Etikettenparametern und -zeilen und die Lieferscheine eines Jobs,
    /// hier aus dem Stand-in für SQL Server mit seinen Beispieldaten.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            using (var datenbank = new ErsatzDatenbank())
            {
                datenbank.LadeBeispieldaten();
                // The same ServerParameter object goes to every call below.
                var serverParameter = new ServerParameter { Mandant = 1, UserId = 1, Editor = 1, Sprache = "de" };

                var druckauftragMapper = new DruckauftragMapper();
                // Initialization has to come before the first query on each of the objects below.
                druckauftragMapper.InitialisiereMapper(datenbank);
                var auftrag = druckauftragMapper.HoleDruckauftragFuer(serverParameter, "KASSE01");
                Console.WriteLine("Offener Druckauftrag von KASSE01: {0}, Job {1}, Report {2}, Status {3}",
                                  auftrag.dauf_key_dauf, auftrag.dauf_jobnr, auftrag.dsvr_reportname, auftrag.DaufStatusText);

                var parameterMapper = new EtikettenParameterMapper();
                parameterMapper.InitialisiereMapper(datenbank);
                // The parameters are looked up by the key of the order just read, so they belong
                // to that order.
                var etikettenParameter = parameterMapper.ErstelleFuer(serverParameter, auftrag.dauf_key_dauf);
                Console.WriteLine("Etikettenparameter: Job {0}, Sortierung {1}, Felder {2}, leere Etiketten {3}",
                                  etikettenParameter.JobNr, etikettenParameter.Sortierungsliste,
                                  string.Join("|", etikettenParameter.FeldListe), etikettenParameter.AnzahlLeereEtiketten);

                var ermittler = new EtikettenDatenErmittler();
                ermittler.InitialisiereAusfuehrer(datenbank);
                // Each Replace fills one placeholder if the statement contains it. The extra
                // columns start with a comma so they follow the statement's own column list, no
                // join is added, and rows are sorted by anr and then pos_ref.
                var statement = ermittler.LiesSelectStatement()
                                         .Replace("<<PlatzhalterFeldListe>>", ", agru_anr, agru_matchcode, agru_libez, aaus_bild_name, aaus_farbe")
                                         .Replace("<<PlatzhalterJoin>>", string.Empty)
                                         .Replace("<<PlatzhalterOrderBy>>", "ORDER BY anr, pos_ref");
                foreach (var etikett in ermittler.Execute(serverParameter, etikettenParameter, statement).Daten)
                {
                    // {4:0.00} prints the price with two decimals in the current culture, so 59.9
                    // shows as 59.90 or 59,90.
                    Console.WriteLine("  Etikett {0} {1} Größe {2} Filiale {3} {4:0.00} EUR", etikett.Anr, etikett.Art.Modell,
                                      etikett.Groesse, etikett.Fili_Kurz, etikett.Vk_akt);
                }

                var lieferscheinErmittler = new LieferscheinDatenErmittler();
                lieferscheinErmittler.InitialisiereMapper(datenbank);
                // Only JobNr is set on the parameters, and the statement is the static
                // LieferscheinStatement of ErsatzDatenbank.
                var lieferscheine = lieferscheinErmittler.Execute(serverParameter, new LieferscheineParameter { JobNr = 2 },
                                                                  ErsatzDatenbank.LieferscheinStatement);
                Console.WriteLine("Lieferscheine von Job 2:");
                foreach (var lieferschein in lieferscheine.Daten)
                {
                    // Each size prints as size and quantity, so a size 38 with quantity 2 gives
                    // "38 x2"; the sizes are joined by comma and space.
                    Console.WriteLine("  {0} {1} von {2} an {3}: Menge {4}, Größen {5}", lieferschein.LsArtikel, lieferschein.Modell,
                                      lieferschein.VonFiliKurz, lieferschein.AnFiliKurz, lieferschein.Menge,
                                      string.Join(", ", lieferschein.Groessen.Select(g => g.Groesse + " x" + g.Menge)));
                }
            }
        }
    }
}
