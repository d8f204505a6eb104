/*
 * Holds the header of a mandatory-item rule for dine-in orders: its name, bill numbers, a period
 * from tartdate to enddate, and integer flags for stop, POS, app, scan and check modes. It shares
 * billid with its t_must_tablearea and t_must_product rows.
 */
using Model.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2024-08-22 10:00:00")]
    public class t_must_master: BaseModel
    {
        public DateTime tartdate { set; get; }
        public int spid { set; get; }
        public int sid { set; get; }
        public int stopflag { set; get; }
        public int posflag1 { set; get; }
        public string billid { set; get; }
        /// <summary>
        /// tableareas and productnames are the only strings here with a length limit, 200
        /// characters each.
        /// </summary>
        [MaxLength(200)]
        public string tableareas { set; get; }
        public int scanflag { set; get; }
        /// <summary>
        /// takeoutflag is a string while every other flag is an int.
        /// </summary>
        public string takeoutflag { set; get; }
        public int posflag { set; get; }
        public int mustrule { set; get; }
        public int musttype { set; get; }
        public string updateid { set; get; }
        public DateTime enddate { set; get; }
        public string name { set; get; }
        public int appflag { set; get; }
        public int dateflag { set; get; }
        [MaxLength(200)]
        public string productnames { set; get; }
        public int scanflag2 { set; get; }
        public int scanflag1 { set; get; }
        public int outcheckflag { set; get; }
        public string updatename { set; get; }
        public string billno { set; get; }
        public int appflag1 { set; get; }
        public int checkflag { set; get; }
        /// <summary>
        /// Unlike t_gen_sn, status has no initializer here, so a new instance starts at 0.
        /// </summary>
        public int status { set; get; }
        /// <summary>
        /// 删除标志：MustBusiness 只取 isdeled=0 的规则
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        public int isdeled { set; get; }
        /// <summary>
        /// 适用餐厅区域：桌台的必选规则按 areaid like 取（MustBusiness.GetMustMaster type 0）
        /// </summary>
        [MaxLength(200)]
        public string areaid { set; get; }
    }
}
