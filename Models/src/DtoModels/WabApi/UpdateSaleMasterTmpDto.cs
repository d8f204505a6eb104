/*
 * Carries the input and output of a table transfer or merge save. UpdateSaleMasterTmpDto pairs the
 * current table's temporary master with the destination table's master and holds a list of
 * UpSaleMasterTmpParmDto entries. Each entry bundles one master with its detail lines, its merge
 * markers and unionFlag, and a list of UpUnionPrnDto items; each of those items pairs a master
 * with the detail lines to print for it.
 */
using System.Collections.Generic;

namespace Models.DtoModels.WabApi
{
    /// <summary>
    /// 本Dto专门用作UpdateSaleMasterTmpDto接口的输入输出Dto
    /// </summary>
    public class UpdateSaleMasterTmpDto
    {
        /// <summary>
        /// 当前餐台虚拟订单
        /// </summary>
        public tableMasterTmpDto masterTmpDto { get; set; }
        /// <summary>
        /// 转入的餐台的虚拟订单
        /// </summary>
        public tableMasterTmpDto inTableDto { get; set; }
        /// <summary>
        /// 保存的参数list
        /// </summary>
        public List<UpSaleMasterTmpParmDto> upSaleMasterTmpParmDtos { get; set; }
    }
    /// <summary>
    /// 更新sale dto
    /// </summary>
    [System.Serializable]
    public class UpSaleMasterTmpParmDto
    {
        /// <summary>
        /// 主SaleMasterTmp
        /// </summary>
        public tableMasterTmpDto tableMaster { get; set; }
        /// <summary>
        /// Holds the detail lines that belong to tableMaster in this same entry, so the master and
        /// its lines must stay paired when the list is built.
        /// </summary>
        public List<t_sale_detail_tmpDto> detailList { get; set; }
        /// <summary>
        /// 合桌标识
        /// </summary>
        public List<System.Collections.Generic.Dictionary<object,object>> dicUnionList { get; set; }
        /// <summary>
        /// 合台打印数据
        /// </summary>
        public List<UpUnionPrnDto> prnDataTmpDtolist { get; set; }
        /// <summary>
        /// 合桌标识
        /// </summary>
        public bool unionFlag { get; set; }
    }
    /// <summary>
    /// 合并请求
    /// </summary>
    public class UpUnionPrnDto
    {
        /// <summary>
        /// 合桌打印
        /// </summary>
        public tableMasterTmpDto PrnMaster { get; set; }
        /// <summary>
        /// 打印
        /// </summary>
        public List<t_sale_detail_tmpDto> PrndetailList { get; set; }
    }
}
