/*
 * Builds one kitchen print-log row for a single dish line sent to a single kitchen printer,
 * copying fields from the sale detail, the sale master and the printer setting. The constructor
 * works out the meal type from the master's table id and bill type and from the dish's cooking
 * text. It writes that meal type back onto the master object, then uses it to decide the packing
 * remark. It also sets the promotion flag, and for table-change dishes it takes the old and new
 * table data from the detail.
 */
using System;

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
        public string typename { get; set; }
        public string tablecode { get; set; }
        /// <summary>
        /// 原因：0正常 9改数量 10 加菜销毁
        /// </summary>
        public int prodchgflag { get; set; }
        public string localbillno { get; set; }
        public string realbillno { get; set; }
        public string ordernumber { get; set; }
        /// <summary>
        /// 原因：外卖标志 0正常  1外卖
        /// </summary>
        public int takeout { get; set; }
        public int takeoutsort { get; set; }
        public string togoinfo { get; set; }
        public string remark { get; set; }
        public int personnum { get; set; }
        /// <summary>
        /// 原因：是否超时菜 0 正常菜1超时菜
        /// </summary>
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

        /// <summary>
        /// 原因：打印退菜标志
        /// </summary>
        public int prnretflag { get; set; }

        /// <summary>
        /// 原因：厨打外层加菜字样 0不加 1加字样
        /// </summary>
        public int addflag { get; set; }

        /// <summary>
        /// 原因：用餐类型 1堂食2打包
        /// </summary>
        public int mealtype { get; set; }

        /// <summary>
        /// 原因：等wait,漫游msg
        /// </summary>
        public int billtype { get; set; }

        public int typesort { get; set; }
        public int dishzcflag { get; set; }
        /// <summary>
        /// 原因：换台forColorPrint
        /// </summary>
        public string oldtablename { get; set; }
        public string oldtablecode { get; set; }
        public int prnbatchnums { get; set; }
        /// <summary>
        /// 增加小料数量字段用以控制厨房是否需要显示
        /// </summary>
        public decimal lssubqty { get; set; }

        /// <summary>
        /// Leaves every field at its default, so rows built this way get no meal type, promotion
        /// flag or remark.
        /// </summary>
        public t_print_logDto()
        {
        }

        /// <summary>
        /// detail must not be null, because its fields are read unchecked from the first line. A
        /// null master or printer just leaves their fields unset, with mealtype and billtype at
        /// zero. The master's mealtype is changed in place, so later rows built from the same
        /// master see the new value.
        /// </summary>
        public t_print_logDto(string tmpareaid, string tmpmachno, t_sale_master_tmpDto tmpmaster, t_sale_detail_tmpDto detail, t_printer_kitchen_setDto tmpprinter)
        {
            sid = detail.sid;
            spid = detail.spid;
            status = 0;
            saleid = detail.saleid;
            onlyid = detail.onlyid;
            tableid = detail.tableid;
            dishzcflag = detail.dishzcflag;
            lssubqty = detail.lssubqty;
            if (tmpprinter != null)
            {
                dishid = tmpprinter.dishid;
                printerid = tmpprinter.id;
                printercode = tmpprinter.code;
                printername = tmpprinter.printername;
            }
            if (tmpmaster != null)
            {
                billno = tmpmaster.billno;
                tablecode = tmpmaster.tablecode;
                tablename = tmpmaster.tablename;
                newtablecode = tmpmaster.newtablecode;
                newtablename = tmpmaster.newtablename;
                // A real table id is anything not blank, -2, -1, 0 or 1. It forces mealtype 1 unless
                // billtype is 3. Example: tableid "12" with billtype 1 gives 1, even if the master
                // held 2.
                if (!string.IsNullOrWhiteSpace(tmpmaster.tableid) && tmpmaster.tableid != "-2" && tmpmaster.tableid != "-1" && tmpmaster.tableid != "0" && tmpmaster.tableid != "1")
                {
                    if (tmpmaster.billtype != 3)
                        tmpmaster.mealtype = 1;
                }
                else if (tmpmaster.tableid == "-2")
                {
                    if (tmpmaster.billtype != 3)
                        tmpmaster.mealtype = 4;
                }
                else if (!string.IsNullOrWhiteSpace(detail.cooktext) && detail.cooktext.Contains("打包"))
                {
                    // Reached only when the table id is blank, -1, 0 or 1. A cooking text
                    // containing 打包 then sets 3, whatever the billtype.
                    tmpmaster.mealtype = 3;
                }
                // Copied after the branches, so the row gets the possibly rewritten value. If no
                // branch fires, the master's own mealtype passes through unchanged.
                mealtype = tmpmaster.mealtype;
                billtype = tmpmaster.billtype;
            }
            // For table-change dishes the detail's table names and codes win, overwriting the
            // new-table values just copied from the master.
            if (detail.dishzcflag == 1)
            {
                oldtablename = detail.oldtablename; newtablename = detail.newtablename;
                oldtablecode = detail.oldtablecode; newtablecode = detail.newtablecode;
            }
            // A null or empty area id becomes "", so areaid is never null.
            if (string.IsNullOrEmpty(tmpareaid))
            {
                tmpareaid = "";
            }
            // memoname and allunitablenames are set only from non-empty text, so otherwise they
            // stay null.
            if (!string.IsNullOrEmpty(detail?.cooktext))
            {
                memoname = detail?.cooktext;
            }
            if (!string.IsNullOrEmpty(tmpmaster?.allunitablenames))
            {
                allunitablenames = tmpmaster?.allunitablenames;
            }
            typename = detail.typename;
            areaid = tmpareaid;
            takecode = tmpmaster?.takecode;
            qty = detail.qty;
            unit = detail.unit;
            productname = detail.ShowProductName;
            prnretflag = detail.prnretflag;
            addflag = detail.addflag;
            machno = tmpmachno;
            typesort = detail.typesort; createtime = DateTime.Now;
            printtime = DateTime.Now;
            rrprice = detail.rrprice;
            productid = detail.productid;
            presentflag = detail.presentflag;
            combflag = detail.combflag;
            combgroupid = detail.combgroupid;
            combid = detail.combid;
            // && binds tighter than ||, so the flag is 1 when specpriceflag is neither 0 nor 4, or
            // when bxxpxxflag is non-zero. Example: specpriceflag 4 with bxxpxxflag 0 gives 0;
            // specpriceflag 4 with bxxpxxflag 1 gives 1.
            if (detail.specpriceflag != 0 && detail.specpriceflag != 4 || detail.bxxpxxflag != 0)
            {
                showpromflag = 1;
            }
            else
            {
                showpromflag = 0;
            }
            rramt = detail.rramt;
            operid = detail.operid;
            opername = detail.opername;
            // Reads the master after its mealtype may have been rewritten, so a line forced to 1
            // by a real table id gets no 打包 remark.
            if (tmpmaster?.mealtype == 2)
            {
                remark = "打包";
            }
            // Only for product 10001 does a non-empty detail remark get copied, and it replaces
            // any remark set just above.
            if (detail.productid == "10001")
                if (!string.IsNullOrEmpty(detail?.remark))
                {
                    remark = detail?.remark;
                }
        }
    }
}
