/*
 * Holds one stored-value recharge promotion rule as plain auto-properties, with no logic or change
 * notifications of its own. The amount bounds, give amount and points, time window and stop flag
 * are kept exactly as assigned.
 */
using System;

namespace Models.DtoModels
{
    public class t_vip_recharge_setDto : BaseModel
    {
        public int spid { get; set; }
        public int sid { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        //0通用1电脑2手机
        public string clienttype { get; set; }
        public DateTime starttime { get; set; }
        public DateTime endtime { get; set; }
        public int rechargetimes { get; set; }
        public int rechagetype { get; set; }
        public decimal minamt { get; set; }
        public decimal maxamt { get; set; }
        public decimal giveamt { get; set; }
        public decimal givepoint { get; set; }
        public decimal stopflag { get; set; }
    }
}
