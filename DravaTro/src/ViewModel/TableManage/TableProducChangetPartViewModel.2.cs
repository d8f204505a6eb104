/*
 * Lets the user move chosen quantities of one table's open order lines to another table's order.
 * The constructor loads the source order into outParm once, computes each line's remaining
 * quantity and shows the movable lines ten to a page. The quantity commands edit those line
 * objects in place, and CalcSumModel totals them. OkCommandExecute copies outParm, reads the
 * target order fresh, moves whole lines or splits partial ones (set-meal children scaled with
 * their parent), recalculates both headers and saves both together. The online sync, the backup
 * log line and, when PartChangePrintFlag is 1, the transfer print data all follow only a
 * successful save.
 */
using log4net.Repository.Hierarchy;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using DravaTro.ViewModelHelper;
using StyleCommon.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Models.ReportModels;
using SeviceLayer;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace DravaTro.ViewModel.TableManage
{
    /// <summary>
    /// 翻台ViewModel
    /// </summary>
    public class TableProducChangetPartViewModel : BaseViewModel
    {

        #region Business
        /// <summary>
        /// Created per view model; GetDetailList here reads the source order in the constructor and
        /// the target order again at confirm time.
        /// </summary>
        private IHostTableDetailTmpBusiness hostTableDetailTmpBusiness = new HostTableDetailTmpBusiness();
        /// <summary>
        /// Its IsCombDetail decides which lines the grid shows, and its DetailCalc recalculates
        /// amounts after each quantity change.
        /// </summary>
        private ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();
        /// <summary>
        /// Used only when a set meal is split, to find each child dish's quantity per set.
        /// </summary>
        private IProductBusiness productBusiness = new ProductBusiness();

        /// <summary>
        /// MasterCalc rebuilds an order header from its line list, and is called only once all
        /// lines are moved.
        /// </summary>
        private ISaleMasterTmpBusiness saleMasterTmpBusiness = new SaleMasterTmpBusiness();
        /// <summary>
        /// BatchUpdateSaleTmpData saves source and target orders in one call.
        /// </summary>
        private IHostTableMasterTmpBusiness hostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();
        /// <summary>
        /// The sync and print services below run only after that save has succeeded.
        /// </summary>
        private IApiSaleMasterTmpBusiness apiSaleMasterTmpBusiness = new ApiSaleMasterTmpBusiness();
        private IPrintService printService = new PrintService();
        private IApiPrintBusiness apiPrintBusiness = new ApiPrintBusiness();
        #endregion

        /// <summary>
        /// 被翻台桌的菜品数据
        /// </summary>
        private UpSaleMasterTmpParmDto outParm;

        /// <summary>
        /// 翻台桌号
        /// </summary>
        private tableMasterTmpDto inTable;

        /// <summary>
        /// 选择的菜品清单
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> BindSaleDetailList
        {
            get
            {
                return _bindSaleDetailList;
            }
            set
            {
                // Each page change assigns a new collection, so the grid is refreshed by this
                // notification.
                _bindSaleDetailList = value;
                this.RaisePropertyChanged(() => BindSaleDetailList);
            }
        }
        private ObservableCollection<t_sale_detail_tmpDto> _bindSaleDetailList;

        /// <summary>
        /// 分页数据源
        /// </summary>
        public PageFooterModel PageFooter
        {
            get
            {
                return _pageFooter;
            }
            set
            {
                _pageFooter = value;
                this.RaisePropertyChanged(() => PageFooter);
            }
        }
        private PageFooterModel _pageFooter;

        /// <summary>
        /// 部分翻台打印标识 0---不打印补打标签，1---打印补打标签
        /// </summary>
        public int PartChangePrintFlag
        {
            // Has no change notification; OkCommandExecute reads it once, and only the value 1
            // turns on transfer print marking.
            get => _PartChangePrintFlag; set => _PartChangePrintFlag = value;
        }
        private int _PartChangePrintFlag = 1;
        /// <summary>
        /// 合计信息
        /// </summary>
        public ObservableCollection<SummaryModel> SumModel
        {
            get
            {
                return _sumModel;
            }
            set
            {
                _sumModel = value;
                this.RaisePropertyChanged(() => SumModel);
            }
        }
        /// <summary>
        /// Made once and refilled in place by CalcSumModel, so bound totals update through
        /// collection events.
        /// </summary>
        private ObservableCollection<SummaryModel> _sumModel = new ObservableCollection<SummaryModel>();

        /// <summary>
        /// 添加命令(界面多选框选中事件命令)
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                // Each read returns a new RelayCommand with no CanExecute predicate, so the
                // command never disables its control.
                return new RelayCommand(OkCommandExecute);
            }
        }

        /// <summary>
        /// 取消命令(界面多选框取消选中事件命令)
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(CancelCommandExecute);
            }
        }

        /// <summary>
        /// 加数量
        /// </summary>
        public ICommand NumAddCommand
        {
            get
            {
                // Receives the grid row's line object, which is changed in place.
                return new RelayCommand<t_sale_detail_tmpDto>(NumAddAsyncCommandExecute);
            }
        }

        /// <summary>
        /// 输入改变值
        /// </summary>
        public ICommand TextChangedCommand
        {
            get
            {
                return new RelayCommand<t_sale_detail_tmpDto>(TextChangedCommandExecute);
            }
        }

        /// <summary>
        /// 减数量
        /// </summary>
        public ICommand NumDecCommand
        {
            get
            {
                return new RelayCommand<t_sale_detail_tmpDto>(NumDecCommandExecute);
            }
        }

        /// <summary>
        /// 上页
        /// </summary>
        public ICommand PageUpCommand
        {
            get
            {
                return new RelayCommand(PageUpCommandExecute);
            }
        }

        /// <summary>
        /// 下页
        /// </summary>
        public ICommand PageDownCommand
        {
            get
            {
                return new RelayCommand(PageDownCommandExecute);
            }
        }


        /// <summary>
        /// 翻台viewmodel
        /// </summary>
        /// <param name="outTable">被翻台桌号</param>
        /// <param name="inTable">翻台桌号</param>
        public TableProducChangetPartViewModel(tableMasterTmpDto outTable, tableMasterTmpDto inTable, int ChangePrintFlag = 1)
        {
            this.inTable = inTable;//赋值翻台桌号
            // 分页数据初始化
            PageFooter = new PageFooterModel();
            // Load uses this size to slice pages, so it is set ahead of the first Load call.
            PageFooter.PageSize = 10;//20190918 改为10一页
            // Overrides the default flag of 1 with the caller's value.
            PartChangePrintFlag = ChangePrintFlag;

            var outData = hostTableDetailTmpBusiness.GetDetailList(outTable, false);
            // If the read fails or returns no data, a message is shown and the constructor
            // returns, leaving outParm unset and neither a page nor a totals row built.
            if (!outData.Success)
            {
                CMessageBox.Show("【" + outTable.name + "】菜品数据不存在，刷新或重新登陆再试", 3);
                return;
            }
            if (outData.Data == null)
            {
                CMessageBox.Show("【" + outTable.name + "】菜品数据为空，刷新再试", 3);
                return;
            }

            outParm = outData.Data as UpSaleMasterTmpParmDto;

            if (outParm.detailList != null)
            {
                foreach (var detail in outParm.detailList)
                {
                    // Remaining quantity is qty minus subqty, e.g. 5 minus 2 gives 3; it is the
                    // upper limit for what may be moved from this line.
                    detail.rbqty = detail.qty - detail.subqty;
                }
            }
            else
            {
                outParm.detailList = new List<t_sale_detail_tmpDto>();
            }

            // 分页数据初始化
            PageFooter.RowCount = outParm.detailList.Where(a => a.rbqty > 0 && !saleDetailTmpBusiness.IsCombDetail(a)).Count();
            // Counts lines with rbqty above zero for which IsCombDetail is false, the same filter
            // Load applies. With none, only totals are computed.
            if (PageFooter.RowCount > 0)
            {
                PageFooter.CalcPageCount();//计算页数

                Load(1);
            }


            CalcSumModel();//计算合计
        }


        /// <summary>
        /// Adds one to the typed quantity while it is under rbqty: '2' with rbqty 3 becomes '3',
        /// then stays. Unparsable text is ignored, and totals are not recalculated here.
        /// </summary>
        private void NumAddAsyncCommandExecute(t_sale_detail_tmpDto obj)
        {
            decimal qty;
            if (decimal.TryParse(obj.Displaysubqty, out qty))
            {
                if (qty < obj.rbqty)
                {
                    obj.Displaysubqty = (qty + 1).ToString();
                }
            }
        }

        /// <summary>
        /// Subtracts one from the typed quantity, stopping at zero: a parsed value below 1, such as
        /// '0' or '0.5', is left unchanged, while '1' becomes '0'.
        /// </summary>
        private void NumDecCommandExecute(t_sale_detail_tmpDto obj)
        {
            decimal qty;
            if (decimal.TryParse(obj.Displaysubqty, out qty))
            {
                if (qty < 1)
                {
                    return;
                }

                obj.Displaysubqty = (qty - 1).ToString();
            }
        }

        /// <summary>
        /// Clamps typed input to rbqty, so '7' with rbqty 3 becomes '3', then recalculates totals.
        /// Unparsable or empty text changes nothing and skips the totals update.
        /// </summary>
        private void TextChangedCommandExecute(t_sale_detail_tmpDto obj)
        {
            decimal qty;
            if (decimal.TryParse(obj.Displaysubqty, out qty))
            {
                if (qty > obj.rbqty)
                {
                    obj.Displaysubqty = obj.rbqty.ToString();
                }

                CalcSumModel();//计算合计
            }
        }

        private void CancelCommandExecute()
        {
            // Closes without saving anything; only in-memory source lines have changed before OK.
            BaseClose();
        }

        /// <summary>
        /// Lines with lssubqty above zero are selected; when lssubqty equals qty the whole line
        /// moves, otherwise it is split. Changes are made on outArg, a deep copy, so outParm still
        /// holds the order as loaded for printList and the online sync.
        /// </summary>
        private void OkCommandExecute()
        {
            if (outParm?.detailList == null || outParm.detailList.Count() <= 0)
            {
                return;
            }

            if (!outParm.detailList.Any(c => c.lssubqty > 0))
            {
                CMessageBox.Show("未选择任何菜品，请选择菜品再试", 3);
                return;
            }
            // Number of selected lines; it appears only in the backup log line.
            var lsTempRealProductNum = outParm.detailList.Where(c => c.lssubqty > 0).Count();//本次临时菜品数量
            //0、整理数据
            var outArg = outParm.DeepClone<UpSaleMasterTmpParmDto>();

            // The target order is fetched now, at confirm time, not when the dialog opened.
            var inData = hostTableDetailTmpBusiness.GetDetailList(inTable, false);
            if (!inData.Success)
            {
                CMessageBox.Show("【" + "" + inTable.name + ""+"】菜品数据不存在，刷新或重新登陆再试", 3);
                return;
            }
            if (inData.Data == null)
            {
                CMessageBox.Show("【" + "" + inTable.name + ""+"】菜品数据为空，刷新再试", 3);
                return;
            }
            var inParm = inData.Data as UpSaleMasterTmpParmDto;
            // Every moved or split line takes its saleid from this header, so the move stops
            // without it.
            if (inParm.tableMaster?.tmp == null)
            {
                CMessageBox.Show("【" + "" + inTable.name + ""+"】下座数据不存在，请重新下座再试", 3);
                return;
            }
            // Gives an empty target a list to append to.
            if (inParm.detailList == null)
                inParm.detailList = new List<t_sale_detail_tmpDto>();

            // New lines are numbered after the target's largest seq: seq 1 to 4 gives 5, 6 and so
            // on, and an empty target starts at 1.
            var maxSeq = 0;
            if (inParm.detailList.Any())
                maxSeq = inParm.detailList.Max(c => c.seq);//获取已点菜的菜品清单序号最大值

            // Whole-move set-meal parents are kept here and handled after the loop together with
            // their children.
            var tempDetailList = new List<t_sale_detail_tmpDto>();
            //获取第一部分的数据
            var printList = outParm.detailList.Where(c => c.lssubqty > 0).ToList();
            // Collects a separate copy of every line added to the target, for the transfer print
            // log.
            var modifyTempList = new List<t_sale_detail_tmpDto>();//处理过的临时菜
            // Indices go from last to first, so removing the current line only shifts entries that
            // were already visited.
            foreach (var detail1 in Enumerable.Range(0, outArg.detailList.Count()).Reverse())
            {
                var detail = outArg.detailList[detail1];

                if (detail.lssubqty > 0)
                {
                    // Whole move: id, onlyid and seq stay; the line and its cooking notes take the
                    // target saleid and new timestamps.
                    if (detail.lssubqty == detail.qty)//若粘贴数量等于原数量，则直接插入，粘贴表和原表都移除
                    {
                        //1.赋值新的订单号
                        detail.saleid = inParm.tableMaster.tmp.saleid;
                        detail.createtime = CommBusiness.GetNowMilliSecond();
                        detail.updatetime = CommBusiness.GetNowMilliSecond();
                        if (detail.cooklist?.Count() > 0)
                        {
                            foreach (var item in detail.cooklist)
                            {
                                item.saleid = detail.saleid;
                                item.createtime = CommBusiness.GetNowMilliSecond();
                                item.updatetime = CommBusiness.GetNowMilliSecond();
                            }
                        }
                        // A set-meal parent (combflag 1) is deferred; any other line is added to
                        // the target and print lists as two independent deep clones.
                        if (detail.combflag != 1)
                        {
                            inParm.detailList.Add(detail.DeepClone());
                            modifyTempList.Add(detail.DeepClone());//保存处理过的临时菜                            
                        }
                        else
                            tempDetailList.Add(detail.DeepClone());
                        //3.原表移除
                        outArg.detailList.Remove(detail);
                    }                     
                    else //若临时数量不等于化做数量，则原表减化做数量，是临时表增数量为化做数量的条目
                    {
                        //1.原表减化做数量，除细菜
                        detail.qty = detail.qty - detail.lssubqty;
                        // Partial move, e.g. qty 5 with lssubqty 2: the source line is reduced to
                        // 3 and recalculated, and a clone carrying 2 is added to the target.
                        detail.updatetime = CommBusiness.GetNowMilliSecond();
                        saleDetailTmpBusiness.DetailCalc(detail);//重新计算金额
                        //生成与当前菜品相同的菜品记录，作为拆分出的单独记录放入临时表
                        //1.克隆原表条目
                        var tempDetail = detail.DeepClone();
                        //2.修改克隆表条目的数量，栓夹菜，赋值新的订单号
                        tempDetail.id = 0;
                        // The clone becomes a new record through id 0, a new onlyid and the next
                        // seq, and starts with subqty 0.
                        tempDetail.qty = detail.lssubqty;
                        tempDetail.subqty = 0;
                        tempDetail.seq = ++maxSeq;
                        tempDetail.onlyid = CommBusiness.GetPrimaryID();
                        tempDetail.saleid = inParm.tableMaster.tmp.saleid;
                        tempDetail.createtime = CommBusiness.GetNowMilliSecond();
                        tempDetail.updatetime = CommBusiness.GetNowMilliSecond();
                        if (tempDetail.cooklist?.Count() > 0)
                        {
                            foreach (var item in tempDetail.cooklist)
                            {
                                // The clone's cooking notes receive new cookonlyid values and the
                                // clone's onlyid, separating them from the source line's notes.
                                item.cookonlyid = CommBusiness.GetPrimaryID();
                                item.onlyid = tempDetail.onlyid;
                                item.saleid = tempDetail.saleid;
                                item.createtime = CommBusiness.GetNowMilliSecond();
                                item.updatetime = CommBusiness.GetNowMilliSecond();
                            }
                        }
                        //重新计算金额
                        saleDetailTmpBusiness.DetailCalc(tempDetail);
                        //3.克隆表条目增加到临时表中
                        inParm.detailList.Add(tempDetail.DeepClone());
                        modifyTempList.Add(tempDetail.DeepClone());//保存处理过的临时菜

                        // When the split line is a set-meal parent, its children (combid equal to
                        // its onlyid, combflag 0) are split the same way.
                        if (detail.combflag == 1)//整套菜操作下,
                        {
                            var ll_comb = outArg.detailList.FindAll(c => !string.IsNullOrWhiteSpace(c.combid) && c.combid.Equals(detail.onlyid) && c.combflag == 0);
                            if (ll_comb != null && ll_comb.Count() > 0)
                            {
                                foreach (var comb in ll_comb)
                                {
                                    var oldsetdtl = productBusiness.QueryCombDetailList(comb.combgroupid, comb.productid);
                                    // Uses the per-set quantity from the product's set definition,
                                    // falling back to 1 when none is returned.
                                    if (oldsetdtl == null)
                                        comb.combDetailSetQty = 1;
                                    else
                                        comb.combDetailSetQty = oldsetdtl.qty;
                                    //读取当前套菜销售数量
                                    comb.qty = detail.qty * comb.combDetailSetQty;
                                    // The source child's quantity is reset from the parent's
                                    // remaining sets and recalculated.
                                    saleDetailTmpBusiness.DetailCalc(comb);//重新计算金额

                                    var ll_comb_item = comb.DeepClone();
                                    ll_comb_item.id = 0;
                                    ll_comb_item.seq = ++maxSeq;
                                    // E.g. 2 of 5 sets moved with a child at 2 per set: the source
                                    // child becomes 3 x 2 = 6 and the new child 2 x 2 = 4, tied to
                                    // the new parent by combid.
                                    ll_comb_item.qty = tempDetail.qty * comb.combDetailSetQty;
                                    ll_comb_item.onlyid = CommBusiness.GetPrimaryID();
                                    ll_comb_item.combid = tempDetail.onlyid;
                                    ll_comb_item.saleid = inParm.tableMaster.tmp.saleid;
                                    ll_comb_item.createtime = CommBusiness.GetNowMilliSecond();
                                    ll_comb_item.updatetime = CommBusiness.GetNowMilliSecond();
                                    if (ll_comb_item.cooklist?.Count() > 0)
                                    {
                                        foreach (var item in ll_comb_item.cooklist)
                                        {
                                            item.cookonlyid = CommBusiness.GetPrimaryID();
                                            item.onlyid = ll_comb_item.onlyid;
                                            item.saleid = ll_comb_item.saleid;
                                            item.createtime = CommBusiness.GetNowMilliSecond();
                                            item.updatetime = CommBusiness.GetNowMilliSecond();
                                        }
                                    }
                                    saleDetailTmpBusiness.DetailCalc(ll_comb_item);//重新计算金额
                                    inParm.detailList.Add(ll_comb_item.DeepClone());
                                    modifyTempList.Add(ll_comb_item.DeepClone());//保存处理过的临时菜
                                }
                            }
                        }

                    }
                }
            }

            // Deferred parents still have their onlyid, so their children remaining in outArg are
            // matched by combid, moved to the target with its saleid and removed from the source.
            // Each parent is the same object in both the target and print lists.
            if (tempDetailList.Count > 0)
            {
                foreach (var tempDetail in tempDetailList)
                {
                    tempDetail.createtime = CommBusiness.GetNowMilliSecond();
                    tempDetail.updatetime = CommBusiness.GetNowMilliSecond();
                    inParm.detailList.Add(tempDetail);
                    modifyTempList.Add(tempDetail);//保存处理过的临时菜

                    var tempLLcomb = outArg.detailList.FindAll(c => !string.IsNullOrWhiteSpace(c.combid) && c.combid.Equals(tempDetail.onlyid) && c.combflag == 0);
                    if (tempLLcomb != null && tempLLcomb.Count() > 0)
                    {
                        foreach (var tempcomb in tempLLcomb)
                        {
                            // The calling thread waits 10 ms per child and per parent, between
                            // GetNowMilliSecond calls.
                            Thread.Sleep(10);
                            tempcomb.saleid = inParm.tableMaster.tmp.saleid;
                            tempcomb.createtime = CommBusiness.GetNowMilliSecond();
                            tempcomb.updatetime = CommBusiness.GetNowMilliSecond();
                            if (tempcomb.cooklist?.Count() > 0)
                            {
                                foreach (var item in tempcomb.cooklist)
                                {
                                    item.saleid = tempcomb.saleid;
                                    item.createtime = CommBusiness.GetNowMilliSecond();
                                    item.updatetime = CommBusiness.GetNowMilliSecond();
                                }
                            }
                            inParm.detailList.Add(tempcomb.DeepClone());
                            modifyTempList.Add(tempcomb.DeepClone());//保存处理过的临时菜
                        }

                        outArg.detailList.RemoveAll(c => !string.IsNullOrWhiteSpace(c.combid) && c.combid.Equals(tempDetail.onlyid) && c.combflag == 0);
                    }
                    Thread.Sleep(10);
                }
            }

            // A target that was in Temporary status moves to Temporary_Dinning once it has lines.
            if (inParm.tableMaster.tmp.tablestatus == EnumTableStatus.Temporary)//空座状态时用餐
            {
                inParm.tableMaster.tmp.tablestatus = EnumTableStatus.Temporary_Dinning;
            }
            // Headers are recalculated from the finished line lists before the save.
            saleMasterTmpBusiness.MasterCalc(outArg.tableMaster, outArg.detailList);
            saleMasterTmpBusiness.MasterCalc(inParm.tableMaster, inParm.detailList);

            //1.保存临时表条目
            var outinList = new List<UpSaleMasterTmpParmDto>();
            outinList.Add(outArg);
            outinList.Add(inParm);
            // On a failed save, the message is shown and the method returns before any sync, log
            // or print, with the dialog left open.
            var OutResult = hostTableMasterTmpBusiness.BatchUpdateSaleTmpData(outinList, true);//保存单头、单身的数据
            if (OutResult.Success == false)
            {
                CMessageBox.Show(OutResult.Message, 3);
                return;
            }



            //2.同步微信点单数据
            if (CommBusiness.systemParam.IsOnline)
            {
                // Started on a task that is not awaited, so its result goes unchecked. It receives
                // the source header from outParm, as loaded, and the selected lines in printList.
                Task.Run(() => apiSaleMasterTmpBusiness.ChangeProduct(outParm.tableMaster, inParm.tableMaster, printList));
            }
            // 输出日志备份txt，防止开机意外删除数据导致无法核查信息
            Log4NetService.NotesToFile(String.Format("{0}，【{1}】【{2}】换菜至【{3}】【{4}】", lsTempRealProductNum, outArg.tableMaster.tmp.tablename, outArg.tableMaster.tmp.saleid, inParm.tableMaster.tmp.tablename, inParm.tableMaster.tmp.saleid));

            // 如果勾选了保存转桌打印标识 
            if (this.PartChangePrintFlag == 1)
            {
                // Print marks (dishzcflag 1 and old and new table names and codes) are applied
                // after the save, so the saved orders do not contain them.
                if (modifyTempList?.Count > 0)
                {
                    foreach (var detail in modifyTempList)
                    {
                        detail.dishzcflag = 1;
                        detail.oldtablename = outArg.tableMaster.tmp.tablename;
                        detail.newtablename = inParm.tableMaster.tmp.tablename;
                        detail.oldtablecode = outArg.tableMaster.tmp.tablecode;
                        detail.newtablecode = inParm.tableMaster.tmp.tablecode;
                    }

                    //如果网络通，发送云打印请求
                    if (CommBusiness.systemParam.IsOnline && inParm.tableMaster != null)
                    {
                        // The cloud print request uses printList, the selected source lines; the
                        // local print log uses modifyTempList, the target-side lines.
                        apiPrintBusiness.SendCloudPrintTask(inParm.tableMaster.tmp, printList);//说明:换台 即 更换桌位
                    }
                    // 修改最后一次出单类型
                    inParm.tableMaster.tmp.lastbilltype = 1;

                    //保存换齐打印数据                    
                    printService.SavePrintLog(inParm.tableMaster, modifyTempList, true);
                }
            }

            // Shown only after a successful save; BaseOKClose then ends the dialog.
            CMessageBox.ShowOK("换菜成功", "", 3);

            //4.关闭
            BaseOKClose();
        }

        /// <summary>
        /// 计算数量和金额
        /// </summary>
        private void CalcSumModel()
        {
            // Builds the single totals row: totalQty is the sum of rbqty over all source lines,
            // including lines the grid filters out, and totalInputQty is the sum of lssubqty.
            SumModel.Clear();
            SumModel.Add(new SummaryModel()
            {
                totalQty = outParm.detailList.Sum(c => c.rbqty),//都显示剩余数量，避免可改数值的控件值未更新
                totalInputQty = outParm.detailList.Sum(c => c.lssubqty)
            });
        }

        #region 分页
        /// <summary>
        /// 上页
        /// </summary>
        private void PageUpCommandExecute()
        {
            // Going back stops at page 1, and going forward stops at PageCount.
            if (PageFooter?.CurrentPage > 1)
            {
                Load(PageFooter.CurrentPage - 1);
            }
        }

        /// <summary>
        /// 下页
        /// </summary>
        private void PageDownCommandExecute()
        {
            if (PageFooter?.CurrentPage < PageFooter?.PageCount)
            {
                Load(PageFooter.CurrentPage + 1);
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 载入菜品列表数据
        /// </summary>
        /// <param name="page"></param>
        private void Load(int page)
        {
            this.BindSaleDetailList = outParm.detailList.Where(c => c.rbqty > 0 && !saleDetailTmpBusiness.IsCombDetail(c)).Take(PageFooter.PageSize * page).Skip(PageFooter.PageSize * (page - 1)).ToObservableCollection<t_sale_detail_tmpDto>();
            // The paging commands move from this page number.
            PageFooter.CurrentPage = page;
        }
        #endregion
    }
}
