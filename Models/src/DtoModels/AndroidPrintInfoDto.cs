/*
 * Carries one page of the printed report: the payment rows in list, the paging state around them,
 * the header in title and the summary in sumdata. All properties are plain stored values and none
 * is computed, so this class never keeps pageNum, pages, size, startRow, endRow and total
 * consistent with each other or with list.Count. The three isprint fields are ints with no checked
 * range.
 */
using System.Collections.Generic;

namespace Models.DtoModels
{
    public class AndroidPrintInfoDto
    {
        /// <summary>
        /// cols is kept as a string with no parsing here and stays null until set.
        /// </summary>
        private string _cols;
        private int _endRow;
        private int _firstPage;
        /// <summary>
        /// The four paging flags are strings, not bools, so tests need string comparisons, and an
        /// unset flag is null rather than false.
        /// </summary>
        private string _hasNextPage;
        private string _hasPreviousPage;
        private string _isFirstPage;
        private string _isLastPage;
        private int _lastPage;
        /// <summary>
        /// list starts as null, not empty, and so do navigatepageNums, sumdata and title, so a
        /// consumer must check each before use.
        /// </summary>
        private List<PayInfo> _list;
        private int _navigateFirstPage;
        private int _navigateLastPage;
        private int _navigatePages;
        /// <summary>
        /// navigatepageNums holds page numbers as ints and is never rebuilt when pageNum or
        /// navigatePages changes.
        /// </summary>
        private List<int> _navigatepageNums;
        private int _nextPage;
        private int _pageNum;
        private int _pageSize;
        /// <summary>
        /// The paging ints default to 0, so an unset record reads as page 0 of 0 pages with total
        /// 0. pages must be set alongside total and pageSize: with total 25 and pageSize 10,
        /// nothing here sets pages to 3.
        /// </summary>
        private int _pages;
        private int _prePage;
        private int _size;
        private int _startRow;
        private Sumdata _sumdata;
        private int _total;
        private TitleInfo _title;
        /// <summary>
        /// isprinttype, isprintpro and isprintreturnpro are ints, not bools, so a value of 2 passes
        /// a check written as != 0 but fails one written as == 1.
        /// </summary>
        private int _isprinttype;
        private int _isprintpro;
        private int _isprintreturnpro;

        public string cols
        {
            get { return _cols; }
            set { _cols = value; }
        }
public int endRow
        {
            get { return _endRow; }
            set { _endRow = value; }
        }
        public int firstPage
        {
            get { return _firstPage; }
            set { _firstPage = value; }
        }
        public string hasNextPage
        {
            get { return _hasNextPage; }
            set { _hasNextPage = value; }
        }
        public string hasPreviousPage
        {
            get { return _hasPreviousPage; }
            set { _hasPreviousPage = value; }
        }
        public string isFirstPage
        {
            get { return _isFirstPage; }
            set { _isFirstPage = value; }
        }
        public string isLastPage
        {
            get { return _isLastPage; }
            set { _isLastPage = value; }
        }
        public int lastPage
        {
            get { return _lastPage; }
            set { _lastPage = value; }
        }
        public List<PayInfo> list
        {
            get { return _list; }
            set { _list = value; }
        }
        public int navigateFirstPage
        {
            get { return _navigateFirstPage; }
            set { _navigateFirstPage = value; }
        }
        public int navigateLastPage
        {
            get { return _navigateLastPage; }
            set { _navigateLastPage = value; }
        }
        public int navigatePages
        {
            get { return _navigatePages; }
            set { _navigatePages = value; }
        }
        public List<int> navigatepageNums
        {
            get { return _navigatepageNums; }
            set { _navigatepageNums = value; }
        }
        public int nextPage
        {
            get { return _nextPage; }
            set { _nextPage = value; }
        }
        public int pageNum
        {
            get { return _pageNum; }
            set { _pageNum = value; }
        }
        public int pageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; }
        }
        public int pages
        {
            get { return _pages; }
            set { _pages = value; }
        }
        public int prePage
        {
            get { return _prePage; }
            set { _prePage = value; }
        }
        public int size
        {
            get { return _size; }
            set { _size = value; }
        }
        public int startRow
        {
            get { return _startRow; }
            set { _startRow = value; }
        }
        public Sumdata sumdata
        {
            get { return _sumdata; }
            set { _sumdata = value; }
        }
        public int total
        {
            get { return _total; }
            set { _total = value; }
        }
        public TitleInfo title
        {
            get { return _title; }
            set { _title = value; }
        }
        public int isprinttype
        {
            get { return _isprinttype; }
            set { _isprinttype = value; }
        }
        public int isprintpro
        {
            get { return _isprintpro; }
            set { _isprintpro = value; }
        }
        public int isprintreturnpro
        {
            get { return _isprintreturnpro; }
            set { _isprintreturnpro = value; }
        }
    }
}
