/*
 * Lists a table's pending on-account payments and lets the user cancel one with a refund. The
 * constructor loads every dish of the table's sale once into a private list. It then fetches the
 * on-account rows and selects the first. Each selection filters that dish list down to the rows
 * carrying the same fornowid. The cancel command checks status and dish flags, asks for
 * confirmation, refunds through the API layer, voids the entry and reloads the list, which
 * reselects the first row.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Ioc;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Input;

namespace DravaTro.ViewModel.TableManage
{
    public class TableFornowListViewModel : BaseViewModel
    {
        IHostTablePayTmpBusiness hostTablePayTmpBusiness = new HostTablePayTmpBusiness();
        IHostTableDetailTmpBusiness hostTableDetailTmpBusiness = new HostTableDetailTmpBusiness();
        IApiReturnBusiness apiReturnBusiness = new ApiReturnBusiness();

        /// <summary>
        /// Backing field for SelectedItem; always set it through the property so the dish list
        /// follows the selection.
        /// </summary>
        t_sale_payway_fornowDto _selectedItem;

        tableMasterTmpDto _tableDto;
        public tableMasterTmpDto TableDto
        {
            get { return _tableDto; }
            set
            {
                _tableDto = value;
                RaisePropertyChanged(() => TableDto);
            }
        }

        #region 属性

        string _winTitle = "挂账退单";
        public string winTitle
        {
            get { return _winTitle; }
            set
            {
                _winTitle = value;
                RaisePropertyChanged(() => winTitle);
            }
        }

        string _tablename = "";
        public string tablename
        {
            get { return _tablename; }
            set
            {
                _tablename = value;
                RaisePropertyChanged(() => tablename);
            }
        }

        ObservableCollection<t_sale_payway_fornowDto> _fornowList = new ObservableCollection<t_sale_payway_fornowDto>();
        public ObservableCollection<t_sale_payway_fornowDto> FornowList
        {
            get { return _fornowList; }
            set
            {
                _fornowList = value;
                RaisePropertyChanged(() => FornowList);
            }
        }

        /// <summary>
        /// Holds every dish of the sale, filled once by LoadOrderInfo and never bound;
        /// SaleDetailList below is the filtered view for the selected entry.
        /// </summary>
        List<t_sale_detail_tmpDto> saleDetailList = new List<t_sale_detail_tmpDto>();
        ObservableCollection<t_sale_detail_tmpDto> _saleDetailList = new ObservableCollection<t_sale_detail_tmpDto>();
        public ObservableCollection<t_sale_detail_tmpDto> SaleDetailList
        {
            get { return _saleDetailList; }
            set
            {
                _saleDetailList = value;
                RaisePropertyChanged(() => SaleDetailList);
            }
        }

        public t_sale_payway_fornowDto SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // The dish list is re-filtered before the change is raised, so bindings already
                // see the matching dishes when SelectedItem updates.
                _selectedItem = value;
                UpdateRelativeInfo();
                RaisePropertyChanged(() => SelectedItem);
            }
        }
        #endregion

        public ICommand CancelCommand
        {
            get
            {
                // A new command object is built on every read of this property; it only closes the
                // window.
                return new GalaSoft.MvvmLight.Command.RelayCommand(() => { BaseClose(); });
            }
        }

        public ICommand FornowReturnCommand
        {
            get
            {
                // The steps run in order and each can stop the flow: no selection, already
                // cancelled, flagged dishes, declined confirmation, declined online warning,
                // failed refund, failed void.
                return new GalaSoft.MvvmLight.Command.RelayCommand<object>((a) =>
                {
                    if (SelectedItem == null)
                    { return; }

                    // Status 2 marks an entry that has already been cancelled, per the message
                    // shown.
                    if (SelectedItem.paystatus == 2)
                    {
                        CMessageBox.Show("挂账已退单，此操作无效", 3);
                        return;
                    }

                    // Only the selected entry's dishes are checked, since SaleDetailList is
                    // already filtered by its fornowid; one flagged dish blocks the whole entry.
                    if (SaleDetailList.Any(c => c.douyinflag == 1))
                    {
                        var errname = "";
                        // The two coupon payment ids add a suffix naming the coupon type to the
                        // message; any other id adds nothing.
                        if (SelectedItem.payid == Constants.PAY_MeiTuanTuanGou)
                        { errname = "-[美团点餐券]"; }
                        else if (SelectedItem.payid == Constants.PAY_KuaiShou)
                        { errname = "-[快手点餐券]"; }
                        CMessageBox.Show("[线上优惠菜品]不支持退单，要退单请至[支付方式退单]，再修改菜品重下单" + errname, 3);
                        return;
                    }

                    // The prompt shows the entry's rramt amount; only an explicit Yes goes on, so
                    // No or closing the box returns.
                    if (CMessageBox.Show(string.Format("确定退单退款【{0}】吗？系统会退款至原支付方式里。", SelectedItem.rramt), "", CMessageBoxButton.YesNo, CMessageBoxImage.None) != CMessageBoxResult.Yes)
                    {
                        return;
                    }

                    //线上支付，先提示退款确认
                    if (SelectedItem.payid.Equals(Constants.PAY_ALIPAY) ||
                        SelectedItem.payid.Equals(Constants.PAY_WECHAT) ||
                        SelectedItem.payid.Equals(Constants.PAY_UNIONPAY))
                    {
                        // For the three online payment ids a separate warning dialog must be
                        // accepted; ShowDialog returns a nullable bool and only an explicit false
                        // cancels.
                        var w = new View.OrderManage.OnlinePayRefundWarning(SelectedItem.payname);
                        var r = w.ShowDialog();
                        if (r == false)
                        {
                            return;
                        }
                    }

                    Log4NetService.NotesToFile("走非挂账退款：退款开始");
                    List<t_sale_paywayDto> paywayList = new List<t_sale_paywayDto>();
                    // The on-account row is mapped into an ordinary payment DTO so ReturnMoney can
                    // refund it like any other payment; the list always holds this single entry.
                    paywayList.Add(DtoMapper.Convert<t_sale_payway_fornowDto, t_sale_paywayDto>(SelectedItem));
                    string fornowBillNo = CommBusiness.GetFornowBillNo();
                    // Element 0 of the result is the success flag and element 1 the message shown
                    // and logged on failure.
                    object[] rtn = apiReturnBusiness.ReturnMoney(paywayList, fornowBillNo, false, "");
                    if ((bool)rtn[0] == false) //退款失败
                    {
                        CMessageBox.Show(rtn[1].ToString(), 3);
                        Log4NetService.NotesToFile("退款失败：退款结束=[" + rtn[1].ToString());
                        return;
                    }

                    // The entry is voided only after the refund succeeded, so a failed refund
                    // leaves it pending; if voiding fails here, the refund above has already been
                    // made and only the message is shown.
                    BusinessResult rst = hostTablePayTmpBusiness.ReturnFornow(TableDto.tmp, SelectedItem.fornowid);
                    if (rst.Success == false)
                    {
                        CMessageBox.Show(rst.Message, 3);
                        return;
                    }

                    CMessageBox.ShowOK("挂账退单成功", "", 3);

                    // Reloading refreshes paystatus and reselects the first row; the full dish
                    // list is not reloaded.
                    LoadFornowList(1);

                });
            }
        }

        public TableFornowListViewModel(tableMasterTmpDto table)
        {
            this.TableDto = table;
            this.tablename = table.name;
            this.winTitle = "台号【" + table.name + "】【" + table.code + "】挂账退单";

            // LoadOrderInfo must fill the dish list before LoadFornowList selects a row, otherwise
            // the first selection would filter an empty list.
            LoadOrderInfo();

            LoadFornowList(1);
        }

        /// <summary>
        /// 加载订单信息
        /// </summary>
        private void LoadOrderInfo()
        {
            #region 订单明细
            BusinessResult detailResult = hostTableDetailTmpBusiness.GetSaleDetailTmpList(this.TableDto.tmp.saleid);
            // On failure the message is shown and the dish list stays empty, so every selection
            // then shows no dishes and the flagged-dish check never blocks.
            if (detailResult.Success == false)
            {
                CMessageBox.Show(detailResult.Message, 3);
                return;
            }
            if (detailResult.Data != null)
            {
                saleDetailList = (List<t_sale_detail_tmpDto>)detailResult.Data;
            }
            #endregion

        }

        private void LoadFornowList(int type)
        {
            BusinessResult res = hostTablePayTmpBusiness.GetSalePayFornowList(TableDto.tmp.saleid);
            if (res.Success == false)
            {
                CMessageBox.Show(res.Message, 3);
                return;
            }
            //支付明细
            FornowList = ((List<t_sale_payway_fornowDto>)res.Data).ToObservableCollection();

            if (FornowList.Count() > 0)
            {
                SelectedItem = FornowList[0];
            }
        }

        private void UpdateRelativeInfo()
        {
            #region 订单明细
            if (SelectedItem != null)
            {
                // Dishes with a blank fornowid never match. Example: selecting an entry with
                // fornowid "A1" keeps only dishes whose fornowid equals "A1" exactly, case
                // included.
                SaleDetailList = saleDetailList.Where(q => (!string.IsNullOrWhiteSpace(q.fornowid) && q.fornowid.Equals(SelectedItem.fornowid)))
                        .ToObservableCollection();
                
            }
            else
            {
                // With no selection the current filtered collection is emptied in place rather
                // than replaced.
                SaleDetailList?.Clear();
            }
            #endregion
        }
    }
}
