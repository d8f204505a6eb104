/*
 * Holds the paging state for a report footer: page size, total row count, current page and the
 * page count derived from them. Callers normally use Init, which sets size and rows and then
 * recomputes PageCount. PageCount stays consistent only if CalcPageCount runs again after either
 * input changes. RowCount, CurrentPage and PageCount raise change notifications on every set, but
 * PageSize does not.
 */
namespace Models.ReportModels
{
    /// <summary>
    /// 每页footer通用属性
    /// </summary>
    public class PageFooterModel : NotificationObject
    {
        private int pageSize = 10; public int PageSize
        {
            get
            {
                return pageSize;
            }
            set
            {
                pageSize = value;
            }
        }

        private int rowCount; public int RowCount
        {
            get { return rowCount; }
            set
            {
                rowCount = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(-41996498 - 1287615060) ^ -1329614308));
            }
        }

        private int currentPage = 1; public int CurrentPage
        {
            get { return currentPage; }
            set
            {
                currentPage = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(-(-869587384)) ^ 869586786));
                
            }
        }

        private int pageCount; public int PageCount
        {
            get { return pageCount; }
            set
            {
                pageCount = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(unchecked(1565252850 + -1523376849) ^ 41874645));
            }
        }

        /// <summary>
        /// 计算总页数
        /// </summary>
        public void CalcPageCount()
        {
            // A size or row total of zero or less gives 0 pages, which also keeps the division
            // below from dividing by zero.
            if (PageSize <= 0 || RowCount <= 0)
            {
                PageCount = 0;
            }
            else
            {
                // Rounds up: 25 rows at 10 per page gives 25/10 = 2 full pages, plus 1 for the 5
                // left over, so 3.
                PageCount = RowCount / PageSize + (RowCount % PageSize > 0 ? 1 : 0);
            }
        }


        public void Init(int pagesize, int rowcount)
        {
            // Both inputs must be stored before CalcPageCount reads them. CurrentPage is not reset
            // or clamped, so it can exceed the new PageCount.
            PageSize = pagesize;
            RowCount = rowcount;
            CalcPageCount();
        }
    }
}
