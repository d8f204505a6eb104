/*
 * Keeps the store's reason texts (t_bi_reason_info: code, value, typeid) and reason types
 * (t_bi_reason_type) in the local database for the current SPID and SID. The typeid is one of the
 * Constants.Reason* keys (ReturnDish, Discount, DishRemark, ...). CheckMustReason tells whether
 * the store has set up reasons for a type, which the screens then require to be given.
 */
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;

namespace ComBusinessLayer.BaseBusiness
{
    public class ReasonBusiness : IReasonBusiness
    {
        public List<t_bi_reason_infoDto> QueryReasonList(string typeid)
        {
            var list = DbHelper.DbContext.From<t_bi_reason_info>().Where(r => r.spid == CommBusiness.SPID && r.sid == CommBusiness.SID && r.typeid == typeid).Select().ToList();
            return DtoMapper.Convert<t_bi_reason_info, t_bi_reason_infoDto>(list);
        }

        public List<t_bi_reason_typeDto> GetReasonTypeList()
        {
            var list = DbHelper.DbContext.From<t_bi_reason_type>().Where(r => r.spid == CommBusiness.SPID && r.sid == CommBusiness.SID).Select().ToList();
            return DtoMapper.Convert<t_bi_reason_type, t_bi_reason_typeDto>(list);
        }

        /// <summary>
        /// Writes each reason over the stored one with the same code and type, or adds it.
        /// </summary>
        public void ReplaceReason(List<t_bi_reason_infoDto> list)
        {
            foreach (var item in list ?? new List<t_bi_reason_infoDto>())
            {
                DbHelper.DbContext.From<t_bi_reason_info>().Where(r => r.spid == item.spid && r.sid == item.sid && r.code == item.code && r.typeid == item.typeid).Delete();
                InsertReason(item);
            }
        }

        /// <summary>
        /// Deletes the reason by its code, the key ReplaceReason stores it under (the local id is not the office's).
        /// </summary>
        public void DeleteReason(int id, string code)
        {
            DbHelper.DbContext.From<t_bi_reason_info>().Where(r => r.spid == CommBusiness.SPID && r.sid == CommBusiness.SID && r.code == code).Delete();
        }

        public bool IsExistReason(string value, string typeid)
        {
            return DbHelper.DbContext.From<t_bi_reason_info>().Exists(r => r.spid == CommBusiness.SPID && r.sid == CommBusiness.SID && r.value == value && r.typeid == typeid);
        }

        public bool InsertReason(t_bi_reason_infoDto model)
        {
            return DbHelper.DbContext.From<t_bi_reason_info>().Insert(DtoMapper.Convert<t_bi_reason_infoDto, t_bi_reason_info>(model)) > 0;
        }

        public bool CheckMustReason(string typeid)
        {
            return DbHelper.DbContext.From<t_bi_reason_info>().Exists(r => r.spid == CommBusiness.SPID && r.sid == CommBusiness.SID && r.typeid == typeid);
        }
    }
}
