/*
 * The table areas a must-order rule is bound to, by billid: MustBusiness.GetMustMaster (type 1, the
 * fast-food rules, are those with no area row) and GetMustMasterCount (type 1 likewise) read
 * it. Written from those queries; the table had no model. Nothing downloads it, so it stays empty.
 */
using Model.Attributes;

namespace Models.DBModels
{
    [LastUpdateDateTime("2024-08-22 10:00:00")]
    public class t_must_area : BaseModel
    {
        public string billid { get; set; }

        /// <summary>
        /// 删除标志 0 有效
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        public int isdeled { get; set; }
    }
}
