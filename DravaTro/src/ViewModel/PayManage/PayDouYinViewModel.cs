/*
 * Handles the dialog where a cashier enters a short-video platform coupon code and decides how
 * much of the current sale that code may pay. OkCommand rejects a blank code and then calls Query,
 * which asks the web API about the code and passes the returned model to Calc. Calc sends it by
 * dytype either to ReCalcDZQ (cash voucher) or to ReCalc (group-buy). ReCalcDZQ only sums the
 * eligible order lines and caps the result at the face value. ReCalc matches the coupon's items to
 * order lines, may open a selection dialog, and then calls Recalc. Recalc flags and splits lines
 * in DetailList and spreads dealprice over them. On success the checked model, with payamt set, is
 * left in douYinFavourableModel before the dialog closes with OK.
 */
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using System.Collections.ObjectModel;
using Models.DtoModels;
using GalaSoft.MvvmLight.Command;
using StyleCommon.CommControls.CMessageBox;
using DravaTro.View.PayManage;

namespace DravaTro.ViewModel.PayManage
{
    /// <summary>
    /// 抖音券录入
    /// </summary>
    public class PayDouYinViewModel : BaseViewModel
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="type"></param>
        /// <param name="salePaywayList"></param>
        /// <param name="detailList"></param>
        /// <param name="totalAmount"></param>
        /// <param name="hasdecamt"></param>
        public PayDouYinViewModel(ComBusinessLayer.BaseBusiness.EnumTuanGoType type, ObservableCollection<t_sale_paywayDto> salePaywayList, List<t_sale_detail_tmpDto> detailList, decimal totalAmount, decimal hasdecamt = 0)
        {
            // These are references, so the caller sees every change that ReCalc and Recalc make to
            // detailList and its lines, including added split lines.
            this.DetailList = detailList;
            this._totalAmount = totalAmount;
            this._hasdecamt = hasdecamt;
            this.SalePaywayList = salePaywayList;
            this._CurType = type;
            // Any type other than CurTypeQG or CurTypeCY gets the generic group-buy title. Query
            // uses the same three-way split to pick the API type.
            switch (this._CurType)
            {
                case ComBusinessLayer.BaseBusiness.EnumTuanGoType.CurTypeQG:
                    this.WinTitle = "抢购券输入";
                    break;
                case ComBusinessLayer.BaseBusiness.EnumTuanGoType.CurTypeCY:
                    this.WinTitle = "畅饮券输入";
                    break;
                default:
                    this.WinTitle = "团购券输入";
                    break;
            }
        }
        #endregion

        #region 界面属性
        private string _InputCode;
        /// <summary>
        /// 券码
        /// </summary>
        public string InputCode
        {
            get { return _InputCode; }
            set { _InputCode = value; RaisePropertyChanged(() => InputCode); }
        }

        private decimal _totalAmount;
        /// <summary>
        /// Used only by the cash voucher path, and only when positive, where it is subtracted from
        /// the eligible amount. It defaults to 0.
        /// </summary>
        private decimal _hasdecamt;
        private List<t_sale_detail_tmpDto> _DetailList;
        /// <summary>
        /// 明细列表
        /// </summary>
        public List<t_sale_detail_tmpDto> DetailList
        {
            get { return _DetailList; }
            set { _DetailList = value; }
        }

        private ObservableCollection<t_sale_paywayDto> _SalePaywayList;
        /// <summary>
        /// 付款列表
        /// </summary>
        public ObservableCollection<t_sale_paywayDto> SalePaywayList
        {
            get { return _SalePaywayList; }
            set { _SalePaywayList = value; }
        }

        private ComBusinessLayer.BaseBusiness.EnumTuanGoType _CurType;
        /// <summary>
        /// Assigned only on the success paths of ReCalcDZQ and ReCalc, so a failed code leaves it
        /// as it was.
        /// </summary>
        private DouYinFavourableModel _douYinFavourableModel;
        /// <summary>
        /// 抖音优惠券
        /// </summary>
        public DouYinFavourableModel douYinFavourableModel
        {
            get { return _douYinFavourableModel; }
            set { _douYinFavourableModel = value; }
        }
        #endregion

        #region 按钮事件

        /// <summary>
        /// 取消事件
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    BaseClose();
                }, false);
            }
        }

        /// <summary>
        /// 确定事件
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                // A negative Query result clears the code and refocuses so the cashier can retry
                // without leaving the dialog. Any non-negative result closes the dialog with OK.
                return new RelayCommand(() =>
                {
                    if (string.IsNullOrWhiteSpace(InputCode))
                    {
                        CMessageBox.Show("劵码不能为空", CMessageBoxIcon.Warning);
                        BaseFocus();
                        return;
                    }

                    if (Query(InputCode) < 0)
                    {
                        InputCode = "";
                        BaseFocus();
                        return;
                    }

                    BaseOKClose();
                }, false);
            }
        }
        #endregion

        #region 方法

        private ComBusinessLayer.IWebApiBusiness.IApiDouYinPayBusiness apiDouYinPayBusiness = new ComBusinessLayer.WebApiBusiness.ApiDouYinPayBusiness();

        private int Query(string code)
        {
            // Maps the dialog type to the numeric type sent to the API: CurTypeQG gives 1,
            // CurTypeCY gives 3, and anything else gives 0.
            int type = 0;
            switch (this._CurType)
            {
                case ComBusinessLayer.BaseBusiness.EnumTuanGoType.CurTypeQG:
                    type = 1;
                    break;
                case ComBusinessLayer.BaseBusiness.EnumTuanGoType.CurTypeCY:
                    type = 3;
                    break;
                default:
                    type = 0;
                    break;
            }
            var _result = apiDouYinPayBusiness.Query(code, false, type);
            // When the server rejects the code, its message is shown as-is and -1 stops the OK
            // flow.
            if (!_result.Success)
            {
                CMessageBox.Show(_result.Message, CMessageBoxIcon.Warning);
                return -1;
            }
            // The entered code is stored on the returned model, so the model carries the text that
            // was typed.
            DouYinFavourableModel _douYinFavourableModel = (DouYinFavourableModel)_result.Data;
            if (_douYinFavourableModel != null)
            {
                _douYinFavourableModel.inputtext = code;
            }

            return Calc(_douYinFavourableModel);
        }

        private ComBusinessLayer.IBaseBusiness.ISaleDetailTmpBusiness saleDetailTmpBusiness = new ComBusinessLayer.BaseBusiness.SaleDetailTmpBusiness();
        /// <summary>
        /// 团购券类型计算
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private int Calc(DouYinFavourableModel a)
        {
            // Null data or an empty certificates array is rejected before the coupon kind is
            // examined.
            if (a == null)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.ConstantMessages.InvalidFavourable, CMessageBoxIcon.Warning);
                return -1;
            }

            if (a.certificates == null || a.certificates.Length == 0)
            {
                CMessageBox.Show(a.businesstypeName + "未从服务器获取团购券码有效性状态,请重试", CMessageBoxIcon.Warning);
                return -1;
            }

            // Only dytype 1 (group-buy, handled by ReCalc) and dytype 2 (cash voucher, handled by
            // ReCalcDZQ) are accepted. Both return 1 on success and -1 after showing a message.
            switch (a.dytype)
            {
                case 1:
                    return this.ReCalc(a);
                case 2:
                    return this.ReCalcDZQ(a);
                default:
                    CMessageBox.Show("不支持除了团购券和代金券之外的抖音券使用", CMessageBoxIcon.Warning);
                    return -1;
            }
        }

        /// <summary>
        /// 代金券
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private int ReCalcDZQ(DouYinFavourableModel a)
        {
            if (a == null)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.ConstantMessages.InvalidFavourable, CMessageBoxIcon.Warning);
                return -1;
            }
            // The face value must be positive because it is the upper bound for payamt at the end
            // of this method.
            if (a.productprice <= 0)
            {
                CMessageBox.Show("代金券面额不能小于等于0", CMessageBoxIcon.Warning);
                return -1;
            }

            // itemlimit 1 later matches lines by typeid and itemlimit 2 by productid, so each
            // needs a non-empty prolist. Any other itemlimit applies no item restriction.
            if (a.itemlimit == 1)
            {
                if (a.prolist == null || a.prolist.Count() <= 0)
                {
                    CMessageBox.Show("代金券数据错误,按照团购项目使用,团购项目列表为空", CMessageBoxIcon.Warning);
                    return -1;
                }
            }
            if (a.itemlimit == 2)
            {
                if (a.prolist == null || a.prolist.Count() <= 0)
                {
                    CMessageBox.Show("代金券数据错误,按照商品项目使用,商品项目列表为空", CMessageBoxIcon.Warning);
                    return -1;
                }
            }

            // usescope is read one character per position. Positions beyond its length count as 0,
            // which means not allowed. For example, "101" gives iCP_01=1, iCP_02=0, iCP_03=1, and
            // all iSP values are 0.
            String strcp = a.usescope;
            int iCP_01 = (strcp.Length <= 0 ? 0 : Convert.ToInt16(strcp.Substring(0, 1)));
            int iCP_02 = (strcp.Length <= 1 ? 0 : Convert.ToInt16(strcp.Substring(1, 1)));
            int iCP_03 = (strcp.Length <= 2 ? 0 : Convert.ToInt16(strcp.Substring(2, 1)));

            int iSP_01 = (strcp.Length <= 3 ? 0 : Convert.ToInt16(strcp.Substring(3, 1)));
            int iSP_02 = (strcp.Length <= 4 ? 0 : Convert.ToInt16(strcp.Substring(4, 1)));
            int iSP_03 = (strcp.Length <= 5 ? 0 : Convert.ToInt16(strcp.Substring(5, 1)));
            int iSP_05 = (strcp.Length <= 6 ? 0 : Convert.ToInt16(strcp.Substring(6, 1)));
            int iSP_07 = (strcp.Length <= 7 ? 0 : Convert.ToInt16(strcp.Substring(7, 1)));
            int iSP08 = (strcp.Length <= 8 ? 0 : Convert.ToInt16(strcp.Substring(8, 1)));
            // Unless the ninth usescope digit is 1, the voucher cannot be used when a PAY_VIP
            // payment line already exists.
            if (iSP08 != 1)
            {
                if (SalePaywayList.Where(c => c.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_VIP).Count() > 0)
                {
                    CMessageBox.Show(a.businesstypeName + "代码：" + a.code + "，会员使用中不允许使用!", CMessageBoxIcon.Warning);
                    return -1;
                }
            }

            bool fgtgspi = false;
            bool fgcyspi = false;
            decimal rramt = 0;
            // A line is skipped when its specpriceflag (1 to 3) or bxxpxxflag (1 to 5) has a
            // matching usescope digit that is not 1. bxxpxxflag 4 checks the seventh digit and 5
            // checks the eighth. Flags of 0 always pass.
            foreach (var d in DetailList)
            {
                if (d.specpriceflag == 1 && iCP_01 != 1)
                {
                    continue;
                }

                if (d.specpriceflag == 2 && iCP_02 != 1)
                {
                    continue;
                }

                if (d.specpriceflag == 3 && iCP_03 != 1)
                {
                    continue;
                }

                if (d.bxxpxxflag == 1 && iSP_01 != 1)
                {
                    continue;
                }

                if (d.bxxpxxflag == 2 && iSP_02 != 1)
                {
                    continue;
                }

                if (d.bxxpxxflag == 3 && iSP_03 != 1)
                {
                    continue;
                }

                if (d.bxxpxxflag == 4 && iSP_05 != 1)
                {
                    continue;
                }

                if (d.bxxpxxflag == 5 && iSP_07 != 1)
                {
                    continue;
                }

                if (a.itemlimit == 1)
                {
                    d.typeid = d.typeid.Trim();
                    // The trimmed typeid is written back to the line. The line qualifies only if
                    // some prolist itemid equals what SubStringByCharLeft returns for the typeid
                    // with that itemid's length and "-".
                    if (a.prolist != null && !a.prolist.Any(c => StringExtensions.SubStringByCharLeft(d.typeid, c.itemid.Length, "-").Equals(c.itemid)))
                    {
                        continue;
                    }
                    // These two flags record whether at least one line matched the item list. They
                    // are checked after the loop.
                    fgtgspi = true;
                }
                else if (a.itemlimit == 2)
                {
                    d.productid = d.productid.Trim();
                    if (a.prolist != null && !a.prolist.Any(c => c.itemid.Equals(d.productid)))
                    {
                        continue;
                    }
                    fgcyspi = true;
                }

                // Only lines that passed every filter add their rramt to the pool.
                rramt += d.rramt;
            }

            // An amount already deducted is removed from the pool. For example, an eligible 80
            // with hasdecamt 30 leaves 50.
            if (_hasdecamt > 0)
            {
                rramt -= _hasdecamt;
            }

            // A pool of zero or less after the deduction means nothing can be paid by the voucher.
            if (rramt <= 0)
            {
                CMessageBox.Show(a.businesstypeName + "代码：" + a.code + "，没有筛选出可用于抵扣的商品!金额：" + rramt.ToString() + "!", CMessageBoxIcon.Warning);
                return -1;
            }

            if (a.itemlimit == 1 && !fgtgspi)
            {
                CMessageBox.Show(a.businesstypeName + "代码：" + a.code + "，没有筛选出可用于抵扣的团购商品!", CMessageBoxIcon.Warning);
                return -1;
            }

            if (a.itemlimit == 2 && !fgcyspi)
            {
                CMessageBox.Show(a.businesstypeName + "代码：" + a.code + "，没有筛选出可用于抵扣的菜式!", CMessageBoxIcon.Warning);
                return -1;
            }

            this.douYinFavourableModel = a;
            // payamt is the smaller of the pool and the face value. A pool of 50 against a face
            // value of 100 gives 50; a pool of 150 gives 100. Order lines are not modified on this
            // path.
            this.douYinFavourableModel.payamt = rramt > a.productprice ? a.productprice : rramt;
            return 1;
        }

        /// <summary>
        /// 团购券
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private int ReCalc(DouYinFavourableModel a)
        {
            // Group-buy is allowed only when every existing payment is PAY_REMOVE, PAY_DOUYIN,
            // PAY_MeiTuanTuanGou or PAY_KuaiShou. An empty payment list passes.
            if (SalePaywayList.Any(c => !c.payid.Equals(ComBusinessLayer.BaseBusiness.Constants.PAY_REMOVE)
                                     && !c.payid.Equals(ComBusinessLayer.BaseBusiness.Constants.PAY_DOUYIN)
                                     && !c.payid.Equals(ComBusinessLayer.BaseBusiness.Constants.PAY_MeiTuanTuanGou)
                                     && !c.payid.Equals(ComBusinessLayer.BaseBusiness.Constants.PAY_KuaiShou)))
            {
                CMessageBox.Show("团购券核销不允许与“其它非积分非抹零非抖音券非美团非快手”的支付方式一起使用!", CMessageBoxIcon.Warning);
                return -1;
            }

            if (a.prolist == null || a.prolist.Count <= 0)
            {
                CMessageBox.Show("无有效项目，错误!", CMessageBoxIcon.Warning);
                return -1;
            }

            // Every project must carry at least one detail, because the matching and selection
            // below work on details.
            if (a.prolist.Any(c => c.detail == null || !(c.detail.Count > 0)))
            {
                CMessageBox.Show("无关联详情", CMessageBoxIcon.Error);
                return -1;
            }

            // Order quantity per product and spec, counting only lines that are neither presents
            // nor already consumed by a coupon (douyinflag 1). It is used to mark matches and to
            // check quantities.
            var adic = DetailList.Where(c => c.presentflag != 1 && c.douyinflag != 1).GroupBy(x => new { x.productid, x.specid }).Select(g => new { g.Key.productid, g.Key.specid, qty = g.Sum(c => c.qty) }).ToList();

            List<DouYinProdInfoSignDetailModel> xfdetaillist;
            bool fg;

            // A detail gets SaleFlag when its product and spec appear in adic, and SaleDetailCount
            // counts such details. A signtype 1 project with exactly one match has that detail
            // selected automatically.
            foreach (var p in a.prolist)
            {
                foreach (var detail in p.detail)
                {
                    if (adic.Any(c => c.productid == detail.productid && c.specid == detail.specid))
                    {
                        detail.SaleFlag = true;
                    }
                }

                p.SaleDetailCount = p.detail.Where(c => c.SaleFlag).Count();

                if (p.signtype == 1 && p.SaleDetailCount == 1)
                {
                    DouYinProdInfoSignDetailModel d = p.detail.FirstOrDefault(c => c.SaleFlag);
                    if (d != null)
                    {
                        d.IsSelected = true;
                    }
                }
            }

            // At least one project must match something on the order.
            if (!a.prolist.Any(c => c.SaleDetailCount > 0))
            {
                CMessageBox.Show("无关联详情,请选择有效项目", CMessageBoxIcon.Error);
                return -1;
            }

            //选择具体的项目
            if (a.prolist != null)
            {
                // The selection dialog opens only when some signtype 1 project has more than one
                // candidate. Only an explicit false result aborts; a null result continues.
                if (a.prolist.Any(c => c.signtype == 1 && c.SaleDetailCount > 1))
                {
                    var ns = new PayDouYinSelectProductView(a);
                    bool? bl = ns.ShowDialog();
                    if (bl == false)
                    {
                        return -1;
                    }
                }
            }

            //选择具体的可用项目
            xfdetaillist = new List<DouYinProdInfoSignDetailModel>();
            // The chosen details are all details of signtype 0 projects plus the first IsSelected
            // detail of each other project.
            foreach (var p in a.prolist)
            {
                if (p.detail != null && p.detail.Count > 0)
                {
                    if (p.signtype == 0)
                    {
                        xfdetaillist.AddRange(p.detail);
                    }
                    else
                    {
                        DouYinProdInfoSignDetailModel d = p.detail.FirstOrDefault(c => c.IsSelected);
                        if (d != null)
                        {
                            xfdetaillist.Add(d);
                        }
                    }
                }
            }

            // fg becomes false when a project has no match, or when a signtype 0 project lacks one
            // of its details on the order. It also becomes false when the coupon asks for more of
            // a product and spec than adic holds; for example, the coupon needs 2 and the order
            // has 1. Pairs absent from adic are not compared.
            fg = true;
            if (a.prolist.Any(c => c.SaleDetailCount == 0))
            {
                fg = false;
            }
            if (a.prolist.Any(c => c.signtype == 0 && c.SaleDetailCount < c.detail.Count()))
            {
                fg = false;
            }
            if (fg)
            {
                foreach (var v in xfdetaillist.GroupBy(x => new { x.productid, x.specid }).Select(g => new { g.Key.productid, g.Key.specid, qty = g.Sum(c => c.qty) }))
                {
                    if (adic.Any(c => c.productid == v.productid && c.specid == v.specid && c.qty < v.qty))
                    {
                        fg = false; break;
                    }
                }
            }

            // A mismatch needs the cashier's explicit Yes; any other answer aborts without
            // touching the order.
            if (!fg)
            {
                if (CMessageBox.Show("项目详情中已选择的信息与券明细存在差异,是否使用当前选择的项目?", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return -1;
                }
            }

            if (Recalc(a) < 0)
            {
                return -1;
            }

            this.douYinFavourableModel = a;
            // After Recalc the lines carrying this verify_token sum to dealprice, unless their
            // original total was 0, so payamt is the coupon's deal price.
            this.douYinFavourableModel.payamt = DetailList.FindAll(c => !string.IsNullOrWhiteSpace(c.verify_token) && c.verify_token.Equals(a.verify_token)).Sum(c => c.rramt);

            return 1;
        }

        /// <summary>
        /// 团购券，重算折扣价
        /// </summary>
        /// <param name="a"></param>
        private int Recalc(DouYinFavourableModel a)
        {
            //选择具体的可用项目
            List<DouYinProdInfoSignDetailModel> xfdetaillist = new List<DouYinProdInfoSignDetailModel>();
            // The chosen list is rebuilt here the same way as in ReCalc because selection state
            // lives on the model's details.
            foreach (var p in a.prolist)
            {
                if (p.detail != null && p.detail.Count > 0)
                {
                    if (p.signtype == 0)
                    {
                        xfdetaillist.AddRange(p.detail);
                    }
                    else
                    {
                        DouYinProdInfoSignDetailModel d = p.detail.FirstOrDefault(c => c.IsSelected);
                        if (d != null)
                        {
                            xfdetaillist.Add(d);
                        }
                    }
                }
            }

            // Each chosen detail consumes its qty from unconsumed, non-present lines of the same
            // product and spec, highest rrprice first, then smallest qty. Lines that fit are
            // flagged whole; otherwise the line is split. For example, needing 3 from a qty 2 line
            // and a qty 5 line flags the first, then leaves the second at 4 with a flagged clone
            // of 1.
            foreach (var detail in xfdetaillist)
            {
                decimal qty = detail.qty;
                // OrderByDescending reads the whole filtered source before yielding, so
                // DetailList.Add inside this loop does not break the enumeration. Each detail's
                // pass sees the douyinflag values set by earlier passes.
                foreach (var v in DetailList
                   .Where(c => c.productid == detail.productid && c.specid == detail.specid && c.presentflag != 1 && c.qty > 0 && c.douyinflag != 1)
                   .OrderByDescending(c => c.productid).ThenByDescending(c => c.rrprice).ThenBy(c => c.qty))
                {
                    // After a split, qty is 0, so the next matching line ends the pass. If the
                    // order holds too little, the remaining qty is simply left unconsumed.
                    if (qty == 0)
                    {
                        break;
                    }

                    if (v.qty <= qty)
                    {
                        v.douyinflag = 1;
                        v.verify_token = a.verify_token;
                        v.remark += "," + a.name;
                        qty -= v.qty;
                    }
                    else
                    {
                        // The original line keeps the remainder and the clone takes the consumed
                        // quantity. The clone gets a new onlyid and an empty cooklist, and
                        // DetailCalc recomputes amounts on both before the clone is appended.
                        v.qty = v.qty - qty;
                        this.saleDetailTmpBusiness.DetailCalc(v);

                        t_sale_detail_tmpDto dt = v.DeepClone();
                        dt.onlyid = ComBusinessLayer.BaseBusiness.CommBusiness.GetPrimaryID();
                        dt.qty = qty;
                        dt.douyinflag = 1;
                        dt.verify_token = a.verify_token;
                        dt.remark += "," + a.name;
                        dt.cooklist = null;
                        this.saleDetailTmpBusiness.DetailCalc(dt);

                        DetailList.Add(dt);
                        qty = 0;
                    }
                }
            }

            //对券已扣部分重新板金处理
            var lst = DetailList.Where(c => !string.IsNullOrWhiteSpace(c.verify_token) && c.verify_token.Equals(a.verify_token)).ToList();
            // The coupon's dealprice is spread over its lines in proportion to their rramt.
            if (lst != null && lst.Count > 0)
            {
                decimal lst_amt = lst.Sum(c => c.rramt);
                decimal dealprice = a.dealprice;

                if (lst_amt != 0)
                {
                    // The ratio is rounded to 6 places and each amount to 2. The last line takes
                    // dealprice minus the others so the total is exact. For example, dealprice 50
                    // over lines of 40 and 20 gives a ratio of 0.833333, which yields 33.33 and
                    // then 16.67.
                    decimal para = dealprice / lst_amt;
                    para = Math.Round(para, 6);
                    decimal rf = 0;
                    for (int i = 0; i < lst.Count(); i++)
                    {
                        t_sale_detail_tmpDto d = lst[i];
                        decimal newrramt = Math.Round(d.rramt * para, 2);
                        if (i == lst.Count() - 1)
                        {
                            newrramt = dealprice - rf;
                        }
                        SeviceLayer.Log4NetService.NotesToFile("抖音，明细:" + d.productname + "，金额：" + d.rramt.ToString() + "，新金额：" + newrramt.ToString());
                        // The unit price is recomputed from the new amount. All lines in this list
                        // have qty greater than 0 because of the filter and the split above.
                        d.rrprice = Math.Round(newrramt / d.qty, 6);
                        d.rramt = newrramt;
                        rf += newrramt;
                    }
                }
                else
                {
                    // A zero total is only logged, so the lines stay flagged at their old prices
                    // and 1 is still returned.
                    SeviceLayer.Log4NetService.NotesToFile("抖音，明细合计为 0，错误");
                }
            }

            return 1;
        }
        #endregion
    }
}
