/*
 * Downloads table data and server status from a sync HTTP service and loads rows into the local
 * SQLite database through DbHelper.DbContext. TableDown posts a full or incremental request for
 * one page of a table, and CheckTableDown checks the JSON envelope and turns its "data" array into
 * a typed list. UpdateALL rebuilds a table by filling an empty "_R" copy through ReplaceData, then
 * dropping the original and renaming the copy over it. IsHttpOnline only probes TCP reachability
 * of the configured server. CheckHttpOnline and GetSystemDateTime both call the server's time
 * endpoint and wrap the outcome in a BusunessResult.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Dapper;
using Models.ClientModels;
using Models.LocalModels.Setting;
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
        /// Shared by both parameter getters, which call GetParameter with 0 and an empty string
        /// around the key and return only its value field.
        /// </summary>
        IParamBusiness paramBusiness = new ParamBusiness();

        public string GetRabbitServerStatusFlag()
        {
            return paramBusiness.GetParameter(0, Constants.RabbitServerStatusFlag, "").value;
        }

        public string GetRabbitReceiveDate()
        {
            return paramBusiness.GetParameter(0, Constants.RabbitReceiveDate, "").value;
        }

        /// <summary>
        /// 下载表更新数据
        /// </summary>
        public List<T> CheckTableDown<T>(bool increment, string tablename, int page = 1)
        {
            // Starts empty, so a successful envelope without "data" returns an empty list; null is
            // returned only for an empty response, a non-success envelope or an exception, so
            // callers can tell "no rows" from failure.
            List<T> list = new List<T>();
            try
            {
                string receiveData = TableDown(tablename, increment, page);
                if (!string.IsNullOrWhiteSpace(receiveData))
                {
                    // The cast to JObject throws if the body is not a JSON object; the catch below
                    // then logs it and returns null.
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(receiveData, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jObject))
                    {
                        string dataitems = jObject["data"] == null ? "" : jObject["data"].ToString();
                        if (!string.IsNullOrWhiteSpace(dataitems))
                        {
                            list = JsonConvert.DeserializeObject<List<T>>(dataitems).ToList();
                            if (list != null)
                                Log4NetService.NotesToFile(tablename + "返回记录：" + list.Count.ToString() + "条记录");
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile("获取更新失败：" + jObject.ToString());
                        return null;
                    }
                }
                else
                    return null;
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("CheckUpDateData更新数据失败：" + e.ToString());
                return null;
            }
            return list;
        }


        /// <summary>
        /// 更新
        /// </summary>
        public bool UpdateALL<T>(string table, List<T> updateList)
        {
            // Works in a sibling table named table plus "_R", e.g. "PARAM" becomes "PARAM_R"; a
            // copy left by an earlier interrupted run is dropped first.
            string tableReplace = table + "_R";
            if (DbHelper.DbContext.TableExist(tableReplace))
            {
                DbHelper.DbContext.Execute(string.Format("drop table {0}", tableReplace));
            }
            //约等于初始化
            if (!DbHelper.DbContext.ExecuteBool(string.Format(@"
create table {0} as select * from {1} limit 0;
", tableReplace, table)))
            {
                return false;
            }
            // The copy made by CREATE TABLE ... AS SELECT ... LIMIT 0 has the original's columns
            // but no rows, and in SQLite none of its indexes or key constraints; it is filled here
            // from updateList, which ReplaceData uses directly because the JSON string is empty.
            if (!ReplaceData(tableReplace, "", updateList))
            {
                return false;
            }
            // The original is dropped only after the copy is filled, so a failed insert leaves the
            // old table unchanged; between this drop and the rename the table name does not exist.
            if (!DbHelper.DbContext.ExecuteBool(string.Format(@"drop table {0};", table)))
            {
                return false;
            }
            if (!DbHelper.DbContext.ExecuteBool(string.Format("ALTER TABLE {0} RENAME TO {1}", tableReplace, table)))
            {
                return false;
            }
            // ANALYZE refreshes query-planner statistics; its result is ignored, so the method
            // still returns true if it fails.
            DbHelper.DbContext.ExecuteBool(string.Format("analyze {0}", table));
            return true;

        }

        /// <summary>
        /// Returns the raw response body, or an empty string when anything throws, which
        /// CheckTableDown treats as failure.
        /// </summary>
        public static string TableDown(string tablename, bool incrementUpdate, int page = 1)
        {
            string responseBackCode = "";
            try
            {
                string lastTime = "";
                //增量
                if (incrementUpdate)
                {
                    // These three tables always send an empty lastupdatetime, even in incremental
                    // mode, so the server returns all their rows; with incrementUpdate false every
                    // table sends it empty.
                    if (tablename == "PARAM" || tablename == "PRINTER"
                        || tablename == "QUERYCONDITION")
                    {
                        //参数表、打印机设置、下载设置，不使用时间条件，直接全量更新
                        lastTime = "";
                    }
                    else
                    {
                        lastTime = CommBusiness.GetLastRequestTime();
                    }
                }
                // Form fields for the sync endpoint; pagenow is the page number as text, e.g. page
                // 2 sends "2".
                Dictionary<string, string> transParam = new Dictionary<string, string>();
                transParam.Add("tablename", tablename);
                transParam.Add("FunctionCategory", "getdatachange");
                transParam.Add("pagenow", page.ToString());
                transParam.Add("lastupdatetime", lastTime);
                string url = Constants.SERVER_URL + "/synctable/functioncenter.action";

                #region 日志
                string ip = "";
                try
                {
                    ip = url.Substring(0, url.IndexOf('/', 8) + 1);
                }
                catch (Exception)
                {
                }

                if (string.IsNullOrWhiteSpace(lastTime))
                {
                    Log4NetService.NotesToFile("终端号：" + ip + "，开始更新表 " + tablename + " 中全部记录");
                }
                else
                {
                    Log4NetService.NotesToFile("终端号：" + ip + "，开始更新表 " + tablename + " 中修改过的记录，上次更新时间：" + lastTime);
                }
                #endregion

                responseBackCode = ClientSynBusiness.ZMHttpRequest(url, transParam,
                    Constants.UpdateDataTimeOut);
            }
            catch (Exception e)
            {
                // Logs only the message; responseBackCode stays empty.
                Log4NetService.NotesToFile("" + tablename + "下载更新表数据失败：" + e.Message);
            }
            return responseBackCode;
        }

        /// <summary>
        /// 将数据替换更新，传入json数据转换List替换更新
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool ReplaceData<T>(string tablename, string data, List<T> listData = null)
        {
            // All rows are read only to learn the column set; a missing table or one with no
            // columns makes the method return false.
            string sql = string.Format("select * from {0}", tablename);
            DataTable tablestucture = DbHelper.DbContext.QueryDataTable(sql);
            if (tablestucture == null || tablestucture.Columns.Count <= 0)
            {
                Log4NetService.NotesToFile("表：" + tablename + " 不存在");
                return false;
            }
            // The JSON string is parsed only when no list is passed in.
            if (listData == null)
            {
                listData = JsonConvert.DeserializeObject<List<T>>(data);
            }
            // Nothing to insert counts as success.
            if (listData == null || listData.Count <= 0)
            {
                return true;
            }

            // Rows go in batches of 5000 per ExecuteBool call: 12000 rows give 3 groups (0–4999,
            // 5000–9999, 10000–11999); 10000 rows also give 3, but the last is empty, leaves
            // nameStr empty and runs no statement.
            int maxGroup = listData.Count / 5000 + 1;

            // Only the public properties of T whose names are also columns of the table become
            // insert parameters; other properties are skipped.
            PropertyInfo[] infos = typeof(T).GetProperties();
            for (int g = 0; g < maxGroup; g++)
            {
                string insert = "";
                //表中列名用于更新
                string nameStr = "";
                string parameterStr = "";
                List<SQLiteParameter[]> insertParams = new List<SQLiteParameter[]>();
                for (int i = g * 5000; i < (g + 1) * 5000; i++)
                {
                    if (i >= listData.Count)
                        break;
                    List<SQLiteParameter> parameters = new List<SQLiteParameter>();
                    foreach (var info in infos)
                    {
                        string Name = info.Name;
                        if (tablestucture.Columns.Contains(Name))
                        {
                            //属性值
                            object value = info.GetValue(listData[i], null);
                            // The column and placeholder lists are built from the first row of
                            // each group only, so every row in that group shares one statement,
                            // e.g. "insert into T_R (ID,NAME) values(@ID,@NAME)".
                            if (i == g * 5000)
                            {
                                nameStr += (nameStr.Length == 0 ? "" : ",") + Name;
                                parameterStr += (parameterStr.Length == 0 ? "@" : ",@") + Name;
                            }
                            SQLiteParameter p = new SQLiteParameter();
                            p.ParameterName = "@" + Name;
                            // Null property values are sent as DBNull so they are stored as SQL
                            // NULL.
                            p.Value = value == null ? DBNull.Value : value;
                            parameters.Add(p);
                        }
                    }
                    // A row with no matching columns adds no parameter array.
                    if (parameters.Count > 0)
                    {
                        SQLiteParameter[] insirateParam = parameters.ToArray();
                        insertParams.Add(insirateParam);
                    }
                }
                if (!string.IsNullOrWhiteSpace(nameStr))
                {
                    insert = string.Format("insert into {0} ({1}) values({2})", tablename, nameStr, parameterStr);
                    // One statement is passed with one parameter array per row; if it returns
                    // false, no later groups are tried and the method returns false.
                    if (!DbHelper.DbContext.ExecuteBool(insert, insertParams))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// http端是否可以连通
        /// </summary>
        /// <returns></returns>
        public bool IsHttpOnline()
        {
            bool reuslt = false;
            string serverurl = "";
            // An AppSettings entry "SERVER_URL" takes precedence over Constants.SERVER_URL.
            if (BelvaVo.AppSettings["SERVER_URL"] == null)
            {
                serverurl = Constants.SERVER_URL;
            }
            else
            {
                serverurl = BelvaVo.AppSettings["SERVER_URL"].ToString();
            }
            // Only the host and port are used; when the url gives no port, Uri supplies the scheme
            // default, e.g. 80 for http.
            Uri uri = new Uri(serverurl);
            string host = uri.Host;
            TcpClient tc = new TcpClient();
            tc.SendTimeout = 5000;
            try
            {
                // Success only means a TCP connection opened; no HTTP request is sent. A failure
                // is logged and returns false.
                tc.Connect(host, uri.Port);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("heartbeat中IsHttpOnline：" + e.ToString());
                tc.Close();
                return false;

            }
            reuslt = tc.Connected;
            tc.Close();
            tc = null;
            return reuslt;
        }

        /// <summary>
        /// http端是否可以连通
        /// </summary>
        /// <returns></returns>
        public Models.ClientModels.BusunessResult CheckHttpOnline()
        {
            // result becomes true only for a success envelope; serverinfo holds "dologinid" when
            // the server sends it, otherwise an empty string.
            bool result = false;
            string serverinfo = "";
            try
            {
                Dictionary<string, string> transParam = new Dictionary<string, string>();
                string url = Constants.SERVER_URL + "/syssettime/functioncenter.action";

                string responseBackCode = ClientSynBusiness.ZMHttpRequestLoading(url, transParam, "", 5);
                if (!string.IsNullOrWhiteSpace(responseBackCode))
                {
                    // Parsed without ClientSynBusiness.JsonSeriSetting, unlike CheckTableDown.
                    JObject jobject = (JObject)JsonConvert.DeserializeObject(responseBackCode);
                    if (ClientSynBusiness.isSuccess(jobject))
                    {
                        result = true;
                        if (jobject["dologinid"] != null)
                        {
                            serverinfo = jobject["dologinid"].ToString();
                        }
                    }
                    else
                    {
                        // Any exception here, including from reading "message", is caught below
                        // and leaves result false.
                        Log4NetService.NotesToFile(url + "返回：" + jobject["message"].ToString());

                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("CheckHttpOnline" + e.Message);
            }
            return new BusunessResult(result, serverinfo);
        }

        /// <summary>
        /// 获取系统服务器时间
        /// </summary>
        /// <returns></returns>
        public Models.ClientModels.BusunessResult GetSystemDateTime()
        {
            // Only a success envelope that carries "systemtime" returns the time; every other path
            // ends at the final return with the fixed message text.
            bool result = false;
            string datatime = string.Empty;
            try
            {
                Dictionary<string, string> transParam = new Dictionary<string, string>();
                string url = Constants.SERVER_URL + "/syssettime/functioncenter.action";

                string responseBackCode = ClientSynBusiness.ZMHttpRequest(url, transParam);
                if (!string.IsNullOrWhiteSpace(responseBackCode))
                {
                    JObject jobject = (JObject)JsonConvert.DeserializeObject(responseBackCode);
                    if (ClientSynBusiness.isSuccess(jobject))
                    {
                        result = true;
                        if (jobject["systemtime"] != null)
                        {
                            datatime = jobject["systemtime"].ToString();
                            return new BusunessResult(result, "", datatime);
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile(url + "返回：" + jobject["message"].ToString());
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("GetSystemDateTime" + e.Message);
            }
            return new BusunessResult(result, "获取服务器系统时间发生异常");
        }
    }
}
