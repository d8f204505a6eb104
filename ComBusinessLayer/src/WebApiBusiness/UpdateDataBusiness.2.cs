/*
 * Downloads table data from the server as JSON and writes it into the local SQLite database, and
 * checks whether the server is reachable and what its clock says. TableDown builds the request,
 * either full or incremental, and returns the raw response text. CheckTableDown parses that
 * response's "data" array into a typed list. ReplaceData writes such a list in batches with
 * "replace into", and UpdateALL runs ReplaceData on a copy of a table and then swaps the copy in.
 * The two parameter getters share one ParamBusiness instance held in a field.
 */
namespace ComBusinessLayer.WebApiBusiness
{
    using ComBusinessLayer.BaseBusiness;
    using ComBusinessLayer.IBaseBusiness;
    using ComBusinessLayer.IWebApiBusiness;
    using Dapper;
    using Models.ClientModels;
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

    public class UpdateDataBusiness : IUpdateDataBusiness
    {
        /// <summary>
        /// Only the two parameter getters below use this instance; it is created once per
        /// UpdateDataBusiness object.
        /// </summary>
        private IParamBusiness iParamBu = new ParamBusiness();

        public string GetRabbitServerStatusFlag()
        {
            return this.iParamBu.GetParameter(0, Constants.RabbitServerStatusFlag, "2000-10-10 10:10:10.123").value;
        }

        public string GetRabbitReceiveDate()
        {
            return this.iParamBu.GetParameter(0, Constants.RabbitReceiveDate, "2000-10-10 10:10:10.123").value;
        }

        /// <summary>
        /// The return value means one of three things. Null means the response was empty or
        /// reported failure. An empty list means the call succeeded but had no "data", or an
        /// exception was caught and logged. Otherwise the list holds the downloaded rows. Callers
        /// must tell null apart from an empty list.
        /// </summary>
        public List<T> CheckTableDown<T>(bool increment, string tablename, int page = 1)
        {
            List<T> list = new List<T>();
            try
            {
                string str = TableDown(tablename, increment, page);
                if (!string.IsNullOrWhiteSpace(str))
                {
                    // The cast expects a JSON object at the top level; any other shape throws and
                    // ends in the catch below.
                    JObject jsonObject = (JObject) JsonConvert.DeserializeObject(str, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonObject))
                    {
                        // The "data" token is turned back into text so it can be deserialized a
                        // second time as List<T>.
                        string str2 = (jsonObject["data"] == null) ? "" : jsonObject["data"].ToString();
                        if (!string.IsNullOrWhiteSpace(str2))
                        {
                            list = JsonConvert.DeserializeObject<List<T>>(str2).ToList<T>();
                            if (list != null)
                            {
                                Log4NetService.NotesToFile(tablename + "数据下载条数：" + list.Count.ToString() + "条");
                            }
                        }
                    }
                    else
                    {
                        // The whole failed response is logged so the server's error details stay
                        // visible.
                        Log4NetService.NotesToFile("打印下载JsonData:" + jsonObject.ToString());
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception exception)
            {
                Log4NetService.NotesToFile("TaskDataDown" + exception.ToString());
            }
            return list;
        }

        /// <summary>
        /// Rebuilds a table through a copy: it copies the table to table_temp, replaces rows in the
        /// copy, drops the original, then renames the copy. Each step must succeed before the next
        /// runs. Any failure returns false, and the original table survives if the failure comes
        /// before its DROP.
        /// </summary>
        public bool UpdateALL<T>(string table, List<T> updateList)
        {
            string paramTablename = table + "_temp";
            // Removes a temp table left from an earlier run; otherwise CREATE TABLE would fail
            // because the name is already taken.
            if (DbHelper.DbContext.TableExist(paramTablename))
            {
                DbHelper.DbContext.Execute(string.Format("drop table {0}", paramTablename), null, null, null);
            }
            DataTable schema = DbHelper.DbContext.QueryDataTable("SELECT sql FROM sqlite_master WHERE type='table' AND name=@name COLLATE NOCASE", new { name = table }, null, null);
            DataTable indexes = DbHelper.DbContext.QueryDataTable("SELECT sql FROM sqlite_master WHERE type='index' AND tbl_name=@name COLLATE NOCASE AND sql IS NOT NULL", new { name = table }, null, null);
            if ((schema == null) || (schema.Rows.Count <= 0))
            {
                return false;
            }
            string createSql = schema.Rows[0][0].ToString();
            createSql = string.Format("CREATE TABLE {0} {1}", paramTablename, createSql.Substring(createSql.IndexOf('(')));
            if (DbHelper.DbContext.ExecuteBool(createSql, null, null, null) && DbHelper.DbContext.ExecuteBool(string.Format("INSERT INTO {0} SELECT * FROM {1}", paramTablename, table), null, null, null) && this.ReplaceData<T>(paramTablename, "", updateList))
            {
                if (DbHelper.DbContext.ExecuteBool(string.Format("DROP TABLE {0}", table), null, null, null) && DbHelper.DbContext.ExecuteBool(string.Format("ALTER TABLE {0} RENAME TO {1}", paramTablename, table), null, null, null))
                {
                    if (indexes != null)
                    {
                        foreach (DataRow row in indexes.Rows)
                        {
                            DbHelper.DbContext.ExecuteBool(row[0].ToString(), null, null, null);
                        }
                    }
                    DbHelper.DbContext.ExecuteBool(string.Format("drop table {0}", paramTablename), null, null, null);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the raw response text, or an empty string when an exception is caught. An empty
        /// updateDateTime asks for a full download. A non-empty value asks only for changes since
        /// the last request time.
        /// </summary>
        public static string TableDown(string tablename, bool incrementUpdate, int page = 1)
        {
            string str = "";
            try
            {
                string str2 = "";
                if (incrementUpdate)
                {
                    // These three tables are always downloaded in full, even when an incremental
                    // update is requested.
                    if ((tablename == "UPDATELOG") || ((tablename == "RYJL") || (tablename == "TDJL")))
                    {
                        str2 = "";
                    }
                    else
                    {
                        str2 = CommBusiness.GetLastRequestTime();
                    }
                }
                Dictionary<string, string> dictParni = new Dictionary<string, string>();
                dictParni.Add("TableName", tablename);
                dictParni.Add("DownDevice", "Desktop");
                dictParni.Add("DownPage", page.ToString());
                dictParni.Add("updateDateTime", str2);
                string str3 = Constants.SERVER_URL + "api/data/HttpTableDown";
                string str4 = "";
                try
                {
                    str4 = str3.Substring(0, str3.IndexOf('/', 8) + 1);
                }
                catch
                {
                }
                if (string.IsNullOrWhiteSpace(str2))
                {
                    Log4NetService.NotesToFile("开始从服务端下载:" + str4 + " 表:" + tablename + ",全部下载");
                }
                else
                {
                    Log4NetService.NotesToFile("开始从服务端下载:" + str4 + " 表:" + tablename + ",增量下载时间:" + str2);
                }
                str = ClientSynBusiness.ZMHttpRequest(str3, dictParni, Constants.UpdateDataTimeOut);
            }
            catch (Exception exception)
            {
                Log4NetService.NotesToFile(tablename + "下载失败:" + exception.Message);
            }
            return str;
        }

        /// <summary>
        /// Reads an empty result with "limit 0" to learn the table's columns. A missing table makes
        /// the method return false. The data string is deserialized only when no list is passed in.
        /// An empty or null list counts as success and writes nothing.
        /// </summary>
        public bool ReplaceData<T>(string tablename, string data, List<T> listData = null)
        {
            string cmdText = string.Format("SELECT * From {0} limit 0", tablename);
            DataTable dt = DbHelper.DbContext.QueryDataTable(cmdText, null, null, null);
            if ((dt == null) || (dt.Columns.Count <= 0))
            {
                Log4NetService.NotesToFile("表:" + tablename + " 不存在，不能更新表结构！");
                return false;
            }
            if (listData == null)
            {
                listData = JsonConvert.DeserializeObject<List<T>>(data);
            }
            if ((listData == null) || (listData.Count <= 0))
            {
                return true;
            }
            // The batch size is 0x1388, which is 5000 rows. With 12000 rows this gives 3 batches:
            // 0–4999, 5000–9999 and 10000–11999. With exactly 5000 rows it gives 2 batches; the
            // second one has no rows, str2 stays empty, and no statement runs.
            int num = (listData.Count / 0x1388) + 1;
            PropertyInfo[] properties = typeof(T).GetProperties();
            for (int i = 0; i < num; i++)
            {
                string paramSql = "";
                string str2 = "";
                string str3 = "";
                List<SQLiteParameter[]> paramsList = new List<SQLiteParameter[]>();
                int index = i * 0x1388;
                while (index < ((i + 1) * 0x1388))
                {
                    if (index >= listData.Count)
                    {
                        break;
                    }
                    List<SQLiteParameter> list2 = new List<SQLiteParameter>();
                    foreach (PropertyInfo info in properties)
                    {
                        string name = info.Name;
                        // Properties without a matching column are skipped. The column list and
                        // placeholder list are built only from the first row of each batch. Every
                        // row names its parameters the same way, so one statement serves the whole
                        // batch.
                        if (dt.Columns.Contains(name))
                        {
                            object obj2 = info.GetValue(listData[index], null);
                            if (index == (i * 0x1388))
                            {
                                str2 = str2 + ((str2.Length == 0) ? "" : ",") + name;
                                str3 = str3 + ((str3.Length == 0) ? "@" : ",@") + name;
                            }
                            SQLiteParameter item = new SQLiteParameter();
                            item.ParameterName = "@" + name;
                            // A null property value is bound as DBNull so that SQLite stores NULL.
                            item.Value = (obj2 == null) ? ((object) DBNull.Value) : obj2;
                            list2.Add(item);
                        }
                    }
                    // A row with no matching columns adds no parameter set to the batch.
                    if (list2.Count > 0)
                    {
                        SQLiteParameter[] array = list2.ToArray();
                        paramsList.Add(array);
                    }
                    index++;
                }
                if (!string.IsNullOrWhiteSpace(str2))
                {
                    // In SQLite, "replace into" deletes any existing row that conflicts on a
                    // unique or primary key, then inserts the new row. The table and column names
                    // are formatted into the SQL text, while the values are bound as parameters.
                    paramSql = string.Format("replace into {0} ( {1} ) values ( {2} );", new object[] { tablename, str2, str3 });
                    // The batch runs with one parameter array per row. When a batch fails, the
                    // method returns false at once, and this method does not undo the batches
                    // already written.
                    if (!DbHelper.DbContext.ExecuteBool(paramSql, paramsList, null, null))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Tests reachability with a plain TCP connect to the host and port of the server URL. The
        /// app.config SERVER_URL setting is used when present; otherwise Constants.SERVER_URL is
        /// used. When the URL names no port, Uri.Port supplies the scheme's default, 80 for http
        /// and 443 for https.
        /// </summary>
        public bool IsHttpOnline()
        {
            bool connected = false;
            TcpClient client = new TcpClient
            {
                SendTimeout = 0x1388
            };
            string configurationValues = "";
            if (BelvaVo.AppSettings["SERVER_URL"] == null)
            {
                configurationValues = Constants.SERVER_URL;
            }
            else
            {
                configurationValues = BelvaVo.AppSettings["SERVER_URL"].ToString();
            }
            Uri uri = new Uri(configurationValues);
            string host = uri.Host;
            try
            {
                client.Connect(host, uri.Port);
            }
            catch (Exception exception)
            {
                Log4NetService.NotesToFile("连接服务器失败:" + exception.ToString());
                client.Close();
                // A refused or failed connection is logged and reported as offline.
                return false;
            }
            connected = client.Connected;
            client.Close();
            client = null;
            return connected;
        }

        /// <summary>
        /// Calls the IsOnline endpoint. Success comes from isSuccess, and the "data" text is passed
        /// as the result's second argument. An empty response, a failure flag or any exception
        /// leaves the result false with an empty string. If "message" is missing, ToString throws,
        /// and the catch handles it.
        /// </summary>
        public BusunessResult CheckHttpOnline()
        {
            bool isSuccess = false;
            string str2 = "";
            try
            {
                Dictionary<string, string> dictParni = new Dictionary<string, string>();
                string url = Constants.SERVER_URL + "api/task/IsOnline";
                string str4 = ClientSynBusiness.ZMHttpRequestLoading(url, dictParni, "0", 5);
                if (!string.IsNullOrWhiteSpace(str4))
                {
                    JObject jsonObject = (JObject) JsonConvert.DeserializeObject(str4);
                    if (ClientSynBusiness.isSuccess(jsonObject))
                    {
                        isSuccess = true;
                        if (jsonObject["data"] != null)
                        {
                            str2 = jsonObject["data"].ToString();
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile(url + "获取时间同步错误：" + jsonObject["message"].ToString());
                    }
                }
            }
            catch (Exception exception)
            {
                Log4NetService.NotesToFile("获取时间同步:+e.Message" + exception.Message);
            }
            return new BusunessResult(isSuccess, str2);
        }

        /// <summary>
        /// Returns the server time as the third argument only when the response reports success and
        /// carries "data". If the response reports success without "data", isSuccess is already
        /// true, so the method returns true together with the failure message "同步时间失败". An empty
        /// response or an exception returns false with that message.
        /// </summary>
        public BusunessResult GetSystemDateTime()
        {
            bool isSuccess = false;
            string serverTime = string.Empty;
            try
            {
                Dictionary<string, string> dictParni = new Dictionary<string, string>();
                string url = Constants.SERVER_URL + "api/data/serverTime";
                string str3 = ClientSynBusiness.ZMHttpRequest(url, dictParni, 0);
                if (!string.IsNullOrWhiteSpace(str3))
                {
                    JObject jsonObject = (JObject) JsonConvert.DeserializeObject(str3);
                    if (ClientSynBusiness.isSuccess(jsonObject))
                    {
                        isSuccess = true;
                        if (jsonObject["data"] != null)
                        {
                            serverTime = jsonObject["data"].ToString();
                            return new BusunessResult(isSuccess, "", serverTime);
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile(url + "获取时间同步错误：" + jsonObject["message"].ToString());
                    }
                }
            }
            catch (Exception exception)
            {
                Log4NetService.NotesToFile("获取时间同步错误:" + exception.Message);
            }
            return new BusunessResult(isSuccess, "同步时间失败");
        }
    }
}
