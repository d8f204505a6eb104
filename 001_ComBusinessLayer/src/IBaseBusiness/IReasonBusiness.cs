/*
 * Covers reason codes grouped under a type id: listing, replacing, deleting, inserting, checking
 * for existence and checking whether a reason is mandatory.
 */
using System.Collections.Generic;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using System.Data.SQLite;
using Models.DtoModels;
using Models.DBModels;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface IReasonBusiness
    {
        List<t_bi_reason_infoDto> QueryReasonList(string typeid);
        List<t_bi_reason_typeDto> GetReasonTypeList();
        void ReplaceReason(List<t_bi_reason_infoDto> list);
        /// <summary>
        /// Deletion needs both the numeric id and the code string.
        /// </summary>
        void DeleteReason(int id, string code);
        /// <summary>
        /// Matches the value within one typeid, so a caller can test for a duplicate before calling
        /// InsertReason.
        /// </summary>
        bool IsExistReason(string value, string typeid);
        bool InsertReason(t_bi_reason_infoDto model);
        bool CheckMustReason(string typeid);
    }
}
