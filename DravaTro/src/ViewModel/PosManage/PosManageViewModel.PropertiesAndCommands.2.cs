/*
 * Binds a point-of-sale ordering screen to its data: first- and second-level categories, the dish
 * list, the open bill's lines, the selected line, the member and the payment and option button
 * lists. Each of these is a property whose setter stores a private backing field and raises a
 * change notification. Button presses arrive through RelayCommand properties that only forward to
 * Action methods, so the view never calls the logic directly. Row moves for both category levels
 * read a current position and an upper bound from fields and pass the target position to
 * ProductTypeSetPage or ProductTypeLevel2SetPage. The AI actions share the selected dish or bill
 * line: deleting training data zeroes the dish's AIFeatNum, correction edits a copy of the line
 * and then reloads the bill, and appending locks every line, which then makes correction refuse
 * those lines.
 */
using AutoMapper;
using DravaTro.Update;
using DravaTro.View.PosManage;
using ComBusinessLayer.AIBusiness;
using ComBusinessLayer.BaseBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Command;
using log4net;
using Microsoft.SqlServer.Server;
using Models.ClientModels;
using Models.DtoModels;
using Models.DtoModels.Setting;
using Newtonsoft.Json;
using StyleCommon.CommControls.CMessageBox;
using CMessageBox = StyleCommon.CommControls.CMessageBox;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Windows;
using SeviceLayer;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        #region 绑定界面列表

        /// <summary>
        /// 菜品类别列表
        /// </summary>
        public ObservableCollection<t_bi_typeDto> BindProductTypeList
        {
            // Backing field NjNShdZL7W holds the list. Only assigning a whole new collection goes
            // through this setter. Adding or removing items in the existing collection is reported
            // by the ObservableCollection itself, not by this property.
            get { return NjNShdZL7W; }
            set
            {
                NjNShdZL7W = value;
                RaisePropertyChanged(() => BindProductTypeList);
            }
        }

        /// <summary>
        /// 选中的菜品类别
        /// </summary>
        public t_bi_typeDto SelectProductType
        {
            get { return mZ1SVP4WhS; }
            set
            {
                // The setter stores and notifies without comparing old and new values, so
                // assigning the same category again still raises PropertyChanged.
                mZ1SVP4WhS = value;
                RaisePropertyChanged(() => SelectProductType);
            }
        }
      
        /// <summary>
        /// 菜品类别项每一列宽度
        /// </summary>
        public double ProductTypeItemWidth
        {
            get { return AMhSQ9FUjm; }
            set
            {
                AMhSQ9FUjm = value;
                RaisePropertyChanged(() => ProductTypeItemWidth);
            }
        }

        /// <summary>
        /// 菜品类别项高度
        /// </summary>
        public double ProductBigTypeHeight
        {
            get { return zIgS3rAraO; }
            set
            {
                zIgS3rAraO = value;
                RaisePropertyChanged(() => ProductBigTypeHeight);
            }
        }

        /// <summary>
        /// 菜品二级类别是否显示
        /// </summary>
        public Visibility ProductTypeLevel2Visibility
        {
            get { return YgSS4wWV4s; }
            set
            {
                YgSS4wWV4s = value;
                RaisePropertyChanged(() => ProductTypeLevel2Visibility);
            }
        }

        /// <summary>
        /// 菜品二级类别列表
        /// </summary>
        public ObservableCollection<t_bi_typeDto> BindProductTypeLevel2List
        {
            get { return mZsSyAALht; }
            set
            {
                mZsSyAALht = value;
                RaisePropertyChanged(() => BindProductTypeLevel2List);
            }
        }

        /// <summary>
        /// 选中的菜品二级类别
        /// </summary>
        public t_bi_typeDto SelectProductTypeLevel2
        {
            get { return XTiSbY9bgH; }
            set
            {
                XTiSbY9bgH = value;
                RaisePropertyChanged(() => SelectProductTypeLevel2);
            }
        }

        /// <summary>
        /// 菜品类别按钮上翻页
        /// </summary>
        public ICommand ProductTypePageDownCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand with no CanExecute
                // predicate, so the bound button is always enabled. The lambda only forwards to
                // the Action method, which holds all of the logic; the other parameterless
                // commands below follow the same pattern.
                return new RelayCommand(() =>
                {
                    ActionProductTypePageDownCommand();
                });
            }
        }

        /// <summary>
        /// 菜品类别按钮下翻页
        /// </summary>
        public ICommand ProductTypePageUpCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionProductTypePageUpCommand();
                });
            }
        }
             

        /// <summary>
        /// 选中的菜品列表
        /// </summary>
        public ObservableCollection<t_bi_productDto> BindProductList
        {
            get { return q0ISNaDvQs; }
            set
            {
                q0ISNaDvQs = value;
                RaisePropertyChanged(() => BindProductList);
            }
        }

        /// <summary>
        /// 选中的菜品
        /// </summary>
        public t_bi_productDto SelectProduct
        {
            get { return AkeSBLm7Xv; }
            set
            {
                AkeSBLm7Xv = value;
                RaisePropertyChanged(() => SelectProduct);
            }
        }

        /// <summary>
        /// 当前零售单臨時帳桌的信息
        /// </summary>
        public tableMasterTmpDto CurrentTable
        {
            get { return bkrSStPnD2; }
            set
            {
                // Assigning a table does not recompute the amounts. SetSaleCurrencyAmt runs only
                // from the BindDetailList setter, so a recompute that uses the new table waits for
                // the next BindDetailList assignment.
                bkrSStPnD2 = value;
                RaisePropertyChanged(() => CurrentTable);
            }
        }

       /// <summary>
       /// 零售单临時帐详情列表
       /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> BindDetailList
        {
            get { return qHuSH3Quhi; }
            set
            {
                qHuSH3Quhi = value;
                // SetSaleCurrencyAmt receives the new list together with the current SettleAmtInfo
                // and CurrentTable before the view is notified. It runs only when the whole
                // collection is replaced, not when lines are added to or removed from the existing
                // collection.
                SetSaleCurrencyAmt(value, SettleAmtInfo, CurrentTable);
                RaisePropertyChanged(() => BindDetailList);
            }
        }

        /// <summary>
        /// 当前选中的零售单详情
        /// </summary>
        public t_sale_detail_tmpDto CurrentDetail
        {
            get { return OdPSfsScAQ; }
            set
            {
                OdPSfsScAQ = value;
                RaisePropertyChanged(() => CurrentDetail);
                // RefreshButtonContent runs after every assignment, including a null selection or
                // the same line assigned again, because the setter performs no comparison.
                RefreshButtonContent();
            }
        }

        /// <summary>
        /// 直接输入菜品编码
        /// </summary>
        public string InputCode
        {
            get { return tA7SRDBGkL; }
            set
            {
                tA7SRDBGkL = value;
                RaisePropertyChanged(() => InputCode);
            }
        }

        /// <summary>
        /// 输入餐桌号
        /// </summary>
        public string FastFoodTableNo
        {
            get { return NvgS5EGbPv; }
            set
            {
                NvgS5EGbPv = value;
                RaisePropertyChanged(() => FastFoodTableNo);
            }
        }

        /// <summary>
        /// 切换单详情状态
        /// </summary>
        public int DetailOrderCheckedFlag
        {
            get { return aKXSe3fLl6; }
            set
            {
                aKXSe3fLl6 = value;
                RaisePropertyChanged(() => DetailOrderCheckedFlag);
            }
        }

        /// <summary>
        /// 重打标签详情状态
        /// </summary>
        public int DetailReWeightFlag
        {
            get { return tCISX1rt02; }
            set
            {
                tCISX1rt02 = value;
                RaisePropertyChanged(() => DetailReWeightFlag);
            }
        }

        /// <summary>
        /// 餐桌赠送按钮提示
        /// </summary>
        public string PresentButtonContent
        {
            get { return CDUSOSY3av; }
            set
            {
                CDUSOSY3av = value;
                RaisePropertyChanged(() => PresentButtonContent);
            }
        }

        /// <summary>
        /// 挂单按钮提示
        /// </summary>
        public string HangButtonContent
        {
            get { return AWDSotgsZZ; }
            set
            {
                AWDSotgsZZ = value;
                RaisePropertyChanged(() => HangButtonContent);
            }
        }

        /// <summary>
        /// 等叫按钮提示
        /// </summary>
        public string CallButtonContent
        {
            get { return lkfSaLnikD; }
            set
            {
                lkfSaLnikD = value;
                RaisePropertyChanged(() => CallButtonContent);
            }
        }

        /// <summary>
        /// 催菜按钮提示
        /// </summary>
        public string UrgeButtonContent
        {
            get { return Ms8SZPVnXP; }
            set
            {
                Ms8SZPVnXP = value;
                RaisePropertyChanged(() => UrgeButtonContent);
            }
        }

        /// <summary>
        /// 正在支付标志
        /// </summary>
        public bool isPaying
        {
            get { return jdFScDmlUx; }
            set
            {
                jdFScDmlUx = value;
                // The flag is handed to ChangePayingShow, and no PropertyChanged is raised for
                // isPaying itself, so a binding directly on this property is not refreshed by this
                // setter.
                ChangePayingShow(value);
            }
        }

        /// <summary>
        /// 结账金额信息
        /// </summary>
        public SettleAmtDto SettleAmtInfo
        {
            get { return zc4S9LkqmL; }
            set
            {
                zc4S9LkqmL = value;
                RaisePropertyChanged(() => SettleAmtInfo);
            }
        }

        /// <summary>
        /// 会员信息
        /// </summary>
        public t_vip_infoDto Member
        {
            get { return gYxSsGhbo2; }
            set
            {
                gYxSsGhbo2 = value;
                RaisePropertyChanged(() => Member);
                // MemberLoginButtonContent is computed from the same backing field, so it is
                // re-announced here. Without this, the button caption would keep showing the
                // previous login state.
                RaisePropertyChanged(() => MemberLoginButtonContent);
            }
        }

        /// <summary>
        /// 会员登录按钮提示
        /// </summary>
        public string MemberLoginButtonContent
        {
            get
            {
                // The caption follows the backing field: with a member loaded the button reads
                // "退出会员", and with null it reads "会员登录".
                if (gYxSsGhbo2 != null)
                {
                    return "退出会员";
                }
                else
                {
                    return "会员登录";
                }
            }
            set
            {
                rdFSvcVBdI = value;
                RaisePropertyChanged(() => MemberLoginButtonContent);
            }
        }

        /// <summary>
        /// 快餐的结算按钮列表
        /// </summary>
        public ObservableCollection<t_bi_paywayDto> FastPayList
        {
            get { return SxRSAnB6MR; }
            set
            {
                SxRSAnB6MR = value;
                RaisePropertyChanged(() => FastPayList);
            }
        }

        /// <summary>
        /// 是否展示菜品键盘面板
        /// </summary>
        public bool ShowKbPopup
        {
            get { return QW8SWOPrFW; }
            set
            {
                QW8SWOPrFW = value;
                // This notification names the property with a string literal instead of an
                // expression, so renaming the property without also updating this string silently
                // breaks its binding. The same holds for the other string-notified properties
                // below.
                RaisePropertyChanged("ShowKbPopup");
            }
        }

        /// <summary>
        /// 快餐按钮列表
        /// </summary>
        public ObservableCollection<t_bi_button_sortDto> SnackButtonList
        {
            get { return CABSCoZAER; }
            set
            {
                CABSCoZAER = value;
                RaisePropertyChanged("SnackButtonList");
            }
        }

        /// <summary>
        /// 快餐固定按钮列表
        /// </summary>
        public ObservableCollection<t_bi_button_sortDto> SnackGDButtonList
        {
            get { return sMqSkdriKP; }
            set
            {
                sMqSkdriKP = value;
                RaisePropertyChanged("SnackGDButtonList");
            }
        }

        /// <summary>
        /// 更多按钮弹出框是否打开
        /// </summary>
        public bool PosMoreIsOpen
        {
            get { return vAiST0Unu8; }
            set
            {
                vAiST0Unu8 = value;
                // PosMoreIsOpen is notified by string as well, and the string must match the
                // property name exactly.
                RaisePropertyChanged("PosMoreIsOpen");
            }
        }

        /// <summary>
        /// 店小二下单页 - 店小二按钮展示的列表 - 算法
        /// </summary>
        public ObservableCollection<t_bi_button_sortDto> DinnerButtonList
        {
            get { return YdDS8ciIOd; }
            set
            {
                YdDS8ciIOd = value;
                RaisePropertyChanged("DinnerButtonList");
            }
        }

        /// <summary>
        /// 店小二下单页 - 店小二按钮展示的列表 - 固定
        /// </summary>
        public ObservableCollection<t_bi_button_sortDto> DinnerGDButtonList
        {
            get { return AsgSPUm0PJ; }
            set
            {
                AsgSPUm0PJ = value;
                RaisePropertyChanged("DinnerGDButtonList");
            }
        }

        /// <summary>
        /// 是否必点
        /// </summary>
        public bool ischeckmust
        {
            get { return WQNSG7c8iv; }
            set
            {
                // No change notification is raised, so the view does not see updates to this flag
                // after it has bound.
                WQNSG7c8iv = value;
            }
        }
        #endregion
   

        /// <summary>
        /// 零售单返回上一页
        /// </summary>
        public ICommand TablePosGoBackCommand
        {
            get 
            {
                return new RelayCommand(() =>
                {
                    ActionTablePosGoBack();
                });
            }
        }

        /// <summary>
        /// 选中菜品是组合菜，点击套数增加按钮
        /// </summary>
        public ICommand DetailNumAddCommand
        {
            get 
            {
                return new RelayCommand(() => 
                {
                    ActionDetailNumAdd();
                });
            }
        }

        /// <summary>
        /// 选中菜品是组合菜，点击套数减少按钮
        /// </summary>
        public ICommand DetailNumDecCommand
        {
            get 
            {
                return new RelayCommand(() =>
                {
                    ActionDetailNumDec();
                });
            }
        }

        /// <summary>
        /// 选中菜品是组合菜，编辑套数
        /// </summary>
        public ICommand DetailNumEditCommand
        {
            get 
            {
                return new RelayCommand(() =>
                {
                    ActionDetailNumEdit();
                });
            }
        }
      
        /// <summary>
        /// 临时菜加料
        /// </summary>
        public ICommand DetailUnitMemoCommand
        {
            get 
            {
                return new RelayCommand(() => 
                {
                    ActionDetailUnitMemo();
                });
            }
        }

        /// <summary>
        /// 删除选中菜品
        /// </summary>
        public ICommand DetailDeleteCommand
        {
            get 
            {
                return new RelayCommand(() =>
                {
                    ActionDetailDelete();
                });
            }
        }

        /// <summary>
        /// 选中菜品折扣
        /// </summary>
        public ICommand DetailDiscountCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionDetailDiscount();
                });
            }
        }

        /// <summary>
        /// 选中菜品改价
        /// </summary>
        public ICommand DetailPriceCommand
        {
            get 
            {
                return new RelayCommand(() =>
                {
                    ActionDetailPrice();
                });
            }
        }

        /// <summary>
        /// 退菜
        /// </summary>
        public ICommand DetailReturnCommand
        {
            get 
            {
                return new RelayCommand(() =>
                {
                    ActionDetailReturn();
                });
            }
        }

        /// <summary>
        /// 赠菜
        /// </summary>
        public ICommand DetailPresentCommand
        {
            get 
            {
                return new RelayCommand(() =>
                {
                    ActionDetailPresent();
                });
            }
        }

        /// <summary>
        /// 挂单
        /// </summary>
        public ICommand DetailHangCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionDetailHang();
                });
            }
        }

        /// <summary>
        /// 重打标签
        /// </summary>
        public ICommand DetailReWeightCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionDetailReWeight();
                });
            }
        }

        /// <summary>
        /// 等叫
        /// </summary>
        public ICommand DetailCallCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionDetailCall();
                });
            }
        }

        /// <summary>
        /// 催菜
        /// </summary>
        public ICommand DetailHurryCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionDetailHurry();
                });
            }
        }

        /// <summary>
        /// 下单按钮
        /// </summary>
        public ICommand OrderCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionOrder();
                });
            }
        }

        /// <summary>
        /// 下单并结算按钮
        /// </summary>
        public ICommand OrderAndPayCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionOrderAndPayCommand();
                });
            }
        }

        /// <summary>
        /// 结算按钮
        /// </summary>
        public ICommand PayCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionPay();
                });
            }
        }

        /// <summary>
        /// 选中的菜品类别
        /// </summary>
        public ICommand SelectedProductTypeCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionSelectedProductTypeCommand();
                });
            }
        }
      
        /// <summary>
        /// 菜品上翻页
        /// </summary>
        public ICommand ProductPageUpCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionProductPageUpCommand();
                });
            }
        }

        /// <summary>
        /// 菜品下翻页
        /// </summary>
        public ICommand ProductPageDownCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionProductPageDownCommand();
                });
            }
        }

        /// <summary>
        /// 选中的菜品
        /// </summary>
        public ICommand SelectedProductCommand
        {
            get 
            {
                return new RelayCommand(() =>
                {
                    ActionSelectedProductCommand();
                });
            }
        }

        /// <summary>
        /// 详情切换到新的状态
        /// </summary>
        public ICommand DetailSwitchToNewCheckedCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionDetailSwitchToNewChecked();
                });
            }
        }

        /// <summary>
        /// 详情切换到旧的状态
        /// </summary>
        public ICommand DetailSwitchToOldCheckedCommand
        {
            get 
            {
                return new RelayCommand(() =>
                {
                    ActionDetailSwitchToOldChecked();
                });
            }
        }

        /// <summary>
        /// 清空整个零售单
        /// </summary>
        public ICommand DetailDeleteALLCommand
        {
            get 
            {
                return new RelayCommand(() =>
                {
                    ActionDetailDeleteALL();
                });
            }
        }

        /// <summary>
        /// 点击了更多按钮
        /// </summary>
        public ICommand DetailMoreCommand
        {
            get 
            {
                return new RelayCommand(() =>
                {
                    ActionDetailMore();
                });
            }
        }

        /// <summary>
        /// 详情套餐
        /// </summary>
        public ICommand DetailPackageCommand
        {
            get 
            {
                return new RelayCommand(() =>
                {
                    ActionDetailPackage();
                });
            }
        }

        /// <summary>
        /// 编辑用餐人数
        /// </summary>
        public ICommand EditPersonCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionEditPersonCommand();
                });
            }
        }

        /// <summary>
        /// 单据折扣
        /// </summary>
        public ICommand BillDiscountCommand
        {
            get 
            {
                return new RelayCommand(() =>
                {
                    ActionBillDiscount();
                });
            }
        }

        /// <summary>
        /// 临时菜
        /// </summary>
        public ICommand AddTempProductCommand
        {
            get 
            {
                return new RelayCommand(() =>
                {
                    ActionAddTempProduct();
                });
            }
        }

        /// <summary>
        /// 增加套餐
        /// </summary>
        public ICommand DetailSelectCombCommand
        {
            get 
            {
                return new RelayCommand(() =>
                {
                    ActionDetailSelectComb();
                });
            }
        }

        /// <summary>
        /// 会员登录
        /// </summary>
        public ICommand MemberLoginCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionMemberLoginCommand();
                });
            }
        }

        /// <summary>
        /// 输入餐桌号 - 用于快餐
        /// </summary>
        public ICommand InputTableNoCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionInputTableNoCommand();
                });
            }
        }

        /// <summary>
        /// 在线支付
        /// </summary>
        public ICommand OnlinePayCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionOnlinePay();
                });
            }
        }

        /// <summary>
        /// 打开菜品键盘面板
        /// </summary>
        public ICommand ShowKeyboardCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionShowKeyboardCommand();
                });
            }
        }

        /// <summary>
        /// 菜品二级类别上翻页
        /// </summary>
        public ICommand ProductTypeLevel2PageDownCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionProductTypeLevel2PageDownCommand();
                });
            }
        }

        /// <summary>
        /// 菜品二级类别下翻页
        /// </summary>
        public ICommand ProductTypeLevel2PageUpCommand
        {
            get 
            {
                return new RelayCommand(() =>
                {
                    ActionProductTypeLevel2PageUpCommand();
                });
            }
        }

        /// <summary>
        /// 选中的菜品二级类
        /// </summary>
        public ICommand SelectedProductTypeLevel2Command
        {
            get 
            {
                return new RelayCommand(() =>
                {
                    ActionSelectedProductTypeLevel2Command();
                });
            }
        }

        /// <summary>
        /// 会员支付
        /// </summary>
        public ICommand MemberPayCommand
        {
            get 
            {
                return new RelayCommand(() =>
                {
                    ActionMemberPay();
                });
            }
        }

        /// <summary>
        /// 快餐点击了一个快速结算按钮
        /// </summary>
        public ICommand FastFoodFastPayCommand
        {
            get
            {
                // The button's CommandParameter arrives as an untyped object and is passed on
                // as-is to ActionFastFoodFastPayCommand.
                return new RelayCommand<object>((obj) =>
                {
                    ActionFastFoodFastPayCommand(obj);
                });
            }
        }

        /// <summary>
        /// 店小二下单页 - 点击了店小二按钮的按钮
        /// </summary>
        public ICommand PosOptionCommand
        {
            get
            {
                // The typed command hands the bound button's t_bi_button_sortDto to
                // ActionPosOptionCommand, so the view must supply that type as the
                // CommandParameter.
                return new RelayCommand<t_bi_button_sortDto>((obj) =>
                {
                    ActionPosOptionCommand(obj);
                });
            }
        }
        
        /// <summary>
        /// 店小二下单页 - 点击了店小二更多按钮的按钮
        /// </summary>
        public ICommand PosMoreCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionPosMoreAction();
                });
            }
        }

        /// <summary>
        /// 店小二下单页 - 点击了菜品详情底部的设置保存按钮
        /// </summary>
        public ICommand SaveDetailCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionSaveDetailCommand();
                });
            }
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        public ICommand OpenCashBoxCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionOpenCashBoxCommand();
                });
            }
        }

        /// <summary>
        /// 打印助手
        /// </summary>
        public ICommand PrintCustomBillCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionPrintCustomBillCommand();
                });
            }
        }

        /// <summary>
        /// 是否为备份的菜品类别
        /// </summary>
        private bool IsSelectProductTypeBak(t_bi_typeDto item)
        {
            // Matches on typeid rather than on the object reference, so a category from a freshly
            // loaded list still matches the stored WLYSdlr7Rg. WLYSdlr7Rg must not be null when
            // this is called.
            return item.typeid == WLYSdlr7Rg.typeid;
        }

        /// <summary>
        /// 菜品类别移到下一行
        /// </summary>
        private void ProductTypeNextRow()
        {
            // VJtSJYCZ7M is the current position and n3NSlvFjic is its upper bound. A position of
            // 0 moves nothing. Example: at 2 with a bound of 3, the method passes 3 to
            // ProductTypeSetPage; at 3 of 3 the call does nothing.
            if (VJtSJYCZ7M > 0 && VJtSJYCZ7M < n3NSlvFjic)
            {
                int index = VJtSJYCZ7M + 1;
                ProductTypeSetPage(index);
            }
        }

        /// <summary>
        /// 菜品类别移到上一行
        /// </summary>
        private void ProductTypePrevRow()
        {
            // The position never goes below 1: from 1 or 0 nothing happens, and from 3 the method
            // passes 2 to ProductTypeSetPage.
            if (VJtSJYCZ7M > 1)
            {
                int index = VJtSJYCZ7M - 1;
                ProductTypeSetPage(index);
            }
        }

        /// <summary>
        /// 菜品二级类别移到下一行
        /// </summary>
        private void ProductTypeLevel2NextRow()
        {
            // This uses the same rule as the first level, with BMkSn6JOs7 as the position and
            // BQbSwkGBNX as the bound. Example: at 1 of 4 the method passes 2 to
            // ProductTypeLevel2SetPage.
            if (BMkSn6JOs7 > 0 && BMkSn6JOs7 < BQbSwkGBNX)
            {
                int index = BMkSn6JOs7 + 1;
                ProductTypeLevel2SetPage(index);
            }
        }

        /// <summary>
        /// 菜品二级类别移到上一行
        /// </summary>
        private void ProductTypeLevel2PrevRow()
        {
            // The second level also stops at 1, so moving back from 1 leaves the position
            // unchanged.
            if (BMkSn6JOs7 > 1)
            {
                int index = BMkSn6JOs7 - 1;
                ProductTypeLevel2SetPage(index);
            }
        }

        /// <summary>
        /// 快餐 - AI设备删除菜品训练数据
        /// </summary>
        private void ActionFastFoodDeleteAiFeat()
        {
            // A dish must be selected first, and nothing is sent until the user confirms.
            if (SelectProduct == null)
            {
                CMessageBox.CMessageBox.Show("请先选择一个菜品！", MessageBoxMode.Primary, "");
                return;
            }

            CMessageBoxResult ret = CMessageBox.CMessageBox.Show("确定删除菜品 [" + SelectProduct.name + "] AI识别训练数据吗？", CMessageBoxButton.OKCancel);
            // Any result other than OK, including Cancel, leaves the training data untouched.
            if (ret != CMessageBoxResult.OK)
            {
                return;
            }

            // DeleteStudyData reports failure through BusinessResult. On failure its Message is
            // shown and the dish keeps its current AIFeatNum.
            BusinessResult res = AIFoodBusiness.DeleteStudyData(SelectProduct);
            if (!res.Success)
            {
                CMessageBox.CMessageBox.Show(res.Message, MessageBoxMode.Primary, "");
                return;
            }

            CMessageBox.CMessageBox.ShowOK(Constants.OperSuccess,"",MessageBoxMode.Primary);

            // The local AIFeatNum is zeroed only after a successful delete. This keeps the shown
            // dish consistent without reloading the dish list.
            SelectProduct.AIFeatNum = 0;
        }

        /// <summary>
        /// AI设备分页处理
        /// </summary>
        private void ActionFastFoodAiProductPage()
        {
            // Paging cells sit in the product list as entries whose productid equals
            // Constants.UpPageFlag or Constants.DownPageFlag, and selecting one pages the list
            // instead of choosing a dish. Any other productid falls through with no effect.
            if(SelectProduct.productid == Constants.UpPageFlag)
            {
                ActionProductPageUpCommand();
                return;
            }

            if(SelectProduct.productid == Constants.DownPageFlag)
            {
                ActionProductPageDownCommand();
                return;
            }
        }

        /// <summary>
        /// 点击了侧边栏菜品操作 - 矫正菜品
        /// </summary>
        private void ActionDetailAiCorrect()
        {
            // Correction runs only when AIOperType is 0; any other value returns without a
            // message.
            if(AIOperType != 0)
            {
                return;
            }
            if(CurrentDetail == null)
            {
                CMessageBox.CMessageBox.Show("请先选择一个菜品！", MessageBoxMode.Primary, "");
                return;
            }
            // A line needs both a non-zero AiTargetID and a non-zero AiMatchID; if either is 0,
            // the user is told the line cannot be corrected.
            if(CurrentDetail.AiTargetID == 0 || CurrentDetail.AiMatchID == 0)
            {
                CMessageBox.CMessageBox.Show("该菜品不能矫正", MessageBoxMode.Primary, "");
                return;
            }
            // Lines locked by ActionDetailAiAppend, with AiAppendLockFlag set to 1, are refused
            // here.
            if(CurrentDetail.AiAppendLockFlag == 1)
            {
                CMessageBox.CMessageBox.Show("该菜品已经追菜，无法矫正", MessageBoxMode.Primary, "");
                return;
            }

            // The dialog works on a deep copy, so edits made in the form never change the bound
            // CurrentDetail directly. The updated values reach the screen only through the reload
            // below.
            t_sale_detail_tmpDto Detail = CurrentDetail.DeepClone();

            //记录矫正日志
            SeviceLayer.Log4NetService.NotesToFile($"【{Detail.productcode}-{Detail.productname}】-{Detail.AiMatchID}-{Detail.AiTargetID}被矫正");

            //弹出表单
            AIPosCorrectView win = new AIPosCorrectView(Detail);
            // ShowDialog returns bool?. Only an explicit false aborts, so both true and null go on
            // to the reload.
            bool? result = win.ShowDialog(OwnerWindow);
            if(result == false)
            {
                return;
            }

            //矫正不为空，刷新菜品详情列表
            System.Threading.Thread.Sleep(500);
            // GetPosBillInfo reloads the bill so the list picks up what the correction changed.
            // The preceding half-second Thread.Sleep blocks the thread that runs the command while
            // it waits.
            GetPosBillInfo();
        }


        /// <summary>
        /// 点击了追菜按钮
        /// </summary>
        private void ActionDetailAiAppend()
        {
            //数据设置
            PopAppendIsOpen = true;                
            // The append popup is opened and the append button is disabled, so it cannot be
            // pressed again while this append is in progress.
            AppendButtonIsEnabled = false;
            // StartHmPush runs on a thread-pool task that is not awaited, so this method continues
            // at once with the bookkeeping below.
            Task.Run(StartHmPush);

            //最大追菜序号重置
            if (DetailList?.Count() > 0 && DetailList.Max(y => y.AiAppendSeqNo) == 0)
            {
                MaxAiAppendSeqNo = 1;
                DetailList[0].AiAppendSeqNo = 1;
            }


            //设置菜品追菜标志
            foreach (var item in DetailList)
            {
                // Every existing line is locked with AiAppendLockFlag = 1, which
                // ActionDetailAiCorrect checks before refusing to correct that line.
                item.AiAppendLockFlag = 1;
            }
        }
    }
}
