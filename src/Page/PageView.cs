/*
 * Builds an HTML pager as a string. Callers set PageCount and CurrentPageIndex, may add query
 * parameters, then call Show. Show writes a style block, a Prev link, numbered page links with
 * "..." gaps when there are more than 20 pages, and a Next link. Every href is LinkParameters
 * followed by page1= and a one-based page number. Show computes the link prefix and the Prev and
 * Next targets from the state at call time, so both properties must be set first.
 */
using System;
using System.Collections;
using System.Text;
using System.Web;

namespace WelriNo.Data.Page
{
    /// <summary>
    /// PageView 分页控件提供的类
    /// __________________________________________
    /// 自己定义页面的列表样式，只提供一个分页效果。
    /// 高度，宽度基本是自动的，不需要调整
    /// </summary>
    public class PageView
    {
        public PageView()
        {
        }


        /// <summary>
        /// Query-string prefix for every link; ShowLinkParameters appends "key=value&amp;" pairs so
        /// page1 can follow directly, e.g. "?id=7&amp;page1=3".
        /// </summary>
        protected string LinkParameters = "?";
        protected int _PageCount;
        /// <summary>
        /// Holds the one-based current page, because the CurrentPageIndex setter adds one to the
        /// value it receives.
        /// </summary>
        protected int _CurrentPageIndex;
        /// <summary>
        /// 前翻
        /// </summary>
        protected int GoBack;
        /// <summary>
        /// 后翻
        /// </summary>
        protected int Next;
        /// <summary>
        /// Extra query parameters by name; Hashtable enumeration order is undefined, so the pairs
        /// may appear in the links in a different order from the one they were added in.
        /// </summary>
        protected Hashtable hashTable = new Hashtable();
        /// <summary>
        /// 设置页面
        /// </summary>
        protected string pageStyle()
        {
            // The CSS matches what Show writes: class page on the table, class dian on the "..."
            // cells, and ids CurrentPageIndex, GoBack and Next on the highlighted, previous and
            // next cells.
            StringBuilder pageStyle = new StringBuilder();
            pageStyle.Append("<style type=\"text/css\">\r\n");
            pageStyle.Append("\t.page{ margin:0 auto; margin-top:10px; margin-bottom:10px;}\r\n");
            pageStyle.Append("\t.page a{text-decoration:none;}\r\n");
            pageStyle.Append("\t.page td a{ color:#000; display:block; width:auto; padding:0px 5px 0px 5px; height:20px; line-height:20px; margin:0px 0px 0px 5px; border:1px solid #000; text-align:center;}\r\n");
            pageStyle.Append("\t.dian{width:20px;text-align:center;}\r\n");
            pageStyle.Append("\t#CurrentPageIndex a{ color:#fff; display:block; width:auto;padding:0px 5px 0px 5px; height:20px; line-height:20px;margin:0px 0px 0px 5px;border:1px solid #ED1180; background:#ED1180; text-align:center;}\r\n");
            pageStyle.Append("\t#GoBack a{ color:#000; display:block; width:auto;padding:0px 5px 0px 5px; height:20px; line-height:20px; margin:0px 0px 0px 5px; border:1px solid #000; text-align:center; }\r\n");
            pageStyle.Append("\t#Next a{ color:#000; display:block; width:auto;padding:0px 5px 0px 5px; height:20px; line-height:20px; margin:0px 0px 0px 5px; border:1px solid #000; text-align:center;}\r\n");
            pageStyle.Append("</style>\r\n");
            return pageStyle.ToString();
        }
        /// <summary>
        /// 显示分页界面
        /// </summary>
        public string Show()
        {
            // Both helpers must run before any HTML is written, since the links read the
            // LinkParameters, GoBack and Next values they set.
            this.ShowLinkParameters();
            this.GoBackNext();
            StringBuilder strShow = new StringBuilder();
            strShow.Append(this.pageStyle());
            strShow.Append("<table cellpadding='0' cellspacing='0' border='0' class='page'>\r\n");
            strShow.Append("<tr>\r\n");
            // Prev appears only from page 2 onward.
            if (_CurrentPageIndex > 1)
            {
                strShow.Append("<td id='GoBack'>");
                strShow.Append("<a href=");
                strShow.Append(this.LinkParameters);
                strShow.Append("page1=");
                strShow.Append(this.GoBack);
                strShow.Append(">");
                strShow.Append("< Prev");
                strShow.Append("</a>");
                strShow.Append("</td>\r\n");
            }
            // Above 20 pages exactly one of the three windows below applies: current < 10, 10 ≤
            // current ≤ PageCount - 10 and current > PageCount - 10 cannot overlap once PageCount
            // exceeds 20.
            if (PageCount > 20)
            {
                // Near the start the pager shows pages 1 to 10, a gap and the last page; PageCount
                // 30 with page 3 current gives 1..10 ... 30.
                if (_CurrentPageIndex < 10)
                {
                    for (int i = 1; i <= 10; i++)
                    {
                        if (_CurrentPageIndex == i)
                        {
                            strShow.Append("<td  id='CurrentPageIndex'>");

                        }
                        else
                        {
                            strShow.Append("<td >");
                        }
                        strShow.Append("<a href=");
                        strShow.Append(this.LinkParameters);
                        strShow.Append("page1=");
                        strShow.Append(i);
                        strShow.Append(">");
                        strShow.Append(i);
                        strShow.Append("</a>");
                        strShow.Append("</td>\r\n");
                    }
                    strShow.Append("<td class='dian'>");
                    strShow.Append("...");
                    strShow.Append("</td>\r\n");
                    strShow.Append("<td >");
                    strShow.Append("<a href=");
                    strShow.Append(this.LinkParameters);
                    strShow.Append("page1=");
                    strShow.Append(this.PageCount);
                    strShow.Append(">");
                    strShow.Append(this.PageCount);
                    strShow.Append("</a>");
                    strShow.Append("</td>\r\n");
                }
                // In the middle the pager shows the first page, a gap, five pages either side of
                // the current one, a gap and the last page; PageCount 30 with page 15 current
                // gives 1 ... 10..20 ... 30.
                if ((_CurrentPageIndex >= 10) && (_CurrentPageIndex <= PageCount - 10))
                {
                    strShow.Append("<td >");
                    strShow.Append("<a href=");
                    strShow.Append(this.LinkParameters);
                    strShow.Append("page1=");
                    strShow.Append(1);
                    strShow.Append(">");
                    strShow.Append(1);
                    strShow.Append("</a>");
                    strShow.Append("</td>\r\n");
                    strShow.Append("<td  class='dian'>");
                    strShow.Append("...");
                    strShow.Append("</td>\r\n");
                    for (int i = _CurrentPageIndex - 5; i <= _CurrentPageIndex + 5; i++)
                    {
                        if (_CurrentPageIndex == i)
                        {
                            strShow.Append("<td  id='CurrentPageIndex'>");

                        }
                        else
                        {
                            strShow.Append("<td >");
                        }
                        strShow.Append("<a href=");
                        strShow.Append(this.LinkParameters);
                        strShow.Append("page1=");
                        strShow.Append(i);
                        strShow.Append(">");
                        strShow.Append(i);
                        strShow.Append("</a>");
                        strShow.Append("</td>\r\n");
                    }
                    strShow.Append("<td class='dian'>");
                    strShow.Append("...");
                    strShow.Append("</td>\r\n");
                    strShow.Append("<td  >");
                    strShow.Append("<a href=");
                    strShow.Append(this.LinkParameters);
                    strShow.Append("page1=");
                    strShow.Append(this.PageCount);
                    strShow.Append(">");
                    strShow.Append(this.PageCount);
                    strShow.Append("</a>");
                    strShow.Append("</td>\r\n");
                }
                // Near the end the pager shows the first page, a gap and the eleven pages from
                // PageCount - 10 to PageCount; PageCount 30 with page 25 current gives 1 ...
                // 20..30.
                if (_CurrentPageIndex > PageCount - 10)
                {
                    strShow.Append("<td >");
                    strShow.Append("<a href=");
                    strShow.Append(this.LinkParameters);
                    strShow.Append("page1=");
                    strShow.Append(1);
                    strShow.Append(">");
                    strShow.Append(1);
                    strShow.Append("</a>");
                    strShow.Append("</td>\r\n");
                    strShow.Append("<td class='dian'>");
                    strShow.Append("...");
                    strShow.Append("</td>\r\n");
                    for (int i = PageCount - 10; i <= PageCount; i++)
                    {
                        if (_CurrentPageIndex == i)
                        {
                            strShow.Append("<td  id='CurrentPageIndex'>");

                        }
                        else
                        {
                            strShow.Append("<td >");
                        }
                        strShow.Append("<a href=");
                        strShow.Append(this.LinkParameters);
                        strShow.Append("page1=");
                        strShow.Append(i);
                        strShow.Append(">");
                        strShow.Append(i);
                        strShow.Append("</a>");
                        strShow.Append("</td>\r\n");
                    }
                }
            }
            else
            {
                // With 20 or fewer pages every number is listed; PageCount 0 writes no number
                // cells.
                for (int i = 1; i <= this.PageCount; i++)
                {
                    if (_CurrentPageIndex == i)
                    {
                        strShow.Append("<td  id='CurrentPageIndex'>");

                    }
                    else
                    {
                        strShow.Append("<td >");
                    }
                    strShow.Append("<a href=");
                    strShow.Append(this.LinkParameters);
                    strShow.Append("page1=");
                    strShow.Append(i);
                    strShow.Append(">");
                    strShow.Append(i);
                    strShow.Append("</a>");
                    strShow.Append("</td>\r\n");
                }
            }
            // Next appears only while the current page is below PageCount.
            if (_CurrentPageIndex < PageCount)
            {
                strShow.Append("<td id='Next'>");
                strShow.Append("<a href=");
                strShow.Append(this.LinkParameters);
                strShow.Append("page1=");
                strShow.Append(this.Next);
                strShow.Append(">");
                strShow.Append(" Next >");
                strShow.Append("</a>");
                strShow.Append("</td>\r\n");
            }
            strShow.Append("</tr>\r\n");
            strShow.Append(" </table>\r\n");
            return strShow.ToString();
        }
        /// <summary>
        /// 重组链接参数
        /// </summary>
        protected void ShowLinkParameters()
        {
            string parameters = "";
            foreach (string key in this.hashTable.Keys)
            {
                // Keys and values are URL-encoded, and each pair ends with "&" so the page1
                // parameter can follow it.
                parameters += HttpUtility.UrlEncode(key);
                parameters += "=";
                parameters += HttpUtility.UrlEncode(Convert.ToString(this.hashTable[key]));
                parameters += "&";
            }
            this.LinkParameters += parameters;
        }
        /// <summary>
        /// 传值--要求传入参数
        /// </summary> 
        public void AddLinkParameters(string key, string value)
        {
            // Hashtable.Add throws ArgumentException when the key is already present.
            this.hashTable.Add(key, value);
        }
        /// <summary>
        /// 处理前翻，后翻函数
        /// </summary>
        protected void GoBackNext()
        {
            //back
            if (CurrentPageIndex >= 2)
            {
                // GoBack is clamped to at least 1 and Next to at most PageCount: page 1 of 5 gives
                // GoBack 1 and Next 2, and page 5 of 5 gives GoBack 4 and Next 5.
                GoBack = CurrentPageIndex - 1;
            }
            else
            {
                GoBack = 1;
            }
            //next
            if (CurrentPageIndex < PageCount)
            {
                Next = CurrentPageIndex + 1;
            }
            else
            {
                Next = PageCount;
            }
        }
        public int CurrentPageIndex
        {
            get { return _CurrentPageIndex; }
            // The value is taken as zero-based and stored one-based, so setting 0 makes the getter
            // return 1; the zero-based PageClass.CurrentPageIndex can be passed in directly.
            set
            {
                //当前页面
                _CurrentPageIndex = value + 1;

            }
        }
        public int PageCount
        {
            get { return _PageCount; }
            // Used as given: with PageCount 1 and page 1 current, Show writes a single number and
            // neither Prev nor Next.
            set { _PageCount = value; }
        }
    }
}
