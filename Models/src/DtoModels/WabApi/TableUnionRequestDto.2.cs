/*
 * A request that names the current table by id and gives two lists of tables: those to merge with
 * it and those whose merge should be cancelled.
 */
using System.Collections.Generic;

namespace Models.DtoModels.WabApi
{
    public class TableUnionRequestDto
    {
        private string _tableid;

        public string tableid
        {
            get { return _tableid; }
            set { _tableid = value; }
        }
        /// <summary>
        /// Although the summary describes an ID list, each entry is a full tableMasterTmpDto. Both
        /// lists start as null and must be assigned before use.
        /// </summary>
        private List<tableMasterTmpDto> _unionList;
        /// <summary>
        /// 与当前餐桌合并的餐桌ID列表 
        /// </summary>
        public List<tableMasterTmpDto> unionList
        {
            get { return _unionList; }
            set { _unionList = value; }
        }
        private List<tableMasterTmpDto> _cancelList;
        /// <summary>
        /// 与当前餐桌取消合并的餐桌ID列表
        /// </summary>
        public List<tableMasterTmpDto> cancelList
        {
            get { return _cancelList; }
            set { _cancelList = value; }
        }

    }
}
