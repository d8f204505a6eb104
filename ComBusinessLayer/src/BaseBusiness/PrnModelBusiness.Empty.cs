using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using System.CodeDom;


namespace ComBusinessLayer.BaseBusiness

{
    /// <summary>
    /// 打印模块Business 存放到Base里面
    /// </summary>
    public partial class PrnModelBusiness : IPrnModelBusiness
    {

    }
}
