/*
 * Template for running a stored procedure and turning its rows into a result. Execute checks both
 * arguments and asks the subclass for the procedure name and its parameters. It then opens a
 * reader through _Abfrage, turns each row into a TDaten, and hands the finished list to the
 * subclass to build the result. _Abfrage must be set first, through the constructor or
 * InitialisiereAusfuehrer, or Execute hits a null reference.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Führt eine Stored Procedure aus, macht aus jeder Zeile ein Datenobjekt und aus der Liste das
    /// Ergebnis.
    /// </summary>
    public abstract class SpAusfuehrerMitErgebnis<TDaten, TParameter, TErgebnis>
    {
        protected IAbfragenAusfuehrer _Abfrage;

        /// <summary>
        /// Name der Stored Procedure, gesetzt von _SetzeSpAufruf.
        /// </summary>
        protected string _SpAufruf;

        protected SpAusfuehrerMitErgebnis()
        {
        }

        protected SpAusfuehrerMitErgebnis(IAbfragenAusfuehrer abfragenAusfuehrer)
        {
            _Abfrage = abfragenAusfuehrer;
        }

        public void InitialisiereAusfuehrer(IDbZugriff dbZugriff)
        {
            _Abfrage = new AbfragenAusfuehrer(dbZugriff);
        }

        public TErgebnis Execute(ServerParameter serverParameter, TParameter parameter)
        {
            _PruefeParameter(serverParameter, parameter);
            // Runs on every call before the reader is opened, because _SpAufruf is read in the
            // next statement.
            _SetzeSpAufruf();

            IList<TDaten> liste = new List<TDaten>();
            // The reader is disposed before the result is built, so _ErzeugeRueckgabewert works
            // only on the list.
            using (var reader = _Abfrage.ErstelleReader(serverParameter, _SpAufruf, _ErzeugeParameter(serverParameter, parameter), CommandType.StoredProcedure))
            {
                _LiesDatenInListeAus(reader, liste);
            }

            // An empty result set still arrives here, as an empty list.
            return _ErzeugeRueckgabewert(liste);
        }

        protected abstract void _SetzeSpAufruf();

        protected abstract IDataParameter[] _ErzeugeParameter(ServerParameter serverParameter, TParameter parameter);

        protected abstract TErgebnis _ErzeugeRueckgabewert(IList<TDaten> liste);

        protected abstract TDaten _ErzeugeDatenObjektAus(IDataRecord datensatz);

        protected void _PruefeParameter(ServerParameter serverParameter, TParameter parameter)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException("serverParameter");
            }

            // For a non-nullable value type TParameter this test is never true, so only
            // reference-type or nullable arguments are checked.
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
        }

        /// <summary>
        /// A subclass may override this; the default adds one object per row in reader order.
        /// </summary>
        protected virtual void _LiesDatenInListeAus(IDataReader reader, IList<TDaten> liste)
        {
            while (reader.Read())
            {
                liste.Add(_ErzeugeDatenObjektAus(reader));
            }
        }

        /// <summary>
        /// Hands the conversion of a named column to _Abfrage, so it needs the executor set as
        /// well.
        /// </summary>
        protected T _ErmittleWert<T>(IDataRecord datensatz, string feldname)
        {
            return _Abfrage.ErmittleWert<T>(datensatz, feldname);
        }
    }
}
