/*
 * Runs the member coupon dialog at checkout. In MemberPay mode it also works out the
 * stored-value amount still to collect. The constructor loads the member's offers once from the
 * web API into VipFavList and subtracts the quantities this sale's payment lines already use; it
 * then shows page 1. Paging only re-slices VipFavList into BindVipFavList. Selection and quantity
 * commands mutate the shared VipFavourableDto objects, and in MemberPay mode each change
 * re-runs CalcPayAmt against maxPayAmt. Ok validates the selection and the amount, fills PayAmt,
 * salecapitalmoney and sendcapitalmoney, and closes the dialog.
 */
using ComBusinessLayer.IWebApiBusiness;
using Models;
using Models.ClientModels;
using Models.DtoModels;
using Models.ReportModels;
using StyleCommon.CommControls.CMessageBox;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DravaTro.ViewModelHelper;
using DravaTro.View.MemberManage;

namespace DravaTro.ViewModel.MemberManage
{
    public class PaySelectCouponViewModel : BaseViewModel
    {
        /// <summary>
        /// The order matters: salePayList must be filtered before loadVipPayList deducts used
        /// quantities, and VipFavList must be loaded before loadFavListPage slices it. salePayList2
        /// keeps every payment line for the sale-limit check in Ok; salePayList keeps only this
        /// member's favourable-payment lines.
        /// </summary>
        public PaySelectCouponViewModel(EnumPaySelectCouponType enumType,t_vip_infoDto member, t_sale_master_tmpDto masterDto, List<t_sale_detail_tmpDto> detailList,List<t_sale_paywayDto> salePayList)
        {
            enumPaySelectCouponType = enumType;
            Member = member;
            FavListFooter = new PageFooterModel();
            // Four offers per page; loadVipPayList uses this value to derive PageCount.
            FavListFooter.PageSize = 4;
            saleMasterDto = masterDto;
            SaleDetailList = detailList;
            salePayList2 = salePayList;
            var pl = salePayList2.ToList().FindAll(s => s.payid == Constants.PAY_FAVOURABLE && s.vipid.Equals(Member.vipid));
            this.salePayList = pl;
            loadVipPayList();
            loadFavListPage(1);
            // Only MemberPay sets maxPayAmt and the initial PayAmtText; in SelectCoupon mode
            // both keep their defaults.
            if(enumType == EnumPaySelectCouponType.MemberPay)
            {
                FormatMaxPayAmt();
            }
        }
        /// <summary>
        /// 格式化 最大可预存金额
        /// </summary>
        private void FormatMaxPayAmt()
        {
           decimal maxAmt=  saleMasterDto.ShowDueinamt;
           // A limit of zero or less leaves the amount uncapped. Example: due 150 with limit 100
           // gives 100.00; due 80 with limit 100 stays 80.00.
           decimal Limitnum= MemberManageHelper.memberBusiness.GetVIPSaleLimitAmount(Member, saleMasterDto.Showamt);
            if (Limitnum>0 && maxAmt > Limitnum )
            {
                maxAmt = Limitnum;
            }
            maxPayAmt = maxAmt;
            this.PayAmtText = maxAmt.ToString("0.00");
        }
        private void CalcPayAmt()
        {
            // Send-discount offers count at face value times quantity; item screen-price offers
            // are costed separately on a deep clone, so the real sale lines stay untouched.
            var pamt =  VipFavList.Where(c => c.favtype == (int)EnumFavourable.SendDiscount && c.IsSelected).ToList().Sum(c => c.faceamt * c.qty);
           pamt += CalcItemFavAmt(SaleDetailList.DeepClone());
            FavPayAmt = pamt;
            // Example: maxPayAmt 100, a 20 coupon at qty 2 plus 15 of item discount gives
            // FavPayAmt 55 and PayAmtText "45.00". When the offers cover the whole maximum, the
            // text becomes empty, which Ok parses as zero.
            if (maxPayAmt - pamt > 0)
            {
                this.PayAmtText = (maxPayAmt - pamt).ToString("0.00");
            }
            else
            {
                this.PayAmtText = "";
            }
        }
        private decimal CalcItemFavAmt(List<t_sale_detail_tmpDto> list)
        {
            // Each selected item offer is applied in turn to the same list, so a later offer sees
            // whatever the earlier helper calls wrote into the lines.
            var vipfavlist = VipFavList.Where(c => c.favtype == (int)EnumFavourable.ItemScreenPrice && c.IsSelected).ToList();
            foreach(var c in vipfavlist)
            {
               PayManageHelper.GetFavPayAmtByItems(c, list);
            }
            // The total is taken from each line's rrprice times favusedqty after the helper calls,
            // rounded to two decimals.
            return Math.Round(list.Sum(c => c.rrprice * c.favusedqty), 2);
        }
        /// <summary>
        /// 选择优惠方式
        /// </summary>
        /// <param name="obj"></param>
        public void ActionSelectFav(object obj)
        {
            if (null == obj)
            {
                return;
            }
            SelectVipFav = (VipFavourableDto)obj;
            // The click toggles first; the checks below may then force the entry back to selected.
            SelectVipFav.IsSelected = !SelectVipFav.IsSelected;

            // newlySelected is true only when this click newly selected an unused offer; while it stays
            // true, AddQty does nothing until a later selection click resets it.
            newlySelected = false;
            if (SelectVipFav.IsSelected && SelectVipFav.qty==0 && SelectVipFav.count > 0)
            {
                newlySelected = true;
                if (enumPaySelectCouponType == EnumPaySelectCouponType.MemberPay)
                {
                    // In MemberPay mode the check runs on a clone; if it fails, the click is
                    // undone and the method returns before qty is set to 1.
                    if(ValidVipFavAmt(SelectVipFav.DeepClone())<0)
                    {
                        SelectVipFav.IsSelected = false;
                        newlySelected = false;
                        return;
                    }
                }
                SelectVipFav.qty = 1;
            }
            // An entry that still has a quantity cannot be deselected by clicking; DecQty down to
            // zero is what clears it.
            if (SelectVipFav.qty > 0) {
                SelectVipFav.IsSelected = true;
            }
            if (enumPaySelectCouponType == EnumPaySelectCouponType.MemberPay)
            {
                CalcPayAmt();
            }
        }
        /// <summary>
        /// 上翻页命令
        /// </summary>
        public ICommand FavListPageUpCommand
        {
            get { return new RelayCommand(UpPage, false); }
        }
        /// <summary>
        /// Pages are 1-based; page 1 does nothing.
        /// </summary>
        private void UpPage()
        {
            int page;
            if (null == FavListFooter)
            {
                return;
            }
            if (FavListFooter.CurrentPage > 1)
            {
                page = FavListFooter.CurrentPage - 1;
                loadFavListPage(page);
            }
        }
        /// <summary>
        /// 下翻页命令
        /// </summary>
        public ICommand FavListPageDownCommand
        {
            get { return new RelayCommand(DownPage, false); }
        }
        private void DownPage()
        {
            int page;
            if (null==FavListFooter)
            {
                return;
            }
            // PageCount comes from the server's RowCount, while the rows themselves come from the
            // up to 200 offers already fetched.
            if (FavListFooter.CurrentPage < FavListFooter.PageCount)
            {
                page = FavListFooter.CurrentPage + 1;
                loadFavListPage(page);
            }
        }
        private void loadVipPayList()
        {
            // Offline, no offers load, VipFavList stays empty and the footer keeps its defaults.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Error);
                return;
            }
            // Fetches up to 200 offers in one request; paging in this dialog never calls the API
            // again.
            var result = apiMemberBusiness.GetMemberFavPayList(this.Member.vipid, saleMasterDto, SaleDetailList,200,1,"");
            if (!result.Success)
            {
                return;
            }
           
            object[] myobj = result.ArrayData;
            if (null == myobj)
            {
                return;
            }

            // Index 2 of ArrayData holds the offers and index 0 holds the total row count.
            VipFavList = myobj[2] as ObservableCollection<VipFavourableDto>;
           
            FavListFooter.RowCount = 0;
            if (null != myobj[0])
            {
                FavListFooter.RowCount = Convert.ToInt32(myobj[0]);
            }
            //计算总页数
            if (FavListFooter.RowCount % FavListFooter.PageSize == 0)
            {
                // Ceiling division. Example: 9 rows at 4 per page gives 2 remainder 1, so 3 pages.
                FavListFooter.PageCount = FavListFooter.RowCount / FavListFooter.PageSize;
            }
            else
            {
                FavListFooter.PageCount = FavListFooter.RowCount / FavListFooter.PageSize + 1;
            }

            //已经使用的券 数量目1
            var payfavlist=  salePayList.ToList();
            // Offers are matched on fid plus the validity window, so the same fid with different
            // dates counts separately. Subtracting here makes count the quantity still available
            // for this sale.
            foreach(var p in payfavlist)
            {
                if (null == p.vipFavourableDto)
                {
                    continue;
                }
                var v =  VipFavList.FirstOrDefault(c => c.fid.Equals(p.vipFavourableDto.fid) && c.validstart == p.vipFavourableDto.validstart && c.validend == p.vipFavourableDto.validend);
                if (null != v)
                {
                    v.count -= p.vipFavourableDto.qty;
                }
            }
        }


        private void loadFavListPage(int currentpage)
        {
            // Take then Skip selects one page. Example: page 3 at size 4 takes 12 and skips 8,
            // giving items 9 to 12.
            this.BindVipFavList = VipFavList.Take(FavListFooter.PageSize * (currentpage))
                .Skip(FavListFooter.PageSize * (currentpage - 1)).ToList().ToObservableCollection();
            FavListFooter.CurrentPage = currentpage;
        }

        public ICommand SelectFavCommand
        {
            get { return new RelayCommand<object>(ActionSelectFav, false); }
        }

        public ICommand VipFavShowDetailCommand
        {
            get { return new RelayCommand<object>(ActionVipFavShowDetail, false); }
        }

        private void ActionVipFavShowDetail(object obj)
        {
            if (null == obj)
            {
                return;
            }
            var temp = (VipFavourableDto)obj;
            if (null != temp)
            {
                // Toggles between 0 and 1; the details are fetched only on expand and only while
                // storenames is blank, so each offer hits the API once.
                temp.showdetailflag = temp.showdetailflag == 1 ? 0 : 1;
                if (temp.showdetailflag == 1 && string.IsNullOrWhiteSpace(temp.storenames))
                {
                    var result = apiMemberBusiness.GetMemberFavPayDetailList(Member.vipid, saleMasterDto, SaleDetailList, temp);
                    if (!result.Success)
                    {
                        CMessageBox.Show(result.Message, CMessageBoxIcon.Error);
                        return;
                    }
                    List<VipFavourableDto> resultlist = result.Data as List<VipFavourableDto>;
                    // Only the first returned row supplies pronames and storenames.
                    if (null != resultlist && resultlist.Count > 0)
                    {
                        temp.pronames = resultlist[0].pronames;
                        temp.storenames = resultlist[0].storenames;
                    }
                }
            }
        }

        public ICommand CancelCommand
        {
            get { return new RelayCommand(Cancel, false); }
        }

        public ICommand OkCommand
        {
            get { return new RelayCommand(Ok, false); }
        }

        public ICommand DecQtyCommand
        {
            get { return new RelayCommand<object>(DecQty, false); }
        }

        public ICommand AddQtyCommand
        {
            get { return new RelayCommand<object>(AddQty, false); }
        }

        public ICommand VipAddMoneyCommand
        {
            get { return new RelayCommand(ActionVipAddMoney, false); }
        }

        private IApiMemberBusiness apiMemberBusiness = new ApiMemberBusiness();
        private IMemberBusinss memberBusiness = new MemberBusinss();
        /// <summary>
        /// Set in Ok from PayAmtText, capped by the due amount, and then replaced by the first
        /// value CheckCapitalMoneyEnough returns.
        /// </summary>
        public decimal PayAmt;
        /// <summary>
        /// Stays -1 unless Ok reaches a successful capital-money check with a positive PayAmt.
        /// </summary>
        public decimal salecapitalmoney = -1;
        /// <summary>
        /// Set only when the capital-money result carries a third value.
        /// </summary>
        public decimal sendcapitalmoney;
        /// <summary>
        /// 最大可收金额
        /// </summary>
        private decimal _maxPayAmt;
        /// <summary>
        /// Due amount capped by the member's sale limit; CalcPayAmt subtracts selected offers from
        /// it.
        /// </summary>
        public decimal maxPayAmt
        {
            get => _maxPayAmt;
            set
            {
                _maxPayAmt = value;
                RaisePropertyChanged(() => maxPayAmt);
            }
        }

        private decimal _FavPayAmt;
        /// <summary>
        /// Total offer value last computed by CalcPayAmt, summing send discounts and item
        /// discounts.
        /// </summary>
        public decimal FavPayAmt
        {
            get => _FavPayAmt;
            set
            {
                _FavPayAmt = value;
                RaisePropertyChanged(() => FavPayAmt);
            }
        }

        private string _PayAmtText;
        /// <summary>
        /// Holds the amount to collect; Ok parses it, so empty or unparsable text counts as zero.
        /// </summary>
        public string PayAmtText
        {
            get { return _PayAmtText; }
            set
            {
                _PayAmtText = value;
                RaisePropertyChanged(() => PayAmtText);
            }
        }

        private t_vip_infoDto _Member;
        public t_vip_infoDto Member
        {
            get { return _Member; }
            set
            {
                _Member = value;
                RaisePropertyChanged(() => Member);
            }
        }
        //优惠方式列表
        private ObservableCollection<VipFavourableDto> _VipFavList = new ObservableCollection<VipFavourableDto>();
        /// <summary>
        /// The full offer list fetched in the constructor; selection state lives on these objects.
        /// </summary>
        public ObservableCollection<VipFavourableDto> VipFavList
        {
            get { return _VipFavList; }
            set
            {
                _VipFavList = value;
                RaisePropertyChanged(() => VipFavList);
            }
        }
        //优惠方式列表
        private ObservableCollection<VipFavourableDto> _BindVipFavList = new ObservableCollection<VipFavourableDto>();
        /// <summary>
        /// The slice of VipFavList shown on the current page; it holds the same objects, so changes
        /// show in both.
        /// </summary>
        public ObservableCollection<VipFavourableDto> BindVipFavList
        {
            get { return _BindVipFavList; }
            set
            {
                _BindVipFavList = value;
                RaisePropertyChanged(() => BindVipFavList);
            }
        }

        private VipFavourableDto _SelectVipFav;
        public VipFavourableDto SelectVipFav
        {
            get => _SelectVipFav;
            set
            {
                _SelectVipFav = value;
                RaisePropertyChanged(() => SelectVipFav);
            }
        }

        private PageFooterModel _FavListFooter;
        public PageFooterModel FavListFooter
        {
            get => _FavListFooter;
            set
            {
                _FavListFooter = value;
                this.RaisePropertyChanged(() => FavListFooter);
            }
        }
        /// <summary>
        /// Chooses between plain coupon selection and MemberPay, which adds amount calculation
        /// and limit checks.
        /// </summary>
        private EnumPaySelectCouponType enumPaySelectCouponType = EnumPaySelectCouponType.SelectCoupon;

        /// <summary>
        /// 商品信息
        /// </summary>
        t_sale_master_tmpDto saleMasterDto;
        /// <summary>
        /// 商品信息
        /// </summary>
        List<t_sale_detail_tmpDto> SaleDetailList;
        /// <summary>
        /// 收款方式列表
        /// </summary>
        List<t_sale_paywayDto> salePayList;
        /// <summary>
        /// Every payment line of the sale, passed to the sale-limit check in Ok.
        /// </summary>
        List<t_sale_paywayDto> salePayList2;
        /// <summary>
        /// 选择优惠券 减金额 加数量 限制
        /// </summary>
        bool newlySelected=false;

        #region
        /// <summary>
        /// 相加后扣率为0时 数量减1
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        private int ValidVipFavAmt(VipFavourableDto dto)
        {
            // Only offers with favtype 2 are checked; every other type passes with 1.
            if (dto.favtype != 2)
            {
                return 1;
            }
            //这里面的数量会减掉 ,所以要克隆
            var pt = SaleDetailList.DeepClone();
            // Applies the currently selected item offers to the clone first, so the candidate is
            // judged on what the lines have left.
            CalcItemFavAmt(pt);
            // dto is a clone from both callers, so setting qty here leaves the real entry
            // unchanged.
            dto.qty = 1;
           var dispamt= PayManageHelper.GetFavPayAmtByItems(dto, pt);
           // A result of zero or less rejects the candidate; CalcPayAmt runs before returning -1
           // to refresh the amount shown.
           if (dispamt <= 0)
            {
                CMessageBox.Show("减后商品扣率为0,不能继续减数量", CMessageBoxIcon.Error);
                CalcPayAmt();
                return -1;
            }
            return 1;
        }
        #endregion
        /// <summary>
        /// 减数量
        /// </summary>
        /// <param name="obj"></param>
        private void DecQty(object obj)
        {
            if (null == obj)
            {
                return;
            }
            SelectVipFav = (VipFavourableDto)obj;
            if (null != SelectVipFav)
            {
                if (SelectVipFav.qty > 0)
                {
                    // qty never drops below zero, and selection follows whether any quantity
                    // remains.
                    SelectVipFav.qty--;
                }
                SelectVipFav.IsSelected =  SelectVipFav.qty <= 0 ? false : true;
            }
            if (enumPaySelectCouponType == EnumPaySelectCouponType.MemberPay)
            {
                CalcPayAmt();
            }
        }


       
        /// <summary>
        /// 加数量
        /// </summary>
        /// <param name="obj"></param>
        private void AddQty(object obj)
        {
            if (null == obj)
            {
                return;
            }
            SelectVipFav = (VipFavourableDto)obj;
            // Blocked while newlySelected is set, that is, right after a click that newly selected an
            // unused offer.
            if (newlySelected)
            {
                return;
            }
            if (null != SelectVipFav)
            {
                // count is the remaining quantity after loadVipPayList's deduction, so qty can
                // never exceed what is still available.
                if (SelectVipFav.qty < SelectVipFav.count)
                {
                    SelectVipFav.IsSelected = true;
                    if (enumPaySelectCouponType == EnumPaySelectCouponType.MemberPay)
                    {
                        // On a failed check the method returns without incrementing, and an
                        // entry with no quantity is deselected again; CalcPayAmt has already run
                        // inside ValidVipFavAmt.
                        if (ValidVipFavAmt(SelectVipFav.DeepClone()) < 0)
                        {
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
            if (enumPaySelectCouponType == EnumPaySelectCouponType.MemberPay)
            {
                CalcPayAmt();
            }
        }

        private void Cancel()
        {
            base.BaseClose();
        }
        /// <summary>
        /// 确定
        /// </summary>
        private void Ok()
        {
            // Only SelectCoupon mode requires at least one selection; MemberPay may confirm
            // with none.
            var list=  VipFavList.ToList().FindAll(c => c.IsSelected);
            if (enumPaySelectCouponType == EnumPaySelectCouponType.SelectCoupon)
            {
                if (null == list || list.Count <= 0)
                {
                    CMessageBox.Show("请选择优惠方式", CMessageBoxIcon.Error);
                    return;
                }            
            }
          
            // Rejects any selected entry whose quantity is zero, for example one selected while
            // its count was already zero.
            if (list.Any(c => c.qty <= 0))
            {
                CMessageBox.Show("不能全部是赠券,请选择收款", CMessageBoxIcon.Error);
                return;
            }
            if (enumPaySelectCouponType == EnumPaySelectCouponType.MemberPay)
            {
                foreach (var c in list)
                {
                    // Sums what this sale's payment lines already use of the same offer, matched
                    // on fid and validity window. Example: billcount 3, 2 already used, qty 2
                    // gives 4 > 3 and is rejected; billcount 0 means no cap.
                    var count = salePayList.Where(s => null != s.vipFavourableDto && s.vipFavourableDto.fid == c.fid && s.vipFavourableDto.validstart == c.validstart && s.vipFavourableDto.validend == c.validend).Sum(s => s.vipFavourableDto.qty);
                    if (c.billcount > 0 && count + c.qty > c.billcount)
                    {
                        CMessageBox.Show(string.Format("[{0}]只能使用 {1}张", c.name, c.billcount), CMessageBoxIcon.Error);
                        return;
                    }
                }
            }

            // A failed parse leaves PayAmt at zero, which skips every check below and closes with
            // OK.
            decimal.TryParse(PayAmtText ,out PayAmt);
            if (PayAmt < 0)
            {
                CMessageBox.Show("收款小于0", CMessageBoxIcon.Error);
                return;
            }
            if (PayAmt > 0)
            {
                // Blocks when alladdmoney is positive and nowmoney is zero or less.
                if (Member.alladdmoney > 0 && Member.nowmoney <= 0)
                {
                    CMessageBox.Show(ConstantMessages.MemberNowMoneyNotEnoughWarning, CMessageBoxIcon.Error);
                    return;
                }
                // Here every selected offer counts at face value times quantity, including item
                // screen-price offers. Example: due 120 with one 20 coupon caps PayAmt at 100.
                decimal favamt = list.Sum(c => c.faceamt * c.qty);
                decimal persetPayAmt = saleMasterDto.ShowDueinamt - favamt;
                //4:修正充预存PayAmt  客户收款金额值
                if (PayAmt > persetPayAmt)
                {
                    PayAmt = Math.Max(persetPayAmt, 0);
                }
                if (PayAmt <= 0)
                {
                    base.BaseOKClose();
                    return;
                }

                // The check receives the full payment list, including non-member lines; a negative
                // result stops Ok.
                if (MemberManageHelper.CheckMemberSaleLimit(saleMasterDto, Member, salePayList2.ToObservableCollection(), PayAmt) < 0)
                {
                    return;
                }

                BusinessResult result = MemberManageHelper.CheckCapitalMoneyEnough(Member, PayAmt, OwnerWindow);
                if (!result.Success)
                {
                    return;
                }
                // The capital check's ArrayData supplies the final PayAmt at index 0,
                // salecapitalmoney at index 1 and an optional sendcapitalmoney at index 2.
                PayAmt = (decimal)result.ArrayData[0];
                salecapitalmoney = (decimal)result.ArrayData[1];
                if (result.ArrayData[2] != null)
                    sendcapitalmoney = (decimal)result.ArrayData[2];
            }
            base.BaseOKClose();
        }

        #region 会员充值
        /// <summary>
        /// 会员充值
        /// </summary>
        private void ActionVipAddMoney()
        {
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Error);
                return;
            }
            if (null == Member)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Error);
                return;
            }
            MemberAddMoneyView memberAddMoneyView = new MemberAddMoneyView(Member);
            // Only an explicit false cancels; any other result goes on to refresh the member.
            var dr= memberAddMoneyView.ShowDialog(OwnerWindow);
            if (dr == false)
            {
                return;
            }
            //刷新数据
            Member = apiMemberBusiness.GetMemberInfo(Member.vipid);
            // Reloading the member updates the balance used by later checks. FormatMaxPayAmt then
            // resets PayAmtText to the full maximum, and selected offers are subtracted again only
            // on the next selection or quantity change.
            FormatMaxPayAmt();
        }

        #endregion
    }
}
