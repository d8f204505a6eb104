using ComBusinessLayer.BaseBusiness;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface IBarCodeBusiness
    {
        /// <summary>
        /// 扫码类型
        /// </summary>
        /// <param name="Code"></param>
        /// <returns></returns>
        EnumBarcode GetCodeType(string Code);

        /// <summary>
        /// 判断条码是否银联二维码
        /// </summary>
        /// <param name="code">条码信息</param>
        /// <returns>true 银联二维码 false 普通二维码</returns>
        bool IsUnionPayBarCode(string code);
    }
}
