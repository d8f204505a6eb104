/*
 * Handles taps on the POS category and dish grids, sizes the dish grid to the screen, and turns a
 * chosen dish into an order line. Category and dish items carry special page-flag ids, so one
 * selection handler either pages or acts on a real item. Dish paging stores the requested page in
 * productPageNum and hands loading to the background worker buttonWorker. ProductCommand runs a fixed
 * chain of checks (price, stop, date, stock warning, weight) before the line is added. Table
 * selection decides between dine-in with a cloned CurrentTable and fast-food mode, which changes
 * both grid height and the checks applied.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using StyleCommon;
using ComBusinessLayer;
using DravaTro.ViewModelHelper;
using StyleCommon.CommControls;
using System.Data;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DravaTro.View;
using GalaSoft.MvvmLight.Threading;
using System.Reflection.Emit;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel{

        #region 选择菜种

        /// <summary>
        /// The selected level-2 item may be a paging button rather than a category, so its typeid
        /// is tested against the page flags before anything loads.
        /// </summary>
        private void ActionProductTypeSelected()
        {
            if (SelectProductTypeLevel2.typeid == Constants.UpPageFlag)
            {
                ActionProductTypeLevel2Up();
                return;
            }
            if (SelectProductTypeLevel2.typeid == Constants.DownPageFlag)
            {
                ActionProductTypeLevel2Down();
                return;
            }
            RefreshProductList();
            // lastSelectProductTypeLevel2 is assigned only for real categories, after the dish list refresh has
            // been requested; page buttons never reach this line.
            lastSelectProductTypeLevel2 = SelectProductTypeLevel2;
        }

        #endregion


        #region 二级菜种切换

        /// <summary>
        /// 菜种上翻
        /// </summary>
        private void ActionProductTypeLevel2Up()
        {
            // Moves back only while productTypeLevel2PageNum is above 1, so page 1 is the floor.
            if (productTypeLevel2PageNum > 1)
            {
                Int32 newPage = productTypeLevel2PageNum - 1;
                LoadProductTypeLevel2Page(newPage);
            }
        }
        /// <summary>
        /// 菜种下翻
        /// </summary>
        private void ActionProductTypeLevel2Down()
        {
            // Moves forward only while productTypeLevel2PageNum is strictly below productTypeLevel2PageCount; for example, on
            // page 3 of 3 nothing happens, and a page of 0 also blocks paging.
            if (productTypeLevel2PageNum > 0 && productTypeLevel2PageNum < productTypeLevel2PageCount)
            {
                Int32 newPage = productTypeLevel2PageNum + 1;
                LoadProductTypeLevel2Page(newPage);
            }
        }

        #endregion

        #region 绑定菜式

        /// <summary>
        /// Works out rows and columns of the dish grid, the pixel size of each tile, and the page
        /// size productPageSize. It must run before dish pages load so paging uses the right count.
        /// </summary>
        public void InitProductPageSize()
        {
            int clo = 0;
            // A blank or unparseable setting leaves the value at 0, which triggers the automatic
            // layout below.
            if (!String.IsNullOrWhiteSpace(CommBusiness.orderDishesParam.ProShowStyleClo))
            {
                Int32.TryParse(CommBusiness.orderDishesParam.ProShowStyleClo, out clo);
            }
            int cell = 0;
            if (!String.IsNullOrWhiteSpace(CommBusiness.orderDishesParam.ProShowStyleCell))
            {
                Int32.TryParse(CommBusiness.orderDishesParam.ProShowStyleCell, out cell);
            }

            // Usable grid area is the primary screen size minus fixed margins and the side and top
            // panels.
            var screenWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
            var screenHeight = System.Windows.SystemParameters.PrimaryScreenHeight;

            var productWidth = screenWidth - 60 - XamlBindingHelper.TableManageViewLeftWidth - 102 ;
            var productHeight = screenHeight - 47 - ProductBigTypeHeight - 70;

            // If either count is 0, both are recomputed from the screen and saved back to the
            // parameter store. For example, a 720 by 1160 area gives clo 720/180 = 4 and cell
            // 1160/145 = 8.
            if (cell == 0 || clo == 0)
            {
                clo = (int)(productHeight / 180);
                cell = (int)(productWidth / 145);
                CommBusiness.orderDishesParam.ProShowStyleClo = clo.ToString();
                CommBusiness.orderDishesParam.ProShowStyleCell = cell.ToString();
                var paramList = new List<t_bi_parameter>();
                // Both values are written through UpdateParameter, so later runs read them from
                // settings instead of recomputing.
                paramList.Add(new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID, "PH3BZWC-00EQXK-73GDPS-FIWISI", clo.ToString(), 10.ToString()));
                paramList.Add(new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID, "SCA-0004", cell.ToString(), 10.ToString()));
                ParameterManager.paramBusiness.UpdateParameter(paramList);
            }
            // Fast-food mode reserves extra height: a fixed strip when aiPosParam.OpenFlag is "Y",
            // otherwise the fast pay and cooking-method panel heights.
            if (FastFoodFlag == 1)
            {
                if ((CommBusiness.aiPosParam.OpenFlag == "Y"))
                {
                    productHeight = productHeight - 60 - 6 - 6;
                    productWidth -= 6;
                }
                else
                {
                    productHeight = productHeight - XamlBindingHelper.PosManageViewFastPayHeight - 6;
                    productHeight -= XamlBindingHelper.PosManageViewFastSelectCookHeight;//快餐选做法高度
                }
                
            }

            // A visible level-2 category row takes 50 more units from the grid height.
            if (ProductTypeLevel2Visibility == Visibility.Visible)
            {
                productHeight -= 50;
            }

            // Each tile gets an equal share after 9 units of spacing per tile and 2 overall.
            // Continuing the example: width (1160 - 72 - 2) / 8 = 135.75 and height (720 - 36 - 2)
            // / 4 = 170.5.
            XamlBindingHelper.ProductListItemWidth = (productWidth - cell * 9 - 2) / cell; 
            XamlBindingHelper.ProductListItemHeight = (productHeight - clo * 9 - 2) / clo; 

            // Page size is rows times columns, 32 in the example.
            productPageSize = clo * cell;
        }

        /// <summary>
        /// 刷新菜式
        /// </summary>
        public void RefreshProductList()
        {
            // loadProductFlag blocks a nested refresh; a call made while it is set is only logged and
            // dropped.
            if (loadProductFlag)
            {
                Log4NetService.NotesToFile($"BeforeLoadProductList执行返回loadProductFlag - {loadProductFlag} .PosManageViewModel");
                return;
            }
            // Always restarts at page 1. The flag is cleared as soon as the worker has been
            // started, not when loading ends.
            loadProductFlag = true;
            LoadProductList(1);
            loadProductFlag = false;
        }

        /// <summary>
        /// 加载菜式
        /// </summary>
        /// <param name="newPage"></param>
        private void LoadProductList(int newPage)
        {
            // The page is stored before the worker checks, so the worker reads it. If the worker
            // is null or busy, the page number still changes but no load starts.
            productPageNum = newPage;
            if (buttonWorker == null)
            {
                return;
            }
            if (!buttonWorker.IsBusy)
            {
                buttonWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 选择菜品
        /// </summary>
        private void ActionProductSelected()
        {
            // Clears SettleAmtInfo on every tap, including paging taps.
            SettleAmtInfo = null;
            if (SelectProduct == null)
            {
                return;
            }
            if (SelectProduct.productid == Constants.UpPageFlag)
            {
                ActionProductUp();
                return;
            }
            if (SelectProduct.productid == Constants.DownPageFlag)
            {
                ActionProductDown();
                return;
            }
            lastSelectProduct = SelectProduct;
            // In fast-food mode, the first dish of an empty order must pass POSMustProcutCheck, or
            // it is not added.
            if (FastFoodFlag == 1 && DetailList != null && DetailList.Count == 0 )
            {
                if (!POSMustProcutCheck("", 1))
                {
                    return;
                }
            }

            ProductCommand(SelectProduct);
        }

        #region 上翻

        /// <summary>
        /// 菜品上翻
        /// </summary>
        private void ActionProductUp()
        {
            if (productPageNum > 1)
            {
                Int32 newPage = productPageNum - 1;

                LoadProductList(newPage);
            }
        }

        #endregion

        #region 下翻

        /// <summary>
        /// 菜品下翻
        /// </summary>
        private void ActionProductDown()
        {
            if (productPageNum > 0 && productPageNum < productPageCount)
            {
                Int32 newPage = productPageNum + 1;
                LoadProductList(newPage);
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Starts a fresh fast-food bill: a new bill number, rebuilt table buttons, then the
        /// product refresh.
        /// </summary>
        public void RefreshFastFood()
        {
            CurrentTable.tmp.billno = CommBusiness.GetCurrentBillNo();
            InitPosTableButton();

            RefreshProductList();
        }


        #region 根据优先级为null的值赋值为CurrentTable.tmp.tableno
        /// <summary>
        /// Clears FastFoodTableNo only in fast-food mode and only when the table number was not
        /// typed in (tablenobyinput not 1).
        /// </summary>
        private void SettingTmpTableNoByFastFoodTableNo()
        {
            if (FastFoodFlag != 1)
            {
                return;
            }
            if (CurrentTable.tmp.tablenobyinput == 1)
            {
                return;
            }
            FastFoodTableNo = "";
        }
        #endregion

        /// <summary>
        /// A non-null table means dine-in. Null switches to fast-food mode, checks the fast-food
        /// start and refreshes the products.
        /// </summary>
        private void ActionTableSelected(tableMasterTmpDto param)
        {
            if (param != null)
            {
                FastFoodFlag = 0;
                // Works on a deep clone, so edits to CurrentTable do not change the
                // tableMasterTmpDto item passed in.
                CurrentTable = param.DeepClone();
                Log4NetService.NotesToFile("ActionTableSelected CurrentTable.name" + CurrentTable.name + ", CurrentTable.tmp.saleid:" + CurrentTable?.tmp?.saleid);
                ActionTableSelected();

                if (!string.IsNullOrWhiteSpace(CurrentTable.tmp.vipid))
                {
                    // Member details are fetched on a pool thread only when the sale already has a
                    // vipid, so selection does not wait for the server.
                    Task.Run(() => LoadMemberInfo());

                }
            }
            else
            {
                FastFoodFlag = 1;
                CheckFastFoodStart(false);
                SettingTmpTableNoByFastFoodTableNo();
                RefreshProductList();
            }
        }

        /// <summary>
        /// Table detail loading runs on a long-running task, keeping the UI thread free.
        /// </summary>
        private void ActionTableSelected()
        {
            Task.Factory.StartNew(() => LoadTableDetail(), TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// POS点菜按钮命令
        /// </summary>
        /// <param name="productDto"></param>
        /// <param name="qty">数量</param>
        /// <returns></returns>
        public t_sale_detail_tmpDto ProductCommand(t_bi_productDto productDto, decimal qty = 1, Boolean ismust = false)
        {
            // StopRefreshProductFlag is raised only while InputCode is cleared, then dropped
            // again.
            StopRefreshProductFlag = true;
            InputCode = "";
            StopRefreshProductFlag = false;
            SettleAmtInfo = null;
            var watch = new Stopwatch();
            watch.Start();
            if (productDto == null)
            {
                return null;
            }


            Log4NetService.NotesToFile("ProductCommand " + productDto.name);

            //判断是否已经点过餐
            if (DetailList.Count() == 0)
            {
                // Runs only for the first line of an order, before the line takes its table
                // values.
                SettingTmpTableNoByFastFoodTableNo();
            }

            Log4NetService.NotesToFile("checked1 " + productDto.name);
            // For a zero price, SellProByZeroType "2" only warns and continues, "1" refuses the
            // dish, and any other value lets it through silently.
            if (productDto.sellprice == 0)
            {
                if (CommBusiness.orderDishesParam.SellProByZeroType == "2")
                {
                    CMessageBox.Show(ConstantMessages.ProductPromptMsg, CMessageBoxButton.OK);
                }
                else if (CommBusiness.orderDishesParam.SellProByZeroType == "1")
                {
                    CMessageBox.Show(ConstantMessages.ProductBannedSaleMsg, CMessageBoxButton.OK);
                    return null;
                }
            }

            //检查菜品停估清
            if (productDto.stopflag == 1)
            {
                // A stopped dish is always refused with its name in the message.
                CMessageBox.Show("菜品:" + productDto.name + "已沽清或已停用", CMessageBoxButton.OK);
                return null;
            }
            //检查菜品的有效期
            if (!productBusiness.CheckProductDate(productDto))
            {
                // An out-of-date dish is refused, and the message adds the date text from
                // GetProductDateText.
                string cuxiaoInfo = productBusiness.GetProductDateText( productDto.productid);
                CMessageBox.Show(productDto.name + "不在适用日期 " + cuxiaoInfo, CMessageBoxButton.OK);
                return null;
            }
            Log4NetService.NotesToFile("checked2 " + productDto.name);
            productDto.tableid = CurrentTable?.tableid;
            //生成UI绑定对象
            var detailDto = saleDetailTmpBusiness.NewSaleDetailTmpDto(productDto);
            detailDto.saleid = CurrentTable.tmp.saleid;
            // qty replaces the default only when above 1, so a passed 0 or fraction keeps the
            // quantity from NewSaleDetailTmpDto.
            if (qty > 1)
            {
                detailDto.qty = qty;
            }

            if (DetailList.Count() > 0)
            {
                // If any existing line already has addflag 1, the new line is marked as an added
                // dish too.
                if (DetailList.Where(a => a.addflag == 1).Count() > 0)
                {
                    detailDto.addflag = 1;
                }
            }

            Log4NetService.NotesToFile("CheckProductWarn checked " + productDto.name);

            // The stock warning check works on a deep clone, so nothing it changes reaches the
            // line that is added.
            var warnDetailDto = detailDto.DeepClone();
            Models.DtoModels.BusinessResult warnResult = null;

            if (FastFoodFlag == 1)//快餐处理
            {
                // In fast-food mode the warning check runs only when warncheck is "1"; dine-in
                // always runs it. A failed check ends the command with null.
                if (CommBusiness.orderDishesParam.warncheck == "1")
                {
                    if (!UnionOrderFlag)
                    {
                        warnResult = PosManageHelper.CheckProductWarn(warnDetailDto, qty, true);

                    }
                    else
                    {
                        // Joined-table orders check the total across tables, for example qty 2
                        // with uniontables 3 checks 6.
                        warnResult = PosManageHelper.CheckProductWarn(warnDetailDto, qty * uniontables, true);
                    }
                    if (!warnResult.Success)
                    {
                        return null;
                    }
                }
            }
            else//正常处理
            {
                if (!UnionOrderFlag)
                {
                    warnResult = PosManageHelper.CheckProductWarn(warnDetailDto, qty, true);

                }
                else
                {
                    warnResult = PosManageHelper.CheckProductWarn(warnDetailDto, qty * uniontables, true);
                }
                if (!warnResult.Success)
                {
                    return null;
                }
            }


            Log4NetService.NotesToFile("ProductCommand check finished " + productDto.name);

            // A weighed dish uses the scale unless ElecName is the no-scale setting text, in which
            // case the quantity is typed in a dialog.
            if (detailDto.weighflag == 1)
            {
                if (CommBusiness.digitalScaleParam.ElecName != "无电子秤")
                {
                    detailDto = SalePluWeight(productDto, true, detailDto);
                }
                else
                {
                    // ReCheckProductNum validates the entry before the dialog accepts it.
                    var dataInput = new InputDataValueView(1, ReCheckProductNum, detailDto.ProductInfo.name);
                    if (dataInput.ShowDialog() == true)
                    {
                        InputDataValueViewModel inputViewModel = dataInput.DataContext as InputDataValueViewModel;
                        // A blank result sets qty to 0. A cancelled dialog adds nothing.
                        detailDto.qty = string.IsNullOrWhiteSpace(inputViewModel.CurrShowValue) ? 0 : Convert.ToDecimal(inputViewModel.CurrShowValue);
                    }
                    else
                    {
                        detailDto = null;
                    }
                }
            }


            // ScaleWeight may return null, and then nothing is added but null is still returned
            // after timing.
            if (detailDto != null)
            {
                // Required dishes get mustflag 1 and go through FuncCommand (no spec, cook or
                // market-price dialog); all others go through ActionDetailAdd.
                if (ismust)
                {
                    detailDto.mustflag = 1;
                    FuncCommand(detailDto);
                }
                else
                {
                    ActionDetailAdd(detailDto);
                }
            }

            watch.Stop();
            Log4NetService.NotesToFile(string.Format("商品{0}点菜时间{1}", productDto.name, watch.ElapsedMilliseconds));

            return detailDto;
        }


        /// <summary>
        /// Returns -1 to reject and 1 to accept. Text that does not parse becomes 0 and fails the
        /// greater-than-zero rule with its own message.
        /// </summary>
        private int ReCheckProductNum(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {

                CMessageBox.Show(Constants.InputNumsWarning, CMessageBoxButton.OK);
                return -1;
            }

            decimal result = 0;

            decimal.TryParse(value, out result);

            if (result <= 0)
            {
                CMessageBox.Show(Constants.NumsMustBeLargeThanZero, CMessageBoxButton.OK);
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// 触发POS电子秤取重命令
        /// </summary>
        private void ActionScaleWeight()
        {
            // Switches the detail list to re-weigh mode, showing only lines whose wtbackflag is 0.
            DetailOrderCheckedFlag = 1;
            DetailReWeightFlag = 1;
            BindDetailList = ViewModelHelper.BaseHelper.ToObservableCollection(DetailList.FindAll(item => item.wtbackflag == 0));//电子秤称重，取重按钮可用时已点菜式
        }

        /// <summary>
        /// Reverses ActionScaleWeight: both flags go back to 0, and the list shows weighed-back
        /// (wtbackflag 1), uncancelled lines.
        /// </summary>
        public void ActionDetailSwitchToNewChecked()
        {
            DetailOrderCheckedFlag = 0;
            DetailReWeightFlag = 0;
            BindDetailList = ViewModelHelper.BaseHelper.ToObservableCollection(DetailList.FindAll(item => item.wtbackflag == 1 && item.iscancel == false));

            // The last-page callback is optional and runs only after BindDetailList has been
            // replaced.
            if(_actDetailShowLastPage!=null)
            {
                _actDetailShowLastPage();
            }
        }
    }
}
