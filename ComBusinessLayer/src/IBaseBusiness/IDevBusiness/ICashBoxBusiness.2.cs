using SeviceLayer.HttpHelper.ErrHandle;

namespace ComBusinessLayer.IBaseBusiness.IDevBusiness
{
    /// <summary>
    /// 钱箱业务类接口
    /// </summary>
    public interface ICashBoxBusiness
    {
        /// <summary>
        /// 推钱箱处理
        /// </summary>
        void PushCashBoxHandle();
    }
}
