using Models.DtoModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface IReasonBusiness
    {

        /// <summary>
        /// 获取原因
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        List<t_bi_reason_infoDto> QueryReasonList(string typeid);

        List<t_bi_reason_typeDto> GetReasonTypeList();

        /// <summary>
        /// 替换原因
        /// </summary>
        /// <param name="list"></param>
        void ReplaceReason(List<t_bi_reason_infoDto> list);

        /// <summary>
        /// 删除原因
        /// </summary>
        /// <param name="id"></param>
        /// <param name="code"></param>
        void DeleteReason(int id, string code);

        /// <summary>
        /// 判断原因是否已存在
        /// </summary>
        /// <param name="value"></param>
        /// <param name="typeid"></param>
        /// <returns></returns>
        bool IsExistReason(string value, string typeid);

        /// <summary>
        /// 添加原因
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        bool InsertReason(t_bi_reason_infoDto model);
    }
}
