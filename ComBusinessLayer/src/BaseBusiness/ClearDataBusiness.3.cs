/*
 * Holds the clear-data instructions pushed by the server as static state, and runs the local
 * deletes that follow from them. Update or SetClearAllTime set the state. The GetClear* methods
 * then answer whether each kind of data should be cleared, and DeleteSalesData and DeleteVipData
 * remove this machine's rows up to a cutoff time taken from GetClearAllTime. ResetServerMachNofity
 * clears the flags and tells the server, so the state lives until that reset.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 清除数据业务
    /// </summary>
    public static class ClearDataBusiness
    {
        /// <summary>
        /// 是否需要清楚全部
        /// </summary>
        public static bool deleteAllFlag = false;

        /// <summary>
        /// 清除全部时间
        /// </summary>
        public static string ClearAllTime = null;

        /// <summary>
        /// Used only by GetClearAllTime to read the stored cutoff time; it is public and static, so
        /// any caller can replace it process-wide.
        /// </summary>
        public static IParamBusiness paramBusiness = new ParamBusiness();

        /// <summary>
        /// 单个数据库操作json数据
        /// </summary>
        private static JObject deleteDataJson = null; 

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="obj"></param>
        public static void Update(JObject obj)
        {
            // The delete-all key is read first, and a true flag suppresses parsing of the
            // per-table detail below, so an old detail object can stay set but is never consulted
            // while the flag is true.
            if (obj[Constants.DeleteAllKoey] != null && !string.IsNullOrWhiteSpace(obj[Constants.DeleteAllKoey].ToString()))
            {
                // Only the exact lowercase text "true" sets the flag; "True", "1" or any other
                // non-blank value clears it.
                deleteAllFlag = obj[Constants.DeleteAllKoey].ToString().Equals("true") ? true : false;
                Log4NetService.NotesToFile("服务器发送删除全部数据标记：");
            }
            // 是否存在服务器推送出来需要清理的数据
            if (!deleteAllFlag && obj[Constants.DlataKoey] != null && !string.IsNullOrWhiteSpace(obj[Constants.DlataKoey].ToString()))
            {
                // The detail arrives as a JSON string nested under a content key and is parsed a
                // second time. If the outer value is not an object, the cast throws; if the
                // content key is missing, ToString on null throws. A blank detail leaves any
                // earlier detail object in place.
                deleteDataJson = (JObject)JsonConvert.DeserializeObject(((JObject)obj[Constants.DlataKoey])[Constants.JsonContentKoey].ToString());
            }
        }

        /// <summary>
        /// 设置全部删除标记
        /// </summary>
        /// <param name="clearallTime"></param>
        public static void SetClearAllTime(string clearallTime)
        {
            // Setting the flag here makes every GetClear* method return true until ResetClearFlag
            // runs.
            deleteAllFlag = true;
            // Cached so that GetClearAllTime skips the parameter lookup while this value is
            // non-blank.
            ClearAllTime = clearallTime;
            Log4NetService.NotesToFile("服务器推送的删除全部数据标记时间：" + clearallTime);
        }

        /// <summary>
        /// 获取清除标记
        /// 返回true：保留2层数据，员工和菜品
        /// 返回false：只有员工一层数据
        /// </summary>
        /// <returns></returns>
        public static bool GetClearFlag()
        {
            // 全部删除
            if (deleteAllFlag)
            {
                return true;
            }

            // 其他种情况
            if ((deleteDataJson != null))
            {
                // Any parsed detail object counts, even one whose flags are all false.
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取清除销售数据
        /// </summary>
        /// <returns></returns>
        public static bool GetClearSalesDataFlag()
        {
            // 全部删除
            if (deleteAllFlag)
            {
                return true;
            }

            // 只删除销售数据
            if ((deleteDataJson != null && deleteDataJson[Constants.SaleClear] != null && deleteDataJson[Constants.SaleClear].ToString() == "True"))
            {
                Log4NetService.NotesToFile("服务器推送的需要删除的数据为：相关销售数据已删除");
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取清除会员数据
        /// </summary>
        /// <returns></returns>
        public static bool GetClearVipDataFlag()
        {
            // 全部删除
            if (deleteAllFlag)
            {
                return true;
            }

            // 只删除会员数据
            if ((deleteDataJson != null && deleteDataJson[Constants.VipClear] != null && deleteDataJson[Constants.VipClear].ToString() == "True"))
            {
                Log4NetService.NotesToFile("服务器推送的需要删除的数据为：相关会员数据已删除");
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取清除租户设置单张表数据信息
        /// </summary>
        /// <param name="tablename"></param>
        /// <returns></returns>
        public static bool GetClearTableDataFlag(string tablename)
        {
            // 全部删除
            if (deleteAllFlag)
            {
                return true;
            }
            // 只删除单张表
            String[] m_tablename = ClearDataBusiness.GetClearIndex(tablename);
            // GetClearIndex returns key then display name. For "t_bi_staff", the detail must hold
            // StaffKoey as boolean true, and the log uses StaffName. Tables not in the map return
            // false unless delete-all is set.
            if (m_tablename != null && (deleteDataJson != null && deleteDataJson[m_tablename[0]] != null && deleteDataJson[m_tablename[0]].ToString() == "True"))
            {
                Log4NetService.NotesToFile("服务器推送的需要删除的数据为：相关" + m_tablename[1] + "数据已删除");
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取清理服务器接口标记
        /// </summary>
        /// <param name="tablename"></param>
        /// <returns></returns>
        public static string[] GetClearIndex(string tablename)
        {
            String[] ret = null;
            // Maps a local table name to the key used in the server's detail JSON and a name for
            // log text; any name not listed yields null.
            switch (tablename)
            {
                case "t_hd_paymode":
                    ret = new String[] { Constants.PayModeKoey, Constants.PayModeame };
                    break;
                case "t_hd_brand":
                    ret = new String[] { Constants.BrandKoey, Constants.BrandONamee };
                    break;
                case "t_bi_parameter":
                    ret = new String[] { Constants.ParameterKoey, Constants.ParameterName };
                    break;
                case "t_bi_assistset":
                    ret = new String[] { Constants.AssistsetKoey, Constants.AssistsetName };
                    break;
                case "t_bi_smallchange":
                    ret = new String[] { Constants.SmallChangeKoey, Constants.SmallChangeName };
                    break;
                case "t_bi_organize":
                    ret = new String[] { Constants.OrganizeKoey, Constants.OrganizeName };
                    break;
                case "t_bi_staff":
                    ret = new String[] { Constants.StaffKoey, Constants.StaffName };
                    break;
                case "t_bi_rolestore":
                    ret = new String[] { Constants.RolestoreKoey, Constants.RolestoreName };
                    break;
                case "t_hd_cr_ele_relateinfos":
                    ret = new String[] { Constants.ERisKoey, Constants.ERisName };
                    break;
                case "t_hd_hangkind":
                    ret = new String[] { Constants.HangKoey, Constants.HangName };
                    break;
                case "t_bi_membkind":
                    ret = new String[] { Constants.MembKoey, Constants.MembName };
                    break;
                case "t_hd_sale_lock":
                    ret = new String[] { Constants.LockKoey, Constants.LockName };
                    break;
                case "t_bi_product":
                    ret = new String[] { Constants.ProductKoey, Constants.ProductName };
                    break;
                case "t_bi_material_kind":
                    ret = new String[] { Constants.MaterialKindKoey, Constants.MaterialKindName };
                    break;
                default:
                    return null;
            }
            return ret;
        }

        /// <summary>
        /// 重置服务器的通知逻辑
        /// </summary>
        public static void ResetClearFlag()
        {
            // ClearAllTime is not cleared here, so a later delete still uses the last cutoff
            // unless SetClearAllTime replaces it.
            deleteDataJson = null;
            deleteAllFlag = false;
        }

        /// <summary>
        /// 重置服务器的通知逻辑
        /// </summary>
        public static void ResetServerMachNofity()
        {
            string url = Constants.SERVER_URL + Constants.ResetClearNotifyUrl;

            // The local flags are cleared before the request is sent, so they stay cleared even
            // when the request throws; that exception is only logged, with no retry.
            try
            {
                // 重置清理标记
                ClearDataBusiness.ResetClearFlag();
                ClientSynBusiness.ZMHttpRequest(url, new Dictionary<string, string>(), 0);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("重置清理机器逻辑异常Json:" + ex.Message);
            }

        }

        /// <summary>
        /// 删除销售数据
        /// </summary>
        public static void DeleteSalesData()
        {
            // Cutoff precedence is the pushed time, then the stored parameter, then the current
            // time.
            string DeleteSalesDataString = GetClearAllTime();

            // 默认为当前时间
            if (string.IsNullOrWhiteSpace(DeleteSalesDataString))
            {
                // This fallback uses a colon before the milliseconds, so it can differ in shape
                // from a cutoff that the server supplies.
                DeleteSalesDataString = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff");
            }

            // 使用机器编号 同时 小于等于指定时间内插入的销售数据才删除
            DbHelper.ExecuteSql(string.Format("delete from t_hd_sale where machine_code='{0}' and {1} <= '{2}'", EscapeSql(CommBusiness.GetSID()), Constants.RabbitDelSaleDataFlag, EscapeSql(DeleteSalesDataString)));

            Log4NetService.NotesToFile("删除销售数据,ClearAllTime:" + DeleteSalesDataString.ToString());
        }

        /// <summary>
        /// 删除会员数据
        /// </summary>
        public static void DeleteVipData()
        {
            // Same cutoff resolution as DeleteSalesData; the variable name is reused although
            // member rows are deleted.
            string DeleteSalesDataString = GetClearAllTime();

            // 默认为当前时间
            if (string.IsNullOrWhiteSpace(DeleteSalesDataString))
            {
                DeleteSalesDataString = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff");
            }

            // 使用机器编号 同时 小于等于指定时间内插入的会员数据才删除
            DbHelper.ExecuteSql(string.Format("delete from t_bi_member where machine_code='{0}' and create_time <= '{1}'", EscapeSql(CommBusiness.GetSID()), EscapeSql(DeleteSalesDataString)));

            Log4NetService.NotesToFile("删除会员数据,ClearAllTime:" + DeleteSalesDataString.ToString());
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(object value)
        {
            // Null becomes an empty string, and each single quote is doubled, so O'Brien becomes
            // O''Brien inside the quoted literal.
            string text = Convert.ToString(value);
            return text == null ? "" : text.Replace("'", "''");
        }

        /// <summary>
        /// 获取删除数据的时间点
        /// </summary>
        /// <returns></returns>
        public static string GetClearAllTime()
        {
            // A cached non-blank value wins, so the stored parameter is read only while nothing
            // has been cached.
            if (string.IsNullOrWhiteSpace(ClearAllTime))
            {
                // The parameter is looked up for CommBusiness.SID, while the delete queries filter
                // on CommBusiness.GetSID().
                t_bi_parameter clearTime = paramBusiness.GetParameter(CommBusiness.SID, Constants.ClearAllTime, "");

                if (clearTime != null)
                {
                    ClearAllTime = clearTime.value;
                }
            }

            // 把查询的时间为空的位置设置为为空字符串
            ClearAllTime = string.IsNullOrWhiteSpace(ClearAllTime) ? "" : ClearAllTime;

            return ClearAllTime;

        }
    }
}
