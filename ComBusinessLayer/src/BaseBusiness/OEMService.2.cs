/*
 * Loads branding settings into process-wide static fields. LoadConfig reads the root element's
 * children from config/oeminfo.xml under the application base directory. LoadOEM then fetches the
 * t_oem_Model row whose id matches the OEMID that LoadConfig set. LoadConfig must therefore run
 * first, because LoadOEM does nothing while OEMID is zero or negative. UpdateOEM writes a model
 * back to the local SQLite table. Fields are never reset, so a second load keeps any value the
 * file no longer supplies.
 */
using System;
using System.Linq;
using System.Xml;
using Models.DtoModels;
using System.IO;
using SeviceLayer;
using SeviceLayer.DbService;
using System.Data.SQLite;

namespace ComBusinessLayer.BaseBusiness
{
    public static class OEMService
    {
        /// <summary>
        /// 广告Id
        /// </summary>
        public static int OEMID = 0;

        /// <summary>
        /// 版权信息
        /// </summary>
        public static string CopyRight = null;

        /// <summary>
        /// 小票抬头信息
        /// </summary>
        public static string TicketTitle = "";
        /// <summary>
        /// logo图片
        /// </summary>
        public static string LogoPic = "";

        /// <summary>
        /// 启动图片
        /// </summary>
        public static string LoadingPic = "";

        /// <summary>
        /// 窗口标题
        /// </summary>
        public static string ApplicationName = "";

        /// <summary>
        /// 自助机窗口标题
        /// </summary>
        public static string SelfApplicationName = "";

        /// <summary>
        /// OEM数据实体
        /// </summary>
        public static t_oem_ModelDto OemModel = null;

        /// <summary>
        /// 加载OEM本地文件配置
        /// </summary>
        public static void LoadConfig()
        {
            // Any failure is only logged, and fields assigned before the failure keep their new
            // values. Failures include malformed XML, a missing root element (which makes node
            // null), and a non-numeric OEMId.
            try
            {
                var doc = new XmlDocument();

                string oem_SourcePath = GetOEMXMLPath();
                if (File.Exists(oem_SourcePath))
                {
                    doc.Load(oem_SourcePath);
                    var node = doc.SelectSingleNode("root");
                    foreach (XmlNode item in node.ChildNodes)
                    {
                        // Unrecognized element names are ignored. A repeated element overwrites
                        // the earlier value, so the last one wins.
                        switch (item.Name)
                        {
                            case "OEMId":
                                OEMID = int.Parse(item.InnerText.Trim());
                                break;
                            case "TicketTitle":
                                TicketTitle = item.InnerText.Trim();
                                break;
                            case "ApplicationName":
                                ApplicationName = item.InnerText.Trim();
                                break;
                            case "SelfApplicationName":
                                SelfApplicationName = item.InnerText.Trim();
                                break;
                            case "CopyRight":
                                CopyRight = item.InnerText.Trim();
                                break;
                        }
                    }
                }

                //是否广告
                if (OEMID == 0)
                {
                    // With OEMID 0 the method stops here, and LogoPic and LoadingPic keep their
                    // current values. Any other id points them at Logo.png and Loading.gif in the
                    // base directory, whether or not those files exist.
                    return;
                }
                //转图片路径
                LogoPic = AppDomain.CurrentDomain.BaseDirectory + "\\Logo.png";
                //重载图片路径
                LoadingPic = AppDomain.CurrentDomain.BaseDirectory + "\\Loading.gif";
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("OEMService는 수행에 실패하고: -> " + ex.Message);
            }
        }

        /// <summary>
        /// 获取OEM资料的路径
        /// </summary>
        /// <returns></returns>
        public static string GetOEMXMLPath()
        {
            // The path is built from the process base directory, not the current working
            // directory.
            return AppDomain.CurrentDomain.BaseDirectory + "\\config\\oeminfo.xml";
        }

        /// <summary>
        /// 保存OEM数据
        /// </summary>
        /// <param name="model"></param>
        public static void UpdateOEM(t_oem_ModelDto model)
        {
            // A null model is skipped, so nothing is written.
            if (model == null)
            {
                return;
            }

            // REPLACE INTO deletes any existing row that conflicts on a unique or primary key and
            // inserts this one. Saving the same key twice leaves a single row with the latest
            // values.
            string sql = @"replace into t_oem_Model( id,oem_name,prefix,
content,create_date,edit_date,del) values(@id,@oem_name,@prefix,
@content,@create_date,@edit_date,@del)";
            SQLiteParameter[] p = {
                            new SQLiteParameter("@id", model.id),
                            new SQLiteParameter("@oem_name", model.oem_name),
                            new SQLiteParameter("@prefix", model.prefix),
                            new SQLiteParameter("@content", model.content),
                            new SQLiteParameter("@create_date", model.create_date),
                            new SQLiteParameter("@edit_date", model.edit_date),
                            new SQLiteParameter("@del", model.del)};

            DbHelper.ExecuteSql(sql, p);
        }


        /// <summary>
        /// 加载OEM
        /// </summary>
        public static void LoadOEM()
        {
            // No query runs until LoadConfig has set a positive id, and in that case OemModel
            // keeps its previous value.
            if (OEMID <= 0)
            {
                return;
            }
            // The int id is formatted straight into the SQL text; for example, OEMID 7 produces
            // "where id=7".
            OemModel = DbHelper.ExecuteObject<t_oem_ModelDto>
                (string.Format("select * from t_oem_Model  where id={0}",
                OEMID.ToString()));
        }
    }
}
