/*
 * Backs a member coupon-picking dialog that runs in one of two modes. The constructor keeps the
 * sale header, its detail lines and all of its payment lines, and notes the coupon payments this
 * member has already made. It then loads the first page of the member's coupons from the web API;
 * in PaySelectCoupon mode it also works out how much the member balance may pay. Select, add and
 * decrease commands change each coupon's IsSelected and qty, and in PaySelectCoupon mode they
 * trial each new coupon and recompute the remaining amount through RefreshSaleItemAmt. ActionOK
 * validates the selection, stock, amount, balance and sale limit, and leaves the final amount in
 * PayAmt before closing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DravaTro.View.MemberManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using log4net;
using Models.ClientModels;
using Models.DtoModels;
using Models.ReportModels;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.MemberManage
{
    public class PaySelectCouponViewModel : BaseViewModel
    {
        private IApiMemberBusiness memberBusiness = new ApiMemberBusiness();

        private t_sale_master_tmpDto saleMasterDto;
        /// <summary>
        /// Used only as a template: every coupon calculation works on a DeepClone of it, so the
        /// sale's own detail lines are not altered.
        /// </summary>
        private List<t_sale_detail_tmpDto> saleDetailList;
        private List<t_sale_paywayDto> _salePayList;
        /// <summary>
        /// All payment lines of the sale, passed whole to the sale-limit check in ActionOK;
        /// _salePayList holds only this member's coupon payments taken from it.
        /// </summary>
        private List<t_sale_paywayDto> _concurrentSaleSalePayList;
        /// <summary>
        /// Set when a click on an unused coupon gives it qty 1; while it is set, ActionAddCommand
        /// does nothing. Every select click resets it, so it reflects only the latest click.
        /// </summary>
        private bool disableCouponQty;

        /// <summary>
        /// A public field rather than a property so ActionOK can pass it straight to
        /// decimal.TryParse as the out target; it holds the checked amount when the dialog closes
        /// with OK.
        /// </summary>
        public decimal PayAmt;

        private decimal _maxPayAmt;
        /// <summary>
        /// Upper bound set by SetAmtTextBox; RefreshSaleItemAmt subtracts the selected coupons'
        /// value from it to fill PayAmtText.
        /// </summary>
        public decimal maxPayAmt
        {
            get { return _maxPayAmt; }
            set { _maxPayAmt = value; RaisePropertyChanged(() => maxPayAmt); }
        }

        private decimal _favPayAmt;
        /// <summary>
        /// Total value of the selected coupons as last computed by RefreshSaleItemAmt.
        /// </summary>
        public decimal FavPayAmt
        {
            get { return _favPayAmt; }
            set { _favPayAmt = value; RaisePropertyChanged(() => FavPayAmt); }
        }

        private string _payAmtText;
        /// <summary>
        /// Text of the amount box; an empty string means coupons already cover maxPayAmt, and
        /// ActionOK parses it into PayAmt.
        /// </summary>
        public string PayAmtText
        {
            get { return _payAmtText; }
            set { _payAmtText = value; RaisePropertyChanged(() => PayAmtText); }
        }


        private t_vip_infoDto _member;
        public t_vip_infoDto Member
        {
            get { return _member; }
            set { _member = value; RaisePropertyChanged(() => Member); }
        }

        private ObservableCollection<VipFavourableDto> _vipFavList = new ObservableCollection<VipFavourableDto>();
        public ObservableCollection<VipFavourableDto> VipFavList
        {
            get { return _vipFavList; }
            set { _vipFavList = value; RaisePropertyChanged(() => VipFavList); }
        }

        private VipFavourableDto _selectVipFav;
        public VipFavourableDto SelectVipFav
        {
            get { return _selectVipFav; }
            set { _selectVipFav = value; RaisePropertyChanged(() => SelectVipFav); }
        }

        private PageFooterModel _favListFooter;
        public PageFooterModel FavListFooter
        {
            get { return _favListFooter; }
            set { _favListFooter = value; RaisePropertyChanged(() => FavListFooter); }
        }

        /// <summary>
        /// Each read of a command property builds a new RelayCommand instance.
        /// </summary>
        public ICommand CancelCommand { get { return new RelayCommand(ActionCancel); } }
        public ICommand OkCommand { get { return new RelayCommand(ActionOK); } }
        public ICommand SelectFavCommand { get { return new RelayCommand<object>(ActionSelectFav); } }
        public ICommand VipFavShowDetailCommand { get { return new RelayCommand<object>(ActionShowDetail); } }
        public ICommand DecQtyCommand { get { return new RelayCommand<object>(ActionDecCommand); } }
        public ICommand AddQtyCommand { get { return new RelayCommand<object>(ActionAddCommand); } }
        public ICommand FavListPageUpCommand { get { return new RelayCommand(ActionFavListPageUp); } }
        public ICommand FavListPageDownCommand { get { return new RelayCommand(ActionFavListPageDown); } }
        public ICommand VipAddMoneyCommand { get { return new RelayCommand(ActionVipAddMoney); } }

        private EnumPaySelectCouponType paySelectCouponType = EnumPaySelectCouponType.SelectCoupon;

        public PaySelectCouponViewModel(EnumPaySelectCouponType enumType, t_vip_infoDto member, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList, List<t_sale_paywayDto> salePayList)
        {
            paySelectCouponType = enumType;
            Member = member;
            FavListFooter = new PageFooterModel();
            // Four coupons per page; GetVipFavList passes this size to the server.
            FavListFooter.PageSize = 4;
            saleMasterDto = masterDto;
            saleDetailList = detailList;
            _concurrentSaleSalePayList = salePayList;
            // Member and salePayList must be non-null here. The filter keeps payments whose payid
            // is PAY_FAVOURABLE and whose vipid matches this member, and it must run before
            // GetVipFavList, which reduces coupon counts by these payments.
            _salePayList = _concurrentSaleSalePayList.ToList().FindAll(c => c.payid == Constants.PAY_FAVOURABLE && c.vipid.Equals(Member.vipid));
            // Loading page 1 is also what sets RowCount and PageCount in the footer.
            GetVipFavList(1);

            if (enumType == EnumPaySelectCouponType.PaySelectCoupon)
            {
                SetAmtTextBox();
            }
        }
        /// <summary>
        /// Starts from the amount still due, caps it by the member's sale limit when that limit is
        /// positive, then by the balance. Example: due 150, limit 100, nowmoney 80 gives 100, then
        /// 80, so the box shows "80"; the "0.##" format drops trailing zeros, so 80.50 shows
        /// "80.5".
        /// </summary>
        private void SetAmtTextBox()
        {
            decimal favPayAmt = saleMasterDto.ShowDueinamt;
            decimal memberSaleAmt = MemberManageHelper.memberBusiness.GetVIPSaleLimitAmount(Member, saleMasterDto.Showamt);
            if (memberSaleAmt>0 && favPayAmt>memberSaleAmt)
            {
                favPayAmt = memberSaleAmt;
            }
            if (Member.nowmoney-favPayAmt<0)
            {
                favPayAmt = Member.nowmoney;
            }
            maxPayAmt = favPayAmt;
            PayAmtText = favPayAmt.ToString("0.##");
        }

        /// <summary>
        /// Type 1 coupons count at faceamt × qty; type 2 coupons are valued through the sale items.
        /// Example: maxPayAmt 80, one type 1 coupon of 20 with qty 2 (40), and type 2 coupons worth
        /// 15, give FavPayAmt 55 and a box of "25". At 80 or more the box is cleared.
        /// </summary>
        private void RefreshSaleItemAmt()
        {
            decimal favUsedAmt = VipFavList.Where(c => c.favtype == 1 && c.IsSelected).ToList().Sum(c => c.faceamt * c.qty);
            favUsedAmt = favUsedAmt + getFavUsedAmt(saleDetailList.DeepClone());
            FavPayAmt = favUsedAmt;
            if (maxPayAmt - favUsedAmt > 0)
            {
                PayAmtText = (maxPayAmt - favUsedAmt).ToString("0.##");
            }
            else
            {
                PayAmtText = "";
            }
        }
        /// <summary>
        /// Applies each selected type 2 coupon to itemList in list order and ignores the helper's
        /// return value. The amount is read back as rrprice × favusedqty summed over the items and
        /// rounded to 2 places, so the caller must pass a copy it can afford to change.
        /// </summary>
        private decimal getFavUsedAmt(List<t_sale_detail_tmpDto> itemList)
        {
            foreach (VipFavourableDto vipFav in VipFavList.Where(c => c.favtype == 2 && c.IsSelected).ToList())
            {
                PayManageHelper.GetFavPayAmtByItems(vipFav, itemList);
            }

            return Math.Round(itemList.Sum(c => c.rrprice * c.favusedqty), 2);
        }


        /// <summary>
        /// A click toggles the coupon, and a newly selected unused coupon gets qty 1. Because any
        /// coupon whose qty is above zero is forced back to selected at the end, a click cannot
        /// deselect such a coupon; only ActionDecCommand down to zero clears it.
        /// </summary>
        public void ActionSelectFav(object obj)
        {
            if (obj == null) return;
            SelectVipFav = (VipFavourableDto)obj;
            SelectVipFav.IsSelected = !SelectVipFav.IsSelected;

            disableCouponQty = false;
            // Only a coupon just switched on, with no quantity yet and with stock left, takes this
            // path. A coupon whose count is 0 can still end up selected with qty 0, and ActionOK
            // then rejects it.
            if (SelectVipFav.IsSelected && SelectVipFav.qty == 0 && SelectVipFav.count>0)
            {
                disableCouponQty = true;
                if (paySelectCouponType == EnumPaySelectCouponType.PaySelectCoupon)
                {
                    //假选择就算+1，看是不是符合优惠，如果超过需要还原
                    VipFavourableDto fav = SelectVipFav.DeepClone();
                    // The trial runs on a clone, so a rejected coupon keeps its qty of 0 and this
                    // branch returns before qty is set.
                    int ret = chkFavAmtValid(fav);
                    if (ret < 0)
                    {
                        SelectVipFav.IsSelected = false;
                        disableCouponQty = false;
                        return;
                    }
                }
                SelectVipFav.qty = 1;
            }
            if (SelectVipFav.qty > 0)
            {
                SelectVipFav.IsSelected = true;
            }

            if (paySelectCouponType == EnumPaySelectCouponType.PaySelectCoupon)
            {
                RefreshSaleItemAmt();
            }
        }
        
        private void ActionFavListPageUp()
        {
            if (FavListFooter == null) { return; }
           
            // Paging is bounded by CurrentPage and the PageCount read when page 1 was loaded.
            if (FavListFooter.CurrentPage > 1)
            {
                GetVipFavList(FavListFooter.CurrentPage - 1);
            }
        }

        private void ActionFavListPageDown()
        {
            if (FavListFooter == null) { return; }
            
            if (FavListFooter.CurrentPage < FavListFooter.PageCount)
            {
                GetVipFavList(FavListFooter.CurrentPage + 1);
            }
        }
        
        /// <summary>
        /// When offline or when the call fails, the current list and page stay as they are.
        /// CurrentPage is updated before the null check on ArrayData, so a successful call with no
        /// data still moves the page number.
        /// </summary>
        private void GetVipFavList(int pIndex)
        {
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Information);
                return;
            }
            
            BusinessResult result = memberBusiness.GetMemberFavPayList(Member.vipid, saleMasterDto, saleDetailList, FavListFooter.PageSize, pIndex);
            if (result.Success == false) return;
            FavListFooter.CurrentPage = pIndex;
            if (result.ArrayData == null) return;
            // Totals come only with page 1; later pages keep the RowCount and PageCount read then,
            // from ArrayData[0] and ArrayData[1].
            if (pIndex == 1)
            {
                FavListFooter.RowCount = 0;
                if (result.ArrayData[0] != null)
                {
                    FavListFooter.RowCount = Convert.ToInt32(result.ArrayData[0]);
                }
                FavListFooter.PageCount = 0;
                if (result.ArrayData[1] != null)
                {
                    FavListFooter.PageCount = Convert.ToInt32(result.ArrayData[1]);
                }
            }
            // The list is replaced by the returned collection, so selections made on another page
            // are no longer in VipFavList, and ActionOK and RefreshSaleItemAmt see only the
            // coupons now shown.
            VipFavList = (ObservableCollection<VipFavourableDto>)result.ArrayData[2];


            //根据已经使用的券,减去库存,防止超过总次数.
            foreach (t_sale_paywayDto pay in _salePayList)
            {
                if (pay.vipFavourableDto == null) continue;
                // A coupon matches an earlier payment only when fid, validstart and validend all
                // agree. Example: count 5 with qty 2 already used in this sale leaves count 3,
                // which then caps ActionAddCommand.
                VipFavourableDto vipItem =
                    VipFavList.FirstOrDefault(
                        c =>
                            c.fid.Equals(pay.vipFavourableDto.fid) && c.validstart == pay.vipFavourableDto.validstart &&
                            c.validend == pay.vipFavourableDto.validend);
                if (vipItem == null) continue;
                vipItem.count -= pay.vipFavourableDto.qty;
            }
        }
        
        
        /// <summary>
        /// 查看券的明细
        /// </summary>
        /// <param name="obj"></param>
        private void ActionShowDetail(object obj)
        {
            if (obj == null) return;
            VipFavourableDto vipFav = (VipFavourableDto)obj;
            if (vipFav != null)
            {
                // The flag flips between 0 and 1; details are fetched only when opening and only
                // while storenames is blank, so the first non-empty result is kept for later
                // clicks.
                vipFav.showdetailflag = (vipFav.showdetailflag == 1 ? 0 : 1);
                if (vipFav.showdetailflag == 1)
                {
                    //pronames,storenames没有数据的时候
                    if (string.IsNullOrWhiteSpace(vipFav.storenames))
                    {
                        BusinessResult showResult = memberBusiness.GetMemberFavPayDetailList(Member.vipid,
                            saleMasterDto, saleDetailList, vipFav);
                        if (showResult.Success == false)
                        {
                            // On failure the flag stays at 1 even though no details were loaded.
                            CMessageBox.Show(showResult.Message, CMessageBoxIcon.Information);
                            return;
                        }

                        var list = (List<VipFavourableDto>)showResult.Data;

                        if (list != null && list.Count > 0)
                        {
                            // Only the first returned entry is used.
                            vipFav.pronames = list[0].pronames;
                            vipFav.storenames = list[0].storenames;
                        }
                            
                    }

                }
            }
        }
        /// <summary>
        /// 导购抵扣券数量减少按钮
        /// </summary>
        /// <param name="obj"></param>
        private void ActionDecCommand(object obj)
        {
            if (obj == null) return;
            SelectVipFav = (VipFavourableDto)obj;
            if (SelectVipFav != null)
            {
                if (SelectVipFav.qty > 0)
                {
                    SelectVipFav.qty--;
                }
                // Selection follows quantity, so decreasing to zero deselects the coupon; qty
                // never goes below zero.
                SelectVipFav.IsSelected = (SelectVipFav.qty > 0);
            }
            if (paySelectCouponType == EnumPaySelectCouponType.PaySelectCoupon)
            {
                RefreshSaleItemAmt();
            }
        }
        /// <summary>
        /// 导购抵扣券数量增加按钮
        /// </summary>
        /// <param name="obj"></param>
        private void ActionAddCommand(object obj)
        {
            if (obj == null) return;
            SelectVipFav = (VipFavourableDto)obj;
            // Blocked after a select click has given an unused coupon qty 1.
            if (disableCouponQty) return;//要求会员查询返回券总数居录入数量时必须使用总数 304731
            
            if (SelectVipFav != null)
            {
                // count has already been reduced by this sale's earlier uses, so qty can rise only
                // to the stock left for this bill.
                if (SelectVipFav.qty < SelectVipFav.count)
                {
                    SelectVipFav.IsSelected = true;
                    if (paySelectCouponType == EnumPaySelectCouponType.PaySelectCoupon)
                    {
                        //假选择就算+1，看是不是符合优惠，如果超过需要还原
                        VipFavourableDto fav = SelectVipFav.DeepClone();
                        int ret = chkFavAmtValid(fav);
                        if (ret < 0)
                        {
                            // The trial failed, so qty is unchanged and selection goes back to
                            // whatever that qty implies.
                            if (SelectVipFav.qty > 0)
                            {
                                SelectVipFav.IsSelected = true;
                            }
                            else
                            {
                                SelectVipFav.IsSelected = false;
                            }
                            return;
                        }
                    }
                    
                    SelectVipFav.qty++;
                }
            }
            if (paySelectCouponType == EnumPaySelectCouponType.PaySelectCoupon)
            {
                RefreshSaleItemAmt();
            }
        }

        /// <summary>
        /// Returns -1 when a type 2 coupon would add nothing, otherwise 1; callers test only for a
        /// negative result. Coupons of any other type always pass.
        /// </summary>
        private int chkFavAmtValid(VipFavourableDto fav)
        {
            //当选择券的时候,判断是否全为0,如果不是,不允许选择.
            if (fav.favtype == 2)
            {
                // A clone of the sale lines first absorbs every coupon already selected, then the
                // candidate is applied once with qty forced to 1, so the test asks whether one
                // more coupon still finds value left on the items.
                List<t_sale_detail_tmpDto> tmpDetailList = saleDetailList.DeepClone();
                getFavUsedAmt(tmpDetailList);
                fav.qty = 1;
                decimal favUsedAmt = PayManageHelper.GetFavPayAmtByItems(fav, tmpDetailList);
                if (favUsedAmt <= 0)
                {
                    CMessageBox.Show("购物券使用无效，券归零后退回到菜单时无法使用", CMessageBoxIcon.Information);
                    // Recomputing here redraws the amount box so it shows the selection as it
                    // stands before the caller undoes the trial.
                    RefreshSaleItemAmt();
                    return -1;
                }
            }
            return 1;
        }


        private void ActionCancel()
        {
            BaseClose();
        }
       
        private void ActionOK()
        {
            List<VipFavourableDto> favList = VipFavList.ToList().FindAll(c => c.IsSelected);
            // Only SelectCoupon mode requires at least one coupon; in both modes every selected
            // coupon must have a quantity above zero.
            if (paySelectCouponType == EnumPaySelectCouponType.SelectCoupon)
            {
                //优惠券管理和优惠券使用不一样
                if (favList == null || favList.Count <= 0)
                {
                    CMessageBox.Show("请选择优惠券", CMessageBoxIcon.Information);
                    return;
                }
            }

            if (favList.Any(c => c.qty <= 0))
            {
                CMessageBox.Show("请输入优惠券数量", CMessageBoxIcon.Information);
                return;
            }

            if (paySelectCouponType == EnumPaySelectCouponType.PaySelectCoupon)
            {
                //检查是不是超过库存和计算是不是放入金额
                //检查计算金额和优惠券的库存
                //不支持循环优惠券的库存提醒 参考PAY_APPLY_POPUP_TIP
                foreach (VipFavourableDto vipFav in favList)
                {
                    // Adds up the quantities of this coupon, matched by fid and validity dates,
                    // that earlier payments in this sale already used.
                    decimal favAmt = _salePayList.Where(c => c.vipFavourableDto != null && c.vipFavourableDto.fid == vipFav.fid &&
                                                             c.vipFavourableDto.validstart == vipFav.validstart
                                                             && c.vipFavourableDto.validend == vipFav.validend).Sum(c => c.vipFavourableDto.qty);

                    // A billcount of 0 or less skips the check. Example: billcount 3, 2 already
                    // used and qty 2 gives 4 > 3, so OK is refused.
                    if (vipFav.billcount > 0)
                    if (favAmt + vipFav.qty > vipFav.billcount)
                    {
                        CMessageBox.Show(string.Format("优惠券{0}使用数量已超库存数量[{1}]", vipFav.name, vipFav.billcount), CMessageBoxIcon.Information);
                        return;
                    }
                }
            }

            // Text that is empty or does not parse leaves PayAmt at 0, which skips the balance
            // checks and closes the dialog.
            decimal.TryParse(PayAmtText, out PayAmt);
            if (PayAmt < 0)
            {
                CMessageBox.Show(ConstantMessages.DataValidationFailedWarning, CMessageBoxIcon.Information);
                return;
            }

            if (PayAmt > 0)
            {
                // A member who has topped up before (alladdmoney > 0) but has no balance left is
                // refused.
                if (Member.alladdmoney > 0 && Member.nowmoney <= 0)
                {
                    CMessageBox.Show(ConstantMessages.MemberNowMoneyNotEnoughWarning, CMessageBoxIcon.Information);
                    return;
                }

                // Here every selected coupon counts at faceamt × qty, whatever its favtype.
                // Example: due 100 with 30 in coupons and 90 entered caps PayAmt at 70; if coupons
                // cover the whole amount due, PayAmt becomes 0 and the dialog closes.
                decimal favUsedAmt = favList.Sum(c => c.faceamt * c.qty);
                decimal canPayAmt = saleMasterDto.ShowDueinamt - favUsedAmt;

                if (PayAmt > canPayAmt)
                {
                    PayAmt = Math.Max(canPayAmt, 0);
                }
                if (PayAmt <= 0)
                {
                    BaseOKClose();
                    return;
                }
                if (Member.nowmoney - PayAmt < 0)
                {
                    CMessageBoxResult topupResult = CMessageBox.Show("会员余额[" + Member.nowmoney +
                                                              "]不足" +
                                                              ConstantMessages.NotCanPayByMemberCard,
                                                              "是否充值", CMessageBoxButton.YesNoCancel);
                    // Only Yes continues, and it does not start a top-up: it lowers PayAmt to the
                    // whole balance. No or Cancel keeps the dialog open.
                    if (topupResult != CMessageBoxResult.Yes)
                    {
                        return;
                    }
                    PayAmt = Member.nowmoney;
                }
                // The limit is checked over all payment lines of the sale plus this amount; a
                // negative result keeps the dialog open.
                if (MemberManageHelper.CheckMemberSaleLimit(saleMasterDto, Member, _concurrentSaleSalePayList.ToObservableCollection(), PayAmt) < 0)
                {
                    return;
                }
            }

            BaseOKClose();
        }

        private void ActionVipAddMoney()
        {
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Information);
                return;
            }
            if (Member == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Information);
                return;
            }

            MemberAddMoneyView mw = new MemberAddMoneyView(Member);
            // Only an explicit false stops here; a null result still reloads the member.
            bool? result = mw.ShowDialog(OwnerWindow);
            if (result == false) return;
            // The member is fetched again so that nowmoney reflects the top-up before
            // SetAmtTextBox recomputes maxPayAmt and the box, which happens in both modes.
            Member = memberBusiness.GetMemberInfo(Member.vipid);
            SetAmtTextBox();
        }

        
    }
}
