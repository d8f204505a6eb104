using Models.DBModels;
using Models.DtoModels;
using Models.ReportModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IWebApiBusiness
{
    /// <summary>
    /// 交款单API
    /// </summary>
    public interface IApiHandOverBusiness
    {
        /// <summary>
        /// 获取交款单数据
        /// </summary>
        /// <param name="model">交款单对象参数</param>
        /// <param name="printProFlag">是否需要打印类型参数</param>
        /// <param name="jkdflag">交款单类型</param>
        /// <param name="sorttype">排序类型  0默认商品类型顺序 1 根据给定顺序类型排序 </param>
        /// <returns></returns>
        BusinessResult GetHandOverData(t_sale_jkdDto model,bool printProFlag, bool printTypePrint, bool printRetireFlag, string jkdflag,string sorttype);


        /// <summary>
        /// 设置交款单类型参数
        /// </summary>
        /// <returns></returns>
        BusinessResult GetHandOverTypeSet(int type);
        /// <summary>
        /// 保存交款单类型参数
        /// </summary>
        /// <param name="type"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        BusinessResult SetHandOverTypeSet(int type, List<t_bi_typeDto> list);
        /// <summary>
        /// 添加交款单
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <param name="jkdDetails"></param>
        /// <returns></returns>
        BusinessResult HandOverAdd(t_sale_jkdDto jkdDto, List<t_sale_jkd_detailDto> jkdDetails);

        /// <summary>
        /// 获取交款单历史记录列表
        /// </summary>
        /// <returns></returns>
        BusinessResult GetHandOverHistory();

        /// <summary>
        /// 获取对应的详情数据
        /// </summary>
        /// <returns></returns>
        BusinessResult GetHandOverDetailList(t_sale_jkdDto jkdDto);
    }
}
