/*
 * Records one money-flow row per call by filling a t_money_detail_pc entity. Both SaveFlow
 * overloads pass it to SaveflowDeal, which adds store ids, timestamp and operator and then inserts
 * it.
 */
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;

namespace ComBusinessLayer.BaseBusiness
{
  public  class PCMoneyDetailBusiness:IBaseBusiness.IPCMoneyDetailBusiness
    {
        /// <summary>
        /// Reads member and payway fields directly, so both must be non-null; givemoney defaults to
        /// 0.
        /// </summary>
        public void SaveFlow(EnumPCMoneyType type,t_vip_infoDto member,string billno,t_bi_paywayDto payway,decimal rramt,decimal givemoney=0) {
            t_money_detail_pc pc = new t_money_detail_pc();
            pc.vipid = member.vipid;
            pc.vipno = member.vipno;
            pc.vipname = member.vipname;
            pc.rramt = rramt;
            pc.givemoney = givemoney;
            pc.itype = (int)type;
            pc.payid = payway.payid;
            pc.payname = payway.name;
            pc.billno = billno;
          
            SaveflowDeal(pc);
        }
        /// <summary>
        /// Member and givemoney fields are left unset for flows not tied to a member.
        /// </summary>
        public void SaveFlow(EnumPCMoneyType type,string billno, t_bi_paywayDto payway, decimal rramt)
        {
            t_money_detail_pc pc = new t_money_detail_pc();
            pc.rramt = rramt;
            pc.itype = (int)type;
            pc.payid = payway.payid;
            pc.payname = payway.name;
            pc.billno = billno;

            SaveflowDeal(pc);
        }

        /// <summary>
        /// Needs CommBusiness.systemParam.SysUserModel set before the call, since the operator id
        /// and name come from it.
        /// </summary>
        private void SaveflowDeal(t_money_detail_pc pc) {
            pc.spid = CommBusiness.GetSPID();
            pc.sid = CommBusiness.GetSID();
            pc.createtime = CommBusiness.GetNow();
            pc.operid = CommBusiness.systemParam.SysUserModel.userid;
            pc.opername = CommBusiness.systemParam.SysUserModel.name;
            DbHelper.DbContext.From<t_money_detail_pc>().Insert(pc);
        }
    }
}
