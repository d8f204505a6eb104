/*
 * Handles QR-code self-ordering. Update applies changes that arrive as JSON, and the two
 * Set...AutoGetFlag calls switch automatic fetching on or off. HavePaidOrder, FornowOrder and
 * NoPaymentOrder each test an app order; the last one takes a table status and returns a table
 * master. Orders are listed by status code and time range with paging, then confirmed, cancelled
 * by bill number or reprinted. Customers can be blocked by openid, and AutomaticBlacklistRemoval
 * takes a day count.
 */
using System;
using System.Data.SQLite;
using Models.DtoModels;
using Models.DtoModels.OnlineOrder;
using Models.DBModels;
using Newtonsoft.Json.Linq;
using Models.DtoModels.ScanOrder;
using System.Data.SqlClient;
namespace ComBusinessLayer.IBaseBusiness
{
    public interface IScanCodeOrderBusiness
    {
        /// <summary>
        /// 初始化timer
        /// </summary>
        void Init();
        /// <summary>
        /// 修改订单状态
        /// </summary>
        /// <param name="obj">app_order_flow类型的json</param>
        void Update(JObject obj);
        /// <summary>
        /// 遍历查询有无支付过未下单的订单
        /// </summary>
        bool HavePaidOrder(app_sale_masterDto appsaleMaster);
        /// <summary>
        /// 遍历查询有无暂存的订单
        /// </summary>
        bool FornowOrder(app_sale_masterDto appsaleMaster);
        /// <summary>
        /// 遍历查询有无已接收未处理的订单
        /// </summary>
        tableMasterTmpDto NoPaymentOrder(app_sale_masterDto appsaleMaster, Models.DtoModels.EnumTableStatus tablestatus);

        /// <summary>
        /// 查询扫码支付已下单并且还未完成的订单
        /// </summary>
        BusinessResult GetUnFinishOrder();

        /// <summary>
        /// 保存扫码支付餐台消费信息
        /// </summary>
        void SaveSanCodePaySaleMaster();

        /// <summary>
        /// 获取扫码支付餐台消费信息
        /// </summary>
        BusinessResult GetSanCodePaySaleMaster();
        /// <summary>
        /// seachtype  0全部 1未处理 2处理中 3已接收 4拒绝 5异常 99待支付
        /// </summary>
        BusinessResult GetAllScanOrderList(string orderstatus, DateTime starttime, DateTime endtime, int page, int pagesize, string mealtype);

        void SetScanBusinessAutoGetFlag(bool flag);
        void SetScanOrderAutoGetFlag(bool flag);

        BusinessResult CancelOrder(string billno);


        BusinessResult ConfirmScanOrder(app_sale_masterDto appsaleMaster);
        BusinessResult GetBlockOrderList(GetBlockOrderParmDto getBlockOrderParmDto);
        /// <summary>
        /// Blocking takes the openid and the bill number. Unblocking below needs only the openid.
        /// </summary>
        BusinessResult BlockByAppOrder(string openid,string billno);
        BusinessResult UnBlockByAppOrder(string openid);
        void AutomaticBlacklistRemoval(int day);
        /// <summary>
        /// Takes an int status and returns an int.
        /// </summary>
        int GetStatusNums(int status);
        /// <summary>
        /// Takes an Action from the caller.
        /// </summary>
        void RefreshScanOrder(Action action);
        void ReprintPrintScanOrder(app_sale_masterDto appsaleMaster);
    }
}
