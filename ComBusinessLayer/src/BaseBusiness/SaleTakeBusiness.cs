/*
 * Keeps the pickup numbers of fast-food and take-away bills (t_sale_take) in the local database.
 * A paid bill that carries a take code gets one row (flowno = the bill's takecode), written with
 * upflag 0 until UpSaleOrderBusiness has sent it to the head office and UpdateUpflag marks the sent
 * ids. A new take code is the till number followed by the next four-digit number of the day,
 * counted over today's rows, skipping numbers with a 7 or a 4 and wrapping inside the start-end
 * range as the FilterTable* system parameters ask (the same rule SaleMasterBusiness.3 writes for
 * fast-food table numbers).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Dapper;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;

namespace ComBusinessLayer.BaseBusiness
{
    public class SaleTakeBusiness : ISaleTakeBusiness
    {
        public t_sale_takeDto NewSaleTake(t_sale_master_tmpDto master)
        {
            return new t_sale_takeDto
            {
                spid = master.spid,
                sid = master.sid,
                saleid = master.saleid,
                billno = master.billno,
                billdate = master.billdate,
                billtype = master.billtype,
                flowno = master.takecode,
                machno = master.machno,
                mallbillid = master.mallbillid,
                upflag = 0,
                retailamt = master.retailamt,
                amt = master.amt,
                dscamt = master.dscamt
            };
        }

        public t_sale_take NewSaleTake(t_sale_master master)
        {
            return new t_sale_take
            {
                spid = master.spid,
                sid = master.sid,
                saleid = master.saleid,
                billno = master.billno,
                billdate = master.billdate,
                billtype = master.billtype,
                flowno = master.takecode,
                machno = master.machno,
                mallbillid = master.mallbillid,
                upflag = 0,
                retailamt = master.retailamt,
                amt = master.amt,
                dscamt = master.dscamt
            };
        }

        public bool InsertSaleTake(t_sale_takeDto takeDto)
        {
            var model = DtoMapper.Convert<t_sale_takeDto, t_sale_take>(takeDto);
            DbHelper.DbContext.From<t_sale_take>().Where(t => t.spid == model.spid && t.sid == model.sid && t.saleid == model.saleid).Delete();
            return DbHelper.DbContext.From<t_sale_take>().Insert(model) > 0;
        }

        public List<t_sale_takeDto> GetUpLoadSaleTake()
        {
            var list = DbHelper.DbContext.From<t_sale_take>().Where(t => t.spid == CommBusiness.SPID && t.sid == CommBusiness.SID && t.upflag == 0).Select().ToList();
            return DtoMapper.Convert<t_sale_take, t_sale_takeDto>(list);
        }

        /// <summary>
        /// list holds the sent rows' ids, separated by commas.
        /// </summary>
        public void UpdateUpflag(string list)
        {
            var ids = (list ?? "").Split(',').Select(i => i.Trim('\'', ' ')).Where(i => i.Length > 0).Select(int.Parse).ToArray();
            DbHelper.DbContext.From<t_sale_take>().Set(t => t.upflag, 1).Where(t => ids.Contains(t.id)).Update();
        }

        public string GetFastFoodMaxTableNo()
        {
            int tableNo = 0;
            var result = DbHelper.DbContext.ExecuteScalar<int?>("select max(cast(substr(flowno, -4) as integer)) from t_sale_take where spid=@spid and sid=@sid and billdate>=@today",
                new { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), today = DateTime.Today });
            if (result != null)
            {
                tableNo = result.Value;
            }
            tableNo++;
            if (CommBusiness.mSystemParam.FilterTableType == "1" || CommBusiness.mSystemParam.FilterTableType == "3")
            {
                while (tableNo.ToString().Contains("7"))
                {
                    tableNo++;
                }
            }
            if (CommBusiness.mSystemParam.FilterTableType == "2" || CommBusiness.mSystemParam.FilterTableType == "4")
            {
                while (tableNo.ToString().Contains("4"))
                {
                    tableNo++;
                }
            }
            int tableStart = 0;
            int tableEnd = 0;
            int.TryParse(CommBusiness.mSystemParam.FilterTableStart, out tableStart);
            int.TryParse(CommBusiness.mSystemParam.FilterTableEnd, out tableEnd);
            if (tableStart > 0 && tableEnd > 0 && (tableNo > tableEnd || tableNo < tableStart))
            {
                tableNo = tableStart;
            }
            return Convert.ToInt32(CommBusiness.GetMachNo()).ToString() + tableNo.ToString().PadLeft(4, '0');
        }

        public void SetFastTakeCode(t_sale_master_tmpDto master)
        {
            if (string.IsNullOrWhiteSpace(master.takecode))
            {
                master.takecode = GetFastFoodMaxTableNo();
            }
        }
    }
}
