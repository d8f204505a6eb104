using Models.DtoModels;
using Models.DtoModels.OnlineOrder;
using Newtonsoft.Json.Linq;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 扫码点单
    /// </summary>
    public interface IScanCodeOrderBusiness
    {
        void Init();
        void Update(JObject obj);
        /// <summary>
        /// 是否有已支付的线上订单
        /// </summary>
        /// <param name="appsaleMaster"></param>
        /// <returns></returns>
        bool HavePaidOrder(app_sale_masterDto appsaleMaster);
        /// <summary>
        /// 没有支付的线上订单
        /// </summary>
        /// <param name="appsaleMaster"></param>
        /// <returns></returns>
        tableMasterTmpDto NoPaymentOrder(app_sale_masterDto appsaleMaster, EnumTableStatus tablestatus);
        /// <summary>
        /// 获取桌子对应的未完成的订单
        /// </summary>
        /// <returns></returns>
        BusinessResult GetUnFinishOrder();
        
    }
    
}
