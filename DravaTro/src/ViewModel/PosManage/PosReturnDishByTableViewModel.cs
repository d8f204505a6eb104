/*
 * Backs the dialog that returns several lines of a table's bill at once. The constructor marks
 * every line selected, fills each line's rbqty and editable inputqty, computes the totals and
 * shows page 1. The subtract, add and text-changed commands edit one row's inputqty and then
 * recompute TotalQty and TotalAmount over all of DetailList, not just the visible page. OK checks
 * the selected lines and the reason, then closes with an OK result and leaves ReturnList and
 * Reason set.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.ReportModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace DravaTro.ViewModel.PosManage
{
    public class PosReturnDishByTableViewModel : BaseViewModel
    {
        /// <summary>
        /// Full set of lines passed to the constructor. The grid only shows one page of it through
        /// BindDetailList, but selection, totals and the return list are all read from here.
        /// </summary>
        public List<t_sale_detail_tmpDto> DetailList = null;
        /// <summary>
        /// Filled by ActionOk with the selected lines. It is assigned before any check, so it can
        /// hold lines even when the dialog stays open.
        /// </summary>
        public List<t_sale_detail_tmpDto> ReturnList = null;
        IReasonBusiness reasonBusiness = new ReasonBusiness();
        /// <summary>
        /// Set only by ActionOk: Remark when it has non-blank text, otherwise the picked reason's
        /// value.
        /// </summary>
        public string Reason = "";

        private ObservableCollection<t_sale_detail_tmpDto> _bindDetailList = new ObservableCollection<t_sale_detail_tmpDto>();
        public ObservableCollection<t_sale_detail_tmpDto> BindDetailList
        {
            get { return _bindDetailList; }
            set
            {
                _bindDetailList = value;
                RaisePropertyChanged(() => BindDetailList);
            }
        }

        private decimal _totalqty;
        public decimal TotalQty
        {
            get { return _totalqty; }
            set
            {
                _totalqty = value;
                RaisePropertyChanged(() => TotalQty);
            }
        }
        private decimal _totalamount;
        public decimal TotalAmount
        {
            get { return _totalamount; }
            set
            {
                _totalamount = value;
                RaisePropertyChanged(() => TotalAmount);
            }
        }

        private string _remark;
        public string Remark
        {
            get { return _remark; }
            set
            {
                _remark = value;
                RaisePropertyChanged(() => Remark);
            }
        }
        private bool printFlag = true;
        public bool PrintFlag
        {
            get { return printFlag; }
            set
            {
                printFlag = value;
                RaisePropertyChanged(() => PrintFlag);
            }
        }
        private ObservableCollection<t_bi_reason_infoDto> _returnReasonList;
        public ObservableCollection<t_bi_reason_infoDto> ReturnReasonList
        {
            get { return _returnReasonList; }
            set
            {
                _returnReasonList = value;
                RaisePropertyChanged(() => ReturnReasonList);
            }
        }
        private t_bi_reason_infoDto _selectReason = null;
        public t_bi_reason_infoDto SelectReason
        {
            get { return _selectReason; }
            set
            {
                _selectReason = value;
                RaisePropertyChanged(() => SelectReason);
            }
        }

        private t_sale_detail_tmpDto _slectItem = null;
        public t_sale_detail_tmpDto SelectedItem
        {
            get { return _slectItem; }
            set
            {
                _slectItem = value;
                RaisePropertyChanged(() => SelectedItem);
                // Totals are recomputed on every row selection change. CalcTotalAmt reads
                // IsSelected and inputqty of all lines, so the result does not depend on which row
                // was chosen.
                CalcTotalAmt();
            }
        }
        /// <summary>
        /// Each command getter returns a new RelayCommand with no can-execute predicate, so the
        /// command is always enabled.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(ActionClose, false);
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(ActionOk, false);
            }
        }

        /// <summary>
        /// The row is passed as the command parameter and must not be null, because the handlers
        /// read its ProductInfo and inputqty.
        /// </summary>
        public ICommand RetrunSubtractCommand
        {
            get
            {
                return new RelayCommand<t_sale_detail_tmpDto>(ActionSubtract, false);
            }
        }
        public ICommand RetrunAddCommand
        {
            get
            {
                return new RelayCommand<t_sale_detail_tmpDto>(ActionAdd, false);
            }
        }
        public ICommand TextChangedCommand
        {
            get
            {
                return new RelayCommand<t_sale_detail_tmpDto>(ActionTextChanged, false);
            }
        }
        public ICommand PageUpCommand
        {
            get
            {
                return new RelayCommand(ActionPageUp, false);
            }
        }
        public ICommand PageDownCommand
        {
            get
            {
                return new RelayCommand(ActionPageDown, false);
            }
        }
        /// <summary>
        /// Paging state for DetailList. ActionPageList keeps its CurrentPage in step with the page
        /// shown.
        /// </summary>
        private PageFooterModel dtoPage = new PageFooterModel();
        public PosReturnDishByTableViewModel(List<t_sale_detail_tmpDto> detailList)
        {
            DetailList = detailList;
            // Every line starts selected with its whole remaining quantity proposed: qty 5 and
            // subqty 2 give rbqty 3 and inputqty "3".
            foreach (t_sale_detail_tmpDto dto in DetailList)
            {
                dto.IsSelected = true;
                dto.rbqty = dto.qty - dto.subqty;
                dto.inputqty = dto.rbqty.ToString();
            }

            // Must run after rbqty and inputqty are filled, because CalcTotalAmt parses inputqty.
            CalcTotalAmt();
            // Init receives 11 and the line count. ActionPageList and the page buttons rely on the
            // PageSize and PageCount this call leaves behind.
            dtoPage.Init(11, DetailList.Count());
            ActionPageList(1);

            // Reason choices for the return-dish type, loaded once when the dialog opens.
            ReturnReasonList = DravaTro.ViewModelHelper.BaseHelper.ToObservableCollection(reasonBusiness.QueryReasonList(Constants.ReasonReturnDish));
        }
        private void ActionClose()
        {
            this.BaseClose();
        }
        private void ActionOk()
        {
            // Only lines still marked IsSelected are returned, so unticking a line drops it from
            // the return.
            ReturnList = DetailList.Where(c => c.IsSelected == true).ToList();
            if (ReturnList.Count() <= 0)
            {
                CMessageBox.Show("TP958-请选择退菜明细！", (int)CMessageBoxIcon.Information, "");
                return;
            }
            // Each selected line must have an inputqty above 0 and no larger than its rbqty. The
            // first line that fails shows a message and keeps the dialog open.
            foreach (t_sale_detail_tmpDto dto in ReturnList)
            {
                decimal val;
                if (!Decimal.TryParse(dto.inputqty, out val))
                {
                    CMessageBox.Show(string.Format("TP942-【{0}】退菜数量{1}不是可用的退菜数量！", dto.productname, dto.inputqty), (int)CMessageBoxIcon.Information, "");
                    return;
                }
                if (Decimal.TryParse(dto.inputqty, out val))
                {
                    if (val <= 0)
                    {
                        CMessageBox.Show(string.Format("TP942-【{0}】退菜数量{1}不是可用的退菜数量！", dto.productname, val), (int)CMessageBoxIcon.Information, "");
                        return;
                    }
                    if (val > dto.rbqty)
                    {
                        CMessageBox.Show(string.Format("TP952-【{0}】退菜数量{1}不能大于剩余退货数量{2}！", dto.productname, val, dto.rbqty), (int)CMessageBoxIcon.Information, "");
                        return;
                    }
                }
            }
            // A typed remark takes priority. The picked reason's value is used only when Remark is
            // blank.
            Reason = Remark;
            if (string.IsNullOrWhiteSpace(Reason) && SelectReason != null)
            {
                Reason = SelectReason.value;
            }
            // When CheckMustReason returns true for the return-dish type, a blank Reason keeps the
            // dialog open.
            if (reasonBusiness.CheckMustReason(Constants.ReasonReturnDish) && string.IsNullOrWhiteSpace(Reason))
            {
                CMessageBox.Show("TP936-退菜原因不能为空！", (int)CMessageBoxIcon.Information, "");
                return;
            }

            this.BaseOKClose();
        }
        /// <summary>
        /// Steps inputqty down by 1 but never below 1: "3" becomes "2", while "1" stays because 1 -
        /// 1 is not above 0. Weighed products (weighflag 1) only show a warning, and text that does
        /// not parse is left unchanged.
        /// </summary>
        private void ActionSubtract(t_sale_detail_tmpDto a)
        {
            if (a.ProductInfo?.weighflag == 1)
            {
                CMessageBox.Show(ConstantMessages.WeightEditRefundNumsWarning, (int)CMessageBoxIcon.Information, "");
                return;
            }

            decimal val;
            if (Decimal.TryParse(a.inputqty, out val))
            {
                if (val - 1 > 0)
                {
                    a.inputqty = (val - 1).ToString();
                    CalcTotalAmt();
                }
            }
        }
        /// <summary>
        /// Steps inputqty up by 1 while it is below rbqty: with rbqty 3, "2" becomes "3" and "3"
        /// stays. Weighed products only show a warning.
        /// </summary>
        private void ActionAdd(t_sale_detail_tmpDto a)
        {
            if (a.ProductInfo?.weighflag == 1)
            {
                CMessageBox.Show(ConstantMessages.WeightEditRefundNumsWarning, (int)CMessageBoxIcon.Information, "");
                return;
            }

            decimal val;
            if (Decimal.TryParse(a.inputqty, out val))
            {
                if (val < a.rbqty)
                {
                    a.inputqty = (val + 1).ToString();
                    CalcTotalAmt();
                }
            }
        }
        /// <summary>
        /// Runs after the text box edits inputqty. For a weighed product any edit is put back to
        /// rbqty. Otherwise a value above rbqty is reported and clamped to rbqty, while zero,
        /// negative or unparseable text stays as typed and adds nothing to the totals.
        /// </summary>
        private void ActionTextChanged(t_sale_detail_tmpDto a)
        {
            if (a.ProductInfo?.weighflag == 1)
            {
                CMessageBox.Show(ConstantMessages.WeightEditRefundNumsWarning, (int)CMessageBoxIcon.Information, "");
                a.inputqty = a.rbqty.ToString();
                return;
            }

            decimal val;
            if (Decimal.TryParse(a.inputqty, out val))
            {
                if (val > a.rbqty)
                {
                    CMessageBox.Show(string.Format("TP942-【{0}】退菜数量{1}不能大于剩余退货数量{2}！", a.productname, val, a.rbqty), (int)CMessageBoxIcon.Information, "");
                    a.inputqty = a.rbqty.ToString();
                }
            }
            CalcTotalAmt();
        }
        /// <summary>
        /// Sums the selected lines of DetailList and skips lines whose inputqty does not parse or
        /// is 0 or less. Example: selected lines with inputqty "2" at rrprice 18 and "1" at rrprice
        /// 30 give TotalQty 3 and TotalAmount 66.
        /// </summary>
        public void CalcTotalAmt()
        {
            decimal qty = 0;
            decimal amount = 0;
            foreach (t_sale_detail_tmpDto dto in DetailList)
            {
                decimal val;
                if (dto.IsSelected)
                {
                    if (Decimal.TryParse(dto.inputqty, out val))
                    {
                        if (val <= 0)
                        {
                            continue;
                        }
                        qty += val;
                        amount += val * dto.rrprice;
                    }
                }
            }
            TotalQty = qty;
            TotalAmount = amount;
        }
        /// <summary>
        /// Moves back one page unless already on page 1.
        /// </summary>
        private void ActionPageUp()
        {
            if (dtoPage.CurrentPage > 1)
            {
                ActionPageList(dtoPage.CurrentPage - 1);
            }
        }
        /// <summary>
        /// Moves forward only while CurrentPage is at least 1 and below PageCount, so nothing
        /// happens on the last page.
        /// </summary>
        private void ActionPageDown()
        {
            if (dtoPage.CurrentPage > 0 && (dtoPage.CurrentPage < dtoPage.PageCount))
            {
                ActionPageList(dtoPage.CurrentPage + 1);
            }
        }
        /// <summary>
        /// Replaces BindDetailList with a new collection starting at row (cpage - 1) * PageSize;
        /// with PageSize 10, page 3 holds rows 21 to 30. It then records cpage as the current page.
        /// </summary>
        private void ActionPageList(int cpage)
        {

            BindDetailList = DravaTro.ViewModelHelper.BaseHelper.ToObservableCollection(DetailList.Skip((cpage - 1) * dtoPage.PageSize).Take(dtoPage.PageSize));
            dtoPage.CurrentPage = cpage;
        }
    }
}
