/*
 * Drives the paging pair a list page uses: PageClass cuts a DataSet into pages of 10 from a
 * one-based page string, and PageView turns its PageCount and zero-based CurrentPageIndex into
 * HTML links. The helpers build numbered rows and read ids, link labels and the current page back
 * out of the results. The tests cover the chosen slice, Prev and Next at both ends, and the
 * windowed links once there are more than twenty pages.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using WelriNo.Data.Page;
using Xunit;

namespace WelriNo.Data.Tests
{
    public class PageTests
    {
        // A DataSet with one table of the given number of rows, ids counted from 1.
        private static DataSet Rows(int count)
        {
            DataTable table = new DataTable("news");
            table.Columns.Add("id", typeof(int));
            for (int i = 1; i <= count; i++)
            {
                table.Rows.Add(i);
            }
            DataSet ds = new DataSet();
            ds.Tables.Add(table);
            return ds;
        }

        private static List<int> Ids(PagedDataSource paged)
        {
            // Enumerating a PagedDataSource over a DataSet yields DataRowView items.
            return paged.Cast<DataRowView>().Select(row => (int)row["id"]).ToList();
        }

        // The pager as a list page gets it: PageClass pages the rows, PageView draws the links.
        private static string Pager(int rows, string page, PageView view)
        {
            PageClass pageClass = new PageClass();
            // Page size 10, so 45 rows make 5 pages and 400 rows make 40.
            pageClass.Paging(Rows(rows), 10, page);
            view.PageCount = pageClass.PageCount;
            view.CurrentPageIndex = pageClass.CurrentPageIndex;
            return view.Show();
        }

        // The page numbers and "..." of the pager, in order.
        private static string Labels(string html)
        {
            // Only text that is all digits or "..." between > and </ is kept, so the Prev and Next
            // labels drop out.
            return string.Join(" ", Regex.Matches(html, @">(\d+|\.\.\.)</").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        private static string Current(string html)
        {
            // The current page is the linked number inside the cell with id CurrentPageIndex.
            return Regex.Match(html, @"id='CurrentPageIndex'><a href=[^>]*>(\d+)<").Groups[1].Value;
        }

        [Fact]
        public void PagingGivesTheRowsOfTheRequestedPage()
        {
            PageClass pageClass = new PageClass();
            // Page "5" becomes index 4; the last of the 5 pages holds just rows 41 to 45.
            PagedDataSource paged = pageClass.Paging(Rows(45), 10, "5");
            Assert.Equal(5, pageClass.PageCount);
            Assert.Equal(4, pageClass.CurrentPageIndex);
            Assert.Equal(new[] { 41, 42, 43, 44, 45 }, Ids(paged));

            // A null page falls back to index 0, the first ten rows.
            paged = pageClass.Paging(Rows(45), 10, null);
            Assert.Equal(0, pageClass.CurrentPageIndex);
            Assert.Equal(Enumerable.Range(1, 10), Ids(paged));
        }

        [Fact]
        public void ShowLinksEveryPageUpToTwenty()
        {
            PageView view = new PageView();
            // Added parameters are URL-encoded (space to +, & to %26) and come before the page1
            // parameter in each link.
            view.AddLinkParameters("key", "a b&c");
            string html = Pager(45, "3", view);
            Assert.Equal("1 2 3 4 5", Labels(html));
            Assert.Equal("3", Current(html));
            Assert.Contains("<td id='GoBack'><a href=?key=a+b%26c&page1=2>< Prev</a>", html);
            Assert.Contains("<td id='Next'><a href=?key=a+b%26c&page1=4> Next >", html);
            Assert.Contains("<a href=?key=a+b%26c&page1=5>5</a>", html);
        }

        [Fact]
        public void ShowHasNoPrevOnTheFirstPageAndNoNextOnTheLast()
        {
            string first = Pager(45, null, new PageView());
            // Page 1 has no GoBack cell at all, not just an empty one.
            Assert.DoesNotContain("id='GoBack'", first);
            Assert.Contains("<a href=?page1=2> Next >", first);
            Assert.Equal("1", Current(first));

            string last = Pager(45, "5", new PageView());
            Assert.Contains("<a href=?page1=4>< Prev", last);
            Assert.DoesNotContain("id='Next'", last);
        }

        [Fact]
        public void ShowWindowsTheLinksOverTwentyPages()
        {
            string start = Pager(400, "4", new PageView());
            // On page 4 of 40 the first ten links show, then "..." and the last page.
            Assert.Equal("1 2 3 4 5 6 7 8 9 10 ... 40", Labels(start));
            Assert.Equal("4", Current(start));

            string middle = Pager(400, "15", new PageView());
            // On page 15 the window runs from 10 to 20, with page 1 and page 40 kept beyond each
            // "...".
            Assert.Equal("1 ... 10 11 12 13 14 15 16 17 18 19 20 ... 40", Labels(middle));
            Assert.Equal("15", Current(middle));

            string end = Pager(400, "35", new PageView());
            // Near the end the window reaches page 40, so no trailing "..." appears.
            Assert.Equal("1 ... 30 31 32 33 34 35 36 37 38 39 40", Labels(end));
            Assert.Equal("35", Current(end));
        }
    }
}
