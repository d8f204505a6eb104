 /*
  * Reads and writes print-layout rows in t_config_prnitemset and print-model rows in
  * t_print_model, and marks sale detail rows as printed in t_sale_detail_tmp. Most queries are
  * limited to the current store id taken from CommBusiness. Each query is built as text: string
  * values pass through EscapeSql, and numbers are added with ToString. Some methods catch errors,
  * log them through Log4NetService and return null or nothing, while others let exceptions reach
  * the caller. InsertItemList replaces every row of one report name and then resets Var3 for the
  * store.
  */
 using Models.DtoModels;
using Models.PrintModels;
using SeviceLayer.DbService;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using System.Threading;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 打印机型业务
    /// </summary>
    public class PrnModelBusiness : IPrnModelBusiness
    {
        /// <summary>
        /// 转义SQL文本中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' SQL literal, e.g.
            // O'Neil becomes O''Neil. Null stays null, and C# concatenation turns it into empty
            // text, giving ReptName = ''.
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// 获取纸张宽度选项
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<string> GetPrnPageWidth()
        {
            // A new collection is built on every call, so one caller changing it does not affect
            // another.
            return new ObservableCollection<string>() { "80mm", "58mm", "76mm" };
        }
        /// <summary>
        /// Returns 1 only when three checks all pass: WechatTicketFlag is "1", the payment platform
        /// is Ali, and payList has a row with paycode "2214". Otherwise it returns -1. payList must
        /// be non-null once the first two checks pass, or FirstOrDefault throws.
        /// </summary>
        public int GetWechatTicketFlag(List<t_sale_paywayDto> payList)
        {
            if (CommBusiness.systemParam.WechatTicketFlag != "1")
            {
                return -1;
            }

            //微信支付不执行此方法
            if (CommBusiness.PaymentPlat != Models.PayModels.EnumPaymentPlatForm.Ali)
            {
                return -1;
            }

            //达拉支付只执行支付宝的
            if (payList.FirstOrDefault(e => e.paycode == "2214") == null)
            {
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// 获取结账打印设置
        /// </summary>
        /// <returns></returns>
        public List<PrnItemSet> GetPrnJZDItemList(string sRepName)
        {
            // Errors are logged and swallowed, so callers get null on failure and must check for
            // it.
            try
            {
                var sql = " SELECT * ";
                sql += "	FROM t_config_prnitemset ";
                sql += "	WHERE systemtype = '3' and  ReptName = '" + EscapeSql(sRepName) + "' and SSID * 1 = " + CommBusiness.systemParam.sid;
                return DbHelper.ExecuteList<PrnItemSet>(sql);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取结账打印设置" + ex.Message);
            }
            return null;
        }
        /// <summary>
        /// 模板同步更新
        /// </summary>
        public void InsertItemList(List<PrnItemSet> prnItemSets)
        {
            try
            {
                // The report name comes from the first item only. Every row with that ReptName is
                // deleted, with no ssid or systemtype filter. Items with other names are inserted,
                // but their old rows stay.
                var sReptName = "";
                if (prnItemSets != null && prnItemSets.Count() > 0)
                {
                    sReptName = prnItemSets[0].sRepName;
                    var sql = string.Format(@"DELETE  FROM t_config_prnitemset  WHERE ReptName = '{0}' ", EscapeSql(sReptName));
                    DbHelper.ExecuteSql(sql);

                }
                // A null list skips the delete above, then throws here; the catch logs it and
                // rethrows. An empty list deletes and inserts nothing.
                foreach (var item in prnItemSets)
                {
                    // Each row is its own insert, with item as the source for the @ placeholders,
                    // so its members must supply every listed name.
                    DbHelper.ExecuteScalar("INSERT INTO t_config_prnitemset (`ID`, `processno`, `ReptName`, `SeqNo`, `Content`, `FontArray`, `StyleArray`, `VarChar4`, `StateFlag`,  `position`, `width`, `height`, `systemtype`, `istoo`, `Datasource`, `Var3`, `isprint`, `repttype`,`ssid`) VALUES (@sID, @iProcessno, @sRepName, @iSeqNo, @sContent, @iFontArray, @iStyleArray, @iVarChar4, @iStateFlag, @position, @cvWidth, @cvHeight, @systemtype, @istoo, @Datasource, @Var3, @isprint, @repttype,@ssid)", item);
                }
                // Blocks the calling thread for 50 ms before the Var3 reset runs.
                System.Threading.Thread.Sleep(50);
                // Sets Var3 to 0 on every row of the current store with isprint = 0 and Var3 > 0.
                // This covers all report names, not only the one just inserted.
                var sForSql = string.Format(@"UPDATE t_config_prnitemset SET Var3 = 0 WHERE SSID = {0} and isprint = 0 and Var3 > 0", CommBusiness.systemParam.sid.ToString());
                DbHelper.ExecuteSql(sForSql);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("创建模板失败，获取点菜打印设置" + ex.Message);
                // Rethrowing keeps the stack trace and, unlike the getters, makes a failed sync
                // visible to the caller.
                throw;
            }
        }
        /// <summary>
        /// 获取点菜打印设置
        /// </summary>
        /// <returns></returns>
        public List<PrnItemSet> GetPrnCDDItemList(string sRepName)
        {
            try
            {
                var sql = " SELECT * ";
                sql += "	FROM t_config_prnitemset ";
                // Same query as GetPrnJZDItemList except for systemtype '2'. Failures again return
                // null.
                sql += "	WHERE systemtype = '2' and  ReptName = '" + EscapeSql(sRepName) + "' and SSID * 1 = " + CommBusiness.systemParam.sid;
                return DbHelper.ExecuteList<PrnItemSet>(sql);

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取点菜打印设置" + ex.Message);
            }
            return null;
        }
        /// <summary>
        /// 通过打印机类型获取打印排版
        /// </summary>
        /// <param name="iTmpRepType"></param>
        /// <returns></returns>
        public List<PrnItemSet> GetRepDBItemSetList(string sRepName, int iTmpRepType)
        {
            // There is no try/catch, so database errors reach the caller. Rows with area 99 are
            // left out. The SQL is the same as in GetRepDBItemSetListByArea.
            var lstItems = DbHelper.ExecuteList<PrnItemSet>("select * from t_config_prnitemset where ReptName = '" + EscapeSql(sRepName) + "' and repttype = " + iTmpRepType.ToString() + " and ssid = " + CommBusiness.systemParam.sid.ToString() + " and area != 99");
            return lstItems;
        }
        /// <summary>
        ///  //通过打印机类型、区域获取打印排版(旧版本,使用:1--打印机1,2--打印机2,3-both,删除原有语句重写)
        /// </summary>
        /// <param name="iTmpRepType"></param>
        /// <returns></returns>
        public List<PrnItemSet> GetRepAreaDBItemSetList(string sRepName, int iTmpRepType, int iTmpAreaSort)
        {
            // The final area <> 99 test only matters when iTmpAreaSort is 99. In that case both
            // tests conflict and the result is empty.
            var lstItems = DbHelper.ExecuteList<PrnItemSet>("select * from t_config_prnitemset where ReptName = '" + EscapeSql(sRepName) + "' and repttype = " + iTmpRepType.ToString() + " and area = " + iTmpAreaSort.ToString() + " and ssid = " + CommBusiness.systemParam.sid.ToString() + " and area <> 99");

            return lstItems;
        }
        /// <summary>
        /// 通过打印机类型获取打印排版,按区域打印
        /// </summary>
        /// <param name="iTmpRepType"></param>
        /// <returns></returns>
        public List<PrnItemSet> GetRepDBItemSetListByArea(string sRepName, int iTmpRepType)
        {
            // Same SQL text as GetRepDBItemSetList, so both return the same rows for the same
            // arguments.
            var lstItems = DbHelper.ExecuteList<PrnItemSet>("select * from t_config_prnitemset where ReptName = '" + EscapeSql(sRepName) + "' and repttype = " + iTmpRepType.ToString() + " and ssid = " + CommBusiness.systemParam.sid.ToString()+ " and area != 99");
            return lstItems;
        }
        /// <summary>
        ///  //通过打印机类型、区域获取打印排版
        /// </summary>
        /// <param name="iTmpRepType"></param>
        /// <returns></returns>
        public List<PrnItemSet> GetRepDBAreaItemSetList(string sRepName, int iTmpRepType, int iTmpAreaSort)
        {
            // Matches GetRepAreaDBItemSetList; != and <> mean the same here, so an area of 99
            // again yields nothing.
            var lstItems = DbHelper.ExecuteList<PrnItemSet>("select * from t_config_prnitemset where ReptName = '" + EscapeSql(sRepName) + "' and repttype = " + iTmpRepType.ToString() + " and area = " + iTmpAreaSort.ToString() + " and ssid = " + CommBusiness.systemParam.sid.ToString()+ " and area != 99");
            return lstItems;
        }
        /// <summary>
        /// 获取打印模板(读取是否未开通功能，需电脑使用否则无法打印)
        /// </summary>
        /// <returns></returns>
        public List<t_print_modelDto> GetAllPrintModel(int iTmpRepType)
        {
            // Takes the store id from CommBusiness.GetSID() rather than systemParam.sid like the
            // other queries.
            var ret = DbHelper.ExecuteList<t_print_modelDto>("select * from t_print_model where modeltype = " + iTmpRepType.ToString() + " and SSID = " + CommBusiness.GetSID().ToString());
            return ret;
        }
        /// <summary>
        /// 更新打印机型最后使用标记
        /// </summary>
        /// <param name="id"></param>
        public void UpdatePrintModelUseFlag(string id, int ireptype)
        {
            try
            {
                // Two statements go in one ExecuteSql call. The given ID gets '1' and every other
                // ID of the same modeltype gets '0', so the flag moves to the chosen model. There
                // is no SSID filter, so rows of all stores are changed.
                var sql = "update t_print_model  set LiseUseFlag = '1' where   ID = '" + EscapeSql(id) + "' and modeltype = " + ireptype.ToString() + " ";
                sql += " ;update t_print_model  set LiseUseFlag = '0' where   ID <> '" + EscapeSql(id) + "' and modeltype = " + ireptype.ToString() + " ";
                DbHelper.ExecuteSql(sql);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取点菜打印设置" + ex.Message);
            }
        }
        /// <summary>
        /// 更新点菜印打印状态  
        /// </summary>
        public void UpdateDetailPrnFlag(List<t_sale_detail_tmpDto> detaillist, int hasprnflage)
        {
            try
            {
                var where = "";
                // Flag 1 and the default case act alike and touch rows whose kind is not '任务'.
                // Flag 2 touches only '任务' rows, and flag 3 touches all rows. Each item adds one
                // UPDATE that matches its onlyid against autoid. For two items with flag 3, the
                // text holds two statements.
                switch (hasprnflage)
                {
                    case 1:

                        foreach (var item in detaillist)
                        {
                            where = where + " update t_sale_detail_tmp set prnflag = '1' where kind <> '任务' and autoid = " + item.onlyid + ";";
                        }
                        break;
                    case 2:
                        foreach (var item in detaillist)
                        {
                            where = where + " update t_sale_detail_tmp set prnflag = '1' where kind = '任务' and autoid = " + item.onlyid + ";";
                        }
                        break;
                    case 3:
                       
                        foreach (var item in detaillist)
                        {
                            where = where + " update t_sale_detail_tmp set prnflag = '1' where autoid = " + item.onlyid + ";";
                        }
                        break;
                    default:
                        foreach (var item in detaillist)
                        {
                            where = where + " update t_sale_detail_tmp set prnflag = '1' where kind <> '任务' and autoid = " + item.onlyid + ";";
                        }
                        break;
                }

                // All updates go to the database as one batch. With an empty list the text is
                // empty. Errors, including a null list, are logged and swallowed, so the caller is
                // not told.
                DbHelper.ExecuteSql(where);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("更新点菜印打印状态 " + ex.Message);
            }
        }
        /// <summary>
        /// 返回排队叫号，菜品明细
        /// </summary>
        /// <returns></returns>
        public List<t_sale_detail_tmpDto> GetDetailList(string saleid)
        {
            // Returns every detail row of the sale. There is no catch, so database errors reach
            // the caller.
            return DbHelper.ExecuteList<t_sale_detail_tmpDto>("select * from t_sale_detail_tmp where saleid = '" + EscapeSql(saleid) + "' ");
        }
    }
}
