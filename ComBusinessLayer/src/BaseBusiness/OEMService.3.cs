/*
 * Holds OEM branding values in static fields shared by the whole process. LoadConfig reads them
 * from OEM.xml in the application base directory and sets the image paths only when a nonzero OEM
 * id was found. LoadOEM then uses that id to fetch the matching t_oem_Model row into OemModel, so
 * LoadConfig has to run first. UpdateOEM writes a model back to the same table by its id.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Xml;
using Models;
using Models.DtoModels;
using SeviceLayer.DbService;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Every field is static, so a value set by LoadConfig or LoadOEM stays in place for all
    /// callers until one of them runs again.
    /// </summary>
    public static class OEMService
    {
        /// <summary>
        /// Database_ID
        /// </summary>
        public static int OEMID = 0;
        /// <summary>
        /// 版本内容
        /// </summary>
        public static string CopyRight = null;
        /// <summary>
        ///  小票抬头标题
        /// </summary>
        public static string TicketTitle = "";
        /// <summary>
        /// 首页logo
        /// </summary>
        public static string LogoPic = "";
        /// <summary>
        /// 登录页面
        /// </summary>
        public static string LoadingPic = "";
        /// <summary>
        /// 串口门禁名称
        /// </summary>
        public static string ApplicationName = "";
        /// <summary>
        /// 自助应用名称
        /// </summary>
        public static string SelfApplicationName = "";

        /// <summary>
        /// Filled only by LoadOEM, and only while OEMID is positive, so it stays null until then.
        /// </summary>
        public static t_oem_ModelDto OemModel = null;

        /// <summary>
        /// 来之XML
        /// </summary>
        public static void LoadConfig()
        {
            // Any failure is caught and logged, such as a missing codedata root or a non-numeric
            // oemid. Fields assigned before the failure keep their new values, and later elements
            // are not read.
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                // The file must sit directly in the application base directory. If it is missing,
                // the XML step is skipped and OEMID keeps its current value.
                var path = GetOEMXMLPath();
                if (File.Exists(path))
                {
                    xmldoc.Load(path);
                    // Only the direct children of the root element codedata are read. Element
                    // names not listed below are ignored, and if an element repeats, the last one
                    // wins.
                    XmlNode xn = xmldoc.SelectSingleNode("codedata");
                    foreach (XmlNode item in xn.ChildNodes)
                    {
                        switch (item.Name)
                        {
                            case "copyright":
                                CopyRight = item.InnerText.Trim();
                                break;
                            case "tickettitle":
                                TicketTitle = item.InnerText.Trim();
                                break;
                            case "applicationname":
                                ApplicationName = item.InnerText.Trim();
                                break;
                            case "selfapplicationname":
                                SelfApplicationName = item.InnerText.Trim();
                                break;
                            case "oemid":
                                // int.Parse throws on text that is not an integer, which jumps to
                                // the catch block.
                                OEMID = int.Parse(item.InnerText.Trim());
                                break;
                        }
                    }
                }
                // With no file or an oemid of 0, LogoPic and LoadingPic keep their previous
                // values, which are empty by default.
                if (OEMID == 0)
                {
                    return;
                }

                // Only the paths are built here; whether the images exist is not checked.
                LogoPic = AppDomain.CurrentDomain.BaseDirectory + "OEM\\logo.png";
                LoadingPic = AppDomain.CurrentDomain.BaseDirectory + "OEM\\loading.jpg";
            }
            catch (Exception err)
            {
                SeviceLayer.Log4NetService.NotesToFile("加载 XML 异常 OEM：" + err.Message);
            }
        }

        public static string GetOEMXMLPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory + "OEM.xml";
        }


        public static void UpdateOEM(t_oem_ModelDto model)
        {
            // A null model is ignored without an update or a log entry.
            if (model == null)
            {
                return;
            }
            // Every column except id is overwritten, and id only selects the row. If no row has
            // that id, nothing changes.
            var sql = @"update t_oem_Model set 
oem_name=@oem_name,prefix=@prefix,content=@content,create_date=@create_date, 
edit_date=@edit_date,del=@del  where  id=@id ";

            SQLiteParameter[] parameters =
            {
                new SQLiteParameter("@id", model.id),
                new SQLiteParameter("@oem_name", model.oem_name),
                new SQLiteParameter("@prefix", model.prefix),
                new SQLiteParameter("@content", model.content),
                new SQLiteParameter("@create_date", model.create_date),
                new SQLiteParameter("@edit_date", model.edit_date),
                new SQLiteParameter("@del", model.del)
            };
            DbHelper.ExecuteSql(sql, parameters);
        }


        /// <summary>
        /// 加载当前OEM 对应数据
        /// </summary>
        public static void LoadOEM()
        {
            // Guards against querying before LoadConfig has set a positive id.
            if (OEMID <= 0)
            {
                return;
            }
            // The id is an int formatted into the SQL text, so only its digits reach the query.
            OemModel = DbHelper.ExecuteObject<t_oem_ModelDto>(string.Format(@"select * from t_oem_Model where id ={0}", OEMID.ToString()));
        }

    }
}
