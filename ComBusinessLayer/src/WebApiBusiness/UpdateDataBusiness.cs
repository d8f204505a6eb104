/*
 * Downloads store tables from the server one page at a time, stores the rows in the local SQLite
 * database, checks whether the server can be reached, and reads the server's clock. TableDown
 * builds and sends the page request. CheckTableDown turns the raw JSON reply into a typed list.
 * ReplaceData writes such a list in batches of REPLACE statements. UpdateALL uses ReplaceData to
 * fill a copy of a table, then swaps the copy's rows into the real table. The two Rabbit getters
 * return stored parameter values through a shared ParamBusiness instance.
 */
using AutoMapper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Dapper;
using Models.ClientModels;
using Models.DBModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;

namespace ComBusinessLayer.WebApiBusiness
{
    public class UpdateDataBusiness : IUpdateDataBusiness
    {
        /// <summary>
        /// Created once per instance and used by both parameter getters below; both read with 0 as
        /// the first argument, so each returns the value of that key's row.
        /// </summary>
        IParamBusiness paramBusiness = new ParamBusiness();

        /// <summary>
        /// 获取推送服务器状态
        /// </summary>
        /// <returns></returns>
        public string GetRabbitServerStatusFlag()
        {
            t_bi_parameter paramStatus = paramBusiness.GetParameter(0, Constants.RabbitServerStatusFlag);

            return paramStatus.value;
        }

        /// <summary>
        /// 获取最新接收数据时间
        /// </summary>
        /// <returns></returns>
        public string GetRabbitReceiveDate()
        {
            t_bi_parameter paramStatus = paramBusiness.GetParameter(0, Constants.RabbitReceiveDate);

            return paramStatus.value;
        }

        /// <summary>
        /// 检查当前表下载数据并转换成列表形式
        /// </summary>
        /// <param name="increment">增量更新时，服务器端只会返回某时间点后的增量数据</param>
        /// <param name="tablename">表名</param>
        /// <param name="page">页码</param>
        /// <returns></returns>
        public List<T> CheckTableDown<T>(bool increment, string tablename,int page = 1)
        {
            // Starts as an empty list, so an empty list is returned when the reply has no pageItem
            // or when an exception is caught. Null is returned only when the reply is blank or not
            // a success, which lets callers tell a failed request from a page with no rows.
            List<T> data = new List<T>();
            try
            {
                string results = TableDown(tablename, increment, page);
                if (!string.IsNullOrWhiteSpace(results))
                {
                    JObject objResult = (JObject)JsonConvert.DeserializeObject(results, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(objResult))
                    {
                        // A missing or blank pageItem is treated as a successful page with zero
                        // rows rather than as an error.
                        string _listData = (objResult["pageItem"] == null ? "" : objResult["pageItem"].ToString());
                        if (!string.IsNullOrWhiteSpace(_listData))
                        {
                            // Deserializes straight into T, so JSON property names must match T's
                            // property names; ReplaceData later relies on those same names
                            // matching the table's columns.
                            data = JsonConvert.DeserializeObject<List<T>>(_listData).ToList<T>();
                            if (data != null)
                            {
                                Log4NetService.NotesToFile(tablename + "__接收数据数量：" + data.Count.ToString());
                            }
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile("接收数据处理异常：" + objResult.ToString());
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("检查当前表数据 异常：" + ex.ToString());
            }

            return data;
        }
        public bool UpdateALL<T>(string table, List<T> updateList)
        {
            // The working copy is named after the target, so rows for c_goods are staged in
            // c_goods_temp.
            string tableTemp = table + "_temp";
            //清空临时表
            if (DbHelper.DbContext.TableExist(tableTemp))
            {
                DbHelper.DbContext.Execute(string.Format(@"DROP TABLE {0}", tableTemp), null);
            }
            //复制持久表结构到临时表
            if (DbHelper.DbContext.ExecuteBool(string.Format(@"CREATE TABLE {0} AS SELECT * FROM {1} WHERE 1=0", tableTemp, table), null))
            {
                //批量更新数据到临时表
                if (ReplaceData(tableTemp, "", updateList))
                {
                    DbHelper.DbContext.BeginTransaction();
                    //清空持久表数据
                    if (DbHelper.DbContext.ExecuteBool(string.Format(@"DELETE FROM {0}", table), null))
                    {
                        //将临时表数据倒入持久表
                        if (DbHelper.DbContext.ExecuteBool(string.Format(@"INSERT INTO {0} SELECT * FROM {1}", table, tableTemp), null))
                        {
                            DbHelper.DbContext.CommitTransaction();
                            //删除临时表
                            DbHelper.DbContext.ExecuteBool(string.Format(@"DROP TABLE {0}", tableTemp), null);
                            return true;
                        }
                    }
                    DbHelper.DbContext.RollbackTransaction();
                }
            }
            return false;
        }

        /// <summary>
        /// 增量更新数据
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="incrementUpdate"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public static string TableDown(string tablename, bool incrementUpdate, int page = 1)
        {
            string results = "";

            try
            {
                string _timestamp = "";
                // When incrementUpdate is false, update_code is sent empty, so the server receives
                // no time point.
                if (incrementUpdate)
                {
                   
                    // These three tables always send an empty update_code, even in increment mode,
                    // so their full contents are requested again each time.
                    if (tablename == "c_goods" || tablename == "s_seatrunning" || tablename == "c_meal")
                    {
                        _timestamp = "";
                    }
                    else
                    {
                        // Every other table in increment mode sends the last request time as
                        // update_code.
                        _timestamp = CommBusiness.GetLastRequestTime();
                    }
                }

                Dictionary<string, string> map = new Dictionary<string, string>();
                map.Add("tablename", tablename);
                map.Add("timestamp", "0");//7.23版本之后都是全量更新 update_code  记录为0
                map.Add("page", page.ToString());
                //因为c_goods数据量较大且会有新增数据产生  所以不记录update_code 使用1=1 重新获取一次
                map.Add("update_code", _timestamp);
                string url = Constants.SERVER_URL + "SeldaDexFood/c_Table/getTableDownCount";
                var _url = "";
                try
                {
                    _url = url.Substring(0, url.IndexOf('/', 8) + 1);
                }
                catch { }

                if (string.IsNullOrWhiteSpace(_timestamp))
                {
                    Log4NetService.NotesToFile($"获取门店数据开始，服务器：{_url},当前获取表：{tablename}");
                }
                else
                {
                    Log4NetService.NotesToFile($"获取门店数据开始，服务器：{_url},当前获取表：{tablename}，获取时间；{_timestamp}");
                }
                // Any exception here or above is logged and an empty string is returned, which
                // CheckTableDown reports as null.
                results = ClientSynBusiness.ZMHttpRequest(url, map, Constants.UpdateDataTimeOut);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(tablename + "更新表接收异常" + ex.Message);
            }

            return results;
        }

        /// <summary>
        /// 根据返回数据更新对应表
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="data"></param>
        /// <param name="listData"></param>
        public bool ReplaceData<T>(string tablename, string data, List<T> listData = null)
        {
            // Reads at most one row only to learn the table's column names. Properties of T that
            // have no matching column are skipped when the insert is built.
            string sql = string.Format("SELECT * FROM {0} LIMIT 0, 1", tablename);
            DataTable DT = DbHelper.DbContext.QueryDataTable(sql, null);
            // A result with no columns stops the update and returns false before any row is
            // written.
            if (DT == null || DT.Columns.Count <= 0)
            {
                Log4NetService.NotesToFile("更新" + tablename + "表失败," + "无该表中数据");
                return false;
            }

            if (listData == null)
            {
                listData = JsonConvert.DeserializeObject<List<T>>(data);
            }
            // An empty list counts as success with nothing written, which is why UpdateALL still
            // goes on to empty the real table.
            if (listData == null || listData.Count <= 0)
            {
                return true;
            }
            // The row count is split into batches of up to 5000 rows, plus one more batch. For
            // 12000 rows that gives 3 batches: rows 0–4999, 5000–9999 and 10000–11999. For exactly
            // 10000 rows the third batch is empty; its loop breaks at once, the field list stays
            // blank, and no statement runs for it.
            int nPage = listData.Count / 5000 + 1;//分批次处理 5000条一次新增
            PropertyInfo[] pInfo = typeof(T).GetProperties();
            for (int i = 0; i < nPage; i++)
            {
                string _params = "";
                string _fieldsname = "";
                string _valuesname = "";                
                List<SQLiteParameter[]> parameters = new List<SQLiteParameter[]>();

                // The upper bound can pass the end of the list, so the check inside stops at the
                // last row.
                for (int j = i * 5000; j < (i + 1) * 5000; j++)
                {
                    if (j >= listData.Count)
                    {
                        break;
                    }
                    List<SQLiteParameter> lParameters = new List<SQLiteParameter>();
                    foreach (PropertyInfo item in pInfo)
                    {
                        string itemName = item.Name;
                        if (DT.Columns.Contains(itemName))//与表结构中字段一致时提取数据
                        {                             
                            object objValue = item.GetValue(listData[j], null);
                            // The column and placeholder lists are built only from the first row
                            // of each batch. Every row has the same type T and checks against the
                            // same columns, so each later row produces parameters with the same
                            // names in the same order.
                            if (j == i * 5000)
                            {
                                _fieldsname += (_fieldsname.Length == 0 ? "" : ",") + itemName;
                                _valuesname += (_valuesname.Length == 0 ? "@" : ",@") + itemName;
                            }
                            lParameters.Add(new SQLiteParameter
                            {
                                ParameterName = "@" + itemName,
                                Value = objValue == null ? DBNull.Value : objValue
                            });
                        }
                    }
                   
                    if (lParameters.Count > 0)
                    {
                        SQLiteParameter[] parametersSQL = lParameters.ToArray();
                        // A row whose properties match no column adds no parameter set.
                        parameters.Add(parametersSQL);
                    }
                }

                if (!string.IsNullOrWhiteSpace(_fieldsname))
                {
                    // One statement is run per batch, with one parameter array per row. SQLite's
                    // REPLACE deletes any existing row that conflicts on a unique key before
                    // inserting the new one.
                    _params = string.Format("REPLACE INTO {0} ({1}) VALUES ({2})", tablename, _fieldsname, _valuesname);
                    var countP = DbHelper.DbContext.ExecuteBool(_params, parameters);
                    if (!countP)
                    {
                        // A failed batch returns false at once; batches already written stay in
                        // the table.
                        return false;
                    }
                }

            }
            return true;
        }

        /// <summary>
        /// 检查网络是否通畅
        /// </summary>
        /// <returns></returns>
        public bool IsHttpOnline()
        {
            bool _isOnline = false;

            string _url = "";

            // The ServerAction app setting, when present, takes the place of Constants.SERVER_URL
            // as the host to test.
            if (ConfigurationManager.AppSettings["ServerAction"] == null)
            {
                _url = Constants.SERVER_URL;
            }
            else
            {
                _url = ConfigurationManager.AppSettings["ServerAction"].ToString();
            }


            // Only the host and port are used. When the URL gives no port, Uri supplies the
            // scheme's default (80 for http, 443 for https).
            Uri uri = new Uri(_url);
            string host = uri.Host;
            TcpClient tcpClient = new TcpClient();
            tcpClient.SendTimeout = 5000;
            try
            {
                // Reachability means a TCP connection can be opened; no HTTP request is sent. A
                // connect error is logged and returns false.
                tcpClient.Connect(host, uri.Port);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("检查网络是否通畅 异常 TcpClient连接服务器异常：" + ex.ToString());
                tcpClient.Close();
                return false;
            }

            _isOnline = tcpClient.Connected;
            tcpClient.Close();

            tcpClient = null;

            return _isOnline;
        }

        /// <summary>
        /// 检查网络是否通畅
        /// </summary>
        /// <returns></returns>
        public BusunessResult CheckHttpOnline(bool showLoading = true)
        {
            bool _isOnline = false;
            string response = "";
            try
            {
                Dictionary<string, string> map = new Dictionary<string, string>();
                string _servicePath = Constants.SERVER_URL + "SeldaDexFood/onLine";

                string json = "";

                // Both branches use a 5 s timeout. The Loading variant also passes a caption for
                // the waiting display.
                if (!showLoading)
                {
                    json = ClientSynBusiness.ZMHttpRequest(_servicePath, map, 5);
                }
                else
                {
                    json = ClientSynBusiness.ZMHttpRequestLoading(_servicePath, map, "网络监测", 5);
                }

                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject objResult = (JObject)JsonConvert.DeserializeObject(json);

                    if (ClientSynBusiness.isSuccess(objResult))
                    {
                        _isOnline = true;
                        // A success reply without a data field still counts as online and returns
                        // an empty response.
                        if (objResult["data"] != null)
                        {
                            response = objResult["data"].ToString();
                        }
                    }
                    else
                    {
                        // A non-success reply is logged with its message and reported as offline.
                        // Any exception, including a reply that is not a JSON object, also ends as
                        // offline.
                        Log4NetService.NotesToFile(_servicePath + "接收数据异常：" + objResult["message"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("检查网络是否通畅 异常：" + ex.Message);
            }


            return new BusunessResult(_isOnline, response);
        }


        /// <summary>
        /// 获取线上服务器时间
        /// </summary>
        /// <returns></returns>
        public BusunessResult GetSystemDateTime()
        {
            bool _isOnline = false;
            string response = string.Empty;
            try
            {
                Dictionary<string, string> map = new Dictionary<string, string>();
                string _servicePath = Constants.SERVER_URL + "SeldaDexFood/getTimestamp";

                string json = ClientSynBusiness.ZMHttpRequest(_servicePath, map, 0);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject objResult = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynBusiness.isSuccess(objResult))
                    {
                        _isOnline = true;
                        if (objResult["timestamp"] != null)
                        {
                            response = objResult["timestamp"].ToString();
                            // Only this path returns the timestamp, placed in the third argument
                            // of the result.
                            return new BusunessResult(_isOnline, "", response);
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile(_servicePath + "接收数据异常：" + objResult["message"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取线上服务时间异常：" + ex.Message);
            }

            // Reached on an empty reply, a failed reply, an exception, or a success reply with no
            // timestamp. In that last case the result is still flagged online but carries the
            // error message.
            return new BusunessResult(_isOnline, "timestamp参数错误");
        }
    }
}
