// Test helper: the main window's start (MainViewModel.Init after an online login), the POS's first tap and the
// must-order check of both pay screens (MustHelper), run inside a ProgramFolderCopy after LoginProbe or PosProbe
// set the store up; each returns plain values.
using ComBusinessLayer.AIBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.BaseBusiness.PromBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.ViewModelHelper;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DravaTro.Tests.Pay
{
    public class MustAndMainInitProbe : MarshalByRefObject
    {
        /// <summary>MainViewModel.Init's business calls in its order; the steps passed, or the step that threw.</summary>
        public string MainInit()
        {
            string step = "machine";
            try
            {
                var param = new ParamBusiness();
                new LocalLoginBusiness().GetMachineByCode(CommBusiness.MachNo);
                step = "params";
                param.LoadParameter(CommBusiness.mSystemParam, "8");
                param.LoadParameter(CommBusiness.tableParam, "9");
                param.LoadParameter(CommBusiness.orderDishesParam, "10");
                param.LoadParameter(CommBusiness.cashRegisterParam, "11");
                param.LoadParameter(CommBusiness.digitalScaleParam, Constants.SYS_DigitalScaleParam);
                param.LoadParameter(CommBusiness.voiceCallParamDto, "18");
                param.LoadParameter(CommBusiness.aiPosParam, "21");
                param.LoadParameter(CommBusiness.versionServiceParamDto, Constants.VersionServiceParaType);
                param.LoadParameter(CommBusiness.scanCodeOrderParamDto, "3");
                param.LoadParameter(CommBusiness.stockParamDto, "7");
                CommBusiness.displayCashboxParam = param.GetDisplayCashBox();
                CommBusiness.SetPaymentPlat();
                AIFoodBusiness.SetAIPlatfom();
                PromBusinessManage.LoadPromotion();
                step = "shortcut keys";
                if (param.GetShortcutkeyCount() == 0)
                {
                    var keys = new List<t_bi_shortcutkey>();
                    param.SetShortcutkeyParam(keys, typeof(t_bi_tableshortcutkeyDto).GetProperties(), new t_bi_tableshortcutkeyDto(), Constants.SYS_TableshortcutKeyPARAMETER);
                    param.SetShortcutkeyParam(keys, typeof(t_bi_posshortcutkeyDto).GetProperties(), new t_bi_posshortcutkeyDto(), Constants.SYS_PoshortcutKeyPARAMETER);
                    param.SetShortcutkeyParam(keys, typeof(t_bi_orderdisheskeyDto).GetProperties(), new t_bi_orderdisheskeyDto(), Constants.SYS_OrderDishesKeyPARAMETER);
                    param.UpdateShortcutkeyParameter(keys);
                }
                param.InitPayShortKey();
                step = "landing page";
                // the POS page (store flag 1): its counter bill and first category's dishes
                new SaleMasterTmpBusiness().NewMaster(false);
                var types = new ProductBusiness().GetLevel1TypeList();
                new ProductBusiness().GetLevel2TypeList(types.FirstOrDefault()?.typeid);
                new ProductBusiness().GetBindProductList(types.FirstOrDefault(), "", 20, 1, 0, 1);
                new SaleMasterBusiness().GetRegisterBillCount();
                step = "queue";
                try
                {
                    UpdateProgram.Start(1, CommBusiness.systemParam.StoreInfo.account, CommBusiness.systemParam.StoreInfo.code, CommBusiness.GetMachNo(), 0);
                }
                finally
                {
                    UpdateProgram.Exit();
                }
                step = "take-out and scan orders";
                // the store's host machine (mall-order flag "1", as the login hands it out) takes the platforms' orders
                if (CommBusiness.GetMachGetMallOrderFlag() != "1")
                    return "an extension: " + CommBusiness.GetMachGetMallOrderFlag();
                CommBusiness.takeOutOrderBusiness.Init();
                CommBusiness.scanCodeOrderBusiness.Init();
                step = "scale";
                new DigitalScaleBusiness(CommBusiness.digitalScaleParam);
                step = "printers";
                new PrintService().InitThreadByPrinter();
                step = "oem";
                OEMService.LoadOEM();
                step = "templates";
                var reps = new PrnModelBusiness().GetMultiPrintDetailModel();
                if (reps != null && reps.Count() > 0)
                {
                    new ImgBusiness().DownRepModelImage(reps);
                }
                return "end";
            }
            catch (Exception e)
            {
                return step + ": " + e.Message;
            }
        }

        /// <summary>
        /// The POS's first tap on a dish of a new counter bill (ActionProductSelected): the fast-food must check
        /// (POSMustProcutCheck's rules), then ProductCommand's checks and line; "rules|productid qty rramt".
        /// </summary>
        public string FirstTap(string productid)
        {
            var table = new tableMasterTmpDto { tmp = new SaleMasterTmpBusiness().NewMaster(false) };
            var rules = MustHelper.GetMustList("", 1);
            var product = new ProductBusiness().QueryProduct(productid);
            if (product.stopflag == 1 || !new ProductBusiness().CheckProductDate(product))
                return rules?.Count + "|refused";
            var line = new SaleDetailTmpBusiness().NewSaleDetailTmpDto(product);
            line.saleid = table.tmp.saleid;
            // (the sold-out check, PosManageHelper.CheckProductWarn, runs at the counter only with warncheck "1")
            new SaleDetailTmpBusiness().ReloadPrice(line, null, table.tmp.amt + line.rramt);
            return rules?.Count + "|" + line.productid + " " + line.qty.ToString("0.##") + " " + line.rramt.ToString("0.##");
        }

        /// <summary>
        /// A rule downloaded as LoginLoadingViewModel stores t_must_master/t_must_product (BatchUpdateList of the
        /// server's rows): name, the area it holds for, the checks it is flagged for (checkflag at the counter,
        /// outcheckflag at the table), every guest one of the listed dishes (mustrule 1).
        /// </summary>
        public void DownloadRule(string billid, string name, string areaid, string productid)
        {
            DbHelper.DbContext.From<t_must_master>().BatchUpdateList(new List<t_must_master>
            {
                new t_must_master { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), billid = billid, name = name, areaid = areaid, mustrule = 1, checkflag = 1, outcheckflag = 1 }
            }, CommBusiness.GetSID(), CommBusiness.GetSPID());
            DbHelper.DbContext.From<t_must_product>().BatchUpdateList(new List<t_must_product>
            {
                new t_must_product { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), billid = billid, productid = productid }
            }, CommBusiness.GetSID(), CommBusiness.GetSPID());
        }

        /// <summary>
        /// The pay buttons' must check (MustHelper.PayCheckMust) of a bill of the dishes given (productid, qty): the
        /// table screen's (fast-food flag 0, jydf 1) for a table of the area and guests, or the POS's counter bill
        /// (flag 1, jydf 0). "True" or "False rule names".
        /// </summary>
        public string PayCheck(bool counter, string areaid, int guests, string[] productids, decimal[] qtys)
        {
            var table = new tableMasterTmpDto { areaid = areaid, tmp = new t_sale_master_tmpDto { personnum = guests } };
            var lines = productids.Select((p, i) => new t_sale_detail_tmpDto { productid = p, qty = qtys[i] }).ToList();
            var result = MustHelper.PayCheckMust(counter ? 1 : 0, table, lines, counter ? 0 : 1);
            return (result.Success + " " + result.Message).Trim();
        }

        /// <summary>
        /// The table screen on the seed's tables (downloaded as the loading window does): the table of the code opened for
        /// the guests and ordered one of the dish (upSaleMasterTmp with the bill's lines), then the pay button as pay(1) runs it on the table the
        /// refresh lists (its area from the seed): the must check (PayCheckMust on the bill's lines), and once it fails
        /// another of the dish ordered and the check run again; then no sale saved yet, the bill loaded and totalled, the table
        /// locked, the pay dialog's cash with change (InsertSalePaywayDto, PayCalculation, payment, SavePayInfo) and clearDesk.
        /// "check|check again|amt change saved|bill left on the table".
        /// </summary>
        public string TablePay(string code, int guests, string productid, decimal cash)
        {
            CommBusiness.systemParam.IsOnline = true;
            var login = new DravaTro.Tests.Start.LoginProbe();
            login.Download("t_table_area");
            login.Download("t_table_info");
            CommBusiness.systemParam.IsOnline = false;
            var host = new ComBusinessLayer.HostBusiness.HostTableMasterTmpBusiness();
            var saleTmp = new SaleMasterTmpBusiness();
            Func<tableMasterTmpDto> listed = () => ((MasterTableListDto)host.GetTableInfoList("", "", 35, 1, "99", 1).Data).tableMasterTmpList.First(t => t.code == code);
            var table = listed();
            table.person = guests;
            host.TableOpeFull(table, false);
            table.tmp = saleTmp.GetSaleMasterTmpDtoByTableID(table.tableid);
            var checks = new List<string>();
            for (int i = 0; i < 2; i++)
            {
                var line = new SaleDetailTmpBusiness().NewSaleDetailTmpDto(new ProductBusiness().QueryProduct(productid));
                line.saleid = table.tmp.saleid;
                new SaleDetailTmpBusiness().ReloadPrice(line, null, table.tmp.amt + line.rramt, false);
                new SaleDetailTmpBusiness().DetailCalc(line);
                // the order button saves the bill's lines with the new one (upSaleMasterTmp replaces them all)
                var ordered = new SaleDetailTmpBusiness().QuerySaleDetailList(table.tmp.saleid);
                ordered.Add(line);
                host.upSaleMasterTmp(table, ordered, false);
                var current = listed();
                var check = MustHelper.PayCheckMust(0, current, new SaleDetailTmpBusiness().QuerySaleDetailList(current.tmp.saleid), 1);
                checks.Add((check.Success + " " + check.Message).Trim());
                if (check.Success)
                    break;
            }
            var payTable = listed();
            if (new SaleMasterBusiness().QuerySaleMaster(payTable.tmp.saleid) != null)
                return string.Join("|", checks) + "|a sale already stands";
            var bill = (UpSaleMasterTmpParmDto)new ComBusinessLayer.HostBusiness.HostTableDetailTmpBusiness().GetDetailList(payTable, true).Data;
            saleTmp.MasterCalc(payTable, bill.detailList);
            var master = payTable.tmp;
            master.billno = CommBusiness.GetCurrentBillNo();
            host.TableLock(payTable, 1);
            var pay = new PayBusiness();
            var way = pay.QueryPaywayList().Single(w => w.payid == Constants.PAY_CASH);
            var lines = pay.InsertSalePaywayDto(master.saleid, way, cash, cash - master.Dueinamt, new ObservableCollection<t_sale_paywayDto>());
            pay.PayCalculation(master, way, cash);
            master.payment = lines.Where(c => c.payid != Constants.PAY_REMOVE).Sum(c => c.payamt);
            bool saved = pay.SavePayInfo(master, new ObservableCollection<t_sale_detail_tmpDto>(bill.detailList), lines);
            host.TableClear(payTable, true);
            return string.Join("|", checks) + "|" + master.amt.ToString("0.##") + " " + master.changeamt.ToString("0.##") + " " + saved
                + "|" + (saleTmp.GetSaleMasterTmpDtoByTableID(payTable.tableid) != null);
        }

        /// <summary>The sold-out screen's dish list (SellOutManageViewModel.BindProductInfo, no category, page 1 of 10), with
        /// the store's row stored as the login's download stores sys_store.</summary>
        public string[] SoldOutDishes()
        {
            DbHelper.DbContext.From<sys_store>().BatchUpdateList(new List<sys_store> { CommBusiness.systemParam.StoreInfo }, CommBusiness.GetSID(), CommBusiness.GetSPID());
            var result = new ProductBusiness().GetBindProductWarnList(null, "", 10, 1);
            return ((List<t_bi_productwarnDto>)result.ArrayData[2]).Select(p => p.productid + " " + p.specid).ToArray();
        }
    }
}
