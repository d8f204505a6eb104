/*
 * One page of table results: total and pages counts, the table master records for the page, and a
 * summary of table status counts.
 */
namespace Models.DtoModels.WabApi
{
    public class MasterTableListDto
    {

        private int _total;

        public int total
        {
            get { return _total; }
            set { _total = value; }
        }

        private int _pages;

        public int pages
        {
            get { return _pages; }
            set { _pages = value; }
        }

        /// <summary>
        /// ObservableCollection raises change events when items are added or removed, so a bound
        /// view updates. Replacing the whole collection through the setter raises no event.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<tableMasterTmpDto> _tableMasterTmpList;

        public System.Collections.ObjectModel.ObservableCollection<tableMasterTmpDto> tableMasterTmpList
        {
            get { return _tableMasterTmpList; }
            set { _tableMasterTmpList = value; }
        }

        /// <summary>
        /// The property has the same name as its type, tableStatusCountDto, so inside this class
        /// that name refers to the property wherever the language resolves it as a member.
        /// </summary>
        private tableStatusCountDto _tableStatusCountDto;

        public tableStatusCountDto tableStatusCountDto
        {
            get { return _tableStatusCountDto; }
            set { _tableStatusCountDto = value; }
        }


    }
}
