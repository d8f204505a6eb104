using System.Collections.Generic;
using System.Collections.ObjectModel;
using Models.DBModels;
using Models.DtoModels;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 会员业务接口
    /// </summary>
    public interface IMemberBusinss
    {
        /// <summary>
        /// 获取会员类型列表下拉
        /// </summary>
        ObservableCollection<object> GetOperTypeList();

        /// <summary>
        /// 查询会员类型
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        t_vip_typeDto QueryVipType(string typeid);

        /// <summary>
        /// 会员商品价格/折扣/备注上级折扣
        /// </summary>
        /// <param name="member"></param>
        /// <param name="totalAmt"></param>
        /// <returns></returns>
        object[] GetMemberPrice(t_vip_infoDto member, t_bi_productDto product, t_sale_detail_tmpDto detail, decimal totalAmt);

        /// <summary>
        /// 获取会员编号
        /// </summary>
        /// <returns></returns>
        string GetMemberBillNo();

        /// <summary>
        /// 获取会员类型列表
        /// </summary>
        /// <returns></returns>
        List<t_vip_typeDto> QueryVipTypeList();

        /// <summary>
        /// 获取会员类型限额
        /// </summary>
        /// <param name="member"></param>
        /// <param name="billAmt"></param>
        /// <returns></returns>
        decimal GetVIPSaleLimitAmount(t_vip_infoDto member, decimal billAmt);

        /// <summary>
        /// 检测会员是否受限
        /// </summary>
        /// <param name="member"></param>
        /// <param name="billAmt">订单金额</param>
        /// <param name="payAmt">会员支付金额</param>
        /// <returns></returns>
        BusinessResult CheckMemberSaleLimit(t_vip_infoDto member, decimal billAmt, decimal payAmt);

        /// <summary>
        /// 根据编码查询会员
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        List<t_vip_infoDto> QueryVIPByCodeAccurately(string code);

        /// <summary>
        /// 根据编码查询会员
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        List<t_vip_infoDto> QueryVIPByCode(string code);

        /// <summary>
        /// 根据会员ID查询会员
        /// </summary>
        /// <param name="vipid"></param>
        /// <returns></returns>
        List<t_vip_infoDto> QueryVIPByVipID(string vipid);

        /// <summary>
        /// 根据会员ID查询会员
        /// </summary>
        /// <param name="vipid"></param>
        /// <returns></returns>
        t_vip_infoDto QueryVIP(string vipid);

        /// <summary>
        ///  更新会员信息
        /// </summary>
        /// <param name="vipinfo"></param>
        void LocateVipUpdate(t_vip_infoDto vipinfo);

        /// <summary>
        /// 获取会员预约结算类型数据源
        /// </summary>
        ObservableCollection<object> GetVipSettleOperTypeList();
    }
}
