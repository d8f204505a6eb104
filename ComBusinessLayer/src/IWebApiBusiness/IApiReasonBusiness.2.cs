using Models.DtoModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    public interface IApiReasonBusiness
    {
        /// <summary>
        /// 取原因类型列表
        /// </summary>
        BusinessResult GetReasonTypeList();

        /// <summary>
        /// 新增原因信息
        /// </summary>
        BusinessResult AddReasonInfo(t_bi_reason_infoDto info);

        /// <summary>
        /// 更新原因信息
        /// </summary>
        BusinessResult UpdateReasonInfo(t_bi_reason_infoDto info);

        /// <summary>
        /// 删除原因信息
        /// </summary>
        BusinessResult DeleteReasonInfo(t_bi_reason_infoDto info);


        /// <summary>
        /// 取原因信息
        /// </summary>
        BusinessResult GetReasonList(string typeid);

    }
}
