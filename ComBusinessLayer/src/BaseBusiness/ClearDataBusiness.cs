/*
 * Holds the remotely ordered data-clearing request for the till and carries it out in the local
 * database. Update and SetClearAllTime fill shared static state: deleteAllFlag for a full wipe,
 * arrayObj for per-area delete requests, and ClearAllTime as the cutoff. The Get...Flag methods
 * read that state to decide what to clear, and DeleteSalesData, DeleteVipData and DeleteAllData do
 * the deleting. ResetClearFlag or ResetServerMachNofity drop the request afterwards; until then it
 * stays in force for the whole process.
 */
using AutoMapper;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.DBModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace ComBusinessLayer.BaseBusiness
{
    public static class ClearDataBusiness
    {
        /// <summary>
        /// Set by Update or SetClearAllTime; while it is true, every Get...Flag method answers
        /// true.
        /// </summary>
        public static bool deleteAllFlag = false;
        /// <summary>
        /// Cutoff for deletes, cached by GetClearAllTime; ResetClearFlag does not clear it.
        /// </summary>
        public static string ClearAllTime = null;
        public static IParamBusiness paramBusiness = new ParamBusiness();
        /// <summary>
        /// Per-area delete requests keyed by the Rabbit... constants; null means none are pending.
        /// </summary>
        private static Newtonsoft.Json.Linq.JObject arrayObj;
        /// <summary>
        /// 每次登录后调用下，压入数据
        /// </summary>
        /// <param name="obj"></param>
        public static void Update(Newtonsoft.Json.Linq.JObject obj)
        {
            // Only a clear_data operation changes deleteAllFlag; any other message keeps the value
            // from earlier calls.
            if (obj["OperationFlag"] != null && !string.IsNullOrWhiteSpace(obj["OperationFlag"].ToString()) && obj["OperationFlag"].ToString() == "clear_data")
            {
                // Any content other than delete_all sets the flag to false, which lets the
                // per-area requests below be read.
                deleteAllFlag = obj["OperationContent"].ToString().Equals("delete_all") ? true : false;
                Log4NetService.NotesToFile("本次全量清理数据：");//这个是全量删除，就是小sql在用的删除流程，正餐用户用的
            }
            if (!deleteAllFlag)
            {
                if (obj["JsonOperationContent"] != null && !string.IsNullOrWhiteSpace(obj["JsonOperationContent"].ToString()))
                {
                    // The content is turned into text and parsed again, giving a separate JObject;
                    // the cast throws if it is not a JSON object. When the content is absent, an
                    // earlier arrayObj is kept.
                    arrayObj = (JObject)JsonConvert.DeserializeObject(((JObject)obj["JsonOperationContent"]).ToString());
                }
            }
        }
        /// <summary>
        /// 设置清除全部信息时间
        /// </summary>
        /// <param name="clearallTime"></param>
        public static void SetClearAllTime(string clearallTime)//rabbit给调用
        {
            deleteAllFlag = true;
            // The time is stored as given and is only checked later, by FormatClearTime, when a
            // delete runs.
            ClearAllTime = clearallTime;
            Log4NetService.NotesToFile("rabbit通知删除时间：" + clearallTime);
        }
        /// <summary>
        /// 获取是否需要清理
        /// </summary>
        /// <returns></returns>
        public static bool GetClearFlag()
        {
            if (deleteAllFlag)
            {
                return deleteAllFlag;
            }
            // Any parsed request counts, even one without delete entries.
            if (arrayObj != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取销售数据是否需要清理
        /// </summary>
        /// <returns></returns>
        public static bool GetClearSalesDataFlag()
        {
            if (deleteAllFlag)
            {
                return true;
            }
            if (arrayObj != null && arrayObj[Constants.RabbitDelSaleDataFlag] != null)
            {
                // Only the exact value delete triggers clearing; other values are ignored.
                if (arrayObj[Constants.RabbitDelSaleDataFlag].ToString() == "delete")
                {
                    Log4NetService.NotesToFile("远程清除销售数据！");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取会员数据是否需要清理
        /// </summary>
        /// <returns></returns>
        public static bool GetClearVipDataFlag()
        {
            if (deleteAllFlag)
            {
                return true;
            }
            if (arrayObj != null && arrayObj[Constants.RabbitDelMemberDataFlag] != null)
            {
                if (arrayObj[Constants.RabbitDelMemberDataFlag].ToString() == "delete")
                {
                    Log4NetService.NotesToFile("远程清除会员数据！");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取数据表数据是否需要清理
        /// </summary>
        /// <returns></returns>
        public static bool GetClearTableDataFlag(string tablename)
        {
            if (deleteAllFlag)
            {
                return true;
            }
            // The pair holds the arrayObj key to check and a table name for the log; an unknown
            // table gives null, and so false unless a full wipe is pending.
            var index = GetClearIndex(tablename);
            if (index != null)
            {
                if (arrayObj != null && arrayObj[index[0]] != null)
                {
                    if (arrayObj[index[0]].ToString() == "delete")
                    {
                        Log4NetService.NotesToFile("远程清除" + index[1] + "表数据！");
                        return true;
                    }
                }
            }
            return false;
        }

        public static string[] GetClearIndex(string tablename)
        {
            switch (tablename)
            {
                // Several tables share RabbitClearDataFlag, so one delete entry under that key
                // clears all of them together.
                case Constants.T_BI_CASH_BARTER:
                    return new string[] { Constants.RabbitClearDataFlag, "换客积分" };
                case Constants.T_BI_CASH_COUPON_PRODUCT:
                    return new string[] { Constants.RabbitClearProductProCouponFlag, "商品被哪些优惠劵优惠" };
                case Constants.T_BI_CASH_PRODUCT_PRO:
                    return new string[] { Constants.RabbitClearProductProFlag, "商品附加属性" };
                case Constants.T_BI_CASH_PROMOTION_PRODUCT:
                    return new string[] { Constants.RabbitClearProductProPromotionFlag, "促销ID与商品ID关联表" };
                case Constants.T_BI_CASH_TAKE_OUT_PLATFORM:
                    return new string[] { Constants.RabbitClearDataFlag, "外卖平台" };
                case Constants.T_BI_CASH_UP_COUPON:
                    return new string[] { Constants.RabbitClearDataFlag, "上传优惠信息" };
                case Constants.T_BI_PARAMETER:
                    return new string[] { Constants.RabbitClearDataFlag, "系统参数表" };
                case Constants.T_BI_PRICECATEGORY:
                    return new string[] { Constants.RabbitClearDataFlag, "价格分类" };
                case Constants.T_BI_PRODUCT_PRICECATEGORY_REF:
                    return new string[] { Constants.RabbitClearDataFlag, "菜品与价格分类关联表" };
                case Constants.EMPLOYEE:
                    return new string[] { Constants.RabbitClearProductProDiscountFlag, "员工表" };
                case Constants.BANK_PROFIT:
                    return new string[] { Constants.RabbitClearCDIFlag, "银行优惠表" };
                default:
                    return null;
            }
        }

        /// <summary>
        ///重置清理标识 
        /// </summary>
        public static void ResetClearFlag()
        {
            // Clears both the per-area requests and the full-wipe flag, but ClearAllTime keeps its
            // value.
            arrayObj = null;
            deleteAllFlag = false;
        }
        public static void ResetServerMachNofity()
        {
            string sUrl = Constants.SERVER_URL + "api/notify/ServerMachNofity";
            try
            {
                // State is reset before the request is sent, so it stays reset even when the
                // request throws; only the log records the failure.
                ResetClearFlag();
                ClientSynBusiness.ZMHttpRequest(sUrl, new Dictionary<string, string>(), 0);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ResetServerMachNofity" + ex.Message);
            }
        }
        public static void DeleteSalesData()//清除销售数据
        {
            // Without a stored cutoff the current time is used, so every qualifying sale last
            // updated before now is affected.
            var time = GetClearAllTime();
            if (string.IsNullOrWhiteSpace(time))
            {
                time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            // Normalised to one invariant layout with milliseconds, so the SQL literal has the
            // same form whatever the machine culture; an unparsable time throws FormatException
            // here, before any SQL runs.
            time = FormatClearTime(time);
            // Payment history of open sales (state O or W) older than the cutoff is removed,
            // except entries still IN_PROGRESS in capture. Only if none of that history remains
            // are state O sales deleted, along with detail, barcode, discount, promotion,
            // account-history and takeout rows left without a parent sale. Takeout rows still
            // IN_PROGRESS are kept. {0} is the store ID and {2} the cutoff.
            string sqlstr = string.Format(@"
Select SaleId = sale_id,BatchNo=@batch_no FROM t_cashier_sale WHERE State in ('O','W') and last_upd_time <'{2}' and store_id = '{0}'
DELETE FROM t_bi_pay_flow_his WHERE pfh_id not in (SELECT pfh_id from  t_bi_pay_flow_capture where applicationStatus='IN_PROGRESS') 
and plu_fla in (SELECT plu_fla FROM t_cashier_sale  WHERE State in ('O','W') and  last_upd_time <'{2}' and store_id = '{0}') ;--2019-11-18
IF((select Count(plu_fla) from  t_bi_pay_flow_his where plu_fla in (SELECT plu_fla FROM t_cashier_sale  WHERE State in ('O','W') and  last_upd_time <'{2}' and store_id = '{0}') and store_id = '{0}' )=0)--本机上面的流水如果都是未完成状态就执行
BEGIN    
    DELETE FROM t_cashier_sale WHERE State in ('O') and  last_upd_time <'{2}' and store_id = '{0}';
    DELETE FROM t_cashier_sale_detail where sale_id not in(Select sale_id from t_cashier_sale) and store_id = '{0}';
    delete from t_cashier_sale_barcode where sale_id not in(Select sale_id from t_cashier_sale) and store_id = '{0}';
    delete FROM t_cashier_sale_discount where sale_id not in(Select sale_id from t_cashier_sale) and store_id = '{0}';
    delete FROM t_cashier_sales_promotion where sale_id not in(Select sale_id from t_cashier_sale) and store_id = '{0}';
    delete FROM t_euser_account_history where sale_id not in(Select sale_id from t_cashier_sale) and store_id = '{0}'; 
    delete FROM t_cashier_sale_takeout where sale_id not in(Select sale_id from t_cashier_sale) and sale_id not in ( SELECT sale_id from  t_cashier_sale_takeout where ecOrderStatus = 'IN_PROGRESS') and store_id = '{0}'; 
END", CommBusiness.GetSID(), Constants.RabbitDelSaleDataFlag, time);
            Log4NetService.NotesToFile("刪除銷售數據語句" + sqlstr);
            DbHelper.ExecuteSql(sqlstr);
            Log4NetService.NotesToFile("刪除銷售數據語句2" + time.ToString());
        }

        /// <summary>
        /// 清除会员数据
        /// </summary>
        public static void DeleteVipData()
        {
            var time = GetClearAllTime();
            if (string.IsNullOrWhiteSpace(time))
            {
                time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            time = FormatClearTime(time);
            // Removes this store's member, set-meal, table and type rows last updated before the
            // cutoff.
            DbHelper.ExecuteSql(string.Format(@"        
delete from t_bi_vip where last_upd_time<'{1}' and  store_id = '{0}';
delete from t_bi_vip_setmeal where last_upd_time<'{1}' and store_id = '{0}';
delete from t_bi_vip_table where last_upd_time<'{1}' and store_id = '{0}';
delete from t_bi_vip_type where last_upd_time<'{1}' and store_id = '{0}';
                "
                , CommBusiness.GetSID(), time));
            Log4NetService.NotesToFile("刪除會員數據語句2" + time.ToString());
        }

        private static string FormatClearTime(string time)
        {
            DateTime value;
            if (!DateTime.TryParse(time, out value))
            {
                throw new FormatException("清除时间格式无效：" + time);
            }
            return value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// 获取清除全部数据的时间
        /// </summary>
        /// <returns></returns>
        public static string GetClearAllTime()
        {
            // The ClearAllTime parameter is read only while no time is cached, and the result is
            // kept for later calls.
            if (string.IsNullOrWhiteSpace(ClearAllTime))
            {
                var Parameter = paramBusiness.GetParameter(CommBusiness.SID, Constants.ClearAllTime, "");
                if (Parameter != null)
                {
                    ClearAllTime = Parameter.value;
                }
            }
            // A missing value is returned as an empty string rather than null, and the delete
            // methods then fall back to the current time.
            ClearAllTime = string.IsNullOrWhiteSpace(ClearAllTime) ? "" : ClearAllTime;
            return ClearAllTime;
        }

        /// <summary>
        /// 清空数据库数据
        /// </summary>
        /// <returns></returns>
        public static bool DeleteAllData()
        {
            try
            {
                IUpLogBusiness uplogBusiness = new UpLogBusiness();
                // A backup is taken first; if it throws, nothing is deleted and the method returns
                // false.
                uplogBusiness.BackupDB();
                string strSQL = "";

                Assembly asm = Assembly.LoadFrom("Models.dll");//获得程序集的对象
                Type[] types = asm.GetTypes();//获得该程序集的所有类型
                foreach (var item in types)
                {
                    // Each Models.DBModels type with a REMOTE_DB_SYN property counts as a table
                    // named after the class. One DELETE for this store is added per type, and all
                    // of them go out as one batch.
                    if (item.Namespace == "Models.DBModels")
                    {
                        PropertyInfo methodInfo = item.GetProperties().FirstOrDefault(j => j.Name == "REMOTE_DB_SYN");//获取同步云端字段0或者1,1为同步，0为不同步存在这个字段为有表为需要清除
                        if (methodInfo != null)
                        {
                            strSQL += string.Format(@"DELETE FROM {0}  WHERE store_id = {1};", item.Name, CommBusiness.SID);
                        }           
                    }
                }
                Log4NetService.NotesToFile("执行全量本地删除：");
                int effectNum = DbHelper.DbContext.Execute(strSQL);
                Log4NetService.NotesToFile("执行全量本地删除store_id＝" + effectNum.ToString() + "成功条，受影响行数");

                // Returns true only when at least one row was deleted in total; zero rows and any
                // exception both give false.
                return effectNum>0;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("清除本地数据失败:" + ex.Message);
                return false;
            }
        }
    }
}
