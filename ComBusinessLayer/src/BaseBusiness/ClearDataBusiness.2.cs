/*
 * Keeps process-wide state for server-pushed clear requests and carries out the deletions. Update
 * reads a pushed JSON object: deleteallflag "1" requests a full clear, and otherwise
 * specifydeleteinfo.deletetablename is parsed into per-category flags. The Get*Flag methods answer
 * from that state, with deleteAllFlag overriding everything, and GetClearIndex maps a local table
 * name to its flag key. DeleteSalesData and DeleteVipData remove rows created before the clear
 * cutoff, and ResetServerMachNofity clears the state and then notifies the server.
 */
using Models.DBModels;
using SeviceLayer.DbService;
using SeviceLayer;
using System.Windows;
using ComBusinessLayer.IBaseBusiness;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using ComBusinessLayer.WebApiBusiness;
using System.Collections.Generic;
using System;

namespace ComBusinessLayer.BaseBusiness
{
    public static class ClearDataBusiness
    {
        /// <summary>
        /// Keys are Constants flag names, and a value of "1" requests clearing that category; null
        /// means no specific request.
        /// </summary>
        private static JObject specDeleteObj;

        /// <summary>
        /// Set by Update or SetClearAllTime and cleared only by ResetClearFlag.
        /// </summary>
        public static bool deleteAllFlag = false;

        /// <summary>
        /// Cached cutoff time; GetClearAllTime loads it from the parameter table when blank.
        /// </summary>
        public static string ClearAllTime = null;

        public static IParamBusiness paramBusiness = new ParamBusiness();


        public static void Update(JObject obj)
        {

            if (obj["deleteallflag"] != null && !string.IsNullOrWhiteSpace(obj["deleteallflag"].ToString()))
            {
                // Any value other than "1" sets the flag false, which also lets the specific-table
                // branch below run in the same call.
                deleteAllFlag = obj["deleteallflag"].ToString().Equals("1") ? true : false;
                Log4NetService.NotesToFile("推送删除标志");
            }
            // Specific info counts only when no full clear is pending. Its deletetablename value
            // is itself a JSON string, hence the second deserialization. A push without this info
            // leaves any earlier specDeleteObj in place.
            if (false == deleteAllFlag && obj["specifydeleteinfo"] != null && !string.IsNullOrWhiteSpace(obj["specifydeleteinfo"].ToString()))
            {
                specDeleteObj = (JObject)JsonConvert.DeserializeObject(((JObject)obj["specifydeleteinfo"])["deletetablename"].ToString());
            }
        }

        public static void SetClearAllTime(string clearallTime)
        {
            // Setting a cutoff always implies a full clear.
            deleteAllFlag = true;
            ClearAllTime = clearallTime;
            Log4NetService.NotesToFile("清除时间：" + clearallTime);
        }

        public static bool GetClearFlag()
        {
            if (deleteAllFlag)
            {
                return true;
            }
            // Any parsed specific object counts, even if every flag in it is "0".
            if (specDeleteObj != null)
            {
                return true;
            }
            return false;
        }

        public static bool GetClearSalesDataFlag()
        {
            if (deleteAllFlag)
            {
                return true;
            }
            if (specDeleteObj != null && specDeleteObj[Constants.RabbitDelSaleDataFlag] != null && ((JObject)specDeleteObj)[Constants.RabbitDelSaleDataFlag].ToString() == "1")
            {
                Log4NetService.NotesToFile("推送清除销售流水数据标志");
                return true;
            }
            return false;
        }

        public static bool GetClearVipDataFlag()
        {
            if (deleteAllFlag)
            {
                return true;
            }
            if (specDeleteObj != null && specDeleteObj[Constants.RabbitDelVipDataFlag] != null && ((JObject)specDeleteObj)[Constants.RabbitDelVipDataFlag].ToString() == "1")
            {
                Log4NetService.NotesToFile("推送清除会员流水数据标志");
                return true;
            }
            return false;
        }

        public static bool GetClearTableDataFlag(string tablename)
        {
            if (deleteAllFlag)
            {
                return true;
            }
            // Example: "t_bi_stock" maps to RabbitDelProductFlag, so one product flag set to "1"
            // clears every product-related table; an unknown table gives null and returns false.
            string[] strArr = GetClearIndex(tablename);
            if (strArr != null && specDeleteObj != null && specDeleteObj[strArr[0]] != null && ((JObject)specDeleteObj)[strArr[0]].ToString() == "1")
            {
                Log4NetService.NotesToFile("推送清除" + strArr[1] + "标志");
                return true;
            }
            return false;
        }


        /// <summary>
        /// Returns the flag key first and a label used only in the log message second.
        /// </summary>
        public static string[] GetClearIndex(string tablename)
        {
            switch (tablename)
            {
                case "t_bi_receipt":
                    //t_bi_receipt 销售流水
                    return new string[] { Constants.RabbitDelSaleDataFlag, "销售流水" };
                case "t_bi_movements":
                    //t_bi_movements 商品进销存
                    return new string[] { Constants.RabbitDelProductFlag, "商品进销存" };
                case "t_bi_move_detailinfos":
                    //t_bi_move_detailinfos 商品进销存-明细
                    return new string[] { Constants.RabbitDelProductFlag, "商品进销存-明细" };
                case "t_bi_parameter":
                    //t_bi_parameter 系统参数
                    return new string[] { Constants.RabbitDelParamsFlag, "系统参数" };
                case "t_bi_stock":
                    //t_bi_stock 库存
                    return new string[] { Constants.RabbitDelProductFlag, "库存" };
                case "t_bi_product":
                    //t_bi_product 商品
                    return new string[] { Constants.RabbitDelProductFlag, "商品" };
                case "t_bi_bar_code":
                    //t_bi_bar_code 商品条码
                    return new string[] { Constants.RabbitDelProductFlag, "商品条码" };
                case "t_bi_product_file":
                    //t_bi_product_file 商品展示图片
                    return new string[] { Constants.RabbitDelProductFlag, "商品展示图片" };
                case "t_bi_category_product":
                    //t_bi_category_product 商品分类关联
                    return new string[] { Constants.RabbitDelProductFlag, "商品分类关联" };
                case "t_bi_category":
                    //t_bi_category 商品分类信息
                    return new string[] { Constants.RabbitDelProductFlag, "商品分类" };
                case "t_bi_vip":
                    //t_bi_vip 会员
                    return new string[] { Constants.RabbitDelVipDataFlag, "会员" };
                default:
                    return null;
            }

        }

        public static void ResetClearFlag()
        {
            // Only the two flags are cleared; the cached ClearAllTime keeps its value.
            specDeleteObj = null;
            deleteAllFlag = false;
        }

        public static void ResetServerMachNofity()
        {
            string request_str = Constants.SERVER_URL + "/resetservermachnofity";
            try
            {
                // Local flags are cleared before the request, so they stay cleared even if the
                // request throws; such errors are only logged.
                ResetClearFlag();
                ClientSynBusiness.ZMHttpRequest(request_str, new Dictionary<string, string>(), 0);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("重置服务端标志报错：" + ex.Message);
            }
        }

        public static void DeleteSalesData()
        {
            // With no stored cutoff the current time is used, so every earlier row qualifies.
            // createtime is compared as text, so it must use the same yyyy-MM-dd HH:mm:ss layout
            // to order correctly.
            string clearAlltime = GetClearAllTime();
            if (string.IsNullOrWhiteSpace(clearAlltime))
            {
                clearAlltime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            // Receipts still referenced by t_bi_movements rows whose source equals
            // RabbitDelSaleDataFlag are kept; only this register's sid is affected.
            DbHelper.ExecuteSql(string.Format("DELETE FROM t_bi_receipt WHERE createtime<'{2}' and  sid = '{0}' and receiptno not in (SELECT receiptno FROM t_bi_movements WHERE sid = '{0}' and source = '{1}')", SqlText(CommBusiness.GetSID()), SqlText(Constants.RabbitDelSaleDataFlag), SqlText(clearAlltime)));
            Log4NetService.NotesToFile("清除销售流水数据的时间：" + clearAlltime.ToString());
        }

        public static void DeleteVipData()
        {
            string clearAlltime = GetClearAllTime();
            if (string.IsNullOrWhiteSpace(clearAlltime))
            {
                clearAlltime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            // Only member rows for this register's sid created before the cutoff are removed.
            DbHelper.ExecuteSql(string.Format("DELETE FROM t_bi_vip WHERE sid = '{0}' and createtime<'{1}'", SqlText(CommBusiness.GetSID()), SqlText(clearAlltime)));
            Log4NetService.NotesToFile("清除会员数据的时间：" + clearAlltime.ToString());
        }

        private static string SqlText(object value)
        {
            string text = Convert.ToString(value);
            // Doubling single quotes keeps each value inside its quoted SQL literal, for example
            // a'b becomes a''b.
            return text == null ? "" : text.Replace("'", "''");
        }

        public static string GetClearAllTime()
        {
            if (string.IsNullOrWhiteSpace(ClearAllTime))
            {
                // The cutoff is read from the parameter table under Constants.ClearAllTime and
                // then cached for later calls.
                t_bi_parameter time = paramBusiness.GetParameter(CommBusiness.SID, Constants.ClearAllTime, "");
                if (time != null)
                {
                    ClearAllTime = time.value;
                }
            }
            // A null value is turned into an empty string, so callers always get a non-null
            // result.
            ClearAllTime = string.IsNullOrWhiteSpace(ClearAllTime) ? "" : ClearAllTime;
            return ClearAllTime;
        }
    }
}
