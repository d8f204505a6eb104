using Models.DBModels;
using Models.DtoModels;
using System.Collections.Generic;
using Models.ClientModels;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 销售单业务接口
    /// </summary>
    public interface ISaleMasterBusiness
    {

        /// <summary>
        /// 替换对象
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        bool RepalceMaster(t_sale_master_tmpDto model);
        /// <summary>
        /// 检查单号是否重复
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        bool CheckDuplicateBillNo(string billno);
        /// <summary>
        /// 获取快餐桌号
        /// </summary>
        string GetFastFoodMaxTableNo();
        /// <summary>
        /// 获取需要上传的销售单
        /// </summary>
        /// <param name="auto"></param>
        /// <returns></returns>
        List<UploadSaleBillDto> GetUpLoadSaleInfo(bool auto);
        /// <summary>
        /// 修改上传标志
        /// </summary>
        /// <returns></returns>
        bool UpdateSaleMasterUpFlag(string list);
        /// <summary>
        /// 修改上传次数
        /// </summary>
        /// <returns></returns>
        bool UpdateSaleMasterUpLoadNums(string list);
        /// <summary>
        /// 获取最大单号计数
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        int GetMaxMasterBillNoCounter(int sid);
        /// <summary>
        /// 获取已经支付的结算方式
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        List<t_sale_paywayDto> GetReturnPaywayList(string billno);
        /// <summary>
        /// 保存订单
        /// </summary>
        /// <param name="salemaster">销售单主信息</param>
        /// <param name="saledetailList">销售单详情</param>
        /// <param name="salePayWayList">销售结算信息</param>
        /// <param name="saleTakeout">外卖订单详情</param>
        /// <param name="salecookList">生产过账信息</param>
        /// <param name="type">需要保存的业务表 0 PC订单 1 扫码订单（目前的扫码点单都是会链接数据库的）</param>
        /// <returns></returns>
        bool SaveOrder(t_sale_master salemaster, List<t_sale_detail> saledetailList,
            List<t_sale_payway> salePayWayList, t_takeout_flow saleTakeout, List<t_sale_cook> salecookList, int type = 0);
        /// <summary>
        /// 测试保存销售单
        /// </summary>
        void StartTestSaveMaster();

    }
}
