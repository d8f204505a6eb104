using Models.DtoModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    /// <summary>
    /// 营业原因
    /// </summary>
    public interface IApiReasonBusiness
    {
        /// <summary>
        /// 获取营业原因类型
        /// </summary>
        /// <returns></returns>
        BusinessResult GetReasonTypeList();
        /// <summary>
        /// 添加营业原因
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        BusinessResult AddReasonInfo(t_bi_reason_infoDto info);
        /// <summary>
        /// 修改营业原因
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        BusinessResult UpdateReasonInfo(t_bi_reason_infoDto info);
        /// <summary>
        /// 删除营业原因
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        BusinessResult DeleteReasonInfo(t_bi_reason_infoDto info);
        /// <summary>
        /// 查询营业原因
        /// </summary>
        /// <param name="typeid">类型编号  0：锁定 1：解锁 4：交班 20：退菜 21：赠送 22：退款 23：改台 24：再次打印小票 25：换绑 26：反结账 27：反充值</param>
        BusinessResult GetReasonList(string typeid);
    }
}
