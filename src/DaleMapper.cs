using System;
using System.Data;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
  /// <summary>
  /// DatenMapper für Zusätzlicher Report/Berichts-Druck              
  /// </summary>
  public class DaleMapper : DatenMapper<Dale>, IDaleMapper
  {
    /// <summary>
    /// Definiert die zusätzlichen SqlStatements.
    /// </summary>
    protected override void _DefiniereZusaetzlicheSqlStatements()
    {
      // As in the other mappers, the short list only returns the client column, filtered by
      // client.
      _SqlSelectKurzliste = @"SELECT dale_mandant FROM dbo.dale WHERE dale_mandant = @Mandant";
    }

    /// <summary>
    /// Erzeugt die benötigten SqlStatements.
    /// </summary>
    protected override void _DefiniereGenerierteSqlStatements()
    {
      // Every statement is scoped by client. dale_key_dauf is only unique together with
      // dale_mandant.
      _SqlSelectAlle =     @"SELECT * FROM dbo.dale WHERE dale_mandant = @Mandant";
      _SqlSelectEinen =    @"SELECT * FROM dbo.dale WHERE dale_key_dauf = @DaleKeyDauf" +
                          @"   AND dale_mandant = @DaleMandant";
      // This deletes the report settings of one print job for one client.
      _SqlDelete =         @"DELETE FROM dbo.dale WHERE dale_key_dauf = @DaleKeyDauf" +
                          @"   AND dale_mandant = @DaleMandant";
      // Copy flag, page break flag and sort order are the changeable settings. The key columns
      // stay fixed on update.
      _SqlUpdate =         @" UPDATE dbo.dale" +
                          @"    SET dale_kopie = @DaleKopie," +
                          @"        dale_seitenumbruch = @DaleSeitenumbruch," +
                          @"        dale_sortierung = @DaleSortierung," +
                          @"        dale_editor = @DaleEditor," +
                          @"        dale_editdat = @DaleEditdat" +
                          @" WHERE dale_key_dauf = @DaleKeyDauf" +
                          @"   AND dale_mandant = @DaleMandant";
      // The parameter names must match _ErstelleParameterListeFuerSpeicherung, which feeds both
      // insert and update.
      _SqlInsert = @"INSERT dbo.dale (dale_key_dauf, dale_mandant, dale_kopie, dale_seitenumbruch," +
                     @"   dale_sortierung, dale_editor, dale_editdat) VALUES (@DaleKeyDauf, @DaleMandant, @DaleKopie, @DaleSeitenumbruch," +
                     @"   @DaleSortierung, @DaleEditor, @DaleEditdat)";
      // This removes all report settings of a client in a single statement.
      _SqlDeleteFuerFilter = @"DELETE FROM dbo.dale WHERE dale_mandant = @Mandant"; 
    }

    /// <summary>
    /// Prüft, ob die Schlüsselfelder mit gültigen Daten belegt sind.
    /// </summary>
    /// <param name="element">Prüfendes Objekt</param>
    protected override void _PruefeSchluesselFelder(Dale element)
    {
      // The client is a byte, so only 0 is rejected. The job key is not checked here.
      if (element.dale_mandant <= 0)
      {
        throw new ArgumentException();
      }
    }

    /// <summary>
    /// Erstelle ein Datenobjekt aus einem Datensatz
    /// </summary>
    /// <param name="datensatz">Datensatz der Datenbank</param>
    /// <returns>befülltes Datenobjekt</returns>
    public override Dale ErzeugeDatenObjektAus(IDataRecord datensatz) 
    {
      Dale element = new Dale();
      element.dale_key_dauf = _ErmittleWert<int>(datensatz, "dale_key_dauf");
      element.dale_mandant = _ErmittleWert<byte>(datensatz, "dale_mandant");
      // Copy and page break are read as booleans. Unlike daee, the sort order is read as a byte,
      // not a string.
      element.dale_kopie = _ErmittleWert<bool>(datensatz, "dale_kopie");
      element.dale_seitenumbruch = _ErmittleWert<bool>(datensatz, "dale_seitenumbruch");
      element.dale_sortierung = _ErmittleWert<byte>(datensatz, "dale_sortierung");
      element.dale_editor = _ErmittleWert<int>(datensatz, "dale_editor");
      element.dale_editdat = _ErmittleWert<DateTime>(datensatz, "dale_editdat");
      // This marks the object as read from the database, so the base mapper can treat it as an
      // existing row.
      element.Status = ElementStatus.Geladen;

      return element;
    }

    /// <summary>
    /// Erstellt eine Parameterliste für das InsertStatement anhand der Daten im übergebenen Objekt.
    /// </summary>
    /// <param name="element">Zu speicherndes Objekt</param>
    /// <returns>generierte Parameterliste</returns>
    protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Dale element)
    {
      // This one list is used for both the insert and the update, so it must contain every name
      // used by either statement.
      return new IDataParameter[] 
          {
                      Abfragen.ErzeugeParameter("@DaleKeyDauf", element.dale_key_dauf),
                      Abfragen.ErzeugeParameter("@DaleMandant", element.dale_mandant),
                      Abfragen.ErzeugeParameter("@DaleKopie", element.dale_kopie),
                      Abfragen.ErzeugeParameter("@DaleSeitenumbruch", element.dale_seitenumbruch),
                      Abfragen.ErzeugeParameter("@DaleSortierung", element.dale_sortierung),
                      Abfragen.ErzeugeParameter("@DaleEditor", element.dale_editor),
                      Abfragen.ErzeugeParameter("@DaleEditdat", element.dale_editdat),
                       }; 
    }

    /// <summary>
    /// Erstellt eine Parameterliste für das DeleteStatement anhand der Daten im übergebenen Objekt.
    /// </summary>
    /// <param name="element">Zu löschendes Objekt</param>
    /// <returns>generierte Parameterliste</returns>
    protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(Dale element)
    {
      // The job key and client must match the WHERE clause of the delete statements.
      return new IDataParameter[] 
          {
                      Abfragen.ErzeugeParameter("@DaleKeyDauf", element.dale_key_dauf),
                      Abfragen.ErzeugeParameter("@DaleMandant", element.dale_mandant),
                    }; 
    }

    /// <summary>
    /// Prüft, ob das Objekt gültig ist für den Save-Vorgang
    /// </summary>
    /// <param name="element">Zu speicherndes Objekt</param>
    protected override void _SetzeAktuelleFehlermeldungenFuer(Dale element)
    {
      // Each save check replaces the previous error messages.
      AktuelleFehlermeldungen = new DalePruefung().Pruefe(element);
    }
  }
}
