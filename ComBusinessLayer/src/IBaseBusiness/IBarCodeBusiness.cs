using ComBusinessLayer.BaseBusiness;
using System;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 条码业务逻辑接口
    /// </summary>
    public interface IBarCodeBusiness
    {
        /// <summary>
        /// 获取codeType
        /// </summary>
        /// <param name="Code"></param>
        /// <returns></returns>
        EnumBarcode GetCodeType(string Code);

        /// <summary>
        /// 是否是银联付款码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        Boolean IsUnionPayBarCode(string code);
    }
}
