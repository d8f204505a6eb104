/*
 * Prints numbered sticker labels for one sale. It first refreshes each detail line's flags from
 * its product, then works out the table's area, and sends one PrintAllTicketInfo call per label to
 * the matching label printer settings. Enabled label settings are split into a merged set
 * (unionproperty 1) and an unmerged set (unionproperty 0). Each set is grouped by printtypeorder,
 * areatype and unionproperty, and the first setting of each group stands for the whole group, with
 * its members' typeids joined into alltypeid. Each set gets a counting pass that fixes the label
 * total, then a printing pass that numbers labels as "sequence#total". The sequence keeps running
 * across both sets, while the totals are recounted for each set.
 */
using Models.DtoModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Controls;

using System.Windows;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.Speech.Synthesis;
using ComBusinessLayer.IBaseBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 小票管理
    /// </summary>
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        /// <summary>
        /// 打印小票
        /// </summary>
        /// <param name="salemaster"></param>
        /// <param name="detaillist"></param>
        public void PrintLabelInfo(t_sale_master_tmpDto salemaster, List<t_sale_detail_tmpDto> detaillist)
        {
            try
            {
                // A null master or null detail list stops the method before any lookup or
                // printing; the reason is only written to the log.
                if (salemaster == null || detaillist == null)
                {
                    Log4NetService.NotesToFile("打印小票打印机生成的入参错误");
                    return;
                }

                // An empty detail list is rejected the same way, so every later pass has at least
                // one line to work on.
                if (detaillist != null && detaillist.Count() <= 0)
                {
                    Log4NetService.NotesToFile("打印小票打印机生成的入参salemaster错误");
                    return;
                }

                if (detaillist != null)
                {
                    // Each line's printflag and labelflag are overwritten from the product found
                    // by productid; a line whose product is not found keeps the flags it arrived
                    // with. Of these, only labelflag is read later, in the counting and printing
                    // passes.
                    foreach (t_sale_detail_tmpDto detail in detaillist)
                    {
                        t_bi_productDto dtoinfo = productBusiness.QueryProduct(detail.productid);

                        if (dtoinfo != null)
                        {
                            detail.printflag = dtoinfo.printflag;
                            detail.labelflag = dtoinfo.labelflag;
                        }
                    }
                }

                //桌号
                t_table_infoDto tableinfodto = tableBusiness.QueryTable(salemaster.tableid);

                // tableflag starts as "0". It becomes "88888888" when tableid is blank or one of
                // the listed ids, and is otherwise taken from the table record's areaid.
                string tableflag = "0";

                if (string.IsNullOrWhiteSpace(salemaster.tableid))
                {
                    tableflag = "88888888";
                }
                else if (salemaster.tableid == "88888886")
                {
                    tableflag = "88888888";
                }
                else
                {
                    // These two ids also fall through to the areaid check below, so a table record
                    // with a non-empty areaid replaces the "88888888" set here.
                    if (salemaster.tableid == "88888888" || salemaster.tableid == "88888887")
                    {

                        tableflag = "88888888";
                    }

                    // A table record with a non-empty areaid always decides tableflag; for
                    // example, areaid "2" gives tableflag "2" whatever was set above.
                    if (!string.IsNullOrEmpty(tableinfodto?.areaid))
                    {
                        tableflag = tableinfodto?.areaid;
                    }
                    else if (!string.IsNullOrEmpty(salemaster.tableid) && tableinfodto != null)
                    {
                        tableflag = string.IsNullOrEmpty(tableinfodto.areaid) ? tableflag : tableinfodto.areaid;
                    }
                }

                // A null settings list ends the method here, before anything is cloned or counted.
                List<t_printer_kitchen_setDto> mainkitchenmodellist = GetPrinteLabelList();//获取打印机

                if (mainkitchenmodellist == null)
                {
                    Log4NetService.NotesToFile("打印机生成label不存在kitchen");
                    return;
                }

                // Only settings with printtag "1" and labelflag "1" take part in label printing;
                // if there are none, nothing is printed.
                if (mainkitchenmodellist.Where(p => p.printtag == "1" && p.labelflag == "1").Count() <= 0)
                {
                    Log4NetService.NotesToFile("打印机生成label不存在printerinfo");
                    return;
                }

                // salemasterLabel is the master handed to every print call, while the detail lines
                // that get numbered and printed are taken from detaillist itself.
                t_sale_master_tmpDto salemasterLabel = salemaster.DeepClone();
                List<t_sale_detail_tmpDto> detaillistLabel = detaillist.DeepClone();

                int temcount = detaillistLabel.Count();
                int count = (int)detaillistLabel.Sum(p => p.qty);

                // preorder is the running label sequence. It starts at 1 and is never reset, so
                // numbering carries on from the merged set into the unmerged set.
                int preorder = 1;
                count = 0;

                //获取存在的kitchende种类
                List<t_printer_kitchen_setDto> maintypeidmodellist = mainkitchenmodellist.Where(o => o.printtag == "1" && o.labelflag == "1").ToList();
                List<t_area_typeunionDto> tequeryareatype = new List<t_area_typeunionDto>();
                if (maintypeidmodellist != null && maintypeidmodellist != null && maintypeidmodellist.Count() > 0)
                {
                    //获取存在的kitchen种类和整合类型
                    List<t_printer_kitchen_setDto> modelunion = maintypeidmodellist.Where(p => p.unionproperty == 1).ToList();

                    // The merged set is handled first; its groups match detail lines by productid
                    // against alltypeid.
                    if (modelunion != null && modelunion.Count() > 0)
                    {
                        List<t_printer_kitchen_setDto> addunionkitcenmodelist = new List<t_printer_kitchen_setDto>();
                        List<t_area_typeunionDto> queryareatype = new List<t_area_typeunionDto>();

                        // Settings that share printtypeorder, areatype and unionproperty form one
                        // group, and each group is printed through a single representative
                        // setting.
                        var kitcarelist = modelunion.GroupBy(x => new
                        {
                            x.printtypeorder,
                            x.areatype,
                            x.unionproperty
                        }).Select(g => g.Key); //最终分组结果

                        if (kitcarelist != null)
                        {
                            foreach (var ruler in kitcarelist)
                            {
                                // The first setting of each group, in list order, becomes the
                                // representative; the other settings in the group only add their
                                // typeids to its alltypeid.
                                addunionkitcenmodelist.Add(modelunion.Where(p => p.printtypeorder == ruler.printtypeorder
                                && p.areatype == ruler.areatype && p.unionproperty == ruler.unionproperty).FirstOrDefault());


                            }

                            foreach (var ruler in addunionkitcenmodelist)
                            {
                                // alltypeid is built as "-" plus each member typeid followed by
                                // "-". For example, typeids 5 and 12 give "-5-12-", so checking
                                // for "-1-" does not match inside "12".
                                string alltypestring = "-";

                                var ruleritem = modelunion.Where(p => p.printtypeorder == ruler.printtypeorder
                                && p.areatype == ruler.areatype && p.unionproperty == ruler.unionproperty).ToList();

                                if (ruleritem != null)
                                {
                                    foreach (var rulersub in ruleritem)
                                    {
                                        alltypestring = alltypestring + rulersub.typeid + "-";
                                    }
                                }


                                // Writing alltypeid onto the representative is what lets the
                                // counting and printing passes below test membership with one
                                // Contains call.
                                ruler.alltypeid = alltypestring;
                            }
                        }

                        // 获取存在的typeid,类型不存在就不能重新进行类型重排序和打印
                        count = 0;
                        // count totals the labels for this set and is used as the total on
                        // per-unit labels; pcount totals the matched lines and is used as the
                        // total when printtypeorder is not 0.
                        int pcount = 0;
                        foreach (t_printer_kitchen_setDto modelpxheck in addunionkitcenmodelist)
                        {
                            // The outer test lets a group through when tableflag is "88888888",
                            // when the group's areatype is "0", or when they are equal.
                            if (tableflag == "88888888" || modelpxheck.areatype == "0" || tableflag == modelpxheck.areatype)
                            {
                                // With tableflag "88888888", only groups whose areatype is "0" (or
                                // also "88888888") pass; any other tableflag passes everything the
                                // outer test let through. The printing pass repeats this filter so
                                // that its labels match the totals.
                                if ((tableflag == "88888888" && modelpxheck.areatype == "0")
                                    || (tableflag == modelpxheck.areatype) || (tableflag != "88888888"))
                                {
                                    foreach (t_sale_detail_tmpDto detailitem in detaillist)
                                    {
                                        // A group with typeid "0" matches every line; otherwise a
                                        // line matches when its productid appears between dashes
                                        // in alltypeid.
                                        if (modelpxheck.typeid == "0" || (modelpxheck.alltypeid.Contains("-" + detailitem.productid + "-")))
                                        {
                                            // printtypeorder 0 means one label per unit of
                                            // quantity, so count grows by the quantity while
                                            // pcount grows by one per line. Only lines with
                                            // labelflag 1 are counted.
                                            if (modelpxheck.printtypeorder == 0)
                                            {
                                                if (detailitem.qty <= 1)
                                                {
                                                    if (detailitem.labelflag == 1)
                                                    {
                                                        count = count + 1;
                                                        pcount = pcount + 1;
                                                    }
                                                }
                                                else
                                                {
                                                    // For example, a line with qty 3 and labelflag 1
                                                    // adds 3 to count and 1 to pcount. The cast drops
                                                    // any fraction, so qty 2.5 adds 2.
                                                    for (int i = (int)detailitem.qty; i > 0; i--)
                                                    {
                                                        if (detailitem.labelflag == 1)
                                                        {
                                                            count = count + 1;

                                                        }
                                                    }

                                                    if (detailitem.labelflag == 1)
                                                    {
                                                        pcount = pcount + 1;
                                                    }

                                                }
                                            }
                                            else
                                            {
                                                // Any other printtypeorder means one label per line,
                                                // so both totals grow by one for each counted line.
                                                if (detailitem.labelflag == 1)
                                                {
                                                    count = count + 1;
                                                    pcount = pcount + 1;
                                                }
                                            }
                                        }
                                    }
                                }

                            }

                        }

                        // The printing pass walks the same groups with the same filters, so the
                        // labels it prints line up with the totals counted above.
                        foreach (t_printer_kitchen_setDto tequery in addunionkitcenmodelist)
                        {
                            Log4NetService.NotesToFile("获取存在的areatype:" + tequery.areatype + "桌子：" + tableflag);

                            if (tableflag == "88888888" || tequery.areatype == "0" || tableflag == tequery.areatype)
                            {
                                if ((tableflag == "88888888" && tequery.areatype == "0") || (tableflag == tequery.areatype)
                                    || tableflag != "88888888")
                                {
                                    foreach (t_sale_detail_tmpDto detail in detaillist)
                                    {
                                        Log4NetService.NotesToFile("打印标签方法开始：" + detail.productname + "桌子：" + tableflag + "areatype:"
                                            + tequery.areatype + "typeid" + tequery.typeid + "alltypeid" + tequery.alltypeid + "productid" + detail.typeid);

                                        if (detail.labelflag == 1 && (tequery.typeid == "0" || (tequery.alltypeid.Contains("-" + detail.productid + "-"))))
                                        {
                                            if (tequery.printtypeorder == 0)
                                            {
                                                if (detail.qty <= 1)
                                                {
                                                    // For example, with one passing group at
                                                    // printtypeorder 0 and lines A (qty 2) and B (qty
                                                    // 1), both with labelflag 1, count is 3. A gets
                                                    // "1#3" and "2#3", and B gets "3#3".
                                                    detail.slabelsortno = preorder.ToString() + "#" + count.ToString();

                                                    preorder = preorder + 1;

                                                    object[] paramlist = { salemasterLabel, detail.DeepClone() };
                                                    // Each call receives the label master and a
                                                    // DeepClone of the line, made after slabelsortno has
                                                    // been set for this label.
                                                    this.PrintAllTicketInfo(null, 14, tequery, null, paramlist, 0);
                                                }
                                                else
                                                {
                                                    // A line with quantity above 1 is printed once per
                                                    // unit, and each unit takes the next sequence
                                                    // number.
                                                    for (int i = (int)detail.qty; i > 0; i--)
                                                    {
                                                        detail.slabelsortno = preorder.ToString() + "#" + count.ToString();
                                                        // qty is set to 1 on the copy that is printed, so
                                                        // every printed label describes a single unit.
                                                        t_sale_detail_tmpDto unitdetail = detail.DeepClone();
                                                        unitdetail.qty = 1;
                                                        preorder = preorder + 1;

                                                        object[] paramlist = { salemasterLabel, unitdetail };
                                                        this.PrintAllTicketInfo(null, 14, tequery, null, paramlist, 0);
                                                    }

                                                }
                                            }
                                            else
                                            {
                                                // For printtypeorder other than 0, the total is
                                                // pcount. With the same lines A and B, they print as
                                                // "1#2" and "2#2".
                                                detail.slabelsortno = preorder.ToString() + "#" + pcount.ToString();
                                                preorder = preorder + 1;
                                                object[] paramlist = { salemasterLabel, detail.DeepClone() };
                                                this.PrintAllTicketInfo(null, 14, tequery, null, paramlist, 0);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }


                    // The unmerged set is handled second and matches lines by typeid instead of
                    // productid.
                    List<t_printer_kitchen_setDto> modelnounion = maintypeidmodellist.Where(o => o.unionproperty == 0).ToList();

                    if (modelnounion != null && modelnounion.Count() > 0)
                    {
                        List<t_printer_kitchen_setDto> addnounionkitcenmodelist = new List<t_printer_kitchen_setDto>();

                        // Grouping and choosing a representative work exactly as in the merged
                        // set, so alltypeid again gathers the typeids of every setting in a group.
                        var kitnounionlist = modelnounion.GroupBy(x => new
                        {
                            x.printtypeorder,
                            x.areatype,
                            x.unionproperty
                        }).Select(g => g.Key);

                        if (kitnounionlist != null)
                        {
                            foreach (var ruler in kitnounionlist)
                            {
                                addnounionkitcenmodelist.Add(modelnounion.Where(p => p.printtypeorder == ruler.printtypeorder
                                && p.areatype == ruler.areatype && p.unionproperty == ruler.unionproperty).FirstOrDefault());
                            }

                            foreach (var ruler in addnounionkitcenmodelist)
                            {
                                // The same dash-delimited alltypeid is built here, for example
                                // "-5-12-" for typeids 5 and 12.
                                string alltypestring = "-";

                                var ruleritem = modelnounion.Where(p => p.printtypeorder == ruler.printtypeorder
                                && p.areatype == ruler.areatype && p.unionproperty == ruler.unionproperty).ToList();

                                if (ruleritem != null)
                                {
                                    foreach (var rulersub in ruleritem)
                                    {
                                        alltypestring = alltypestring + rulersub.typeid + "-";
                                    }
                                }

                                ruler.alltypeid = alltypestring;
                            }
                        }

                        // 获取存在的typeid
                        count = 0;
                        // count and pcount are recounted for this set only, while preorder carries
                        // on. After three merged labels, the first unmerged label is numbered "4#"
                        // followed by this set's total.
                        int pcount = 0;

                        foreach (t_printer_kitchen_setDto modelpxheck in addnounionkitcenmodelist)
                        {

                            // This is the same area filter as in the merged set: with tableflag
                            // "88888888" only areatype "0" groups pass, and otherwise areatype "0"
                            // or a matching area passes.
                            if (tableflag == "88888888" || modelpxheck.areatype == "0" || tableflag == modelpxheck.areatype)
                            {
                                if ((tableflag == "88888888" && modelpxheck.areatype == "0")
                                    || (tableflag == modelpxheck.areatype) || (tableflag != "88888888"))
                                {
                                    foreach (t_sale_detail_tmpDto detailitem in detaillist)
                                    {
                                        // Here a line matches when its typeid appears between
                                        // dashes in alltypeid, or when the group's typeid is "0".
                                        if (modelpxheck.typeid == "0" || (modelpxheck.alltypeid.Contains("-" + detailitem.typeid + "-")))
                                        {
                                            if (modelpxheck.printtypeorder == 0)
                                            {
                                                if (detailitem.qty <= 1)
                                                {
                                                    if (detailitem.labelflag == 1)
                                                    {
                                                        count = count + 1;
                                                        pcount = pcount + 1;
                                                    }
                                                }
                                                else
                                                {
                                                    // As in the merged set, a line with labelflag 1 and
                                                    // qty n adds n to count and 1 to pcount when
                                                    // printtypeorder is 0.
                                                    for (int i = (int)detailitem.qty; i > 0; i--)
                                                    {
                                                        if (detailitem.labelflag == 1)
                                                        {
                                                            count = count + 1;

                                                        }
                                                    }
                                                    if (detailitem.labelflag == 1)
                                                    {
                                                        pcount = pcount + 1;
                                                    }

                                                }
                                            }
                                            else
                                            {
                                                if (detailitem.labelflag == 1)
                                                {
                                                    count = count + 1;
                                                    pcount = pcount + 1;
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }

                        // This printing pass mirrors the merged one; the numbering format and the
                        // per-unit splitting are the same.
                        foreach (t_printer_kitchen_setDto tequery in addnounionkitcenmodelist)//先建立No整合方式标签
                        {
                            Log4NetService.NotesToFile("获取存在的areatype:" + tequery.areatype + "桌子：" + tableflag);

                            if (tableflag == "88888888" || tequery.areatype == "0" || tableflag == tequery.areatype)
                            {
                                if ((tableflag == "88888888" && tequery.areatype == "0") || (tableflag == tequery.areatype)
                                    || (tableflag != "88888888"))
                                {
                                    foreach (t_sale_detail_tmpDto detail in detaillist)
                                    {
                                        Log4NetService.NotesToFile("打印标签方法开始：" + detail.productname + "桌子：" + tableflag + "areatype:"
                                                + tequery.areatype + "typeid" + tequery.typeid + "alltypeid" + tequery.alltypeid + "productid" + detail.typeid);

                                        // The line-matching test must stay the same as in the
                                        // counting pass above, or the printed sequence would not
                                        // reach the counted total.
                                        if (detail.labelflag == 1 && (tequery.typeid == "0" || (tequery.alltypeid.Contains("-" + detail.typeid + "-"))))
                                        {
                                            if (tequery.printtypeorder == 0)
                                            {
                                                if (detail.qty <= 1)
                                                {
                                                    // The total after "#" is this set's count, while the
                                                    // sequence before it continues from the merged set.
                                                    detail.slabelsortno = preorder.ToString() + "#" + count.ToString();
                                                    preorder = preorder + 1;

                                                    object[] paramlist = { salemasterLabel, detail.DeepClone() };
                                                    this.PrintAllTicketInfo(null, 14, tequery, null, paramlist, 0);
                                                }
                                                else
                                                {
                                                    // Each unit is printed separately with qty set to 1
                                                    // and its own sequence number.
                                                    for (int i = (int)detail.qty; i > 0; i--)
                                                    {
                                                        detail.slabelsortno = preorder.ToString() + "#" + count.ToString();
                                                        t_sale_detail_tmpDto unitdetail = detail.DeepClone();
                                                        unitdetail.qty = 1;
                                                        preorder = preorder + 1;


                                                        object[] paramlist = { salemasterLabel, unitdetail };
                                                        this.PrintAllTicketInfo(null, 14, tequery, null, paramlist, 0);
                                                    }

                                                }
                                            }
                                            else
                                            {
                                                // A line printed once, when printtypeorder is not 0,
                                                // takes this set's pcount as its total.
                                                detail.slabelsortno = preorder.ToString() + "#" + pcount.ToString();

                                                preorder = preorder + 1;

                                                object[] paramlist = { salemasterLabel, detail.DeepClone() };
                                                this.PrintAllTicketInfo(null, 14, tequery, null, paramlist, 0);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("打印标签异常:" + ex.ToString());
            }
        }
    }
}
