/*
 * A base class gives each test instance its own substitute database, loaded with sample data in
 * the constructor and disposed after the test. It also supplies server parameters for mandant 1
 * and user 1.
 */
using System;
using System.Data;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using SqlServerErsatz;

namespace Backend.Tests
{
    /// <summary>
    /// Jeder Test bekommt eine eigene Ersatzdatenbank mit den Beispieldaten.
    /// </summary>
    public abstract class ErsatzTest : IDisposable
    {
        protected readonly ErsatzDatenbank _Datenbank = new ErsatzDatenbank();
        protected readonly ServerParameter _Sp = new ServerParameter { Mandant = 1, UserId = 1, Editor = 1, Sprache = "de" };

        protected ErsatzTest()
        {
            _Datenbank.LadeBeispieldaten();
        }

        /// <summary>
        /// _Mapper wires a new mapper to an executor over this test's database.
        /// </summary>
        protected TMapper _Mapper<TMapper>() where TMapper : IMitAbfragenAusfuehrern, new()
        {
            var mapper = new TMapper();
            mapper.Abfragen = new AbfragenAusfuehrer(_Datenbank);
            return mapper;
        }

        protected object _Wert(string sql)
        {
            // _Wert runs raw SQL as text without parameters, for example to change the schema
            // during a test.
            return new AbfragenAusfuehrer(_Datenbank).ErmittleWertAusStatement(_Sp, sql, new IDataParameter[0], CommandType.Text);
        }

        public void Dispose()
        {
            _Datenbank.Dispose();
        }
    }
}
