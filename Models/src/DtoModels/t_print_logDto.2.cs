/*
 * Builds one kitchen print log record that ties a dish line to a kitchen printer, table, bill,
 * meal type and area. The full constructor copies ids, quantity, price, product and operator from
 * a sale detail line. It takes bill and table fields from an optional sale master and printer
 * fields from an optional kitchen printer setting. It also derives meal type, a promotion flag and
 * a remark, and writes the derived meal type back onto the passed master object.
 */
using System;
using System.Linq;

namespace Models.DtoModels
{
    [Serializable]
    public class t_print_logDto : BaseModel
    {
        public int spid { get; set; }
        public int sid { get; set; }
        public string billno { get; set; }
        public string saleid { get; set; }
        public string onlyid { get; set; }
        public string machno { get; set; }
        public string dishid { get; set; }
        public int printerid { get; set; }
        public decimal qty { get; set; }
        public DateTime printtime { get; set; }
        public string productname { get; set; }
        public string tablecode { get; set; }
        public int prodchgflag { get; set; }
        public string localbillno { get; set; }
        public string realbillno { get; set; }
        public string ordernumber { get; set; }
        public int takeout { get; set; }
        public int takeoutsort { get; set; }
        public string togoinfo { get; set; }
        public string remark { get; set; }
        public int personnum { get; set; }
        public int timeout { get; set; }
        public string servername { get; set; }
        public string printercode { get; set; }
        public string printername { get; set; }
        public decimal rrprice { get; set; }
        public decimal rramt { get; set; }
        public string areaid { get; set; }
        public string masteronlyid { get; set; }
        public string memoname { get; set; }
        public string takecode { get; set; }
        public string allunitablenames { get; set; }
        public string tablename { get; set; }
        public string productid { get; set; }
        public int presentflag { get; set; }
        public int showpromflag { get; set; }
        public string newtablename { get; set; }
        public string newtablecode { get; set; }
        public int combflag { get; set; }
        public string combgroupid { get; set; }
        public string combid { get; set; }
        public string tableid { get; set; }
        public string unit { get; set; }
        public int prnretflag { get; set; }

        /// <summary>
        /// Set only by the full constructor from the master; there 1, 3 and 4 can be assigned and 2
        /// triggers the carry-out remark.
        /// </summary>
        public int mealtype { get; set; }
        public int billtype { get; set; }

        /// <summary>
        /// Leaves every property at its default; no meal type, area or timestamps are filled.
        /// </summary>
        public t_print_logDto()
        {
        }
        /// <summary>
        /// 打印副本dto
        /// </summary>
        /// <param name="tmpareaid">区域ID</param>
        /// <param name="tmpmachno">机器号</param>
        /// <param name="tmpmaster">master数据</param>
        /// <param name="detail">菜品数据</param>
        /// <param name="tmpprinter">打印机数据</param>
        public t_print_logDto(string tmpareaid, string tmpmachno, t_sale_master_tmpDto tmpmaster, t_sale_detail_tmpDto detail, t_printer_kitchen_setDto tmpprinter)
        {
            // The detail line is read without a null check, so it must be non-null.
            this.sid = detail.sid;
            this.spid = detail.spid;
            this.saleid = detail.saleid;
            this.onlyid = detail.onlyid;
            this.tableid = detail.tableid;
            // Without a printer setting, dishid, printerid, printercode and printername keep their
            // defaults (null or 0).
            if (tmpprinter != null)
            {
                this.dishid = tmpprinter.dishid;
                this.printerid = tmpprinter.id;
                this.printercode = tmpprinter.code;
                this.printername = tmpprinter.printername;
            }
            if (tmpmaster != null)
            {
                this.billno = tmpmaster.billno;
                this.tablecode = tmpmaster.tablecode;
                this.tablename = tmpmaster.tablename;
                this.newtablecode = tmpmaster.newtablecode;
                this.newtablename = tmpmaster.newtablename;
                //餐别
                if (!string.IsNullOrWhiteSpace(tmpmaster.tableid) && tmpmaster.tableid != "*****" && tmpmaster.tableid != "*******" && tmpmaster.tableid != "******" && tmpmaster.tableid != "------")
                {
                    // The checks run in order and the first match wins. A non-blank table id that
                    // is neither one of the three asterisk strings nor the dashed id gives 1. Otherwise the dashed id gives
                    // 4, and otherwise a cook note containing "--外卖--" gives 3. With no match, the
                    // master keeps its own meal type, such as 2.
                    tmpmaster.mealtype = 1;
                }
                else if (tmpmaster.tableid == "------")
                {
                    tmpmaster.mealtype = 4;
                }
                else if (detail.cooktext != null && detail.cooktext.Contains("--外卖--"))
                {
                    tmpmaster.mealtype = 3;
                }
                // Copied after the derivation, so the record and the changed master hold the same
                // value.
                this.mealtype = tmpmaster.mealtype;
                this.billtype = tmpmaster.billtype;
            }
            if (string.IsNullOrEmpty(tmpareaid))
            {
                // A null or empty area id becomes "00000", so areaid is never null or empty; a
                // whitespace-only id passes through unchanged.
                tmpareaid = "00000";
            }
            // memoname and allunitablenames are written only when the source text is non-empty;
            // otherwise they stay null.
            if (!string.IsNullOrEmpty(detail?.cooktext))
            {
                this.memoname = detail?.cooktext;
            }
            if (!string.IsNullOrEmpty(tmpmaster?.allunitablenames))
            {
                this.allunitablenames = tmpmaster?.allunitablenames;
            }
            this.areaid = tmpareaid;
            this.takecode = tmpmaster?.takecode;
            this.qty = detail.qty;
            this.unit = detail.unit;
            this.productname = detail.ShowProductName;
            this.prnretflag = detail.prnretflag;
            this.machno = tmpmachno;
            this.createtime = DateTime.Now;
            this.printtime = DateTime.Now;
            this.rrprice = detail.rrprice;
            this.productid = detail.productid;
            this.presentflag = detail.presentflag;
            this.combflag = detail.combflag;
            this.combgroupid = detail.combgroupid;
            this.combid = detail.combid;
            // && binds tighter than ||, so the flag is 1 when specpriceflag is neither 0 nor 4, or
            // when bxxpxxflag is non-zero. For example, specpriceflag 4 with bxxpxxflag 0 gives 0,
            // and specpriceflag 2 gives 1.
            if (detail.specpriceflag != 0 && detail.specpriceflag != 4 || detail.bxxpxxflag != 0)
            {
                this.showpromflag = 1;
            }else
            {
                this.showpromflag = 0;
            }   
            this.rramt = detail.rramt;
            this.operid = detail.operid;
            this.opername = detail.opername;
            // Reads the meal type after the rewrite above, so only a master left at 2 gets
            // "--外带--".
            if (tmpmaster?.mealtype == 2)
            {
                this.remark = "--外带--";
            }
            // For this product id, a non-empty detail remark replaces the remark, including
            // "--外带--" set just before, so this step must stay after that one.
            if (detail.productid == "_1271017115160204131_")
            {
                if (!string.IsNullOrEmpty(detail?.remark))
                {
                    this.remark = detail?.remark;
                }
            }
        }
    }
}
