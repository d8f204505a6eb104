/*
 * Holds the bindable state of the point-of-sale ordering screen: the selected order line, the
 * operation input text, button captions, the logged-in member, pay and function button lists and
 * cooking-method choices. Most setters store into a backing field and raise PropertyChanged, and
 * some also start work: choosing a line refreshes the line-operation captions, typing input
 * can refresh the product list, and changing the paying state calls AIPaySwitch. Each command
 * property wraps one Action method of the class. The private predicates compare a candidate line
 * with CurrentDetail through onlyid, returnonlyid and combid, so a line must be selected before
 * they are used.
 */
using DravaTro.Update;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using log4net;
using Models.ClientModels;
using Models.DtoModels;
using Models.DtoModels.Setting;
using Models.DtoModels.WabApi;
using Models.PrintModels;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Collections.ObjectModel;
using System.Printing;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        public t_sale_detail_tmpDto CurrentDetail
        {
            get { return selectDetail; }
            set
            {
                // The field is written and the change is announced before RefreshButtonContent
                // runs, so the captions read the new selection through CurrentDetail. Every
                // assignment refreshes them, even when the same line is assigned again.
                selectDetail = value;
                this.RaisePropertyChanged(() => CurrentDetail);
                RefreshButtonContent();//选择菜品判断是否允许操作
            }
        }
        /// <summary>
        /// 操作输入
        /// </summary>
        public string InputCode
        {
            get { return inputText; }
            set
            {
                inputText = value;
                this.RaisePropertyChanged(() => InputCode);
                // The change notification above has already been raised, so the bound text box
                // always updates even when this branch skips the refresh. Example: with SelectLike
                // "1", input "ab" and AIOperType 0 the setter returns without refreshing. If
                // AIOperType is 2, or the text is cleared to blank, it falls through to the
                // refresh check.
                if (CommBusiness.orderDishesParam.SelectLike == "1" && !string.IsNullOrWhiteSpace(value) && AIOperType != 2)
                {
                    return; //当不是停止刷新 操作输入框不为空 联想选择开启是直接退出
                }
                // A refresh also needs StopRefreshProductFlag to be false. With SelectLike "0"
                // every assignment refreshes the list unless this flag is set.
                if (!StopRefreshProductFlag) //当为true时 停止刷新商品列表
                {
                    RefreshProductList();
                }
            }
        }

        /// <summary>
        /// 是否停止刷新 如果是银联AI点餐则停止刷新商品
        /// </summary>
        public bool StopRefreshProductFlag
        {
            // This is a plain property with no change notification. Setting it refreshes nothing
            // by itself and only affects later InputCode assignments.
            get { return stopRefreshProductFlag; }
            set { stopRefreshProductFlag = value; }
        }

        /// <summary>
        /// 快餐台号
        /// </summary>
        public string FastFoodTableNo
        {
            get { return fastFoodTableNo; }
            set
            {
                fastFoodTableNo = value;
                this.RaisePropertyChanged(() => FastFoodTableNo);
            }
        }

        /// <summary>
        ///菜品是否已下单
        /// </summary>
        public int DetailOrderCheckedFlag
        {
            // This flag is stored as an int rather than a bool, so bindings must compare it
            // against numeric values.
            get { return detailOrderCheckedFlag; }
            set
            {
                detailOrderCheckedFlag = value;
                this.RaisePropertyChanged(() => DetailOrderCheckedFlag);
            }
        }

        /// <summary>
        ///菜品是否可称重 （限制条件：商品确定有计量单位并打印称重打印机 并保存下单）
        /// </summary>
        public int DetailReWeightFlag
        {
            // The setter only stores and announces the value. Whether weighing is allowed is
            // decided by whoever assigns it.
            get { return detailReWeightFlag; }
            set
            {
                detailReWeightFlag = value;
                this.RaisePropertyChanged(() => DetailReWeightFlag);
            }
        }

        /// <summary>
        /// 起菜按钮文本
        /// </summary>
        public string PresentButtonContent
        {
            get { return presentButtonContent; }
            set
            {
                presentButtonContent = value;
                this.RaisePropertyChanged(() => PresentButtonContent);
            }
        }

        /// <summary>
        /// 挂单按钮文本
        /// </summary>
        public string HangButtonContent
        {
            // The backing field for this caption is hangButtonContent. The other captions use
            // generated field names.
            get { return hangButtonContent; }
            set
            {
                hangButtonContent = value;
                this.RaisePropertyChanged(() => HangButtonContent);
            }
        }

        /// <summary>
        /// 叫起文本
        /// </summary>
        public string CallButtonContent
        {
            get { return callButtonContent; }
            set
            {
                callButtonContent = value;
                this.RaisePropertyChanged(() => CallButtonContent);
            }
        }

        /// <summary>
        /// 催菜文本
        /// </summary>
        public string UrgeButtonContent
        {
            get { return urgeButtonContent; }
            set
            {
                urgeButtonContent = value;
                this.RaisePropertyChanged(() => UrgeButtonContent);
            }
        }

        /// <summary>
        /// The setter raises no PropertyChanged, so bindings do not see this value change. It calls
        /// AIPaySwitch with the new value on every assignment, including when the value is
        /// unchanged.
        /// </summary>
        public bool isPaying
        {
            get { return _isPaying; }
            set
            {
                _isPaying = value;
                AIPaySwitch(value);
            }
        }


        /// <summary>
        /// Only replacing the whole settlement object raises a notification here. Changes to its
        /// members are announced only if the object itself raises them.
        /// </summary>
        public SettleAmtDto SettleAmtInfo
        {
            get { return settleAmt; }
            set
            {
                settleAmt = value;
                this.RaisePropertyChanged(() => SettleAmtInfo);
            }
        }
        /// <summary>
        /// 是否显示小键盘
        /// </summary>
        public bool ShowKbPopup
        {
            get { return showKbPopup; }
            set
            {
                showKbPopup = value;
                // This notification uses a string name, so renaming the property means changing
                // the string too. The same holds for the button-list and PosMoreIsOpen setters
                // below.
                this.RaisePropertyChanged("ShowKbPopup");
            }
        }

        /// <summary>
        /// 会员
        /// </summary>
        public t_vip_infoDto Member
        {
            get { return vipInfo; }
            set
            {
                vipInfo = value;
                this.RaisePropertyChanged(() => Member);
                // The login button caption is computed from Member, so a change to Member must
                // also announce the caption. Otherwise the button would keep showing the old text.
                this.RaisePropertyChanged(() => MemberLoginButtonContent);
            }
        }

        /// <summary>
        /// 会员登录 按钮文本
        /// </summary>
        public string MemberLoginButtonContent
        {
            get
            {
                // The caption comes only from Member: a non-null member gives the logout text and
                // null gives the login text. The value stored by the setter is not read here.
                if (Member != null)
                {
                    return "退出登录";
                }
                return "会员登录";
            }
            set
            {
                memberLoginButtonContent = value;
                this.RaisePropertyChanged(() => MemberLoginButtonContent);
            }
        }

        /// <summary>
        /// 快餐支付方式列表
        /// </summary>
        public ObservableCollection<t_bi_paywayDto> FastPayList
        {
            // Replacing the list raises a notification here. Adding or removing pay ways on the
            // existing ObservableCollection is announced by the collection itself.
            get { return paywayList; }
            set
            {
                paywayList = value;
                this.RaisePropertyChanged(() => FastPayList);
            }
        }

        /// <summary>
        /// 是否检查套餐必点
        /// </summary>
        public bool ischeckmust
        {
            // This flag raises no notification and is read directly by the code that checks set
            // meals.
            get { return isCheckMust; }
            set
            {
                isCheckMust = value;
            }
        }

        /// <summary>
        /// 宵夜按钮列表
        /// </summary>
        public ObservableCollection<t_bi_button_sortDto> SnackButtonList
        {
            get { return snackButtonList; }
            set
            {
                snackButtonList = value;
                this.RaisePropertyChanged("SnackButtonList");
            }
        }

        /// <summary>
        /// 宵夜（GD）按钮列表
        /// </summary>
        public ObservableCollection<t_bi_button_sortDto> SnackGDButtonList
        {
            get { return snackGDButtonList; }
            set
            {
                snackGDButtonList = value;
                this.RaisePropertyChanged("SnackGDButtonList");
            }
        }
        /// <summary>
        /// 原生Pos更多功能面板的打开状态
        /// </summary>
        public bool PosMoreIsOpen
        {
            // The change is raised with the string name "PosMoreIsOpen", so bindings to the
            // panel's open state follow this value.
            get { return posMoreIsOpen; }
            set
            {
                posMoreIsOpen = value;
                this.RaisePropertyChanged("PosMoreIsOpen");
            }
        }

        /// <summary>
        /// 正餐的按钮列表
        /// </summary>
        public ObservableCollection<t_bi_button_sortDto> DinnerButtonList
        {
            get { return dinnerButtonList; }
            set
            {
                dinnerButtonList = value;
                this.RaisePropertyChanged("DinnerButtonList");
            }
        }

        /// <summary>
        /// 正餐（GD）的按钮列表
        /// </summary>
        public ObservableCollection<t_bi_button_sortDto> DinnerGDButtonList
        {
            get { return dinnerGDButtonList; }
            set
            {
                dinnerGDButtonList = value;
                this.RaisePropertyChanged("DinnerGDButtonList");
            }
        }

        /// <summary>
        /// 快餐产品做法列表
        /// </summary>
        public ObservableCollection<t_product_cookDto> BindFastCookList
        {
            // Replacing the cooking-method list rebinds the whole list. The selected method is
            // held separately in SelectFastCookInfo and is not cleared here.
            get { return bindFastCookList; }
            set
            {
                bindFastCookList = value;
                this.RaisePropertyChanged(() => BindFastCookList);
            }
        }

        /// <summary>
        /// 选中的菜品做法
        /// </summary>
        public t_product_cookDto SelectFastCookInfo
        {
            get { return selectFastCook; }
            set
            {
                selectFastCook = value;
                this.RaisePropertyChanged(() => SelectFastCookInfo);
            }
        }

        public ICommand TablePosGoBackCommand
        {
            // Each read of a command property builds a new RelayCommand with no CanExecute
            // predicate, so the bound button is always enabled. Any blocking of an operation
            // happens inside the action method.
            get { return new RelayCommand(ActionTablePosGoBack); }
        }
        public ICommand DetailNumAddCommand
        {
            get { return new RelayCommand(ActionDetailNumAdd); }
        }
        public ICommand DetailNumDecCommand
        {
            get { return new RelayCommand(ActionDetailNumSubtract); }
        }
        public ICommand DetailNumEditCommand
        {
            get { return new RelayCommand(ActionDetailNumEdit); }
        }
        public ICommand DetailUnitMemoCommand
        {
            get { return new RelayCommand(ActionDetailUnitMemo); }
        }
        public ICommand DetailDeleteCommand
        {
            get { return new RelayCommand(ActionDetailDelete); }
        }
        public ICommand DetailDiscountCommand
        {
            get { return new RelayCommand(ActionDetailDiscount); }
        }
        public ICommand DetailPriceCommand
        {
            get { return new RelayCommand(ActionDetailPrice); }
        }
        public ICommand DetailReturnCommand
        {
            get { return new RelayCommand(ActionDetailReturn); }
        }
        public ICommand DetailPresentCommand
        {
            get { return new RelayCommand(ActionDetailPresent); }
        }
        public ICommand DetailHangCommand
        {
            get { return new RelayCommand(ActionDetailHang); }
        }
        /// <summary>
        /// 称重商品
        /// </summary>
        public ICommand DetailReWeightCommand
        {
            get { return new RelayCommand(ActionDetailReWeight); }
        }
        public ICommand DetailCallCommand
        {
            get { return new RelayCommand(ActionDetailCall); }
        }
        public ICommand DetailHurryCommand
        {
            get { return new RelayCommand(ActionDetailHurry); }
        }
        public ICommand OrderCommand
        {
            get { return new RelayCommand(ActionOrder); }
        }
        public ICommand OrderNoPrintCommand
        {
            get { return new RelayCommand(ActionOrderNoPrint); }
        }
        public ICommand OrderAndPayCommand
        {
            get { return new RelayCommand(ActionOrderAndPay); }
        }
        public ICommand PayCommand
        {
            get { return new RelayCommand(ActionPay); }
        }
        /// <summary>
        /// 菜品分类翻页下
        /// </summary>
        public ICommand ProductTypePageDownCommand
        {
            get { return new RelayCommand(ProductTypeNextPage); }
        }
        /// <summary>
        /// 菜品分类翻页上
        /// </summary>
        public ICommand ProductTypePageUpCommand
        {
            get { return new RelayCommand(ProductTypePreviousPage); }
        }
        /// <summary>
        /// 菜品分类选择命令
        /// </summary>
        public ICommand SelectedProductTypeCommand
        {
            get { return new RelayCommand(ChangeProductType); }
        }
        /// <summary>
        /// 商品菜单上一页
        /// </summary>
        public ICommand ProductPageUpCommand
        {
            get { return new RelayCommand(ActionProductUp); }
        }
        /// <summary>
        /// 商品菜单下一页
        /// </summary>
        public ICommand ProductPageDownCommand
        {
            get { return new RelayCommand(ActionProductDown); }
        }
        /// <summary>
        /// 选择菜品让数据库菜品信息添加到购物车
        /// </summary>
        public ICommand SelectedProductCommand
        {
            get { return new RelayCommand(ActionProductSelected); }
        }
        public ICommand DetailSwitchToNewCheckedCommand
        {
            get { return new RelayCommand(ActionDetailSwitchToNewChecked); }
        }
        public ICommand DetailSwitchToOldCheckedCommand
        {
            get { return new RelayCommand(ActionDetailSwitchToOldChecked); }
        }
        /// <summary>
        /// 删除所有
        /// </summary>
        public ICommand DetailDeleteALLCommand
        {
            get { return new RelayCommand(ActionDetailDeleteALL); }
        }
        /// <summary>
        /// 打开菜品的其他功能 称重 赠送 挂单 叫起 催菜
        /// </summary>
        public ICommand DetailMoreCommand
        {
            get { return new RelayCommand(Action_Operate); }
        }
        public ICommand DetailPackageCommand
        {
            get { return new RelayCommand(ActionDetailPackage); }
        }
        public ICommand EditPersonCommand
        {
            get { return new RelayCommand(ActionTableEdit); }
        }

        /// <summary>
        /// 账单折扣
        /// </summary>
        public ICommand BillDiscountCommand
        {
            get { return new RelayCommand(ActionBillDiscount); }
        }

        public ICommand AddTempProductCommand
        {
            get { return new RelayCommand(ActionAddTempProduct); }
        }

        /// <summary>
        /// 套餐选择
        /// </summary>
        public ICommand DetailSelectCombCommand
        {
            get { return new RelayCommand(ActionDetailSelectComb); }
        }

        /// <summary>
        /// 会员登录命令
        /// </summary>
        public ICommand MemberLoginCommand
        {
            get { return new RelayCommand(MemberRead); }
        }
        public ICommand InputTableNoCommand
        {
            get { return new RelayCommand(ActionFastFoodTableNo); }
        }
        public ICommand OnlinePayCommand
        {
            get { return new RelayCommand(ActionOnlinePay); }
        }
        public ICommand ShowKeyboardCommand
        {
            get { return new RelayCommand(ActionKeyboardPopup); }
        }
        public ICommand ProductTypeLevel2PageDownCommand
        {
            get { return new RelayCommand(ActionProductTypeLevel2Down); }
        }
        public ICommand ProductTypeLevel2PageUpCommand
        {
            get { return new RelayCommand(ActionProductTypeLevel2Up); }
        }
        public ICommand SelectedProductTypeLevel2Command
        {
            get { return new RelayCommand(ActionProductTypeSelected); }
        }

        /// <summary>
        /// 会员支付按钮
        /// </summary>
        public ICommand MemberPayCommand
        {
            get { return new RelayCommand(ActionMemberPay); }
        }

        /// <summary>
        /// 快餐快速支付
        /// </summary>
        public ICommand FastFoodFastPayCommand
        {
            // The generic RelayCommand passes the control's CommandParameter to the action as an
            // object. This lets one command serve every quick-pay button.
            get { return new RelayCommand<object>(ActionPaywayPay); }
        }

        /// <summary>
        /// POS相关操作 （AI点餐 取菜 预点餐）
        /// </summary>
        public ICommand PosOptionCommand
        {
            // The parameter is the clicked button's t_bi_button_sortDto, which the action uses to
            // decide which POS operation to run.
            get { return new RelayCommand<t_bi_button_sortDto>(DaCaiCommand); }
        }

        /// <summary>
        /// POS更多功能命令
        /// </summary>
        public ICommand PosMoreCommand
        {
            get { return new RelayCommand(PosMoreOpenCommand); }
        }

        /// <summary>
        /// 保存当前菜品明细数据
        /// </summary>
        public ICommand SaveDetailCommand
        {
            get { return new RelayCommand(SaveOrderCommand); }
        }
        /// <summary>
        /// 打开钱箱 
        /// </summary>
        public ICommand OpenCashBoxCommand
        {
            get { return new RelayCommand(ActionOpenCashBoxCommand); }
        }
        /// <summary>
        /// 打印自定义账单
        /// </summary>
        public ICommand PrintCustomBillCommand
        {
            get { return new RelayCommand(ActionPrintCustomBillCommand); }
        }
        /// <summary>
        /// 账单备注
        /// </summary>
        public ICommand BillRemarkCommand
        {
            get { return new RelayCommand(ActionBillRemarkCommand); }
        }

        /// <summary>
        /// 快餐菜品减数
        /// </summary>
        public ICommand FastCookNumDecCommand
        {
            // The cooking-method commands also take an object parameter, so the action receives
            // the specific method entry the button was bound to.
            get { return new RelayCommand<object>(ActionDecreaseSelectCook); }
        }

        /// <summary>
        /// 普通菜品做法选择
        /// </summary>
        public ICommand FastCookInfoSelectCommand
        {
            get { return new RelayCommand<object>(ActionAddFastCook); }
        }

        /// <summary>
        ///  快餐(普通菜品做法选择)加数
        /// </summary>
        public ICommand FastCookNumAddCommand
        {
            get { return new RelayCommand<object>(ActionAddSelectCook); }
        }

        private bool IsCurrentTopType(t_bi_typeDto type)
        {
            // The match is on typeid alone, so two type objects with the same id count as the
            // current top type. lastSelectProductType must be non-null when this is called.
            return type.typeid == lastSelectProductType.typeid;
        }

        /// <summary>
        /// 加载当前餐台的会员信息
        /// </summary>
        private void LoadMemberInfo()
        {
            // The result goes through the Member setter, which also refreshes the login button
            // caption. CurrentTable and its tmp record must both be set.
            Member = apiMemberBusiness.GetMemberInfo(CurrentTable.tmp.vipid);
        }

        private bool IsReturnOfCurrentDetail(t_sale_detail_tmpDto detail)
        {
            // True when the candidate is a return line whose returnonlyid points at the selected
            // line's onlyid. The blank check keeps a null returnonlyid from reaching Equals.
            // Example: selected onlyid "A7" and candidate returnonlyid "A7" gives true, while
            // candidate returnonlyid null gives false.
            return !string.IsNullOrWhiteSpace(detail.returnonlyid) && detail.returnonlyid.Equals(CurrentDetail.onlyid);
        }

        private bool IsReturnedFromCurrentDetail(t_sale_detail_tmpDto detail)
        {
            // This has the same test as IsReturnOfCurrentDetail. Both are true only for lines
            // whose returnonlyid equals the selected line's onlyid.
            return !string.IsNullOrWhiteSpace(detail.returnonlyid) && detail.returnonlyid.Equals(CurrentDetail.onlyid);
        }

        private bool IsReturnSourceOfCurrentDetail(t_sale_detail_tmpDto detail)
        {
            // This works in the reverse direction: the candidate is the source that the selected
            // line was returned from. The candidate's onlyid must be non-null. A null returnonlyid
            // on the selected line makes string.Equals return false.
            return detail.onlyid.Equals(CurrentDetail.returnonlyid);
        }

        private bool IsCombChildOfCurrentDetail(t_sale_detail_tmpDto detail)
        {
            // A set-meal child has combflag 0 and a combid equal to its master's onlyid. This
            // therefore picks out the children of the selected line when that line is the master.
            return detail.combflag == 0 && detail.combid.Equals(CurrentDetail.onlyid);
        }

        private bool IsReturnableDetail(t_sale_detail_tmpDto detail)
        {
            // A line can be returned only if it has a nonzero id, a positive qty, a subqty below
            // qty, and is not a set-meal line according to IsCombDetail. Example: id 57, qty 3 and
            // subqty 1 gives true. Qty 2 with subqty 2 gives false, as does any line with id 0.
            return detail.id != 0 && detail.qty > decimal.Zero && detail.subqty < detail.qty && !saleDetailTmpBusiness.IsCombDetail(detail);
        }

        private bool IsCombParentOfCurrentDetail(t_sale_detail_tmpDto detail)
        {
            // This finds the line whose onlyid matches the selected line's combid, and
            // additionally requires tpdishflag to be 1.
            return detail.onlyid.Equals(CurrentDetail.combid) && detail.tpdishflag == 1;
        }

        private bool IsCombMasterOfCurrentDetail(t_sale_detail_tmpDto detail)
        {
            // Unlike IsCombParentOfCurrentDetail, this ignores tpdishflag. It also compares with
            // ==, which does not throw when either onlyid or combid is null.
            return detail.onlyid == CurrentDetail.combid;
        }

        private void InvokeDeferredOperation()
        {
            QueryPluFeat();
        }

        /// <summary>
        /// 延时关闭追加面板
        /// </summary>
        private void ClosePopAppendDelayed()
        {
            // The sleep blocks whichever thread calls this for 1500 ms. The append panel therefore
            // stays open, and the append button stays disabled, for that time. The panel is closed
            // before the button is re-enabled.
            Thread.Sleep(1500);
            PopAppendIsOpen = false;
            AppendButtonIsEnabled = true;
        }
    }
}
