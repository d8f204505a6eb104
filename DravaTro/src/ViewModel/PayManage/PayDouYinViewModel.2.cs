/*
 * Checks a voucher code entered at checkout and, when it passes, leaves the voucher in
 * douYinFavourableModel with the amount it pays. The OK command looks the code up through Query,
 * then CheckUse routes by voucher type. Type 2 checks cart lines and chosen payments against a
 * usage-scope string. Type 1 matches package products to cart lines, may open a selection dialog,
 * then marks or splits lines in SetDouyinProduct. The line and payment lists are the caller's own
 * collections, so marks, splits and added lines stay visible to the caller.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.DtoModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using StyleCommon.CommControls.CMessageBox;
using DravaTro.View.PayManage;
using System.Windows;

namespace DravaTro.ViewModel.PayManage
{
    public class PayDouYinViewModel : BaseViewModel
    {
        private IApiDouYinPayBusiness apiDouYinPayBusiness = new ApiDouYinPayBusiness();
        private ISaleDetailTmpBusiness SaleDetailTmp = new SaleDetailTmpBusiness();

        /// <summary>
        /// Keeps references to the caller's collections rather than copies, because package
        /// vouchers change and add cart lines in DetailList in place.
        /// </summary>
        public PayDouYinViewModel(ObservableCollection<t_sale_paywayDto> salePaywayList, List<t_sale_detail_tmpDto> detailList, decimal totalAmount)
        {
            this.DetailList = detailList;
            this.TotalAmount = totalAmount;
            this.SalePaywayList = salePaywayList;
        }
        private string _InputCode;
        public string InputCode
        {
            get { return _InputCode; }
            set
            {
                _InputCode = value;
                this.RaisePropertyChanged(() => InputCode);
            }
        }
        private decimal TotalAmount;
        private t_sale_masterDto MasterModel;
        private List<t_sale_detail_tmpDto> _DetaiList;
        public List<t_sale_detail_tmpDto> DetailList
        {
            get { return _DetaiList; }
            set { _DetaiList = value; }
        }
        private ObservableCollection<t_sale_paywayDto> _SalePaywayList;
        public ObservableCollection<t_sale_paywayDto> SalePaywayList
        {
            get { return _SalePaywayList; }
            set { _SalePaywayList = value; }
        }
        /// <summary>
        /// Set only when a check succeeds, with payamt filled in, so after the OK close it holds
        /// the accepted voucher and the amount it covers.
        /// </summary>
        private DouYinFavourableModel _douYinFavourableModel;
        public DouYinFavourableModel douYinFavourableModel
        {
            get { return _douYinFavourableModel; }
            set { _douYinFavourableModel = value; }
        }
        public ICommand CancelCommand => new RelayCommand(CancelCommandFun);
        private void CancelCommandFun()
        {
            this.BaseClose();
        }
        public ICommand OkCommand => new RelayCommand(OkCommandFun);
        /// <summary>
        /// A negative result from Query means a message has already been shown; the code is cleared
        /// and focus returned so the cashier can scan again without closing the dialog.
        /// </summary>
        private void OkCommandFun()
        {
            if (string.IsNullOrWhiteSpace(InputCode))
            {
                CMessageBox.Show("验券码不能为空！", 3);
                this.BaseFocus();
                return;
            }

            int result = Query(InputCode);
            if (result < 0)
            {
                this.InputCode = "";
                this.BaseFocus();
                return;
            }
            this.BaseOKClose();
        }

        //查询抖音卷并判断是否可用
        private int Query(string inputCode)
        {
            BusinessResult busRes = apiDouYinPayBusiness.Query(inputCode);
            if (!busRes.Success)
            {
                CMessageBox.Show(busRes.Message, 3);
                return -1;
            }

            DouYinFavourableModel model = (DouYinFavourableModel)busRes.Data;
            if (model != null)
            {
                model.inputtext = inputCode;
            }
            return CheckUse(model);
        }
        /// <summary>
        /// Routes by dytype: 1 goes to the package flow and 2 to the limited-time flow. Any other
        /// value, or a voucher with no certificates, is rejected with -1.
        /// </summary>
        private int CheckUse(DouYinFavourableModel model)
        {
            if (model == null)
            {
                CMessageBox.Show(ConstantMessages.InvalidFavourable, 3);
                return -1;
            }
            if (model.certificates == null || model.certificates.Length == 0)
            {
                CMessageBox.Show("券码信息为空！", 3);
                return -1;
            }
            if (model.dytype == 1)
            {
                return AccPackUse(model);
            }
            else if (model.dytype == 2)
            {
                return LimitedTimeCounponUse(model);
            }
            else
            {
                CMessageBox.Show("异常数据_券类型！", 3);
                return -1;
            }
        }

        //限时秒杀使用流程
        private int LimitedTimeCounponUse(DouYinFavourableModel model)
        {
            if (model == null)
            {
                CMessageBox.Show(ConstantMessages.InvalidFavourable, 3);
                return -1;
            }
            if (model.productprice <= 0)
            {
                CMessageBox.Show("异常数据_限时秒杀_价格为零！", 3);
                return -1;
            }
            // With itemlimit 1 the list holds category codes and with 2 it holds product ids, so
            // either limit needs a non-empty prolist; other itemlimit values skip product
            // matching.
            if (model.itemlimit == 1)
            {
                if (model.prolist == null || (model.prolist.Count()) <= 0)
                {
                    CMessageBox.Show("异常数据_限时秒杀_产品列表为空！", 3);
                    return -1;
                }
            }
            if (model.itemlimit == 2)
            {
                if (model.prolist == null || (model.prolist.Count()) <= 0)
                {
                    CMessageBox.Show("异常数据_限时秒杀_产品列表为空！", 3);
                    return -1;
                }
            }

            // usescope is read one digit per position: 0 special price, 1 special discount, 2
            // raise, 3 weight, 4 price, 5 introduced, 6 unspecified, 7 a5, 8 vip. A missing
            // position counts as 0 (not allowed), and a non-digit makes Convert.ToInt16 throw. For
            // example, "1010" gives specpriceused 1, raiseused 1, weightused 0 and every later
            // flag 0.
            string usescope = model.usescope;
            int specpriceused = usescope.Length <= 0 ? 0 : Convert.ToInt16(usescope.Substring(0, 1));
            int specialdiscountused = usescope.Length <= 1 ? 0 : Convert.ToInt16(usescope.Substring(1, 1));
            int raiseused = usescope.Length <= 2 ? 0 : Convert.ToInt16(usescope.Substring(2, 1));
            int weightused = usescope.Length <= 3 ? 0 : Convert.ToInt16(usescope.Substring(3, 1));
            int priceused = usescope.Length <= 4 ? 0 : Convert.ToInt16(usescope.Substring(4, 1));
            int introducedused = usescope.Length <= 5 ? 0 : Convert.ToInt16(usescope.Substring(5, 1));
            int unspecifiedused = usescope.Length <= 6 ? 0 : Convert.ToInt16(usescope.Substring(6, 1));
            int a5used = usescope.Length <= 7 ? 0 : Convert.ToInt16(usescope.Substring(7, 1));
            int vipused = usescope.Length <= 8 ? 0 : Convert.ToInt16(usescope.Substring(8, 1));

            //判断支付方式是否匹配
            List<t_sale_paywayDto> haveVipPays = SalePaywayList.Where(c => c.payid == Constants.PAY_VIP).ToList();
            // Unless the ninth scope digit is 1, any payment already chosen with the member-card
            // pay id blocks the voucher.
            if (vipused != 1)
            {
                if ((haveVipPays).Count() > 0)
                {
                    CMessageBox.Show("使用" + model.code + "时，不能使用会员卡！", 3);
                    return -1;
                }
            }

            //匹配商品列表
            bool isItemSuccess = false;
            bool isProductSuccess = false;
            decimal amount = 0;
            foreach (t_sale_detail_tmpDto det in DetailList)
            {
                //检测可用性
                if ((det.specpriceflag != 1 || specpriceused == 1) && (det.specpriceflag != 2 || specialdiscountused == 1) && (det.specpriceflag != 3 || raiseused == 1))
                {
                    if ((det.bxxpxxflag != 1 || weightused == 1) && (det.bxxpxxflag != 2 || priceused == 1) && (det.bxxpxxflag != 3 || introducedused == 1) && (det.bxxpxxflag != 4 || unspecifiedused == 1) && (det.bxxpxxflag != 5 || a5used == 1))
                    {
                        if (model.itemlimit == 1)
                        {
                            // The trim is written back onto the cart line. A line matches when an
                            // itemid equals SubStringByCharLeft of typeid taken at that itemid's
                            // length.
                            det.typeid = det.typeid.Trim();
                            if (model.prolist != null && !model.prolist.Any(c => c.itemid == det.typeid.SubStringByCharLeft(c.itemid.Length)))
                            {
                                continue;
                            }

                            isItemSuccess = true;
                        }
                        else if (model.itemlimit == 2)
                        {
                            det.productid = det.productid.Trim();
                            if (model.prolist != null && !model.prolist.Any(c => c.itemid == det.productid))
                            {
                                continue;
                            }

                            isProductSuccess = true;
                        }

                        // Only lines that pass every filter add their rramt, so amount is the
                        // value of the goods the voucher may cover.
                        amount += det.rramt;
                    }
                }
            }

            //检测可用性
            if (amount <= 0)
            {
                CMessageBox.Show("使用" + model.code + "时，商品金额不正确！" + amount.ToString(), 3);
                return -1;
            }
            if (model.itemlimit == 1 && !isItemSuccess)
            {
                CMessageBox.Show("使用" + model.code + "时，不包含适应的商品！", 3);
                return -1;
            }
            if (model.itemlimit == 2 && !isProductSuccess)
            {
                CMessageBox.Show("使用" + model.code + "时，不包含适应的商品！", 3);
                return -1;
            }

            this.douYinFavourableModel = model;
            // The voucher covers the smaller of the eligible amount and the voucher price. For
            // example, eligible lines of 30 and 25 against a price of 40 give payamt 40, while a
            // single eligible line of 20 gives 20.
            this.douYinFavourableModel.payamt = amount > model.productprice ? model.productprice : amount;
            return 1;
        }

        //累次卡使用流程
        private int AccPackUse(DouYinFavourableModel model)
        {
            if (model.prolist == null || (model.prolist.Count()) <= 0)
            {
                CMessageBox.Show("异常数据_累次卡_产品列表为空！", 3);
                return -1;
            }
            if (model.prolist.Any(c => (c.detail == null || !(c.detail.Count > 0))))
            {
                CMessageBox.Show("异常数据_累次卡_产品明细为空！", 3);
                return -1;
            }

            //找出每个抖音商品已经满足的次数
            var productIds = DetailList.Where(c => c.presentflag != 1 && c.douyinflag != 1).GroupBy(x => x.productid).Select(g => new { productid = g.Key, qty = g.Sum(c => c.qty) });
            // A detail is a candidate when its product is in the cart. For a pick-one product
            // (signtype 1) with exactly one candidate, that candidate is selected automatically so
            // no dialog is needed for it.
            foreach (DouYinProdInfoModel product in model.prolist)
            {
                foreach (DouYinProdInfoSignDetailModel detail in product.detail)
                {
                    if (productIds.Any(c => c.productid == detail.productid))
                    {
                        detail.SaleFlag = true;
                    }
                }
                product.SaleDetailCount = product.detail.Where(c => c.SaleFlag).Count();
                if (product.signtype == 1 && product.SaleDetailCount == 1)
                {
                    DouYinProdInfoSignDetailModel detail = product.detail.FirstOrDefault(c => c.SaleFlag);
                    if (detail != null)
                    {
                        detail.IsSelected = true;
                    }
                }
            }

            if (!model.prolist.Any(c => c.SaleDetailCount > 0))
            {
                CMessageBox.Show("使用抖音券的商品信息不符合！", 3);
                return -1;
            }

            //弹出子商品选择窗口
            if (model.prolist != null)
            {
                // The dialog opens only when a pick-one product has several candidates; it works
                // on the same model and sets IsSelected. Cancelling aborts the voucher.
                if (model.prolist.Any(c => c.signtype == 1 && c.SaleDetailCount > 1))
                {
                    PayDouYinSelectProductView xpr = new PayDouYinSelectProductView(model);
                    var b = xpr.ShowDialog();
                    if (b == false)
                        return -1;
                }
            }

            //取抖音劵商品的已选 + 和抖音劵商品找到对应的购物车商品
            List<DouYinProdInfoSignDetailModel> productDetail = new List<DouYinProdInfoSignDetailModel>();
            // signtype 0 products contribute all their details and pick-one products contribute
            // their first selected detail. The list feeds only the quantity check below, and
            // SetDouyinProduct rebuilds it the same way.
            foreach (var doup in model.prolist)
            {
                if (doup.detail != null && doup.detail.Count > 0)
                {
                    if (doup.signtype == 0)
                    {
                        //默认全部取出，手动选择暂时为空
                        productDetail.AddRange(doup.detail);
                    }
                    else
                    {
                        //取出手动选择的商品
                        DouYinProdInfoSignDetailModel selectDetail = doup.detail.FirstOrDefault(c => c.IsSelected);
                        if (selectDetail != null)
                        {
                            productDetail.Add(selectDetail);
                        }
                    }
                }
            }
            //是否取出没有符合条件的商品
            bool isOk = true;
            if (model.prolist.Any(c => c.SaleDetailCount == 0))
            {
                isOk = false;
            }
            if (model.prolist.Any(c => (c.signtype == 0 && c.SaleDetailCount < c.detail.Count())))
            {
                isOk = false;
            }
            if (isOk)
            {
                foreach (var c4 in productDetail.GroupBy(c => c.productid, c => c.qty))
                {
                    if (productIds.Any(c => (c.productid == c4.Key && c.qty < c4.Sum())))
                    {
                        isOk = false;
                        break;
                    }
                }

            }
            //提示是否所有商品可用,不可用回退购物车
            if (!isOk)
            {
                // A shortfall does not block the voucher. The cashier may confirm, and
                // SetDouyinProduct then marks only what the cart actually holds.
                if (CMessageBox.Show("注意:使用该优惠券的商品数量不满足原本设置的数量要求，若确定使用，请重新核对保存销售！", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return -1;
                }
            }

            //设置对应的抖音商品
            if (SetDouyinProduct(model) < 0)
            {
                return -1;
            }

            this.douYinFavourableModel = model;
            // The amount paid is the total rramt of the cart lines that SetDouyinProduct tagged
            // with this voucher's verify_token.
            this.douYinFavourableModel.payamt = DetailList.FindAll(c => (!string.IsNullOrWhiteSpace(c.verify_token) && c.verify_token.Equals(model.verify_token))).Sum(c => c.rramt);
            return 1;
        }

        //将商品设置为抖音商品
        private int SetDouyinProduct(DouYinFavourableModel model)
        {
            List<DouYinProdInfoSignDetailModel> productDetail = new List<DouYinProdInfoSignDetailModel>();
            foreach (var doup in model.prolist)
            {
                if (doup.detail != null && doup.detail.Count > 0)
                {
                    if (doup.signtype == 0)
                    {
                        //默认全部取出，手动选择暂时为空
                        productDetail.AddRange(doup.detail);
                    }
                    else
                    {
                        //取出手动选择的商品
                        DouYinProdInfoSignDetailModel selectDetail = doup.detail.FirstOrDefault(c => c.IsSelected);
                        if (selectDetail != null)
                        {
                            productDetail.Add(selectDetail);
                        }
                    }
                }
            }
            // Each required detail uses up its qty from unmarked, non-gift cart lines of the same
            // product, highest rrprice first and then smallest qty. Lines marked by an earlier
            // detail carry douyinflag 1 and are not reused.
            foreach (var c in productDetail)
            {
                //设置优惠券的商品
                decimal qty = c.qty;
                // OrderBy buffers the filtered lines before the loop starts, so adding the split
                // line d1 to DetailList inside the loop does not disturb the enumeration.
                foreach (var d in this.DetailList.Where(d => d.productid == c.productid && d.presentflag != 1 && d.qty > 0 && d.douyinflag != 1).OrderByDescending(x => x.productid).ThenByDescending(x => x.rrprice).ThenBy(x => x.qty))
                {
                    if (qty == 0)
                    {
                        break;
                    }
                    else if (d.qty <= qty)
                    {
                        d.douyinflag = 1;
                        d.verify_token = model.verify_token;
                        d.remark = d.remark + "|抖音商品:" + model.name;
                        qty -= d.qty;
                    }
                    else
                    {
                        // A larger line is split. The original keeps the surplus and the clone
                        // takes the remaining need. For example, needing 1 from a line of 5 leaves
                        // 4 on the original and puts 1 on a clone, with both amounts recalculated
                        // by DetailCalc.
                        d.qty = d.qty - qty;
                        SaleDetailTmp.DetailCalc(d);

                        //拆分商品明细
                        var d1 = d.DeepClone<t_sale_detail_tmpDto>();
                        // The clone needs its own onlyid because DeepClone would otherwise carry
                        // over the original line's identifier.
                        d1.onlyid = CommBusiness.GetPrimaryID();
                        d1.qty = qty;
                        d1.douyinflag = 1;
                        d1.verify_token = model.verify_token;
                        d1.remark = d1.remark + "|抖音商品:" + model.name;
                        d1.cooklist = null; //下发后拆分没有加工，因此去掉原来的加工信息
                        SaleDetailTmp.DetailCalc(d1);
                        this.DetailList.Add(d1);

                        qty = 0;
                    }
                }
            }

            return 1;
        }
    }
}
