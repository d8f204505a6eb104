/*
 * Lists suspended sales returned by the sale-master business for a search code, shows the detail
 * lines of the highlighted sale, and totals their amounts. ActionSearch runs at construction and
 * after each search or discard. It replaces MasterList, clears InputCode, highlights the first
 * sale and recomputes TotalAmt. Assigning SelectedMaster loads that sale's lines through the
 * sale-detail business and DtoMapper. OK fills SelectedSaleMasterList with the checked sales or
 * the single highlighted sale before closing. Delete removes each checked sale and logs it.
 */
using DravaTro.ViewModelHelper;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Transactions;
using System.Windows.Input;
using SeviceLayer;
using ComBusinessLayer.IBaseBusiness;

namespace DravaTro.ViewModel.PosManage
{
    /// <summary>
    /// POS,打开挂单,取单
    /// </summary>
    public class PosTakeBillViewModel : BaseViewModel
    {
        #region 属性

        private ObservableCollection<t_sale_masterDto> _masterList;

        /// <summary>
        /// 挂账主表列表
        /// </summary>
        public ObservableCollection<t_sale_masterDto> MasterList
        {
            get
            {
                return _masterList;
            }
            set
            {
                _masterList = value;
                RaisePropertyChanged(() => MasterList);
            }
        }

        private t_sale_masterDto _selectedMaster;

        /// <summary>
        /// 当前选中的挂单
        /// </summary>
        public t_sale_masterDto SelectedMaster
        {
            get
            {
                return _selectedMaster;
            }
            set
            {
                _selectedMaster = value;
                // Details are loaded before the change is raised, so the detail grid already
                // matches the new sale; a null sale clears them.
                BindSaleDetail();//挂单详情

                RaisePropertyChanged(() => SelectedMaster);
            }
        }

        /// <summary>
        /// Filled only by ActionOk just before BaseOKClose, so it holds the sales chosen for
        /// resuming.
        /// </summary>
        public List<t_sale_masterDto> SelectedSaleMasterList = new List<t_sale_masterDto>();

        private ObservableCollection<t_sale_detail_tmpDto> _saleDetailList;

        /// <summary>
        /// 挂单详情
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> SaleDetailList
        {
            get
            {
                return _saleDetailList;
            }
            set
            {
                _saleDetailList = value;
                RaisePropertyChanged(() => SaleDetailList);
            }
        }

        private string _inputCode;

        /// <summary>
        /// 绑定的输入代码
        /// </summary>
        public string InputCode
        {
            get
            {
                return _inputCode;
            }
            set
            {
                _inputCode = value;
                RaisePropertyChanged(() => InputCode);
            }
        }


        /// <summary>
        /// Sum of amt over every sale in MasterList, whether or not it is checked.
        /// </summary>
        private decimal _totalAmt;
        /// <summary>
        /// 订单笔数合计金额
        /// </summary>
        public decimal TotalAmt
        {
            get { return _totalAmt; }
            set
            {
                _totalAmt = value;
                RaisePropertyChanged(() => TotalAmt);
            }
        }
        #endregion 属性

        #region   命令

        /// <summary>
        /// 子表取消操作
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionCancel();
                });
            }
        }

        /// <summary>
        /// 取单
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionOk();
                });
            }
        }

        /// <summary>
        /// 搜索
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionSearch();
                });
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionDeleteCommand();
                });
            }
        }

        #endregion   命令

        #region 成员变量

        /// <summary>
        /// Each dialog instance creates its own business objects for the sale master and detail
        /// tables.
        /// </summary>
        private ISaleMasterBusiness salemasterbus = new SaleMasterBusiness();
        private ISaleDetailBusiness saledetailbus = new SaleDetailBusiness();

        #endregion 成员变量

        #region 构造函数

        public PosTakeBillViewModel()
        {
            ActionSearch();
        }
        #endregion 构造函数

        #region 方法

        /// <summary>
        /// 搜索
        /// </summary>
        private void ActionSearch()
        {
            // On the constructor's call InputCode is still null and is passed unchanged; what that
            // returns is up to GetRegisterMasterList.
            var list = salemasterbus.GetRegisterMasterList(InputCode);
            // A null result leaves MasterList null, which the count check and the total below both
            // handle.
            MasterList =list==null ? null :list.ToObservableCollection();
            InputCode = "";
            // Highlighting the first sale also loads its details through the SelectedMaster
            // setter.
            if (MasterList != null && MasterList.Count > 0)
                SelectedMaster = MasterList[0];
            // For two sales with amt 12.50 and 30, TotalAmt becomes 42.50; with no list it is 0.
            TotalAmt = MasterList == null ? 0 : MasterList.Sum(c => c.amt);
        }
        /// <summary>
        /// 删除
        /// </summary>
        private void ActionDeleteCommand()
        {
            // At least one sale must be checked; a sale that is only highlighted does not count
            // here.
            if (MasterList == null || !MasterList.Any(c => c.IsSelected==true))
            {
                CMessageBox.Show("没有选择要删除的挂单", "", CMessageBoxButton.OK);
                return;
            }
            bool sumDeleted = false;
            for(int i = MasterList.Count - 1; i >= 0; i--) {
                t_sale_masterDto dto = MasterList[i];
                // A sale whose DeleteRegister returns false is skipped without a message and is
                // not logged, while the other checked sales are still processed.
                if (dto.IsSelected && salemasterbus.DeleteRegister(dto.saleid)) {
                    Log4NetService.NotesToFile(string.Format("放弃的挂单: 单号: {0}, 金额: {1}", dto.billno, dto.amt));
                    sumDeleted = true;
                }
            }
            // Refreshes only if at least one deletion succeeded. The details are cleared first so
            // they do not show a deleted sale, and the search then reselects and rebinds the first
            // remaining sale.
            if (sumDeleted) {
                if (SaleDetailList != null)
                    SaleDetailList.Clear();
                ActionSearch();
            }
        }

        /// <summary>
        /// 绑定挂单详情
        /// </summary>
        private void BindSaleDetail()
        {

            // With no sale highlighted, the detail list becomes null rather than empty.
            if (SelectedMaster == null) { SaleDetailList = null; return; }
            List<t_sale_detail> sale_detail = saledetailbus.GetSaleDetailList(SelectedMaster.saleid);
            // If the lookup returns null, SaleDetailList becomes null as well.
            if (sale_detail != null)
            {
                List<t_sale_detail_tmpDto> dtolist = DtoMapper.Convert<List<t_sale_detail>, List<t_sale_detail_tmpDto>>(sale_detail);
                SaleDetailList = dtolist.ToObservableCollection();
            }
            else
            {
                SaleDetailList = null;
            }
        }


        /// <summary>
        /// 取消
        /// </summary>
        private void ActionCancel()
        {
            BaseClose();
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void ActionOk()
        {
            // A highlighted sale is required even when the cashier works with checkboxes.
            if (SelectedMaster == null)
            {
                CMessageBox.Show("请选择要打开的挂单", "", CMessageBoxButton.OK);
                return;
            }

            // Counts the checked sales; only more than one takes the multi-sale branch.
            int MoreBillCount1 = MasterList.Where(w=>w.IsSelected==true).Count();//选中多少单据
            //如果存在挂单中有 多笔选中 则给予用户选择 
            if (MoreBillCount1>1)
            {
                string s0 = string.Format("确定要同时选中{0}笔挂单吗？",MoreBillCount1);

                if (CMessageBox.Show(s0, CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                    return;
                // With three sales checked, the prompt shows 3, and on OK all three are appended
                // in MasterList order.
                SelectedSaleMasterList.AddRange(MasterList.Where(w=>w.IsSelected==true).ToList());
                // Moves the highlight to the first chosen sale, which also reloads its details.
                SelectedMaster = SelectedSaleMasterList.FirstOrDefault();
            }
            else
            {
                // With zero or one sale checked, only the highlighted sale is used, even if the
                // single checked sale is a different one.
                SelectedSaleMasterList.Add(SelectedMaster);
            }
            // Closes through BaseOKClose, unlike ActionCancel, which uses BaseClose.
            BaseOKClose();
        }

        #endregion 方法
    }
}
