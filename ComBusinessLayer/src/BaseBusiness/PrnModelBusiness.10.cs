/*
 * Builds receipt rows from a sale's lines and sends them to the printer, and starts kitchen ticket
 * printing without waiting for it. Print_Cashier works on a deep copy of the lines, merges them
 * into summed rows, orders each combid group by descending combflag, drops rows with nothing left
 * to submit or with an excluded cooking note, and passes the result to DoPrint.
 * PrintKitchenTicketNo starts PrintAllTicketInfo on a task pool thread and returns at once, so its
 * returned result never reflects how the printing went.
 */
using Models.DtoModels;
using Models.PrintModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ComBusinessLayer.IBaseBusiness;


namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 打印模块实现
    /// </summary>
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        #region 公共方法

        /// <summary>
        /// 打印收银小票
        /// </summary>
        /// <param name="t_sale_mainDto">销售主信息表</param>
        /// <param name="tmpList">销售详情集合</param>
        /// <param name="tmpList65">65模式的销售详情集合</param>
        /// <param name="printJsons">打印参数</param>
        /// <param name="t_open_sheet">开钱箱标记</param>
        /// <param name="isBill">是否账单</param>
        /// <returns>打印结果：状态</returns>
        public BusinessResult Print_Cashier(t_sale_mainDto t_sale_mainDto, List<t_sale_detail_tmpDto> tmpList, List<t_sale_detail_tmpDto> tmpList65, object[] printJsons, bool t_open_sheet, bool isBill = false)
        {
            // One result object is returned on both the success and the exception path; only the
            // catch block writes to it here.
            BusinessResult result = new BusinessResult();

            try
            {
                // A Star printer is recognised when the sale's machineip text contains the name of
                // PrinterType.STAR. In that case the 65-mode list is used instead of tmpList.
                bool isStarPrn = false;
                //判断是否是星瀚机
                if (t_sale_mainDto.machineip.Contains(PrinterType.STAR.ToString()))
                { isStarPrn = true; }

                // Null lists become empty lists, so the cloning and LINQ steps below produce an
                // empty receipt instead of throwing.
                if (tmpList == null) { tmpList = new List<t_sale_detail_tmpDto>(); }

                if (tmpList65 == null) { tmpList65 = new List<t_sale_detail_tmpDto>(); }

                #region 数据组合

                //星瀚机时使用65模式的数据
                List<t_sale_detail_tmpDto> tmpListclone = CloneHelper.DeepClone(tmpList);
                // The grouping below builds new row objects from a deep copy, so the caller's
                // detail lists are never changed. Example: ordinary dish P1 in set C appears
                // twice, with qty 1 and subqty 0, then qty 2 and subqty 1. It merges into one row
                // with qty 3 and subqty 1. Text fields take the Min across the group, which is the
                // ordinal-smallest value. Market-price rows are then keyed by name plus cooking
                // note, and their productid is replaced by the name.
                if (isStarPrn) { tmpListclone = CloneHelper.DeepClone(tmpList65); }

                //组合后的新的数据源
                List<t_sale_detail_tmpDto> tmpListCollection = new List<t_sale_detail_tmpDto>();

                //步骤1）先过滤出其他菜 （λ表达式）
                List<t_sale_detail_tmpDto> tmpListOthers = tmpListclone.Where(d => d.productid != Constants.TempProductID).ToList();

                //步骤2）按照套餐+菜品【comballproductid，productid】进行分组
                var groupOthers = tmpListOthers.GroupBy(d => new { d.comballproductid, d.productid });

                //步骤3）数据累加重新组合【重新构造集合数据】
                foreach (var grouping in groupOthers)
                {
                    //构造一行新的数据
                    t_sale_detail_tmpDto t_detail_tmp = new t_sale_detail_tmpDto
                    {
                        comballproductid = grouping.Key.comballproductid,
                        productid = grouping.Key.productid,
                        combid = grouping.Min(d => d.combid),
                        rrprice = grouping.Min(d => d.rrprice),
                        sellprice = grouping.Min(d => d.sellprice),
                        productname = grouping.Min(d => d.productname),
                        specname = grouping.Min(d => d.specname),
                        unit = grouping.Min(d => d.unit),
                        cooktext = grouping.Min(d => d.cooktext),
                        qty = grouping.Sum(d => d.qty),
                        subqty = grouping.Sum(d => d.subqty), //提交数量
                        combflag = grouping.Min(d => d.combflag),
                        rramt = grouping.Sum(d => d.rramt),
                        typename = grouping.Min(d => d.typename),
                    };

                    //一行新的数据放入新的集合
                    tmpListCollection.Add(t_detail_tmp);
                }

                //步骤1）先过滤出时价菜 （λ表达式）
                List<t_sale_detail_tmpDto> tmpListBI = tmpListclone.Where(d => d.productid == Constants.TempProductID).ToList();

                //步骤2）按照菜品+做法【productname，cooktext】进行分组
                var groupBI = tmpListBI.GroupBy(d => new { d.productname, d.cooktext });

                //步骤3）数据累加重新组合【重新构造集合数据】
                foreach (var grouping in groupBI)
                {
                    //构造一行新的数据
                    t_sale_detail_tmpDto t_detail_tmp = new t_sale_detail_tmpDto
                    {
                        productid = grouping.Key.productname, //菜品ID显示为菜品名称
                        cooktext = grouping.Key.cooktext,
                        discount = grouping.Min(d => d.discount), //min是为了兼容加菜的折扣和数量
                        rrprice = grouping.Min(d => d.rrprice),
                        sellprice = grouping.Min(d => d.sellprice),
                        productname = grouping.Min(d => d.productname),
                        specname = grouping.Min(d => d.specname),
                        unit = grouping.Min(d => d.unit),
                        qty = grouping.Sum(d => d.qty),
                        subqty = grouping.Sum(d => d.subqty), //提交数量
                        combflag = grouping.Min(d => d.combflag),
                        combid = grouping.Min(d => d.combid),
                        rramt = grouping.Sum(d => d.rramt),
                        typename = grouping.Min(d => d.typename),
                    };

                    //一行新的数据放入新的集合
                    tmpListCollection.Add(t_detail_tmp);
                }

                #endregion

                #region 组合排序规则

                //1、先按照套餐ID分组 2、每个分组里面按照主菜在最前，子菜在最后（combflag倒序）
                var groupCombID = tmpListCollection.GroupBy(i => i.combid).Select(g => g.OrderByDescending(i => i.combflag));

                //展开出一个数据集，只保留未提交完的菜
                tmpListCollection = groupCombID.SelectMany(sortedGroup => sortedGroup).Where(c => c.qty > c.subqty).ToList();

                // The grouping is rebuilt on the filtered list. The earlier query still points at
                // the unfiltered list, and it is deferred, so enumerating it again would bring
                // back fully submitted rows. Example: a row with qty 2 and subqty 2 is gone after
                // the filter and must not reappear here. GroupBy keeps each combid in order of
                // first appearance, and OrderByDescending is stable, so rows with equal combflag
                // keep their merged order.
                groupCombID = tmpListCollection.GroupBy(i => i.combid).Select(g => g.OrderByDescending(i => i.combflag));

                //展开出一个数据集
                tmpListCollection = groupCombID.SelectMany(sortedGroup => sortedGroup).ToList();

                #endregion

                #region 退菜退套操作

                //过滤带有不需打印做法的菜
                tmpListCollection = groupCombID.SelectMany(sortedGroup => (from c in sortedGroup
                                                                           where c.cooktext.Contains(Constants.DaoCai) == false
                                                                               && c.cooktext.Contains(Constants.ZouFan) == false
                                                                               && c.cooktext.Contains(Constants.DaoZi) == false
                                                                               && c.cooktext.Contains(Constants.Buchu) == false
                                                                           select c)).ToList();
                #endregion

                #region 直接逐号打印

                // Only rows that still have unsubmitted quantity and carry none of the four
                // excluded cooking-note markers reach DoPrint, and they arrive in the
                // combid/combflag order built above.
                DoPrint(false, t_sale_mainDto, tmpListCollection, printJsons);

                #endregion
            }
            catch (Exception ex)
            {
                // Failures are reported through Message as the full exception text, including the
                // stack trace; nothing is rethrown to the caller.
                result.Message += ex.ToString();

                return result;
            }
            // On success the result is returned exactly as it was constructed.
            return result;
        }

        /// <summary>
        /// 打印厨房单（后台执行）
        /// </summary>
        /// <param name="ticketno">单号</param>
        /// <param name="orderkind">订单类型</param>
        /// <param name="printer_3_code">厨打设置</param>
        /// <param name="t_sale_detailDtoList">厨打信息集合</param>
        /// <param name="goodArray">菜品信息</param>
        /// <param name="userid">用户ID</param>
        /// <returns></returns>
        public BusinessResult PrintKitchenTicketNo(string ticketno, int orderkind, t_printer_kitchen_setDto printer_3_code, List<PrnTicketInfo> t_sale_detailDtoList, object[] goodArray, int userid)
        {
            // This result is returned before the background print runs, so the caller cannot learn
            // from it whether printing succeeded.
            BusinessResult resNo = new BusinessResult();
            // The task is started and never awaited. The lambda holds references to the arguments,
            // so the lists and arrays passed in are read later on another thread.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Any failure, whether an unsuccessful result or an exception, goes only to
                    // the log file. Catching here also keeps exceptions from escaping the
                    // unobserved task.
                    var res = PrintAllTicketInfo(ticketno, orderkind, printer_3_code, t_sale_detailDtoList, goodArray, userid);
                    if (!res.Success)
                    {
                        Log4NetService.NotesToFile("厨打信息：" + res.Message);
                    }
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("强制厨打异常" + ex.ToString());
                }
            });
            return resNo;
        }

        #endregion
    }
}
