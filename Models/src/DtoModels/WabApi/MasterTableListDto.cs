/*
 * Holds one page of table records together with the figures needed to page through them: the total
 * record count, the total page count and a status count summary. The list is an
 * ObservableCollection, which raises a change event when items are added or removed. Replacing the
 * whole collection through the setter raises nothing from this class.
 */
using System.Collections.ObjectModel;

namespace Models.DtoModels.WabApi
{

    /// <summary>
    /// 订台库数据集
    /// </summary>
    public class MasterTableListDto
    {
        /// <summary>
        /// 订台总条数
        /// </summary>
        private int _total;
        public int total
        {
            set { this._total = value; }
            get { return this._total; }
        }

        /// <summary>
        /// 订台总页数
        /// </summary>
        private int _pages;
        public int pages
        {
            set { this._pages = value; }
            get { return this._pages; }
        }


        /// <summary>
        /// 订台数据集
        /// </summary>
        private ObservableCollection<tableMasterTmpDto> _tableMasterTmpList;

        public ObservableCollection<tableMasterTmpDto> tableMasterTmpList
        {
            get { return _tableMasterTmpList; }
            set { _tableMasterTmpList = value; }
        }

        private tableStatusCountDto _tableStatusCountDto;

        public tableStatusCountDto tableStatusCountDto
        {
            get { return _tableStatusCountDto; }
            set { _tableStatusCountDto = value; }
        }

    }
}
