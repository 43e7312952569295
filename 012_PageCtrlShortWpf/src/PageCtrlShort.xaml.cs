/*
 * A WPF user control that pages through data supplied by a caller-set delegate. The buttons, the
 * jump box, page-size changes, Refresh and the first Loaded event all lead into GotoPage. GotoPage
 * stores the page number and calls the delegate with the page number and page size, treating its
 * return value as the total record count. It then recomputes the page count and the rows on the
 * current page, and updates the text blocks and button states. The page count from the latest load
 * bounds the jump box and the last-page button, so GetDataDelegateHandler should be set before the
 * first load.
 */
using System.Windows;
using System.Windows.Controls;

namespace PageCtrlShortWpf
{
    /// <summary>
    /// 简易版数据分页控件
    /// </summary>
    public partial class PageCtrlShort : UserControl
    {
        //数据加载委托事件
        public delegate int GetDataDelegate(int pageNo, int pageSize);
        /// <summary>
        /// Set only through the write-only GetDataDelegateHandler property and invoked on every
        /// GotoPage call.
        /// </summary>
        private GetDataDelegate getDataDelegateHandler;

        private int pageNo = 1;                                 //当前页码
        private int pageSize = 5;                               //每页数据条数
        private int totalCount = 0;                             //数据总条数
        private int currentCount = 0;                           //当前页的数据条数
        /// <summary>
        /// Holds 1 until the first successful load recomputes it from the delegate's total.
        /// </summary>
        private int pageCount = 1;                              //总页数
        private bool gotoFirstPageAfterLoaded = true;           //加载控件后是否转到第一页 
        private bool hasInit = false;                           //是否初始化过

        /// <summary>
        /// 每页显示的数据条数
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set 
            {
                // Non-positive values are ignored, so pageSize stays above zero and the division
                // and modulo in GotoPage cannot divide by zero.
                if (value > 0)
                {
                    pageSize = value;
                }
            }
        }

        /// <summary>
        /// 加载控件后，是否转到第一页
        /// </summary>
        public bool GotoFirstPageAfterLoaded
        {
            get { return gotoFirstPageAfterLoaded; }
            set { gotoFirstPageAfterLoaded = value; }
        }

        /// <summary>
        /// 设置数据加载委托
        /// </summary>
        public GetDataDelegate GetDataDelegateHandler
        {
            set { this.getDataDelegateHandler = value; }
        }

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public PageCtrlShort()
        {
            InitializeComponent();
            // No page has been loaded yet, so there is nothing before the current page.
            this.prePageBtn.IsEnabled = false;          //加载完成时，向前翻页按钮不可用
        }
        #endregion

        #region 刷新
        /// <summary>
        /// 刷新当前页数据
        /// </summary>
        public void Refresh()
        {
            // Reloads the stored page number, picking up any change in the underlying data's total
            // count.
            this.GotoPage(pageNo);
        }
        #endregion

        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            currentCountTbk.Text = "40";
            totalCountTbk.Text = "0";
            pageNoTbk.Text = "1";
            pageCountTbk.Text = "0";
            // Shows the current page size rather than a fixed text, so a size set through PageSize
            // before Init is displayed.
            pageSizeTb.Text = "" + pageSize;
        }
        #endregion

        #region 翻页到第一页
        /// <summary>
        /// 翻页到第一页
        /// </summary>
        public void GotoFirstPage()
        {
            GotoPage(1);
        }
        #endregion

        #region 翻到最后一页
        /// <summary>
        /// 翻到最后一页
        /// </summary>
        public void GotoLastPage()
        {
            // Uses the page count from the previous load; if that is 0, GotoPage turns it into
            // page 1.
            GotoPage(pageCount);
        }
        #endregion

        #region 跳转(翻页到指定页)
        /// <summary>
        /// 翻到指定页的数据
        /// </summary>
        /// <param name="pageNo">页码</param>
        public void GotoPage(int pageNo)
        {
            // Only the lower bound is enforced here; callers such as gotoBtn_Click check the upper
            // bound themselves.
            if (pageNo <= 0)
            {
                pageNo = 1;
            }

            // Stored before the delegate runs, so the new page number is kept even if the call
            // throws.
            this.pageNo = pageNo;

            //翻页绑定数据
            try
            {
                //获取数据总条数
                this.totalCount = getDataDelegateHandler(pageNo, pageSize);
                //重新计算总页数和当前页码数据条数
                this.pageCount = (this.totalCount % this.pageSize == 0 ? this.totalCount / this.pageSize : this.totalCount / this.pageSize + 1);
                // Only the last page can be partial. For example, with 12 records and a size of 5,
                // the page count is 2 + 1 = 3, page 3 holds 12 - 10 = 2 rows, and pages 1 and 2
                // hold 5 each.
                this.currentCount = (pageNo == pageCount ? (this.totalCount - ((pageNo - 1) * this.pageSize)) : this.pageSize);

                this.currentCountTbk.Text = "" + this.currentCount;
                this.totalCountTbk.Text = "" + this.totalCount;
                this.pageNoTbk.Text = "" + this.pageNo;
                this.pageCountTbk.Text = "" + this.pageCount;
                this.pageSizeTb.Text = "" + this.pageSize;

                // First and previous are enabled only past page 1. Next and last are enabled only
                // before the final page.
                this.prePageBtn.IsEnabled = (pageNo > 1 ? true : false);
                this.firstPageBtn.IsEnabled = (pageNo > 1 ? true : false);
                this.nextPageBtn.IsEnabled = (pageNo < pageCount ? true : false);
                this.lastPageBtn.IsEnabled = (pageNo < pageCount ? true : false);
            }
            catch (System.Exception)
            {
                // Any exception, including a delegate that was never set, blanks the page number
                // and page count while leaving the other fields as they were.
                this.pageNoTbk.Text = "";
                this.pageCountTbk.Text = "";
            }
        }
        #endregion

        #region 事件处理

        #region 设置每页数据条数
        /// <summary>
        /// 设置每页数据条数
        /// </summary>
        private void setPageSizeBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int pageSize = System.Convert.ToInt32(pageSizeTb.Text);
                if (pageSize > 0)
                {
                    // Sizes above 1000 are capped at 1000 after showing a message, so a value of
                    // 1500 becomes 1000.
                    if (pageSize > 1000)
                    {
                        MessageBox.Show("每页条数不能大于1000条!");
                        pageSize = 1000;
                    }
                    this.pageSize = pageSize;

                    //转到第一页
                    this.GotoFirstPage();
                }
                else
                {
                    // A zero or negative entry puts the box back to the size currently in force.
                    pageSizeTb.Text = "" + this.pageSize;
                }
            }
            catch (System.Exception)
            {
                // Text that Convert.ToInt32 cannot parse, or that overflows Int32, lands here and
                // is reset in the same way.
                pageSizeTb.Text = "" + this.pageSize;
            }
        }
        #endregion

        #region 首页按钮按下
        /// <summary>
        /// 首页按钮按下
        /// </summary>
        private void firstPageBtn_Click(object sender, RoutedEventArgs e)
        {
            this.GotoFirstPage();
        }
        #endregion

        #region 前翻按钮按下
        /// <summary>
        /// 前翻按钮按下
        /// </summary>
        private void prePageBtn_Click(object sender, RoutedEventArgs e)
        {
            if (pageNo > 1)
            {
                // Decremented here and then passed to GotoPage, which stores it again.
                this.pageNo--;
                this.GotoPage(pageNo);
            }
        }
        #endregion

        #region 后翻按钮按下
        /// <summary>
        /// 后翻按钮按下
        /// </summary>
        private void nextPageBtn_Click(object sender, RoutedEventArgs e)
        {
            if (this.pageNo == 1 || this.pageNo < this.pageCount)
            {
                this.pageNo++;
                this.GotoPage(this.pageNo);
            }
        }
        #endregion

        #region 尾页按钮按下
        /// <summary>
        /// 尾页按钮按下
        /// </summary>
        private void lastPageBtn_Click(object sender, RoutedEventArgs e)
        {
            GotoLastPage();
        }
        #endregion

        #region 跳转到指定页按钮按下
        /// <summary>
        /// 跳转到指定页按钮按下
        /// </summary>
        private void gotoBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int pageNo = System.Convert.ToInt32(gotoPageNoTb.Text);
                // Checked against the page count from the last load, so an out-of-range entry
                // shows the valid range instead of loading.
                if (pageNo >= 1 && pageNo <= this.pageCount)
                {
                    this.GotoPage(pageNo);
                }
                else
                {
                    MessageBox.Show("请输入正确的页码范围：1 ~ " + this.pageCount);
                }
            }
            catch (System.Exception)
            {
            }
        }
        #endregion

        #region 刷新按钮按下
        /// <summary>
        /// 刷新按钮按下
        /// </summary>
        private void refreshBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Refresh();
        }
        #endregion

        #region 控件加载完成
        /// <summary>
        /// 控件加载完成
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF can raise Loaded more than once, for example when the control is re-added to the
            // visual tree. hasInit limits the automatic first load to the first time.
            if (!this.hasInit)
            {
                if (this.gotoFirstPageAfterLoaded)
                {
                    this.GotoPage(1);
                }
                // Set even when GotoFirstPageAfterLoaded is false, so a later Loaded event never
                // triggers the automatic load.
                this.hasInit = true;
            }
        }
        #endregion

        #region 每页条数选择变化事件
        /// <summary>
        /// 每页条数选择变化事件
        /// </summary>
        private void pageSizeTb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // If the selection is not a ComboBoxItem, item is null and reading Content throws.
                // The catch then restores the displayed size.
                ComboBoxItem item = this.pageSizeTb.SelectedItem as ComboBoxItem;
                int pageSize = System.Convert.ToInt32(item.Content);
                if (pageSize > 0)
                {
                    if (pageSize > 1000)
                    {
                        MessageBox.Show("每页条数不能大于1000条!");
                        pageSize = 1000;
                    }
                    // Same validation and 1000 cap as setPageSizeBtn_Click, applied to the chosen
                    // item's content.
                    this.pageSize = pageSize;

                    //转到第一页
                    this.GotoFirstPage();
                }
                else
                {
                    this.pageSizeTb.Text = "" + this.pageSize;
                }
            }
            catch (System.Exception)
            {
                this.pageSizeTb.Text = "" + this.pageSize;
            }
        }
        #endregion

        #endregion

    }
}
