/*
 * The food steps a must-order rule is bound to, by billid: MustBusiness.GetMustMaster (type 1, the
 * fast-food rules, are those with no step row) and GetMustMasterCount read it. Written from those
 * queries; the table had no model. Nothing downloads it, so it stays empty.
 */
using Model.Attributes;

namespace Models.DBModels
{
    [LastUpdateDateTime("2024-08-22 10:00:00")]
    public class t_must_food_step : BaseModel
    {
        public string billid { get; set; }
    }
}
