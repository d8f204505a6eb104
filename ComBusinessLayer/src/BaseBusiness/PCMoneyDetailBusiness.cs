/*
 * Writes stored-value card money entries to the local database and deletes them by bill number.
 * Both SaveFlow overloads fill in the entry's own fields, then pass it to PostModel, which stamps
 * the store, time and operator from CommBusiness and inserts it. Saving needs
 * CommBusiness.systemParam.SysUserModel to be set first.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    public class PCMoneyDetailBusiness : IPCMoneyDetailBusiness
    {
        /// <summary>
        /// The member and payway fields are read directly, so neither may be null; givemoney stays
        /// 0 when there is no bonus.
        /// </summary>
        public void SaveFlow(EnumPCMoneyType type, t_vip_infoDto member, string billno, t_bi_paywayDto payway, decimal rramt, decimal givemoney = 0)
        {
            var model = new t_money_detail_pc();
            model.vipid = member.vipid;
            model.vipno = member.vipno;
            model.vipname = member.vipname;
            model.rramt = rramt;
            model.givemoney = givemoney;
            model.itype = (int)type;
            model.payid = payway.payid;
            model.payname = payway.name;
            model.billno = billno;
            PostModel(model);
        }

        /// <summary>
        /// Used for entries without a member, so the vip fields keep their defaults.
        /// </summary>
        public void SaveFlow(EnumPCMoneyType type, string billno, t_bi_paywayDto payway, decimal rramt)
        {
            var model = new t_money_detail_pc();
            model.rramt = rramt;
            model.itype = (int)type;
            model.payid = payway.payid;
            model.payname = payway.name;
            model.billno = billno;
            PostModel(model);
        }

        /// <summary>
        /// Stamping here gives both overloads the same store, time and operator fields.
        /// </summary>
        void PostModel(t_money_detail_pc model)
        {
            model.spid = CommBusiness.GetSPID();
            model.sid = CommBusiness.GetSID();
            model.createtime = CommBusiness.GetNow();
            model.operid = CommBusiness.systemParam.SysUserModel.userid;
            model.opername = CommBusiness.systemParam.SysUserModel.name;
            DbHelper.DbContext.From<t_money_detail_pc>().Insert(model);
        }

        public bool DeleteFlow(string billno)
        {
            // Removes every row with this bill number, so two entries on one bill both go; the
            // method returns true if at least one row was deleted.
            var deletedCount = DbHelper.DbContext.From<t_money_detail_pc>().Where(o => o.billno == billno).Delete();
            return deletedCount > 0;
        }
    }
}
