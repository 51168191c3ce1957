/*
 * Checks AccessV1's four kinds of call against a real file: non-query row counts, single values,
 * DataSet fills and writing a changed DataSet back. It also checks that bad SQL surfaces as
 * OleDbException. xUnit makes a new instance for each test, so the constructor builds a fresh news
 * table with ids 1 to 3, and Dispose deletes the file afterwards.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using Xunit;

namespace WelriNo.Data.Tests
{
    // Each test runs on a new SQLite file through the OLE DB stand-in in stubs/OleDb.
    public class AccessV1Tests : IDisposable
    {
        /// <summary>
        /// A Guid file name gives each instance its own database, so no test sees another's rows.
        /// </summary>
        private readonly string _File = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        private readonly AccessV1 _Access = new AccessV1();

        public AccessV1Tests()
        {
            _Access.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + _File;
            _Access.ExecuteNonQuery("create table news (id integer primary key, title text)");
            // Ids are given explicitly so the tests can look rows up by 1, 2 and 3.
            _Access.ExecuteNonQuery("insert into news (id, title) values (1, 'one'), (2, 'two'), (3, 'three')");
        }

        public void Dispose()
        {
            File.Delete(_File);
        }

        private static OleDbParameter[] Paras(params object[] values)
        {
            // Every name is the same because binding goes by position: values must come in the
            // order of the ? placeholders.
            return Array.ConvertAll(values, value => new OleDbParameter("@p", value));
        }

        private object Title(long id)
        {
            // Gives null when no row has the id, as ExecuteScalarReadsOneValue relies on.
            return _Access.ExecuteScalar("select title from news where id = ?", Paras(id));
        }

        [Fact]
        public void ExecuteNonQueryReturnsTheRowsAffected()
        {
            Assert.Equal(1, _Access.ExecuteNonQuery("insert into news (id, title) values (?, ?)", Paras(4, "four")));
            Assert.Equal("four", Title(4));
            // With no where clause the update touches all four rows, hence 4; || concatenates in
            // SQLite.
            Assert.Equal(4, _Access.ExecuteNonQuery("update news set title = title || '!'"));
            Assert.Equal("one!", Title(1));
        }

        [Fact]
        public void ExecuteScalarReadsOneValue()
        {
            Assert.Equal("two", Title(2));
            Assert.Null(Title(9));
            // The count's boxed type depends on the provider, so it is converted before comparing.
            Assert.Equal(3L, Convert.ToInt64(_Access.ExecuteScalar("select count(*) from news")));
        }

        [Fact]
        public void DataSetFillsTheNamedTableWithItsKey()
        {
            // The parameterised, literal and command-plus-adapter overloads must all give the same
            // table.
            DataSet[] filled =
            {
                _Access.DataSet("select * from news where id > ?", Paras(1), "news"),
                _Access.DataSet("select * from news where id > 1", "news"),
                _Access.DataSet(_Access.Command("select * from news where id > ?", Paras(1)), new OleDbDataAdapter(), "news"),
            };
            foreach (DataSet ds in filled)
            {
                DataTable news = ds.Tables["news"];
                Assert.Equal(2, news.Rows.Count);
                // Rows.Find works only when the fill brought over the primary key; keys are passed
                // as long to match the column.
                Assert.Equal("three", news.Rows.Find(3L)["title"]);
                Assert.Null(news.Rows.Find(1L));
            }
        }

        [Fact]
        public void UpdateDsWritesEveryChangeBack()
        {
            const string sql = "select * from news";
            DataSet ds = _Access.DataSet(sql, "news");
            DataTable news = ds.Tables["news"];
            // One change of each kind (modified, added, deleted) so UpdateDs must run an UPDATE,
            // an INSERT and a DELETE.
            news.Rows.Find(1L)["title"] = "first";
            news.Rows.Add(4L, "four");
            news.Rows.Find(2L).Delete();

            DataSet saved = _Access.UpdateDs(ds, "news", sql);

            // No pending changes means the returned DataSet had them accepted after saving.
            Assert.False(saved.HasChanges());
            Assert.Equal("first", Title(1));
            Assert.Equal("four", Title(4));
            Assert.Null(Title(2));
            // 3 original rows, plus 1 added, minus 1 deleted, gives 3.
            Assert.Equal(3L, Convert.ToInt64(_Access.ExecuteScalar("select count(*) from news")));
        }

        [Fact]
        public void BadSqlThrowsOleDbException()
        {
            Assert.Throws<OleDbException>(() => _Access.ExecuteNonQuery("insert into nowhere values (1)"));
            // "select from" is malformed, so the fill itself must fail.
            Assert.Throws<OleDbException>(() => _Access.DataSet("select from", "news"));
        }
    }
}
