/*
 * Turns a table's temporary sale and its item lines into a kitchen display order: one master row
 * plus detail rows, all stamped with the same newly generated kdssaleid. The master takes its
 * operator, store and table fields from the shared CommBusiness state and from the master that is
 * passed in. The rows are written through a SQLite connection of their own.
 */
using ComBusinessLayer.IBaseBusiness.KDSBusiness;
using Dapper;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.KDSModels;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Text;

namespace ComBusinessLayer.BaseBusiness.KDSBusiness
{
    public class KDSsaleMasterBusiness : IKDSsaleMasterBusiness
    {
        public bool SaveKDSsalemaster(tableMasterTmpDto master, List<t_sale_detail_tmpDto> tmpdetaillist)
        {
            //主單
            t_bi_kds_sale_master m = new t_bi_kds_sale_master()
            {
                billtime = DateTime.Now,
                createid = CommBusiness.systemParam.SysUserModel.createid,
                createname = CommBusiness.systemParam.SysUserModel.createname,
                kdssaleid = CommBusiness.GetPrimaryID(),
                createtime = DateTime.Now,
                operid = CommBusiness.systemParam.SysUserModel.createid,
                opername = CommBusiness.systemParam.SysUserModel.createname,
                ordertype = master.billtype,
                saleid = master.saleid,
                sid = CommBusiness.SID,
                spid = CommBusiness.SPID,
                tableid = master.tmp.tableid,
                tablename = master.tmp.tablename,
                takecode = master.tmp.takecode
            };
            //商品明细
           var details = DtoMapper.Convert<t_sale_detail_tmpDto, t_bi_kds_sale_detail>(tmpdetaillist);
            // Copies the linking fields from the master onto every detail line, so each line
            // carries the new order id, the table and the sale id.
            foreach (t_bi_kds_sale_detail item in details)
            {
                item.kdssaleid = m.kdssaleid;
                item.tableid = m.tableid;
                item.tablename = m.tablename;
                item.saleid = m.saleid;
            }

            // A fresh connection is built from the configured connection string, and the using
            // block disposes it when the method returns.
            string dbStr = DbHelper.getconStr();
            var dbuilder = new DbContextBuilder();
            dbuilder.Connection = new System.Data.SQLite.SQLiteConnection(dbStr);
            dbuilder.DbContextType = DbContextType.Sqlite;

            using (var dbContext = new DbContext(dbuilder))
            {
                try
                {
                    bool b = false;
                    dbContext.Open();
                    //事务开始
                    dbContext.BeginTransaction();
                    // Details are inserted only if the master insert reports at least one row. If
                    // it reports none, the method returns false without writing any details.
                    b = dbContext.From<t_bi_kds_sale_master>().Insert(m) > 0;
                    if (b)
                    {
                       b = dbContext.From<t_bi_kds_sale_detail>().Insert(details) > 0;

                    }
                    if (b)
                    {
                        dbContext.CommitTransaction();
                    }
                    else
                    {
                        dbContext.RollbackTransaction();
                    }
                    return b;
                }
                catch (Exception ex)
                {
                    // Any exception while opening the connection or inserting is logged and turned
                    // into a false result, so callers only ever see true or false.
                    Log4NetService.NotesToFile("菜厨发送保存数据出错:"+ex.Message);
                    return false;
                }
            }
        }

        public bool UpdateKDSProductionState(string prodcutid, int qty, int currentstate, int newstate)
        {
            string sql = "update t_bi_kds_sale_detail set lastproductionstate=productionstate,productionstate=@newstate where productid=@productid and qty=@qty and productionstate=@currentstate";
            return DbHelper.ExecuteSql(sql, new System.Data.SQLite.SQLiteParameter[] {
                new System.Data.SQLite.SQLiteParameter("@newstate", newstate), new System.Data.SQLite.SQLiteParameter("@productid", prodcutid),
                new System.Data.SQLite.SQLiteParameter("@qty", qty), new System.Data.SQLite.SQLiteParameter("@currentstate", currentstate) });
        }
    }
}
