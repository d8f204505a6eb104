/*
 * Drives the order-taking screen. It pages through first-level dish categories, optional
 * second-level categories and dishes, turns a tapped dish into an order line, and keeps DetailList
 * and the master record on CurrentTable in step. Every change to a line ends in CalcDetail or
 * CalcMasterTotal, so line and bill totals are recomputed together. Edits to lines that are
 * already saved (id above 0) are written at once through SaveOrder, which sends the whole
 * DetailList. ActionOrder itself saves nothing and hands control to the caller's callbacks. Modal
 * dialogs gather options, quantities, prices, discounts, set-meal contents and payment; after a
 * quick-service payment the order is reset and a receipt is printed in the background.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using System.Collections.ObjectModel;
using Models.DtoModels;
using SeviceLayer;
using System.Windows;
using Models.ClientModels;
using StyleCommon.CommControls.CMessageBox;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IHostBusiness;
using Models.PrintModels;
using DravaTro.View.PosManage;
using System.Windows.Input;
using StyleCommon.CommControls;
using System.Windows.Controls;
using DravaTro.View.TableManage;
using DravaTro.ViewModel.PosManage;
using DravaTro.View.PayManage;
using DravaTro.ViewModel.PayManage;
using DravaTro.ViewModel.TableManage;
using DravaTro.View.MemberManage;
using DravaTro.ViewModel.MemberManage;

namespace DravaTro.ViewModel.Resevre
{
    /// <summary>
    /// Shared state: DetailList holds every line of the order, new and saved. BindDetailList is the
    /// copy the grid shows and is rebuilt from DetailList. CurrentDetail is the line the action
    /// buttons act on. CurrentTable.tmp is the master record passed to the pricing, total, save and
    /// pay calls. A line with id 0 is new and unsaved, a line with id above 0 has been saved, and
    /// most actions branch on that test.
    /// </summary>
    public class ResevrePosManageViewModel : BaseViewModel
    {
        #region 业务类
        /// <summary>
        /// Each screen instance creates its own business objects when it is built. Product lookups
        /// go through productBusiness, line building and pricing through saleDetailTmpBusiness,
        /// totals through saleMasterTmpBusiness, saving through hostTableMasterTmpBusiness and
        /// receipt printing through prnModelBusiness.
        /// </summary>
        IProductBusiness productBusiness = new ProductBusiness();//产品操作类
        ISaleMasterTmpBusiness saleMasterTmpBusiness = new SaleMasterTmpBusiness();//订单主临时表操作类
        ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();//订单明细临时表操作类
        IApiSaleMasterTmpBusiness apiSaleMasterTmpBusiness = new ApiSaleMasterTmpBusiness();//订单主临时表操作类
        IApiSaleDetailTmpBusiness apiSaleDetailTmpBusiness = new ApiSaleDetailTmpBusiness();//订单明细临时表操作类
        IApiMemberBusiness apiMemberBusiness = new ApiMemberBusiness();//会员操作类
        IProductWarnBusiness productWarnBusiness = new ProductWarnBusiness();//产品提醒
        IApiProductWarnBusiness apiProductWarnBusiness = new ApiProductWarnBusiness();//产品提醒Api
        IHostTableMasterTmpBusiness hostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();//主机全场订单操作类
        IHostTableDetailTmpBusiness hostTableDetailTmpBusiness = new HostTableDetailTmpBusiness();//餐台订单操作类
        IHostProductWarnTmpBusiness hostProductWarnTmpBusiness = new HostProductWarnTmpBusiness();//提醒操作类
        IPrnModelBusiness prnModelBusiness = new PrnModelBusiness();//打印操作类
        #endregion


        #region 属性绑定
        //大项目

        public int FastFoodFlag = 0;//快餐标识
        //商品类型大类
        /// <summary>
        /// 页数
        /// </summary>
        private int productTypePageIndex = 1;
        /// <summary>
        /// 页大小
        /// </summary>
        private int productTypePageSize = 6;
        /// <summary>
        /// 类型总数
        /// </summary>
        private int productTypeCount;
        /// <summary>
        /// 类型总页数
        /// </summary>
        private int productTypePageCount;
        /// <summary>
        /// 上次选择的产品类型
        /// </summary>
        private t_bi_typeDto lastSelectProductType;
        /// <summary>
        /// 类型列表
        /// </summary>
        public List<t_bi_typeDto> ProductTypeList = new List<t_bi_typeDto>();
        /// <summary>
        /// 产品类型列表
        /// </summary>
        private ObservableCollection<t_bi_typeDto> bindProductTypeList = new ObservableCollection<t_bi_typeDto>();
        /// <summary>
        /// 产品类型列表
        /// </summary>
        public ObservableCollection<t_bi_typeDto> BindProductTypeList
        {
            // ShowProductTypePage replaces this collection with a new one for every page, so the
            // setter's change notice is what makes the category bar redraw. The paging tiles it
            // appends are extra entries, not categories.
            get => bindProductTypeList;
            set
            {
                bindProductTypeList = value;
                RaisePropertyChanged(() => BindProductTypeList);
            }
        }
        /// <summary>
        /// 选择的产品类型
        /// </summary>
        private t_bi_typeDto selectProductType = null;
        /// <summary>
        /// 选择的产品类型
        /// </summary>
        public t_bi_typeDto SelectProductType
        {
            // Set by the view when a tile is tapped and reassigned by ShowProductTypePage after a
            // page turn. ActionSelectedProductType reads it to decide between turning the page and
            // loading dishes.
            get => selectProductType;
            set
            {
                selectProductType = value;
                RaisePropertyChanged(() => SelectProductType);
            }
        }
        /// <summary>
        /// 类型每个项的宽度
        /// </summary>
        private double productTypeItemWidth = 0;
        /// <summary>
        /// 类型每个项的宽度
        /// </summary>
        public double ProductTypeItemWidth
        {
            // Computed once in InitProductTypePageSize, so that ProTypeShowStyleCell tiles, each
            // with 4 units of spacing, fill one row of the category area.
            get => productTypeItemWidth;
            set
            {
                productTypeItemWidth = value;
                RaisePropertyChanged(() => ProductTypeItemWidth);
            }
        }

        /// <summary>
        /// 类型高度
        /// </summary>
        private double productBigTypeHeight = 55;
        /// <summary>
        /// 类型高度
        /// </summary>
        public double ProductBigTypeHeight
        {
            // Recomputed by ShowProductTypePage from the number of tiles shown.
            // InitProductPageSize subtracts it from the screen height, so the product grid grows
            // or shrinks with the category bar.
            get => productBigTypeHeight;
            set
            {
                productBigTypeHeight = value;
                RaisePropertyChanged(() => ProductBigTypeHeight);
            }
        }
        //商品类型小类
        /// <summary>
        /// 页数
        /// </summary>
        private int productTypeLevel2PageIndex = 1;
        /// <summary>
        /// 页大小
        /// </summary>
        private int productTypeLevel2PageSize = 6;
        /// <summary>
        /// 小类总数
        /// </summary>
        private int productTypeLevel2Count;
        /// <summary>
        /// 小类总页数
        /// </summary>
        private int productTypeLevel2PageCount;
        /// <summary>
        /// 上次选择的小类
        /// </summary>
        private t_bi_typeDto lastSelectProductTypeLevel2;
        /// <summary>
        /// 显示标识
        /// </summary>
        private Visibility productTypeLevel2Visibility = Visibility.Collapsed;
        /// <summary>
        /// 显示标识
        /// </summary>
        public Visibility ProductTypeLevel2Visibility
        {
            // Set by GetLevel2TypeList, and Visible only when the chosen category has
            // subcategories. While it is Visible, InitProductPageSize takes 50 off the product
            // area.
            get => productTypeLevel2Visibility;
            set
            {
                productTypeLevel2Visibility = value;
                RaisePropertyChanged(() => ProductTypeLevel2Visibility);
            }
        }
        /// <summary>
        /// 类型列表
        /// </summary>
        public List<t_bi_typeDto> ProductTypeLevel2List = new List<t_bi_typeDto>();
        /// <summary>
        /// 产品类型列表
        /// </summary>
        private ObservableCollection<t_bi_typeDto> bindProductTypeLevel2List = new ObservableCollection<t_bi_typeDto>();
        /// <summary>
        /// 产品类型列表
        /// </summary>
        public ObservableCollection<t_bi_typeDto> BindProductTypeLevel2List
        {
            // Holds one page of ProductTypeLevel2List plus any up or down tiles. It is replaced
            // whole inside Dispatcher.Invoke, because the paging code runs on worker tasks.
            get => bindProductTypeLevel2List;
            set
            {
                bindProductTypeLevel2List = value;
                RaisePropertyChanged(() => BindProductTypeLevel2List);
            }
        }
        /// <summary>
        /// 选择的产品类型
        /// </summary>
        private t_bi_typeDto selectProductTypeLevel2 = null;
        /// <summary>
        /// 选择的产品类型
        /// </summary>
        public t_bi_typeDto SelectProductTypeLevel2
        {
            // Cleared by ActionSelectedProductType and by GetLevel2TypeList whenever the
            // first-level category changes or has no subcategories.
            get => selectProductTypeLevel2;
            set
            {
                selectProductTypeLevel2 = value;
                RaisePropertyChanged(() => SelectProductTypeLevel2);
            }
        }

        //商品
        /// <summary>
        /// 页数
        /// </summary>
        private int productPageIndex = 1;
        /// <summary>
        /// 页大小
        /// </summary>
        private int productPageSize = 16;
        /// <summary>
        /// 产品总数
        /// </summary>
        private int productTotalCount;
        /// <summary>
        /// 产品总页数
        /// </summary>
        private int productPageCount;
        /// <summary>
        /// 上次选择的产品
        /// </summary>
        private t_bi_productDto lastSelectProduct;
        /// <summary>
        /// 产品列表
        /// </summary>
        private ObservableCollection<t_bi_productDto> bindProductList = new ObservableCollection<t_bi_productDto>();
        /// <summary>
        /// 产品类型列表
        /// </summary>
        public ObservableCollection<t_bi_productDto> BindProductList
        {
            // QueryProductList fetches the page on a worker task and then assigns a new collection
            // here from inside Dispatcher.Invoke.
            get => bindProductList;
            set
            {
                bindProductList = value;
                RaisePropertyChanged(() => BindProductList);
            }
        }
        /// <summary>
        /// 选择的产品
        /// </summary>
        private t_bi_productDto selectProduct = null;
        /// <summary>
        /// 选择的产品
        /// </summary>
        public t_bi_productDto SelectProduct
        {
            // QueryProductList sets this back to the dish whose productid matches
            // lastSelectProduct, so the highlight survives a reload that still shows that dish.
            get => selectProduct;
            set
            {
                selectProduct = value;
                RaisePropertyChanged(() => SelectProduct);
            }
        }

        //CurrentTable

        /// <summary>
        /// 当前台位
        /// </summary>
        private tableMasterTmpDto currentTable = new tableMasterTmpDto();
        /// <summary>
        /// 当前台位
        /// </summary>
        public tableMasterTmpDto CurrentTable
        {
            // Starts as an empty tableMasterTmpDto and is replaced by ResetOrder after a
            // quick-service payment. Its tmp member is the master record that pricing, totals,
            // saving and member data read or write.
            get => currentTable;
            set
            {
                currentTable = value;
                RaisePropertyChanged(() => CurrentTable);
            }
        }


        //DetailList
        /// <summary>
        /// 订单明细数据
        /// </summary>
        public List<t_sale_detail_tmpDto> DetailList = new List<t_sale_detail_tmpDto>();
        /// <summary>
        /// 满足条件的订单明细数据
        /// </summary>
        private ObservableCollection<t_sale_detail_tmpDto> bindDetailList = new ObservableCollection<t_sale_detail_tmpDto>();
        /// <summary>
        /// 满足条件的订单明细数据
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> BindDetailList
        {
            // Not edited item by item: ActionDetailSwitchToNewChecked and
            // ActionDetailSwitchToOldChecked rebuild it from DetailList. A change to DetailList
            // shows in the grid only after one of them runs.
            get => bindDetailList;
            set
            {
                bindDetailList = value;
                RaisePropertyChanged(() => BindDetailList);
            }
        }
        /// <summary>
        /// 选择的产品
        /// </summary>
        private t_sale_detail_tmpDto currentDetail = null;
        /// <summary>
        /// 选择的产品
        /// </summary>
        public t_sale_detail_tmpDto CurrentDetail
        {
            get => currentDetail;
            set
            {
                // Setting the selected line also relabels the present, hang, call and urge
                // buttons, so they read as undo when the line already carries that state.
                currentDetail = value;
                RaisePropertyChanged(() => CurrentDetail);
                RefreshButtonContent();
            }
        }


        //Property

        /// <summary>
        /// 输入的信息
        /// </summary>
        private string inputCode = "";
        /// <summary>
        /// 输入的信息
        /// </summary>
        public string InputCode
        {
            // Passed as the search text to GetBindProductList on every product query.
            // ProductCommand clears it once a dish is added.
            get => inputCode;
            set
            {
                inputCode = value;
                RaisePropertyChanged(() => InputCode);
            }
        }

        /// <summary>
        /// 选择的方式 1：新点菜；2：旧点菜
        /// </summary>
        private int detailOrderCheckedFlag = 0;
        /// <summary>
        /// 选择的方式 1：新点菜；2：旧点菜
        /// </summary>
        public int DetailOrderCheckedFlag
        {
            // The code sets 0 for the view of all lines and 1 for the view of saved lines only.
            get => detailOrderCheckedFlag;
            set
            {
                detailOrderCheckedFlag = value;
                RaisePropertyChanged(() => DetailOrderCheckedFlag);
            }
        }

        //buttonContent
        /// <summary>
        /// 赠菜显示内容
        /// </summary>
        private string presentButtonContent = "赠或撤赠";
        /// <summary>
        /// 赠菜显示内容
        /// </summary>
        public string PresentButtonContent
        {
            // RefreshButtonContent rewrites this label and the three labels below. The values set
            // here show only until a line is selected.
            get => presentButtonContent;
            set
            {
                presentButtonContent = value;
                RaisePropertyChanged(() => PresentButtonContent);
            }
        }
        /// <summary>
        /// 赠菜显示内容
        /// </summary>
        private string hangButtonContent = "挂单或叫起";
        /// <summary>
        /// 赠菜显示内容
        /// </summary>
        public string HangButtonContent
        {
            get => hangButtonContent;
            set
            {
                hangButtonContent = value;
                RaisePropertyChanged(() => HangButtonContent);
            }
        }

        /// <summary>
        /// 赠菜显示内容
        /// </summary>
        private string callButtonContent = "叫起或撤叫";
        /// <summary>
        /// 赠菜显示内容
        /// </summary>
        public string CallButtonContent
        {
            get => callButtonContent;
            set
            {
                callButtonContent = value;
                RaisePropertyChanged(() => CallButtonContent);
            }
        }
        /// <summary>
        /// 赠菜显示内容
        /// </summary>
        private string urgeButtonContent = "催菜或撤催";
        /// <summary>
        /// 赠菜显示内容
        /// </summary>
        public string UrgeButtonContent
        {
            get => urgeButtonContent;
            set
            {
                urgeButtonContent = value;
                RaisePropertyChanged(() => UrgeButtonContent);
            }
        }

        //快餐支付
        //快餐支付信息
        private SettleAmtDto settleAmtInfo = null;
        //快餐支付信息
        public SettleAmtDto SettleAmtInfo
        {
            // Filled by ShowSettleAmtInfo after a quick-service payment. ProductCommand clears it
            // when the next dish is added, so the last payment summary stays on screen until a new
            // order starts.
            get => settleAmtInfo;
            set
            {
                settleAmtInfo = value;
                RaisePropertyChanged(() => SettleAmtInfo);
            }
        }

        /// <summary>
        /// 会员信息
        /// </summary>
        private t_vip_infoDto member = null;
        /// <summary>
        /// 会员信息
        /// </summary>
        public t_vip_infoDto Member
        {
            get => member;
            set
            {
                member = value;
                RaisePropertyChanged(() => Member);
                // The getter of MemberLoginButtonContent is derived from Member, so its change
                // notice has to be raised here for the button to switch between its log-in and
                // log-out text.
                RaisePropertyChanged(() => MemberLoginButtonContent);
            }
        }
        /// <summary>
        /// 会员登陆按钮内容
        /// </summary>
        public string MemberLoginButtonContent
        {
            get
            {
                // The label depends on Member alone: 注销 while a member is attached, 读会员 otherwise.
                if (Member != null)
                {
                    return "注销";
                }
                return "读会员";
            }
            set
            {
                memberLoginButtonContent = value;
                RaisePropertyChanged(() => MemberLoginButtonContent);
            }
        }
        /// <summary>
        /// 会员登陆按钮内容
        /// </summary>
        private string memberLoginButtonContent = "读会员";

        /// <summary>
        /// 是否弹出键盘
        /// </summary>
        private bool showKbPopup = false;
        /// <summary>
        /// 是否弹出键盘
        /// </summary>
        public bool ShowKbPopup
        {
            get => showKbPopup;
            set
            {
                showKbPopup = value;
                // Raised by a name string, unlike the other properties; if the property is
                // renamed, this string must change with it.
                RaisePropertyChanged("ShowKbPopup");
            }
        }

        #endregion

        #region 指令绑定
        /// <summary>
        /// 返回上一步指令
        /// </summary>
        public ICommand TablePosGoBackCommand
        {
            get
            {
                // Every read of a command property builds a new RelayCommand with no CanExecute,
                // so the Action methods do their own null and state checks.
                return new RelayCommand(ActionTablePosGoBack);
            }
        }
        /// <summary>
        /// 菜品数量+1
        /// </summary>
        public ICommand DetailNumAddCommand
        {
            get
            {
                return new RelayCommand(ActionDetailNumAdd);
            }
        }
        /// <summary>
        /// 菜品数量-1
        /// </summary>
        public ICommand DetailNumDecCommand
        {
            get
            {
                return new RelayCommand(ActionDetailNumDec);
            }
        }
        /// <summary>
        /// 菜品修改数量
        /// </summary>
        public ICommand DetailNumEditCommand
        {
            get
            {
                return new RelayCommand(ActionDetailNumEdit);
            }
        }
        /// <summary>
        /// 菜品加料
        /// </summary>
        public ICommand DetailUnitMemoCommand
        {
            get
            {
                return new RelayCommand(ActionDetailUnitMemo);
            }
        }
        /// <summary>
        /// 删除菜品
        /// </summary>
        public ICommand DetailDeleteCommand
        {
            get
            {
                return new RelayCommand(ActionDetailDelete);
            }
        }
        /// <summary>
        /// 菜品折扣
        /// </summary>
        public ICommand DetailDiscountCommand
        {
            get
            {
                return new RelayCommand(ActionDetailDiscount);
            }
        }
        /// <summary>
        /// 菜品改价
        /// </summary>
        public ICommand DetailPriceCommand
        {
            get
            {
                return new RelayCommand(ActionDetailPrice);
            }
        }
        /// <summary>
        /// 菜品退菜
        /// </summary>
        public ICommand DetailReturnCommand
        {
            get
            {
                return new RelayCommand(ActionDetailReturn);
            }
        }
        /// <summary>
        /// 菜品赠送
        /// </summary>
        public ICommand DetailPresentCommand
        {
            get
            {
                return new RelayCommand(ActionDetailPresent);
            }
        }
        /// <summary>
        /// 挂单
        /// </summary>
        public ICommand DetailHangCommand
        {
            get
            {
                return new RelayCommand(ActionDetailHang);
            }
        }
        /// <summary>
        /// 叫起
        /// </summary>
        public ICommand DetailCallCommand
        {
            get
            {
                return new RelayCommand(ActionDetailCall);
            }
        }
        /// <summary>
        /// 催菜
        /// </summary>
        public ICommand DetailHurryCommand
        {
            get
            {
                return new RelayCommand(ActionDetailHurry);
            }
        }
        /// <summary>
        /// 下单
        /// </summary>
        public ICommand OrderCommand
        {
            get
            {
                return new RelayCommand(ActionOrder);
            }
        }

        /// <summary>
        /// 下单并打印
        /// </summary>
        public ICommand OrderAndPayCommand
        {
            get
            {
                return new RelayCommand(ActionOrderAndPay);
            }
        }
        /// <summary>
        /// 结账
        /// </summary>
        public ICommand PayCommand
        {
            get
            {
                return new RelayCommand(ActionPay);
            }
        }
        /// <summary>
        /// 产品口味下一页
        /// </summary>
        public ICommand ProductTypePageDownCommand
        {
            get
            {
                return new RelayCommand(ActionProductTypePageDown);
            }
        }
        /// <summary>
        /// 产品类型上一页
        /// </summary>
        public ICommand ProductTypePageUpCommand
        {
            get
            {
                return new RelayCommand(ActionProductTypePageUp);
            }
        }
        /// <summary>
        /// 产品类型选择
        /// </summary>
        public ICommand SelectedProductTypeCommand
        {
            get
            {
                return new RelayCommand(ActionSelectedProductType);
            }
        }
        /// <summary>
        /// 产品列表上一页
        /// </summary>
        public ICommand ProductPageUpCommand
        {
            get
            {
                return new RelayCommand(ActionProductPageUp);
            }
        }
        /// <summary>
        /// 产品列表下一页
        /// </summary>
        public ICommand ProductPageDownCommand
        {
            get
            {
                return new RelayCommand(ActionProductPageDown);
            }
        }
        /// <summary>
        /// 选择的产品
        /// </summary>
        public ICommand SelectedProductCommand
        {
            get
            {
                return new RelayCommand(ActionSelectedProduct);
            }
        }
        /// <summary>
        /// 切换到新点击（取消旧点菜）
        /// </summary>
        public ICommand DetailSwitchToNewCheckedCommand
        {
            get
            {
                return new RelayCommand(ActionDetailSwitchToNewChecked);
            }
        }
        /// <summary>
        /// 切换到旧点菜（取消新点菜）
        /// </summary>
        public ICommand DetailSwitchToOldCheckedCommand
        {
            get
            {
                return new RelayCommand(ActionDetailSwitchToOldChecked);
            }
        }
        /// <summary>
        /// 删除所有新菜
        /// </summary>
        public ICommand DetailDeleteALLCommand
        {
            get
            {
                return new RelayCommand(ActionDetailDeleteALL);
            }
        }
        /// <summary>
        /// 更多功能
        /// </summary>
        public ICommand DetailMoreCommand
        {
            get
            {
                return new RelayCommand(ActionDetailMore);
            }
        }
        /// <summary>
        /// 菜品包装
        /// </summary>
        public ICommand DetailPackageCommand
        {
            get
            {
                return new RelayCommand(ActionDetailPackage);
            }
        }
        /// <summary>
        /// 修改人数
        /// </summary>
        public ICommand EditPersonCommand
        {
            get
            {
                return new RelayCommand(ActionEditPerson);
            }
        }
        /// <summary>
        /// 账单整单折扣（开台折扣）
        /// </summary>
        public ICommand BillDiscountCommand
        {
            get
            {
                return new RelayCommand(ActionBillDiscount);
            }
        }
        /// <summary>
        /// 添加临时菜权限
        /// </summary>
        public ICommand AddTempProductCommand
        {
            get
            {
                return new RelayCommand(ActionAddTempProduct);
            }
        }
        /// <summary>
        /// 选择套餐
        /// </summary>
        public ICommand DetailSelectCombCommand
        {
            get
            {
                return new RelayCommand(ActionDetailSelectComb);
            }
        }
        /// <summary>
        /// 登陆会员
        /// </summary>
        public ICommand MemberLoginCommand
        {
            get
            {
                return new RelayCommand(ActionMemberLogin);
            }
        }
        /// <summary>
        /// 产品口味下一页
        /// </summary>
        public ICommand ProductTypeLevel2PageDownCommand
        {
            get
            {
                return new RelayCommand(ActionProductTypeLevel2PageDown);
            }
        }
        /// <summary>
        /// 产品类型上一页
        /// </summary>
        public ICommand ProductTypeLevel2PageUpCommand
        {
            get
            {
                return new RelayCommand(ActionProductTypeLevel2PageUp);
            }
        }
        /// <summary>
        /// 产品类型选择
        /// </summary>
        public ICommand SelectedProductTypeLevel2Command
        {
            get
            {
                return new RelayCommand(ActionSelectedProductTypeLevel2);
            }
        }
        /// <summary>
        /// 弹出或收起键盘
        /// </summary>
        public ICommand ShowKeyboardCommand
        {
            get
            {
                return new RelayCommand(ActionShowKeyboard);
            }
        }
        #endregion

        /// <summary>
        /// 成功下单返回事件
        /// </summary>
        public DelegateTableOrderSuccess TableOrderSuccessFunc;
        /// <summary>
        /// 返回上个界面方法
        /// </summary>
        private Action goBackAction;
        /// <summary>
        /// 成功下单返回成功
        /// </summary>
        private DelegateTableOrderSuccess orderSuccessAction;
        /// <summary>
        /// 刷新滚到最后的方法
        /// </summary>
        public Action _actDetailShowLastPage;

        /// <summary>
        /// The bill screen passes its line list here to continue an order; other callers pass null
        /// or an empty list and start with no lines. goback and successAction are kept for
        /// ActionTablePosGoBack, ActionOrder and the refund paths.
        /// </summary>
        public ResevrePosManageViewModel(Action goback, DelegateTableOrderSuccess successAction, List<t_sale_detail_tmpDto> t_sale_detaillist)
        {
            goBackAction = goback;
            orderSuccessAction = successAction;
            // Page sizes must be set before GetLevel1TypeList, because the category page count is
            // worked out from productTypePageSize.
            InitProductTypePageSize();
            InitProductPageSize();
            GetLevel1TypeList();
            if (BindProductTypeList.Count > 0)
            {
                // The first tile is the All entry that GetLevel1TypeList puts at index 0, so the
                // screen opens with that entry selected and its dishes loading.
                SelectProductType = BindProductTypeList[0];
                ActionSelectedProductType();
            }
            //如果是从账单界面进来的
            if (null != t_sale_detaillist && t_sale_detaillist.Count > 0)
            {
                // DetailList takes the caller's list object itself, not a copy. Adds, removals and
                // the Clear in ResetOrder are therefore seen through the caller's reference as
                // well.
                DetailList = t_sale_detaillist;
                BindDetailList = t_sale_detaillist.ToObservableCollection();
            }
        }
        /// <summary>
        /// 初始化大类型上下页显示
        /// </summary>
        public void InitProductTypePageSize()
        {
            //行
            int rowCount;
            // TryParse leaves the count at 0 when the setting is blank or not a number.
            int.TryParse(CommBusiness.orderDishesParam.ProTypeShowStyleRow, out rowCount);
            //列
            int cellCount;
            int.TryParse(CommBusiness.orderDishesParam.ProTypeShowStyleCell, out cellCount);
            // This is the width left for the category bar: the main window width less the fixed
            // panel widths and margins subtracted here.
            double areaWidth = CommViewModel.MainWidth - 60 - StyleCommon.CommControls.XamlBindingHelper.TableManageViewLeftWidth - 102 - 10;
            // Example: an area of 1000 with 6 columns gives (1000 - 6 × 4) / 6 = 162.67 per tile.
            ProductTypeItemWidth = (areaWidth - cellCount * 4) / cellCount;
            // A category page holds rows × columns tiles, while the subcategory bar is a single
            // row of columns tiles.
            productTypePageSize = rowCount * cellCount;
            productTypeLevel2PageSize = cellCount;
        }
        /// <summary>
        /// 获取类型列表信息
        /// </summary>
        private void GetLevel1TypeList()
        {
            // The All entry is built locally with only id 0 and a name, and is inserted ahead of
            // the fetched categories.
            ProductTypeList = productBusiness.GetLevel1TypeList();
            t_bi_typeDto allTypeDto = new t_bi_typeDto()
            {
                id = 0,
                name = Constants.AllPageFlag
            };
            ProductTypeList.Insert(0, allTypeDto);
            productTypeCount = ProductTypeList.Count;
            // Page one has a next tile and so has room for pageSize - 1 categories; later pages
            // also carry a previous tile and hold pageSize - 2. Example: with pageSize 12 and 25
            // entries including All, 25 - 11 = 14 remain, Ceiling(14 / 10) = 2, and adding the
            // first page gives 3 pages.
            int firstPageSize = productTypePageSize - 1;
            int otherPageSize = productTypePageSize - 2;
            double restCount = productTypeCount - firstPageSize;
            if (restCount > 0)
            {
                productTypePageCount = (int)Math.Ceiling(restCount / otherPageSize) + 1;
            }
            else
            {
                // Everything fits on the first page, so there is one page and no next tile.
                productTypePageCount = 0 + 1;
            }
            ShowProductTypePage(1);
        }
        /// <summary>
        /// 显示指定页的菜类型
        /// </summary>
        /// <param name="pageIndex">页数</param>
        private void ShowProductTypePage(int pageIndex)
        {
            // The current selection is remembered before the collection is swapped, so it can be
            // selected again if the same category appears on the new page.
            if (null != SelectProductType)
            {
                lastSelectProductType = SelectProductType;
            }
            int takeCount = 0;
            int skipCount = 0;
            // Uses the same page layout as the count. Example with pageSize 12: page 1 skips 0 and
            // takes 11; page 2 skips 11 and takes 10; page 3 skips 11 + 1 × 10 = 21 and takes 10,
            // which with 25 entries yields the last 4.
            if (pageIndex == 1)
            {
                takeCount = productTypePageSize - 1;
                skipCount = 0;
            }
            else
            {
                takeCount = productTypePageSize - 2;
                if (pageIndex > 1)
                {
                    skipCount = productTypePageSize - 1 + (((pageIndex - 2) > 0) ? ((pageIndex - 2) * (productTypePageSize - 2)) : 0);
                }
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                BindProductTypeList = ProductTypeList.Skip(skipCount).Take(takeCount).ToObservableCollection();
                if (pageIndex > 1)
                {
                    BindProductTypeList.Add(new t_bi_typeDto { typeid = Constants.UpPageFlag, name = Constants.UpPageName });
                }
                if (pageIndex < productTypePageCount)
                {
                    // The last page gets no next tile, which leaves one slot free there.
                    BindProductTypeList.Add(new t_bi_typeDto { typeid = Constants.DownPageFlag, name = Constants.DownPageName });
                }
            });
            productTypePageIndex = pageIndex;
            // Matching is by typeid, so if the remembered category is not on the new page,
            // SelectProductType is left unchanged.
            if (null != lastSelectProductType)
            {
                t_bi_typeDto lastTypeDto = BindProductTypeList.FirstOrDefault(c => c.typeid == lastSelectProductType.typeid);
                if (null != lastTypeDto)
                {
                    SelectProductType = lastTypeDto;
                }
            }
            //根据显示的类型数计算类型区域高度
            int cellCount;
            int.TryParse(CommBusiness.orderDishesParam.ProTypeShowStyleCell, out cellCount);
            int rowCount;
            int.TryParse(CommBusiness.orderDishesParam.ProTypeShowStyleRow, out rowCount);
            // The row count is the number of tiles actually shown divided by the column count,
            // rounded up. Example: 12 tiles in 6 columns gives 2 rows and a height of 53 × 2 + 3 =
            // 109; a page of 5 tiles gives 1 row and 56. With 0 columns configured, the row
            // setting is used as it is.
            if (cellCount != 0)
            {
                rowCount = BindProductTypeList.Count / cellCount + (BindProductTypeList.Count % cellCount > 0 ? 1 : 0);
            }
            ProductBigTypeHeight = 53 * rowCount + 3;
        }
        /// <summary>
        /// 条件菜类型下一页
        /// </summary>
        private void ActionProductTypePageDown()
        {
            // The page turn runs on a worker task, so the command returns before the new page is
            // shown.
            Task.Run(() =>
            {
                // The bounds check keeps the page index within 1 to productTypePageCount.
                if (productTypePageIndex > 0 && productTypePageIndex < productTypePageCount)
                {
                    int nextPageIndex = productTypePageIndex + 1;
                    ShowProductTypePage(nextPageIndex);
                }
            });
        }
        /// <summary>
        /// 条件菜类型上一页
        /// </summary>
        private void ActionProductTypePageUp()
        {
            Task.Run(() =>
            {
                if (productTypePageIndex > 1)
                {
                    int prevPageIndex = productTypePageIndex - 1;
                    ShowProductTypePage(prevPageIndex);
                }
            });
        }
        /// <summary>
        /// 选择的条件菜品类型
        /// </summary>
        private void ActionSelectedProductType()
        {
            // A null selection does nothing. A paging tile turns the page without touching the
            // subcategories or the dish list.
            if (null == SelectProductType)
                return;
            if (SelectProductType.typeid == Constants.UpPageFlag)
            {
                //上一页
                ActionProductTypePageUp();
                return;
            }
            if (SelectProductType.typeid == Constants.DownPageFlag)
            {
                //下一页
                ActionProductTypePageDown();
                return;
            }
            // A new first-level category starts with no subcategory chosen, so the dish query
            // falls back to this category.
            SelectProductTypeLevel2 = null;
            lastSelectProductTypeLevel2 = null;
            GetLevel2TypeList(SelectProductType);
            // This loads dishes for the new category at once. GetLevel2TypeList loads them again
            // after its lookup finishes and the product grid has been re-sized.
            RefreshProductList();
            lastSelectProductType = SelectProductType;
        }

        /// <summary>
        /// 获取二级类型信息
        /// </summary>
        private async void GetLevel2TypeList(t_bi_typeDto typeDto)
        {
            // This is async void, so the caller continues without waiting. The lookup and the
            // subcategory paging run on a worker task; the code after the await re-sizes the grid
            // and reloads dishes once the lookup is done.
            await Task.Run(() =>
            {
                ProductTypeLevel2List = productBusiness.GetLevel2TypeList(typeDto.typeid);
                // The bar shows only when the category has subcategories and a non-blank typeid.
                // Otherwise it collapses and any chosen subcategory is cleared, so
                // QueryProductList uses the first-level category.
                if (null != ProductTypeLevel2List && ProductTypeLevel2List.Count > 0 && !string.IsNullOrWhiteSpace(typeDto.typeid))
                {
                    //有二级类型
                    ProductTypeLevel2Visibility = Visibility.Visible;
                    // A local All entry with id 0 leads the list; QueryProductList treats id 0 as
                    // no subcategory.
                    ProductTypeLevel2List.Insert(0, new t_bi_typeDto { id = 0, name = Constants.AllProductTypePageFlag });
                    productTypeLevel2Count = ProductTypeLevel2List.Count;
                    // Uses the same paging rule as the first-level bar, with
                    // productTypeLevel2PageSize equal to the column count. Example: with 6 columns
                    // and 9 entries including All, 9 - 5 = 4 remain, Ceiling(4 / 4) = 1, so there
                    // are 2 pages.
                    int firstPageSize = productTypeLevel2PageSize - 1;
                    int otherPageSize = productTypeLevel2PageSize - 2;
                    double restCount = productTypeLevel2Count - firstPageSize;
                    if (restCount > 0)
                    {
                        productTypeLevel2PageCount = (int)Math.Ceiling(restCount / otherPageSize) + 1;
                    }
                    else
                    {
                        productTypeLevel2PageCount = 0 + 1;
                    }
                    ShowProductTypeLevel2Page(1);
                }
                else
                {
                    ProductTypeLevel2Visibility = Visibility.Collapsed;
                    SelectProductTypeLevel2 = null;
                    lastSelectProductTypeLevel2 = null;
                }
            });
            // Showing or hiding the bar changes the height left for dishes, so the product page
            // size is worked out again before the reload.
            InitProductPageSize();
            RefreshProductList();
        }

        /// <summary>
        /// 获取第二类型信息
        /// </summary>
        /// <param name="pageIndex">页数</param>
        private void ShowProductTypeLevel2Page(int pageIndex)
        {
            if (null != SelectProductTypeLevel2)
            {
                lastSelectProductTypeLevel2 = SelectProductTypeLevel2;
            }
            int takeCount = 0;
            int skipCount = 0;
            if (pageIndex == 1)
            {
                takeCount = productTypeLevel2PageSize - 1;
                skipCount = 0;
            }
            else
            {
                takeCount = productTypeLevel2PageSize - 2;
                if (pageIndex > 1)
                {
                    skipCount = productTypeLevel2PageSize - 1 + (((pageIndex - 2) > 0) ? ((pageIndex - 2) * (productTypeLevel2PageSize - 2)) : 0);
                }
            }
            // Bound collections are replaced on the UI thread, because this method is reached from
            // worker tasks.
            Application.Current.Dispatcher.Invoke(() =>
            {
                BindProductTypeLevel2List = ProductTypeLevel2List.Skip(skipCount).Take(takeCount).ToObservableCollection();
                if (pageIndex > 1)
                {
                    BindProductTypeLevel2List.Add(new t_bi_typeDto { typeid = Constants.UpPageFlag, name = Constants.UpPageName });
                }
                if (pageIndex < productTypeLevel2PageCount)
                {
                    BindProductTypeLevel2List.Add(new t_bi_typeDto { typeid = Constants.DownPageFlag, name = Constants.DownPageName });
                }
                // Page one selects its first tile, the All entry, so a newly opened bar starts
                // with no subcategory filter.
                if (pageIndex == 1 && BindProductTypeLevel2List.Count > 0)
                {
                    SelectProductTypeLevel2 = BindProductTypeLevel2List[0];
                }
            });
            productTypeLevel2PageIndex = pageIndex;
            // On later pages, the last real subcategory is selected again if it is shown there.
            if (null != lastSelectProductTypeLevel2)
            {
                t_bi_typeDto lastTypeDto = BindProductTypeLevel2List.FirstOrDefault(c => c.typeid == lastSelectProductTypeLevel2.typeid);
                if (null != lastTypeDto)
                {
                    SelectProductTypeLevel2 = lastTypeDto;
                }
            }
        }

        /// <summary>
        /// 条件菜类型下一页
        /// </summary>
        private void ActionProductTypeLevel2PageDown()
        {
            Task.Run(() =>
            {
                // The same bounds rule as the first-level bar keeps the index within 1 to
                // productTypeLevel2PageCount.
                if (productTypeLevel2PageIndex > 0 && productTypeLevel2PageIndex < productTypeLevel2PageCount)
                {
                    int nextPageIndex = productTypeLevel2PageIndex + 1;
                    ShowProductTypeLevel2Page(nextPageIndex);
                }
            });
        }
        /// <summary>
        /// 条件菜类型上一页
        /// </summary>
        private void ActionProductTypeLevel2PageUp()
        {
            Task.Run(() =>
            {
                if (productTypeLevel2PageIndex > 1)
                {
                    int prevPageIndex = productTypeLevel2PageIndex - 1;
                    ShowProductTypeLevel2Page(prevPageIndex);
                }
            });
        }

        /// <summary>
        /// 选择的条件菜品类型
        /// </summary>
        private void ActionSelectedProductTypeLevel2()
        {
            if (null == SelectProductTypeLevel2)
                return;
            if (SelectProductTypeLevel2.typeid == Constants.UpPageFlag)
            {
                //上一页
                ActionProductTypeLevel2PageUp();
                return;
            }
            if (SelectProductTypeLevel2.typeid == Constants.DownPageFlag)
            {
                //下一页
                ActionProductTypeLevel2PageDown();
                return;
            }
            // Only a tap on a real subcategory reloads dishes, starting from page one.
            RefreshProductList();
            lastSelectProductTypeLevel2 = SelectProductTypeLevel2;
        }

        /// <summary>
        /// 初始化菜品项显示
        /// </summary>
        public void InitProductPageSize()
        {
            //行
            int rowCount = 0;
            // A blank or unreadable setting leaves the row or column count at 0.
            if (!string.IsNullOrWhiteSpace(CommBusiness.orderDishesParam.ProShowStyleClo))
            {
                int.TryParse(CommBusiness.orderDishesParam.ProShowStyleClo, out rowCount);
            }
            //列
            int cellCount = 0;
            if (!string.IsNullOrWhiteSpace(CommBusiness.orderDishesParam.ProShowStyleCell))
            {
                int.TryParse(CommBusiness.orderDishesParam.ProShowStyleCell, out cellCount);
            }
            // Uses the primary screen size, not CommViewModel.MainWidth as the category bar does.
            double screenxWidth = SystemParameters.PrimaryScreenWidth;
            double screenyWidth = SystemParameters.PrimaryScreenHeight;
            double areaWidth = screenxWidth - 60 - StyleCommon.CommControls.XamlBindingHelper.TableManageViewLeftWidth - 102;
            // This is the height left after the header, the category bar and the bottom strip.
            // Quick-service mode (FastFoodFlag 1) takes 66 more, and a visible subcategory bar
            // takes 50 more.
            double areaHeight = screenyWidth - 47 - ProductBigTypeHeight - 70;
            if (FastFoodFlag == 1)
            {
                areaHeight = areaHeight - 66;
            }
            if (ProductTypeLevel2Visibility == Visibility.Visible)
            {
                areaHeight = areaHeight - 50;
            }
            // Example: an area width of 1000 with 4 columns gives (1000 - 36 - 10) / 4 = 238.5 per
            // dish tile. The page size is rows × columns, so 4 × 4 shows 16 dishes per page.
            StyleCommon.CommControls.XamlBindingHelper.ProductListItemWidth = (areaWidth - cellCount * 9 - 10) / cellCount;
            StyleCommon.CommControls.XamlBindingHelper.ProductListItemHeight = (areaHeight - rowCount * 9 - 20) / rowCount;
            productPageSize = rowCount * cellCount;
        }
        #region 产品列表

        /// <summary>
        /// 刷新产品数据
        /// </summary>
        public void RefreshProductList()
        {
            LoadProductPage(1);
        }

        private void LoadProductPage(int pageIndex)
        {
            // The page index must be set before the query, which reads it on its worker task.
            productPageIndex = pageIndex;
            QueryProductList();
        }

        /// <summary>
        /// 后台查询产品列表
        /// </summary>
        private void QueryProductList()
        {
            // The query runs on a worker task, and the caller does not wait for it.
            Task.Run(() =>
            {
                t_bi_typeDto queryTypeDto = SelectProductType;
                // A subcategory overrides the first-level category only when its id is above 0.
                // The All subcategory (id 0) and having no subcategory both query the first-level
                // category.
                if (null != SelectProductTypeLevel2 && SelectProductTypeLevel2.id > 0)
                {
                    queryTypeDto = SelectProductTypeLevel2;
                }
                int skipIndex = 0;
                int takeCont = 0;
                // skipIndex and takeCont are passed as 0; the page is chosen by productPageSize
                // and productPageIndex.
                BusinessResult result = productBusiness.GetBindProductList(queryTypeDto, InputCode, productPageSize, productPageIndex, skipIndex, takeCont);
                if (result.Success)
                {
                    if (null == result.ArrayData)
                    {
                        return;
                    }
                    // ArrayData holds the total count at index 0, the page count at index 1 and
                    // the dish list at index 2. The totals are read only for page one and kept for
                    // later pages, and a null entry counts as 0.
                    if (productPageIndex == 1)
                    {
                        productTotalCount = 0;
                        if (result.ArrayData[0] != null)
                        {
                            productTotalCount = Convert.ToInt32(result.ArrayData[0]);
                        }
                        productPageCount = 0;
                        if (result.ArrayData[1] != null)
                        {
                            productPageCount = Convert.ToInt32(result.ArrayData[1]);
                        }
                    }
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // The grid is cleared first, so a null list at index 2 leaves it empty.
                        BindProductList.Clear();
                        if (result.ArrayData[2] != null)
                        {
                            BindProductList = ((List<t_bi_productDto>)result.ArrayData[2]).ToObservableCollection();
                        }
                    });
                    // lastSelectProduct is set by ActionSelectedProduct whenever a dish is tapped.
                    if (null != lastSelectProduct)
                    {
                        t_bi_productDto lastProductDto = BindProductList.FirstOrDefault(c => c.productid == lastSelectProduct.productid);
                        if (null != lastProductDto)
                        {
                            SelectProduct = lastProductDto;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// 产品列表上一页
        /// </summary>
        private void ActionProductPageUp()
        {
            // Pages stay between 1 and productPageCount.
            if (productPageIndex > 1)
            {
                LoadProductPage(productPageIndex - 1);
            }
        }

        /// <summary>
        /// 产品列表下一页
        /// </summary>
        private void ActionProductPageDown()
        {
            // With a page count of 0, for example when no dishes match, the next button does
            // nothing.
            if (productPageIndex > 0 && productPageIndex < productPageCount)
            {
                LoadProductPage(productPageIndex + 1);
            }
        }
        /// <summary>
        /// 选择产品
        /// </summary>
        private void ActionSelectedProduct()
        {
            // The tapped dish is kept so that a later reload of the page can select it again.
            lastSelectProduct = SelectProduct;
            //点菜方法
            ProductCommand(SelectProduct);
        }

        #endregion


        #region DetailList

        /// <summary>
        /// 选择到新点菜
        /// </summary>
        private void ActionDetailSwitchToNewChecked()
        {
            //菜品界面初始化默认选中新点菜
            DetailOrderCheckedFlag = 0;
            // Shows every line, new and saved. It then calls _actDetailShowLastPage, if the view
            // has set it, to scroll the list to its last page.
            BindDetailList = DravaTro.ViewModelHelper.BaseHelper.ToObservableCollection<t_sale_detail_tmpDto>(DetailList);
            if (null != _actDetailShowLastPage)
            {
                _actDetailShowLastPage();
            }
        }
        /// <summary>
        /// 选择到旧点菜
        /// </summary>
        private void ActionDetailSwitchToOldChecked()
        {
            DetailOrderCheckedFlag = 1;
            // Shows only saved lines, those with id above 0.
            BindDetailList = DetailList.FindAll(c => c.id > 0).ToObservableCollection();
        }

        #endregion


        #region 菜品操作,下单事件

        /// <summary>
        /// 产品点击方法
        /// </summary>
        /// <param name="productDto"></param>
        public void ProductCommand(t_bi_productDto productDto)
        {
            // The search text and the previous payment summary are cleared as soon as a new dish
            // is picked.
            InputCode = "";
            SettleAmtInfo = null;
            Log4NetService.NotesToFile("开始加入" + productDto.name + "菜品");
            // tableid is taken only when CurrentTable is actually a t_table_infoDto; otherwise it
            // is set to null.
            productDto.tableid = (CurrentTable as t_table_infoDto)?.tableid;
            //加入新菜
            t_sale_detail_tmpDto __detailTmpDto = saleDetailTmpBusiness.NewSaleDetailTmpDto(productDto);
            // The warning check runs for a quantity of 1. If it fails, the dish is not added.
            BusinessResult warnResult = PosManageHelper.CheckProductWarn(__detailTmpDto, 1M, true);
            if (!warnResult.Success)
            {
                return;
            }
            AddProductDetail(__detailTmpDto);
        }

        private void AddProductDetail(t_sale_detail_tmpDto detailDto)
        {
            //菜品配置信息
            int cookCount = productBusiness.QueryProductCookCount(detailDto.productid);//查询做法
            // Dishes with cooking options or sizes open the options dialog first. Cancelling it
            // abandons the add before anything reaches DetailList.
            int specCount = productBusiness.QueryProductSpecCount(detailDto.productid);//查询规格
            if (cookCount > 0 || specCount > 0)
            {
                if (UnitCookAdd(detailDto, 0) < 0)
                {
                    return;
                }
            }
            List<t_bi_comb_setDto> combDetailList = new List<t_bi_comb_setDto>();
            // A set meal needs its contents chosen; cancelling that dialog also abandons the add.
            if (detailDto.combflag == YesOrNoFlag.Yes)
            {
                //套餐菜，选择套餐明细
                //选择套餐内容
                PosCombSelectView combSelectView = new PosCombSelectView(detailDto);
                if (combSelectView.ShowDialog(OwnerWindow) == false)
                {
                    return;
                }
                PosCombSelectViewModel combSelectViewModel = (PosCombSelectViewModel)combSelectView.DataContext;
                combDetailList.AddRange(combSelectViewModel.ReturnCombDetailList);
            }
            //价格重算,价格
            decimal totalAmt = CurrentTable.tmp.amt + detailDto.rramt;
            // The price lookup gets the current member and the running bill amount plus this
            // line's rramt.
            saleDetailTmpBusiness.ReloadPrice(detailDto, Member, totalAmt, false);
            //计算菜品总价格
            CalcDetail(detailDto);
            //加入删除集合
            DetailListAdd(detailDto);
            // Set contents are added only after their parent has joined DetailList. The master
            // total and the grid refresh come last, so they see every new line.
            if (detailDto.combflag == YesOrNoFlag.Yes && combDetailList.Count > 0)
            {
                AddCombDetail(detailDto, combDetailList);
            }
            //计算主表总价格
            CalcMasterTotal();
            //刷新菜品列表
            ActionDetailSwitchToNewChecked();
        }


        /// <summary>
        /// 菜品加入到菜品列表
        /// </summary>
        public void DetailListAdd(t_sale_detail_tmpDto detailDto)
        {
            // Every addition to the order goes through this call, which receives the master record
            // and DetailList along with the new line.
            saleDetailTmpBusiness.DetailListAdd(CurrentTable.tmp, DetailList, detailDto);
        }
        /// <summary>
        /// 加入套餐菜品信息
        /// </summary>
        public void AddCombDetail(t_sale_detail_tmpDto detailDto, List<t_bi_comb_setDto> combDetailList)
        {
            // Each chosen set item becomes its own line. combid holds the parent's onlyid, which
            // RemoveDetail, RefundCombDetail and ActionDetailSelectComb use to find it. rrprice is
            // set to 0, and qty comes from the quantity chosen in the dialog.
            foreach (t_bi_comb_setDto combDetailDto in combDetailList)
            {
                t_sale_detail_tmpDto t_sale_detail_tmpDtoSL = saleDetailTmpBusiness.NewSaleDetailTmpDto(combDetailDto);
                t_sale_detail_tmpDtoSL.combflag = YesOrNoFlag.No;
                t_sale_detail_tmpDtoSL.combid = detailDto.onlyid;
                t_sale_detail_tmpDtoSL.combproductid = detailDto.productid;
                t_sale_detail_tmpDtoSL.combgroupid = combDetailDto.groupid;
                t_sale_detail_tmpDtoSL.rrprice = 0;
                t_sale_detail_tmpDtoSL.qty = combDetailDto.inputqty;//套餐类的明细保持和主菜品一致
                DetailListAdd(t_sale_detail_tmpDtoSL);
            }
        }
        /// <summary>
        /// 计算主表总价格
        /// </summary>
        public void CalcMasterTotal()
        {
            // Recomputes the master from the whole DetailList; it is called after every change to
            // the lines.
            saleMasterTmpBusiness.MasterCalc(CurrentTable, DetailList, false);
        }

        /// <summary>
        /// 返回上一步
        /// </summary>
        public void ActionTablePosGoBack()
        {
            Log4NetService.NotesToFile("切换到选择餐台界面");
            // Goes back through the callback given to the constructor.
            goBackAction();
        }

        /// <summary>
        /// 数量+1
        /// </summary>
        public void ActionDetailNumAdd()
        {
            if (null == CurrentDetail)
            {
                return;
            }
            // CheckEditQty decides whether this line's quantity may be changed; a negative result
            // stops the edit.
            if (PosManageHelper.CheckEditQty(CurrentDetail) < 0)
            {
                return;
            }
            //方向
            int direction = CurrentDetail.qty >= 0 ? 1 : -1;
            // The sign is kept, so refund lines with a negative qty grow in size as well. Example:
            // qty -2 gives direction -1 and a new qty of -3, while qty 2 gives 3.
            decimal newQty = Math.Abs(CurrentDetail.qty) + 1;
            EditQty(CurrentDetail, newQty * direction);
        }
        /// <summary>
        /// 数量-1
        /// </summary>
        private void ActionDetailNumDec()
        {
            if (null == CurrentDetail)
            {
                return;
            }
            if (PosManageHelper.CheckEditQty(CurrentDetail) < 0)
            {
                return;
            }
            //方向
            int direction = CurrentDetail.qty >= 0 ? 1 : -1;
            // Reaching zero removes the line through the normal delete path, with its checks,
            // instead of leaving a line with zero quantity. Example: qty 1 or -1 goes to
            // ActionDetailDelete, while qty -3 becomes -2.
            decimal newQty = Math.Abs(CurrentDetail.qty) - 1;
            if (newQty == 0)
            {
                ActionDetailDelete();
                return;
            }
            EditQty(CurrentDetail, newQty * direction);
        }
        /// <summary>
        /// 数量编辑
        /// </summary>
        private void ActionDetailNumEdit()
        {
            if (CurrentDetail == null)
            {
                return;
            }
            if (PosManageHelper.CheckEditQty(CurrentDetail) < 0)
            {
                return;
            }
            //弹出数量输入界面
            PosEditQtyView editQtyView = new PosEditQtyView(CurrentDetail);
            // Only a confirmed dialog changes the quantity, and the new value is taken as entered.
            if (editQtyView.ShowDialog(OwnerWindow) == true)
            {
                PosEditQtyViewModel editQtyViewModel = (PosEditQtyViewModel)editQtyView.DataContext;
                EditQty(CurrentDetail, editQtyViewModel.Qty);
            }
        }

        /// <summary>
        /// 编辑菜品数量
        /// </summary>
        /// <param name="detailDto"></param>
        /// <param name="qty"></param>
        public void EditQty(t_sale_detail_tmpDto detailDto, decimal qty)
        {
            // Writing qty alone is not enough; CalcDetail recomputes both the line and the master.
            detailDto.qty = qty;
            CalcDetail(detailDto);
        }
        /// <summary>
        /// 菜品辅料
        /// </summary>
        private void ActionDetailUnitMemo()
        {
            if (null == CurrentDetail)
            {
                return;
            }
            // Opens the options dialog with openType 1, whereas AddProductDetail passes 0. The
            // return value is ignored here.
            UnitCookAdd(CurrentDetail, 1);
        }

        /// <summary>
        /// 菜品加入做法
        /// </summary>
        /// <param name="detailDto"></param>
        /// <param name="openType"></param>
        private int UnitCookAdd(t_sale_detail_tmpDto detailDto, int openType = 0)
        {
            // Returns -1 when the dialog is cancelled and 1 otherwise. AddProductDetail uses -1 to
            // abandon a new dish.
            PosUnitCookView unitCookView = new PosUnitCookView(detailDto, openType);
            if (unitCookView.ShowDialog(OwnerWindow) == false)
            {
                return -1;
            }
            PosUnitCookViewModel unitCookViewModel = (PosUnitCookViewModel)unitCookView.DataContext;
            // A chosen size replaces the line's size and sets both sellprice and rrprice to the
            // size price, then the line is recomputed.
            if (null != unitCookViewModel.SelectProductSpec)
            {
                detailDto.specid = unitCookViewModel.SelectProductSpec.specid;
                detailDto.specname = unitCookViewModel.SelectProductSpec.specname;
                detailDto.sellprice = unitCookViewModel.SelectProductSpec.sellprice;
                detailDto.rrprice = unitCookViewModel.SelectProductSpec.sellprice;
                CalcDetail(detailDto);
            }
            //加料配置信息
            switch (unitCookViewModel.CookApplyType)
            {
                // CookApplyType selects where the chosen options go: 1 goes to this line, 2 to
                // every new line, and 3 calls AddAllNewAndOldProductCook. Any other value applies
                // no options.
                case 1:
                    //此菜品
                    BindDetailCook(detailDto, unitCookViewModel.ReturnCookList);
                    break;
                case 2:
                    //所有新菜
                    AddAllNewProductCook(unitCookViewModel.ReturnCookList);
                    break;
                case 3:
                    //所有菜(包括已点菜)
                    AddAllNewAndOldProductCook();
                    break;
            }
            return 1;
        }

        /// <summary>
        /// 绑定单条菜品
        /// </summary>
        /// <param name="detailDto"></param>
        /// <param name="cookList">菜品做法</param>
        private void BindDetailCook(t_sale_detail_tmpDto detailDto, List<t_product_cookDto> cookList)
        {
            // The line's options are replaced, not merged: an existing list is cleared first. This
            // also drops a package fee, which DetailPackage keeps in the same list.
            if (detailDto.cooklist == null)
            {
                detailDto.cooklist = new List<t_sale_cook_tmpDto>();
            }
            else
            {
                detailDto.cooklist.Clear();
            }
            //添加加料
            foreach (t_product_cookDto cookDto in cookList)
            {
                //添加菜品加料
                t_sale_cook_tmpDto t_Sale_Cook_TmpDtoSL = saleDetailTmpBusiness.NewSaleCookTmpDto(cookDto);
                // Each option row carries the line's saleid and onlyid.
                t_Sale_Cook_TmpDtoSL.saleid = detailDto.saleid;
                t_Sale_Cook_TmpDtoSL.onlyid = detailDto.onlyid;
                detailDto.cooklist.Add(t_Sale_Cook_TmpDtoSL);
            }
            CalcDetail(detailDto);
            // cooktext is rebuilt from the final list once all options have been added.
            detailDto.cooktext = saleDetailTmpBusiness.GetCookDesc(detailDto.cooklist);
            CalcMasterTotal();
        }

        /// <summary>
        /// 给所有的新加入的菜品辅料信息
        /// </summary>
        /// <param name="cookList"></param>
        private void AddAllNewProductCook(List<t_product_cookDto> cookList)
        {
            //给所有的新菜品加料 去除已下单的菜品
            foreach (t_sale_detail_tmpDto detailDto in DetailList)
            {
                // Only unsaved lines (id 0) get the options.
                if (detailDto.id == 0)
                {
                    BindDetailCook(detailDto, cookList);
                }
            }
        }
        /// <summary>
        /// 所有菜（包括已点菜）加入辅料
        /// </summary>
        private void AddAllNewAndOldProductCook()
        {
            List<t_product_cookDto> cookList = new List<t_product_cookDto>();
            //给所有的菜品加料
            foreach (t_sale_detail_tmpDto detailDto in DetailList)
            {
                if (detailDto.id == 0)
                {
                    BindDetailCook(detailDto, cookList);
                }
            }
        }


        /// <summary>
        /// 菜品包装
        /// </summary>
        private void ActionDetailPackage()
        {
            if (null == CurrentDetail)
            {
                return;
            }
            // CheckDetailPackage decides whether this line may be packaged; a negative result
            // stops here.
            if (PosManageHelper.CheckDetailPackage(CurrentDetail) < 0)
            {
                return;
            }
            PosDetailPackageView packageView = new PosDetailPackageView(CurrentDetail);
            // Unlike most dialogs in this class, this one is shown without an owner window.
            if (packageView.ShowDialog() == false)
            {
                return;
            }
            PosDetailPackageViewModel packageViewModel = (PosDetailPackageViewModel)packageView.DataContext;
            // ReturnType 1 sets the fee to the entered price and 2 removes it; any other value
            // does nothing.
            switch (packageViewModel.ReturnType)
            {
                case 1:
                    //设置包装
                    DetailPackage(CurrentDetail, packageViewModel.Price);
                    break;
                case 2:
                    //取消包装
                    CancelPackage(CurrentDetail);
                    break;
            }
        }
        /// <summary>
        /// 菜品加入包装
        /// </summary>
        /// <param name="detailTmpDto"></param>
        /// <param name="packageAmt"></param>
        public void DetailPackage(t_sale_detail_tmpDto detailTmpDto, decimal packageAmt)
        {
            // The package fee is kept as an option row with code PackageCookCode, qty 1 and ptype
            // 1, so it travels in cooklist and appears in cooktext.
            t_sale_cook_tmpDto packageCook = null;
            if (null != detailTmpDto.cooklist && detailTmpDto.cooklist.Count > 0)
            {
                packageCook = detailTmpDto.cooklist.FirstOrDefault(c => !string.IsNullOrWhiteSpace(c.code) && c.code.Equals(Constants.PackageCookCode));
            }
            // At most one package row is kept; an existing row only gets the new price.
            if (null == packageCook)
            {
                packageCook = new t_sale_cook_tmpDto();
                packageCook.code = Constants.PackageCookCode;
                packageCook.name = "包装费";
                packageCook.qty = 1;
                packageCook.ptype = 1;
                packageCook.price = packageAmt;
                packageCook.saleid = detailTmpDto.saleid;
                packageCook.onlyid = detailTmpDto.onlyid;
                if (null == detailTmpDto.cooklist)
                {
                    detailTmpDto.cooklist = new List<t_sale_cook_tmpDto>();
                }
                detailTmpDto.cooklist.Add(packageCook);
            }
            else
            {
                packageCook.price = packageAmt;
            }
            detailTmpDto.cooktext = saleDetailTmpBusiness.GetCookDesc(detailTmpDto.cooklist);
            CalcDetail(detailTmpDto);//计算菜品总价格
            CalcMasterTotal();
            Log4NetService.NotesToFile(string.Format("设置菜品：{0}的包装费，包装费金额为：{1}", detailTmpDto.productname, packageAmt));
        }
        /// <summary>
        /// 取消菜品包装
        /// </summary>
        /// <param name="detailTmpDto"></param>
        public void CancelPackage(t_sale_detail_tmpDto detailTmpDto)
        {
            // A line with no options, or with no package row, is left unchanged.
            if (null == detailTmpDto.cooklist || detailTmpDto.cooklist.Count <= 0)
            {
                return;
            }
            t_sale_cook_tmpDto packageCook = detailTmpDto.cooklist.FirstOrDefault(c => c.code.Equals(Constants.PackageCookCode));
            if (null == packageCook)
            {
                return;
            }
            detailTmpDto.cooklist.Remove(packageCook);
            detailTmpDto.cooktext = saleDetailTmpBusiness.GetCookDesc(detailTmpDto.cooklist);
            CalcDetail(detailTmpDto);//计算菜品总价格
            CalcMasterTotal();
            Log4NetService.NotesToFile("取消菜品" + detailTmpDto.productname + "的包装费");
        }


        /// <summary>
        /// 菜品删除
        /// </summary>
        private void ActionDetailDelete()
        {
            if (null == CurrentDetail)
            {
                return;
            }
            // CheckDetailDelete may refuse the delete.
            if (PosManageHelper.CheckDetailDelete(CurrentDetail) < 0)
            {
                return;
            }
            // Removing a set parent also removes its contents. The master total and the grid are
            // then refreshed.
            RemoveDetail(CurrentDetail);
            CalcMasterTotal();
            ActionDetailSwitchToNewChecked();
        }


        private void RemoveDetail(t_sale_detail_tmpDto detailDto)
        {
            // onlyid is read before removal, because set contents are found by a combid equal to
            // it.
            string onlyid = detailDto.onlyid;
            Log4NetService.NotesToFile(string.Format("删除菜品:{0},数量:{1},折扣前价格:{2},折扣后价格:{3}", detailDto.productname, detailDto.qty, detailDto.rrprice, detailDto.rramt));
            DetailList.Remove(detailDto);
            //判断是否为套餐明细，如果是，则搜索掉相关的套餐内容
            if (detailDto.combflag == YesOrNoFlag.Yes)
            {
                //解除套餐时，需要剔除套餐明细
                for (int i = DetailList.Count - 1; i >= 0; i--)
                {
                    // The loop walks backward, so removing an entry does not shift the ones still
                    // to be checked.
                    if (!string.IsNullOrWhiteSpace(DetailList[i].combid))
                    {
                        if (DetailList[i].combid.Equals(onlyid))
                        {
                            Log4NetService.NotesToFile(string.Format("删除菜品:{0},数量:{1},折扣前价格:{2},折扣后价格:{3}", DetailList[i].productname, DetailList[i].qty, detailDto.rrprice, detailDto.rramt));
                            DetailList.Remove(DetailList[i]);
                        }
                    }
                }
            }
        }


        #region 菜价处理

        /// <summary>
        /// 菜品折扣
        /// </summary>
        private void ActionDetailDiscount()
        {
            if (null == CurrentDetail)
            {
                return;
            }
            // For a saved line, DetailEditCheck refuses while unsaved lines exist.
            if (DetailEditCheck(CurrentDetail) < 0)
            {
                return;
            }
            if (PosManageHelper.CheckDetailDiscount(CurrentDetail) < 0)
            {
                return;
            }
            PosDiscountView discountView = new PosDiscountView(CurrentDetail, false);
            if (discountView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            PosDiscountViewModel discountViewModel = (PosDiscountViewModel)discountView.DataContext;
            // An unchanged discount returns without recalculation, log entry or save.
            if (CurrentDetail.discount == discountViewModel.Discount)
            {
                return;
            }
            // DetailDiscount applies the rate and the reason to the line; only the master total is
            // recomputed here.
            saleDetailTmpBusiness.DetailDiscount(CurrentDetail, discountViewModel.Discount, discountViewModel.Reason);
            CalcMasterTotal();
            Log4NetService.NotesToFile(string.Format("设置菜品:{0}折扣：折扣为{1}折,折扣后价格:{2}", CurrentDetail.productname, discountViewModel.Discount, CurrentDetail.rramt));
            // Saved lines are written back at once, while new lines stay in memory.
            if (CurrentDetail.id > 0)
            {
                SaveOrder();
            }
        }
        /// <summary>
        /// 修改价格
        /// </summary>
        private void ActionDetailPrice()
        {
            if (null == CurrentDetail)
            {
                return;
            }
            if (DetailEditCheck(CurrentDetail) < 0)
            {
                return;
            }
            if (PosManageHelper.CheckDetailChangePrice(CurrentDetail) < 0)
            {
                return;
            }
            // The old price is kept only for the log entry.
            decimal old = CurrentDetail.rrprice;
            PosEditPriceView editPriceView = new PosEditPriceView(CurrentDetail);
            if (editPriceView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            PosEditPriceViewModel editPriceViewModel = (PosEditPriceViewModel)editPriceView.DataContext;
            CurrentDetail.rrprice = editPriceViewModel.Price;
            // sellprice takes the new price only when it was 0; otherwise it keeps its value and
            // only rrprice changes.
            if (CurrentDetail.sellprice == 0)
            {
                CurrentDetail.sellprice = editPriceViewModel.Price;
            }
            CalcDetail(CurrentDetail);
            Log4NetService.NotesToFile("菜品" + CurrentDetail.productname + "的菜价由" + old.ToString() + "改为" + editPriceViewModel.Price.ToString());
            if (CurrentDetail.id > 0)
            {
                SaveOrder();
            }
        }
        /// <summary>
        /// 赠送菜品
        /// </summary>
        private void ActionDetailPresent()
        {
            if (null == CurrentDetail)
            {
                return;
            }
            if (DetailEditCheck(CurrentDetail) < 0)
            {
                return;
            }
            if (PosManageHelper.CheckDetailPresent(CurrentDetail) < 0)
            {
                return;
            }
            // presentprice also holds the gift state, where 0 means not gifted. Gifting moves
            // rrprice into presentprice and sets rrprice to 0, and undoing moves it back. Example:
            // rrprice 28 becomes presentprice 28 with rrprice 0, and undo restores rrprice 28 and
            // clears presentprice.
            if (CurrentDetail.presentprice == 0)
            {
                // Gifting needs a reason from the dialog; cancelling leaves the line as it was.
                PosDetailPersentView persentView = new PosDetailPersentView(CurrentDetail);
                if (persentView.ShowDialog() == false)
                {
                    return;
                }
                PosDetailPersentViewModel persentViewModel = (PosDetailPersentViewModel)persentView.DataContext;
                string _presentflagReason = persentViewModel.Reason;
                CurrentDetail.presentprice = CurrentDetail.rrprice;
                // A negative qty marks a refund line, so it gets the TuiZeng flag instead of Yes.
                if (CurrentDetail.qty < 0)
                {
                    //退菜赠送
                    CurrentDetail.presentflag = YesOrNoFlag.TuiZeng;
                }
                else
                {
                    //正常赠送
                    CurrentDetail.presentflag = YesOrNoFlag.Yes;
                }
                CurrentDetail.rrprice = 0;
                Log4NetService.NotesToFile("赠送菜品编码：" + CurrentDetail.productcode + ";名称：" + CurrentDetail.productname + ";赠送菜品数量：" + CurrentDetail.qty);
            }
            else
            {
                // On undo, a refund line keeps TuiZeng while other lines have presentflag cleared
                // to 0.
                if (CurrentDetail.qty < 0)
                {
                    //退菜赠送
                    CurrentDetail.presentflag = YesOrNoFlag.TuiZeng;
                }
                else
                {
                    CurrentDetail.presentflag = 0;
                }
                CurrentDetail.rrprice = CurrentDetail.presentprice;
                CurrentDetail.presentprice = 0;
                Log4NetService.NotesToFile("撤消赠送菜品编码：" + CurrentDetail.productcode + ";名称：" + CurrentDetail.productname + ";数量：" + CurrentDetail.qty);
            }
            // The labels are refreshed here directly, because CurrentDetail itself has not changed
            // and its setter does not run.
            RefreshButtonContent();
            CalcDetail(CurrentDetail);
            if (CurrentDetail.id > 0)
            {
                SaveOrder();
            }
        }

        /// <summary>
        /// 编辑菜品后计算菜品及主表价格
        /// </summary>
        /// <param name="_detailDto"></param>
        public void CalcDetail(t_sale_detail_tmpDto _detailDto)
        {
            // Every line change ends here, so the line total and the master total are recomputed
            // together.
            saleDetailTmpBusiness.DetailCalc(_detailDto);
            CalcMasterTotal();
        }
        #endregion



        /// <summary>
        /// 挂单
        /// </summary>
        private void ActionDetailHang()
        {
            if (null == CurrentDetail)
            {
                return;
            }
            // Holding applies only to new lines with a qty of 0 or more; saved lines and refund
            // lines are ignored without a message.
            if (CurrentDetail.id != 0)
            {
                return;
            }
            if (CurrentDetail.qty < 0)
            {
                return;
            }
            // Each press toggles hangflag between set and 0. Nothing is saved here; the flag goes
            // out with the next save.
            if (CurrentDetail.hangflag == YesOrNoFlag.Yes)
            {
                CurrentDetail.hangflag = 0;
                Log4NetService.NotesToFile("取消挂单，菜品编码：" + CurrentDetail.productcode + ";名称：" + CurrentDetail.productname + ";数量：" + CurrentDetail.qty);
            }
            else
            {
                CurrentDetail.hangflag = 1;
                Log4NetService.NotesToFile("设置挂单，菜品编码：" + CurrentDetail.productcode + ";名称：" + CurrentDetail.productname + ";数量：" + CurrentDetail.qty);
            }
            RefreshButtonContent();
        }
        /// <summary>
        /// 叫起
        /// </summary>
        private void ActionDetailCall()
        {
            if (null == CurrentDetail)
            {
                return;
            }
            // Calling up is only for saved lines that are held. A new line is ignored, and a saved
            // line that is not held gets a message.
            if (CurrentDetail.id == 0)
            {
                return;
            }
            if (DetailEditCheck(CurrentDetail) < 0)
            {
                return;
            }
            if (CurrentDetail.hangflag != YesOrNoFlag.Yes)
            {
                CMessageBox.Show("挂单菜品才允许叫起菜");
                return;
            }
            // Toggles callflag; setting it also writes 99 to hascallflag, which undo leaves
            // unchanged.
            if (CurrentDetail.callflag == YesOrNoFlag.Yes)
            {
                CurrentDetail.callflag = 0;
                Log4NetService.NotesToFile("撤消叫起菜，菜品编码：" + CurrentDetail.productcode + ";名称：" + CurrentDetail.productname + ";数量：" + CurrentDetail.qty);
            }
            else
            {
                CurrentDetail.callflag = YesOrNoFlag.Yes;
                CurrentDetail.hascallflag = 99;
                Log4NetService.NotesToFile("设置叫起菜，菜品编码：" + CurrentDetail.productcode + ";名称：" + CurrentDetail.productname + ";数量：" + CurrentDetail.qty);
            }
            RefreshButtonContent();
            // The change is saved at once.
            if (CurrentDetail.id > 0)
            {
                SaveOrder();
            }
        }
        /// <summary>
        /// 催菜
        /// </summary>
        private void ActionDetailHurry()
        {
            if (null == CurrentDetail)
            {
                return;
            }
            if (DetailEditCheck(CurrentDetail) < 0)
            {
                return;
            }
            // Urging is for saved lines only. It toggles urgeflag, writes 99 to hasurgeflag when
            // setting it, and then saves.
            if (CurrentDetail.id == 0)
            {
                return;
            }
            if (CurrentDetail.urgeflag == YesOrNoFlag.Yes)
            {
                CurrentDetail.urgeflag = 0;
                Log4NetService.NotesToFile("撤消催菜，菜品编码：" + CurrentDetail.productcode + ";名称：" + CurrentDetail.productname + ";数量：" + CurrentDetail.qty);
            }
            else
            {
                CurrentDetail.urgeflag = YesOrNoFlag.Yes;
                CurrentDetail.hasurgeflag = 99;
                Log4NetService.NotesToFile("设置催菜，菜品编码：" + CurrentDetail.productcode + ";名称：" + CurrentDetail.productname + ";数量：" + CurrentDetail.qty);
            }
            RefreshButtonContent();
            if (CurrentDetail.id > 0)
            {
                SaveOrder();
            }
        }

        /// <summary>
        /// 根据菜品执行情况刷新显示
        /// </summary>
        public void RefreshButtonContent()
        {
            // Each label reads as the undo action while the selected line carries that state. With
            // no line selected, all four fall back to their combined texts.
            if (null != CurrentDetail && CurrentDetail.presentprice != 0)
            {
                PresentButtonContent = "撤赠";
            }
            else
            {
                PresentButtonContent = "赠或撤赠";
            }
            if (null != CurrentDetail && (CurrentDetail.hangflag == YesOrNoFlag.Yes))
            {
                HangButtonContent = "叫起";
            }
            else
            {
                HangButtonContent = "挂单或叫起";
            }
            if (null != CurrentDetail && CurrentDetail.callflag == YesOrNoFlag.Yes)
            {
                CallButtonContent = "撤叫";
            }
            else
            {
                CallButtonContent = "叫起或撤叫";
            }
            if (null != CurrentDetail && CurrentDetail.urgeflag == YesOrNoFlag.Yes)
            {
                UrgeButtonContent = "撤催";
            }
            else
            {
                UrgeButtonContent = "催菜或撤催";
            }
        }
        /// <summary>
        /// 下单按钮触发事件
        /// </summary>
        private void ActionOrder()
        {
            // Placing the order saves nothing here. With at least one line, it calls the caller's
            // success callback and then goes back, leaving the data and the save to the caller.
            if (DetailList.Count == 0)
            {
                CMessageBox.Show("无点菜明细，不允许下单");
                return;
            }
            if (null != orderSuccessAction)
            {
                orderSuccessAction();
            }
            if (null != goBackAction)
            {
                goBackAction();
            }
        }

        private int SaveOrder()
        {
            Log4NetService.NotesToFile("开始保存餐台：" + CurrentTable.name + "的点菜数据");
            // The selected line's id is remembered so the selection can be restored after saving.
            // The product warning check then runs on the unsaved lines only, and failing it ends
            // the save with -1.
            int currentDetailId = 0;
            if (null != CurrentDetail)
            {
                currentDetailId = CurrentDetail.id;
            }
            //获取所有满足c条件的数据
            //检查产品设置为打印提醒的产品是否已打印，是则出现提醒框
            if (!PosManageHelper.CheckProductWarn(DetailList.Where(c => c.id == 0)?.ToList() ?? null, true, true).Success)
            {
                return -1;
            }
            //控制起菜打印
            CurrentTable.tmp.printcpdflag = 1;
            // Both print flags are set to 1 before every save from this screen.
            CurrentTable.tmp.printkdflag = 1;
            // The whole DetailList is sent, so any unsaved line goes out with this save too. This
            // is why DetailEditCheck blocks edits of saved lines while new lines exist.
            BusinessResult saveResult = hostTableMasterTmpBusiness.upSaleMasterTmp(CurrentTable, DetailList, true);
            if (!saveResult.Success)
            {
                CMessageBox.Show(saveResult.Message);
                return -1;
            }
            else
            {
                // After a successful save, the grid switches to the saved lines only.
                ActionDetailSwitchToOldChecked();
            }
            // A new line (id 0) is not selected again; a saved line is looked up again in
            // DetailList by its id.
            if (currentDetailId > 0)
            {
                CurrentDetail = DetailList.ToList().FirstOrDefault(c => c.id == currentDetailId);
            }
            // Returns 1 on success and -1 when the warning check or the save fails.
            return 1;
        }
        /// <summary>
        /// 是否存在新点菜
        /// </summary>
        private bool HasNewDetail()
        {
            if (DetailList.Any(c => c.id == 0))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 删除所有新点菜
        /// </summary>
        private void ActionDetailDeleteALL()
        {
            if (!HasNewDetail())
            {
                return;
            }
            // Deleting all new lines asks for confirmation first, and does nothing when there are
            // no new lines.
            if (CMessageBox.Show("确认删除所有新点菜吗？", CMessageBoxButton.OKCancel) == CMessageBoxResult.Cancel)
            {
                return;
            }
            DeleteAllNewDetail();
            Log4NetService.NotesToFile(string.Format("删除餐台：{0}的所有新菜", CurrentTable.name));
        }

        private void DeleteAllNewDetail()
        {
            // The loop walks backward so that RemoveAt does not skip entries.
            for (int i = DetailList.Count - 1; i >= 0; i--)
            {
                if (DetailList[i].id == 0)
                {
                    DetailList.RemoveAt(i);
                }
            }
            CalcMasterTotal();
            ActionDetailSwitchToNewChecked();
        }

        /// <summary>
        /// 更多操作
        /// </summary>
        private void ActionDetailMore()
        {
            PosOperateMoreView operateMoreView = new PosOperateMoreView();
            if (operateMoreView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            PosOperateMoreViewModel operateMoreViewModel = (PosOperateMoreViewModel)operateMoreView.DataContext;
            // Type selects the batch action: 1 refund, 2 hold toggle, 3 call up, 4 urge, 5
            // discount across lines. Any other value does nothing.
            switch (operateMoreViewModel.Type)
            {
                case 1:
                    //退款
                    TableRefund();
                    break;
                case 2:
                    //批量挂单or解除挂单
                    TableHang();
                    break;
                case 3:
                    //批量叫起
                    TableCall();
                    break;
                case 4:
                    //批量催菜
                    TableUrge();
                    break;
                case 5:
                    //单品折扣
                    MultiDetailDiscount();
                    break;
            }
        }

        /// <summary>
        /// 多品折扣
        /// </summary>
        private void MultiDetailDiscount()
        {
            // The discount dialog is seeded from CurrentDetail, so a line must be selected even
            // though the rate goes to every eligible line.
            if (DetailList.Count <= 0)
            {
                return;
            }
            if (null == CurrentDetail)
            {
                return;
            }
            PosDiscountView discountView = new PosDiscountView(CurrentDetail, false);
            if (discountView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            PosDiscountViewModel discountViewModel = (PosDiscountViewModel)discountView.DataContext;
            Log4NetService.NotesToFile(string.Format("批量菜品设置折扣：折扣为{0}折", discountViewModel.Discount, discountViewModel.Discount));
            // Lines are skipped when any of their quantity has been refunded (subqty not 0), when
            // their product does not allow discount, or when they are gifted with presentflag Yes;
            // each skip is logged.
            foreach (t_sale_detail_tmpDto t_Sale_Detail_TmpDtoSL in DetailList)
            {
                #region 非多品折扣菜品过滤掉
                //台账
                if (t_Sale_Detail_TmpDtoSL.subqty != 0)
                {
                    Log4NetService.NotesToFile("菜品：" + t_Sale_Detail_TmpDtoSL.productname + "为台账菜品，不允许执行折扣");
                    continue;
                }
                //折扣菜品
                if (null == t_Sale_Detail_TmpDtoSL.ProductInfo)
                {
                    // ProductInfo is loaded once and kept on the line for later calls.
                    t_Sale_Detail_TmpDtoSL.ProductInfo = saleDetailTmpBusiness.GetDetailProductInfo(t_Sale_Detail_TmpDtoSL);
                }
                // When product data is found, only products with dscflag Yes get the discount; a
                // line with no product data found is discounted.
                if (null != t_Sale_Detail_TmpDtoSL.ProductInfo && t_Sale_Detail_TmpDtoSL.ProductInfo.dscflag != YesOrNoFlag.Yes)
                {
                    Log4NetService.NotesToFile("菜品：" + t_Sale_Detail_TmpDtoSL.productname + "为" + ConstantMessages.GoodsNoDiscount);
                    continue;
                }
                //赠菜
                if (t_Sale_Detail_TmpDtoSL.presentflag == YesOrNoFlag.Yes)
                {
                    Log4NetService.NotesToFile("菜品：" + t_Sale_Detail_TmpDtoSL.productname + "为" + ConstantMessages.PresentProdNoDiscount);
                    continue;
                }
                #endregion
                saleDetailTmpBusiness.DetailDiscount(t_Sale_Detail_TmpDtoSL, discountViewModel.Discount, discountViewModel.Reason);
            }
            // Only the master total is recomputed; nothing is saved here, for new or saved lines.
            CalcMasterTotal();
        }


        /// <summary>
        /// 账单折扣
        /// </summary>
        private void ActionBillDiscount()
        {
            // The bill discount uses the same path as the batch discount.
            MultiDetailDiscount();
        }

        /// <summary>
        /// 菜品退菜
        /// </summary>
        private void ActionDetailReturn()
        {
            if (null == CurrentDetail)
            {
                return;
            }
            // Refunds are for saved lines only, and only while no new lines exist.
            if (CurrentDetail.id == 0)
            {
                return;
            }
            if (DetailEditCheck(CurrentDetail) < 0)
            {
                return;
            }
            if (PosManageHelper.CheckDetailRefund(CurrentDetail) < 0)
            {
                return;
            }
            Log4NetService.NotesToFile("菜品：" + CurrentDetail.ShowProductName + "发起退菜");
            PosReturnDishView returnDishView = new PosReturnDishView(CurrentDetail);
            if (returnDishView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            PosReturnDishViewModel returnDishViewModel = (PosReturnDishViewModel)returnDishView.DataContext;
            // The dialog supplies the quantity to refund and the reason.
            decimal qty = returnDishViewModel.Qty;
            string _reason = returnDishViewModel.Reason;
            bool printFlag = returnDishViewModel.PrintFlag;
            // A refund adds a new refund line instead of changing the saved one, and then the
            // order is saved.
            DetailRefund(CurrentDetail, qty, _reason);
            CalcMasterTotal();
            // A successful save returns to the table screen; a failed one stays here and shows all
            // lines.
            if (SaveOrder() > 0)
            {
                ActionTablePosGoBack();
            }
            else
            {
                ActionDetailSwitchToNewChecked();
            }
        }
        /// <summary>
        /// 菜品退菜
        /// </summary>
        /// <param name="detailDto"></param>
        /// <param name="qty"></param>
        /// <param name="_reason"></param>
        private void DetailRefund(t_sale_detail_tmpDto detailDto, decimal qty, string _reason)
        {
            // GetRefundDtail builds the refund line, which joins DetailList like any other line.
            t_sale_detail_tmpDto refundDetail = saleDetailTmpBusiness.GetRefundDtail(detailDto, qty, _reason, "");
            DetailListAdd(refundDetail);
            if (detailDto.combflag == YesOrNoFlag.Yes)
            {
                // For a set meal, its contents get refund lines as well.
                RefundCombDetail(detailDto, qty, refundDetail);
            }
            // subqty counts how much of the original line has been refunded. Example: qty 3 and
            // subqty 0, refunding 2, gives subqty 2, and TableRefund later refunds only the
            // remaining 1.
            detailDto.subqty += qty;
        }
        private void RefundCombDetail(t_sale_detail_tmpDto combDetailDto, decimal qty, t_sale_detail_tmpDto refundDetail)
        {
            // Set contents are the lines whose combid matches the parent's onlyid and whose
            // combflag is 0.
            List<t_sale_detail_tmpDto> combChildList = DetailList.FindAll(c => !string.IsNullOrWhiteSpace(c.combid) && c.combid.Equals(combDetailDto.onlyid) && c.combflag == 0);
            if (null == combChildList || combChildList.Count <= 0)
            {
                return;
            }
            foreach (t_sale_detail_tmpDto childDetail in combChildList)
            {
                // Each content line is refunded in proportion to the quantity of the parent being
                // refunded.
                t_sale_detail_tmpDto childRefundDetail = saleDetailTmpBusiness.GetRefundDtail(childDetail, childDetail.qty * qty / combDetailDto.qty, refundDetail.onlyid, "");
                DetailListAdd(childRefundDetail);
            }
        }

        /// <summary>
        /// 菜品退款
        /// </summary>
        private void TableRefund()
        {
            // A batch refund needs at least one saved line not yet fully refunded, no unsaved
            // lines, and a confirmation.
            if (!DetailList.Any(c => c.id != 0 && c.subqty < c.qty))
            {
                CMessageBox.Show("无可退菜", 3);
                return;
            }
            if (DetailList.Any(c => c.id == 0))
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning);
                return;
            }
            if (CMessageBox.Show("确认批量退款吗?", "批量退款询问", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            Log4NetService.NotesToFile("批量退菜");
            // The loop works on a copy, because DetailRefund adds refund lines to DetailList while
            // it runs.
            List<t_sale_detail_tmpDto> listRefund = DetailList.FindAll(c => c.id != 0).ToList();
            foreach (t_sale_detail_tmpDto detailDto in listRefund)
            {
                if (detailDto.id == 0)
                {
                    continue;
                }
                //退菜
                if (detailDto.qty <= 0)
                {
                    // Lines with qty 0 or less, such as earlier refund lines, are not refunded
                    // again.
                    continue;
                }
                //套餐菜不单独退菜
                if (saleDetailTmpBusiness.IsCombDetail(detailDto))
                {
                    // Set contents are skipped here, because DetailRefund refunds them together
                    // with their parent.
                    continue;
                }
                // Only the part not yet refunded is taken. Example: qty 4 with subqty 1 refunds 3.
                decimal refundQty = detailDto.qty - detailDto.subqty;
                if (refundQty > 0)
                {
                    DetailRefund(detailDto, refundQty, "");
                }
            }
            CalcMasterTotal();
            if (SaveOrder() > 0)
            {
                ActionTablePosGoBack();
            }
            else
            {
                ActionDetailSwitchToNewChecked();
            }
        }
        /// <summary>
        /// 批量挂单or解除挂单
        /// </summary>
        private void TableHang()
        {
            // Needs at least one new line, no new line with a negative qty, and a confirmation.
            if (!HasNewDetail())
            {
                CMessageBox.Show(ConstantMessages.EmptyNewDetailWarning);
                return;
            }
            if (DetailList.Any(c => c.id == 0 && c.qty < 0))
            {
                CMessageBox.Show("请设置全新菜品挂单");
                return;
            }
            if (CMessageBox.Show("确认批量挂单/解除挂单吗?", "批量挂单询问", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            Log4NetService.NotesToFile("批量挂单");
            // tableHangFlag alternates per call, not per line. The first batch sets hangflag 1 on
            // every new line and the next batch clears them all, whatever each line held before.
            foreach (t_sale_detail_tmpDto detailDto in DetailList)
            {
                if (detailDto.id == 0)
                {
                    if (tableHangFlag)
                    {
                        detailDto.hangflag = 0;
                    }
                    else
                    {
                        detailDto.hangflag = 1;
                    }
                }
            }
            tableHangFlag = !tableHangFlag;
            // The save also writes out the new lines.
            SaveOrder();
        }
        /// <summary>
        /// While false, the next batch hold sets hangflag; TableHang flips it after each run.
        /// </summary>
        private bool tableHangFlag = false;
        /// <summary>
        /// 批量叫起
        /// </summary>
        private void TableCall()
        {
            // Needs at least one saved held line, no new lines and a confirmation. Every saved
            // held line then gets callflag 1, and the order is saved.
            if (!DetailList.Any(c => c.id != 0 && c.hangflag == 1))
            {
                CMessageBox.Show("无挂单，不允许批量叫起", 3);
                return;
            }
            if (HasNewDetail())
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning);
                return;
            }
            if (CMessageBox.Show("确认批量叫起菜品吗?", "批量调菜询问", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            Log4NetService.NotesToFile("批量叫起菜");
            foreach (t_sale_detail_tmpDto detailDto in DetailList)
            {
                if (detailDto.id != 0)
                {
                    if (detailDto.hangflag == 1)
                    {
                        detailDto.callflag = 1;
                    }
                }
            }
            SaveOrder();
        }
        /// <summary>
        /// 批量催菜
        /// </summary>
        private void TableUrge()
        {
            // Needs no new lines and a confirmation. Every saved line except set contents and
            // refund lines then gets urgeflag 1, and the order is saved.
            if (HasNewDetail())
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning);
                return;
            }
            if (CMessageBox.Show("确认批量催菜吗?", "批量催菜询问", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            Log4NetService.NotesToFile("批量催菜");
            foreach (t_sale_detail_tmpDto detailDto in DetailList)
            {
                if (detailDto.id != 0)
                {
                    if (saleDetailTmpBusiness.IsCombDetail(detailDto))
                    {
                        continue;
                    }
                    //退菜
                    if (detailDto.qty < 0)
                    {
                        continue;
                    }
                    detailDto.urgeflag = 1;
                }
            }
            SaveOrder();
        }
        #endregion


        #region 更新台位信息
        /// <summary>
        /// 修改台位信息
        /// </summary>
        private void ActionEditPerson()
        {
            // The table dialog opens in edit mode on CurrentTable. On confirm, only the person
            // count, remark, server id and server name are copied back, and nothing is saved here.
            TableOpenView tableOpenView = new TableOpenView(CurrentTable, EnumTableOpenOperType.EditTable);
            if (tableOpenView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            TableOpenViewModel tableOpenViewModel = (TableOpenViewModel)tableOpenView.DataContext;
            if (null != tableOpenViewModel.CurrentTable)
            {
                CurrentTable.tmp.personnum = tableOpenViewModel.CurrentTable.tmp.personnum;
                CurrentTable.tmp.remark = tableOpenViewModel.CurrentTable.tmp.remark;
                CurrentTable.tmp.serverid = tableOpenViewModel.CurrentTable.tmp.serverid;
                CurrentTable.tmp.servername = tableOpenViewModel.CurrentTable.tmp.servername;
            }
        }

        #endregion


        #region 临时菜
        /// <summary>
        /// 添加临时菜
        /// </summary>
        private void ActionAddTempProduct()
        {
            //添加临时菜
            PosAddTempProductView addTempProductView = new PosAddTempProductView(SelectProductType);
            // The dialog is seeded with the current category. The created dish is then added
            // through ProductCommand like any tapped dish, with the same checks and dialogs.
            if (addTempProductView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            PosAddTempProductViewModel addTempProductViewModel = (PosAddTempProductViewModel)addTempProductView.DataContext;
            Log4NetService.NotesToFile(string.Format("成功创建临时菜：{0}", addTempProductViewModel.ProductInfo));
            //加入菜品
            ProductCommand(addTempProductViewModel.ProductInfo);
        }
        #endregion
        /// <summary>
        /// 选择套餐
        /// </summary>
        private void ActionDetailSelectComb()
        {
            if (null == CurrentDetail)
            {
                return;
            }
            // Choosing set contents again works on a set parent or on one of its content lines,
            // and needs a non-blank combid; saved lines are refused.
            if (string.IsNullOrWhiteSpace(CurrentDetail.combid))
            {
                CMessageBox.Show("该菜不是全新菜，不允许排菜");
                return;
            }
            if (CurrentDetail.id > 0)
            {
                Log4NetService.NotesToFile(CurrentDetail.productname + "是已下单菜品不允许设置为新套餐");
                return;
            }
            //查找套餐菜
            t_sale_detail_tmpDto combDetailDto = null;
            // From a parent, a deep copy is used. From a content line, the parent is the line
            // whose onlyid equals this line's combid.
            if (CurrentDetail.combflag == YesOrNoFlag.Yes)
            {
                combDetailDto = CurrentDetail.DeepClone();
            }
            else
            {
                combDetailDto = DetailList.FirstOrDefault(c => c.onlyid == CurrentDetail.combid);//查到套餐菜品
            }
            if (null == combDetailDto)
            {
                CMessageBox.Show("没有排套餐菜");
                return;
            }
            Log4NetService.NotesToFile("所属菜品为" + combDetailDto.productname);
            //重新排菜
            //查找菜品列表中的套餐明细
            List<t_sale_detail_tmpDto> combDetailList = DetailList.FindAll(combDetail =>
                !string.IsNullOrWhiteSpace(combDetail.combid)
                && combDetail.combid.Equals(combDetailDto.onlyid)
                && combDetail.combflag == YesOrNoFlag.No
                );
            List<t_bi_comb_setDto> returnCombDetailList = new List<t_bi_comb_setDto>();
            // The dialog receives the parent together with its current content lines, found by
            // combid and combflag No.
            PosCombSelectView combSelectView = new PosCombSelectView(combDetailDto, combDetailList);
            if (combSelectView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            PosCombSelectViewModel combSelectViewModel = (PosCombSelectViewModel)combSelectView.DataContext;
            returnCombDetailList.AddRange(combSelectViewModel.ReturnCombDetailList);

            // The parent is removed together with its contents and added back, and the new
            // contents are added under it with the parent's onlyid.
            RemoveDetail(DetailList.FirstOrDefault(c => c.onlyid == combDetailDto.onlyid) ?? combDetailDto);
            DetailListAdd(combDetailDto);
            AddCombDetail(combDetailDto, returnCombDetailList);
            CalcMasterTotal();
            ActionDetailSwitchToNewChecked();
        }
        /// <summary>
        /// 下单并打印
        /// </summary>
        private void ActionOrderAndPay()
        {
            CMessageBox.Show("没有排套餐菜");
        }

        #region 快餐支付
        /// <summary>
        /// 是否正在支付
        /// </summary>
        private bool isPaying;
        /// <summary>
        /// 快餐支付
        /// </summary>
        public void ActionPay()
        {
            // Payment is for quick-service mode only (FastFoodFlag not 0). isPaying stops a second
            // run from starting while one is open, and is cleared after PayStart returns or
            // throws.
            if (this.FastFoodFlag == 0)
            {
                return;
            }
            if (this.isPaying)
            {
                return;
            }
            this.isPaying = true;
            try
            {
                PayStart(1);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ActionPay出错，错误信息：" + ex.ToString());
            }
            this.isPaying = false;
        }
        /// <summary>
        /// 现金支付触发事件
        /// </summary>
        private void PayStart(int methodType)
        {
            // Payment does not start while WhechatPayCheckSignSuccess is false, or when the order
            // has no lines.
            if (!CommBusiness.WhechatPayCheckSignSuccess)
            {
                Log4NetService.NotesToFile("微信支付组件验签失败，无微信支付平台公钥，不允许使用微信支付功能");
                return;
            }
            if (DetailList.Count() <= 0)
            {
                return;
            }
            // The bill number goes on a deep copy of the table, so CurrentTable is untouched until
            // the payment dialog is confirmed.
            tableMasterTmpDto payTable = CurrentTable.DeepClone();//深拷贝
            payTable.tmp.billno = CommBusiness.GetCurrentBillNo();
            try
            {
                ShowPayView(methodType, payTable);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ShowPayView出错，错误信息：" + ex.ToString());
            }
        }

        private void ShowPayView(int methodType, tableMasterTmpDto payTable)
        {
            Log4NetService.NotesToFile("开始现金支付");
            // Only methodType 1 is handled. The dialog gets deep copies of the lines. On confirm,
            // the order is reset first, and then the summary and receipt are built from the
            // dialog's own master, lines and payments.
            if (methodType == 1)
            {
                //快餐支付
                List<t_sale_detail_tmpDto> payDetailList = DetailList.ToList();
                PayManageView payManageView = new PayManageView(payTable, payDetailList.DeepClone(), null, EnumPayType.Pay);
                if (payManageView.ShowDialog(OwnerWindow) == true)
                {
                    PayManageViewModel payManageViewModel = (PayManageViewModel)payManageView.DataContext;
                    //释放原数据重新初始化
                    ResetOrder();
                    ShowSettleAmtInfo(payManageViewModel.Master, payManageViewModel.SalePaywaylist);
                    Print(payManageViewModel.Master, payManageViewModel.DetailList, payManageViewModel.SalePaywaylist);
                }
            }
        }
        /// <summary>
        /// 支付完成后 释放当前订单，重新新建
        /// </summary>
        private void ResetOrder()
        {
            // Starts the next order: a new table with a fresh master from NewMaster(false), an
            // empty DetailList and no selected line. DetailList is cleared in place, so a list
            // handed in by the constructor is emptied as well.
            Log4NetService.NotesToFile("支付完成准备下一单数据");
            CurrentTable = new tableMasterTmpDto();
            DetailList.Clear();
            CurrentTable.tmp = saleMasterTmpBusiness.NewMaster(false);
            CurrentDetail = null;
            ActionDetailSwitchToNewChecked();
        }
        /// <summary>
        /// 快餐支付信息
        /// </summary>
        /// <param name="Master"></param>
        /// <param name="salePaywaylist"></param>
        private void ShowSettleAmtInfo(t_sale_master_tmpDto Master, ObservableCollection<t_sale_paywayDto> salePaywaylist)
        {
            // The summary is built by PosManageHelper from the paid master and the payment ways.
            SettleAmtInfo = PosManageHelper.ShowSettleAmtInfo(Master, salePaywaylist);
        }
        /// <summary>
        /// 后台任务打印
        /// </summary>
        /// <param name="DetailList">订单菜品数据</param>
        public void Print(t_sale_master_tmpDto Master, List<t_sale_detail_tmpDto> DetailList, ObservableCollection<t_sale_paywayDto> salePaywaylist)
        {
            // Printing runs on a worker task so the screen is free at once. It prints only when
            // the printKuai3inch1 parameter equals "1", and a failure is only logged. The
            // DetailList parameter here holds the paid lines, not the field.
            Task.Run(() =>
            {
                if (CommBusiness.GetParameterValue("printKuai3inch1") == "1")
                {
                    object[] printData = new object[] { Master, DetailList, salePaywaylist?.ToList() };
                    BusinessResult printResult = prnModelBusiness.PrintAllTicketInfo(null, (int)EnumTicketType.Checkout, null, null, printData);
                    if (!printResult.Success)
                    {
                        Log4NetService.NotesToFile("Print(快餐打印失败,错误信息：" + printResult.Message);
                    }
                }
            });
        }
        #endregion


        /// <summary>
        /// 已下单菜品编辑前检查是否有未下单的新菜
        /// </summary>
        /// <param name="detailDto"></param>
        private int DetailEditCheck(t_sale_detail_tmpDto detailDto)
        {
            // New lines always pass. A saved line is blocked with a message while any new line
            // exists, because saving that edit would also send the new lines.
            if (detailDto.id == 0)
            {
                return 1;
            }
            if (HasNewDetail())
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 会员信息操作
        /// </summary>
        private void ActionMemberLogin()
        {
            // The same button logs in when no member is attached and, after confirmation, logs out
            // otherwise.
            if (null == Member)
            {
                MemberLogin();
                return;
            }
            if (CMessageBox.Show("确认注销当前会员吗?", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            ClearMemberInfo();
        }
        /// <summary>
        /// 登录会员
        /// </summary>
        private void MemberLogin()
        {
            // A null result from MemberRead means no member was read, and nothing changes.
            t_vip_infoDto memberInfo = MemberManageHelper.MemberRead(OwnerWindow);
            if (null == memberInfo)
            {
                return;
            }
            MemberSale(memberInfo);
        }
        /// <summary>
        /// 会员登录挂单
        /// </summary>
        /// <param name="model"></param>
        public void MemberSale(t_vip_infoDto model)
        {
            // CheckMemberOkStatus may reject the member. Prices are reloaded only when the
            // member's id differs from the one attached; reading the same member again keeps the
            // current prices.
            if (MemberManageHelper.CheckMemberOkStatus(model) < 0)
            {
                return;
            }
            int memberChanged = 0;
            if (null != Member && Member.id == model.id)
            {
                memberChanged = 0;
            }
            else
            {
                memberChanged = 1;
            }
            SetMemberInfo(model);
            //当会员信息发生改变时，重新定价
            if (memberChanged != 0)
            {
                ReloadDetailPrice();
            }
        }
        /// <summary>
        /// 设置会员信息
        /// </summary>
        /// <param name="model"></param>
        public void SetMemberInfo(t_vip_infoDto model)
        {
            if (null == Member)
            {
                Member = new t_vip_infoDto();
            }
            // Member holds a deep copy of the member that was read, and its vipid, vipno, vipname
            // and mobile are copied onto the master record.
            Member = model.DeepClone();
            CurrentTable.tmp.vipid = Member.vipid;
            CurrentTable.tmp.vipno = Member.vipno;
            CurrentTable.tmp.vipname = Member.vipname;
            CurrentTable.tmp.vipmobile = Member.mobile;
        }
        /// <summary>
        /// 清空会员信息
        /// </summary>
        private void ClearMemberInfo()
        {
            // Logging out sets the member fields on the master to empty strings and always
            // reprices the lines.
            Member = null;
            CurrentTable.tmp.vipid = "";
            CurrentTable.tmp.vipno = "";
            CurrentTable.tmp.vipname = "";
            CurrentTable.tmp.vipmobile = "";
            ReloadDetailPrice();
        }
        /// <summary>
        /// 当会员信息发生变化重新菜品定价
        /// </summary>
        private void ReloadDetailPrice()
        {
            // Every line except set contents is repriced with the current member, which is null
            // after logout, and with the bill amount. The master total is recomputed afterwards.
            for (int i = DetailList.Count() - 1; i >= 0; i--)
            {
                //去除套餐菜品
                if (!saleDetailTmpBusiness.IsCombDetail(DetailList[i]))
                {
                    saleDetailTmpBusiness.ReloadPrice(DetailList[i], Member, CurrentTable.tmp.amt, true);
                }
            }
            CalcMasterTotal();
        }
        /// <summary>
        /// 弹出或收起键盘
        /// </summary>
        private void ActionShowKeyboard()
        {
            // Each press flips the keyboard popup between shown and hidden.
            ShowKbPopup = !ShowKbPopup;
        }
    }
}
