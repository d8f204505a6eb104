/*
 * A dish whose payway names the pay way (t_bi_payway.code) a pay shortcut stands for, read by
 * ParamBusiness.GetPaywayShortCutKeyList. Written from that query; the table had no model.
 */
using Model.Attributes;

namespace Models.DBModels
{
    [LastUpdateDateTime("2024-08-22 10:00:00")]
    public class t_bd_dish : BaseModel
    {
        public int spid { get; set; }

        public int sid { get; set; }

        public string payway { get; set; }
    }
}
