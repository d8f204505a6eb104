/*
 * Drives the ordering screen: it sizes and pages the product grid, switches between table service
 * and fast-food orders, and turns a tapped product into an order line. A tap goes through
 * ActionSelectProduct to ProductCommand, which re-reads the product and checks price, stop-sale,
 * time window, stock and weighing. SaveProductDetail then handles spec or cooking choice, market
 * price and combo children, and either merges the line into DetailList or appends it. Each change
 * is logged, totals are recalculated, and the customer display is updated. Quantity edits reuse
 * the same stock check through EditQty, and product, table and member loads run on background
 * tasks.
 */
using AutoMapper;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using GalaSoft.MvvmLight.Command;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using SeviceLayer;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DravaTro.ViewModel.PosManage
{
    /// <summary>
    /// 点单收银台
    /// </summary>
    public partial class PosManageViewModel : BaseViewModel
    {
        #region //窗口菜单初始化

        /// <summary>
        /// 初始化商品分页大小
        /// </summary>
        public void InitProductPageSize()
        {
            //商品的列数
            var proCell = 0;
            // Column count comes from the ordering parameters; a blank or non-numeric value leaves
            // proCell at 0, which later triggers automatic sizing.
            if (!string.IsNullOrWhiteSpace(CommBusiness.orderDishesParam.ProShowStyleCell))
            {
                int.TryParse(CommBusiness.orderDishesParam.ProShowStyleCell, out proCell);
            }

            //商品的行数
            var proClo = 0;
            // Row count is read the same way, and a blank or unparsable value also stays 0.
            if (!string.IsNullOrWhiteSpace(CommBusiness.orderDishesParam.ProShowStyleClo))
            {
                int.TryParse(CommBusiness.orderDishesParam.ProShowStyleClo, out proClo);
            }

            //获取当前屏幕大小
            var winWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
            // Sizing uses the primary screen in device-independent units, not the window size, so
            // the grid assumes a full-screen window.
            var winHeight = System.Windows.SystemParameters.PrimaryScreenHeight;

            //商品区域大小 
            var proWidth = winWidth - 60
               - XamlBindingHelper.TableManageViewLeftWidth - 77 - 25;
            // Fixed margins, the left table panel and the category bar are taken out of the
            // screen. For example, a 1920x1080 screen with a 300 left width and a 60 category
            // height leaves proWidth 1458 and proHeight 903.
            var proHeight = winHeight - 47 - ProductBigTypeHeight - 70;

            //如果参数未（将屏幕均分）自动设置商品显示行列
            if (proCell == 0 || proClo == 0)
            {
                // Used only when either count is 0, so a half-set parameter recalculates both.
                // Each cell is taken as about 180 high and 145 wide and the results are truncated:
                // 903/180 gives 5 rows and 1458/145 gives 10 columns.
                proClo = (int)(proHeight / 180);

                proCell = (int)(proWidth / 145);

                // The computed counts go back into the in-memory parameters so later calls skip
                // this branch.
                CommBusiness.orderDishesParam.ProShowStyleClo = proClo.ToString();

                CommBusiness.orderDishesParam.ProShowStyleCell = proCell.ToString();

                // The same counts are also saved as parameters so the automatic layout persists
                // beyond this session.
                var updateProClo = new List<t_bi_parameter>();

                updateProClo.Add(new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID,
                    "POS_PRO_SHOW_STYLE_CLO", proClo.ToString(), 10.ToString()));

                updateProClo.Add(new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID,
                    "POS_PRO_SHOW_STYLE_CELL", proCell.ToString(), 10.ToString()));

                ParameterManager.paramBusiness.UpdateParameter(updateProClo);
            }

            //快餐操作模式
            if(FastFoodFlag == 1)
            {
                //是否启用无人值守pos机
                if (CommBusiness.aiPosParam.OpenFlag == 1)
                {
                    // In fast-food mode with the unattended terminal option on, a fixed 72 is
                    // taken from the height and 6 from the width. Otherwise the fast-pay bar
                    // height plus 6 is removed instead.
                    proHeight = proHeight - 60 - 6 - 6;

                    proWidth = proWidth - 6;
                }
                else
                {
                    // Only the height shrinks here; the width stays as computed above.
                    proHeight = proHeight -
                    XamlBindingHelper.PosManageViewFastPayHeight - 6;
                }
            }

            //商品二级分类显示状态
            if (ProductTypeLevel2Visibility == Visibility.Visible)
            {
                // A visible second-level category bar takes another 50. Item size then allows 9
                // per cell for spacing plus 10 for edges: (1458-90-10)/10 gives 135.8 wide,
                // (903-45-10)/5 gives 169.6 high, and the page holds 5*10 = 50 products.
                proHeight = proHeight - 50;
            }

            //商品宽度
            XamlBindingHelper.ProductListItemWidth = (proWidth - proCell * 9 - 10) / proCell;
            //商品高度
            XamlBindingHelper.ProductListItemHeight = (proHeight - proClo * 9 - 10) / proClo;

            //商品一页显示的数量
            sAESgJWshJ = proClo * proCell;
        }

        /// <summary>
        /// 刷新商品列表
        /// </summary>
        public void RefreshProductList()
        {
            ProductQueryCommand(1);
        }

        private void ProductQueryCommand(int pageno)
        {
            // I0GSKpnEUY keeps the current page, which the page-up and page-down actions read
            // back.
            I0GSKpnEUY = pageno;

            LoadProduct();
        }

        private void LoadProduct()
        {
            // Loading runs on a background task, so callers return before the product list is
            // filled.
            Task.Run(() => LoadProductAsync());
        }

        private void LoadType1AndTableArea()
        {
            Task.Run(() => GetType1AndTableAreaAsync());
        }

        private void RefreshPrintRefund()
        {
            Task.Run(() => RefreshUnPrintRefundAsync());
        }

        private void ActionProPageUp()
        {
            // Page up stops at page 1.
            if (I0GSKpnEUY > 1)
            {
                ProductQueryCommand(I0GSKpnEUY - 1);
            }
        }

        private void ActionProPageDown()
        {
            // Page down needs a started page (above 0) and a page below qeQSEVEUnu; for example
            // page 1 with qeQSEVEUnu 3 moves to page 2.
            if (I0GSKpnEUY > 0 && I0GSKpnEUY < qeQSEVEUnu)
            {
                ProductQueryCommand(I0GSKpnEUY + 1);
            }
        }

        #endregion

        #region //商品菜单初始化

        /// <summary>
        /// 点击商品
        /// </summary>
        private void ActionSelectProduct()
        {
            // Any earlier settle amount is cleared as soon as a grid tile is tapped, including
            // paging tiles.
            SettleAmtInfo = null;
            var productDto = SelectProduct;
            if (productDto == null)
            {
                return;
            }

            // Paging tiles share the product grid and are recognised by their reserved productid
            // values, so they never reach the ordering checks.
            if (productDto.productid == Constants.UpPageFlag)
            {
                ActionProPageUp();
                return;
            }

            if (productDto.productid == Constants.DownPageFlag)
            {
                ActionProPageDown();
                return;
            }

            // The tapped product is kept in MX8SDM93F2 before any checks run.
            MX8SDM93F2 = productDto; 

            //快餐首次点菜检查必选商品
            if (FastFoodFlag == 1 && DetailList != null && DetailList.Count == 0)
            {
                // For the first dish of a fast-food order, required items are checked first; a
                // failed check stops the product from being added.
                if (!POSMustProcutCheck("", 1, null))
                {
                    return;
                }
            }

            // SelectProduct is passed, not the local copy, with a quantity of 1.
            ProductCommand(SelectProduct, 1);
        }

        /// <summary>
        /// 改变PosTableManageModel
        /// </summary>
        /// <param name="arg"></param>
        private void ActionChangePosTableManageModel(tableMasterTmpDto arg)
        {
            if (arg != null)
            {
                FastFoodFlag = 0;

                // The screen works on the result of DeepClone rather than on arg itself. The order
                // and, when a member id is present, the member are then loaded in the background.
                CurrentTable = (tableMasterTmpDto)arg.DeepClone();
                Log4NetService.NotesToFile("切换餐台：" + CurrentTable.name + " 订单号：" + CurrentTable?.tmp?.saleid);
                LoadSelectTableOrder();
            }
            else
            {
                //空台 空订单 快餐模式
                FastFoodFlag = 1;

                // A null table means fast-food mode: there is no table and the order starts empty,
                // after which the header amounts are refreshed.
                InitFastFood();

                CalculatePageAmtHeader();
            }
        }

        public void RefreshFastFood()
        {
            // A new bill number is taken for the current fast-food order before the table buttons
            // are rebuilt.
            CurrentTable.tmp.billno = CommBusiness.GetCurrentBillNo();
            InitPosTableButton();
        }

        private void ActionFastFoodOperator()
        {
            // The method only acts in fast-food mode; it runs when the first dish is added to an
            // empty order.
            if (FastFoodFlag != 1)
            {
                return;
            }

            //如果台号设置为手动输入则不获取台号
            if (CurrentTable.tmp.tablenobyinput == 1)
            {
                // A table number typed in by hand is kept, so it is not cleared.
                return;
            }

            // Otherwise the fast-food table number is reset for the new order.
            FastFoodTableNo = "";

            return;
        }

        private void LoadSelectTableOrder()
        {
            // The order and member loads run as separate tasks, so their completion order is not
            // fixed.
            Task.Run(() => LoadTableOrderAsync());

            if (!string.IsNullOrWhiteSpace(CurrentTable.tmp.vipid))
            {
                Task.Run(() => LoadMemberAsync());
            }
        }

        private void ActionDetailSwitchToRefundChecked()
        {
            // Both flags set to 1 mark the refund view, and only lines with negative quantity are
            // bound.
            DetailOrderCheckedFlag = 1;
            DetailReWeightFlag = 1;
            BindDetailList = BindDetailList = DetailList.FindAll(x => x.qty < 0).ToObservableCollection();
        }

        public void ActionDetailSwitchToNewChecked()
        {
            DetailOrderCheckedFlag = 0;
            DetailReWeightFlag = 0;
            // The normal view shows lines with qty of 0 or more, and the flags return to 0.
            BindDetailList = DetailList.FindAll(x => x.qty >= 0).ToObservableCollection();

            // The optional callback lets the list view jump to its last page, where the newest
            // line appears.
            if(_actDetailShowLastPage!=null)
            {
                _actDetailShowLastPage();
            }
        }

        /// <summary>
        /// 商品添加
        /// </summary>
        /// <param name="productDto"></param>
        public void ProductCommand(t_bi_productDto productDto, decimal qty = 1, bool ismust = false)
        {
            // Typed product code and settle amount are cleared even when productDto is null.
            InputCode = "";
            SettleAmtInfo = null;
            if (productDto == null)
            {
                return;
            }

            // On the first dish of an order, ActionFastFoodOperator may reset the fast-food table
            // number.
            if (DetailList.Count() == 0)
            {
                ActionFastFoodOperator();
            }

            //重新拉取原产品信息
            var originProduct = productBusiness.QueryProduct(productDto.productid);
            // The product is read again so price, stop-sale and time checks use current data; if
            // the lookup finds nothing, the passed product is used.
            if (originProduct != null)
            {
                productDto = originProduct;
            }

            //0元商品处理
            if (productDto.sellprice == 0)
            {
                // For zero-price products, setting 0 only warns and the sale continues, setting 2
                // blocks it, and any other value sells without a prompt.
                if (CommBusiness.orderDishesParam.SellProByZeroType == 0)
                {
                    //提示
                    CMessageBox.Show(ConstantMessages.ProductPromptMsg, CMessageButton.OK);
                }
                else if (CommBusiness.orderDishesParam.SellProByZeroType == 2)
                {
                    //禁止销售
                    CMessageBox.Show(ConstantMessages.ProductBannedSaleMsg, CMessageButton.OK);
                    // A blocked zero-price product is not added.
                    return;
                }
            }

            //停售商品处理
            if (productDto.stopflag == 1)
            {
                //提示
                CMessageBox.Show(productDto.name + "已停售！", CMessageButton.OK);
                // Stopped products are never added.
                return;
            }

            //判断商品时段
            if (!productBusiness.CheckProductDate(productDto))
            {
                //提示
                var timetype = productBusiness.GetProductDateText(productDto.productid);
                // The message joins the product name with the allowed time text taken from the
                // business layer.
                CMessageBox.Show(productDto.name + "只允许在" + timetype, CMessageButton.OK);
                return;
            }

            #region //获取操作

            Log4NetService.NotesToFile("选择商品：" + productDto.name);

            // The product is stamped with the current table id, if there is one, before the order
            // line is built from it.
            productDto.tableid = CurrentTable?.tableid;

            //生成订单明细
            var detail = cg5DH6lbGH.NewSaleDetailTmpDto(productDto);

            // The line belongs to the current order through its saleid.
            detail.saleid = CurrentTable.tmp.saleid;

            // Only quantities above 1 replace the quantity set by NewSaleDetailTmpDto, so 1 or
            // less keeps that default.
            if (qty > 1)
            {
                detail.qty = qty;
            }

            //库存预警检查

            t_sale_detail_tmpDto tempSaleDetailDto = detail.DeepClone();

            // Stock is checked on a DeepClone result. In a joined-table order the quantity is
            // multiplied by uniontables; for example, 2 dishes across 3 tables are checked as 6.
            BusinessResult webresult = null;

            if (!UnionOrderFlag)
            {
                webresult = PosManageHelper.CheckProductWarn(tempSaleDetailDto, qty, true);
            }
            else
            {
                webresult = PosManageHelper.CheckProductWarn(tempSaleDetailDto, qty * uniontables, true);
            }

            //检查未通过
            if (!webresult.Success)
            {
                // A failed stock check ends the add.
                return;
            }

            //称重商品，称重处理
            if (detail.weighflag == 1)
            {
                // Weighed products read from the configured scale unless the scale setting is the
                // empty placeholder. The scale path may return null, which ends the add further
                // down.
                if (CommBusiness.digitalScaleParam.ElecName != ConstantMessages.NullDataValueSelectText)
                {
                    detail = ActionInputDataValue(productDto, true, detail);
                }
                else
                {
                    // With no scale configured, the weight is typed into a dialog whose validator
                    // rejects blank or non-positive input by returning -1.
                    var inputValueView = new DravaTro.View.InputDataValueView(
                        1, (v) =>
                        {
                            if (string.IsNullOrWhiteSpace(v))
                            {
                                CMessageBox.Show(Constants.InputNumsWarning, CMessageButton.OK);

                                return -1;
                            }

                            // Text that fails to parse leaves the value at 0, which the check
                            // below then rejects.
                            decimal.TryParse(v, out var doubleValue);
                            if (doubleValue <= 0)
                            {
                                CMessageBox.Show(Constants.NumsMustBeLargeThanZero, CMessageButton.OK);

                                return -1;
                            }

                            return 1;
                        });

                    // A cancelled dialog keeps the quantity the line already had.
                    var win = inputValueView.ShowDialog();
                    if (win == true)
                    {
                        var vm = (InputDataValueViewModel)inputValueView.DataContext;

                        // A confirmed dialog with blank text sets the quantity to 0.
                        detail.qty = string.IsNullOrWhiteSpace(vm.CurrShowValue) ? 0 : Convert.ToDecimal(vm.CurrShowValue);
                    }
                }
            }

            // This stops on a null result from the scale path.
            if (detail == null)
            {
                return;
            }

            #endregion

            #region //商品必选添加菜单

            /*****************************************
			商品必选添加菜单
			******************************************/
            if (ismust)
            {
                // Required items are marked with mustflag 1 and saved through their own path,
                // which skips spec, price, combo and merge handling.
                detail.mustflag = 1;
                //保存商品主菜单
                ActionSaveMustMainDetail(detail);
                // Required items are not logged and do not refresh totals here.
                return;
            }

            #endregion

            // All other products go through the shared save path, which SaveProductDetail also
            // offers to other callers.
            SaveProductDetail(detail);
        }

        void SaveProductDetail(t_sale_detail_tmpDto detail)
        {
            #region //库存预警信息

            // Lines whose product has a stock warning are blocked when leftqty is 0 or below. A
            // null leftqty makes the comparison false, so the line passes.
            if (detail.ProductInfo?.productwarnflag == 1)
            {
                // Products without the warning flag skip this check entirely.
                if (detail.ProductInfo?.leftqty <= 0)
                {
                    CMessageBox.Show("库存不足！", CMessageButton.OK);
                    return;
                }
            }

            #endregion

            #region //做法口味提醒判断

            // Spec products always open the spec and cooking dialog. Cooking-only products open it
            // only when the ordering parameter asks for it, and cancelling the dialog ends the
            // add.
            if ((detail.ProductInfo?.cookflag == 1 && CommBusiness.orderDishesParam.SelectProPractice == 1) ||
                     detail.ProductInfo?.specflag == 1)
            {
                if (ActionSelectPractice(detail, 0) < 0)
                {
                    return;
                }
            }

            #endregion

            #region //时价商品

            // Market-price products need a price typed in, checked by CheckCurPrice. Cancelling
            // ends the add, and text that does not parse keeps the existing price.
            if (detail.ProductInfo?.curflag == 1)
            {
                var view = new DravaTro.View.PosManage.PosInputNumberView(
                    DravaTro.View.PosManage.EnumPosInputNumberViewType.CurFlag,
                    (a) =>
                    {
                        return PosManageHelper.CheckCurPrice(a);
                    });

                var windResult = view.ShowDialog();

                if (windResult == true)
                {
                    // The typed price sets both sellprice and rrprice.
                    if (decimal.TryParse(view.vm.NumberText, out var price))
                    {
                        detail.sellprice = price;
                        detail.rrprice = price;
                    }
                }
                else
                {
                    return;
                }
            }

            #endregion


            #region 获取组合数据


            //组合商品的子商品集合
            var combDetailList = new List<t_bi_comb_setDto>();

            // Combo type 0 lets the cashier pick the child items in a dialog, and cancelling ends
            // the add. Any other combo type loads a fixed child list from the product data.
            if (detail.combflag == 1)
            {
                if (detail.combtype == 0)
                {
                    var win = new DravaTro.View.PosManage.PosCombSelectView(detail);

                    var windResult = win.ShowDialog();
                    if (windResult == true)
                    {
                        var vm = (PosCombSelectViewModel)win.DataContext;

                        combDetailList.AddRange(vm.ReturnCombDetailList);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    //自动获取组合子商品明细 

                    var list = productBusiness.GetAutoCombDetailList(detail.productid);

                    // A fixed combo with no child rows cannot be sold, and the cashier is told
                    // why.
                    if (list != null && list.Count > 0)
                    {
                        combDetailList.AddRange(list);
                    }
                    else
                    {
                        CMessageBox.Show("由于" + detail.productname + "的组合信息未找到子商品无法销售", CMessageButton.OK);

                        return;
                    }
                }
            }

            #endregion

            //设置商品的规格为必选字符
            if (detail.specid == null) detail.specid = "";

            //是否允许追加商品
            if(CommBusiness.orderDishesParam.AutoAddQty==1)
            {
                // When quantity merging is on, the latest existing line with the same product,
                // cook, spec, norms, make, category-apply and combo ids is found. Weighed and
                // required lines are never merge targets. specid is set to an empty string first
                // so a line with no spec matches earlier lines saved the same way.
                var getDetail = DetailList.LastOrDefault(t => t.productid == detail.productid && t.cookid == detail.cookid
               && t.specid == detail.specid && t.normsid == detail.normsid && t.makeid == detail.makeid
               && t.catapplyid == detail.catapplyid && t.combid == detail.combid && t.weighflag == 0 && t.mustflag == 0);

                // Merging is skipped for combos, market-price items and the temporary product. For
                // example, an existing qty of 2 plus a new qty of 1 becomes 3 on the old line,
                // with no price reload.
                if (detail.combflag!=1 && detail.ProductInfo.curflag!=1 &&
                   getDetail!=null && detail.productid != Constants.TempProductID)
                {
                    // After a merge the new detail is never added, but it is still what the log
                    // and the customer display use below.
                    getDetail.qty = getDetail.qty + detail.qty;

                    CalcDetail(getDetail);
                }
                else
                {
                    //重新获取售价
                    cg5DH6lbGH.ReloadPrice(detail, Member, false);

                    // A new line gets its price reloaded for the current member, is calculated,
                    // and is then appended. Combo children follow their parent so they link to its
                    // onlyid.
                    CalcDetail(detail);

                    DetailListAdd(detail);

                    // Children are added only for combos whose child list is not empty.
                    if (detail.combflag == 1 && combDetailList.Count > 0)
                    {
                        AddCombDetail(detail, combDetailList);
                    }
                }
            }
            else
            {
                //重新获取售价
                cg5DH6lbGH.ReloadPrice(detail, Member, false);

                CalcDetail(detail);

                DetailListAdd(detail);

                if (detail.combflag == 1 && combDetailList.Count > 0)
                {
                    AddCombDetail(detail, combDetailList);
                }
            }
            
            //订单日志
            QhcS6QoUPS.Add(i1XDZsYsK7.NewLog(EnumOrderLogType.加菜, CurrentTable.tmp, detail));

            //计算主表
            CalcMasterTotal();

            UpdateCookFlagText(detail);

            //显示屏显示信息
            if (CommBusiness.displayCashboxParam.DisplayShowAmtType == 0)
            {
                // Display mode 0 shows the unit price as the received amount, mode 1 shows the
                // order total after CalcMasterTotal, and any other mode shows the line amount.
                c2VDcVUrE7.DisplayHandle(detail.rrprice.ToString(), DisplayInfoType.ReceiveAmt);
            }
            else if (CommBusiness.displayCashboxParam.DisplayShowAmtType == 1)
            {
                // This uses the master amount, which is only current because CalcMasterTotal ran
                // above.
                c2VDcVUrE7.DisplayHandle(CurrentTable.tmp.amt.ToString(), DisplayInfoType.TotalAmt);
            }
            else
            {
                // The line amount comes from the new detail, even when its quantity was merged
                // into an older line.
                c2VDcVUrE7.DisplayHandle(detail.rramt.ToString(), DisplayInfoType.TotalAmt);
            }

            //重新点击
            ActionDetailSwitchToNewChecked();
        }

        /// <summary>
        /// 订单商品数据添加
        /// </summary>
        /// <param name="detailDto"></param>
        public void DetailListAdd(t_sale_detail_tmpDto detailDto)
        {
            // Adding goes through cg5DH6lbGH together with the current order header, not a plain
            // list insert.
            cg5DH6lbGH.DetailListAdd(CurrentTable.tmp, DetailList, detailDto);
        }

        public void AddCombDetail(t_sale_detail_tmpDto detailDto, List<t_bi_comb_setDto> combDetailList)
        {
            // Each child becomes a line of its own that links to the parent through combid and
            // combproductid.
            foreach (var item in combDetailList)
            {
                var detail = cg5DH6lbGH.NewSaleDetailTmpDto(item);

                detail.combflag = 0;
                // The parent's onlyid is the link, so the parent must already have one when
                // children are added.
                detail.combid = detailDto.onlyid;
                detail.combproductid = detailDto.productid;
                detail.combgroupid = item.groupid;
                // Children carry zero prices so the combo is charged only on the parent line; the
                // quantity comes from the selection.
                detail.rrprice = 0;
                detail.sellprice = 0;
                detail.qty = item.inputqty;

                DetailListAdd(detail);
            }
        }

        #endregion

        #region //总计菜单

        /// <summary>
        /// 计算订单商品总计
        /// </summary>
        public void CalcMasterTotal()
        {
            // Order totals are recomputed from all detail lines, and then the header amounts are
            // refreshed.
            YAvDSo0sph.MasterCalc(CurrentTable, DetailList);

            CalculatePageAmtHeader();
        }

        /// <summary>
        /// 点击餐台图标返回
        /// </summary>
        public void ActionTablePosGoBack()
        {
            Log4NetService.NotesToFile("点击余额不足，进入餐台");

            // SOdDTSHL6w runs first, and then the optional success callback.
            SOdDTSHL6w();

            if(TableOrderSuccessFunc!=null)
            {
                TableOrderSuccessFunc();
            }
        }

        #endregion

        #region //功能菜单初始化

        /// <summary>
        /// 增加菜数量
        /// </summary>
        public void ActionDetailNumAdd()
        {
            var addqty = 1;

            if (CurrentDetail == null)
            {
                return;
            }

            if (!UserAuthManageHelper.CheckMenuAuth(FastFoodFlag == 1 ? "2.2.1901" : "2.1.1902", OwnerWindow))
            {
                return;
            }

            if (PosManageHelper.CheckEditQty(CurrentDetail) < 0)
            {
                return;
            }

            // The step size is the product's addsellqty, falling back to 1 when it is missing or
            // 0.
            var addsellqty = CurrentDetail?.ProductInfo?.addsellqty;
            if (addsellqty == null || addsellqty == 0)
            {
                addsellqty = addqty;
            }

            // The step is applied to the magnitude while the sign is kept, so a refund line of -2
            // with step 1 becomes -3.
            var switchNum = CurrentDetail.qty >= 0 ? 1 : -1;
            // A positive line of 2 with step 1 becomes 3.
            var num = Math.Abs(CurrentDetail.qty) + addsellqty.Value;

            EditQty(CurrentDetail, num * switchNum);
        }

        /// <summary>
        /// 减菜数量
        /// </summary>
        private void ActionDetailNumSub()
        {
            var addqty = 1;

            if (!UserAuthManageHelper.CheckMenuAuth(FastFoodFlag == 1 ? "2.2.1901" : "2.1.1902", OwnerWindow))
            {
                return;
            }

            if (CurrentDetail == null)
            {
                return;
            }

            if (PosManageHelper.CheckEditQty(CurrentDetail) < 0)
            {
                return;
            }

            var addsellqty = CurrentDetail?.ProductInfo?.addsellqty;
            if (addsellqty == null || addsellqty == 0)
            {
                addsellqty = addqty;
            }

            // Subtraction also works on the magnitude and restores the sign afterwards.
            var switchNum = CurrentDetail.qty >= 0 ? 1 : -1;
            var num = Math.Abs(CurrentDetail.qty) - addsellqty.Value;

            // The minimum sell quantity falls back to 1. For example, qty 2 with step 1 gives 1,
            // which is not below 1, so it is kept; qty 1 gives 0, so the line is deleted.
            var startsellqty = CurrentDetail?.ProductInfo?.startsellqty;
            if (startsellqty == null || startsellqty == 0)
            {
                startsellqty = 1;
            }

            // Dropping below the minimum deletes the line rather than setting a small or zero
            // quantity.
            if(num < startsellqty)
            {
                ActionDetailDelete();
            }
            else
            {
                EditQty(CurrentDetail, num * switchNum);
            }
        }

        /// <summary>
        /// 修改商品数量
        /// </summary>
        private void ActionDetailEditNum()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(FastFoodFlag == 1 ? "2.2.1901" : "2.1.1902", OwnerWindow))
            {
                return;
            }

            if (CurrentDetail == null)
            {
                return;
            }

            if (PosManageHelper.CheckEditQty(CurrentDetail) < 0)
            {
                return;
            }

            // The dialog edits CurrentDetail's quantity, and a confirmed result passes vm.Qty
            // through EditQty so it gets the same stock check.
            var win = new DravaTro.View.PosManage.PosEditQtyView(CurrentDetail);

            var windResult = win.ShowDialog(OwnerWindow);

            if (windResult == true)
            {
                var vm = (PosEditQtyViewModel)win.DataContext;

                EditQty(CurrentDetail, vm.Qty);
            }

        }

        /// <summary>
        /// 编辑商品数量
        /// </summary>
        /// <param name="detailDto"></param>
        /// <param name="qty"></param>
        public void EditQty(t_sale_detail_tmpDto detailDto, decimal qty)
        {
            //检查库存预警

            //产生比较使用的商品明细
            var tempSaleDetailDto = detailDto.DeepClone();

            BusinessResult webresult = null;
            // As in ProductCommand, joined-table orders check the new quantity times uniontables,
            // on a DeepClone result.
            if (UnionOrderFlag == false)
            {
                webresult = PosManageHelper.CheckProductWarn(tempSaleDetailDto, qty, true);
            }
            else
            {
                webresult = PosManageHelper.CheckProductWarn(tempSaleDetailDto, qty * uniontables, true);
            }

            //检查未通过
            if (!webresult.Success)
            {
                // A failed check leaves the quantity unchanged.
                return;
            }

            // The log is written before the assignment so it records both the old and the new
            // quantity.
            Log4NetService.NotesToFile(string.Format("编辑商品数量：{0}原始数量{1}现编辑数量{2}", detailDto.productname, detailDto.qty, qty));
            detailDto.qty = qty;
            // The edit log entry is added to QhcS6QoUPS, the same collection that records added
            // dishes.
            QhcS6QoUPS.Add(i1XDZsYsK7.NewLog(EnumOrderLogType.编辑, CurrentTable.tmp, CurrentDetail));

            // The cook text is refreshed and the line recalculated. Master totals are not
            // recalculated here.
            UpdateCookFlagText(detailDto);
            CalcDetail(detailDto);
        }

        /// <summary>
        /// 菜品单位与备注操作
        /// </summary>
        private void ActionDetailUnitMemo()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(FastFoodFlag == 1 ? "2.2.1904" : "2.1.1905", OwnerWindow))
            {
                return;
            }

            if (CurrentDetail == null)
            {
                return;
            }

            // Refund lines with negative quantity cannot get cooking changes.
            if (CurrentDetail.qty < 0)
            {
                CMessageBox.Show(CurrentDetail.productname + "退菜项不支持做法操作！", CMessageButton.OK);
                return;
            }

            // Mode 1 opens the dialog for an existing line, which changes how the cooking choice
            // is applied below.
            ActionSelectPractice(CurrentDetail, 1);
        }

        #endregion

        /// <summary>
        /// 做法选择
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        int ActionSelectPractice(t_sale_detail_tmpDto detailDto, int InitDefaultMethod = 0)
        {
            // Returns -1 when the dialog result is false and 1 otherwise; callers adding a dish
            // stop on a negative result.
            var win = new DravaTro.View.PosManage.PosUnitCookView(detailDto, InitDefaultMethod);

            var windResult = win.ShowDialog(OwnerWindow);
            // Only an explicit false is treated as cancel here.
            if (windResult == false)
            {
                return -1;
            }


            // The dialog's view model supplies the chosen spec, cooking list and apply type.
            var vm = (PosUnitCookViewModel)win.DataContext;

            //规格
            if (vm.SelectProductSpec != null)
            {
                detailDto.specid = vm.SelectProductSpec.specid;
                detailDto.specname = vm.SelectProductSpec.specname;
                detailDto.spec = vm.SelectProductSpec.specname;
                //更改售价 大类价 小类价 等价格相关
                detailDto.sellprice = vm.SelectProductSpec.sellprice;
                detailDto.rrprice = vm.SelectProductSpec.sellprice;

                if (detailDto.ProductInfo != null)
                {
                    // Member prices fall back to the spec's sell price when the spec has none; for
                    // example, mprice1 0 with sellprice 28 gives 28.
                    detailDto.ProductInfo.mprice1 = vm.SelectProductSpec.mprice1 > 0 ? vm.SelectProductSpec.mprice1 : vm.SelectProductSpec.sellprice;
                    detailDto.ProductInfo.mprice2 = vm.SelectProductSpec.mprice2 > 0 ? vm.SelectProductSpec.mprice2 : vm.SelectProductSpec.sellprice;
                    detailDto.ProductInfo.mprice3 = vm.SelectProductSpec.mprice3 > 0 ? vm.SelectProductSpec.mprice3 : vm.SelectProductSpec.sellprice;
                }

                CalcDetail(detailDto);
            }

            // Apply type 1 applies cooking, type 2 applies category items and also cooking except
            // in mode 1, and type 3 applies the no-cooking change. Other values change only the
            // spec.
            switch (vm.CookApplyType)
            {
                case 1:
                    //做法
                    ActionAddCookApply(detailDto, vm.ReturnCookList, true);
                    break;
                case 2:
                    // In mode 1, reached from the unit and memo action, type 2 skips the cooking
                    // step and applies only the category items.
                    if (InitDefaultMethod != 1)
                    {
                        //做法
                        ActionAddCookApply(detailDto, vm.ReturnCookList, true);
                    }

                    //类别
                    ActionAddCatApply(vm.ReturnCookList);
                    break;
                case 3:
                    //现只赋值无做法类型
                    ActionDetailNoCookChange();
                    break;
            }

            // A spec change has already recalculated the line before this point.
            return 1;
        }
    }
}
