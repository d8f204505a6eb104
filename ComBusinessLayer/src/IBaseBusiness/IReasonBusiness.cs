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
        /// Deletes by the code (the key ReplaceReason stores under); the id is the office's, not the local row's.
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
