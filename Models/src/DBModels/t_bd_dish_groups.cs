/*
 * A dish group: ParamBusiness.GetPaywayShortCutKeyList joins a pay shortcut's code to its value and
 * follows its id to t_bd_dish_group_dish. Written from that query; the table had no model. Nothing
 * downloads it, so it stays empty and no shortcut resolves to a pay way.
 */
using Model.Attributes;

namespace Models.DBModels
{
    [LastUpdateDateTime("2024-08-22 10:00:00")]
    public class t_bd_dish_groups : BaseModel
    {
        public int spid { get; set; }

        public int sid { get; set; }

        public string value { get; set; }
    }
}
