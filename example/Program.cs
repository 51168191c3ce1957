using System;
using System.Data;
using System.Data.OleDb;
using System.Web.UI.WebControls;
using WelriNo.Data.Page;

namespace WelriNo.Data.Example
{
    /// <summary>
    /// Stores the titles in a table news of a new database file, then prints one page of them and
    /// the pager, as a list page would.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: Example.exe <database file> [page [title ...]]");
                return 1;
            }
            AccessV1 access = new AccessV1();
            access.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + args[0];
            access.ExecuteNonQuery("create table news (id integer primary key, title text)");
            for (int i = 2; i < args.Length; i++)
            {
                access.ExecuteNonQuery("insert into news (title) values (?)", new OleDbParameter[] { new OleDbParameter("@title", args[i]) });
            }
            Console.WriteLine("rows: " + access.ExecuteScalar("select count(*) from news"));

            // No page given stands for none in the query string, so the first page is shown.
            PageClass pageClass = new PageClass();
            DataSet ds = access.DataSet("select id, title from news order by id", "news");
            PagedDataSource paged = pageClass.Paging(ds, 3, args.Length > 1 ? args[1] : null);
            foreach (DataRowView row in paged)
            {
                Console.WriteLine(row["id"] + " " + row["title"]);
            }

            PageView pageView = new PageView();
            pageView.PageCount = pageClass.PageCount;
            pageView.CurrentPageIndex = pageClass.CurrentPageIndex;
            Console.WriteLine(pageView.Show());
            return 0;
        }
    }
}
