/*
 * Sets the kitchen-print flag on a sale's temporary detail rows by joining one UPDATE statement
 * per row into a single batch run in one DbHelper.ExecuteSql call, and loads every temporary
 * detail row that belongs to a given sale.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.BaseBusiness
{
    public class PrnModelBusiness : IPrnModelBusiness
    {
        public void UpdateDetailPrnFlag(List<t_sale_detail_tmpDto> detaillist, int hasprnflage)
        {
            try
            {
                // Each statement ends with a semicolon so the appended statements form one batch;
                // an empty list leaves the text with no statements.
                string text = "";
                // Flags 1, 2 and 3 are written unchanged; any other value, such as 0 or 5, is
                // written as 1.
                switch (hasprnflage)
                {
                    case 1:
                        foreach (t_sale_detail_tmpDto current in detaillist)
                        {
                            text += "UPDATE t_sale_detail_tmp SET HasPrnFlag = 1 WHERE onlyid = " + current.onlyid + ";";
                        }
                        break;
                    case 2:
                        foreach (t_sale_detail_tmpDto current2 in detaillist)
                        {
                            text += "UPDATE t_sale_detail_tmp SET HasPrnFlag = 2 WHERE onlyid = " + current2.onlyid + ";";
                        }
                        break;
                    case 3:
                        foreach (t_sale_detail_tmpDto current3 in detaillist)
                        {
                            text += "UPDATE t_sale_detail_tmp SET HasPrnFlag = 3 WHERE onlyid = " + current3.onlyid + ";";
                        }
                        break;
                    default:
                        foreach (t_sale_detail_tmpDto current4 in detaillist)
                        {
                            text += "UPDATE t_sale_detail_tmp SET HasPrnFlag = 1 WHERE onlyid = " + current4.onlyid + ";";
                        }
                        break;
                }
                DbHelper.ExecuteSql(text);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller never sees an exception.
                SeviceLayer.Log4NetService.NotesToFile("修改出品状态标识失败： " + ex.Message);
            }
        }

        public List<t_sale_detail_tmpDto> GetDetailList(string saleid)
        {
            // A single quote is doubled, so a'b is sent as 'a''b'; a null saleid is replaced by an
            // empty string before quoting.
            return DbHelper.ExecuteList<t_sale_detail_tmpDto>("SELECT * FROM t_sale_detail_tmp WHERE saleid = '" + (saleid ?? "").Replace("'", "''") + "';");
        }
    }
}
