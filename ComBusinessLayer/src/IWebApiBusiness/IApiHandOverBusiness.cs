using System.Collections.Generic;
using Models.DtoModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    /// <summary>
    /// 交班
    /// </summary>
    public interface IApiHandOverBusiness
    {
        /// <summary>
        /// 当前交班
        /// </summary>
        /// <returns></returns>
        BusinessResult GetHandOverData(t_sale_jkdDto model, bool printProFlag, bool printTypePrint, bool printRetireFlag, string jkdflag, string sorttype, string machnos, string cashids, bool printPresentFlag);

        /// <summary>
        /// 查询交班设置
        /// </summary>
        /// <returns></returns>
        BusinessResult GetHandOverTypeSet(int type);
        /// <summary>
        /// 修改交班设置
        /// </summary>
        /// <returns></returns>
        BusinessResult SetHandOverTypeSet(int type, List<t_bi_typeDto> list);
        /// <summary>
        /// 添加交班
        /// </summary>
        BusinessResult HandOverAdd(t_sale_jkdDto jkdDto, List<t_sale_jkd_detailDto> jkdDetails);
        /// <summary>
        /// 交班历史记录
        /// </summary>
        BusinessResult GetHandOverHistory();
        /// <summary>
        /// 交班历史记录详情
        /// </summary>
        BusinessResult GetHandOverDetailList(t_sale_jkdDto jkdDto);
    }
}
