/*
 * A dish of a dish group (dish_group_id -> t_bd_dish_groups.id, dish_id -> t_bd_dish.id), read by
 * ParamBusiness.GetPaywayShortCutKeyList. Written from that query; the table had no model.
 */
using Model.Attributes;

namespace Models.DBModels
{
    [LastUpdateDateTime("2024-08-22 10:00:00")]
    public class t_bd_dish_group_dish : BaseModel
    {
        public int spid { get; set; }

        public int sid { get; set; }

        public int dish_group_id { get; set; }

        public int dish_id { get; set; }
    }
}
