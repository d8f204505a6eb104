/*
 * Prints kitchen labels for one order's detail lines on the label printers whose settings match
 * the table's area. PrintLabelInfo first derives an area key from the table id and the table
 * lookup. It then makes two passes over each group of printer settings. The first pass counts the
 * labels to be printed; the second prints each label with a "running_total" number through
 * PrintAllTicketInfo. Missing input, an empty order or no suitable printer is logged and ends the
 * method with nothing printed, and any exception is caught and discarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : IPrnModelBusiness

    {
        /// <summary>
        /// Works in order: check the input, derive transpottype, load the printer settings, then
        /// count and print. The printing loops walk the caller's detaillist, not a clone, so the
        /// caller sees the slabelsortno and qty values written during printing.
        /// </summary>
        public void PrintLabelInfo(t_sale_master_tmpDto salemaster, List<t_sale_detail_tmpDto> detaillist)
            {
            try
                {

                // A null master or a null list writes one log line and returns before any lookup
                // or printing.
                if (salemaster == null || detaillist == null)
                    {
                    Log4NetService.NotesToFile("订单/");
                    return;
                    }

                // An empty, non-null list returns here. After this point detaillist holds at least
                // one line.
                if (detaillist != null && (detaillist.Count() <= 0))
                    {
                    Log4NetService.NotesToFile("没有商品退菜");
                    return;
                    }

                // The table is looked up before tableid is checked. The result is used only in the
                // final else branch, where a null result leaves transpottype at "0" or "23".
                var tablemodel = tf4jfG3JWRU.QueryTable(salemaster.tableid);

                // transpottype is matched against each printer setting's areatype. It stays "0"
                // only for a non-special table id whose lookup gave no areaid.
                var transpottype = "0";

                // An empty or whitespace table id skips the table lookup result and takes "23".
                if (string.IsNullOrWhiteSpace(salemaster.tableid))
                    {
                    transpottype = "23";
                    }
                else if (salemaster.tableid == "-2") // 外卖
                    {
                    transpottype = "23";
                    }
                else
                    {


                    // This is only a default. A non-empty areaid from the table lookup replaces
                    // it, so tableid "-5" with areaid "3" ends as "3".
                    if (salemaster.tableid == "23" || salemaster.tableid == "-5")
                        {
                        transpottype = "23";
                        }

                    if (!string.IsNullOrEmpty(tablemodel?.areaid))
                        {
                        transpottype = tablemodel?.areaid;
                        }
                    else if (!string.IsNullOrEmpty(salemaster.tableid) && tablemodel != null)
                        {
                        transpottype = string.IsNullOrEmpty(tablemodel.areaid) ? transpottype : tablemodel.areaid;
                        }
                    }

                // Each entry carries printnum, printtypeorder, areatype, typeid and alltypeid,
                // which the checks below use.
                var printerdallist = GetPrinteLabelList();

                if (printerdallist == null)
                    {
                    Log4NetService.NotesToFile("打印机列表为空");
                    return;
                    }

                // The method continues only if at least one entry has printnum 1. This check does
                // not limit which entries are used later.
                if (printerdallist.Where(x => x.printnum == 1).Count() <= 0)
                    {
                    Log4NetService.NotesToFile("打印机列表为空非一次全单打印");
                    return;
                    }

                // Every printed label carries this one master clone. The detail items are cloned
                // again per label below.
                var newsalemodel = salemaster.DeepClone();

                var newdetaillist = detaillist.DeepClone();




                var labelallcount = newdetaillist.Count();

                var allquey = (int)newdetaillist.Sum(x => x.qty);
                var allqueyno = 1;



                allquey = 0;



                // Settings with printtypeorder 3 take part in the first block's printing. Its
                // later lists are filtered from this one.
                var typelist = printerdallist.Where(x => x.printtypeorder == 3).ToList();

                var newtypelist = new List<t_area_typeunionDto>();
                // The block also opens when only printtypeorder 2 settings exist, so the second
                // block below runs for them.
                if (typelist != null && (typelist.Count() > 0 || printerdallist.Any(x => x.printtypeorder == 2)))
                    {

                    // Drops settings whose typeid equals the enum value converted to Int16 and
                    // then to its decimal string.
                    var typelist2 = typelist.Where(x => x.typeid != Convert.ToInt16(PrintTypeEnums.加单_按加单后线别_集合打一张).ToString()).ToList();


                    if (typelist2 != null && typelist2.Count() > 0)
                        {
                        var newarea = new List<t_printer_kitchen_setDto>();

                        var newtypelist1 = new List<t_area_typeunionDto>();

                        // Groups the settings by (areatype, typeid, alltypeid), so each distinct
                        // combination is printed once. For example, three rows where two share all
                        // three keys give two groups.
                        var dsddd = typelist2.GroupBy(x => new { x.areatype, x.typeid, x.alltypeid }).
                                        Select(glist => new { areatype = glist.Key.areatype, typeid = glist.Key.typeid, alltypeid = glist.Key.alltypeid });
                        if (dsddd != null)
                            {
                            foreach (var item in dsddd)
                                {
                                // Keeps the first setting of each group as that group's
                                // representative.
                                newarea.Add(typelist2.Where(x => x.areatype == item.areatype && x.typeid == item.typeid && x.alltypeid == item.alltypeid).FirstOrDefault());
                                }
                            }

                        foreach (var item in newarea)
                            {
                            // Rebuilds alltypeid as a comma-wrapped list, such as ",5,5," for two
                            // rows with typeid "5". This lets Contains(",id,") match whole ids
                            // only, so "5" does not match "15".
                            var alltypeid = ",";
                            foreach (var item1 in typelist2.Where(x => x.typeid == item.typeid))
                                {
                                alltypeid += item1.typeid + ",";
                                }
                            item.alltypeid = alltypeid;
                            }

                        // Both totals are recomputed from zero for this block. allquey becomes the
                        // number of labels and labelallcount the number of detail lines, summed
                        // over all matching printers, so numbering runs across printers.
                        allquey = 0;
                        labelallcount = 0;

                        foreach (var item in newarea)
                            {
                            // This is the same two-step area test used in the printing pass.
                            // Traced: area "7" reaches settings with areatype "7" and "0"; "23"
                            // reaches only "0" and "23"; "7" skips a setting with areatype "5".
                            if (transpottype == "23" || item.areatype == "0" || transpottype == item.areatype)
                                {
                                // 按桌台线别的优先级走。
                                if (transpottype == "23" && item.areatype == "0" || (transpottype == item.areatype || transpottype != "23"))
                                    {
                                    // The counting pass must match the printing pass below line
                                    // for line, or the totals on the labels will not equal the
                                    // number printed.
                                    foreach (var dttmp in detaillist)
                                        {
                                        // type == 0 全部商品都要打印


                                        if (item.typeid == "0" ||
                                            item.alltypeid.Contains("," + dttmp.productid + ","))
                                            {
                                            // With printtypeorder 0, a line with qty greater than
                                            // 1 adds qty labels but only one line. For example,
                                            // qty 3 and qty 1 give allquey 4 and labelallcount 2.
                                            // Only labelflag 1 lines are counted.
                                            if (item.printtypeorder == 0)
                                                {
                                                if (dttmp.qty <= 1)
                                                    {
                                                    if (dttmp.labelflag == 1) // 只计算打印标签
                                                        {
                                                        // 打印标签
                                                        allquey++;
                                                        labelallcount++;
                                                        }
                                                    }
                                                else
                                                    {
                                                    // The cast truncates qty, so 2.5 counts as 2 labels.
                                                    // A qty of 1 or less, including zero, counts as one
                                                    // label in the branch above.
                                                    for (var i = (int)dttmp.qty; i > 0; i--)
                                                        {
                                                        if (dttmp.labelflag == 1)
                                                            {
                                                            allquey++;
                                                            }
                                                        }
                                                    if (dttmp.labelflag == 1)
                                                        {
                                                        labelallcount++;
                                                        }
                                                    }
                                                }
                                            else
                                                {
                                                // Any other printtypeorder counts one label per
                                                // line, whatever its qty.
                                                if (dttmp.labelflag == 1)
                                                    {
                                                    allquey++;
                                                    labelallcount++;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        // This is the printing pass over the same representatives and the same
                        // area test as the counting pass.
                        foreach (var item in newarea)
                            {

                            // Writes one trace line per representative setting, before the area
                            // test, whether or not it prints.
                            Log4NetService.NotesToFile("6666666666666666666666666666666         : " + item.areatype + "---" + transpottype);
                            if (transpottype == "23" || item.areatype == "0" || transpottype == item.areatype)
                                {
                                // 按桌台线别的优先级走。
                                if (transpottype == "23" && item.areatype == "0" || (transpottype == item.areatype || transpottype != "23"))
                                    {

                                    foreach (var dttmp in detaillist)
                                        {
                                        // Writes one trace line for every pairing of detail line
                                        // and passing setting, including lines that do not match.
                                        Log4NetService.NotesToFile("---------- 菜名：" + dttmp.productname + "--------- 桌台" + transpottype + "--------- 线别：" + item.areatype + "-----  " + item.typeid + "--------- " + item.alltypeid + "--------- " + dttmp.typeid);
                                        if (item.typeid == "0" || item.alltypeid.Contains("," + dttmp.productid + ","))
                                            {
                                            if (item.printtypeorder == 0)
                                                {
                                                if (dttmp.qty <= 1)
                                                    {
                                                    // The label number is running number then total,
                                                    // such as "1_4" through "4_4". allqueyno is not
                                                    // reset between printers, so it keeps counting
                                                    // across them.
                                                    dttmp.slabelsortno = allqueyno + "_" + allquey;
                                                    allqueyno++;

                                                    var sendmessagelist = new object[2];
                                                    sendmessagelist[0] = (newsalemodel);
                                                    // The detail line is cloned per label because dttmp
                                                    // is changed again on the next label. The clone
                                                    // keeps this label's own slabelsortno and qty.
                                                    sendmessagelist[1] = (dttmp.DeepClone());
                                                    // 打标签

                                                    PrintAllTicketInfo(null, 14, item, null, sendmessagelist, 0);
                                                    }
                                                else
                                                    {
                                                    // The loop bound is taken once from the truncated
                                                    // qty before the body sets qty to 1, so a qty of 3
                                                    // still prints three labels.
                                                    for (var i = (int)dttmp.qty; i > 0; i--)
                                                        {
                                                        dttmp.slabelsortno = allqueyno + "_" + allquey;
                                                        // Each unit label carries qty 1. The caller's line
                                                        // is left with qty 1 after printing.
                                                        dttmp.qty = 1;
                                                        allqueyno++;


                                                        var sendmessagelist = new object[2];
                                                        sendmessagelist[0] = (newsalemodel);
                                                        sendmessagelist[1] = (dttmp.DeepClone());
                                                        // 打标签

                                                        PrintAllTicketInfo(null, 14, item, null, sendmessagelist, 0);

                                                        }
                                                    }
                                                }
                                            else if (dttmp.labelflag == 1)
                                                {
                                                // Other print orders number against labelallcount,
                                                // the line total, and print one label per line.
                                                dttmp.slabelsortno = allqueyno + "_" + labelallcount;
                                                allqueyno++;
                                                var sendmessagelist = new object[2];
                                                sendmessagelist[0] = (newsalemodel);
                                                sendmessagelist[1] = (dttmp.DeepClone());

                                                PrintAllTicketInfo(null, 14, item, null, sendmessagelist, 0);

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    // This is a second block for settings with printtypeorder 2, taken from the
                    // full printer list. Unlike the first block, its item match below
                    // uses the detail's typeid, not its productid.
                    var typelist3 = printerdallist.Where(x => x.printtypeorder == 2).ToList();


                    // 以下为所有单打印一张标签
                    if (typelist3 != null && typelist3.Count() > 0)
                        {
                        // typelist is replaced here. The grouping and alltypeid rebuild below
                        // therefore use only the printtypeorder 2 entries and keep the enum-based
                        // exclusion of the first block out.
                        typelist = typelist3;

                        var newarea = new List<t_printer_kitchen_setDto>();


                        // Uses the same grouping as the first block: one representative per
                        // (areatype, typeid, alltypeid) combination.
                        var dsddd = typelist.GroupBy(x => new { x.areatype, x.typeid, x.alltypeid }).
                                        Select(glist => new { areatype = glist.Key.areatype, typeid = glist.Key.typeid, alltypeid = glist.Key.alltypeid });
                        if (dsddd != null)
                            {
                            foreach (var item in dsddd)
                                {
                                newarea.Add(typelist.Where(x => x.areatype == item.areatype && x.typeid == item.typeid && x.alltypeid == item.alltypeid).FirstOrDefault());
                                }
                            }

                        foreach (var item in newarea)
                            {
                            // The comma-wrapped rebuild again lets the typeid match below compare
                            // whole tokens only.
                            var alltypeid = ",";
                            foreach (var item1 in typelist.Where(x => x.typeid == item.typeid))
                                {
                                alltypeid += item1.typeid + ",";
                                }
                            item.alltypeid = alltypeid;
                            }


                        // The totals restart for this block, but allqueyno does not. Its labels
                        // continue the first block's running number, so the first label here can
                        // read "5_2".
                        allquey = 0;
                        labelallcount = 0;

                        foreach (var item in newarea)
                            {

                            if (transpottype == "23" || item.areatype == "0" || transpottype == item.areatype)
                                {
                                CommBusiness.GetNowWithMillisecond();

                                // 按桌台线别的优先级走。
                                if (transpottype == "23" && item.areatype == "0" || (transpottype == item.areatype || transpottype != "23"))
                                    {
                                    // This counting follows the same qty and labelflag rules as
                                    // the first block's counting pass, with detail typeid as the
                                    // match key.
                                    foreach (var dttmp in detaillist)
                                        {
                                        // type == 0 全部商品都要打印


                                        if (item.typeid == "0" || item.alltypeid.Contains("," + dttmp.typeid + ","))
                                            {
                                            if (item.printtypeorder == 0)
                                                {
                                                if (dttmp.qty <= 1)
                                                    {
                                                    if (dttmp.labelflag == 1)
                                                        {
                                                        // 打印标签
                                                        allquey++;
                                                        labelallcount++;
                                                        }
                                                    }
                                                else
                                                    {
                                                    // As in the first block, qty is truncated: 2.5
                                                    // counts 2 labels and 1 line.
                                                    for (var i = (int)dttmp.qty; i > 0; i--)
                                                        {
                                                        if (dttmp.labelflag == 1)
                                                            {
                                                            allquey++;
                                                            }
                                                        }
                                                    if (dttmp.labelflag == 1)
                                                        {
                                                        labelallcount++;
                                                        }
                                                    }
                                                }
                                            else
                                                {
                                                if (dttmp.labelflag == 1)
                                                    {
                                                    allquey++;
                                                    labelallcount++;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        // This printing pass mirrors the first block's. Each label gets its own
                        // clone of the detail line and the shared master clone.
                        foreach (var item in newarea)
                            {
                            // Logs the area of each representative setting before the area test.
                            Log4NetService.NotesToFile("---------- 线别：" + item.areatype + "---------  " + transpottype);
                            if (transpottype == "23" || item.areatype == "0" || transpottype == item.areatype)
                                {

                                CommBusiness.GetNowWithMillisecond();

                                Guid.NewGuid().ToString().Replace("-", "");

                                // 按桌台线别的优先级走。
                                if (transpottype == "23" && item.areatype == "0" || (transpottype == item.areatype || transpottype != "23"))
                                    {

                                    foreach (var dttmp in detaillist)
                                        {
                                        Log4NetService.NotesToFile("---------- 菜名：" + dttmp.productname + "---------  " + transpottype + "--------- 线别：" + item.areatype + "--------- " + item.typeid + "--------- " + item.alltypeid + "--------- " + dttmp.typeid);


                                        // Matches on the detail's typeid against the comma-wrapped
                                        // alltypeid, or prints every line when the setting's
                                        // typeid is "0".
                                        if (item.typeid == "0" || item.alltypeid.Contains("," + dttmp.typeid + ","))
                                            {


                                            if (item.printtypeorder == 0)
                                                {
                                                if (dttmp.qty <= 1)
                                                    {
                                                    // Numbered against this block's allquey total,
                                                    // continuing the running number from the first
                                                    // block.
                                                    dttmp.slabelsortno = allqueyno + "_" + allquey;
                                                    allqueyno++;

                                                    var sendmessagelist = new object[2];
                                                    sendmessagelist[0] = (newsalemodel);
                                                    sendmessagelist[1] = (dttmp.DeepClone());
                                                    // 打标签

                                                    PrintAllTicketInfo(null, 14, item, null, sendmessagelist, 0);
                                                    }
                                                else
                                                    {
                                                    for (var i = (int)dttmp.qty; i > 0; i--)
                                                        {
                                                        // The counter was fixed before qty is overwritten
                                                        // with 1, so each unit gets one label. Each label
                                                        // gets the next running number.
                                                        dttmp.slabelsortno = allqueyno + "_" + allquey;
                                                        dttmp.qty = 1;
                                                        allqueyno++;


                                                        var sendmessagelist = new object[2];
                                                        sendmessagelist[0] = (newsalemodel);
                                                        sendmessagelist[1] = (dttmp.DeepClone());
                                                        // 打标签

                                                        PrintAllTicketInfo(null, 14, item, null, sendmessagelist, 0);

                                                        }
                                                    }
                                                }
                                            else if (dttmp.labelflag == 1)
                                                {
                                                // One label per line, numbered against this block's
                                                // line total.
                                                dttmp.slabelsortno = allqueyno + "_" + labelallcount;
                                                allqueyno++;
                                                var sendmessagelist = new object[2];
                                                sendmessagelist[0] = (newsalemodel);
                                                sendmessagelist[1] = (dttmp.DeepClone());

                                                PrintAllTicketInfo(null, 14, item, null, sendmessagelist, 0);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            catch (Exception)
                {
                }


            }
        }
}
