/*
 * Tracks paging for a report list: page size, total row count, current page and the derived page
 * count. Init sets the size and row count and then computes the count, so both must be set before
 * CalcPageCount runs.
 */
namespace Models.ReportModels
{
    public class PageFooterModel : NotificationObject
    {
        private int _PageSize = 10;
        public int PageSize
        {
            get { return _PageSize; }
            // Unlike the other setters this one raises no change notification, so a bound view
            // will not see a new page size.
            set
            {
                _PageSize = value;
            }
        }

        private int _RowCount;
        public int RowCount
        {
            get { return _RowCount; }
            set
            {
                _RowCount = value;
                RaisePropertyChanged(() => RowCount);
            }
        }

        private int _CurrentPage = 1;
        public int CurrentPage
        {
            get { return _CurrentPage; }
            set
            {
                _CurrentPage = value;
                RaisePropertyChanged(() => CurrentPage);
            }
        }

        private int _PageCount;
        public int PageCount
        {
            get
            { return _PageCount; }
            set
            {
                _PageCount = value;
                RaisePropertyChanged(() => PageCount);
            }
        }

        public void CalcPageCount()
        {
            if (PageSize <= 0 || RowCount <= 0)
            { PageCount = 0; return; }
            // Ceiling division: 25 rows at 10 per page gives 2 full pages plus 1 for the 5 left
            // over, so the result is 3.
            PageCount = RowCount / PageSize + (RowCount % PageSize > 0 ? 1 : 0);
        }

        public void Init(int pagesize, int rowcount)
        {
            PageSize = pagesize;
            RowCount = rowcount;
            CalcPageCount();
        }
    }
}
