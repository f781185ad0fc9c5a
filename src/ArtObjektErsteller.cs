/*
 * Builds an ART object from one data record by reading each column by name through the query
 * executor passed to Initialisiere. Integer, byte, decimal and date columns are turned into
 * display strings, and a few key and tax values keep their numeric types. Initialisiere must be
 * called before ErstelleAus, which throws if no executor is stored. Every column read goes through
 * _ErmittleWert, which forwards to that shared executor. Eigenschaft1 and Eigenschaft2 each take
 * the first non-blank of three columns.
 */
using System;
using System.Data;

namespace ElvoNex.Datenzugriff
{
  /// <summary>
  /// Erstellt ein ART-Objekt aus einem Datensatz.
  /// </summary>
  public class ArtObjektErsteller : IArtObjektErsteller
  {
    #region Properties

    /// <summary>
    /// Stays null until Initialisiere runs; ErstelleAus checks it before any column is read.
    /// </summary>
    private IAbfragenAusfuehrer _Abfragen;

    #endregion

    /// <summary>
    /// Initialisiert den Erstellungsprozess mit den benötigten Informationen.
    /// </summary>
    /// <param name="abfragen">Executer für die Datenbank-Abfragen.</param>
    public void Initialisiere(IAbfragenAusfuehrer abfragen)
    {
      // No null check here, so passing null leaves the object uninitialised and the next
      // ErstelleAus call throws.
      _Abfragen = abfragen;
    }

    /// <summary>
    /// Erstelle ein Datenobjekt aus einem Datensatz der Schlüsseltabelle
    /// </summary>
    /// <param name="datensatz">Datensatz der Schlüsseltabelle</param>
    /// <returns>befülltes Datenobjekt</returns>
    public GlobaleDefinitionen.ART ErstelleAus(IDataRecord datensatz)
    {
      // Checked up front because _ErmittleWert calls the executor directly, with no check of its
      // own.
      if (_Abfragen == null)
      {
        // Throwing here with a message gives a clearer error than letting the first column read
        // fail on a null executor.
        throw new NullReferenceException("ArtObjektErsteller: Der AbfragenAusfuehrer wurde nicht initialisiert!");
      }

      // Columns are read in initializer order. agru_matchcode and agru_anr are each read twice to
      // fill both the upper-case and mixed-case property pairs, and Barcode is always empty. For
      // example, an agru_editdat of 1900-01-01 leaves ZuletztGeaendert empty because of
      // _WandleDateInString.
      return new GlobaleDefinitionen.ART
      {
        IDENTNR = _WandleIntInString(_ErmittleWert<int>(datensatz, "agru_matchcode")),
        NUMBER = _ErmittleWert<string>(datensatz,"agru_anr"),
        IdentNr = _WandleIntInString(_ErmittleWert<int>(datensatz,"agru_matchcode")),
        ArtikelNr = _ErmittleWert<string>(datensatz,"agru_anr"),
        Barcode = String.Empty,
        Bildname = _ErmittleWert<string>(datensatz,"aaus_bild_name"),
        Bestellnummer = _ErmittleWert<string>(datensatz,"aaus_lianr"),
        Modell = _ErmittleWert<string>(datensatz,"agru_libez"),
        Valuta = _WandleIntInString(_ErmittleWert<int>(datensatz,"agru_valuta")),
        Groessengang = _ErmittleWert<string>(datensatz,"agru_gg"),
        GroessengangBez = _ErmittleWert<string>(datensatz,"grga_bez"),
        Farbe = _ErmittleWert<string>(datensatz,"aaus_farbe"),
        FarbeBez = _ErmittleWert<string>(datensatz,"farb_bez"),
        Form = _ErmittleWert<string>(datensatz,"aaus_form"),
        FormBez = _ErmittleWert<string>(datensatz,"form_bez"),
        Lieferant = _WandleDecimalInString(_ErmittleWert<decimal>(datensatz,"lief_lief")),
        LieferantBez = _ErmittleWert<string>(datensatz,"lief_kurz"),
        Material = _ErmittleWert<string>(datensatz,"aaus_matr"),
        MaterialBez = _ErmittleWert<string>(datensatz,"matr_bez"),
        StartSaison = _WandleByteInString(_ErmittleWert<Byte>(datensatz,"sais_saison")),
        StartSaisonBez = _ErmittleWert<string>(datensatz,"sais_bez"),
        Warengruppe = _ErmittleWert<string>(datensatz,"agru_warengrp"),
        WarengruppeBez = _ErmittleWert<string>(datensatz,"wgru_bez"),
        WarengruppeBezKurz = _ErmittleWert<string>(datensatz,"wgru_kurz"),
        FedasKategorie = _ErmittleWert<string>(datensatz,"agru_fkat"),
        FedasKategorieBez = _ErmittleWert<string>(datensatz,"fkat_Bez"),
        FedasErlebnis = _ErmittleWert<string>(datensatz,"agru_ferl"),
        FedasErlebnisBez = _ErmittleWert<string>(datensatz,"ferl_Bez"),
        FedasHauptgruppe = _ErmittleWert<string>(datensatz,"agru_fhpt"),
        FedasHauptgruppeBez = _ErmittleWert<string>(datensatz,"fhpt_Bez"),
        FedasUntergruppe = _ErmittleWert<string>(datensatz,"agru_funt"),
        FedasUntergruppeBez = _ErmittleWert<string>(datensatz,"funt_Bez"),
        Weite = _ErmittleWert<string>(datensatz,"aaus_weite"),
        WeiteBez = _ErmittleWert<string>(datensatz,"weit_bez"),
        Sohle = _ErmittleWert<string>(datensatz,"aaus_sohle"),
        SohleBez = _ErmittleWert<string>(datensatz,"sohl_bez"),
        Futter = _ErmittleWert<string>(datensatz,"aaus_futter"),
        FutterBez = _ErmittleWert<string>(datensatz,"futt_bez"),
        Absatz = _ErmittleWert<string>(datensatz,"aaus_absa"),
        AbsatzBez = _ErmittleWert<string>(datensatz,"absa_bez"),
        Risiko = _ErmittleWert<string>(datensatz,"agru_risiko"),
        RisikoBez = _ErmittleWert<string>(datensatz,"risi_bez"),
        Erlebnis = _ErmittleWert<string>(datensatz,"agru_erlebnis"),
        ErlebnisBez = _ErmittleWert<string>(datensatz,"erle_bez"),
        Lagerplatz = _ErmittleWert<string>(datensatz,"aaus_lagerplatz"),
        LagerplatzBez = _ErmittleWert<string>(datensatz,"lage_bez"),
        Jahreszeitenkennzeichen = _WandleByteInString(_ErmittleWert<Byte>(datensatz,"agru_jzkz")),
        JahreszeitenkennzeichenBez = _ErmittleWert<string>(datensatz,"jzkz_bez"),
        Branche = _ErmittleWert<string>(datensatz,"agru_branche"),
        BrancheBez = _ErmittleWert<string>(datensatz,"bran_bez"),
        Praemie = _ErmittleWert<string>(datensatz,"agru_praemie"),
        PraemieBez = _ErmittleWert<string>(datensatz,"prae_bez"),
        Handelsmarke = _ErmittleWert<string>(datensatz,"agru_trademark"),
        HandelsmarkeBez = _ErmittleWert<string>(datensatz,"trmk_bez"),
        Bemerkung = _ErmittleWert<string>(datensatz,"agru_memo"),
        LetzterWareneingang = _WandleDateInString(_ErmittleWert<DateTime>(datensatz,"aaus_war_eing_dat")),
        ZuletztGeaendert = _WandleDateInString(_ErmittleWert<DateTime>(datensatz,"agru_editdat")),
        Liefertermin = _WandleDateInString(_ErmittleWert<DateTime>(datensatz,"bpag_liefzeit")),
        Lagernummer = _WandleDecimalInString(_ErmittleWert<decimal>(datensatz,"aaus_lagernum")),
        LieferantenArtikelNr = _ErmittleWert<string>(datensatz,"aaus_OrderNr"),
        LieferantenAusfuehrung = _ErmittleWert<string>(datensatz,"aaus_vere_ausf"),
        Eigenschaft1 = _ErmittleOrgFarbBez(datensatz),
        Eigenschaft2 = _ErmittleOrgMatrBez(datensatz),
        HerstellerArtikelNr = _ErmittleWert<string>(datensatz,"aaus_herst_anr"),
        Ursprungsland = _ErmittleWert<string>(datensatz,"agru_ursprungsland"),
        VPE1 = _WandleDecimalInString(_ErmittleWert<decimal>(datensatz,"agru_VPE1")),
        VPE2 = _WandleDecimalInString(_ErmittleWert<decimal>(datensatz,"agru_VPE2")),
        VPE3 = _WandleDecimalInString(_ErmittleWert<decimal>(datensatz,"agru_VPE3")),
        VPE4 = _WandleDecimalInString(_ErmittleWert<decimal>(datensatz,"agru_VPE4")), 
        VPE5 = _WandleDecimalInString(_ErmittleWert<decimal>(datensatz,"agru_VPE5")),
        VPE6 = _WandleDecimalInString(_ErmittleWert<decimal>(datensatz,"agru_VPE6")),
        Mindestmenge = _WandleDecimalInString(_ErmittleWert<decimal>(datensatz,"aaus_mime")),
        ZisFarbBez = _ErmittleWert<string>(datensatz,"aaus_zis_farbbez"),
        MindestGroesse = _ErmittleWert<string>(datensatz,"min_grps_druck"),
        MaximaleGroesse = _ErmittleWert<string>(datensatz,"max_grps_druck"),
        MwStProzent = _ErmittleWert<decimal>(datensatz,"mwst_proz"),
        KeyAgru = _ErmittleWert<int>(datensatz,"agru_key_agru"),
        KeyAaus = _ErmittleWert<Byte>(datensatz,"aaus_key_aaus")
      };
    }

    #region private Methoden
    
    /// <summary>
    /// Liest einen Wert aus einem Datensatz und konvertiert ihn in den übergebenen Typ
    /// </summary>
    /// <typeparam name="T">Rückgabetyp</typeparam>
    /// <param name="datensatz">Datensatz aus dem der Wert gelesen werden soll</param>
    /// <param name="feldname">Name des Feldes aus dem der Wert gelesen werden soll</param>
    /// <returns>von System.DBNull bereinigter Wert</returns>
    protected T _ErmittleWert<T>(IDataRecord datensatz, string feldname)
    {
      // This class adds no conversion of its own; the type handling and the result for missing or
      // DBNull values come entirely from the executor's ErmittleWert.
      return _Abfragen.ErmittleWert<T>(datensatz, feldname);
    }

    /// <summary>
    /// Gives Eigenschaft1. The order of preference is attr_farb_bez, then aaus_eigenschaft1, then
    /// farb_bez.
    /// </summary>
    private String _ErmittleOrgFarbBez(IDataRecord datensatz)
    {
      var attrFarbBez = _ErmittleWert<string>(datensatz, "attr_farb_bez");
      var aausEigenschaft1 = _ErmittleWert<string>(datensatz, "aaus_eigenschaft1");
      var farbBez = _ErmittleWert<string>(datensatz, "farb_bez");

      // For example, attr_farb_bez "  " and aaus_eigenschaft1 "rot" give "rot", because the
      // whitespace-only value is skipped.
      return _ErmittleErstenEchtenWertFuer(attrFarbBez, aausEigenschaft1, farbBez);
    }

    /// <summary>
    /// Gives Eigenschaft2 from the material columns, using the same order as the colour variant:
    /// attr_matr_bez, then aaus_eigenschaft2, then matr_bez.
    /// </summary>
    private String _ErmittleOrgMatrBez(IDataRecord datensatz)
    {
      var attrMatrBez = _ErmittleWert<string>(datensatz, "attr_matr_bez");
      var aausEigenschaft2 = _ErmittleWert<string>(datensatz, "aaus_eigenschaft2");
      var matrBez = _ErmittleWert<string>(datensatz, "matr_bez");

      return _ErmittleErstenEchtenWertFuer(attrMatrBez, aausEigenschaft2, matrBez);
    }

    /// <summary>
    /// Returns the first argument that is not null, empty or whitespace-only. The third argument is
    /// the fallback and is not checked itself.
    /// </summary>
    private String _ErmittleErstenEchtenWertFuer(String wert1, String wert2, String wert3)
    {
      if (String.IsNullOrWhiteSpace(wert1))
      {
        if (String.IsNullOrWhiteSpace(wert2))
        {
          // Reached when the first two values are blank. If wert3 is also null or blank, it is
          // still returned as it is.
          return wert3;
        }
        else
        {
          return wert2;
        }
      }
      else
      {
        return wert1;
      }
    }

    private String _WandleIntInString(Int32 intWert)
    {
      return intWert.ToString();
    }

    private String _WandleByteInString(Byte byteWert)
    {
      return byteWert.ToString();
    }

    private String _WandleDecimalInString(Decimal decimalWert)
    {
      // "n0" rounds to a whole number and adds group separators in the current culture. For
      // example, 12345.67 becomes "12.346" under German settings. Code-like values such as
      // Lieferant or Lagernummer get separators as well.
      return decimalWert.ToString("n0");
    }

    /// <summary>
    /// The cut-off for dates treated as unset. Any date up to and including this one, such as
    /// default(DateTime), yields an empty string.
    /// </summary>
    private readonly DateTime _MinDateTime = new DateTime(1900, 1, 1);
    private String _WandleDateInString(DateTime dateWert)
    {
      // The comparison is strict, so exactly 1900-01-01 00:00 gives an empty string, while one
      // second later the date is shown.
      if (dateWert > _MinDateTime)
      {
        // Drops the time part and uses the current culture's short date pattern, so the text
        // differs between machines with different culture settings.
        return dateWert.ToShortDateString();
      }
      else
      {
        return String.Empty;
      }
    }
    #endregion  

  }
}
