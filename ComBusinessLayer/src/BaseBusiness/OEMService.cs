/*
 * Loads branding settings for the application. LoadConfig reads an XML file under the base
 * directory into static fields, and LoadOEM then uses the resulting OEMID to fetch the matching
 * record from the local T_OEM table. Because LoadOEM does nothing while OEMID is zero or negative,
 * LoadConfig must run first. UpdateOEM writes a record back by its ID. All values live in static
 * fields shared by the whole process.
 */
using Models.DtoModels;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.IO;
using System.Xml;

namespace ComBusinessLayer.BaseBusiness
{
    public static class OEMService
    {
        /// <summary>
        /// OEMID
        /// </summary>
        public static int OEMID = 0;

        /// <summary>
        /// CopyRight
        /// </summary>
        public static string CopyRight = null;

        /// <summary>
        /// 小票页头
        /// </summary>
        public static string TicketTitle = "";

        /// <summary>
        /// Logo Pic
        /// </summary>
        public static string LogoPic = "";

        /// <summary>
        /// LoadingPic
        /// </summary>
        public static string LoadingPic = "";

        /// <summary>
        /// ApplicationName
        /// </summary>
        public static string ApplicationName = "";

        /// <summary>
        /// SelfApplicationName
        /// </summary>
        public static string SelfApplicationName = "";

        /// <summary>
        /// OemModel
        /// </summary>
        public static t_oem_ModelDto OemModel = null;

        /// <summary>
        /// LoadConfig
        /// </summary>
        public static void LoadConfig()
        {
            // Any failure, such as unparsable XML, a missing OEM root or a non-numeric OEMID, is
            // logged and swallowed. Fields already set from earlier nodes keep their new values,
            // and fields for later nodes keep their defaults.
            try
            {
                var xml = new XmlDocument();
                var path = GetOEMXMLPath();
                // Without the file, every field stays at its default and the OEMID check below
                // returns early.
                if (File.Exists(path))
                {
                    xml.Load(path);
                    var nodelist = xml.SelectSingleNode("OEM").ChildNodes;
                    // Only the direct children of the OEM root are read. Names not listed in the
                    // switch are ignored, and a repeated element overwrites the earlier value.
                    foreach (XmlNode xn in nodelist)
                    {
                        var name = xn.Name;
                        switch (name)
                        {
                            case "OEMID":
                                {
                                    // Surrounding whitespace is trimmed before parsing, so " 3 "
                                    // gives 3.
                                    OEMID = int.Parse(xn.InnerText.Trim());
                                }

                                break;
                            case "CopyRight":
                                {
                                    CopyRight = xn.InnerText.Trim();
                                }

                                break;
                            case "ApplicationName":
                                {
                                    ApplicationName = xn.InnerText.Trim();
                                }

                                break;
                            case "SelfApplicationName":
                                {
                                    SelfApplicationName = xn.InnerText.Trim();
                                }

                                break;
                            case "TicketTitle":
                                {
                                    TicketTitle = xn.InnerText.Trim();
                                }

                                break;
                        }
                    }
                }

                // Image paths are set only when a non-zero OEMID was read, so with OEMID 0 both
                // LogoPic and LoadingPic stay empty.
                if (OEMID == 0)
                {
                    return;
                }

                LogoPic = AppDomain.CurrentDomain.BaseDirectory + "\\Version\\images\\logo.png";
                LoadingPic = AppDomain.CurrentDomain.BaseDirectory + "\\Version\\images\\loading.png";
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("LoadConfig:" + ex.Message);
            }
        }

        /// <summary>
        /// GetOEMXMLPath
        /// </summary>
        public static string GetOEMXMLPath()
        {
            // Both the XML file and the images are looked up in the Version folder beside the
            // running application.
            return AppDomain.CurrentDomain.BaseDirectory + "\\Version\\OEM.xml";
        }

        public static void UpdateOEM(t_oem_ModelDto model)
        {
            if (model == null)
            {
                return;
            }

            // The statement also sets ID to its own value. Rows are matched on @ID, and if no row
            // has that ID nothing changes.
            const string sqlUpdateOem = @"Update T_OEM Set ID=@ID,OEM_NAME=@OEM_NAME,PREFIX=@PREFIX,CONTENT=@CONTENT,CREATE_DATE=@CREATE_DATE,EDIT_DATE=@EDIT_DATE,DEL=@DEL Where ID=@ID";
            var dpc = new[]
            {
                        new System.Data.SQLite.SQLiteParameter("@ID", model.id),
                         new System.Data.SQLite.SQLiteParameter("@OEM_NAME", model.oem_name),
                          new System.Data.SQLite.SQLiteParameter("@PREFIX", model.prefix),
                           new System.Data.SQLite.SQLiteParameter("@CONTENT", model.content),
                            new System.Data.SQLite.SQLiteParameter("@CREATE_DATE", model.create_date),
                             new System.Data.SQLite.SQLiteParameter("@EDIT_DATE", model.edit_date),
                              new System.Data.SQLite.SQLiteParameter("@DEL", model.del)
            };

            DbHelper.ExecuteSql(sqlUpdateOem, dpc);

        }
        public static void LoadOEM()
        {
            if (OEMID <= 0)
            {
                return;
            }
            // Only rows not marked deleted (Del=0) are matched. OEMID is a positive int at this
            // point, so the formatted query contains only digits after ID=.
            OemModel = DbHelper.ExecuteObject<t_oem_ModelDto>(string.Format("SELECT * FROM T_OEM WHERE Del=0 AND ID={0}", OEMID.ToString()));
           
        }
    }
}
