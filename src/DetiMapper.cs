/*
 * Maps rows of the dbo.deti table to Deti objects and back for the DatenMapper base class. The two
 * _Definiere... overrides fill the SQL text fields. The parameter-list overrides supply values
 * whose names must match the @ placeholders in those statements, and ErzeugeDatenObjektAus turns a
 * read record into an object. A row is addressed by nine key columns, from deti_mandant to
 * deti_vk_ab. ErmittleAnzahlDetis adds a count query of its own that runs through the same
 * Abfragen helper.
 */
using System;
using System.Data;

using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// The key-based statements and both parameter lists below use the same nine key placeholders,
    /// so a change to the key must be made in all of them together.
    /// </summary>
    public class DetiMapper : DatenMapper<Deti>, IDetiMapper
    {
        /// <summary>
        /// Holds the count statement used by ErmittleAnzahlDetis; it stays null until
        /// _DefiniereZusaetzlicheSqlStatements has run.
        /// </summary>
        private string _SqlErmittleAnzahlDetis;

        protected override void _DefiniereZusaetzlicheSqlStatements()
        {
            // The short list selects only the mandant column, so the rows it returns carry no
            // other Deti values.
            _SqlSelectKurzliste = "SELECT deti_mandant FROM dbo.deti WHERE deti_mandant = @Mandant";
            // Counts one job's rows whose status differs from the given one. Example: job 5 has
            // rows with statuses 1, 2 and 2, and @deti_status is 2, so the result is 1.
            _SqlErmittleAnzahlDetis = @"
                    SELECT  COUNT(*) 
                    FROM    dbo.deti 
                    WHERE   deti_mandant = @Mandant 
                    AND     deti_jobnr = @deti_jobnr
                    AND     deti_status <> @deti_status";
        }

        /// <summary>
        /// Returns the count from the statement above for serverParameter.Mandant, or 0 when the
        /// helper yields no value.
        /// </summary>
        public int ErmittleAnzahlDetis(ServerParameter serverParameter, int djobNr, int ungleichStatus)
        {
            // These names must match @Mandant, @deti_jobnr and @deti_status in the count statement
            // exactly.
            var parameter = new IDataParameter[]
                            {
                                Abfragen.ErzeugeParameter("@Mandant", serverParameter.Mandant),
                                Abfragen.ErzeugeParameter("@deti_jobnr", djobNr),
                                Abfragen.ErzeugeParameter("@deti_status", ungleichStatus)
                            };

            var ergebnis = Abfragen.ErmittleWertAusStatement(serverParameter,
                this._SqlErmittleAnzahlDetis,
                parameter, CommandType.Text);
            // COUNT(*) returns a number even when no rows match, so this branch only covers a
            // missing or database-NULL result from the helper.
            if (_IstErgebnisNull(ergebnis))
            {
                return 0;
            }

            // Convert.ToInt32 accepts the boxed scalar whatever integral type the provider returns
            // it as.
            return Convert.ToInt32(ergebnis);
        }

        /// <summary>
        /// True for both a null reference and DBNull.Value, the two ways a scalar query can signal
        /// that it has no value.
        /// </summary>
        private static bool _IstErgebnisNull(object ergebnis)
        {
            return ergebnis == null || ergebnis == DBNull.Value;
        }

        protected override void _DefiniereGenerierteSqlStatements()
        {
            _SqlSelectAlle = "SELECT * FROM dbo.deti WHERE deti_mandant = @Mandant";
            // Reads one row by its full key; the nine placeholders are exactly the ones
            // _ErstelleParameterListeFuerLoeschung produces.
            _SqlSelectEinen = "SELECT * FROM deti WHERE deti_mandant = @DetiMandant " +
                                   "  AND deti_jobnr = @DetiJobnr " +
                                   "  AND deti_key_agru = @DetiKeyAgru " +
                                   "  AND deti_key_aaus = @DetiKeyAaus " +
                                   "  AND deti_key_fili = @DetiKeyFili " +
                                   "  AND deti_pos_ref = @DetiPosRef " +
                                   "  AND deti_Buchart = @DetiBuchart " +
                                   "  AND deti_Aktion = @DetiAktion " +
                                   "  AND deti_vk_ab = @DetiVkAb";
            // Deletes a single row by the same nine key columns as the single select.
            _SqlDelete = "DELETE FROM deti WHERE deti_mandant = @DetiMandant " +
                              "  AND deti_jobnr = @DetiJobnr " +
                              "  AND deti_key_agru = @DetiKeyAgru " +
                              "  AND deti_key_aaus = @DetiKeyAaus " +
                              "  AND deti_key_fili = @DetiKeyFili " +
                              "  AND deti_pos_ref = @DetiPosRef " +
                              "  AND deti_Buchart = @DetiBuchart " +
                              "  AND deti_Aktion = @DetiAktion " +
                              "  AND deti_vk_ab = @DetiVkAb";
            // Rewrites the ten non-key columns and leaves the nine key columns untouched, so a
            // change to a key value cannot be saved through this statement. Its 19 placeholders
            // together match _ErstelleParameterListeFuerSpeicherung.
            _SqlUpdate = " UPDATE deti " +
                              "   SET deti_menge = @DetiMenge, " +
                              "       deti_vk_akt = @DetiVkAkt, " +
                              "       deti_mond = @DetiMond, " +
                              "       deti_soll = @DetiSoll, " +
                              "       deti_redu = @DetiRedu, " +
                              "       deti_Anlagedatum = @DetiAnlagedatum, " +
                              "       deti_editdat = @DetiEditdat, " +
                              "       deti_ek_netto = @DetiEkNetto, " +
                              "       deti_ek_brutto = @DetiEkBrutto, " +
                              "       deti_status = @DetiStatus " +
                              "WHERE deti_mandant = @DetiMandant " +
                              "  AND deti_jobnr = @DetiJobnr " +
                              "  AND deti_key_agru = @DetiKeyAgru " +
                              "  AND deti_key_aaus = @DetiKeyAaus " +
                              "  AND deti_key_fili = @DetiKeyFili " +
                              "  AND deti_pos_ref = @DetiPosRef " +
                              "  AND deti_Buchart = @DetiBuchart " +
                              "  AND deti_Aktion = @DetiAktion " +
                              "  AND deti_vk_ab = @DetiVkAb";
            // The column and value lists are in the same order, with the nine key columns first
            // and the ten data columns after, 19 in all.
            _SqlInsert = "INSERT deti (deti_mandant, deti_jobnr, deti_key_agru, deti_key_aaus,  " +
                                 "  deti_key_fili, deti_pos_ref, deti_Buchart, deti_Aktion,  " +
                                 "  deti_vk_ab, deti_menge, deti_vk_akt, deti_mond,  " +
                                 "  deti_soll, deti_redu, deti_Anlagedatum, deti_editdat,  " +
                                 "  deti_ek_netto, deti_ek_brutto, deti_status) " +
                              "VALUES (@DetiMandant, @DetiJobnr, @DetiKeyAgru, @DetiKeyAaus,  " +
                                 "  @DetiKeyFili, @DetiPosRef, @DetiBuchart, @DetiAktion,  " +
                                 "  @DetiVkAb, @DetiMenge, @DetiVkAkt, @DetiMond,  " +
                                 "  @DetiSoll, @DetiRedu, @DetiAnlagedatum, @DetiEditdat,  " +
                                 "  @DetiEkNetto, @DetiEkBrutto, @DetiStatus)";
            // Removes every deti row of the mandant in @Mandant, with no narrowing by job.
            _SqlDeleteFuerFilter = "DELETE FROM deti WHERE deti_mandant = @Mandant";
        }

        /// <summary>
        /// Rejects an element whose mandant, deti_key_aaus, deti_pos_ref or deti_buchart is zero or
        /// below. The other key fields are not checked here.
        /// </summary>
        protected override void _PruefeSchluesselFelder(Deti element)
        {
            if (element.deti_mandant <= 0
                || element.deti_key_aaus <= 0
                || element.deti_pos_ref <= 0
                || element.deti_buchart <= 0)
            {
                // Thrown without a message, so callers see no field name.
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Builds a Deti from one record. Each column name read here must exist in the result set,
        /// which the SELECT * statements provide.
        /// </summary>
        public override Deti ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            // deti_mond, deti_soll, deti_redu and both ek columns are read as nullable types, and
            // the rest as non-nullable. deti_Buchart, deti_Aktion and deti_Anlagedatum keep the
            // capitals used in the SQL. The object is marked PersistentUnveraendert because it
            // mirrors a stored row.
            return new Deti
                            {
                                deti_mandant = this._ErmittleWert<byte>(datensatz, "deti_mandant"),
                                deti_jobnr = this._ErmittleWert<int>(datensatz, "deti_jobnr"),
                                deti_key_agru = this._ErmittleWert<int>(datensatz, "deti_key_agru"),
                                deti_key_aaus = this._ErmittleWert<byte>(datensatz, "deti_key_aaus"),
                                deti_key_fili = this._ErmittleWert<int>(datensatz, "deti_key_fili"),
                                deti_pos_ref = this._ErmittleWert<byte>(datensatz, "deti_pos_ref"),
                                deti_buchart = this._ErmittleWert<byte>(datensatz, "deti_Buchart"),
                                deti_aktion = this._ErmittleWert<int>(datensatz, "deti_Aktion"),
                                deti_vk_ab = this._ErmittleWert<DateTime>(datensatz, "deti_vk_ab"),
                                deti_menge = this._ErmittleWert<decimal>(datensatz, "deti_menge"),
                                deti_vk_akt = this._ErmittleWert<decimal>(datensatz, "deti_vk_akt"),
                                deti_mond = this._ErmittleWert<decimal?>(datensatz, "deti_mond"),
                                deti_soll = this._ErmittleWert<decimal?>(datensatz, "deti_soll"),
                                deti_redu = this._ErmittleWert<decimal?>(datensatz, "deti_redu"),
                                deti_anlagedatum = this._ErmittleWert<DateTime>(datensatz, "deti_Anlagedatum"),
                                deti_editdat = this._ErmittleWert<DateTime>(datensatz, "deti_editdat"),
                                deti_ek_netto = this._ErmittleWert<decimal?>(datensatz, "deti_ek_netto"),
                                deti_ek_brutto = this._ErmittleWert<decimal?>(datensatz, "deti_ek_brutto"),
                                deti_status = this._ErmittleWert<byte>(datensatz, "deti_status"),
                                Status = ElementStatus.PersistentUnveraendert
                            };
        }

        /// <summary>
        /// Supplies the 19 values for insert and update, each under a name that matches a
        /// placeholder in _SqlInsert and _SqlUpdate. A parameter added or renamed here must be
        /// added or renamed there as well.
        /// </summary>
        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Deti element)
        {
            return new []
                       {
                            Abfragen.ErzeugeParameter("@DetiMandant", element.deti_mandant),
    	                    Abfragen.ErzeugeParameter("@DetiJobnr", element.deti_jobnr),
    	                    Abfragen.ErzeugeParameter("@DetiKeyAgru", element.deti_key_agru),
    	                    Abfragen.ErzeugeParameter("@DetiKeyAaus", element.deti_key_aaus),
    	                    Abfragen.ErzeugeParameter("@DetiKeyFili", element.deti_key_fili),
    	                    Abfragen.ErzeugeParameter("@DetiPosRef", element.deti_pos_ref),
    	                    Abfragen.ErzeugeParameter("@DetiBuchart", element.deti_buchart),
    	                    Abfragen.ErzeugeParameter("@DetiAktion", element.deti_aktion),
    	                    Abfragen.ErzeugeParameter("@DetiVkAb", element.deti_vk_ab),
    	                    Abfragen.ErzeugeParameter("@DetiMenge", element.deti_menge),
    	                    Abfragen.ErzeugeParameter("@DetiVkAkt", element.deti_vk_akt),
    	                    Abfragen.ErzeugeParameter("@DetiMond", element.deti_mond),
    	                    Abfragen.ErzeugeParameter("@DetiSoll", element.deti_soll),
    	                    Abfragen.ErzeugeParameter("@DetiRedu", element.deti_redu),
    	                    Abfragen.ErzeugeParameter("@DetiAnlagedatum", element.deti_anlagedatum),
    	                    Abfragen.ErzeugeParameter("@DetiEditdat", element.deti_editdat),
    	                    Abfragen.ErzeugeParameter("@DetiEkNetto", element.deti_ek_netto),
    	                    Abfragen.ErzeugeParameter("@DetiEkBrutto", element.deti_ek_brutto),
    	                    Abfragen.ErzeugeParameter("@DetiStatus", element.deti_status)
                       };

        }

        /// <summary>
        /// Supplies only the nine key values, matching the WHERE clauses of the delete and
        /// single-select statements.
        /// </summary>
        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(Deti element)
        {
            return new[] {
                            Abfragen.ErzeugeParameter("@DetiMandant", element.deti_mandant),
                            Abfragen.ErzeugeParameter("@DetiJobnr", element.deti_jobnr),
                            Abfragen.ErzeugeParameter("@DetiKeyAgru", element.deti_key_agru),
                            Abfragen.ErzeugeParameter("@DetiKeyAaus", element.deti_key_aaus),
                            Abfragen.ErzeugeParameter("@DetiKeyFili", element.deti_key_fili),
                            Abfragen.ErzeugeParameter("@DetiPosRef", element.deti_pos_ref),
                            Abfragen.ErzeugeParameter("@DetiBuchart", element.deti_buchart),
                            Abfragen.ErzeugeParameter("@DetiAktion", element.deti_aktion),
                            Abfragen.ErzeugeParameter("@DetiVkAb", element.deti_vk_ab)
                       };
        }

        /// <summary>
        /// Creates a new DetiPruefung on each call; its result replaces any earlier messages.
        /// </summary>
        protected override void _SetzeAktuelleFehlermeldungenFuer(Deti element)
        {
            this.AktuelleFehlermeldungen = new DetiPruefung().Pruefe(element);
        }
    }
}
