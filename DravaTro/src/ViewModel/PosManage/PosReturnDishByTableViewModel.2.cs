/*
 * Lets staff choose which dishes of a table to return and how many of each, showing running
 * totals, and on confirmation leaves ReturnList and Reason for the caller. The constructor marks
 * every row selected and sets each row's quantity text to its full rbqty. It then computes totals,
 * shows page 1 of the rows and loads the return-reason choices. The plus, minus and text-change
 * commands edit a row's string inputqty and recalculate totals over all selected rows of
 * DetailList, not just the visible page. OkExecute validates each selected row's quantity and
 * requires a reason before BaseOKClose. The page commands re-slice DetailList into BindDetailList.
 */
using AutoMapper;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.ReportModels;
using StyleCommon.CommControls.CMessageBox;
using StyleCommon.CommControls.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.PosManage
{
    public class PosReturnDishByTableViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds only the rows of the current page; Show replaces it on each page change.
        /// </summary>
        private ObservableCollection<t_sale_detail_tmpDto> mbinddetaillist = new ObservableCollection<t_sale_detail_tmpDto>();

        /// <summary>
        /// 要退菜的明细
        /// </summary>
        public List<t_sale_detail_tmpDto> DetailList;

        /// <summary>
        /// 退的菜
        /// </summary>
        public List<t_sale_detail_tmpDto> ReturnList;

        /// <summary>
        /// Set by OkExecute; typed Remark text takes precedence over the chosen reason's value.
        /// </summary>
        public string Reason = "";

        public ObservableCollection<t_sale_detail_tmpDto> BindDetailList
        {
            get { return mbinddetaillist; }
            set
            {
                mbinddetaillist = value;
                RaisePropertyChanged(() => this.BindDetailList);
            }
        }

        private decimal mtotalqty;
        public decimal TotalQty
        {
            get
            {
                return mtotalqty;
            }
            set
            {
                mtotalqty = value;
                RaisePropertyChanged(() => this.TotalQty);
            }
        }
        private decimal totalamount;
        public decimal TotalAmount
        {
            get
            {
                return totalamount;
            }
            set
            {
                totalamount = value;
                RaisePropertyChanged(() => this.TotalAmount);
            }
        }
        private string remark;
        public string Remark
        {
            get
            {
                return remark;
            }
            set
            {
                remark = value;
                RaisePropertyChanged(() => this.Remark);
            }
        }
        private bool mPrintFlag;
        public bool PrintFlag
        {
            get
            {
                return mPrintFlag;
            }
            set
            {
                mPrintFlag = value;
                RaisePropertyChanged(() => this.PrintFlag);
            }
        }


        private ObservableCollection<t_bi_reason_infoDto> mReturnReasonList;
        public ObservableCollection<t_bi_reason_infoDto> ReturnReasonList
        {
            get
            {
                return mReturnReasonList;
            }
            set
            {
                mReturnReasonList = value;
                RaisePropertyChanged(() => this.ReturnReasonList);
            }
        }

        private t_bi_reason_infoDto mSelectReason = null;
        public t_bi_reason_infoDto SelectReason
        {
            get
            {
                return mSelectReason;
            }
            set
            {
                mSelectReason = value;
                RaisePropertyChanged(() => this.SelectReason);
            }
        }


        #region 操作
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelExecute, false); }
        }

        public ICommand OkCommand
        {
            get { return new RelayCommand(OkExecute, false); }
        }

        public ICommand RetrunSubtractCommand
        {
            get { return new RelayCommand<t_sale_detail_tmpDto>(RetrunSubtractExecute, false); }
        }
        public ICommand RetrunAddCommand
        {
            get { return new RelayCommand<t_sale_detail_tmpDto>(RetrunAddExecute, false); }
        }

        public ICommand TextChangedCommand
        {
            get { return new RelayCommand<t_sale_detail_tmpDto>(TextChangedExecute, false); }
        }

        /// <summary>
        /// 菜品选择
        /// </summary>
        private t_sale_detail_tmpDto mSelectedItem;
        /// <summary>
        /// The setter recalculates totals, so TotalQty and TotalAmount are refreshed each time the
        /// chosen row changes.
        /// </summary>
        public t_sale_detail_tmpDto SelectedItem
        {
            get
            {
                return mSelectedItem;
            }
            set
            {
                mSelectedItem = value;
                RaisePropertyChanged(() => this.SelectedItem);
                CalcTotalAmt();
            }
        }

        /// <summary>
        /// DetailList must be assigned first, because CalcTotalAmt, the footer setup and Show all
        /// read it.
        /// </summary>
        public PosReturnDishByTableViewModel(List<t_sale_detail_tmpDto> detailList)
        {
            this.DetailList = detailList;
            DetailList.ForEach(c => c.IsSelected = true);
            // inputqty is text bound to an editable box; defaulting it to rbqty means confirming
            // without edits returns every dish in full.
            DetailList.ForEach(c => c.inputqty = c.rbqty.ToString());
            CalcTotalAmt();
            // pagefooter is initialised here because Show reads its PageSize.
            this.pagefooter.Init(11, DetailList.Count());
            Show(1);

            this.ReturnReasonList = this.rsrvc.QueryReasonList(ComBusinessLayer.BaseBusiness.Constants.ReasonReturnDish).ToObservableCollection();

        }

        /// <summary>
        /// Field initialisers run before the constructor body, so this instance already exists when
        /// the constructor queries reasons.
        /// </summary>
        IReasonBusiness rsrvc = new ReasonBusiness();

        /// <summary>
        /// 确认按钮执行
        /// </summary>
        private void OkExecute()
        {
            ReturnList = DetailList.Where(c => c.IsSelected).ToList();
            // An empty selection is rejected before any quantity is checked.
            if (ReturnList.Count() <= 0)
            {
                CMessageBox.Show("退回菜品至少为1个", 3);
                return;
            }

            foreach (var item in ReturnList)
            {
                decimal returnqty = new decimal();
                // Any selected row whose text is not a number blocks the whole confirmation.
                if (!decimal.TryParse(item.inputqty, out returnqty))
                {
                    CMessageBox.Show("菜品[" + item.productname + "]退回数量[" + item.inputqty + "] 不正确", 3);
                    return;
                }
                if (decimal.TryParse(item.inputqty, out returnqty))
                {
                    // The valid range is 0 < qty <= rbqty. For example, with rbqty 3, "0" is
                    // rejected, "3" passes and "4" is rejected.
                    if (returnqty <= decimal.Zero)
                    {
                        CMessageBox.Show("菜品[" + item.productname + "]退回数量[" + returnqty + "] 不能小于0", 3);
                        return;
                    }
                    if (returnqty > item.rbqty)
                    {
                        CMessageBox.Show("菜品[" + item.productname + "]退回数量[" + returnqty + "] 不能大于退菜的总数[" + item.rbqty + "]", 3);
                        return;
                    }
                }
            }

            Reason = this.Remark;
            // A whitespace-only remark counts as empty, so the selected reason is used instead.
            if (string.IsNullOrWhiteSpace(Reason) && SelectReason != null)
            {
                Reason = SelectReason.value;
            }

            if (string.IsNullOrWhiteSpace(Reason))
            {
                CMessageBox.Show("退菜原因必选", 3);
                return;
            }


            base.BaseOKClose();
        }

        private void CancelExecute()
        {
            base.BaseClose();
        }

        /// <summary>
        /// Stops at 1. For example, "2" becomes "1", while "1" stays unchanged because 1 - 1 &lt;=
        /// 0. Unparseable text is left as it is.
        /// </summary>
        private void RetrunSubtractExecute(t_sale_detail_tmpDto a)
        {
            decimal returnqty = new decimal();
            if (decimal.TryParse(a.inputqty, out returnqty))
            {
                if (returnqty - 1 <= decimal.Zero)
                {
                    return;
                }

                a.inputqty = (returnqty - 1).ToString();
                CalcTotalAmt();
            }
        }

        private void RetrunAddExecute(t_sale_detail_tmpDto a)
        {
            decimal returnqty = new decimal();
            // Caps at rbqty. For example, with rbqty 3, "2" becomes "3" and "3" stays unchanged.
            if (decimal.TryParse(a.inputqty, out returnqty) && returnqty < a.rbqty)
            {
                a.inputqty = (returnqty + 1).ToString();
                CalcTotalAmt();
            }
        }

        private void TextChangedExecute(t_sale_detail_tmpDto a)
        {
            decimal returnqty = new decimal();
            // Values above rbqty are reset to rbqty after a message. Totals are recalculated
            // whether or not the text parses.
            if (decimal.TryParse(a.inputqty, out returnqty) && returnqty > a.rbqty)
            {
                CMessageBox.Show("菜品[" + a.productname + "]退回数量[" + returnqty + "] 不能大于退菜的总数[" + a.rbqty + "]", 3);
                a.inputqty = a.rbqty.ToString();
            }
            CalcTotalAmt();
        }

        /// <summary>
        /// Rows that are unselected, unparseable or not above zero add nothing. For example, qty 2
        /// at rrprice 10 plus qty 1 at rrprice 5.5 gives TotalQty 3 and TotalAmount 25.5.
        /// </summary>
        public void CalcTotalAmt()
        {
            // These locals shadow the fields; the results are assigned through the properties at
            // the end so change notifications are raised.
            decimal mtotalqty = new decimal();
            decimal totalamount = new decimal();

            foreach (var item in DetailList)
            {
                if (!item.IsSelected)
                {
                    continue;
                }

                decimal qty = new decimal();
                if (decimal.TryParse(item.inputqty, out qty) && qty > decimal.Zero)
                {
                    mtotalqty += qty;
                    totalamount += qty * item.rrprice;
                }
            }

            this.TotalQty = mtotalqty;
            this.TotalAmount = totalamount;
        }

        private PageFooterModel pagefooter = new PageFooterModel();

        private void PageUpExecute()
        {
            // Does nothing on page 1 or lower.
            if (pagefooter.CurrentPage <= 1)
            {
            }
            else
            {
                Show(pagefooter.CurrentPage - 1);
            }
        }

        private void PageDownExecute()
        {
            // Moves forward only from a page between 1 and PageCount - 1.
            if (pagefooter.CurrentPage > 0 && pagefooter.CurrentPage < pagefooter.PageCount)
            {
                Show(pagefooter.CurrentPage + 1);
            }
        }

        private void Show(int index)
        {
            // index is 1-based. For example, with a PageSize of 11, index 2 skips 11 rows and
            // takes rows 12 to 22.
            this.BindDetailList = DetailList.Skip((index - 1) * pagefooter.PageSize).Take(pagefooter.PageSize).ToObservableCollection();
            pagefooter.CurrentPage = index;
        }


        public ICommand PageUpCommand
        {
            get { return new RelayCommand(PageUpExecute, false); }
        }

        public ICommand PageDownCommand
        {
            get { return new RelayCommand(PageDownExecute, false); }
        }
        #endregion

    }
}
