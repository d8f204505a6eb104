using Models.DtoModels;
using Models.SetModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IWebApiBusiness
{
    //市场引擎参数
    public interface IApiParameterBusiness
    {
        /// <summary>
        /// 配置全部参数
        /// </summary>
        /// <returns></returns>
        BusinessResult SetParams(AllParamDto allParamDto);
        /// <summary>
        /// 菜品折扣设置
        /// </summary>
        /// <param name="producttypelist"></param>
        /// <returns></returns>
        BusinessResult SetProTypeDiscount(List<Models.DtoModels.t_bi_typeDto> producttypelist);
    }
}
