/*
 * Builds the kitchen print jobs for one order and hands them to kitchenService.InsertPrintLog in a
 * single call. SavePrintLogFinal first refreshes each detail's print flags, big category and type
 * sort key from the product and type records. It then drops details with tpsuitdishflag 2 and
 * settles one area string for the whole order. Five passes run over subsets of the configured
 * printer rows; each pass deduplicates its rows, rebuilds their alltypeid match strings and emits
 * one t_print_logDto per matching printer row and detail. Finally the jobs are sorted, each is
 * tagged with the size of its batch, and all are inserted together.
 */
using Models.DtoModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Models;
using Models.DtoModels;
namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrintService: IPrintService
    {
        /// <summary>
        /// Returns nothing, so its only effects are log lines, the rows passed to InsertPrintLog,
        /// and writes onto objects it was given or fetched. It sets printflag, labelflag, bigtypeid
        /// and typesort on the caller's detail objects, and alltypeid on the printer rows from
        /// GetPrinterKitchenList. The detail writes made in the first loop stay in place even when
        /// a later check returns early without inserting anything.
        /// </summary>
        public void SavePrintLogFinal(tableMasterTmpDto master, List<t_sale_detail_tmpDto> tmpdetaillist, bool bhascloudprn=false)
        {
            #region 判断是否直接打印
            // This first pass decides, detail by detail, whether the kitchen is involved at all.
            // The printable-detail gate further down reads only the printflag values set here, so
            // this pass has to run before that gate and before any printer matching.
            if (tmpdetaillist != null)
            {
                // Each detail is handled on its own. No detail's flags depend on another's, so the
                // order of the incoming list does not matter in this loop.
                foreach (t_sale_detail_tmpDto detailModel in tmpdetaillist)
                {
                    // A noprndishandkd of 1 forces printflag and labelflag to 0 whatever the
                    // product record says. Such a detail never counts toward the printable-detail
                    // gate and cannot enter the printflag branch of the first printer pass.
                    if (detailModel.noprndishandkd == 1)//直接打印
                    {
                        detailModel.printflag = 0;
                        detailModel.labelflag = 0;
                        Log4NetService.NotesToFile("开始打印小票――菜品：" + detailModel.billno + ""+detailModel.ShowProductName+" 设置为直接打印，不需要厨打和标签");
                    }
                    else
                    {
                        // Otherwise both flags are copied from the product master record. If
                        // QueryProduct returns null, the detail keeps the printflag, labelflag and
                        // bigtypeid it arrived with, and no type lookup is made for it.
                        t_bi_productDto productModel = dataBLL.QueryProduct(detailModel.productid);
                        if (productModel != null)
                        {
                            detailModel.printflag = productModel.printflag;
                            detailModel.labelflag = productModel.labelflag;

                            //获取菜品的大类
                            t_bi_typeDto typeModel = dataBLL.QueryType(detailModel.typeid);
                            // The type record's typeid1 becomes bigtypeid, which is the key the
                            // last two passes use to share one masteronlyid among details of the
                            // same big category. With no type record, the detail's own typeid
                            // stands in, so such a detail groups only with details whose big
                            // category equals that typeid.
                            if (typeModel != null)
                            {
                                detailModel.bigtypeid = typeModel.typeid1;
                            }
                            else
                            {
                                detailModel.bigtypeid = detailModel.typeid;
                            }
                        }
                    }
                }
            }
            #endregion

            // Every pass below filters this one fetched list. LINQ Where and ToList keep the same
            // row objects, so a change made to a row in one pass is visible to every later pass.
            List<t_printer_kitchen_setDto> printerkitchenlist = new List<t_printer_kitchen_setDto>();
            List<t_sale_detail_tmpDto> listtmpdetailtemp = new List<t_sale_detail_tmpDto>();
            printerkitchenlist = kitchenService.GetPrinterKitchenList();
            int i = 0;
            // With no printer rows no job can be built, so the method stops here. This check comes
            // before the master checks, so a null master is not examined when there are no
            // printers.
            if (printerkitchenlist == null || printerkitchenlist.Count <= 0)
            {
                Log4NetService.NotesToFile("厨打打印机为空，返回");
                return;
            }
            // The header's tmp part supplies the bill numbers, togo info, remark, order number and
            // head count copied into every job. Both the header and its tmp part must therefore be
            // present before any matching starts.
            if (master == null)
            {
                Log4NetService.NotesToFile("要生成的报表数据为空！");
                return;
            }

            if (master.tmp == null)
            {
                Log4NetService.NotesToFile("要生成的报表数据-tmp为空！");
                return;
            }

            if (tmpdetaillist == null)
            {
                return;
            }
            // typesort is assigned here, before any filtering, because it drives both the optional
            // ordering of details just below and the ordering of the finished jobs at the end.
            List<t_bi_typeDto> typelist = dataBLL.QueryAllType();
            foreach (t_sale_detail_tmpDto tmpdetail in tmpdetaillist)
            {
                // The detail's typeid is looked up in the full type list, and the first matching
                // type's isort becomes typesort. A detail whose type is missing gets 1000000. With
                // listed types at isort 2 and 5, details sort 2, then 5, then the unlisted one, as
                // long as no listed isort reaches 1000000.
                if (typelist.Where((tt) => tt.typeid == tmpdetail.typeid).Count() > 0)
                {
                    tmpdetail.typesort = typelist.Where((tt) => tt.typeid == tmpdetail.typeid).FirstOrDefault().isort;
                }
                else
                {
                    tmpdetail.typesort = 1000000;
                }
                // Writes each product name with its sort key, so the order chosen for the details
                // can be checked in the log afterwards.
                Log4NetService.NotesToFile(tmpdetail.productname + "：" + tmpdetail.typesort);
            }
            // GetPrintOrderSortFlag is compared with a fixed value from N72Aq8HB82u. When they
            // differ, the kept details are ordered by typesort; when they are equal, input order
            // is kept. Either way, details with tpsuitdishflag 2 are dropped here and never reach
            // any printer pass. OrderBy is stable, so details sharing a typesort keep their input
            // order.
            if (CommBusiness.GetPrintOrderSortFlag() != sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1696255132 >> 1 ^ 848128792))
            {
                listtmpdetailtemp = tmpdetaillist.Where((tt) => tt.tpsuitdishflag != 2)?.OrderBy(tt => tt.typesort)?.ToList();
            }
            else
            {
                listtmpdetailtemp = tmpdetaillist.Where((tt) => tt.tpsuitdishflag != 2)?.ToList();
            }

            if (listtmpdetailtemp == null)
            {
                Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(836361634 ^ 836266516));
                return;
            }

            // An empty filtered list ends the method with a log line and nothing inserted, for
            // instance when every incoming detail had tpsuitdishflag 2.
            if (listtmpdetailtemp.Count() <= 0)
            {
                Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(238832037 ^ 238943817));
                return;
            }
            // At least one kept detail must have printflag 1 for the method to go on. This is the
            // only place printflag is tested across the whole list. Past it, details with
            // printflag 0 still enter every pass, where some branches test printflag and others do
            // not.
            var tempPrintCount = listtmpdetailtemp.Where(t => t.printflag == 1).Count();
            if (tempPrintCount <= 0)
            {
                Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1218326953 ^ -1218415039));
                return;
            }

            // strareatype is one area value for the whole order, and each printer row's areatype
            // is compared with it in every pass. It starts at a fixed default, and the branches
            // below may replace it.
            string strareatype = sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-(-1909270108) ^ 1909271306);//默认为大厅
            // A blank master.tableid selects a fixed no-table value and ends the area logic. In
            // that case neither master.areaid nor the table record is consulted.
            if (string.IsNullOrWhiteSpace(master.tableid))
            {
                strareatype = sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(94296504 ^ 94294712);//桌子号如果为null，无桌餐区域
            }
            else if (master.tableid == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-726653260 ^ -726557050))
            {
                // A tableid equal to this one fixed value gets its own fixed area value, again
                // without reading areaid or the table record.
                strareatype = sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1223626350 + -649033192 ^ -1872662358);
            }
            else
            {
                // For the two tableid values tested here a further fixed area value is set. It
                // survives only if neither master.areaid nor a table record supplies an area in
                // the steps that follow.
                if (master.tableid == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1928929754 - 2058441276 ^ -129514338) || master.tableid == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-726653260 ^ -726557048))
                {
                    strareatype = sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1190566427 ^ -1190564123);
                }

                // On this path a non-empty master.areaid wins outright. Otherwise the area comes
                // from the table record found through master.tmp.tableid, not master.tableid. If
                // tmp.tableid is empty or no record is found, the value set above stays. Example:
                // areaid empty and tmp.tableid naming a table whose areaid is A3 gives strareatype
                // A3.
                if (!string.IsNullOrEmpty( master.areaid))
                {
                    strareatype = master.areaid;
                }
                else
                {
                    if (!string.IsNullOrEmpty(master.tmp.tableid))
                    {
                        t_table_infoDto tableinfo = tableService.QueryTable(master.tmp.tableid);
                        if (tableinfo!=null)
                        {
                            strareatype = tableinfo.areaid;
                        }
                    }
                }
            }

            // This loop only writes the log: one line per kept detail with its name, a label
            // chosen by printflag, its saleid and its createtime. It changes no state, and a null
            // saleid is read through ?. and logs as an empty piece of the line.
            foreach (t_sale_detail_tmpDto tmpDetail in listtmpdetailtemp)
            {
                string strLabel = "";
                if (tmpDetail.printflag == 1)
                {
                    strLabel = sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1040539227 ^ 1875105865 ^ 1371963836);
                }
                else
                {
                    strLabel = sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(2065217485 << 1 ^ -164535604);
                }

                Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-(1438322542) ^ -1438299946) + tmpDetail.productname + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1291443137 + 59980725 ^ 1351397162) + strLabel + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1350282210 ^ 1350177678) + tmpDetail.saleid?.ToString() + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1602672763 ^ 1602707707) + tmpDetail.createtime.ToString(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1268333269 ^ -1268332181)));
            }

            // printloglist gathers the jobs from all five passes in the order they are made. It is
            // re-sorted and batch-counted before the insert.
            List<t_print_logDto> printloglist = new List<t_print_logDto>();
            List<t_printer_kitchen_setDto> selectprinters = null;
            // The first pass keeps printer rows whose areatype equals one of three lookup values.
            // Every pass appends to the same printloglist, so a printer row that passes the
            // filters of several passes gets a job from each of them for the same detail.
            selectprinters = printerkitchenlist.Where((s) =>
                s.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-2103544749) || s.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1653239727)
                || s.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1217610207))
                .ToList();

            #region 添加厨打
            // Each pass opens with the same preparation. It keeps one printer row per distinct
            // dishid, typeid and alltypeid, then rebuilds that row's alltypeid from every row
            // sharing its dishid, typeid and printdish.
            if (selectprinters != null && selectprinters != null && selectprinters.Count() > 0)
            {
                List<t_printer_kitchen_setDto> finalprinters = new List<t_printer_kitchen_setDto>();
                List<t_area_typeunionDto> dicsettypeunionlist = new List<t_area_typeunionDto>();
                //去重
                var finalprinters5 = selectprinters.GroupBy(at => new { at.dishid, at.typeid, at.alltypeid })?.Select(at => at.Key);
                // GroupBy yields the distinct triples in order of first appearance, and the loop
                // maps each triple back to the first row carrying it. Later rows with the same
                // triple are dropped for this pass even if their areatype, code or printdish
                // differ, so the first row decides the area and print mode used for that triple.
                if (finalprinters5 != null)
                {
                    foreach (var item in finalprinters5)
                    {
                        finalprinters.Add(selectprinters.Where(at => at.dishid == item.dishid && at.typeid == item.typeid && at.alltypeid == item.alltypeid).FirstOrDefault());
                    }
                    foreach (var item in finalprinters)
                    {
                        // alltypeid is rebuilt as a starting value followed by one typeid and
                        // separator for each matching row. A match requires typeid equal to
                        // item.typeid, so each segment repeats the same id. Example: three rows
                        // for dish D with typeid 12 and printdish 0, start P and separator S, give
                        // P12S12S12S. Rows dropped by the deduplication still count here if their
                        // printdish matches.
                        var alltypeid = sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1986725300 ^ -1986728918);
                        var finalprinters3 = selectprinters.Where(at => item.dishid == at.dishid && item.typeid == at.typeid && item.printdish == at.printdish).ToList();
                        if (finalprinters3 != null && finalprinters3.Count > 0)
                        {
                            foreach (var item33 in finalprinters3)
                            {
                                alltypeid = alltypeid + item33.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1665135395 ^ -1310211137 ^ -757586182);
                            }
                        }
                        // This write replaces the stored value on a row object shared with
                        // printerkitchenlist. Later passes therefore group and match on this
                        // rebuilt string, not on the value GetPrinterKitchenList returned.
                        item.alltypeid = alltypeid;
                    }
                }
                foreach (var item in finalprinters)
                {
                    // Logs the row's areatype, the order's area, the dishid and the code before
                    // the area gate, so rows the gate rejects still show up in the log.
                    Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1997126448 << 1 ^ -300757252) + item.areatype + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-520848878 ^ -520764710) + strareatype + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1774263152 ^ -1774232454) + item.dishid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(94296504 ^ 94331206) + item.code);

                    // This is the area gate. The row takes part when strareatype equals one fixed
                    // value, when the row's areatype equals another fixed value, or when the row's
                    // areatype equals the order's area exactly. Every later pass opens with the
                    // same three tests.
                    if (strareatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1856064154 ^ -1856061850) || item.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(825944758 - 480599348 ^ 345342164) || item.areatype == strareatype)
                    {
                        // In this pass the timestamp and masteronlyid are taken once per printer
                        // row. Every job this row produces shares both values and forms one batch
                        // in the final count. Example: a row matching three details yields three
                        // jobs, each with prnbatchnums 3.
                        DateTime printingdatetime = CommBusiness.GetNowWithMillisecond();
                        // masteronlyid is the text of a new GUID with the substring returned by
                        // the lookup removed.
                        var masteronlyid = System.Guid.NewGuid().ToString().Replace(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1178630772 ^ 1178609088), "");
                        // This nested area test passes for one fixed pairing of order area and row
                        // area, when the two areas are equal, or whenever strareatype differs from
                        // a fixed value. Only rows passing both tests go on to detail matching,
                        // although the timestamp and id above are made even when this test fails.
                        if (strareatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1357343667 ^ -1357340851) && item.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-292534406 ^ -292533716) || strareatype == item.areatype || strareatype != sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-(706984894) ^ -706982078))
                        {
                            // Every kept detail is tried against this one printer row. A detail
                            // can yield more than one job for the row when several branches below
                            // match it.
                            foreach (t_sale_detail_tmpDto tmpDetail in listtmpdetailtemp)
                            {
                                Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(94296504 ^ 94331062) + tmpDetail.productname + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1000297344 ^ -1000270440) + strareatype + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1266547126 ^ 1266434290) + item.areatype + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1370113077 + -637739011 ^ -2007817568) + item.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1447572827 + 1977549741 ^ 530020314) + item.alltypeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1948111527 ^ -1948019465) + tmpDetail.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1720411857 ^ 1720377089) + masteronlyid);

                                // Details with tpdishflag 1 or tpsuitdishflag 1 are matched
                                // through the printer row's dishid against tpdishid and
                                // tpdishidzd, and printflag is not read for them. All other
                                // details need printflag 1 and are matched on category or product
                                // alone.
                                if (tmpDetail.tpdishflag == 1 || tmpDetail.tpsuitdishflag == 1)
                                {
                                    //正常点餐
                                    if (item.dishid == tmpDetail.tpdishid)
                                    {
                                        // For a printer row with printdish 0, routing is by
                                        // category. A typeid of "0" on the row accepts any detail;
                                        // otherwise the detail's typeid, wrapped in the lookup
                                        // delimiters, has to occur inside the rebuilt alltypeid.
                                        if (item.printdish == 0)
                                        {
                                            if (item.typeid == "0" || item.alltypeid.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1685391465 ^ -1685397007) + tmpDetail.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1720411857 ^ 1720414391)))
                                            {
                                                // Each job starts from the area, the machine number
                                                // from CommBusiness.GetMachNo, the header's tmp
                                                // part, the detail and the printer row. The lines
                                                // below then set further fields on it.
                                                var printlogdto = new t_print_logDto(strareatype, CommBusiness.GetMachNo(),
                                                master.tmp, tmpDetail, item);
                                                //打包信息
                                                if (master.tmp.togoflag == 1)
                                                {
                                                    // Togo info is copied only when togoflag is 1;
                                                    // otherwise the field keeps what the constructor
                                                    // gave it. Likewise, the remark below is copied only
                                                    // when it holds more than whitespace.
                                                    printlogdto.togoinfo = master.tmp.togoinfo;
                                                }
                                                //备注信息
                                                if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                                {
                                                    printlogdto.remark = master.tmp.remark;
                                                }
                                                // prodchgflag starts at 1 and each later test
                                                // overwrites it, so the last true test wins. The
                                                // order from highest to lowest is: negative qty 2,
                                                // dishzcflag 7, header prodchgflag 6, urgeflag 3,
                                                // callflag 4, hangflag 5. Example: hangflag 1 and
                                                // urgeflag 1 with qty 2 give 3; the same detail with
                                                // qty -1 gives 2.
                                                printlogdto.prodchgflag = 1;
                                                if (tmpDetail.hangflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 5;
                                                }
                                                if (tmpDetail.callflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 4;
                                                }
                                                if (tmpDetail.urgeflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 3;
                                                }
                                                // A header-level prodchgflag of 6 applies to every
                                                // job of the order, overriding the hold, call and
                                                // urge marks of single details. Only dishzcflag or a
                                                // negative quantity can override it.
                                                if (master.tmp.prodchgflag == 6)
                                                {
                                                    printlogdto.prodchgflag = 6;
                                                }
                                                if (tmpDetail.dishzcflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 7;
                                                }
                                                if (tmpDetail.qty < 0)
                                                {
                                                    printlogdto.prodchgflag = 2;
                                                }

                                                // createtime and masteronlyid are the pair the final
                                                // batch count groups on. In this pass they must stay
                                                // the per-row values made before the detail loop, or
                                                // one row's jobs would no longer count as one batch.
                                                printlogdto.createtime = printingdatetime;
                                                printlogdto.masteronlyid = masteronlyid;
                                                printlogdto.realbillno = master.tmp.realbillno;
                                                printlogdto.billno = master.tmp.localbillno;

                                                // For datatype 3 the order number is copied as is,
                                                // null included. For any other datatype, a blank or
                                                // whitespace order number becomes an empty string.
                                                // Only the first pass sets ordernumber; later passes
                                                // leave it as the constructor set it.
                                                if (tmpDetail.datatype == 3)
                                                {
                                                    printlogdto.ordernumber = master.tmp.ordernumber;
                                                }
                                                else
                                                {
                                                    if (string.IsNullOrWhiteSpace(master.tmp.ordernumber))
                                                    {
                                                        printlogdto.ordernumber = "";
                                                    }
                                                    else
                                                    {
                                                        printlogdto.ordernumber = master.tmp.ordernumber;
                                                    }
                                                }
                                                // Takeout, takeoutsort and personnum come straight
                                                // from the header, so every job of the order carries
                                                // the same three values whichever printer it goes
                                                // to.
                                                printlogdto.takeout = master.tmp.takeout;
                                                printlogdto.takeoutsort = master.tmp.takeoutsort;
                                                printlogdto.personnum = master.tmp.personnum;
                                                //添加到打印log
                                                printloglist.Add(printlogdto);
                                            }
                                        }
                                        // For a printer row with printdish 1, routing is by
                                        // product. The detail's productid is searched in
                                        // alltypeid, which was built from the rows' typeid values,
                                        // so on these rows the typeid column is compared with
                                        // product ids. A typeid of "0" still accepts every detail.
                                        // A row has one printdish value, so at most one of the two
                                        // tests fires per dish match.
                                        if (item.printdish == 1)
                                        {
                                            if (item.typeid == "0" || item.alltypeid.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~-287026242 ^ 287029799) + tmpDetail.productid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1128916250 ^ -1128919936)))
                                            {
                                                // The job is built as in the category route. The two
                                                // routes differ only in which detail field had to be
                                                // found in alltypeid.
                                                var printlogdto = new t_print_logDto(strareatype, CommBusiness.GetMachNo(),
                                                master.tmp, tmpDetail, item);
                                                //打包信息
                                                if (master.tmp.togoflag == 1)
                                                {
                                                    printlogdto.togoinfo = master.tmp.togoinfo;
                                                }
                                                //备注信息
                                                if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                                {
                                                    printlogdto.remark = master.tmp.remark;
                                                }
                                                // The same precedence holds here. A detail with a
                                                // negative quantity ends as 2 even when it is also
                                                // urged, called or held.
                                                printlogdto.prodchgflag = 1;
                                                if (tmpDetail.hangflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 5;
                                                }
                                                if (tmpDetail.callflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 4;
                                                }
                                                if (tmpDetail.urgeflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 3;
                                                }
                                                if (master.tmp.prodchgflag == 6)
                                                {
                                                    printlogdto.prodchgflag = 6;
                                                }
                                                if (tmpDetail.dishzcflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 7;
                                                }
                                                if (tmpDetail.qty < 0)
                                                {
                                                    printlogdto.prodchgflag = 2;
                                                }

                                                // All jobs from this printer row share the row's
                                                // timestamp and id whichever route matched them, so
                                                // category and product matches are counted in one
                                                // batch.
                                                printlogdto.createtime = printingdatetime;
                                                printlogdto.masteronlyid = masteronlyid;
                                                printlogdto.realbillno = master.tmp.realbillno;
                                                printlogdto.billno = master.tmp.localbillno;

                                                // The order number follows the same rule as in the
                                                // category route: a raw copy for datatype 3, with
                                                // blanks folded to an empty string for every other
                                                // datatype.
                                                if (tmpDetail.datatype == 3)
                                                {
                                                    printlogdto.ordernumber = master.tmp.ordernumber;
                                                }
                                                else
                                                {
                                                    if (string.IsNullOrWhiteSpace(master.tmp.ordernumber))
                                                    {
                                                        printlogdto.ordernumber = "";
                                                    }
                                                    else
                                                    {
                                                        printlogdto.ordernumber = master.tmp.ordernumber;
                                                    }
                                                }
                                                printlogdto.takeout = master.tmp.takeout;
                                                printlogdto.takeoutsort = master.tmp.takeoutsort;
                                                printlogdto.personnum = master.tmp.personnum;
                                                //添加到打印log
                                                printloglist.Add(printlogdto);
                                            }
                                        }
                                    }

                                    // The same tests are repeated against tpdishidzd. When a
                                    // detail's tpdishid and tpdishidzd are equal and both match
                                    // this row's dishid, the row produces two jobs for that one
                                    // detail.
                                    if (item.dishid == tmpDetail.tpdishidzd)
                                    {
                                        if (item.printdish == 0)
                                        {
                                            // This test wraps the detail's typeid in the literal @
                                            // character on both sides before searching the rebuilt
                                            // alltypeid.
                                            if (item.typeid == "0" || item.alltypeid.Contains("@" + tmpDetail.typeid + "@"))
                                            {
                                                var printlogdto = new t_print_logDto(strareatype, CommBusiness.GetMachNo(),
                                                master.tmp, tmpDetail, item);
                                                //打包信息
                                                if (master.tmp.togoflag == 1)
                                                {
                                                    printlogdto.togoinfo = master.tmp.togoinfo;
                                                }
                                                //备注信息
                                                if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                                {
                                                    printlogdto.remark = master.tmp.remark;
                                                }
                                                // The flag chain is the same. Example: callflag 1 on
                                                // a detail of an order whose header prodchgflag is 6
                                                // gives 6, because the header test comes after the
                                                // call test.
                                                printlogdto.prodchgflag = 1;
                                                if (tmpDetail.hangflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 5;
                                                }
                                                if (tmpDetail.callflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 4;
                                                }
                                                if (tmpDetail.urgeflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 3;
                                                }
                                                if (master.tmp.prodchgflag == 6)
                                                {
                                                    printlogdto.prodchgflag = 6;
                                                }
                                                if (tmpDetail.dishzcflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 7;
                                                }
                                                if (tmpDetail.qty < 0)
                                                {
                                                    printlogdto.prodchgflag = 2;
                                                }

                                                // Jobs matched through tpdishidzd take the same row
                                                // timestamp and id as those matched through
                                                // tpdishid, so all of them join the row's single
                                                // batch.
                                                printlogdto.createtime = printingdatetime;
                                                printlogdto.masteronlyid = masteronlyid;
                                                printlogdto.realbillno = master.tmp.realbillno;
                                                printlogdto.billno = master.tmp.localbillno;

                                                if (tmpDetail.datatype == 3)
                                                {
                                                    printlogdto.ordernumber = master.tmp.ordernumber;
                                                }
                                                else
                                                {
                                                    if (string.IsNullOrWhiteSpace(master.tmp.ordernumber))
                                                    {
                                                        printlogdto.ordernumber = "";
                                                    }
                                                    else
                                                    {
                                                        printlogdto.ordernumber = master.tmp.ordernumber;
                                                    }
                                                }
                                                printlogdto.takeout = master.tmp.takeout;
                                                printlogdto.takeoutsort = master.tmp.takeoutsort;
                                                printlogdto.personnum = master.tmp.personnum;
                                                //添加到打印log
                                                printloglist.Add(printlogdto);
                                            }
                                        }
                                        // This is the product route for a tpdishidzd match: the
                                        // row's typeid must be "0", or alltypeid must hold the
                                        // detail's productid between the lookup delimiters.
                                        if (item.printdish == 1)
                                        {
                                            if (item.typeid == "0" || item.alltypeid.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1977953161 ^ -1977957871) + tmpDetail.productid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1069091559 ^ 1069096065)))
                                            {
                                                var printlogdto = new t_print_logDto(strareatype, CommBusiness.GetMachNo(),
                                                master.tmp, tmpDetail, item);
                                                //打包信息
                                                if (master.tmp.togoflag == 1)
                                                {
                                                    printlogdto.togoinfo = master.tmp.togoinfo;
                                                }
                                                //备注信息
                                                if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                                {
                                                    printlogdto.remark = master.tmp.remark;
                                                }
                                                // The flag chain runs again here. A detail flagged
                                                // by dishzcflag ends as 7 unless its quantity is
                                                // negative.
                                                printlogdto.prodchgflag = 1;
                                                if (tmpDetail.hangflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 5;
                                                }
                                                if (tmpDetail.callflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 4;
                                                }
                                                if (tmpDetail.urgeflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 3;
                                                }
                                                if (master.tmp.prodchgflag == 6)
                                                {
                                                    printlogdto.prodchgflag = 6;
                                                }
                                                if (tmpDetail.dishzcflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 7;
                                                }
                                                if (tmpDetail.qty < 0)
                                                {
                                                    printlogdto.prodchgflag = 2;
                                                }

                                                // The timestamp and id are still the per-row values,
                                                // so a set component reached through either dish id
                                                // stays in the same batch as the row's other jobs.
                                                printlogdto.createtime = printingdatetime;
                                                printlogdto.masteronlyid = masteronlyid;
                                                printlogdto.realbillno = master.tmp.realbillno;
                                                printlogdto.billno = master.tmp.localbillno;

                                                if (tmpDetail.datatype == 3)
                                                {
                                                    printlogdto.ordernumber = master.tmp.ordernumber;
                                                }
                                                else
                                                {
                                                    if (string.IsNullOrWhiteSpace(master.tmp.ordernumber))
                                                    {
                                                        printlogdto.ordernumber = "";
                                                    }
                                                    else
                                                    {
                                                        printlogdto.ordernumber = master.tmp.ordernumber;
                                                    }
                                                }
                                                printlogdto.takeout = master.tmp.takeout;
                                                printlogdto.takeoutsort = master.tmp.takeoutsort;
                                                printlogdto.personnum = master.tmp.personnum;
                                                //添加到打印log
                                                printloglist.Add(printlogdto);
                                            }
                                        }
                                    }
                                }
                                else if (tmpDetail.printflag == 1)
                                {
                                    //正常点餐
                                    if (item.printdish == 0)
                                    {
                                        // Non-set details reach this branch only with printflag 1,
                                        // and the printer row's dishid is not compared. A category
                                        // printer row therefore takes matching details of any
                                        // dish. The row is accepted when its typeid equals a fixed
                                        // value or when alltypeid holds the detail's typeid.
                                        if (item.typeid == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-904316457 ^ -904317823) || item.alltypeid.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~192381085 ^ -192386812) + tmpDetail.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~-1629614058 ^ 1629616527)))
                                        {
                                            // The job is built from the same five inputs as the
                                            // set-dish jobs, so plain and set dishes on one
                                            // printer row differ only in how they were matched.
                                            var printlogdto = new t_print_logDto(strareatype, CommBusiness.GetMachNo(),
                                            master.tmp, tmpDetail, item);
                                            //打包信息
                                            if (master.tmp.togoflag == 1)
                                            {
                                                printlogdto.togoinfo = master.tmp.togoinfo;
                                            }
                                            //备注信息
                                            if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                            {
                                                printlogdto.remark = master.tmp.remark;
                                            }
                                            // Plain dishes follow the same precedence. Example:
                                            // callflag 1 with dishzcflag 1 and a positive quantity
                                            // gives 7.
                                            printlogdto.prodchgflag = 1;
                                            if (tmpDetail.hangflag == 1)
                                            {
                                                printlogdto.prodchgflag = 5;
                                            }
                                            if (tmpDetail.callflag == 1)
                                            {
                                                printlogdto.prodchgflag = 4;
                                            }
                                            if (tmpDetail.urgeflag == 1)
                                            {
                                                printlogdto.prodchgflag = 3;
                                            }
                                            if (master.tmp.prodchgflag == 6)
                                            {
                                                printlogdto.prodchgflag = 6;
                                            }
                                            if (tmpDetail.dishzcflag == 1)
                                            {
                                                printlogdto.prodchgflag = 7;
                                            }
                                            if (tmpDetail.qty < 0)
                                            {
                                                printlogdto.prodchgflag = 2;
                                            }

                                            // Plain-dish jobs take the row's shared timestamp and
                                            // id as well, so set and plain dishes matched by one
                                            // printer row form one batch.
                                            printlogdto.createtime = printingdatetime;
                                            printlogdto.masteronlyid = masteronlyid;
                                            printlogdto.realbillno = master.tmp.realbillno;
                                            printlogdto.billno = master.tmp.localbillno;

                                            // The order-number rule is the same as for set dishes,
                                            // so every job of the first pass carries either the
                                            // header's order number or an empty string.
                                            if (tmpDetail.datatype == 3)
                                            {
                                                printlogdto.ordernumber = master.tmp.ordernumber;
                                            }
                                            else
                                            {
                                                if (string.IsNullOrWhiteSpace(master.tmp.ordernumber))
                                                {
                                                    printlogdto.ordernumber = "";
                                                }
                                                else
                                                {
                                                    printlogdto.ordernumber = master.tmp.ordernumber;
                                                }
                                            }
                                            printlogdto.takeout = master.tmp.takeout;
                                            printlogdto.takeoutsort = master.tmp.takeoutsort;
                                            printlogdto.personnum = master.tmp.personnum;
                                            //添加到打印log
                                            printloglist.Add(printlogdto);
                                        }
                                    }
                                    if (item.printdish == 1)
                                    {
                                        // This is the product route for plain dishes. The row is
                                        // accepted when its typeid equals a fixed value or when
                                        // alltypeid contains the detail's productid between the
                                        // lookup delimiters.
                                        if (item.typeid == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(826880235 ^ 826883517) || item.alltypeid.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~-1083981225 ^ 1083976654) + tmpDetail.productid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(282615191 ^ 282610673)))
                                        {
                                            var printlogdto = new t_print_logDto(strareatype, CommBusiness.GetMachNo(),
                                            master.tmp, tmpDetail, item);
                                            //打包信息
                                            if (master.tmp.togoflag == 1)
                                            {
                                                printlogdto.togoinfo = master.tmp.togoinfo;
                                            }
                                            //备注信息
                                            if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                            {
                                                printlogdto.remark = master.tmp.remark;
                                            }
                                            // The precedence is the same. Example: hangflag 1
                                            // alone gives 5, and adding urgeflag 1 raises it to 3.
                                            printlogdto.prodchgflag = 1;
                                            if (tmpDetail.hangflag == 1)
                                            {
                                                printlogdto.prodchgflag = 5;
                                            }
                                            if (tmpDetail.callflag == 1)
                                            {
                                                printlogdto.prodchgflag = 4;
                                            }
                                            if (tmpDetail.urgeflag == 1)
                                            {
                                                printlogdto.prodchgflag = 3;
                                            }
                                            if (master.tmp.prodchgflag == 6)
                                            {
                                                printlogdto.prodchgflag = 6;
                                            }
                                            if (tmpDetail.dishzcflag == 1)
                                            {
                                                printlogdto.prodchgflag = 7;
                                            }
                                            if (tmpDetail.qty < 0)
                                            {
                                                printlogdto.prodchgflag = 2;
                                            }

                                            // The last group of first-pass assignments. After
                                            // this, the job only waits in printloglist for sorting
                                            // and the batch count.
                                            printlogdto.createtime = printingdatetime;
                                            printlogdto.masteronlyid = masteronlyid;
                                            printlogdto.realbillno = master.tmp.realbillno;
                                            printlogdto.billno = master.tmp.localbillno;

                                            if (tmpDetail.datatype == 3)
                                            {
                                                printlogdto.ordernumber = master.tmp.ordernumber;
                                            }
                                            else
                                            {
                                                if (string.IsNullOrWhiteSpace(master.tmp.ordernumber))
                                                {
                                                    printlogdto.ordernumber = "";
                                                }
                                                else
                                                {
                                                    printlogdto.ordernumber = master.tmp.ordernumber;
                                                }
                                            }
                                            printlogdto.takeout = master.tmp.takeout;
                                            printlogdto.takeoutsort = master.tmp.takeoutsort;
                                            printlogdto.personnum = master.tmp.personnum;
                                            //添加到打印log
                                            printloglist.Add(printlogdto);
                                        }
                                    }
                                }
                                i++;
                            }
                        }
                    }
                }
            }
            #endregion

            #region 大厅桌边区域
            //匹配本桌的厨打
            var selectedprinters = printerkitchenlist.Where((s) => (s.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(253017795) || s.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-2103544749) || s.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-574911423)))
                .ToList();
            // The second pass narrows the full printer list twice: first to rows whose areatype
            // equals one of three lookup values, then to rows matching one of three other values.
            // The first-stage list is reused after this block by the third pass.
            if (selectedprinters != null && selectedprinters != null && selectedprinters.Count() > 0)
            {
                //匹配大厅区域
                var falltableprinters = selectedprinters.Where((s) => (s.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(871702384) || s.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1902103823) || s.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(987604235))).ToList();
                // Only rows passing both filters reach this pass's deduplication. If none do, this
                // pass adds nothing, but the third pass still runs.
                if (falltableprinters != null && falltableprinters.Count() > 0)
                {
                    List<t_printer_kitchen_setDto> finalprinters = new List<t_printer_kitchen_setDto>();
                    List<t_area_typeunionDto> dicsettypeunionlist = new List<t_area_typeunionDto>();
                    //去重
                    var finalprinters5 = falltableprinters.GroupBy(at => new { at.dishid, at.typeid, at.alltypeid })?.Select(at => at.Key);
                    if (finalprinters5 != null)
                    {
                        foreach (var item in finalprinters5)
                        {
                            // As in the first pass, each distinct triple maps back to its first
                            // row. A row already rebuilt by the first pass is grouped here on its
                            // rebuilt alltypeid.
                            finalprinters.Add(falltableprinters.Where(at => at.dishid == item.dishid && at.typeid == item.typeid && at.alltypeid == item.alltypeid).FirstOrDefault());
                        }
                        foreach (var item in finalprinters)
                        {
                            // alltypeid is rebuilt from this pass's own subset and overwrites any
                            // value the first pass wrote. The number of repeated segments
                            // therefore follows the rows present in this subset only.
                            var alltypeid = sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1665135395 ^ -1310211137 ^ -757586182);
                            var finalprinters3 = falltableprinters.Where(at => item.dishid == at.dishid && item.typeid == at.typeid && item.printdish == at.printdish).ToList();
                            if (finalprinters3 != null && finalprinters3.Count > 0)
                            {
                                foreach (var item33 in finalprinters3)
                                {
                                    alltypeid = alltypeid + item33.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1679635360 ^ -1679631866);
                                }
                            }
                            item.alltypeid = alltypeid;
                        }
                    }
                    foreach (var item in finalprinters)
                    {
                        // In this pass only the two area values are logged for each row, not its
                        // dishid or code.
                        Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1922998993 ^ -1923029795) + item.areatype + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1860219744 ^ -1860242328) + strareatype);

                        // This is the same three-way area gate as in the first pass, applied to
                        // this pass's deduplicated rows.
                        if (strareatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(871537072 ^ 871535280) || item.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1050943203 ^ 1050940341) || item.areatype == strareatype)
                        {
                            // The nested test has the same shape as in the first pass. No
                            // timestamp or id is made at this level; they are made per job inside
                            // the loop.
                            if (strareatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(826880235 ^ 826883051) && item.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(789247299 + 1582116951) ^ -1923602228) || strareatype == item.areatype || strareatype != sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-904316457 ^ -904318249))
                            {
                                foreach (t_sale_detail_tmpDto tmpDetail in listtmpdetailtemp)
                                {
                                    // Logs the detail name, both areas, the row's typeid and
                                    // rebuilt alltypeid, and the detail's typeid, but no
                                    // masteronlyid, which does not exist yet at this point.
                                    Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(unchecked(-1821354341 - 336812515) ^ 2136819126) + tmpDetail.productname + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1750640364 ^ -1750671348) + strareatype + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(397519797 ^ 397415153) + item.areatype + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(317627762 >> 5 ^ 9883011) + item.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~-1246032664 ^ 1246055071) + item.alltypeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-(1924785214) ^ -1924685204) + tmpDetail.typeid);
                                    // In this pass set details are matched through dishid and then
                                    // by productid, with no split by printdish. Non-set details
                                    // are matched by productid with no printflag test at all.
                                    if (tmpDetail.tpdishflag == 1 || tmpDetail.tpsuitdishflag == 1)
                                    {
                                        //正常点餐
                                        if (item.dishid == tmpDetail.tpdishid)
                                        {
                                            // The row is accepted when its typeid equals a fixed
                                            // value or when alltypeid contains the detail's
                                            // productid between the lookup delimiters.
                                            if (item.typeid == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-(706984894) ^ -706983660) || item.alltypeid.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1294168018 ^ -1294170552) + tmpDetail.productid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(825944758 - 480599348 ^ 345349092)))
                                            {
                                                // A fresh timestamp and masteronlyid2 are made for
                                                // each job here. Each job is therefore its own batch
                                                // and ends with prnbatchnums 1, since practically no
                                                // other job carries the same new GUID text.
                                                DateTime printingdatetime = CommBusiness.GetNowWithMillisecond();
                                                var guid = System.Guid.NewGuid();
                                                var masteronlyid2 = guid.ToString().Replace(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1685391465 ^ -1685411805), "");
                                                var printlogdto = new t_print_logDto(strareatype, CommBusiness.GetMachNo(),
                                                master.tmp, tmpDetail, item);
                                                //打包信息
                                                if (master.tmp.togoflag == 1)
                                                {
                                                    printlogdto.togoinfo = master.tmp.togoinfo;
                                                }
                                                //备注信息
                                                if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                                {
                                                    printlogdto.remark = master.tmp.remark;
                                                }
                                                // The flag precedence is the same as in the first
                                                // pass: negative quantity, then dishzcflag, then the
                                                // header's 6, then urge, call and hold.
                                                printlogdto.prodchgflag = 1;
                                                if (tmpDetail.hangflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 5;
                                                }
                                                if (tmpDetail.callflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 4;
                                                }
                                                if (tmpDetail.urgeflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 3;
                                                }
                                                if (master.tmp.prodchgflag == 6)
                                                {
                                                    printlogdto.prodchgflag = 6;
                                                }
                                                if (tmpDetail.dishzcflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 7;
                                                }
                                                if (tmpDetail.qty < 0)
                                                {
                                                    printlogdto.prodchgflag = 2;
                                                }

                                                // Unlike the first pass, ordernumber is not set
                                                // here, so these jobs keep whatever the constructor
                                                // put there.
                                                printlogdto.createtime = printingdatetime;
                                                printlogdto.masteronlyid = masteronlyid2;
                                                printlogdto.realbillno = master.tmp.realbillno;
                                                printlogdto.billno = master.tmp.localbillno;
                                                printlogdto.takeout = master.tmp.takeout;
                                                printlogdto.takeoutsort = master.tmp.takeoutsort;
                                                printlogdto.personnum = master.tmp.personnum;
                                                //添加到打印log
                                                printloglist.Add(printlogdto);
                                            }
                                        }

                                        // The same product test is repeated for tpdishidzd. Equal
                                        // tpdishid and tpdishidzd values make two separate jobs,
                                        // each with its own id.
                                        if (item.dishid == tmpDetail.tpdishidzd)
                                        {
                                            if (item.typeid == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~839929959 ^ -839933234) || item.alltypeid.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1370113077 + -637739011 ^ -2007855698) + tmpDetail.productid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1268333269 ^ -1268329651)))
                                            {
                                                // Again each job gets its own timestamp and id, so
                                                // the two jobs of such a detail are not counted as a
                                                // batch.
                                                DateTime printingdatetime = CommBusiness.GetNowWithMillisecond();
                                                var guid = System.Guid.NewGuid();
                                                var masteronlyid2 = guid.ToString().Replace(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(2137048806 ^ 1713422332 ^ 423634606), "");
                                                var printlogdto = new t_print_logDto(strareatype, CommBusiness.GetMachNo(),
                                                master.tmp, tmpDetail, item);
                                                //打包信息
                                                if (master.tmp.togoflag == 1)
                                                {
                                                    printlogdto.togoinfo = master.tmp.togoinfo;
                                                }
                                                //备注信息
                                                if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                                {
                                                    printlogdto.remark = master.tmp.remark;
                                                }
                                                printlogdto.prodchgflag = 1;
                                                if (tmpDetail.hangflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 5;
                                                }
                                                if (tmpDetail.callflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 4;
                                                }
                                                if (tmpDetail.urgeflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 3;
                                                }
                                                if (master.tmp.prodchgflag == 6)
                                                {
                                                    printlogdto.prodchgflag = 6;
                                                }
                                                if (tmpDetail.dishzcflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 7;
                                                }
                                                if (tmpDetail.qty < 0)
                                                {
                                                    printlogdto.prodchgflag = 2;
                                                }

                                                printlogdto.createtime = printingdatetime;
                                                printlogdto.masteronlyid = masteronlyid2;
                                                printlogdto.realbillno = master.tmp.realbillno;
                                                printlogdto.billno = master.tmp.localbillno;
                                                printlogdto.takeout = master.tmp.takeout;
                                                printlogdto.takeoutsort = master.tmp.takeoutsort;
                                                printlogdto.personnum = master.tmp.personnum;
                                                //添加到打印log
                                                printloglist.Add(printlogdto);
                                            }
                                        }
                                    }
                                    else if (item.typeid == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1750640364 ^ -1750641598) || item.alltypeid.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-520848878 ^ -520852364) + tmpDetail.productid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(501959223 ^ 501963857)))
                                    {
                                        // Non-set details land here when the printer row's typeid
                                        // equals a fixed value or when alltypeid contains the
                                        // productid. printflag is not read, so a detail with
                                        // printflag 0 can still produce a job in this pass.
                                        DateTime printingdatetime = CommBusiness.GetNowWithMillisecond();
                                        var guid = System.Guid.NewGuid();
                                        var masteronlyid2 = guid.ToString().Replace(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(431475777 ^ 431461365), "");
                                        var printlogdto = new t_print_logDto(strareatype, CommBusiness.GetMachNo(),
                                        master.tmp, tmpDetail, item);
                                        //打包信息
                                        if (master.tmp.togoflag == 1)
                                        {
                                            printlogdto.togoinfo = master.tmp.togoinfo;
                                        }
                                        //备注信息
                                        if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                        {
                                            printlogdto.remark = master.tmp.remark;
                                        }
                                        // The precedence is the same. Example: urgeflag 1 on a
                                        // plain dish with a positive quantity, in an order whose
                                        // header prodchgflag is not 6, gives 3.
                                        printlogdto.prodchgflag = 1;
                                        if (tmpDetail.hangflag == 1)
                                        {
                                            printlogdto.prodchgflag = 5;
                                        }
                                        if (tmpDetail.callflag == 1)
                                        {
                                            printlogdto.prodchgflag = 4;
                                        }
                                        if (tmpDetail.urgeflag == 1)
                                        {
                                            printlogdto.prodchgflag = 3;
                                        }
                                        if (master.tmp.prodchgflag == 6)
                                        {
                                            printlogdto.prodchgflag = 6;
                                        }
                                        if (tmpDetail.dishzcflag == 1)
                                        {
                                            printlogdto.prodchgflag = 7;
                                        }
                                        if (tmpDetail.qty < 0)
                                        {
                                            printlogdto.prodchgflag = 2;
                                        }

                                        // The per-job timestamp and id make every plain-dish job
                                        // of this pass a batch of one.
                                        printlogdto.createtime = printingdatetime;
                                        printlogdto.masteronlyid = masteronlyid2;
                                        printlogdto.realbillno = master.tmp.realbillno;
                                        printlogdto.billno = master.tmp.localbillno;
                                        printlogdto.takeout = master.tmp.takeout;
                                        printlogdto.takeoutsort = master.tmp.takeoutsort;
                                        printlogdto.personnum = master.tmp.personnum;
                                        //添加到打印log
                                        printloglist.Add(printlogdto);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The third pass filters the second pass's first-stage list by one more lookup value.
            // It sits outside the block above, so it runs even when that block matched nothing; an
            // empty first-stage list simply gives an empty selection here.
            var selectprintersjx = selectedprinters.Where(at => at.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1591137002)).ToList();
            if (selectprintersjx != null && selectprintersjx.Count() > 0)
            {
                List<t_printer_kitchen_setDto> finalprinters = new List<t_printer_kitchen_setDto>();
                List<t_area_typeunionDto> dicsettypeunionlist = new List<t_area_typeunionDto>();
                //去重
                var finalprinters5 = selectprintersjx.GroupBy(at => new { at.dishid, at.typeid, at.alltypeid })?.Select(at => at.Key);
                // The deduplication and rebuild are the same as in the earlier passes, restricted
                // to this subset.
                if (finalprinters5 != null)
                {
                    foreach (var item in finalprinters5)
                    {
                        finalprinters.Add(selectprintersjx.Where(at => at.dishid == item.dishid && at.typeid == item.typeid && at.alltypeid == item.alltypeid).FirstOrDefault());
                    }
                    foreach (var item in finalprinters)
                    {
                        // Rows shared with earlier passes get alltypeid rebuilt once more, now
                        // counting only the rows of this subset.
                        var alltypeid = sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1255632062 ^ 1255635672);
                        var finalprinters3 = selectprintersjx.Where(at => item.dishid == at.dishid && item.typeid == at.typeid && item.printdish == at.printdish).ToList();
                        if (finalprinters3 != null && finalprinters3.Count > 0)
                        {
                            foreach (var item33 in finalprinters3)
                            {
                                alltypeid = alltypeid + item33.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1211420009 >> 4 ^ 75717296);
                            }
                        }
                        item.alltypeid = alltypeid;
                    }
                }
                foreach (var item in finalprinters)
                {
                    Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-921180648 ^ -921281504) + item.areatype + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(576088632 ^ 576180976) + strareatype);

                    // This is the same area gate again, applied to the third pass's rows.
                    if (strareatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1211420009 >> 4 ^ 75712470) || item.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1294168018 ^ -1294164616) || item.areatype == strareatype)
                    {
                        // As in the first pass, the timestamp and id are taken once per printer
                        // row, so all jobs of one row form a single batch.
                        DateTime printingdatetime = CommBusiness.GetNowWithMillisecond();
                        var masteronlyid = System.Guid.NewGuid().ToString().Replace(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1785827862 ^ -508095947 ^ 1949900907), "");
                        // The nested area test has the same three alternatives as before.
                        if (strareatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1114545942 ^ 1114543126) && item.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(53129050 ^ 53125644) || strareatype == item.areatype || strareatype != sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~-1629614058 ^ 1629611241))
                        {
                            foreach (t_sale_detail_tmpDto tmpDetail in listtmpdetailtemp)
                            {
                                Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~839929959 ^ -840034666) + tmpDetail.productname + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(431475777 ^ 431387993) + strareatype + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(647838978 ^ 647791686) + item.areatype + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1191330256 ^ -1191442600) + item.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(484895596 << 5 ^ -1663249400) + item.alltypeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-974022258 - -393099331 ^ -581015425) + tmpDetail.typeid);
                                // This pass matches by typeid for set and non-set details alike.
                                // It ignores printdish, and non-set details need no printflag.
                                if (tmpDetail.tpdishflag == 1 || tmpDetail.tpsuitdishflag == 1)
                                {
                                    //正常点餐
                                    if (item.dishid == tmpDetail.tpdishid)
                                    {
                                        // For a tpdishid match the row's typeid must equal a fixed
                                        // value, or alltypeid must contain the detail's typeid
                                        // between the lookup delimiters.
                                        if (item.typeid == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-247931194 ^ -247934064) || item.alltypeid.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(287905469 - 399140844 ^ -111232841) + tmpDetail.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1114545942 ^ 1114540400)))
                                        {
                                            var printlogdto = new t_print_logDto(strareatype, CommBusiness.GetMachNo(),
                                            master.tmp, tmpDetail, item);
                                            //打包信息
                                            if (master.tmp.togoflag == 1)
                                            {
                                                printlogdto.togoinfo = master.tmp.togoinfo;
                                            }
                                            //备注信息
                                            if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                            {
                                                printlogdto.remark = master.tmp.remark;
                                            }
                                            printlogdto.prodchgflag = 1;
                                            if (tmpDetail.hangflag == 1)
                                            {
                                                printlogdto.prodchgflag = 5;
                                            }
                                            if (tmpDetail.callflag == 1)
                                            {
                                                printlogdto.prodchgflag = 4;
                                            }
                                            if (tmpDetail.urgeflag == 1)
                                            {
                                                printlogdto.prodchgflag = 3;
                                            }
                                            if (master.tmp.prodchgflag == 6)
                                            {
                                                printlogdto.prodchgflag = 6;
                                            }
                                            if (tmpDetail.dishzcflag == 1)
                                            {
                                                printlogdto.prodchgflag = 7;
                                            }
                                            if (tmpDetail.qty < 0)
                                            {
                                                printlogdto.prodchgflag = 2;
                                            }

                                            // The shared row timestamp and id join this job to the
                                            // row's batch. No ordernumber is set in this pass.
                                            printlogdto.createtime = printingdatetime;
                                            printlogdto.masteronlyid = masteronlyid;
                                            printlogdto.realbillno = master.tmp.realbillno;
                                            printlogdto.billno = master.tmp.localbillno;
                                            printlogdto.takeout = master.tmp.takeout;
                                            printlogdto.takeoutsort = master.tmp.takeoutsort;
                                            printlogdto.personnum = master.tmp.personnum;
                                            //添加到打印log
                                            printloglist.Add(printlogdto);
                                        }
                                    }

                                    // The same typeid test is repeated through tpdishidzd. A
                                    // detail matching both dish ids adds two jobs to the same
                                    // batch.
                                    if (item.dishid == tmpDetail.tpdishidzd)
                                    {
                                        if (item.typeid == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-130768858 ^ -130765456) || item.alltypeid.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-2005655446 ^ -2005649908) + tmpDetail.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-321980719 - -1286672511 ^ 964694326)))
                                        {
                                            var printlogdto = new t_print_logDto(strareatype, CommBusiness.GetMachNo(),
                                            master.tmp, tmpDetail, item);
                                            //打包信息
                                            if (master.tmp.togoflag == 1)
                                            {
                                                printlogdto.togoinfo = master.tmp.togoinfo;
                                            }
                                            //备注信息
                                            if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                            {
                                                printlogdto.remark = master.tmp.remark;
                                            }
                                            printlogdto.prodchgflag = 1;
                                            if (tmpDetail.hangflag == 1)
                                            {
                                                printlogdto.prodchgflag = 5;
                                            }
                                            if (tmpDetail.callflag == 1)
                                            {
                                                printlogdto.prodchgflag = 4;
                                            }
                                            if (tmpDetail.urgeflag == 1)
                                            {
                                                printlogdto.prodchgflag = 3;
                                            }
                                            if (master.tmp.prodchgflag == 6)
                                            {
                                                printlogdto.prodchgflag = 6;
                                            }
                                            if (tmpDetail.dishzcflag == 1)
                                            {
                                                printlogdto.prodchgflag = 7;
                                            }
                                            if (tmpDetail.qty < 0)
                                            {
                                                printlogdto.prodchgflag = 2;
                                            }

                                            printlogdto.createtime = printingdatetime;
                                            printlogdto.masteronlyid = masteronlyid;
                                            printlogdto.realbillno = master.tmp.realbillno;
                                            printlogdto.billno = master.tmp.localbillno;
                                            printlogdto.takeout = master.tmp.takeout;
                                            printlogdto.takeoutsort = master.tmp.takeoutsort;
                                            printlogdto.personnum = master.tmp.personnum;
                                            //添加到打印log
                                            printloglist.Add(printlogdto);
                                        }
                                    }
                                }
                                else if (item.typeid == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1592297173 ^ 1592298371) || item.alltypeid.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1291443137 + 59980725 ^ 1351418128) + tmpDetail.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-(1438322542) ^ -1438325004)))
                                {
                                    // Non-set details are accepted by the typeid test alone, so
                                    // any detail whose category the row lists gets a job
                                    // regardless of dish or printflag.
                                    var printlogdto = new t_print_logDto(strareatype, CommBusiness.GetMachNo(),
                                    master.tmp, tmpDetail, item);
                                    //打包信息
                                    if (master.tmp.togoflag == 1)
                                    {
                                        printlogdto.togoinfo = master.tmp.togoinfo;
                                    }
                                    //备注信息
                                    if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                    {
                                        printlogdto.remark = master.tmp.remark;
                                    }
                                    // The precedence is the same as in every other pass. Example:
                                    // a held plain dish in an order whose header prodchgflag is 6
                                    // gives 6.
                                    printlogdto.prodchgflag = 1;
                                    if (tmpDetail.hangflag == 1)
                                    {
                                        printlogdto.prodchgflag = 5;
                                    }
                                    if (tmpDetail.callflag == 1)
                                    {
                                        printlogdto.prodchgflag = 4;
                                    }
                                    if (tmpDetail.urgeflag == 1)
                                    {
                                        printlogdto.prodchgflag = 3;
                                    }
                                    if (master.tmp.prodchgflag == 6)
                                    {
                                        printlogdto.prodchgflag = 6;
                                    }
                                    if (tmpDetail.dishzcflag == 1)
                                    {
                                        printlogdto.prodchgflag = 7;
                                    }
                                    if (tmpDetail.qty < 0)
                                    {
                                        printlogdto.prodchgflag = 2;
                                    }

                                    // This job joins the row's batch through the shared timestamp
                                    // and id, like the set-dish jobs above.
                                    printlogdto.createtime = printingdatetime;
                                    printlogdto.masteronlyid = masteronlyid;
                                    printlogdto.realbillno = master.tmp.realbillno;
                                    printlogdto.billno = master.tmp.localbillno;
                                    printlogdto.takeout = master.tmp.takeout;
                                    printlogdto.takeoutsort = master.tmp.takeoutsort;
                                    printlogdto.personnum = master.tmp.personnum;
                                    //添加到打印log
                                    printloglist.Add(printlogdto);
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            #region 匹配len点餐的
            // The fourth and fifth passes both draw from every printer row whose areatype differs
            // from one lookup value. That lookup uses the same key the first pass passes as one of
            // its three accepted values.
            var selectprintersfjx = printerkitchenlist.Where(at => at.areatype != sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1653239727)).ToList();
            if (selectprintersfjx != null && selectprintersfjx != null && selectprintersfjx.Count() > 0)
            {
                // The fourth pass keeps only rows whose areatype equals one lookup value.
                var selectprintersdt = selectprintersfjx.Where(at => at.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-158216741)).ToList();
                if (selectprintersdt != null && selectprintersdt.Count() > 0)
                {
                    List<t_printer_kitchen_setDto> finalprinters = new List<t_printer_kitchen_setDto>();
                    List<t_area_typeunionDto> dicsettypeunionlist = new List<t_area_typeunionDto>();
                    //去重
                    var finalprinters5 = selectprintersdt.GroupBy(at => new { at.dishid, at.typeid, at.alltypeid })?.Select(at => at.Key);
                    if (finalprinters5 != null)
                    {
                        foreach (var item in finalprinters5)
                        {
                            finalprinters.Add(selectprintersdt.Where(at => at.dishid == item.dishid && at.typeid == item.typeid && at.alltypeid == item.alltypeid).FirstOrDefault());
                        }
                        foreach (var item in finalprinters)
                        {
                            // The deduplication and rebuild are the same again, so a row seen by
                            // earlier passes gets its alltypeid overwritten once more from this
                            // subset.
                            var alltypeid = sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-366347155 ^ -366351861);
                            var finalprinters3 = selectprintersdt.Where(at => item.dishid == at.dishid && item.typeid == at.typeid && item.printdish == at.printdish).ToList();
                            if (finalprinters3 != null && finalprinters3.Count > 0)
                            {
                                foreach (var item33 in finalprinters3)
                                {
                                    alltypeid = alltypeid + item33.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-726653260 ^ -726650670);
                                }
                            }
                            item.alltypeid = alltypeid;
                        }
                    }
                    foreach (var item in finalprinters)
                    {
                        // Logs each row's areatype next to the order's area before the gate.
                        Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1922998993 ^ -1923029167) + item.areatype + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~839929959 ^ -840034480) + strareatype);

                        // This is the same three-way area gate as in every other pass.
                        if (strareatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-520848878 ^ -520851182) || item.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(555177025 ^ 555178263) || item.areatype == strareatype)
                        {
                            if (strareatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1856064154 ^ -1856061850) && item.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1687982253 ^ 1687985659) || strareatype == item.areatype || strareatype != sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1128916250 ^ -1128918554))
                            {
                                //记录打印的大厅或者桌边的类型和typeid
                                List<string> bigtypeidlist = new List<string>();
                                // bigtypeidlist and the id are fresh for each printer row, so
                                // category grouping restarts for every row of this pass.
                                var masteronlyid = System.Guid.NewGuid().ToString().Replace(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1910391437 ^ -1910381881), "");
                                DateTime rowprintingdatetime = CommBusiness.GetNowWithMillisecond();
                                foreach (t_sale_detail_tmpDto tmpDetail in listtmpdetailtemp)
                                {
                                    // A new id is made only when a bigtypeid not seen before
                                    // appears; a repeated one keeps whichever id is current.
                                    // Example: with bigtypeids A, B, A in detail order, the third
                                    // detail shares B's id, not A's.
                                    if (bigtypeidlist.IndexOf(tmpDetail.bigtypeid) < 0)
                                    {
                                        bigtypeidlist.Add(tmpDetail.bigtypeid);
                                        //不一样才这么做,一样就用前面的，这样就能在打印表中知道表单号
                                        masteronlyid = System.Guid.NewGuid().ToString().Replace(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-232094054 << 5 ^ 1162906868), "");
                                    }
                                    Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-104300599 >> 3 ^ -13060361) + tmpDetail.productname + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1696255132 >> 1 ^ 848093014) + strareatype + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(555177025 ^ 555150597) + item.areatype + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1570900418 >> 2 ^ -392772377) + item.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(871537072 ^ 871571512) + item.alltypeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(836361634 ^ 836264972) + tmpDetail.typeid);
                                    // In this pass set details are matched by productid after the
                                    // dishid test, and non-set details are matched by productid
                                    // alone.
                                    if (tmpDetail.tpdishflag == 1 || tmpDetail.tpsuitdishflag == 1)
                                    {
                                        //正常点餐
                                        if (item.dishid == tmpDetail.tpdishid)
                                        {
                                            // The row is accepted when its typeid equals a fixed
                                            // value or when alltypeid holds the detail's productid
                                            // between the lookup delimiters.
                                            if (item.typeid == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1781418102 ^ -1781417252) || item.alltypeid.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-512849076 ^ -512844502) + tmpDetail.productid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~-287026242 ^ 287029799)))
                                            {
                                                // Each job takes the printer row's timestamp, while
                                                // masteronlyid is shared within a category group.
                                                // The final count only joins jobs whose timestamps
                                                // are also equal.
                                                DateTime printingdatetime = rowprintingdatetime;
                                                var printlogdto = new t_print_logDto(strareatype, CommBusiness.GetMachNo(),
                                                master.tmp, tmpDetail, item);
                                                //打包信息
                                                if (master.tmp.togoflag == 1)
                                                {
                                                    printlogdto.togoinfo = master.tmp.togoinfo;
                                                }
                                                //备注信息
                                                if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                                {
                                                    printlogdto.remark = master.tmp.remark;
                                                }
                                                // The flag precedence is the same as in the other
                                                // passes.
                                                printlogdto.prodchgflag = 1;
                                                if (tmpDetail.hangflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 5;
                                                }
                                                if (tmpDetail.callflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 4;
                                                }
                                                if (tmpDetail.urgeflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 3;
                                                }
                                                if (master.tmp.prodchgflag == 6)
                                                {
                                                    printlogdto.prodchgflag = 6;
                                                }
                                                if (tmpDetail.dishzcflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 7;
                                                }
                                                if (tmpDetail.qty < 0)
                                                {
                                                    printlogdto.prodchgflag = 2;
                                                }

                                                printlogdto.createtime = printingdatetime;
                                                printlogdto.masteronlyid = masteronlyid;
                                                printlogdto.realbillno = master.tmp.realbillno;
                                                printlogdto.billno = master.tmp.localbillno;
                                                printlogdto.takeout = master.tmp.takeout;
                                                printlogdto.takeoutsort = master.tmp.takeoutsort;
                                                printlogdto.personnum = master.tmp.personnum;
                                                //添加到打印log
                                                printloglist.Add(printlogdto);
                                            }
                                        }

                                        if (item.dishid == tmpDetail.tpdishidzd)
                                        {
                                            // The productid test is repeated through tpdishidzd,
                                            // which can add a second job for the same detail under
                                            // the same category id.
                                            if (item.typeid == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1928929754 - 2058441276 ^ -129514808) || item.alltypeid.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1687982253 ^ 1687979723) + tmpDetail.productid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(2050236836 ^ 2050242498)))
                                            {
                                                DateTime printingdatetime = rowprintingdatetime;
                                                var printlogdto = new t_print_logDto(strareatype, CommBusiness.GetMachNo(),
                                                master.tmp, tmpDetail, item);
                                                //打包信息
                                                if (master.tmp.togoflag == 1)
                                                {
                                                    printlogdto.togoinfo = master.tmp.togoinfo;
                                                }
                                                //备注信息
                                                if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                                {
                                                    printlogdto.remark = master.tmp.remark;
                                                }
                                                printlogdto.prodchgflag = 1;
                                                if (tmpDetail.hangflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 5;
                                                }
                                                if (tmpDetail.callflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 4;
                                                }
                                                if (tmpDetail.urgeflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 3;
                                                }
                                                if (master.tmp.prodchgflag == 6)
                                                {
                                                    printlogdto.prodchgflag = 6;
                                                }
                                                if (tmpDetail.dishzcflag == 1)
                                                {
                                                    printlogdto.prodchgflag = 7;
                                                }
                                                if (tmpDetail.qty < 0)
                                                {
                                                    printlogdto.prodchgflag = 2;
                                                }

                                                printlogdto.createtime = printingdatetime;
                                                printlogdto.masteronlyid = masteronlyid;
                                                printlogdto.realbillno = master.tmp.realbillno;
                                                printlogdto.billno = master.tmp.localbillno;
                                                printlogdto.takeout = master.tmp.takeout;
                                                printlogdto.takeoutsort = master.tmp.takeoutsort;
                                                printlogdto.personnum = master.tmp.personnum;
                                                //添加到打印log
                                                printloglist.Add(printlogdto);
                                            }
                                        }
                                    }
                                    else if (item.typeid == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-932806319 ^ -932803577) || item.alltypeid.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1720411857 ^ 1720414391) + tmpDetail.productid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-222786035 ^ -222783381)))
                                    {
                                        // Non-set details need only the productid or fixed-typeid
                                        // match; printflag is not read here either.
                                        DateTime printingdatetime = rowprintingdatetime;
                                        var printlogdto = new t_print_logDto(strareatype, CommBusiness.GetMachNo(),
                                        master.tmp, tmpDetail, item);
                                        //打包信息
                                        if (master.tmp.togoflag == 1)
                                        {
                                            printlogdto.togoinfo = master.tmp.togoinfo;
                                        }
                                        //备注信息
                                        if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                        {
                                            printlogdto.remark = master.tmp.remark;
                                        }
                                        printlogdto.prodchgflag = 1;
                                        if (tmpDetail.hangflag == 1)
                                        {
                                            printlogdto.prodchgflag = 5;
                                        }
                                        if (tmpDetail.callflag == 1)
                                        {
                                            printlogdto.prodchgflag = 4;
                                        }
                                        if (tmpDetail.urgeflag == 1)
                                        {
                                            printlogdto.prodchgflag = 3;
                                        }
                                        if (master.tmp.prodchgflag == 6)
                                        {
                                            printlogdto.prodchgflag = 6;
                                        }
                                        if (tmpDetail.dishzcflag == 1)
                                        {
                                            printlogdto.prodchgflag = 7;
                                        }
                                        if (tmpDetail.qty < 0)
                                        {
                                            printlogdto.prodchgflag = 2;
                                        }

                                        printlogdto.createtime = printingdatetime;
                                        printlogdto.masteronlyid = masteronlyid;
                                        printlogdto.realbillno = master.tmp.realbillno;
                                        printlogdto.billno = master.tmp.localbillno;
                                        printlogdto.takeout = master.tmp.takeout;
                                        printlogdto.takeoutsort = master.tmp.takeoutsort;
                                        printlogdto.personnum = master.tmp.personnum;
                                        //添加到打印log
                                        printloglist.Add(printlogdto);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The fifth pass keeps the rows of the fourth pass's source list whose areatype
            // differs from another lookup value. It sits outside the block above, so it runs
            // whether or not the fourth pass found rows.
            var otherprinters = selectprintersfjx.Where(at => at.areatype != sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-159334213)).ToList();
            if (otherprinters != null && otherprinters.Count() > 0)
            {
                List<t_printer_kitchen_setDto> finalprinters = new List<t_printer_kitchen_setDto>();
                List<t_area_typeunionDto> dicsettypeunionlist = new List<t_area_typeunionDto>();
                //去重
                var finalprinters5 = otherprinters.GroupBy(at => new { at.dishid, at.typeid, at.alltypeid })?.Select(at => at.Key);
                if (finalprinters5 != null)
                {
                    foreach (var item in finalprinters5)
                    {
                        finalprinters.Add(otherprinters.Where(at => at.dishid == item.dishid && at.typeid == item.typeid && at.alltypeid == item.alltypeid).FirstOrDefault());
                    }
                    foreach (var item in finalprinters)
                    {
                        // This is the last rebuild of alltypeid in the method, so the value left
                        // on shared rows after the call comes from whichever pass touched them
                        // last.
                        var alltypeid = sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~192381085 ^ -192386812);
                        var finalprinters3 = otherprinters.Where(at => item.dishid == at.dishid && item.typeid == at.typeid && item.printdish == at.printdish).ToList();
                        if (finalprinters3 != null && finalprinters3.Count > 0)
                        {
                            foreach (var item33 in finalprinters3)
                            {
                                alltypeid = alltypeid + item33.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(397519797 ^ 397524435);
                            }
                        }
                        item.alltypeid = alltypeid;
                    }
                }
                foreach (var item in finalprinters)
                {
                    Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1829400480 ^ 1829492068) + item.areatype + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1091219780 + 1316523086 ^ 225207234) + strareatype);

                    // This is the same three-way area gate as before.
                    if (strareatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-974022258 - -393099331 ^ -580920623) || item.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1679635360 ^ -1679638218) || item.areatype == strareatype)
                    {
                        // The timestamp is taken once per printer row and shared by all its jobs,
                        // while the loop below assigns ids per category. Jobs of one row and one
                        // category group therefore form a batch. Example: a row matching details
                        // with bigtypeids A, A, B yields jobs counted 2, 2 and 1.
                        DateTime printingdatetime = CommBusiness.GetNowWithMillisecond();
                        var masteronlyid = System.Guid.NewGuid().ToString().Replace(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1860219744 ^ -1860234476), "");
                        if (strareatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1720411857 ^ 1720413649) && item.areatype == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1157440856 ^ -1157441538) || strareatype == item.areatype || strareatype != sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1865159337 ^ -1865161129))
                        {
                            //记录打印的大厅或者桌边的类型和typeid
                            List<string> bigtypeidlist = new List<string>();
                            masteronlyid = System.Guid.NewGuid().ToString().Replace(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-974022258 - -393099331 ^ -580940187), "");
                            foreach (t_sale_detail_tmpDto tmpDetail in listtmpdetailtemp)
                            {
                                // As in the fourth pass, only a bigtypeid not yet seen for this
                                // row starts a new id; a repeat keeps the current id.
                                if (bigtypeidlist.IndexOf(tmpDetail.bigtypeid) < 0)
                                {
                                    bigtypeidlist.Add(tmpDetail.bigtypeid);
                                    //不一样才这么做,一样就用前面的，这样就能在打印表中知道表单号
                                    masteronlyid = System.Guid.NewGuid().ToString().Replace(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1527110219 ^ -1527088639), "");
                                }
                                Log4NetService.NotesToFile(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-868445159 ^ -868405993) + tmpDetail.productname + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1062701075 ^ 1062613259) + strareatype + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(1040539227 ^ 1875105865 ^ 1372012374) + item.areatype + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1910391437 ^ -1910504421) + item.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-520848878 ^ -520764518) + item.alltypeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(~-1083981225 ^ 1084064774) + tmpDetail.typeid);
                                // This pass matches by typeid for set and non-set details, without
                                // printdish or printflag tests.
                                if (tmpDetail.tpdishflag == 1 || tmpDetail.tpsuitdishflag == 1)
                                {
                                    //正常点餐
                                    if (item.dishid == tmpDetail.tpdishid)
                                    {
                                        // For a tpdishid match the row's typeid must equal a fixed
                                        // value, or alltypeid must contain the detail's typeid
                                        // between the lookup delimiters.
                                        if (item.typeid == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-2106707149 << 6 ^ -1685274218) || item.alltypeid.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1447572827 + 1977549741 ^ 529979444) + tmpDetail.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-292534406 ^ -292531940)))
                                        {
                                            var printlogdto = new t_print_logDto(strareatype, CommBusiness.GetMachNo(),
                                            master.tmp, tmpDetail, item);
                                            //打包信息
                                            if (master.tmp.togoflag == 1)
                                            {
                                                printlogdto.togoinfo = master.tmp.togoinfo;
                                            }
                                            //备注信息
                                            if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                            {
                                                printlogdto.remark = master.tmp.remark;
                                            }
                                            printlogdto.prodchgflag = 1;
                                            if (tmpDetail.hangflag == 1)
                                            {
                                                printlogdto.prodchgflag = 5;
                                            }
                                            if (tmpDetail.callflag == 1)
                                            {
                                                printlogdto.prodchgflag = 4;
                                            }
                                            if (tmpDetail.urgeflag == 1)
                                            {
                                                printlogdto.prodchgflag = 3;
                                            }
                                            if (master.tmp.prodchgflag == 6)
                                            {
                                                printlogdto.prodchgflag = 6;
                                            }
                                            if (tmpDetail.dishzcflag == 1)
                                            {
                                                printlogdto.prodchgflag = 7;
                                            }
                                            if (tmpDetail.qty < 0)
                                            {
                                                printlogdto.prodchgflag = 2;
                                            }

                                            printlogdto.createtime = printingdatetime;
                                            printlogdto.masteronlyid = masteronlyid;
                                            printlogdto.realbillno = master.tmp.realbillno;
                                            printlogdto.billno = master.tmp.localbillno;
                                            printlogdto.takeout = master.tmp.takeout;
                                            printlogdto.takeoutsort = master.tmp.takeoutsort;
                                            printlogdto.personnum = master.tmp.personnum;
                                            //添加到打印log
                                            printloglist.Add(printlogdto);
                                        }
                                    }

                                    if (item.dishid == tmpDetail.tpdishidzd)
                                    {
                                        // The typeid test is repeated through tpdishidzd, and a
                                        // second job made here joins the current category group's
                                        // batch.
                                        if (item.typeid == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(472028495 >> 4 ^ 29500418) || item.alltypeid.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-(-1922185928) ^ 1922182318) + tmpDetail.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(826880235 ^ 826877581)))
                                        {
                                            var printlogdto = new t_print_logDto(strareatype, CommBusiness.GetMachNo(),
                                            master.tmp, tmpDetail, item);
                                            //打包信息
                                            if (master.tmp.togoflag == 1)
                                            {
                                                printlogdto.togoinfo = master.tmp.togoinfo;
                                            }
                                            //备注信息
                                            if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                            {
                                                printlogdto.remark = master.tmp.remark;
                                            }
                                            printlogdto.prodchgflag = 1;
                                            if (tmpDetail.hangflag == 1)
                                            {
                                                printlogdto.prodchgflag = 5;
                                            }
                                            if (tmpDetail.callflag == 1)
                                            {
                                                printlogdto.prodchgflag = 4;
                                            }
                                            if (tmpDetail.urgeflag == 1)
                                            {
                                                printlogdto.prodchgflag = 3;
                                            }
                                            if (master.tmp.prodchgflag == 6)
                                            {
                                                printlogdto.prodchgflag = 6;
                                            }
                                            if (tmpDetail.dishzcflag == 1)
                                            {
                                                printlogdto.prodchgflag = 7;
                                            }
                                            if (tmpDetail.qty < 0)
                                            {
                                                printlogdto.prodchgflag = 2;
                                            }

                                            printlogdto.createtime = printingdatetime;
                                            printlogdto.masteronlyid = masteronlyid;
                                            printlogdto.realbillno = master.tmp.realbillno;
                                            printlogdto.billno = master.tmp.localbillno;
                                            printlogdto.takeout = master.tmp.takeout;
                                            printlogdto.takeoutsort = master.tmp.takeoutsort;
                                            printlogdto.personnum = master.tmp.personnum;
                                            //添加到打印log
                                            printloglist.Add(printlogdto);
                                        }
                                    }
                                }
                                else if (item.typeid == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-1191330256 ^ -1191333018) || item.alltypeid.Contains(sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-2120736687 ^ -2120731081) + tmpDetail.typeid + sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(397519797 ^ 397524435)))
                                {
                                    // Non-set details are matched by typeid alone, so any listed
                                    // category prints on this row whatever the dish.
                                    var printlogdto = new t_print_logDto(strareatype, CommBusiness.GetMachNo(),
                                    master.tmp, tmpDetail, item);
                                    //打包信息
                                    if (master.tmp.togoflag == 1)
                                    {
                                        printlogdto.togoinfo = master.tmp.togoinfo;
                                    }
                                    //备注信息
                                    if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                    {
                                        printlogdto.remark = master.tmp.remark;
                                    }
                                    // The flag precedence is the same as everywhere else in the
                                    // method.
                                    printlogdto.prodchgflag = 1;
                                    if (tmpDetail.hangflag == 1)
                                    {
                                        printlogdto.prodchgflag = 5;
                                    }
                                    if (tmpDetail.callflag == 1)
                                    {
                                        printlogdto.prodchgflag = 4;
                                    }
                                    if (tmpDetail.urgeflag == 1)
                                    {
                                        printlogdto.prodchgflag = 3;
                                    }
                                    if (master.tmp.prodchgflag == 6)
                                    {
                                        printlogdto.prodchgflag = 6;
                                    }
                                    if (tmpDetail.dishzcflag == 1)
                                    {
                                        printlogdto.prodchgflag = 7;
                                    }
                                    if (tmpDetail.qty < 0)
                                    {
                                        printlogdto.prodchgflag = 2;
                                    }

                                    // The shared row timestamp plus the category id place this job
                                    // in its category batch for the final count.
                                    printlogdto.createtime = printingdatetime;
                                    printlogdto.masteronlyid = masteronlyid;
                                    printlogdto.realbillno = master.tmp.realbillno;
                                    printlogdto.billno = master.tmp.localbillno;
                                    printlogdto.takeout = master.tmp.takeout;
                                    printlogdto.takeoutsort = master.tmp.takeoutsort;
                                    printlogdto.personnum = master.tmp.personnum;
                                    //添加到打印log
                                    printloglist.Add(printlogdto);
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            // When no pass produced a job, nothing is inserted and the method ends without a
            // further log line.
            if (printloglist.Count>0)
            {
                // When the flag equals this fixed value, jobs are ordered by typesort and then by
                // createtime. Otherwise they are ordered by typesort only, and because OrderBy is
                // stable, jobs with equal typesort keep the order in which the passes made them.
                if (CommBusiness.GetPrintOrderSortFlag() == sFZHoXAlGc9DaFUNueWp.E7HyiKAl11L0ST9ALMyx.N72Aq8HB82u(-(1413198295) ^ -1413201025))
                {
                    printloglist = printloglist.OrderBy(at => at.typesort).ThenBy(at => at.createtime).ToList();
                }
                else
                {
                    printloglist = printloglist.OrderBy(at => at.typesort).ThenBy(at => at.typesort).ToList();
                }
                List<t_print_logDto> finalprintloglist = new List<t_print_logDto>();
                // prnbatchnums counts the jobs with the same createtime and the same masteronlyid.
                // Example: three first-pass jobs from one printer row share both values and each
                // gets 3, while each second-pass job gets 1. All jobs are then written to the
                // local database in one InsertPrintLog call.
                foreach (var item in printloglist)
                {
                    //添加相同打单数量
                    item.prnbatchnums = printloglist.Where(it=>it.createtime==item.createtime& it.masteronlyid==item.masteronlyid).Count();
                    finalprintloglist.Add(item);
                }
                //添加到本地数据库
                kitchenService.InsertPrintLog(finalprintloglist);
            }
        }
    }
}
