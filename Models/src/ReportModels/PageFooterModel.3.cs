/*
 * Tracks paging state for a report footer: page size, total rows, current page and the derived
 * page count. Init stores the page size and row count, then calls CalcPageCount to derive
 * PageCount by ceiling division. RowCount, CurrentPage and PageCount raise change notifications
 * through the inherited RaisePropertyChanged. PageSize raises none, and setting it alone does not
 * recompute PageCount.
 */
namespace Models.ReportModels
{
    public class PageFooterModel : NotificationObject
    {
        private int rowCount = 0;
        private int pageCount = 0;
        private int pageSize = 10;
        public int PageSize
        {
            get
            {
                return this.pageSize;
            }
            set
            {
                this.pageSize = value;
            }
        }


        public int RowCount
        {
            get
            {
                return this.rowCount;
            }
            set
            {
                this.rowCount = value;
                this.RaisePropertyChanged("RowCount");
            }
        }
        private int currentPage = 1;
        public int CurrentPage
        {
            get { return this.currentPage; }
            set
            {
                this.currentPage = value;
                this.RaisePropertyChanged("CurrentPage");
            }
        }

        public int PageCount
        {
            get { return this.pageCount; }
            set
            {
                this.pageCount = value;
                this.RaisePropertyChanged("PageCount");
            }
        }
        public void CalcPageCount()
        {
            // A zero or negative size or row count gives a page count of 0, and this check also
            // keeps the division below from dividing by zero.
            if (this.PageSize <= 0 || this.RowCount <= 0)
            {
                this.PageCount = 0;
                return;
            }
            // Ceiling division: 25 rows at size 10 gives 2 + 1 = 3 pages, while 20 rows gives
            // exactly 2.
            this.PageCount = this.RowCount / this.PageSize + (this.RowCount % this.PageSize > 0 ? 1 : 0);
        }
        /// <summary>
        /// Both values must be stored before CalcPageCount reads them through the properties.
        /// </summary>
        public void Init(int pagesize, int rowcount)
        {
            this.PageSize = pagesize;
            this.RowCount = rowcount;
            CalcPageCount();
        }
    }
}
