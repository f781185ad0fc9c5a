/*
 * Declares the mapper for DruckLayout records, with members grouped into regions for reading and
 * filtering lists, saving and deleting, text search, and access to a query executor. Its only
 * state is two settable properties, the current error object and the query executor. No member of
 * the class assigns either one, so each holds whatever a caller sets and is null until then.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Only IDruckLayoutMapper is listed as a base; the region labels name the contracts that each
    /// group of members answers to.
    /// </summary>
    public class DruckLayoutMapper : IDruckLayoutMapper
    {
        #region Implementation of IDatenMapper<DruckLayout>

        public ObservableCollection<DruckLayout> HoleAlle(ServerParameter parameter)
        {
            throw new System.NotImplementedException();
        }

        public ObservableCollection<DruckLayout> HoleKurzliste(ServerParameter parameter)
        {
            throw new System.NotImplementedException();
        }

        public ObservableCollection<DruckLayout> HoleAlleFuerFilter(ServerParameter serverParameter,
                                                                    IList<Filterkriterium> filterkriterien)
        {
            throw new System.NotImplementedException();
        }

        public ObservableCollection<DruckLayout> HoleAlleFuerFilterListenVerarbeitung(ServerParameter serverParameter,
                                                                                      IList<Filterkriterium> filterkriterien)
        {
            throw new System.NotImplementedException();
        }

        public void Speichere(ServerParameter parameter, DruckLayout element)
        {
            throw new System.NotImplementedException();
        }

        public void SpeichereListe(ServerParameter parameter, IList<DruckLayout> element)
        {
            throw new System.NotImplementedException();
        }

        public void Loesche(ServerParameter parameter, DruckLayout element)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Plain auto-property with no validation; whatever FehlerObjekt a caller assigns is
        /// returned unchanged.
        /// </summary>
        public FehlerObjekt AktuelleFehlermeldungen { get; set; }

        public void LoescheFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien)
        {
            throw new System.NotImplementedException();
        }

        public void InitialisiereMapper(IDbZugriff dbZugriff)
        {
            throw new System.NotImplementedException();
        }

        #endregion

        #region Implementation of IDatenMapperZurSuche<DruckLayout>

        /// <summary>
        /// The filter argument is optional and becomes an empty string when omitted, so callers may
        /// pass only the search text and the hit limit.
        /// </summary>
        public ObservableCollection<DruckLayout> HoleSuchergebnis(ServerParameter parameter,
                                                                  string suchText,
                                                                  int maximaleAnzahlTreffer,
                                                                  string filter = "")
        {
            throw new System.NotImplementedException();
        }

        #endregion

        #region Implementation of IMitAbfragenAusfuehrern

        /// <summary>
        /// Holds the query executor for this mapper; like AktuelleFehlermeldungen it is a plain
        /// property with no backing logic.
        /// </summary>
        public IAbfragenAusfuehrer Abfragen { get; set; }

        #endregion
    }
}
