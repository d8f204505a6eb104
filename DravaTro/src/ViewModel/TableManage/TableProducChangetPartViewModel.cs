/*
 * Loads one table's open order, shows the lines that still have quantity left in ten-row pages,
 * and lets the user choose how much of each to move. The constructor reads the source order once
 * into outParm and works out each line's remaining quantity. The quantity commands and
 * CalcSumModel edit and total those same line objects, and Load pages through them.
 * OkCommandExecute works on a deep copy of outParm and reads the target order fresh. It moves
 * whole lines or splits partial ones, scaling set-meal child lines alongside, then recalculates
 * both headers and saves both in one batch. Only after that save succeeds does it start the online
 * sync, write the backup log line and, when PartChangePrintFlag is 1, record transfer print data.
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
        /// These service objects are created per view model; this one's GetDetailList supplies the
        /// source order in the constructor and, read again, the target order in OkCommandExecute.
        /// </summary>
        private IHostTableDetailTmpBusiness hostTableDetailTmpBusiness = new HostTableDetailTmpBusiness();
        /// <summary>
        /// Used to filter on-screen lines with IsCombDetail and to recalculate a line's amounts
        /// with DetailCalc after its quantity changes.
        /// </summary>
        private ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();
        /// <summary>
        /// Queried only while splitting a set meal, for each child dish's quantity per set.
        /// </summary>
        private IProductBusiness productBusiness = new ProductBusiness();

        /// <summary>
        /// MasterCalc recalculates an order header from a line list, so it runs only after every
        /// line has been moved.
        /// </summary>
        private ISaleMasterTmpBusiness saleMasterTmpBusiness = new SaleMasterTmpBusiness();
        /// <summary>
        /// BatchUpdateSaleTmpData writes the source and target orders in a single call.
        /// </summary>
        private IHostTableMasterTmpBusiness hostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();
        /// <summary>
        /// The online sync and print services below are reached only after that save succeeds.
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
                // Load replaces the whole collection on each page change, so the grid rebinds
                // through this notification rather than through item events.
                _bindSaleDetailList = value;
                this.RaisePropertyChanged(PropertyNameHelper.Get(() => BindSaleDetailList));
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
            // Raises no change notification; it is read once in OkCommandExecute, where 1 turns on
            // transfer print marking and any other value skips it.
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
                this.RaisePropertyChanged(PropertyNameHelper.Get(() => SumModel));
            }
        }
        /// <summary>
        /// Created once; CalcSumModel clears and refills this same collection, so the bound grid
        /// updates through collection events.
        /// </summary>
        private ObservableCollection<SummaryModel> _sumModel = new ObservableCollection<SummaryModel>();

        /// <summary>
        /// 添加命令(界面多选框选中事件命令)
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                // Every read builds a new RelayCommand without a CanExecute predicate, so the
                // command never disables its bound control.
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
                // The parameter is the grid row's line object, which the handler edits in place.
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
            // Load slices pages by this size, so it has to be set before the first Load call
            // below.
            PageFooter.PageSize = 10;//20190918 改为10一页
            // The caller's flag replaces the default of 1.
            PartChangePrintFlag = ChangePrintFlag;

            var outData = hostTableDetailTmpBusiness.GetDetailList(outTable, false);
            // On a failed or empty read, a message is shown and construction stops with outParm
            // unset, no page bound and no totals row.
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
                    // Remaining quantity is what is still open on the line: qty 5 and subqty 2
                    // give rbqty 3. The quantity commands cap the user's input at this value.
                    detail.rbqty = detail.qty - detail.subqty;
                }
            }
            else
            {
                outParm.detailList = new List<t_sale_detail_tmpDto>();
            }

            // 分页数据初始化
            PageFooter.RowCount = outParm.detailList.Where(a => a.rbqty > 0 && !saleDetailTmpBusiness.IsCombDetail(a)).Count();
            // RowCount uses the same filter as Load: lines with rbqty above zero for which
            // IsCombDetail is false. With none, no page is bound and only totals are computed.
            if (PageFooter.RowCount > 0)
            {
                PageFooter.CalcPageCount();//计算页数

                Load(1);
            }


            CalcSumModel();//计算合计
        }


        /// <summary>
        /// Steps the typed quantity up by one while it is below rbqty: '2' with rbqty 3 becomes
        /// '3', and a further press does nothing. Unparsable text is left alone, and totals are not
        /// refreshed here.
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
        /// Steps the typed quantity down by one but never below zero: any parsed value under 1,
        /// such as '0' or '0.5', is left as is, while '1' becomes '0'.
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
        /// Caps typed input at the line's remaining quantity, so '7' with rbqty 3 becomes '3', then
        /// refreshes totals. Text that does not parse, such as an empty box, changes nothing and
        /// leaves totals as they were.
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
            // Closes without saving; until OK is pressed only the in-memory source lines have
            // changed.
            BaseClose();
        }

        /// <summary>
        /// A line is selected when lssubqty is above zero; lssubqty equal to qty moves the whole
        /// line, and anything else splits it. All edits go to outArg, a deep copy, so outParm keeps
        /// the order as loaded, which printList and the online sync read later.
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
            // Count of selected lines, used only in the backup log text.
            var lsTempRealProductNum = outParm.detailList.Where(c => c.lssubqty > 0).Count();//本次临时菜品数量
            //0、整理数据
            var outArg = outParm.DeepClone<UpSaleMasterTmpParmDto>();

            // The target order is read fresh here rather than when the dialog opened.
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
            // New and split lines take their saleid from this header, so the move stops when it is
            // missing.
            if (inParm.tableMaster?.tmp == null)
            {
                CMessageBox.Show("【" + "" + inTable.name + ""+"】下座数据不存在，请重新下座再试", 3);
                return;
            }
            // An empty target gets a new list so that lines can be appended.
            if (inParm.detailList == null)
                inParm.detailList = new List<t_sale_detail_tmpDto>();

            var maxSeq = 0;
            if (inParm.detailList.Any())
                maxSeq = inParm.detailList.Max(c => c.seq);//获取已点菜的菜品清单序号最大值

            // Set-meal parents that move whole wait here until after the loop, when their child
            // lines are moved with them.
            var tempDetailList = new List<t_sale_detail_tmpDto>();
            //获取第一部分的数据
            var printList = outParm.detailList.Where(c => c.lssubqty > 0).ToList();
            // Holds a separate copy of each line added to the target, for the transfer print log.
            var modifyTempList = new List<t_sale_detail_tmpDto>();//处理过的临时菜
            // Indices run from last to first, so removing the current line from outArg.detailList
            // shifts only entries already visited.
            foreach (var detail1 in Enumerable.Range(0, outArg.detailList.Count()).Reverse())
            {
                var detail = outArg.detailList[detail1];

                if (detail.lssubqty > 0)
                {
                    // Whole move: the line keeps its id, onlyid and seq, takes only the target
                    // saleid and new timestamps, and its cooking notes follow it.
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
                        // A set-meal parent (combflag 1) is deferred; any other line goes into the
                        // target list and the print list as two separate deep clones.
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
                        // Partial move, e.g. qty 5 with lssubqty 2: the source line keeps qty 3
                        // and is recalculated here, and a clone with qty 2 becomes a new target
                        // line.
                        detail.updatetime = CommBusiness.GetNowMilliSecond();
                        saleDetailTmpBusiness.DetailCalc(detail);//重新计算金额
                        //生成与当前菜品相同的菜品记录，作为拆分出的单独记录放入临时表
                        //1.克隆原表条目
                        var tempDetail = detail.DeepClone();
                        //2.修改克隆表条目的数量，栓夹菜，赋值新的订单号
                        tempDetail.id = 0;
                        // id 0, a fresh onlyid and the next seq make the clone a new record;
                        // subqty restarts at 0 on it.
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
                                // Cooking notes on the clone get new cookonlyid values and point
                                // at the clone's onlyid, so they stay distinct from the source
                                // line's notes.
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

                        // Splitting a set-meal parent also splits each child line whose combid
                        // equals the parent's onlyid and whose combflag is 0.
                        if (detail.combflag == 1)//整套菜操作下,
                        {
                            var ll_comb = outArg.detailList.FindAll(c => !string.IsNullOrWhiteSpace(c.combid) && c.combid.Equals(detail.onlyid) && c.combflag == 0);
                            if (ll_comb != null && ll_comb.Count() > 0)
                            {
                                foreach (var comb in ll_comb)
                                {
                                    var oldsetdtl = productBusiness.QueryCombDetailList(comb.combgroupid, comb.productid);
                                    // The per-set quantity comes from the product's set
                                    // definition, or 1 when none is found.
                                    if (oldsetdtl == null)
                                        comb.combDetailSetQty = 1;
                                    else
                                        comb.combDetailSetQty = oldsetdtl.qty;
                                    //读取当前套菜销售数量
                                    comb.qty = detail.qty * comb.combDetailSetQty;
                                    // The source child's quantity is rebuilt from the sets left on
                                    // the parent and then recalculated.
                                    saleDetailTmpBusiness.DetailCalc(comb);//重新计算金额

                                    var ll_comb_item = comb.DeepClone();
                                    ll_comb_item.id = 0;
                                    ll_comb_item.seq = ++maxSeq;
                                    // E.g. 5 sets with 2 moved and a child at 2 per set: the
                                    // source child becomes 3 x 2 = 6 and the new child 2 x 2 = 4,
                                    // linked to the new parent through combid.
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

            // Deferred parents keep their onlyid, so their children, still in outArg, are found by
            // combid, given the target saleid, added to the target and removed from the source.
            // Each parent itself is added as one shared object to both the target and print lists.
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
                            // Each sleep holds the calling thread for 10 ms, once per child and
                            // once per parent, between GetNowMilliSecond calls.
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

            // A target in Temporary status becomes Temporary_Dinning when it receives lines.
            if (inParm.tableMaster.tmp.tablestatus == EnumTableStatus.Temporary)//空座状态时用餐
            {
                inParm.tableMaster.tmp.tablestatus = EnumTableStatus.Temporary_Dinning;
            }
            // Both headers are recalculated from their final line lists before saving.
            saleMasterTmpBusiness.MasterCalc(outArg.tableMaster, outArg.detailList);
            saleMasterTmpBusiness.MasterCalc(inParm.tableMaster, inParm.detailList);

            //1.保存临时表条目
            var outinList = new List<UpSaleMasterTmpParmDto>();
            outinList.Add(outArg);
            outinList.Add(inParm);
            // If the batch save fails, its message is shown and nothing is synced, logged or
            // printed; the dialog stays open.
            var OutResult = hostTableMasterTmpBusiness.BatchUpdateSaleTmpData(outinList, true);//保存单头、单身的数据
            if (OutResult.Success == false)
            {
                CMessageBox.Show(OutResult.Message, 3);
                return;
            }



            //2.同步微信点单数据
            if (CommBusiness.systemParam.IsOnline)
            {
                // The sync runs on an unawaited task, so its outcome is not checked. It gets the
                // source header as loaded, from outParm, and the selected lines in printList.
                Task.Run(() => apiSaleMasterTmpBusiness.ChangeProduct(outParm.tableMaster, inParm.tableMaster, printList));
            }
            // 输出日志备份txt，防止开机意外删除数据导致无法核查信息
            Log4NetService.NotesToFile(String.Format("{0}，【{1}】【{2}】换菜至【{3}】【{4}】", lsTempRealProductNum, outArg.tableMaster.tmp.tablename, outArg.tableMaster.tmp.saleid, inParm.tableMaster.tmp.tablename, inParm.tableMaster.tmp.saleid));

            // 如果勾选了保存转桌打印标识 
            if (this.PartChangePrintFlag == 1)
            {
                // Print marks (dishzcflag 1 and the old and new table names and codes) are set
                // after the save, so the saved orders do not carry them.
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
                        // Cloud printing gets printList, the selected source lines, while the
                        // local print log gets modifyTempList, the lines as added to the target.
                        apiPrintBusiness.SendCloudPrintTask(inParm.tableMaster.tmp, printList);//说明:换台 即 更换桌位
                    }
                    // 修改最后一次出单类型
                    inParm.tableMaster.tmp.lastbilltype = 1;

                    //保存换齐打印数据                    
                    printService.SavePrintLog(inParm.tableMaster, modifyTempList, true);
                }
            }

            // Reached only after a successful save; BaseOKClose then closes the dialog.
            CMessageBox.ShowOK("换菜成功", "", 3);

            //4.关闭
            BaseOKClose();
        }

        /// <summary>
        /// 计算数量和金额
        /// </summary>
        private void CalcSumModel()
        {
            // Rebuilds the single totals row: totalQty sums rbqty over every source line,
            // including lines the grid filters out, and totalInputQty sums lssubqty.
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
            // Paging stops at page 1 going back and at PageCount going forward.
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
            // The paging commands step from this value.
            PageFooter.CurrentPage = page;
        }
        #endregion
    }
}
