/*
 * Moves chosen quantities of dishes from one table's open order into another table's order. On
 * construction the source order is loaded once into outParm, each line's remaining quantity is
 * computed, and movable lines are bound ten per page. The quantity commands adjust those same line
 * objects, and CalcSumModel keeps a totals row. OkCommandExecute copies outParm, reads the target
 * order fresh, moves whole lines or splits partial ones with set-meal children scaled to match,
 * recalculates both headers and saves both in one batch. Sync, backup logging and, when
 * PartChangePrintFlag is 1, transfer print data follow only a successful save.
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
            /// Service objects are made per view model; GetDetailList here loads the source order
            /// at construction and the target order again on OK.
            /// </summary>
            private IHostTableDetailTmpBusiness hostTableDetailTmpBusiness = new HostTableDetailTmpBusiness();
            /// <summary>
            /// IsCombDetail filters the lines the grid shows; DetailCalc recalculates amounts
            /// whenever a line's quantity is changed.
            /// </summary>
            private ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();
            /// <summary>
            /// Needed only when splitting a set meal, to get each child dish's quantity per set.
            /// </summary>
            private IProductBusiness productBusiness = new ProductBusiness();

            /// <summary>
            /// MasterCalc recomputes an order header from a line list, so it runs after all lines
            /// are in place.
            /// </summary>
            private ISaleMasterTmpBusiness saleMasterTmpBusiness = new SaleMasterTmpBusiness();
            /// <summary>
            /// BatchUpdateSaleTmpData stores the source and target orders together.
            /// </summary>
            private IHostTableMasterTmpBusiness hostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();
            /// <summary>
            /// The sync and print services below are used only once the save has succeeded.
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
                // Load assigns a fresh collection per page, so this notification is what refreshes
                // the grid.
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
                this.RaisePropertyChanged(()=>PageFooter);
            }
        }
        private PageFooterModel _pageFooter;

        /// <summary>
        /// 部分翻台打印标识 0---不打印补打标签，1---打印补打标签
        /// </summary>
        public int PartChangePrintFlag
        {
            // Raises no change notification; OkCommandExecute checks it once, and only 1 enables
            // transfer print marking.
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
        /// Built once and refilled in place by CalcSumModel, so the bound totals follow collection
        /// events.
        /// </summary>
        private ObservableCollection<SummaryModel> _sumModel = new ObservableCollection<SummaryModel>();

        /// <summary>
        /// 添加命令(界面多选框选中事件命令)
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                // A new RelayCommand is built on every read, without a CanExecute predicate, so
                // the command never disables its control.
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
                // The argument is the grid row's line object, edited in place.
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
            // Pages are cut by this size in Load, so it is set before Load is first called below.
            PageFooter.PageSize =10;//20190918 改为10一页
            // The caller's flag replaces the default of 1.
            PartChangePrintFlag=ChangePrintFlag;

            var outData = hostTableDetailTmpBusiness.GetDetailList(outTable,false);
            // A failed or empty read shows a message and ends construction early; outParm stays
            // unset and neither a page nor totals are built.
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
                    // Remaining quantity is qty minus subqty, e.g. 5 and 2 give 3; the quantity
                    // commands never let input exceed it.
                    detail.rbqty = detail.qty - detail.subqty;
                }
            }

            // 分页数据初始化
            if (outParm.detailList == null)
                return;
            PageFooter.RowCount = outParm.detailList.Where(a => a.rbqty > 0 && !saleDetailTmpBusiness.IsCombDetail(a)).Count();
            // Counted with the same filter as Load, lines with rbqty above zero for which
            // IsCombDetail is false. When there are none, only totals are computed.
            if (PageFooter.RowCount > 0)
            {
                PageFooter.CalcPageCount();//计算页数

                Load(1);
            }


            CalcSumModel();//计算合计
        }


        /// <summary>
        /// Increments the typed quantity while it is below rbqty: '2' with rbqty 3 becomes '3', and
        /// further presses do nothing. Unparsable text is skipped, and totals are not updated here.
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
        /// Decrements the typed quantity without going below zero: parsed values under 1, such as
        /// '0' or '0.5', are left alone, while '1' becomes '0'.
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
        /// Limits typed input to rbqty, so '7' with rbqty 3 becomes '3', and then refreshes totals.
        /// Empty or unparsable text makes no change and leaves totals as they were.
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
            // Closes with nothing saved; before OK only the in-memory source lines are changed.
            BaseClose();
        }

        /// <summary>
        /// Selected lines have lssubqty above zero; lssubqty equal to qty moves the line whole, and
        /// any other value splits it. Work happens on outArg, a deep copy, leaving outParm with the
        /// order as loaded for printList and the online sync.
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
            // Selected-line count, used only in the backup log message.
            var lsTempRealProductNum = outParm.detailList.Where(c => c.lssubqty > 0).Count();//本次临时菜品数量
            //0、整理数据
            var outArg = outParm.DeepClone<UpSaleMasterTmpParmDto>();

            // The target order is reread at this point rather than taken from when the dialog
            // opened.
            var inData = hostTableDetailTmpBusiness.GetDetailList(inTable,false);
            if (!inData.Success)
            {
                CMessageBox.Show("【"+""+inTable.name+""+"】菜品数据不存在，刷新或重新登陆再试", 3);
                return;
            }
            if (inData.Data == null)
            {
                CMessageBox.Show("【" + "" + inTable.name + "" + "】菜品数据为空，刷新再试", 3);
                return;
            }
            var inParm = inData.Data as UpSaleMasterTmpParmDto;
            // All moved and split lines get their saleid from this header, so the move cannot go
            // on without it.
            if (inParm.tableMaster?.tmp == null)
            {
                CMessageBox.Show("【" + "" + inTable.name + "" + "】下座数据不存在，请重新下座再试", 3);
                return;
            }
            // Creates a list for an empty target so lines can be appended.
            if (inParm.detailList == null)
                inParm.detailList = new List<t_sale_detail_tmpDto>();

            // Numbering resumes after the target's highest seq: with seq 1 to 4 present, new lines
            // get 5, 6 and so on, and an empty target begins at 1.
            var maxSeq = 0;
            if(inParm.detailList.Any())
                maxSeq = inParm.detailList.Max(c => c.seq);//获取已点菜的菜品清单序号最大值

            // Set-meal parents moving whole are held here and processed after the loop along with
            // their children.
            var tempDetailList = new List<t_sale_detail_tmpDto>();

            //获取第一部分的数据
            var printList = outParm.detailList.Where(c => c.lssubqty > 0).ToList();

            // Keeps its own copy of each line added to the target, for the transfer print log.
            var modifyTempList = new List<t_sale_detail_tmpDto>();//处理过的临时菜

            // The loop walks indices from the end, so removing the current line only shifts
            // entries already handled.
            foreach (var detail1 in Enumerable.Range(0, outArg.detailList.Count()).Reverse())
            {              
                var detail = outArg.detailList[detail1];

                if (detail.lssubqty > 0)
                {
                    // Whole move: id, onlyid and seq are kept; the line and its cooking notes only
                    // take the target saleid and new timestamps.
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
                        // A set-meal parent (combflag 1) is put aside; other lines go into the
                        // target and print lists as two separate deep clones.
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
                        // Partial move, e.g. qty 5 with lssubqty 2: the source line drops to 3 and
                        // is recalculated, and a clone holding 2 is added to the target.
                        detail.updatetime = CommBusiness.GetNowMilliSecond();
                        saleDetailTmpBusiness.DetailCalc(detail);//重新计算金额
                        //生成与当前菜品相同的菜品记录，作为拆分出的单独记录放入临时表
                        //1.克隆原表条目
                        var tempDetail = detail.DeepClone();
                        //2.修改克隆表条目的数量，栓夹菜，赋值新的订单号
                        tempDetail.id = 0;
                        // With id 0, a new onlyid and the next seq the clone is a new record, and
                        // its subqty starts at 0.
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
                                // The clone's cooking notes get new cookonlyid values and the
                                // clone's onlyid, so they are kept apart from the source line's
                                // notes.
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

                        // A split set-meal parent takes its children along: each line with combid
                        // equal to its onlyid and combflag 0 is split too.
                        if (detail.combflag == 1)//整套菜操作下,
                        {
                            var ll_comb = outArg.detailList.FindAll(c => !string.IsNullOrWhiteSpace(c.combid) && c.combid.Equals(detail.onlyid) && c.combflag == 0);
                            if (ll_comb != null && ll_comb.Count() > 0)
                            {
                                foreach (var comb in ll_comb)
                                {
                                    var oldsetdtl = productBusiness.QueryCombDetailList(comb.combgroupid, comb.productid);
                                    // The per-set quantity is read from the product's set
                                    // definition, and is 1 when nothing is found.
                                    if (oldsetdtl == null)
                                        comb.combDetailSetQty = 1;
                                    else
                                        comb.combDetailSetQty = oldsetdtl.qty;
                                    //读取当前套菜销售数量
                                    comb.qty = detail.qty * comb.combDetailSetQty;
                                    // The source child's quantity is rebuilt from the sets left on
                                    // the parent and recalculated.
                                    saleDetailTmpBusiness.DetailCalc(comb);//重新计算金额

                                    var ll_comb_item = comb.DeepClone();
                                    ll_comb_item.id = 0;
                                    ll_comb_item.seq = ++maxSeq;
                                    // E.g. moving 2 of 5 sets with a child at 2 per set leaves the
                                    // source child at 3 x 2 = 6 and gives the new child 2 x 2 = 4,
                                    // joined to the new parent by combid.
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

            // Deferred parents keep their onlyid, so children still in outArg are matched by
            // combid, given the target saleid, appended to the target and then removed from the
            // source. Each parent is one shared object in both the target and print lists.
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
                            // The calling thread pauses 10 ms for each child and each parent,
                            // between GetNowMilliSecond calls.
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
            
            // A Temporary target is switched to Temporary_Dinning once lines are added.
            if (inParm.tableMaster.tmp.tablestatus == EnumTableStatus.Temporary)//空座状态时用餐
            {
                inParm.tableMaster.tmp.tablestatus = EnumTableStatus.Temporary_Dinning;
            }
            // Both headers are recalculated from their final line lists ahead of the save.
            saleMasterTmpBusiness.MasterCalc(outArg.tableMaster, outArg.detailList);
            saleMasterTmpBusiness.MasterCalc(inParm.tableMaster, inParm.detailList);

            //1.保存临时表条目
            var outinList = new List<UpSaleMasterTmpParmDto>();
            outinList.Add(outArg);
            outinList.Add(inParm);
            // If saving fails, the message is displayed and nothing is synced, logged or printed;
            // the dialog stays open.
            var OutResult = hostTableMasterTmpBusiness.BatchUpdateSaleTmpData(outinList, true);//保存单头、单身的数据
            if (OutResult.Success == false)
            {
                CMessageBox.Show(OutResult.Message, 3);
                return;
            }



            //2.同步微信点单数据
            if (CommBusiness.systemParam.IsOnline)
            {
                // Runs on a task that is never awaited, so its result is not checked. It is given
                // the source header as loaded, from outParm, plus the selected lines in printList.
                Task.Run(() => apiSaleMasterTmpBusiness.ChangeProduct(outParm.tableMaster, inParm.tableMaster, printList));
            }
            // 输出日志备份txt，防止开机意外删除数据导致无法核查信息
            Log4NetService.NotesToFile(String.Format("{0}，【{1}】换菜至【{2}】【{3}】换【{4}】", lsTempRealProductNum, outArg.tableMaster.tmp.tablename, outArg.tableMaster.tmp.saleid,inParm.tableMaster.tmp.tablename, inParm.tableMaster.tmp.saleid));


            // 如果勾选了保存转桌打印标识 
            if (this.PartChangePrintFlag == 1)
            {
                // Print marks (dishzcflag 1 and old and new table names and codes) are set only
                // after the save, so the saved orders do not hold them.
                if (modifyTempList?.Count > 0)
                {
                    foreach (var detail in modifyTempList)
                    {
                        detail.dishzcflag = 1;
                        detail.oldtablename=outArg.tableMaster.tmp.tablename;
                        detail.newtablename=inParm.tableMaster.tmp.tablename;
                        detail.oldtablecode=outArg.tableMaster.tmp.tablecode;
                        detail.newtablecode=inParm.tableMaster.tmp.tablecode;
                    }

                    //如果网络通，发送云打印请求
                    if (CommBusiness.systemParam.IsOnline && inParm.tableMaster != null)
                    {
                        // Cloud printing is sent printList, the selected source lines, whereas the
                        // local print log stores modifyTempList, the lines as placed on the
                        // target.
                        apiPrintBusiness.SendCloudPrintTask(inParm.tableMaster.tmp, printList);//说明:换台 即 更换桌位
                    }
                    // 修改最后一次出单类型
                    inParm.tableMaster.tmp.lastbilltype = 1;

                    //保存换齐打印数据                    
                    printService.SavePrintLog(inParm.tableMaster, modifyTempList, true);
                }
            }

            // Shown only after a successful save; BaseOKClose then closes the dialog.
            CMessageBox.ShowOK("换菜成功","",3);

            //4.关闭
            BaseOKClose();
        }

        /// <summary>
        /// 计算数量和金额
        /// </summary>
        private void CalcSumModel()
        {
            // Refills the single totals row: totalQty adds rbqty across all source lines,
            // including lines hidden by the grid filter, and totalInputQty adds lssubqty.
            SumModel.Clear();
            SumModel.Add(new SummaryModel()
            {
                totalQty = outParm.detailList.Sum(c=>c.rbqty),//都显示剩余数量，避免可改数值的控件值未更新
                totalInputQty = outParm.detailList.Sum(c=>c.lssubqty)
            });
        }

        #region 分页
        /// <summary>
        /// 上页
        /// </summary>
        private void PageUpCommandExecute()
        {
            // Moving back stops at page 1, and moving forward stops at PageCount.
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
            // The paging commands count from this page number.
            PageFooter.CurrentPage = page;
        }
        #endregion
    }
}
