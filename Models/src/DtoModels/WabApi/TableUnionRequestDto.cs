/*
 * Carries a table-merge request: the base table id, a list of temporary table masters to join to
 * it, and a list to detach from it.
 */
using System.Collections.Generic;

namespace Models.DtoModels.WabApi
{
    public class TableUnionRequestDto
    {
        /// <summary>
        /// 基本桌台
        /// </summary>
        public string tableid { get; set; }
        /// <summary>
        /// 合桌的列表
        /// </summary>
        public List<tableMasterTmpDto> unionList { get; set; }
        /// <summary>
        /// 取消合桌的列表
        /// </summary>
        public List<tableMasterTmpDto> cancelList { get; set; }
    }
}
