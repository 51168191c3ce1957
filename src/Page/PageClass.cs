/*
 * Pages the first table of a DataSet for web list controls. Paging derives the page count from the
 * row count and page size and selects the page named by a one-based number string. It stores both
 * results in PageCount and CurrentPageIndex, which hold nothing meaningful until Paging has run.
 */
using System;
using System.Web.UI.WebControls;
using System.Data;

namespace WelriNo.Data.Page
{
    public class PageClass
    {
        #region _PageCount
        private int _PageCount;
        public int PageCount
        {
            get
            {
                return _PageCount;
            }
        }
        #endregion
        #region _CurrentPageIndex
        private int _CurrentPageIndex;
        public int CurrentPageIndex
        {
            get
            {
                return _CurrentPageIndex;
            }
        }
        #endregion
        private int RowsCount;
        public PagedDataSource Paging(DataSet ds, int PageSize, string pageIndex)
        {
            RowsCount = ds.Tables[0].Rows.Count;
            // Ceiling rounds a partial last page up: 25 rows at PageSize 10 give 2.5 and so 3
            // pages, and 0 rows give 0 pages. PageSize 0 throws DivideByZeroException.
            _PageCount = Convert.ToInt32(Math.Ceiling((decimal)RowsCount / PageSize));

            PagedDataSource pagedData = new PagedDataSource();
            if (!pagedData.IsFirstPage)
            {
                pagedData.CurrentPageIndex = 1;
            }

            pagedData.DataSource = ds.Tables[0].DefaultView;
            pagedData.AllowPaging = true;
            pagedData.PageSize = PageSize;
            // pageIndex is one-based and null means page 1, while a non-numeric string throws
            // FormatException; the index is stored zero-based, so "3" becomes 2.
            int CurPage = (pageIndex != null) ? Convert.ToInt32(pageIndex) : 1;
            pagedData.CurrentPageIndex = CurPage - 1;
            _CurrentPageIndex = pagedData.CurrentPageIndex;
            return pagedData;
        }
    }
}
