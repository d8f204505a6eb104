using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface IMemberBusinss
    {
        /// <summary>
        /// 获取操作类型
        /// </summary>
        /// <returns></returns>
        System.Collections.ObjectModel.ObservableCollection<object> GetOperTypeList();

        /// <summary>
        /// 获取会员类型
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        t_vip_typeDto QueryVipType(string typeid);
        /// <summary>
        /// 获取当前会员价格
        /// </summary>
        /// <param name="member"></param>
        /// <param name="product"></param>
        /// <param name="detail"></param>
        /// <returns></returns>
        object[] GetMemberPrice(t_vip_infoDto member, t_bi_productDto product, t_sale_detail_tmpDto detail);
        
        /// <summary>
        /// 获取会员销售单据号
        /// </summary>
        /// <returns></returns>
        string GetMemberBillNo();

        List<t_vip_typeDto> QueryVipTypeList();

        decimal GetVIPSaleLimitAmount(t_vip_infoDto member,decimal billAmt);
        BusinessResult CheckMemberSaleLimit(t_vip_infoDto member, decimal billAmt, decimal payAmt);

        /// <summary>
        /// 根据卡号精确取VIP卡信息
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        List<t_vip_infoDto> QueryVIPByCodeAccurately(string code);

        /// <summary>
        /// 根据卡号查询VIP卡
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        List<t_vip_infoDto> QueryVIPByCode(string code);
    }
}
