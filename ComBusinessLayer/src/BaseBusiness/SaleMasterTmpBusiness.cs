/*
 * Keeps the open bills of table service in the local database: one t_sale_master_tmp row per open
 * table (keyed by saleid, found by tableid), its dishes in t_sale_detail_tmp and their cooking
 * options in t_sale_cook_tmp, always for the current SPID and SID. A table's state is the master's
 * tablestatus (EnumTableStatus: 0 free, 1 opened, 2 ordered, 3 paid, 4 to be cleared); a table
 * without a master row is free. Clearing a table deletes its rows and leaves a t_sale_table_clear
 * record for the upload. Every write runs in one transaction on its own connection; on a SQLite
 * error a call with reAutoFlag false is retried up to five times, one second apart, as
 * PayBusiness does. Written rows get upflag 0 (not uploaded yet).
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Linq;
using System.Threading;
using ComBusinessLayer.IBaseBusiness;
using Dapper;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Newtonsoft.Json;
using SeviceLayer;
using SeviceLayer.DbService;

namespace ComBusinessLayer.BaseBusiness
{
    public class SaleMasterTmpBusiness : ISaleMasterTmpBusiness
    {
        private ITableBusiness tableBusiness = new TableBusiness();

        #region 查询
        public BusinessResult GetMasterTableList(string areaid, string code, int pagesize, int page, string tablestatus = "99", int pagetype = 0)
        {
            return TablePage(QueryMasterTables(areaid, code), pagesize, page, tablestatus);
        }

        public BusinessResult GetCanUniTables(string areaid, string code, int pagesize, int page, string tableid)
        {
            // Tables that can join tableid's union or leave it: the other tables in no union or in tableid's.
            var list = QueryMasterTables(areaid, code).Where(t => t.tableid != tableid && (string.IsNullOrEmpty(t.tmp.unitableid) || t.tmp.unitableid == tableid)).ToList();
            return TablePage(list, pagesize, page, "99");
        }

        public BusinessResult GetCanAddTables(string areaid, string code, int pagesize, int page, string tableid)
        {
            // Tables an order can be added to: the other tables that are open.
            var list = QueryMasterTables(areaid, code).Where(t => t.tableid != tableid && !isFreeTable(t)).ToList();
            return TablePage(list, pagesize, page, "99");
        }

        public bool isFreeTable(tableMasterTmpDto tableMaster)
        {
            return tableMaster.tmp == null || string.IsNullOrEmpty(tableMaster.tmp.saleid) || tableMaster.tmp.tablestatus == EnumTableStatus.Free;
        }

        public t_sale_master_tmpDto GetSaleMasterTmpDtoByTableID(string tableid)
        {
            var master = DbHelper.DbContext.From<t_sale_master_tmp>()
                .Where(m => m.spid == CommBusiness.SPID && m.sid == CommBusiness.SID && m.tableid == tableid)
                .Select().FirstOrDefault();
            return master == null ? null : DtoMapper.Convert<t_sale_master_tmp, t_sale_master_tmpDto>(master);
        }

        public t_sale_master_tmpDto GetSaleMasterTmpDto(string saleid)
        {
            var master = DbHelper.DbContext.From<t_sale_master_tmp>()
                .Where(m => m.spid == CommBusiness.SPID && m.sid == CommBusiness.SID && m.saleid == saleid)
                .Select().FirstOrDefault();
            return master == null ? null : DtoMapper.Convert<t_sale_master_tmp, t_sale_master_tmpDto>(master);
        }

        public List<t_sale_master_tmpDto> QueryUnionSaleMasterList(string unitableid)
        {
            var list = DbHelper.DbContext.From<t_sale_master_tmp>()
                .Where(m => m.spid == CommBusiness.SPID && m.sid == CommBusiness.SID && m.unitableid == unitableid)
                .Select().ToList();
            return DtoMapper.Convert<t_sale_master_tmp, t_sale_master_tmpDto>(list);
        }

        public List<t_sale_master_tmpDto> QueryNotUpFlagList()
        {
            var list = DbHelper.DbContext.From<t_sale_master_tmp>()
                .Where(m => m.spid == CommBusiness.SPID && m.sid == CommBusiness.SID && m.upflag == 0)
                .Select().ToList();
            return DtoMapper.Convert<t_sale_master_tmp, t_sale_master_tmpDto>(list);
        }

        public BusinessResult QueryTableAreaList(int sid, int spid, int ispage, int page, int pagesize, int stopflag, string name, int infototalflag, string field, string type)
        {
            var tables = DbHelper.DbContext.From<t_table_info>().Where(t => t.spid == spid && t.sid == sid && t.stopflag == 0).Select().ToList();
            var areas = DbHelper.DbContext.From<t_table_area>().Where(a => a.spid == spid && a.sid == sid && a.stopflag == stopflag).Select()
                .Where(a => string.IsNullOrEmpty(name) || (a.name ?? "").Contains(name))
                .OrderBy(a => a.isort).ThenBy(a => a.areaid)
                .Select(a => new t_table_areaDto { spid = a.spid, sid = a.sid, areaid = a.areaid, name = a.name, stopflag = a.stopflag, isort = a.isort })
                .ToList();
            if (infototalflag == 1)
            {
                areas.ForEach(a => a.tabletotal = tables.Count(t => t.areaid == a.areaid));
            }
            if (ispage == 1 && pagesize > 0)
            {
                areas = areas.Skip(Math.Max(page - 1, 0) * pagesize).Take(pagesize).ToList();
            }
            return new BusinessResult(true, "", areas);
        }

        public List<t_sale_table_clear> QueryLocalSaleTableClearList(DateTime dtcreatetime)
        {
            return DbHelper.DbContext.From<t_sale_table_clear>()
                .Where(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID && c.upflag == 0 && c.createtime >= dtcreatetime)
                .Select().ToList();
        }
        #endregion

        #region 计算
        public t_sale_master_tmpDto NewMaster(bool RegisterFlag = false)
        {
            var user = CommBusiness.systemParam.SysUserModel;
            t_sale_master_tmpDto master = new t_sale_master_tmpDto();
            master.spid = CommBusiness.GetSPID();
            master.sid = CommBusiness.GetSID();
            master.saleid = CommBusiness.GetVarcharPrimaryID();
            // A registered (table-service) bill takes the table-opening number, a counter sale
            // the current bill number.
            master.billno = RegisterFlag ? CommBusiness.GetTableOpenBillNo() : CommBusiness.GetCurrentBillNo();
            master.billdate = CommBusiness.GetDateTimeNow();
            master.billtype = 1;
            master.machno = CommBusiness.GetMachNo();
            master.cashid = user?.userid ?? "";
            master.cashname = user?.name;
            master.serverid = user?.userid ?? "";
            master.servername = user?.name;
            master.tablestatus = EnumTableStatus.Free;
            master.upflag = 0;
            return master;
        }

        public void InitData(tableMasterTmpDto master, sys_user mealuser = null)
        {
            master.tmp = NewMaster(true);
            master.tmp.tableid = master.tableid;
            master.tmp.tablecode = master.code;
            master.tmp.tablename = master.name;
            master.tmp.tabletypeid = master.tabletypeid;
            master.tmp.personnum = master.person;
            if (mealuser != null)
            {
                master.tmp.serverid = mealuser.userid;
                master.tmp.servername = mealuser.name;
            }
        }

        /// <summary>
        /// Totals the bill from its dishes: retailamt is the list price total, amt the charged
        /// total, dscamt their difference, with the service charge and the minimum spend make-up;
        /// payment is left to the pay lines. Dishes already settled on a tab (fornowid set) count
        /// too: the pay dialog counts their temporary payments as paid.
        /// </summary>
        public void MasterCalc(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool withfornowflag = false)
        {
            var list = detailList ?? new List<t_sale_detail_tmpDto>();
            var master = tableMaster.tmp;
            master.qty = list.Sum(d => d.qty);
            master.retailamt = list.Sum(d => Math.Round(d.qty * d.sellprice, 2) + d.cookaddamt);
            master.amt = list.Sum(d => d.rramt);
            master.roundamt = list.Sum(d => d.roundamt);
            master.dscamt = master.retailamt - master.amt;
            tableMaster.serviceamt = master.serviceamt = CalcServiceAmt(tableMaster);
            tableMaster.lowamt = master.lowamt = CalcLowAmt(tableMaster, list);
        }

        /// <summary>
        /// The table type's service charge: none for servicetype -1, serviceamt once for 0, and
        /// serviceamt per begun hour since the bill was opened for 1.
        /// </summary>
        public decimal CalcServiceAmt(tableMasterTmpDto tableMaster)
        {
            var type = tableBusiness.QueryTableType(tableMaster.tabletypeid ?? tableMaster.tmp?.tabletypeid);
            if (type == null || type.servicetype < 0 || type.serviceamt <= 0)
            {
                return 0;
            }
            if (type.servicetype == 0)
            {
                return type.serviceamt;
            }
            DateTime opened = tableMaster.tmp?.billdate ?? DateTime.Now;
            decimal hours = (decimal)Math.Ceiling(Math.Max((DateTime.Now - opened).TotalMinutes, 1) / 60.0);
            return type.serviceamt * hours;
        }

        /// <summary>
        /// The make-up to the table type's minimum spend (lowamt, per guest when lowtype is 1):
        /// what the dishes fall short of it, never below 0.
        /// </summary>
        public decimal CalcLowAmt(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList)
        {
            var type = tableBusiness.QueryTableType(tableMaster.tabletypeid ?? tableMaster.tmp?.tabletypeid);
            if (type == null || type.lowamt <= 0)
            {
                return 0;
            }
            decimal low = type.lowtype == 1 ? type.lowamt * Math.Max(tableMaster.tmp?.personnum ?? 0, 1) : type.lowamt;
            decimal consumed = (detailList ?? new List<t_sale_detail_tmpDto>()).Sum(d => d.rramt);
            return Math.Max(low - consumed, 0);
        }
        #endregion

        #region 开台 锁台 清台
        public BusinessResult TableOpenPreCheck(tableMasterTmpDto tableMaster)
        {
            var master = GetSaleMasterTmpDtoByTableID(tableMaster.tableid ?? tableMaster.tmp?.tableid);
            if (master != null && master.tablestatus != EnumTableStatus.Free)
            {
                return new BusinessResult(false, "桌台" + master.tablename + "已开台");
            }
            return new BusinessResult(true, "");
        }

        public BusinessResult TableOpen(tableMasterTmpDto tableMaster, bool reAutoFlag = false)
        {
            var check = TableOpenPreCheck(tableMaster);
            if (!check.Success)
            {
                return check;
            }
            var tmp = tableMaster.tmp;
            if (string.IsNullOrEmpty(tmp.saleid))
            {
                InitData(tableMaster);
                tmp = tableMaster.tmp;
            }
            else if (string.IsNullOrEmpty(tmp.billno))
            {
                // a bill that comes with its own saleid (a seated reservation) takes the store, a number and the date as a new one does
                var fresh = NewMaster(true);
                tmp.spid = fresh.spid; tmp.sid = fresh.sid; tmp.billno = fresh.billno; tmp.billdate = fresh.billdate;
            }
            tmp.tableid = tableMaster.tableid ?? tmp.tableid;
            tmp.tablecode = tableMaster.code ?? tmp.tablecode;
            tmp.tablename = tableMaster.name ?? tmp.tablename;
            tmp.tablestatus = EnumTableStatus.ToBeOrder;
            tmp.upflag = 0;
            var model = DtoMapper.Convert<t_sale_master_tmpDto, t_sale_master_tmp>(tmp);
            var result = Save(tmp.tablecode, "开台", reAutoFlag, db =>
            {
                db.From<t_sale_master_tmp>().Where(m => m.spid == model.spid && m.sid == model.sid && m.tableid == model.tableid).Delete();
                return db.From<t_sale_master_tmp>().Insert(model) > 0 ? null : "写入主单失败";
            }, () => TableOpen(tableMaster, true));
            // the opened bill goes back in Data: the host's TableMasterTmpBusiness hands it on to the caller
            if (result.Success)
            {
                result.Data = tmp;
            }
            return result;
        }

        public BusinessResult TableLock(tableMasterTmpDto tableMaster, int flag, bool reAutoFlag = false)
        {
            var tmp = tableMaster.tmp;
            return Save(tmp.tablecode, "锁台", reAutoFlag, db =>
                db.From<t_sale_master_tmp>().Set(m => m.lockflag, flag).Where(m => m.spid == tmp.spid && m.sid == tmp.sid && m.saleid == tmp.saleid).Update() > 0 ? null : "桌台未开台",
                () => TableLock(tableMaster, flag, true));
        }

        public BusinessResult TableLockByUnion(tableMasterTmpDto tableMaster, int flag, bool reAutoFlag = false)
        {
            var tmp = tableMaster.tmp;
            if (string.IsNullOrEmpty(tmp.unitableid))
            {
                return TableLock(tableMaster, flag, reAutoFlag);
            }
            return Save(tmp.tablecode, "合台锁台", reAutoFlag, db =>
                db.From<t_sale_master_tmp>().Set(m => m.lockflag, flag).Where(m => m.spid == tmp.spid && m.sid == tmp.sid && m.unitableid == tmp.unitableid).Update() > 0 ? null : "桌台未开台",
                () => TableLockByUnion(tableMaster, flag, true));
        }

        public BusinessResult TableToBeClear(tableMasterTmpDto tableMaster)
        {
            return SetStatus(tableMaster, EnumTableStatus.ToBeCleared);
        }

        public BusinessResult TableToBePrePaid(tableMasterTmpDto tableMaster)
        {
            return SetStatus(tableMaster, EnumTableStatus.PrePaid);
        }

        public BusinessResult TableClear(tableMasterTmpDto tableMaster, bool reAutoFlag = false)
        {
            var tmp = tableMaster.tmp;
            var clear = NewLocalClearTable(tableMaster);
            return Save(tmp.tablecode, "清台", reAutoFlag, db =>
            {
                DeleteBill(db, tmp.spid, tmp.sid, tmp.saleid);
                db.From<t_sale_table_clear>().Insert(clear);
                return null;
            }, () => TableClear(tableMaster, true));
        }

        public BusinessResult TableClearByMsg(string[] saleids, bool reAutoFlag = false)
        {
            int spid = CommBusiness.SPID, sid = CommBusiness.SID;
            return Save("", "消息清台", reAutoFlag, db =>
            {
                foreach (string saleid in saleids ?? new string[0])
                {
                    DeleteBill(db, spid, sid, saleid);
                }
                return null;
            }, () => TableClearByMsg(saleids, true));
        }

        public t_sale_table_clear NewLocalClearTable(tableMasterTmpDto tableMaster)
        {
            var tmp = tableMaster.tmp;
            return new t_sale_table_clear
            {
                spid = tmp.spid,
                sid = tmp.sid,
                saleid = tmp.saleid,
                billno = tmp.billno,
                tableid = tmp.tableid ?? tableMaster.tableid,
                tablename = tmp.tablename ?? tableMaster.name,
                amt = tmp.amt,
                createtime = CommBusiness.GetDateTimeNow(),
                upflag = 0
            };
        }

        public void UpdateLocalSaleTableClearList(List<t_sale_table_clear> list)
        {
            foreach (var item in list ?? new List<t_sale_table_clear>())
            {
                DbHelper.DbContext.From<t_sale_table_clear>().Set(c => c.upflag, item.upflag).Where(c => c.saleid == item.saleid && c.createtime == item.createtime).Update();
            }
        }
        #endregion

        #region 点菜 保存
        public BusinessResult upSaleMasterTmp(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool reAutoFlag = false)
        {
            var tmp = tableMaster.tmp;
            if (detailList != null && detailList.Count > 0 && tmp.tablestatus == EnumTableStatus.ToBeOrder)
            {
                tmp.tablestatus = EnumTableStatus.ToBePay;
            }
            tmp.upflag = 0;
            var model = DtoMapper.Convert<t_sale_master_tmpDto, t_sale_master_tmp>(tmp);
            return Save(tmp.tablecode, "保存桌台及菜品", reAutoFlag, db =>
            {
                db.From<t_sale_master_tmp>().Where(m => m.spid == model.spid && m.sid == model.sid && m.saleid == model.saleid).Delete();
                if (db.From<t_sale_master_tmp>().Insert(model) <= 0)
                {
                    return "写入主单失败";
                }
                if (detailList != null)
                {
                    db.From<t_sale_detail_tmp>().Where(d => d.spid == model.spid && d.sid == model.sid && d.saleid == model.saleid).Delete();
                    db.From<t_sale_cook_tmp>().Where(c => c.spid == model.spid && c.sid == model.sid && c.saleid == model.saleid).Delete();
                    InsertDetails(db, tmp, detailList);
                }
                return null;
            }, () => upSaleMasterTmp(tableMaster, detailList, true));
        }

        /// <summary>
        /// Adds dishes to an open table: the given dishes replace those with the same onlyid, and
        /// the master is totalled again over all the table's dishes. With unionFlag each dish is
        /// saved under the bill (saleid) it carries, for tables in a union.
        /// </summary>
        public BusinessResult SaveProduct(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool unionFlag, bool reAutoFlag = false)
        {
            var tmp = tableMaster.tmp;
            var list = detailList ?? new List<t_sale_detail_tmpDto>();
            if (!unionFlag)
            {
                list.ForEach(d => d.saleid = tmp.saleid);
            }
            var onlyids = list.Select(d => d.onlyid).ToArray();
            var kept = QueryDetails(tmp.saleid).Where(d => !onlyids.Contains(d.onlyid)).ToList();
            MasterCalc(tableMaster, kept.Concat(list.Where(d => d.saleid == tmp.saleid)).ToList());
            if (list.Count > 0 && tmp.tablestatus == EnumTableStatus.ToBeOrder)
            {
                tmp.tablestatus = EnumTableStatus.ToBePay;
            }
            tmp.upflag = 0;
            var model = DtoMapper.Convert<t_sale_master_tmpDto, t_sale_master_tmp>(tmp);
            return Save(tmp.tablecode, "保存点菜", reAutoFlag, db =>
            {
                db.From<t_sale_detail_tmp>().Where(d => d.spid == tmp.spid && d.sid == tmp.sid && onlyids.Contains(d.onlyid)).Delete();
                db.From<t_sale_cook_tmp>().Where(c => c.spid == tmp.spid && c.sid == tmp.sid && onlyids.Contains(c.onlyid)).Delete();
                InsertDetails(db, tmp, list);
                db.From<t_sale_master_tmp>().Where(m => m.spid == model.spid && m.sid == model.sid && m.saleid == model.saleid).Delete();
                return db.From<t_sale_master_tmp>().Insert(model) > 0 ? null : "写入主单失败";
            }, () => SaveProduct(tableMaster, detailList, unionFlag, true));
        }

        public BusinessResult BatchUpdateSaleTmpData(List<UpSaleMasterTmpParmDto> tableDtos, bool reAutoFlag = false)
        {
            foreach (var item in tableDtos ?? new List<UpSaleMasterTmpParmDto>())
            {
                var result = upSaleMasterTmp(item.tableMaster, item.detailList, reAutoFlag);
                if (!result.Success)
                {
                    return result;
                }
            }
            return new BusinessResult(true, "");
        }

        /// <summary>
        /// Takes back refund lines not yet confirmed: the given dishes (qty below 0) are removed
        /// and the master is totalled again.
        /// </summary>
        public BusinessResult CancelReturnList(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, bool reAutoFlag = false)
        {
            var tmp = tableMaster.tmp;
            var onlyids = (detailList ?? new List<t_sale_detail_tmpDto>()).Where(d => d.qty < 0).Select(d => d.onlyid).ToArray();
            MasterCalc(tableMaster, QueryDetails(tmp.saleid).Where(d => !onlyids.Contains(d.onlyid)).ToList());
            var model = DtoMapper.Convert<t_sale_master_tmpDto, t_sale_master_tmp>(tmp);
            return Save(tmp.tablecode, "取消退单", reAutoFlag, db =>
            {
                db.From<t_sale_detail_tmp>().Where(d => d.spid == tmp.spid && d.sid == tmp.sid && d.saleid == tmp.saleid && onlyids.Contains(d.onlyid)).Delete();
                db.From<t_sale_master_tmp>().Where(m => m.spid == model.spid && m.sid == model.sid && m.saleid == model.saleid).Delete();
                return db.From<t_sale_master_tmp>().Insert(model) > 0 ? null : "写入主单失败";
            }, () => CancelReturnList(tableMaster, detailList, true));
        }

        /// <summary>
        /// Without inTableDto, writes the master back as it is. With it, moves the bill to
        /// inTableDto's table, which must be free.
        /// </summary>
        public BusinessResult updateSaleMasterTmp(tableMasterTmpDto tableMaster, tableMasterTmpDto inTableDto = null, bool reAutoFlag = false)
        {
            var tmp = tableMaster.tmp;
            if (inTableDto != null)
            {
                var check = TableOpenPreCheck(inTableDto);
                if (!check.Success)
                {
                    return check;
                }
                tmp.tableid = inTableDto.tableid;
                tmp.tablecode = inTableDto.code;
                tmp.tablename = inTableDto.name;
            }
            tmp.upflag = 0;
            var model = DtoMapper.Convert<t_sale_master_tmpDto, t_sale_master_tmp>(tmp);
            return Save(tmp.tablecode, "更新桌台", reAutoFlag, db =>
            {
                db.From<t_sale_master_tmp>().Where(m => m.spid == model.spid && m.sid == model.sid && m.saleid == model.saleid).Delete();
                if (inTableDto != null)
                {
                    db.From<t_sale_detail_tmp>().Set(d => d.tableid, model.tableid).Where(d => d.spid == model.spid && d.sid == model.sid && d.saleid == model.saleid).Update();
                }
                return db.From<t_sale_master_tmp>().Insert(model) > 0 ? null : "写入主单失败";
            }, () => updateSaleMasterTmp(tableMaster, inTableDto, true));
        }

        /// <summary>
        /// Each entry holds a master as JSON under "apiSaleMasterTmp" and its new dishes under
        /// "apiSaleDetailTmpList"; all are written in one transaction.
        /// </summary>
        public BusinessResult upUnionSaleMasterTmp(List<Dictionary<object, object>> dicList)
        {
            var items = new List<Tuple<t_sale_master_tmpDto, List<t_sale_detail_tmpDto>>>();
            foreach (var dic in dicList ?? new List<Dictionary<object, object>>())
            {
                object master, details;
                dic.TryGetValue("apiSaleMasterTmp", out master);
                dic.TryGetValue("apiSaleDetailTmpList", out details);
                items.Add(Tuple.Create(JsonConvert.DeserializeObject<t_sale_master_tmpDto>(master?.ToString() ?? "{}"),
                    JsonConvert.DeserializeObject<List<t_sale_detail_tmpDto>>(details?.ToString() ?? "[]") ?? new List<t_sale_detail_tmpDto>()));
            }
            return Save("", "更新合台", false, db =>
            {
                foreach (var item in items)
                {
                    var model = DtoMapper.Convert<t_sale_master_tmpDto, t_sale_master_tmp>(item.Item1);
                    db.From<t_sale_master_tmp>().Where(m => m.spid == model.spid && m.sid == model.sid && m.saleid == model.saleid).Delete();
                    db.From<t_sale_master_tmp>().Insert(model);
                    InsertDetails(db, item.Item1, item.Item2);
                }
                return null;
            }, null);
        }

        public bool ReplaceMasterTmpDtoByMsg(t_sale_master_tmpDto masterTmpDto)
        {
            return InsertSaleMasterTmp(new List<t_sale_master_tmpDto> { masterTmpDto }).Success;
        }

        public BusinessResult InsertSaleMasterTmp(t_sale_master_tmpDto masterTmp, bool reAutoFlag = false)
        {
            return InsertSaleMasterTmp(new List<t_sale_master_tmpDto> { masterTmp }, reAutoFlag);
        }

        public BusinessResult InsertSaleMasterTmp(List<t_sale_master_tmpDto> list, bool reAutoFlag = false)
        {
            var models = DtoMapper.Convert<t_sale_master_tmpDto, t_sale_master_tmp>(list);
            return Save("", "新建主单", reAutoFlag, db =>
            {
                foreach (var model in models)
                {
                    db.From<t_sale_master_tmp>().Where(m => m.spid == model.spid && m.sid == model.sid && m.saleid == model.saleid).Delete();
                    if (db.From<t_sale_master_tmp>().Insert(model) <= 0)
                    {
                        return "写入主单失败";
                    }
                }
                return null;
            }, () => InsertSaleMasterTmp(list, true));
        }

        public void ResetUnionTables(string uniontableid, string cleartableids)
        {
            var tableids = (cleartableids ?? "").Replace("'", "").Split(',', ';');
            DbHelper.DbContext.From<t_sale_master_tmp>()
                .Set(m => m.unitableid, "").Set(m => m.unitableno, "").Set(m => m.unitablename, "").Set(m => m.upflag, 0)
                .Where(m => m.spid == CommBusiness.SPID && m.sid == CommBusiness.SID && m.unitableid == uniontableid && tableids.Contains(m.tableid))
                .Update();
        }

        public void TableUpdateUpFlag(string updateids, int flag)
        {
            var saleids = (updateids ?? "").Replace("'", "").Split(',');
            DbHelper.DbContext.From<t_sale_master_tmp>().Set(m => m.upflag, flag)
                .Where(m => m.spid == CommBusiness.SPID && m.sid == CommBusiness.SID && saleids.Contains(m.saleid)).Update();
        }

        public void TableUpdateUpFlagByTableid(string updateids, int flag)
        {
            var tableids = (updateids ?? "").Replace("'", "").Split(',');
            DbHelper.DbContext.From<t_sale_master_tmp>().Set(m => m.upflag, flag)
                .Where(m => m.spid == CommBusiness.SPID && m.sid == CommBusiness.SID && tableids.Contains(m.tableid)).Update();
        }
        #endregion

        #region 内部
        private List<tableMasterTmpDto> QueryMasterTables(string areaid, string code)
        {
            var masters = DbHelper.DbContext.From<t_sale_master_tmp>()
                .Where(m => m.spid == CommBusiness.SPID && m.sid == CommBusiness.SID).Select().ToList();
            var list = new List<tableMasterTmpDto>();
            foreach (var table in tableBusiness.QueryTableList())
            {
                if (!string.IsNullOrEmpty(areaid) && table.areaid != areaid) continue;
                if (!string.IsNullOrEmpty(code) && !(table.code ?? "").Contains(code) && !(table.name ?? "").Contains(code)) continue;
                var item = new tableMasterTmpDto
                {
                    spid = table.spid, sid = table.sid, tableid = table.tableid, newtableid = table.tableid, code = table.code, name = table.name,
                    areaid = table.areaid, areaname = table.areaname, tabletypeid = table.tabletypeid, tabletypename = table.tabletypename,
                    person = table.person, stopflag = table.stopflag, isort = table.isort, reservationflag = table.reservationflag
                };
                var master = masters.FirstOrDefault(m => m.tableid == table.tableid);
                item.tmp = master != null
                    ? DtoMapper.Convert<t_sale_master_tmp, t_sale_master_tmpDto>(master)
                    : new t_sale_master_tmpDto { spid = table.spid, sid = table.sid, tableid = table.tableid, tablecode = table.code, tablename = table.name, tablestatus = EnumTableStatus.Free };
                item.unitableid = item.tmp.unitableid;
                list.Add(item);
            }
            return list;
        }

        private BusinessResult TablePage(List<tableMasterTmpDto> list, int pagesize, int page, string tablestatus)
        {
            var count = new tableStatusCountDto
            {
                Count0 = list.Count(t => t.tmp.tablestatus == EnumTableStatus.Free),
                Count1 = list.Count(t => t.tmp.tablestatus == EnumTableStatus.ToBeOrder),
                Count2 = list.Count(t => t.tmp.tablestatus == EnumTableStatus.ToBePay),
                Count3 = list.Count(t => t.tmp.tablestatus == EnumTableStatus.PrePaid),
                Count4 = list.Count(t => t.tmp.tablestatus == EnumTableStatus.ToBeCleared)
            };
            int status;
            if (!string.IsNullOrEmpty(tablestatus) && tablestatus != "99" && int.TryParse(tablestatus, out status))
            {
                list = list.Where(t => (int)t.tmp.tablestatus == status).ToList();
            }
            int total = list.Count;
            if (pagesize > 0)
            {
                list = list.Skip(Math.Max(page - 1, 0) * pagesize).Take(pagesize).ToList();
            }
            return new BusinessResult(true, "", new MasterTableListDto
            {
                total = total,
                pages = pagesize > 0 ? (total + pagesize - 1) / pagesize : 1,
                tableMasterTmpList = new ObservableCollection<tableMasterTmpDto>(list),
                tableStatusCountDto = count
            });
        }

        private List<t_sale_detail_tmpDto> QueryDetails(string saleid)
        {
            var list = DbHelper.DbContext.From<t_sale_detail_tmp>()
                .Where(d => d.spid == CommBusiness.SPID && d.sid == CommBusiness.SID && d.saleid == saleid).Select().ToList();
            return DtoMapper.Convert<t_sale_detail_tmp, t_sale_detail_tmpDto>(list);
        }

        private BusinessResult SetStatus(tableMasterTmpDto tableMaster, EnumTableStatus status)
        {
            var tmp = tableMaster.tmp;
            var result = Save(tmp.tablecode, "更新桌台状态", false, db =>
                db.From<t_sale_master_tmp>().Set(m => m.tablestatus, (int)status).Set(m => m.upflag, 0)
                    .Where(m => m.spid == tmp.spid && m.sid == tmp.sid && m.saleid == tmp.saleid).Update() > 0 ? null : "桌台未开台",
                () => SetStatus(tableMaster, status));
            if (result.Success)
            {
                tmp.tablestatus = status;
            }
            return result;
        }

        private static void InsertDetails(DbContext db, t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> detailList)
        {
            foreach (var detail in detailList)
            {
                detail.spid = master.spid;
                detail.sid = master.sid;
                if (string.IsNullOrEmpty(detail.saleid)) detail.saleid = master.saleid;
                detail.billno = master.billno;
                detail.tableid = master.tableid;
            }
            var details = DtoMapper.Convert<t_sale_detail_tmpDto, t_sale_detail_tmp>(detailList);
            if (details.Count > 0 && db.From<t_sale_detail_tmp>().Insert(details) != details.Count)
            {
                throw new Exception("写入菜品失败");
            }
            var cooks = detailList.Where(d => d.cooklist != null).SelectMany(d => d.cooklist.Select(c =>
            {
                c.spid = d.spid; c.sid = d.sid; c.saleid = d.saleid; c.onlyid = d.onlyid;
                return DtoMapper.Convert<t_sale_cook_tmpDto, t_sale_cook_tmp>(c);
            })).ToList();
            if (cooks.Count > 0)
            {
                db.From<t_sale_cook_tmp>().Insert(cooks);
            }
        }

        private static void DeleteBill(DbContext db, int spid, int sid, string saleid)
        {
            db.From<t_sale_cook_tmp>().Where(c => c.spid == spid && c.sid == sid && c.saleid == saleid).Delete();
            db.From<t_sale_detail_tmp>().Where(d => d.spid == spid && d.sid == sid && d.saleid == saleid).Delete();
            db.From<t_sale_master_tmp>().Where(m => m.spid == spid && m.sid == sid && m.saleid == saleid).Delete();
        }

        /// <summary>
        /// Runs work in one transaction on a new connection; work answers null on success or the
        /// reason to roll back.
        /// </summary>
        private BusinessResult Save(string tablecode, string what, bool reAutoFlag, Func<DbContext, string> work, Func<BusinessResult> retry)
        {
            DbContextBuilder dbContextBuilder = new DbContextBuilder();
            dbContextBuilder.Connection = new SQLiteConnection(DbHelper.getconStr());
            dbContextBuilder.DbContextType = DbContextType.SQLite;
            using (var dbContext = new DbContext(dbContextBuilder))
            {
                try
                {
                    dbContext.Open();
                    dbContext.BeginTransaction();
                    string error = work(dbContext);
                    if (error != null)
                    {
                        dbContext.RollbackTransaction();
                        Log4NetService.NotesToFile("桌号：" + tablecode + "，" + what + "：" + error);
                        return new BusinessResult(false, error);
                    }
                    dbContext.CommitTransaction();
                    return new BusinessResult(true, "");
                }
                catch (Exception ex)
                {
                    dbContext.RollbackTransaction();
                    Log4NetService.NotesToFile("桌号：" + tablecode + "，" + what + "失败" + ex.ToString());
                    if ((ex is SQLiteException || ex.Message.Contains("BusyException")) && !reAutoFlag && retry != null)
                    {
                        for (int tryCount = 1; tryCount <= 5; tryCount++)
                        {
                            Thread.Sleep(1000);
                            Log4NetService.NotesToFile(String.Format("桌号：{0}，{1}失败第{2}次重试", tablecode, what, tryCount));
                            var result = retry();
                            if (result.Success)
                            {
                                return result;
                            }
                        }
                    }
                    return new BusinessResult(false, what + "失败:" + ex.Message);
                }
            }
        }
        #endregion
    }
}
