using System;
using System.Data;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
  /// <summary>
  /// DatenMapper für Zusätzlicher Report/Berichts-Druck              
  /// </summary>
  public class DaeeMapper : DatenMapper<Daee>, IDaeeMapper
  {
    /// <summary>
    /// Definiert die zusätzlichen SqlStatements.
    /// </summary>
    protected override void _DefiniereZusaetzlicheSqlStatements()
    {
      // The short list only selects the client column. Rows are still filtered per client, like
      // every other statement in this mapper.
      _SqlSelectKurzliste = @"SELECT daee_mandant FROM dbo.daee WHERE daee_mandant = @Mandant";
    }

    /// <summary>
    /// Erzeugt die benötigten SqlStatements.
    /// </summary>
    protected override void _DefiniereGenerierteSqlStatements()
    {
      // Every statement is scoped by client, so keys in daee are only unique together with
      // daee_mandant.
      _SqlSelectAlle =     @"SELECT * FROM dbo.daee WHERE daee_mandant = @Mandant";
      _SqlSelectEinen =    @"SELECT * FROM dbo.daee WHERE daee_key_dauf = @DaeeKeyDauf" +
                          @"   AND daee_mandant = @DaeeMandant";
      // This deletes by print job key and client. That is the same pair the delete parameter list
      // supplies.
      _SqlDelete =         @"DELETE FROM dbo.daee WHERE daee_key_dauf = @DaeeKeyDauf" +
                          @"   AND daee_mandant = @DaeeMandant";
      // The key columns are not updated. To change the job or client, a row must be deleted and
      // inserted again.
      _SqlUpdate =         @" UPDATE dbo.daee" +
                          @"    SET daee_sortierung = @DaeeSortierung," +
                          @"        daee_editor = @DaeeEditor," +
                          @"        daee_editdat = @DaeeEditdat," +
                          @"        daee_start_etikett = @DaeeStartEtikett" +
                          @" WHERE daee_key_dauf = @DaeeKeyDauf" +
                          @"   AND daee_mandant = @DaeeMandant";
      // The parameter names here must match those in _ErstelleParameterListeFuerSpeicherung.
      // Insert and update share that one list.
      _SqlInsert = @"INSERT dbo.daee (daee_key_dauf, daee_mandant, daee_sortierung, daee_editor," +
                     @"   daee_editdat, daee_start_etikett) VALUES (@DaeeKeyDauf, @DaeeMandant, @DaeeSortierung, @DaeeEditor," +
                     @"   @DaeeEditdat, @DaeeStartEtikett)";
      // This removes all label settings of a client at once. It takes only @Mandant, not a job
      // key.
      _SqlDeleteFuerFilter = @"DELETE FROM dbo.daee WHERE daee_mandant = @Mandant"; 
    }

    /// <summary>
    /// Prüft, ob die Schlüsselfelder mit gültigen Daten belegt sind.
    /// </summary>
    /// <param name="element">Prüfendes Objekt</param>
    protected override void _PruefeSchluesselFelder(Daee element)
    {
      // The client is a byte, so this check effectively rejects only 0. A job key of 0 is not
      // rejected here.
      if (element.daee_mandant <= 0)
      {
        throw new ArgumentException();
      }
    }

    /// <summary>
    /// Erstelle ein Datenobjekt aus einem Datensatz
    /// </summary>
    /// <param name="datensatz">Datensatz der Datenbank</param>
    /// <returns>befülltes Datenobjekt</returns>
    public override Daee ErzeugeDatenObjektAus(IDataRecord datensatz) 
    {
      Daee element = new Daee();
      element.daee_key_dauf = _ErmittleWert<int>(datensatz, "daee_key_dauf");
      element.daee_mandant = _ErmittleWert<byte>(datensatz, "daee_mandant");
      element.daee_sortierung = _ErmittleWert<string>(datensatz, "daee_sortierung");
      element.daee_editor = _ErmittleWert<int>(datensatz, "daee_editor");
      element.daee_editdat = _ErmittleWert<DateTime>(datensatz, "daee_editdat");
      element.daee_start_etikett = _ErmittleWert<byte>(datensatz, "daee_start_etikett");
      // Marking the object as loaded lets the base mapper tell rows read from the database apart
      // from new ones.
      element.Status = ElementStatus.Geladen;

      return element;
    }

    /// <summary>
    /// Erstellt eine Parameterliste für das InsertStatement anhand der Daten im übergebenen Objekt.
    /// </summary>
    /// <param name="element">Zu speicherndes Objekt</param>
    /// <returns>generierte Parameterliste</returns>
    protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Daee element)
    {
      // This list serves both the insert and the update statement. Every parameter used by either
      // statement must appear here.
      return new IDataParameter[] 
          {
                      Abfragen.ErzeugeParameter("@DaeeKeyDauf", element.daee_key_dauf),
                      Abfragen.ErzeugeParameter("@DaeeMandant", element.daee_mandant),
                      Abfragen.ErzeugeParameter("@DaeeSortierung", element.daee_sortierung),
                      Abfragen.ErzeugeParameter("@DaeeEditor", element.daee_editor),
                      Abfragen.ErzeugeParameter("@DaeeEditdat", element.daee_editdat),
                      Abfragen.ErzeugeParameter("@DaeeStartEtikett", element.daee_start_etikett),
                       }; 
    }

    /// <summary>
    /// Erstellt eine Parameterliste für das DeleteStatement anhand der Daten im übergebenen Objekt.
    /// </summary>
    /// <param name="element">Zu löschendes Objekt</param>
    /// <returns>generierte Parameterliste</returns>
    protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(Daee element)
    {
      // These two values must match the WHERE clause of the delete statements: job key and client.
      return new IDataParameter[] 
          {
                      Abfragen.ErzeugeParameter("@DaeeKeyDauf", element.daee_key_dauf),
                      Abfragen.ErzeugeParameter("@DaeeMandant", element.daee_mandant),
                    }; 
    }

    /// <summary>
    /// Prüft, ob das Objekt gültig ist für den Save-Vorgang
    /// </summary>
    /// <param name="element">Zu speicherndes Objekt</param>
    protected override void _SetzeAktuelleFehlermeldungenFuer(Daee element)
    {
      // The validation result replaces any earlier messages rather than adding to them.
      AktuelleFehlermeldungen = new DaeePruefung().Pruefe(element);
    }
  }
}
