/*
 * Drives a member management screen. Staff look a member up by typed code or by card reader, the
 * first hit becomes SelectMember, and nearly every other action works on that selected member.
 * Selecting a member resets the sub tab, clears the consumption detail list and recomputes which
 * card status buttons show. Operations either call the member web API directly, or open a modal
 * dialog and, unless it returns false, reload the member with RefreshSelectMember and copy the
 * fresh values onto the matching row of MemberList. Three paged grids and the coupon list share
 * one pattern: an init step creates criteria and footer, a query loads page 1 with totals, and
 * page up/down reload neighbouring pages.
 */
using ComBusinessLayer.BaseBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.ReportModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberManageViewModel : BaseViewModel
    {
        #region 字段
        /// <summary>
        /// Web API business object behind every server read and write here: search, detail and
        /// coupon pages, card status changes, member updates, member reloads and settle numbers.
        /// </summary>
        private ComBusinessLayer.IWebApiBusiness.IApiMemberBusiness webApiMemberBi = new ComBusinessLayer.WebApiBusiness.ApiMemberBusiness();
        /// <summary>
        /// Local member business object; supplies the operation type lists for the filters and the
        /// vip type lookup used by the point exchange checks.
        /// </summary>
        private ComBusinessLayer.IBaseBusiness.IMemberBusinss memberBi = new ComBusinessLayer.BaseBusiness.MemberBusinss();
        /// <summary>
        /// Card reader access; every caller treats a blank ReadCard result as "no card found" and
        /// stops there.
        /// </summary>
        private ComBusinessLayer.IBaseBusiness.IDevBusiness.IICCardBusiness iccardBi = new ComBusinessLayer.BaseBusiness.DevBusiness.ICCardBusiness();
        /// <summary>
        /// Print model business object, used only by ReprintTicketAction.
        /// </summary>
        private ComBusinessLayer.IBaseBusiness.IPrnModelBusiness prnModelBi = new ComBusinessLayer.BaseBusiness.PrnModelBusiness();
        /// <summary>
        /// Backing field for SelectMember; write through the property, not this field, so that
        /// SelectMemberChanged runs and the status buttons follow the member.
        /// </summary>
        private t_vip_infoDto selectMember;
        private string inputCode;
        private ObservableCollection<t_vip_infoDto> _MemberList = new ObservableCollection<t_vip_infoDto>();
        private Visibility _StatusOpenVisibility = Visibility.Collapsed;
        private Visibility _StatusStopVisibility = Visibility.Collapsed;
        private Visibility _StatusLossVisibility = Visibility.Collapsed;
        private Visibility _StatusVoidVisibility = Visibility.Collapsed;
        private Visibility _StatusDelayVisibility = Visibility.Collapsed;
        private Visibility _StatusReNewVisibility = Visibility.Collapsed;
        private bool _popICOpen;
        private int selectedtab;//默认显示的TabItem
        private int subselectedtab;
        private Visibility _ICCardOperVisibility = Visibility.Collapsed;//可视性
        /// <summary>
        /// Re-entry guard for the card reader commands. It is a plain field without change
        /// notification, so it only makes repeated commands return early. The card methods set it
        /// only when a reader is actually used, and clear it on each exit path after that point.
        /// </summary>
        private bool IsBusy;//是否忙
        /// <summary>
        /// Stays collapsed unless LoadBillSettle finds that the store allows bill settling.
        /// </summary>
        private Visibility _BillSettleVisibility = Visibility.Collapsed;
        #endregion

        #region 
        /// <summary>
        /// 重打小票按钮可视性
        /// </summary>
        public virtual Visibility ReprintVipTradeDetailVisibility
        {
            get
            {
                // Only records whose opertype is the JSAPI consume type can be reprinted; every
                // other type hides the button. The view learns of changes because the
                // CurrVipSalePayDetail setter also raises a change for this property.
                if (CurrVipSalePayDetail.opertype == ((int)EnumVipInfo.EnumVipTradeType.ConsumeApiJsapi).ToString())
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }
        #endregion

        public MemberManageViewModel()
        {
            // Loaded once, when the screen is created; later member selections don't reload it.
            OperTypeList = memberBi.GetOperTypeList();
            // CardReaderPort holds the port chosen in the settings, "NONE" for no reader (as
            // ICCardBusiness reads it). Any other value means a reader is configured, and the IC
            // card menu is shown.
            if (CommBusiness.displayCashboxParam.CardReaderPort != "NONE")
            {
                ICCardOperVisibility = Visibility.Visible;
            }
            else
            {
                ICCardOperVisibility = Visibility.Collapsed;
            }
            // Decides once, at construction, whether the bill settle button and its operation
            // types are available.
            LoadBillSettle();
        }

        #region 属性
        public ObservableCollection<t_vip_infoDto> MemberList
        {
            get { return _MemberList; }
            set
            {
                _MemberList = value;
                RaisePropertyChanged(() => MemberList);
            }
        }
        public t_vip_infoDto SelectMember
        {
            get { return selectMember; }
            set
            {
                selectMember = value;
                // SelectMemberChanged runs before the change notice, so bound views receive the
                // reset sub tab, the cleared detail list and the new status buttons together with
                // the new member.
                SelectMemberChanged();
                RaisePropertyChanged(() => SelectMember);
            }
        }
        public string InputCode
        {
            get { return inputCode; }
            set
            {
                inputCode = value;
                RaisePropertyChanged(() => InputCode);
            }
        }
        /// <summary>
        /// 读卡窗体loading
        /// </summary>
        public bool popICOpen
        {
            get { return _popICOpen; }
            set
            {
                _popICOpen = value;
                RaisePropertyChanged(() => popICOpen);
            }
        }
        /// <summary>
        /// 默认显示 TabItem
        /// </summary>
        public int TabSelectedIndex
        {
            get { return selectedtab; }
            set
            {
                selectedtab = value;
                // The tab change handler runs before the notice, so the criteria for tabs 1 and 2
                // exist by the time their content binds to them.
                TabSelectedChange(value);
                RaisePropertyChanged(() => TabSelectedIndex);
            }
        }
        public int SubTabSelectedIndex
        {
            get { return subselectedtab; }
            set
            {
                subselectedtab = value;
                // Picking sub tab 1 reloads the coupon list from page 1 on every selection, not
                // just the first one.
                SubTabSelectedChange(value);
                RaisePropertyChanged(() => SubTabSelectedIndex);
            }
        }

        /// <summary>
        /// The six status visibilities are written only by VipCardStatus_Set; each one shows one
        /// card status command for the selected member.
        /// </summary>
        public Visibility StatusOpenVisibility
        {
            get
            {
                return _StatusOpenVisibility;
            }
            set
            {
                _StatusOpenVisibility = value;
                RaisePropertyChanged(() => StatusOpenVisibility);
            }
        }
        public Visibility StatusStopVisibility
        {
            get
            {
                return _StatusStopVisibility;
            }
            set
            {
                _StatusStopVisibility = value;
                RaisePropertyChanged(() => StatusStopVisibility);
            }
        }
        public Visibility StatusLossVisibility
        {
            get
            {
                return _StatusLossVisibility;
            }
            set
            {
                _StatusLossVisibility = value;
                RaisePropertyChanged(() => StatusLossVisibility);
            }
        }
        public Visibility StatusVoidVisibility
        {
            get { return _StatusVoidVisibility; }
            set
            {
                _StatusVoidVisibility = value;
                RaisePropertyChanged(() => StatusVoidVisibility);
            }
        }
        public Visibility StatusDelayVisibility
        {
            get { return _StatusDelayVisibility; }
            set
            {
                _StatusDelayVisibility = value;
                RaisePropertyChanged(() => StatusDelayVisibility);
            }
        }
        public Visibility StatusReNewVisibility
        {
            get { return _StatusReNewVisibility; }
            set
            {
                _StatusReNewVisibility = value;
                RaisePropertyChanged(() => StatusReNewVisibility);
            }
        }
        /// <summary>
        /// IC卡操作可视性
        /// </summary>
        public Visibility ICCardOperVisibility
        {
            get { return _ICCardOperVisibility; }
            set
            {
                _ICCardOperVisibility = value;
                RaisePropertyChanged(() => ICCardOperVisibility);
            }
        }
        /// <summary>结账按钮可视性</summary>
        public Visibility BillSettleVisibility
        {
            get { return _BillSettleVisibility; }
            set
            {
                _BillSettleVisibility = value;
                RaisePropertyChanged(() => BillSettleVisibility);
            }
        }

        #region 消費明細
        /// <summary>消费明细条件实体类</summary>
        private QueryCriteriaModel vipSalePayDetailCriteria = new QueryCriteriaModel();

        /// <summary>消费明细页脚实体类</summary>
        private PageFooterModel vipSalePayDetailFooter;
        /// <summary>
        /// Null until VipSalePayDetailInit runs. The consumption query reads PageSize from it, so
        /// the init command has to come before the first query.
        /// </summary>
        public PageFooterModel VipSalePayDetailFooter
        {
            get { return vipSalePayDetailFooter; }
            set
            {
                vipSalePayDetailFooter = value;
                RaisePropertyChanged(() => VipSalePayDetailFooter);
            }
        }

        public QueryCriteriaModel VipSalePayDetailCriteria
        {
            get { return vipSalePayDetailCriteria; }
            set
            {
                vipSalePayDetailCriteria = value;
                RaisePropertyChanged(() => VipSalePayDetailCriteria);
            }
        }
        /// <summary>
        /// Cleared in place on init and on member change, and replaced wholesale by each page
        /// query.
        /// </summary>
        private ObservableCollection<VipSalePayDetailReportModel> vipSalePayDetailList = new ObservableCollection<VipSalePayDetailReportModel>();
        /// <summary>消费明细集合</summary>
        public ObservableCollection<VipSalePayDetailReportModel> VipSalePayDetailList
        {
            get { return vipSalePayDetailList; }
            set
            {
                vipSalePayDetailList = value;
                RaisePropertyChanged(() => VipSalePayDetailList);
            }
        }
        #endregion
        #region 消费明细详情
        /// <summary>页脚实体类</summary>
        private PageFooterModel vipSalePayDetailMoreFooter;
        public PageFooterModel VipSalePayDetailMoreFooter
        {
            get { return vipSalePayDetailMoreFooter; }
            set
            {
                vipSalePayDetailMoreFooter = value;
                RaisePropertyChanged(() => VipSalePayDetailMoreFooter);
            }
        }

        /// <summary>消费明细详情查询条件</summary>
        private QueryCriteriaModel vipSalePayDetailMoreCriteria;
        /// <summary>
        /// Null until the detail records tab is first selected. TabSelectedChange uses that null as
        /// its "not yet initialized" signal.
        /// </summary>
        public QueryCriteriaModel VipSalePayDetailMoreCriteria
        {
            get { return vipSalePayDetailMoreCriteria; }
            set
            {
                vipSalePayDetailMoreCriteria = value;
                RaisePropertyChanged(() => VipSalePayDetailMoreCriteria);
            }
        }

        /// <summary> 消费明细详情 </summary>
        private ObservableCollection<VipSalePayDetailReportModel> vipSalePayDetailMoreList = new ObservableCollection<VipSalePayDetailReportModel>();
        public ObservableCollection<VipSalePayDetailReportModel> VipSalePayDetailMoreList
        {
            get { return vipSalePayDetailMoreList; }
            set
            {
                vipSalePayDetailMoreList = value;
                RaisePropertyChanged(() => VipSalePayDetailMoreList);
            }
        }

        /// <summary>
        /// Starts as an empty model so the reprint visibility getter has a record to read before
        /// any row is selected.
        /// </summary>
        private VipSalePayDetailReportModel curr_vipSalePayDetail = new VipSalePayDetailReportModel();
        //当前选中的实体
        public VipSalePayDetailReportModel CurrVipSalePayDetail { get { return curr_vipSalePayDetail; } set { curr_vipSalePayDetail = value; RaisePropertyChanged(() => CurrVipSalePayDetail); RaisePropertyChanged(() => ReprintVipTradeDetailVisibility); } }
        /// <summary> 消费类型列表 </summary>
        private ObservableCollection<Object> operTypeList = new ObservableCollection<Object>();
        /// <summary>
        /// Filled once from memberBi in the constructor.
        /// </summary>
        public ObservableCollection<Object> OperTypeList
        {
            get { return operTypeList; }
            set
            {
                operTypeList = value;
                RaisePropertyChanged(() => OperTypeList);
            }
        }
        #endregion
        #region 会员卡状态
        private bool _popOpenCardStatus;
        /// <summary>
        /// Toggled by VipCardStatus after its permission check; it only opens or closes the status
        /// popup.
        /// </summary>
        public bool popOpenCardStatus
        {
            get { return _popOpenCardStatus; }
            set
            {
                _popOpenCardStatus = value;
                RaisePropertyChanged(() => popOpenCardStatus);
            }
        }
        #endregion
        #region 会员优惠券
        private ObservableCollection<Models.ClientModels.VipFavourableDto> vipFavList = new ObservableCollection<Models.ClientModels.VipFavourableDto>();
        public ObservableCollection<Models.ClientModels.VipFavourableDto> VipFavList
        {
            get { return vipFavList; }
            set
            {
                vipFavList = value;
                RaisePropertyChanged(() => VipFavList);
            }
        }

        private Models.ClientModels.VipFavourableDto selectVipFav;
        public Models.ClientModels.VipFavourableDto SelectVipFav
        {
            get { return selectVipFav; }
            set
            {
                selectVipFav = value;
                RaisePropertyChanged(() => SelectVipFav);
            }
        }
        /// <summary>页脚实体类</summary>
        private PageFooterModel vipFavListFooter;
        /// <summary>
        /// Created lazily with six rows per page the first time the coupon sub tab is opened, then
        /// kept for later visits.
        /// </summary>
        public PageFooterModel VipFavListFooter
        {
            get { return vipFavListFooter; }
            set
            {
                vipFavListFooter = value;
                RaisePropertyChanged(() => VipFavListFooter);
            }
        }
        #endregion
        #region 会员结账
        /// <summary>页脚实体类</summary>
        private PageFooterModel vipSettleDetailFooter;
        public PageFooterModel VipSettleDetailFooter
        {
            get { return vipSettleDetailFooter; }
            set
            {
                vipSettleDetailFooter = value;
                RaisePropertyChanged(() => VipSettleDetailFooter);
            }
        }
        /// <summary>结账明细查询条件</summary>
        private QueryCriteriaModel vipSettleDetailCriteria;
        /// <summary>
        /// Like the detail records criteria, null until tab 2 is first selected, which triggers
        /// ActionVipSettleDetailInit.
        /// </summary>
        public QueryCriteriaModel VipSettleDetailCriteria
        {
            get { return vipSettleDetailCriteria; }
            set
            {
                vipSettleDetailCriteria = value;
                RaisePropertyChanged(() => VipSettleDetailCriteria);
            }
        }
        /// <summary> 会员结账结果集 </summary>
        private ObservableCollection<VipBillSettleDetailModel> vipSettleDetailList = new ObservableCollection<VipBillSettleDetailModel>();
        public ObservableCollection<VipBillSettleDetailModel> VipSettleDetailList
        {
            get { return vipSettleDetailList; }
            set
            {
                vipSettleDetailList = value;
                RaisePropertyChanged(() => VipSettleDetailList);
            }
        }
        private ObservableCollection<Object> vipSettleOperTypeList = new ObservableCollection<Object>();
        /// <summary>
        /// Filled only by LoadBillSettle when settling is enabled; otherwise it stays an empty
        /// collection.
        /// </summary>
        public ObservableCollection<Object> VipSettleOperTypeList
        {
            get { return vipSettleOperTypeList; }
            set
            {
                vipSettleOperTypeList = value;
                RaisePropertyChanged(() => VipSettleOperTypeList);
            }
        }
        #endregion


        #region 命令
        /// <summary>
        /// 查询命令
        /// </summary>
        public ICommand VipSearchCommand
        {
            // Every command getter builds a new RelayCommand on each read. The false argument is
            // MVVM Light's keepTargetAlive flag, so the command refers to its handler through a
            // weak reference.
            get { return new RelayCommand(ActionVipSearch, false); }
        }
        /// <summary>
        /// 新增会员
        /// </summary>
        public ICommand VipAddCommand
        {
            get { return new RelayCommand(VipAdd, false); }
        }
        /// <summary>
        /// 编辑会员
        /// </summary>
        public ICommand VipEditCommand
        {
            get { return new RelayCommand(VipEdit, false); }
        }
        /// <summary>
        /// IC卡操作
        /// </summary>
        public ICommand ICCardOperCommand
        {
            // Opens or closes the IC card popup with no permission, online or member check.
            get { return new RelayCommand(() => popICOpen = !popICOpen, false); }
        }
        /// <summary>
        /// 会员写卡
        /// </summary>
        public ICommand MemberWriteCardCommand
        {
            get { return new RelayCommand(MemberWriteCard, false); }
        }
        /// <summary>
        /// 会员删卡
        /// </summary>
        public ICommand MemberDeleteCardCommand
        {
            get { return new RelayCommand(MemberDeleteCard, false); }
        }
        /// <summary>
        /// 会员换卡
        /// </summary>
        public ICommand MemberChangeCardCommand
        {
            get { return new RelayCommand(MemberChangeCard, false); }
        }
        /// <summary>会员明细查询命令</summary>
        public ICommand VipSalePayDetailQueryCommand
        {
            get { return new RelayCommand(VipSalePayDetailQuery, false); }
        }
        /// <summary>会员明细初始化命令</summary>
        public ICommand VipSalePayDetailInitCommand
        {
            get { return new RelayCommand(ActionVipPaySaleDetailInit, false); }
        }
        /// <summary>会员明细向上翻页命令</summary>
        public ICommand VipSalePayDetailPageUpCommand
        {
            get { return new RelayCommand(VipSalePayDetailPageUp, false); }
        }
        /// <summary>会员明细向下翻页命令</summary>
        public ICommand VipSalePayDetailPageDownCommand
        {
            get { return new RelayCommand(VipSalePayDetailPageDown, false); }
        }
        /// <summary>会员明细详情查询命令</summary>
        public ICommand VipSalePayDetailMoreQueryCommand
        {
            get { return new RelayCommand(VipSalePayDetailMoreQuery, false); }
        }
        /// <summary>会员明细详情初始化命令</summary>
        public ICommand VipSalePayDetailMoreInitCommand
        {
            get { return new RelayCommand(ActionVipSalePayDetailMoreInit, false); }
        }
        /// <summary>会员明细详情向上翻页命令</summary>
        public ICommand VipSalePayDetailMorePageUpCommand
        {
            get { return new RelayCommand(VipSalePayDetailMorePageUp, false); }
        }
        /// <summary>会员明细详情向下翻页命令</summary>
        public ICommand VipSalePayDetaiMorelPageDownCommand
        {
            get { return new RelayCommand(VipSalePayDetaiMorePageDown, false); }
        }
        /// <summary>积分调整</summary>
        public ICommand VipNowPointAdjustCommand
        {
            get { return new RelayCommand(PointAdjust, false); }
        }
        /// <summary>余额调整</summary>
        public ICommand VipNowMoneyAdjustCommand
        {
            get { return new RelayCommand(MoneyAdjust, false); }
        }
        /// <summary>会员卡状态</summary>
        public ICommand VipCardStatusCommand
        {
            get { return new RelayCommand(VipCardStatus, false); }
        }
        /// <summary>会员发放优惠劵</summary>
        public ICommand VipIssueFavCommand
        {
            get { return new RelayCommand(VipIssueFav, false); }
        }
        /// <summary>会员充值</summary>
        public ICommand VipAddMoneyCommand
        {
            get { return new RelayCommand(VipAddMoney, false); }
        }
        /// <summary>会员开卡</summary>
        public ICommand VipCardStatusOpenCommand
        {
            get { return new RelayCommand(VipCardStatusOpen, false); }
        }
        /// <summary>会员注销</summary>
        public ICommand VipCardStatusVoidCommand
        {
            get { return new RelayCommand(VipCardStatusVoid, false); }
        }
        /// <summary>会员停用</summary>
        public ICommand VipCardStatusStopCommand
        {
            get { return new RelayCommand(VipCardStatusStop, false); }
        }
        /// <summary>会员延期</summary>
        public ICommand VipCardStatusDelayCommand
        {
            get { return new RelayCommand(VipCardStatusDelay, false); }
        }
        /// <summary>会员挂失</summary>
        public ICommand VipCardStatusLossCommand
        {
            get { return new RelayCommand(VipCardStatusLoss, false); }
        }
        /// <summary>会员复挂</summary>
        public ICommand VipCardStatusReNewCommand
        {
            get { return new RelayCommand(VipCardStatusReNew, false); }
        }
        /// <summary> 重打会员消费小票 </summary> 
        public ICommand ReprintVipTradeDetailCommand
        {
            get { return new RelayCommand(ActionReprintVipTradeDetail, false); }
        }
        /// <summary>会员优惠券</summary>
        public ICommand VipFavListPageUpCommand
        {
            get { return new RelayCommand(VipFavListPageUp, false); }
        }
        /// <summary>会员优惠券</summary>
        public ICommand VipFavListPageDownCommand
        {
            get { return new RelayCommand(VipFavListPageDown, false); }
        }
        /// <summary>会员优惠券活动内容</summary>
        public ICommand VipFavShowDetailCommand
        {
            // The view's command parameter, the clicked coupon row, is passed straight to
            // VipFavShowDetail.
            get { return new RelayCommand<Object>(m => VipFavShowDetail(m), false); }
        }
        /// <summary>读取</summary>
        public ICommand ReadCardCommand
        {
            get { return new RelayCommand(ActionReadCard, false); }
        }
        /// <summary>会员积分兑换</summary>
        public ICommand VipPointToMoneyCommand
        {
            get { return new RelayCommand(VipPointToMoney, false); }
        }
        /// <summary>会员结账</summary>
        public ICommand VipBillSettleCommand
        {
            get { return new RelayCommand(VipBillSettle, false); }
        }
        /// <summary>结账明细查询命令</summary>
        public ICommand VipSettleDetailQueryCommand
        {
            get { return new RelayCommand(VipSettleDetailQuery, false); }
        }
        /// <summary>结账明细初始化命令</summary>
        public ICommand VipSettleDetailInitCommand
        {
            get { return new RelayCommand(ActionVipSettleDetailInit, false); }
        }
        /// <summary>结账明细向上翻页命令</summary>
        public ICommand VipSettleDetailPageUpCommand
        {
            get { return new RelayCommand(VipSettleDetailPageUp, false); }
        }
        /// <summary>结账明细向下翻页命令</summary>
        public ICommand VipSettleDetailPageDownCommand
        {
            get { return new RelayCommand(VipSettleDetailPageDown, false); }
        }
        #endregion


        #endregion

        #region 会员详情
        #region TabItem选择变化
        /// <summary>
        /// Tab 1 (detail records) and tab 2 (settle details) get fresh criteria, a cleared list and
        /// a new footer only on their first visit. Later visits keep the earlier criteria and
        /// current page. Tab 0 needs nothing here.
        /// </summary>
        private void TabSelectedChange(int index)
        {
            switch (index)
            {
                case 1:
                    if (VipSalePayDetailMoreCriteria == null)
                    {
                        ActionVipSalePayDetailMoreInit();
                    }
                    break;
                case 2:
                    if (VipSettleDetailCriteria == null)
                    {
                        ActionVipSettleDetailInit();
                    }
                    break;
            }
        }
        /// <summary>
        /// Only sub tab 1, the coupons, reacts. SelectMemberChanged and VipIssueFav set index 0,
        /// which just switches the tab.
        /// </summary>
        private void SubTabSelectedChange(int index)
        {
            switch (index)
            {
                case 1:
                    VipFavListFooter_QueryAction();
                    break;
            }
        }
        #endregion

        #region 会员选择读卡操作

        /// <summary>
        /// 读卡操作
        /// </summary>
        public void ActionReadCard()
        {
            // Returns at once while another card operation holds the busy flag.
            if (IsBusy) { return; }
            IsBusy = true;
            {
                // The card number goes straight into InputCode, so the search below runs exactly
                // as if it had been typed. A blank read warns and releases the busy flag before
                // leaving.
                InputCode = iccardBi.ReadCard();
                if (string.IsNullOrWhiteSpace(InputCode))
                {
                    CMessageBox.Show(ConstantMessages.NoFindMemberCard, CMessageBoxIcon.Warning);
                    IsBusy = false;
                    return;
                }
                // Also applies the search permission check and the local/server lookup flow.
                ActionVipSearch();
            }
            IsBusy = false;
        }
        #endregion



        /// <summary>
        /// 会员查询
        /// </summary>
        public void ActionVipSearch()
        {
            // Permission comes first; without the search menu right nothing else runs.
            if (ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(((int)EnumMenu.MemberManagerMenu.MemberManager_Search).ToString(), OwnerWindow) == false)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(InputCode))
            {
                CMessageBox.Show("请输入查询条件", CMessageBoxIcon.Warning);
                return;
            }
            // The trimmed copy is used only in the prompt text and as the vipno seed;
            // GetListByCond receives InputCode as it stands.
            string __inputCode = InputCode.Trim();
            var res = GetListByCond();
            // -1 has already shown its error, and 1 has already selected the first hit. Only 2, a
            // successful call with no rows, offers the server lookup.
            if (res == 2)//直接从本地查询无结果，尝试调用服务端查询
            {
                if (CMessageBox.Show("本地未找到会员编码为“" + __inputCode + "”的会员信息，\r\n是否请求服务器查询？", "未查询到会员", CMessageBoxButton.OKCancel) == CMessageBoxResult.OK)
                {
                    // The issue dialog opens with only vipno filled in. If it completes,
                    // EditMember searches again with the saved member's vipno, so another empty
                    // result would bring this prompt back.
                    t_vip_infoDto ret = new t_vip_infoDto() { vipno = __inputCode };
                    EditMember(ret);
                }
            }
        }
        /// <summary>
        /// 会员查询(返回是否从本地查询到数据)
        /// </summary>
        /// <returns>-1:失败；1:成功，有查询到数据;2:成功，未查询到数据;</returns>
        private int GetListByCond()
        {
            // The whole input, whether a typed code or a card number, goes to the web API as a
            // single condition.
            Models.DtoModels.BusinessResult res = webApiMemberBi.GetListByCond(InputCode);
            if (res.Success == false)
            {
                CMessageBox.Show(res.Message, CMessageBoxIcon.Warning);
                return -1;
            }
            // Data is cast to an ObservableCollection and replaces the bound list, so the grid
            // shows only this search's rows.
            MemberList = (ObservableCollection<t_vip_infoDto>)res.Data;
            if (MemberList != null && MemberList.Count > 0)
            {
                // The first row becomes selected, which fires SelectMemberChanged. For example,
                // three hits give MemberList.Count 3 with SelectMember set to row 0.
                SelectMember = MemberList[0];
            }
            else
            {
                // An empty result leaves SelectMember as it was before the search, while
                // MemberList now holds the empty result.
                return 2;
            }
            return 1;
        }



        #region 会员消费明细
        /// <summary>
        /// 会员消费明细初始化
        /// </summary>
        private void VipSalePayDetailInit()
        {
            // A new criteria object on each init. Its InputCode is the selected member's vipno, or
            // empty when nobody is selected.
            VipSalePayDetailCriteria = new QueryCriteriaModel();
            VipSalePayDetailCriteria.InputCode = SelectMember == null ? "" : SelectMember.vipno;
            if (VipSalePayDetailList != null)
            {
                // Cleared in place so the existing bound collection empties at once.
                VipSalePayDetailList.Clear();
            }
            // A new footer resets paging to its defaults; before this line VipSalePayDetailFooter
            // is null.
            VipSalePayDetailFooter = new PageFooterModel();
        }
        /// <summary>
        /// 会员详情查询
        /// </summary>
        private void VipSalePayDetailQuery()
        {
            if (ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(((int)EnumMenu.MemberManagerMenu.MemberManager_IntegralDetail).ToString(), OwnerWindow) == false)
            {
                return;
            }
            if (SelectMember == null)
            {
                CMessageBox.Show("请先查询会员", CMessageBoxIcon.Warning);
                return;
            }
            // Takes vipno from the current member again, because the selection may have changed
            // since init.
            VipSalePayDetailCriteria.InputCode = SelectMember.vipno;
            // Always starts at page 1, the only page that reloads the row and page totals.
            VipSalePayDetailQueryActionAsync(1);
        }
        /// <summary>
        /// 会员明细查询
        /// </summary>
        private void VipSalePayDetailQueryActionAsync(int currPage)
        {
            // Reads PageSize from the footer, so VipSalePayDetailInit must have created the footer
            // before this runs.
            var res = webApiMemberBi.GetVipSalePayDetailList(VipSalePayDetailCriteria, VipSalePayDetailFooter.PageSize, currPage);
            if (res.Success == false)
            {
                CMessageBox.Show(res.Message, CMessageBoxIcon.Warning);
                return;
            }
            // The page number is stored after success but before the ArrayData check, so a null
            // ArrayData still moves CurrentPage while the list keeps its old rows.
            VipSalePayDetailFooter.CurrentPage = currPage;
            if (res.ArrayData == null) { return; }
            // ArrayData is an object array: [0] total rows, [1] total pages, [2] this page's rows.
            // Totals are read only on page 1 and reused by the paging commands. For example, if
            // the server reports RowCount 25 and PageCount 3, PageDown stops once CurrentPage
            // reaches 3.
            if (currPage == 1)
            {
                VipSalePayDetailFooter.RowCount = 0;
                // A null total leaves 0. With PageCount 0, PageDown never fires, because
                // CurrentPage < 0 never holds.
                if (res.ArrayData[0] != null)
                {
                    VipSalePayDetailFooter.RowCount = Convert.ToInt32(res.ArrayData[0]);
                }
                VipSalePayDetailFooter.PageCount = 0;
                if (res.ArrayData[1] != null)
                {
                    VipSalePayDetailFooter.PageCount = Convert.ToInt32(res.ArrayData[1]);
                }
            }
            // The page's rows replace the bound collection wholesale, so no rows from an earlier
            // page remain.
            VipSalePayDetailList = (ObservableCollection<VipSalePayDetailReportModel>)res.ArrayData[2];
        }
        /// <summary>
        /// 会员消费明细初始化
        /// </summary>
        public void ActionVipPaySaleDetailInit()
        {
            VipSalePayDetailInit();
        }
        /// <summary>
        /// 会员消费明细向上翻页
        /// </summary>
        private void VipSalePayDetailPageUp()
        {
            if (VipSalePayDetailFooter == null)
            {
                return;
            }
            // Page 1 is the floor; on page 2, for example, this loads page 1 again.
            if (VipSalePayDetailFooter.CurrentPage > 1)
            {
                VipSalePayDetailQueryActionAsync(VipSalePayDetailFooter.CurrentPage - 1);
            }
        }
        /// <summary>
        /// 会员消费明细向下翻页
        /// </summary>
        private void VipSalePayDetailPageDown()
        {
            if (VipSalePayDetailFooter == null)
            {
                return;
            }
            // Upper bound is the PageCount taken from the last page-1 query; on page 3 of 3
            // nothing happens.
            if (VipSalePayDetailFooter.CurrentPage < VipSalePayDetailFooter.PageCount)
            {
                VipSalePayDetailQueryActionAsync(VipSalePayDetailFooter.CurrentPage + 1);
            }
        }
        #endregion

        #region 会员详情
        /// <summary>
        /// 初始化会员明细详情查询条件
        /// </summary>
        private void VipSalePayDetailMoreInit()
        {
            // Unlike the consumption criteria, no vipno is set here, so this grid is not tied to
            // the selected member.
            VipSalePayDetailMoreCriteria = new QueryCriteriaModel();
            if (VipSalePayDetailMoreList != null)
            {
                VipSalePayDetailMoreList.Clear();
            }
            VipSalePayDetailMoreFooter = new PageFooterModel();
        }

        /// <summary>
        /// 会员明细详情查询
        /// </summary>
        private void VipSalePayDetailMoreQuery()
        {
            if (ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(((int)EnumMenu.MemberManagerMenu.MemberManager_SaleDetail).ToString(), OwnerWindow) == false)
            {
                return;
            }
            // Loads page 1, which also refreshes the row and page totals in the footer.
            VipSalePayDetailMoreQueryActionAsync(1);
        }

        /// <summary>
        /// 会员明细详情初始化
        /// </summary>
        private void ActionVipSalePayDetailMoreInit()
        {
            VipSalePayDetailMoreInit();
        }

        /// <summary>
        /// 会员明细详情查询 
        /// </summary>
        private void VipSalePayDetailMoreQueryActionAsync(int currPage)
        {
            // Same endpoint as the consumption details, but with this tab's own criteria and
            // footer. The footer exists because the tab selection or the init command created it.
            var res = webApiMemberBi.GetVipSalePayDetailList(VipSalePayDetailMoreCriteria, VipSalePayDetailMoreFooter.PageSize, currPage);
            if (res.Success == false)
            {
                CMessageBox.Show(res.Message, CMessageBoxIcon.Warning);
                return;
            }
            // As in the consumption query, CurrentPage moves as soon as the call succeeds, even if
            // no array data follows.
            VipSalePayDetailMoreFooter.CurrentPage = currPage;
            if (res.ArrayData == null) { return; }
            // Same array layout: [0] rows, [1] pages, [2] records, with totals read only on page
            // 1.
            if (currPage == 1)
            {
                VipSalePayDetailMoreFooter.RowCount = 0;
                if (res.ArrayData[0] != null)
                {
                    VipSalePayDetailMoreFooter.RowCount = Convert.ToInt32(res.ArrayData[0]);
                }
                VipSalePayDetailMoreFooter.PageCount = 0;
                if (res.ArrayData[1] != null)
                {
                    VipSalePayDetailMoreFooter.PageCount = Convert.ToInt32(res.ArrayData[1]);
                }
            }
            // Replaces the bound detail records collection with this page's rows.
            VipSalePayDetailMoreList = (ObservableCollection<VipSalePayDetailReportModel>)res.ArrayData[2];
        }
        /// <summary>
        /// 会员明细详情向上翻页
        /// </summary>
        private void VipSalePayDetailMorePageUp()
        {
            if (VipSalePayDetailMoreFooter == null)
            {
                return;
            }
            // Stops at page 1, as the consumption pager does.
            if (VipSalePayDetailMoreFooter.CurrentPage > 1)
            {
                VipSalePayDetailMoreQueryActionAsync(VipSalePayDetailMoreFooter.CurrentPage - 1);
            }
        }
        /// <summary>
        /// 会员明细详情向下翻页
        /// </summary>
        private void VipSalePayDetaiMorePageDown()
        {
            if (VipSalePayDetailMoreFooter == null)
            {
                return;
            }
            // Stops at the PageCount recorded on the last page-1 load.
            if (VipSalePayDetailMoreFooter.CurrentPage < VipSalePayDetailMoreFooter.PageCount)
            {
                VipSalePayDetailMoreQueryActionAsync(VipSalePayDetailMoreFooter.CurrentPage + 1);
            }
        }
        #endregion

        #region 会员发卡
        /// <summary>
        /// 新增会员
        /// </summary>
        private void VipAdd()
        {
            // Needs the add permission and an online connection; adding works only against the
            // server.
            if (ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(((int)EnumMenu.MemberManagerMenu.MemberManager_Add).ToString(), OwnerWindow) == false)
            {
                return;
            }
            if (CommBusiness.systemParam.IsOnline == false)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Warning);
                return;
            }
            // null opens the issue dialog for a brand new member, with no fields prefilled.
            EditMember(null);
        }

        /// <summary>
        /// 会员发卡
        /// </summary>
        private void EditMember(t_vip_infoDto vipInfo = null)
        {
            // Used both for new members (null) and for server lookups seeded with a vipno from
            // ActionVipSearch.
            View.MemberManage.MemberIssueView win = new View.MemberManage.MemberIssueView(vipInfo);
            bool? result = win.ShowDialog(OwnerWindow);
            // Only an explicit false counts as a cancel; a null dialog result continues into the
            // search.
            if (result == false)
            {
                return;
            }
            // The dialog's DataContext is cast to MemberIssueViewModel to read the saved member's
            // vipno.
            MemberIssueViewModel wordView = (MemberIssueViewModel)win.DataContext;
            InputCode = wordView.Member.vipno;
            // Searching by that number reloads MemberList and selects the issued member, running
            // the full search flow again, including its permission check.
            ActionVipSearch();
        }

        /// <summary>
        /// 会员写卡
        /// </summary>
        private void MemberWriteCard()
        {
            // Checks run in this order: online, a saved member (id not 0), the operator's
            // confirmation, the busy flag, and then the card read.
            if (CommBusiness.systemParam.IsOnline == false)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, CMessageBoxIcon.Warning);
                return;
            }
            if (SelectMember == null || SelectMember.id == 0)
            {
                CMessageBox.Show(Constants.MembetNoSelect, CMessageBoxIcon.Warning);
                return;
            }
            // The operator confirms before the reader is touched; anything but OK leaves
            // everything unchanged.
            if (CMessageBox.Show("" + SelectMember.vipname + "", "", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            string cardNo = "";
            // The busy check comes after the confirmation. The flag is set only below, when a
            // reader is configured.
            if (IsBusy) { return; }
            // Without a configured reader no card is read, and cardNo keeps its initial value,
            // which is what gets stored on the member.
            if (CommBusiness.displayCashboxParam.CardReaderPort != "NONE")
            {
                IsBusy = true;
                cardNo = iccardBi.ReadCard();
                if (string.IsNullOrWhiteSpace(cardNo))
                {
                    CMessageBox.Show(ConstantMessages.NoFindMemberCard, CMessageBoxIcon.Warning);
                    IsBusy = false;
                    return;
                }
            }
            // rfcardid is changed on SelectMember itself before the update call, and no
            // RefreshSelectMember follows, so the grid shows whatever was assigned here.
            SelectMember.rfcardid = cardNo;
            var res = webApiMemberBi.MemberUpdate(SelectMember);
            if (res.Success == false)
            {
                CMessageBox.Show(res.Message, CMessageBoxIcon.Warning);
                IsBusy = false;
                return;
            }
            // Success shows an information box; in every path after IsBusy was set, the flag is
            // cleared again before leaving.
            CMessageBox.ShowOK("", "", CMessageBoxIcon.Information);
            IsBusy = false;
        }

        /// <summary>
        /// 会员删卡
        /// </summary>
        private void MemberDeleteCard()
        {
            // Same order of checks as writing a card: online, a saved member, confirmation, the
            // busy flag, then the reader.
            if (CommBusiness.systemParam.IsOnline == false)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, CMessageBoxIcon.Warning);
                return;
            }
            if (SelectMember == null || SelectMember.id == 0)
            {
                CMessageBox.Show(Constants.MembetNoSelect, CMessageBoxIcon.Warning);
                return;
            }
            if (CMessageBox.Show("" + SelectMember.vipname + "", "", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            if (IsBusy) { return; }
            if (CommBusiness.displayCashboxParam.CardReaderPort != "NONE")
            {
                IsBusy = true;
                // The card is read only to confirm one is on the reader; its number is thrown
                // away.
                if (string.IsNullOrWhiteSpace(iccardBi.ReadCard()))
                {
                    CMessageBox.Show(ConstantMessages.NoFindMemberCard, CMessageBoxIcon.Warning);
                    IsBusy = false;
                    return;
                }
            }
            // Emptying rfcardid unlinks the member from any card, whatever card was read above.
            SelectMember.rfcardid = "";
            var res = webApiMemberBi.MemberUpdate(SelectMember);
            if (res.Success == false)
            {
                CMessageBox.Show(res.Message, CMessageBoxIcon.Warning);
                IsBusy = false;
                return;
            }
            CMessageBox.ShowOK("", "", CMessageBoxIcon.Information);
            IsBusy = false;
        }

        /// <summary>
        /// 会员换卡
        /// </summary>
        private void MemberChangeCard()
        {
            // Same flow as writing a card; the number read now replaces whatever rfcardid held
            // before.
            if (CommBusiness.systemParam.IsOnline == false)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, CMessageBoxIcon.Warning);
                return;
            }
            if (SelectMember == null || SelectMember.id == 0)
            {
                CMessageBox.Show(Constants.MembetNoSelect, CMessageBoxIcon.Warning);
                return;
            }
            if (CMessageBox.Show("" + SelectMember.vipname + "", "", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            string cardNo = "";
            if (IsBusy) { return; }
            if (CommBusiness.displayCashboxParam.CardReaderPort != "NONE")
            {
                IsBusy = true;
                cardNo = iccardBi.ReadCard();
                if (string.IsNullOrWhiteSpace(cardNo))
                {
                    CMessageBox.Show(ConstantMessages.NoFindMemberCard, CMessageBoxIcon.Warning);
                    IsBusy = false;
                    return;
                }
            }
            // Written onto SelectMember in place and sent in full through MemberUpdate.
            SelectMember.rfcardid = cardNo;
            var res = webApiMemberBi.MemberUpdate(SelectMember);
            if (res.Success == false)
            {
                CMessageBox.Show(res.Message, CMessageBoxIcon.Warning);
                IsBusy = false;
                return;
            }
            CMessageBox.ShowOK("", "", CMessageBoxIcon.Information);
            IsBusy = false;
        }

        /// <summary>
        /// 会员发放优惠券
        /// </summary>
        private void VipIssueFav()
        {
            // Checks run in this order: the give-coupon permission, online, then a selected
            // member.
            if (ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(((int)EnumMenu.MemberManagerMenu.MemberManager_GiveFavourable).ToString(), OwnerWindow) == false)
            {
                return;
            }
            if (CommBusiness.systemParam.IsOnline == false)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Warning);
                return;
            }
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Warning);
                return;
            }
            // The dialog receives SelectMember itself, not a copy.
            View.MemberManage.MemberSendFavView win = new View.MemberManage.MemberSendFavView(SelectMember);
            bool? result = win.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            // RefreshSelectMember reloads the member (for example its favcount), then the first
            // sub tab is shown. Coupons reload when sub tab 1 is chosen again.
            RefreshSelectMember();
            SubTabSelectedIndex = 0;
        }

        /// <summary>
        /// 会员充值
        /// </summary>
        private void VipAddMoney()
        {
            // The helper returns a value below zero for any abort or failure, and then the member
            // is not reloaded.
            if (ViewModelHelper.MemberManageHelper.MemberAddMoney(SelectMember, OwnerWindow) < 0)
            {
                return;
            }
            RefreshSelectMember();
        }

        /// <summary>
        /// 会员编辑页面
        /// </summary>
        private void VipEdit()
        {
            if (ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(((int)EnumMenu.MemberManagerMenu.MemberManager_Edit).ToString(), OwnerWindow) == false)
            {
                return;
            }
            if (CommBusiness.systemParam.IsOnline == false)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Warning);
                return;
            }
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Warning);
                return;
            }
            // A negative result from CheckMemberOkStatus stops the action. The same gate guards
            // editing, both adjustments, point exchange and bill settling.
            if (ViewModelHelper.MemberManageHelper.CheckMemberOkStatus(SelectMember) < 0) { return; }
            // A deep clone goes to the dialog, so edits typed there don't show on the selected
            // member. The shown data changes only through RefreshSelectMember after the dialog
            // completes.
            var member = SelectMember.DeepClone();
            View.MemberManage.MemberEditView win = new View.MemberManage.MemberEditView(member);
            bool? result = win.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            RefreshSelectMember();
        }

        /// <summary>
        /// 会员积分调整
        /// </summary>
        private void PointAdjust()
        {
            if (ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(((int)EnumMenu.MemberManagerMenu.MemberManager_IntegralAdjust).ToString(), OwnerWindow) == false)
            {
                return;
            }
            if (CommBusiness.systemParam.IsOnline == false)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Warning);
                return;
            }
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Warning);
                return;
            }
            // Point adjustment is refused for members whose status check fails, even when the
            // operator has the permission.
            if (ViewModelHelper.MemberManageHelper.CheckMemberOkStatus(SelectMember) < 0) { return; }

            // Unlike VipEdit, the dialog gets SelectMember itself rather than a clone.
            View.MemberManage.MemberPointAdjustView win = new View.MemberManage.MemberPointAdjustView(SelectMember);
            bool? result = win.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            RefreshSelectMember();
        }

        /// <summary>
        /// 会员余额调整
        /// </summary>
        private void MoneyAdjust()
        {
            if (ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(((int)EnumMenu.MemberManagerMenu.MemberManager_BalanceAdjust).ToString(), OwnerWindow) == false)
            {
                return;
            }
            if (CommBusiness.systemParam.IsOnline == false)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Warning);
                return;
            }
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Warning);
                return;
            }
            // Same status gate as point adjustment, applied before the balance dialog opens.
            if (ViewModelHelper.MemberManageHelper.CheckMemberOkStatus(SelectMember) < 0) { return; }

            // Also receives SelectMember directly. A completed dialog is followed by a reload from
            // the server.
            View.MemberManage.MemberMoneyAdjustView win = new View.MemberManage.MemberMoneyAdjustView(SelectMember);
            bool? result = win.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            RefreshSelectMember();
        }

        /// <summary>
        /// 积分兑换
        /// </summary>
        private void VipPointToMoney()
        {
            // The checks here run in a different order: online, member, status, the vip type rules
            // and points, and only then the exchange permission. The type and point warnings can
            // therefore appear to operators who lack the right.
            if (CommBusiness.systemParam.IsOnline == false)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Warning);
                return;
            }
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Warning);
                return;
            }

            if (ViewModelHelper.MemberManageHelper.CheckMemberOkStatus(SelectMember) < 0) { return; }
            // The vip type is looked up by the member's typeid; null means the type data is
            // missing, and the exchange stops.
            Models.DtoModels.t_vip_typeDto vipType = memberBi.QueryVipType(SelectMember.typeid);
            if (vipType == null)
            {
                CMessageBox.Show("会员类型数据缺失!", CMessageBoxIcon.Warning);
                return;
            }
            // Exchange needs rechargeflag 1, rechargetype 1, and both rechargepoint and
            // rechargeamt above zero; each failing rule shows the same message. For example,
            // rechargepoint 100 with rechargeamt 0 is still refused.
            if (vipType.rechargeflag != 1)
            {
                CMessageBox.Show("会员类型“" + vipType.name + "”未享受积分兑换！", CMessageBoxIcon.Warning);
                return;
            }
            if (vipType.rechargetype != 1)
            {
                CMessageBox.Show("会员类型“" + vipType.name + "”未享受积分兑换！", CMessageBoxIcon.Warning);
                return;
            }
            if (vipType.rechargepoint <= 0 || vipType.rechargeamt <= 0)
            {
                CMessageBox.Show("会员类型“" + vipType.name + "”未享受积分兑换！", CMessageBoxIcon.Warning);
                return;
            }
            // Members with zero or negative points stop here, before any dialog opens.
            if (SelectMember.nowpoint <= 0)
            {
                CMessageBox.Show("积分不足，无积分兑换！", CMessageBoxIcon.Warning);
                return;
            }

            if (ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(((int)EnumMenu.MemberManagerMenu.MemberManager_IntegralExchangeBalance).ToString(), OwnerWindow) == false)
            {
                return;
            }

            View.MemberManage.MemberPointToMoneyView win = new View.MemberManage.MemberPointToMoneyView(SelectMember);
            bool? result = win.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            RefreshSelectMember();
        }

        /// <summary>
        /// 会员卡状态控制
        /// </summary>
        private void VipCardStatus_Set()
        {
            // All six are hidden first, so no button from the previous member lingers, and none
            // shows when nobody is selected.
            StatusOpenVisibility = Visibility.Collapsed;
            StatusStopVisibility = Visibility.Collapsed;
            StatusVoidVisibility = Visibility.Collapsed;
            StatusLossVisibility = Visibility.Collapsed;
            StatusDelayVisibility = Visibility.Collapsed;
            StatusReNewVisibility = Visibility.Collapsed;
            if (SelectMember == null)
            {
                return;
            }
            // 0 shows open and void; 1 shows stop, void, loss and delay; 2 shows only renew. Any
            // other status, such as 3, which VipCardStatusVoid treats as already voided, shows
            // none.
            switch (SelectMember.cardstatus)
            {
                case 0://已开卡
                    StatusOpenVisibility = Visibility.Visible;
                    StatusVoidVisibility = Visibility.Visible;
                    break;
                case 1://已启用
                    StatusStopVisibility = Visibility.Visible;
                    StatusVoidVisibility = Visibility.Visible;
                    StatusLossVisibility = Visibility.Visible;
                    StatusDelayVisibility = Visibility.Visible;
                    break;
                case 2://已挂失
                    StatusReNewVisibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// 会员卡状态
        /// </summary>
        private void VipCardStatus()
        {
            if (ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(((int)EnumMenu.MemberManagerMenu.MemberManager_MemberCardStatus).ToString(), OwnerWindow) == false)
            {
                return;
            }
            // After the card status permission check, this only opens or closes the status popup;
            // the individual status commands do the work.
            popOpenCardStatus = !popOpenCardStatus;
        }
        /// <summary>
        /// 会员开卡
        /// </summary>
        private void VipCardStatusOpen()
        {
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Warning);
                return;
            }
            // Opening refuses status 1; every other status goes on to the confirmation dialog.
            if (SelectMember.cardstatus == 1)
            {
                CMessageBox.Show(ConstantMessages.MemberHasIssued, CMessageBoxIcon.Warning);
                return;
            }

            // The tips dialog is the confirmation. Only an explicit false cancels; otherwise the
            // web call follows.
            View.MemberManage.MemberCardStatusTipsView win = new View.MemberManage.MemberCardStatusTipsView(SelectMember, EnumMemberCardStatusTipsType.Open);
            bool? result = win.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            // On success the member is reloaded, which recalculates the status buttons, and then
            // the success box appears.
            var res = webApiMemberBi.MemberCardStatusOpen(SelectMember);
            if (res.Success == false)
            {
                CMessageBox.Show(res.Message, CMessageBoxIcon.Warning);
                return;
            }
            RefreshSelectMember();
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", CMessageBoxIcon.Information);
        }
        /// <summary>
        /// 会员停用
        /// </summary>
        private void VipCardStatusStop()
        {
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Warning);
                return;
            }

            // There is no status check here. The stop button shows only for status 1, and a
            // rejection arrives as res.Message.
            View.MemberManage.MemberCardStatusTipsView win = new View.MemberManage.MemberCardStatusTipsView(SelectMember, EnumMemberCardStatusTipsType.Stop);
            bool? result = win.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            var res = webApiMemberBi.MemberCardStatusStop(SelectMember);
            if (res.Success == false)
            {
                CMessageBox.Show(res.Message, CMessageBoxIcon.Warning);
                return;
            }
            RefreshSelectMember();
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", CMessageBoxIcon.Information);
        }
        /// <summary>
        /// 会员注销
        /// </summary>
        private void VipCardStatusVoid()
        {
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Warning);
                return;
            }
            // Status 3 is refused as already voided. Voiding is offered for status 0 and 1 in
            // VipCardStatus_Set.
            if (SelectMember.cardstatus == 3)
            {
                CMessageBox.Show(ConstantMessages.MemberHasVoided, CMessageBoxIcon.Warning);
                return;
            }

            View.MemberManage.MemberCardStatusTipsView win = new View.MemberManage.MemberCardStatusTipsView(SelectMember, EnumMemberCardStatusTipsType.Void);
            bool? result = win.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            var res = webApiMemberBi.MemberCardStatusVoid(SelectMember);
            if (res.Success == false)
            {
                CMessageBox.Show(res.Message, CMessageBoxIcon.Warning);
                return;
            }
            RefreshSelectMember();
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", CMessageBoxIcon.Information);
        }
        /// <summary>
        /// 会员延期
        /// </summary>
        private void VipCardStatusDelay()
        {
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Warning);
                return;
            }
            // Delay needs status 1 and a nonzero validflag. There is no web call here; when the
            // dialog returns anything but false, the member is simply reloaded.
            if (SelectMember.cardstatus != 1)
            {
                CMessageBox.Show(ConstantMessages.MemberStatusInvalid, CMessageBoxIcon.Warning);
                return;
            }
            if (SelectMember.validflag == 0)
            {
                CMessageBox.Show("会员卡未设置过有效期，不能做延期处理！", CMessageBoxIcon.Warning);
                return;
            }
            View.MemberManage.MemberDelayView win = new View.MemberManage.MemberDelayView(SelectMember);
            bool? result = win.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            RefreshSelectMember();
        }
        /// <summary>
        /// 会员挂失
        /// </summary>
        private void VipCardStatusLoss()
        {
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Warning);
                return;
            }
            // Status 2 is refused as already lost; the loss button shows only for status 1.
            if (SelectMember.cardstatus == 2)
            {
                CMessageBox.Show(ConstantMessages.MemberHasLosted, CMessageBoxIcon.Warning);
                return;
            }

            View.MemberManage.MemberCardStatusTipsView win = new View.MemberManage.MemberCardStatusTipsView(SelectMember, EnumMemberCardStatusTipsType.Loss);
            bool? result = win.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            var res = webApiMemberBi.MemberCardStatusLoss(SelectMember);
            if (res.Success == false)
            {
                CMessageBox.Show(res.Message, CMessageBoxIcon.Warning);
                return;
            }
            RefreshSelectMember();
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", CMessageBoxIcon.Information);
        }
        /// <summary>
        /// 会员复挂
        /// </summary>
        private void VipCardStatusReNew()
        {
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Warning);
                return;
            }
            // Renew is allowed only from status 2. MemberSuppleView gets the member, and on
            // completion the member is reloaded and the success box shown.
            if (SelectMember.cardstatus != 2)
            {
                CMessageBox.Show("当前会员卡不是挂失状态，无须复挂处理！", CMessageBoxIcon.Warning);
                return;
            }
            View.MemberManage.MemberSuppleView win = new View.MemberManage.MemberSuppleView(SelectMember);
            bool? result = win.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            RefreshSelectMember();
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", CMessageBoxIcon.Information);
        }
        #endregion

        #region

        /// <summary> 重打会员消费小票 </summary>
        private void ActionReprintVipTradeDetail()
        {
            // Printing runs on a thread pool task, so the screen isn't blocked.
            // CurrVipSalePayDetail is read when the task starts, and failures are only logged.
            Task.Run(() => ReprintTicketAction(CurrVipSalePayDetail));
        }

        #endregion

        #region 精彩活动

        /// <summary>页码向上翻</summary>
        private void VipFavListPageUp()
        {
            // Stops at page 1, like the other pagers.
            if (VipFavListFooter == null) { return; }
            if (VipFavListFooter.CurrentPage > 1)
            {
                VipFavListFooter_QueryActionAsync(VipFavListFooter.CurrentPage - 1);
            }
        }

        /// <summary>页码向下翻</summary>
        private void VipFavListPageDown()
        {
            if (VipFavListFooter == null) { return; }
            // The upper bound comes from the PageCount stored on the last page-1 coupon load.
            if (VipFavListFooter.CurrentPage < VipFavListFooter.PageCount)
            {
                VipFavListFooter_QueryActionAsync(VipFavListFooter.CurrentPage + 1);
            }
        }

        /// <summary>
        /// 会员优惠劵数据读取
        /// </summary>
        private void VipFavListFooter_QueryAction()
        {
            // The first visit creates the footer with six coupons per page; later visits keep it
            // and reload page 1.
            if (VipFavListFooter == null)
            {
                VipFavListFooter = new PageFooterModel();
                VipFavListFooter.PageSize = 6;
            }

            VipFavListFooter_QueryActionAsync(1);
        }

        /// <summary>
        /// 会员优惠劵数据读取
        /// </summary>
        private void VipFavListFooter_QueryActionAsync(int curr)
        {
            // Offline shows the warning every time sub tab 1 is picked or a coupon page command
            // runs.
            if (CommBusiness.systemParam.IsOnline == false)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Warning);
                return;
            }
            // With no member there is no query and no message, and the list keeps its previous
            // contents.
            if (SelectMember == null)
            {
                return;
            }
            // Coupons are keyed by vipid, not by vipno as the detail queries are.
            var res = webApiMemberBi.GetVipFavList(SelectMember.vipid, VipFavListFooter.PageSize, curr);
            if (res.Success == false)
            {
                CMessageBox.Show(res.Message, CMessageBoxIcon.Warning);
                return;
            }
            // CurrentPage is stored after success, before the array check, as in the other pagers.
            VipFavListFooter.CurrentPage = curr;
            if (res.ArrayData == null) { return; }
            // Totals from [0] and [1] are refreshed only on page 1; [2] always holds the page's
            // coupons.
            if (curr == 1)
            {
                VipFavListFooter.RowCount = 0;
                if (res.ArrayData[0] != null)
                {
                    VipFavListFooter.RowCount = Convert.ToInt32(res.ArrayData[0]);
                }
                VipFavListFooter.PageCount = 0;
                if (res.ArrayData[1] != null)
                {
                    VipFavListFooter.PageCount = Convert.ToInt32(res.ArrayData[1]);
                }
            }
            // The page's coupons replace the bound list wholesale.
            VipFavList = (ObservableCollection<Models.ClientModels.VipFavourableDto>)res.ArrayData[2];
        }
        /// <summary>会员优惠劵说明</summary>
        private void VipFavShowDetail(object obj)
        {
            // Called with the clicked row; a null parameter does nothing.
            if (obj == null)
            {
                return;
            }
            Models.ClientModels.VipFavourableDto m = (Models.ClientModels.VipFavourableDto)obj;
            if (m != null)
            {
                // Flips showdetailflag between 1 and 0; any value other than 1 becomes 1, which
                // opens the detail.
                m.showdetailflag = m.showdetailflag == 1 ? 0 : 1;
                // Details are fetched only when opening and while storenames is still blank, so a
                // coupon loaded once isn't requested again. If the server returns no rows,
                // storenames stays blank and the next opening retries.
                if (m.showdetailflag == 1 && string.IsNullOrWhiteSpace(m.storenames))
                {
                    var res = webApiMemberBi.GetVipFavDetailList(SelectMember.vipid, m);
                    if (res.Success == false)
                    {
                        CMessageBox.Show(res.Message, CMessageBoxIcon.Warning);
                        return;
                    }
                    // Only the first returned entry's product and store names are copied onto the
                    // clicked coupon.
                    var list = (List<Models.ClientModels.VipFavourableDto>)res.Data;
                    if (list != null && list.Count > 0)
                    {
                        m.pronames = list[0].pronames;
                        m.storenames = list[0].storenames;
                    }
                }
            }
        }
        #endregion

        #region

        /// <summary>
        /// 加载牌价账操作命令
        /// </summary>
        private void LoadBillSettle()
        {
            // Bill settling appears only when the store's arrearsflag equals 2. Otherwise the
            // button stays collapsed and VipSettleOperTypeList stays empty.
            if (CommBusiness.systemParam.StoreInfo.arrearsflag == 2)
            {
                BillSettleVisibility = Visibility.Visible;
                VipSettleOperTypeList = memberBi.GetVipSettleOperTypeList();
            }
        }

        /// <summary>
        /// 账单结算命令
        /// </summary>
        private void VipBillSettle()
        {
            if (CommBusiness.systemParam.IsOnline == false)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, CMessageBoxIcon.Warning);
                return;
            }
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Warning);
                return;
            }
            // Same status gate as the adjustments; a member failing it never gets a settle number.
            if (ViewModelHelper.MemberManageHelper.CheckMemberOkStatus(SelectMember) < 0) { return; }
            //获取结账单编码
            var res = webApiMemberBi.GetVipBillSettleNo();
            if (res.Success == false)
            {
                CMessageBox.Show(res.Message, CMessageBoxIcon.Warning);
                return;
            }

            // Data is turned into text and passed, with the member itself, to the settle dialog.
            string settleno = res.Data.ToString();
            View.MemberManage.MemberBillSettleView win = new View.MemberManage.MemberBillSettleView(SelectMember, settleno);
            bool? result = win.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            // After a completed settlement the member is reloaded; the settlement detail grid is
            // not requeried here.
            RefreshSelectMember();
        }
        #endregion

        #region 结账明细

        /// <summary>
        /// 会员明细初始化
        /// </summary>
        private void VipSettleDetailInit()
        {
            // Like the detail records criteria, the settle criteria carry no vipno, so this grid
            // is not tied to the selected member.
            VipSettleDetailCriteria = new QueryCriteriaModel();
            if (VipSettleDetailList != null)
            {
                VipSettleDetailList.Clear();
            }
            VipSettleDetailFooter = new PageFooterModel();
        }
        /// <summary>
        /// 会结账详情查询
        /// </summary>
        private void VipSettleDetailQuery()
        {
            if (ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(((int)EnumMenu.MemberManagerMenu.MemberManager_SalesDetail).ToString(), OwnerWindow) == false)
            {
                return;
            }
            // Always loads page 1, which refreshes the footer totals.
            VipSettleDetailQueryActionAsync(1);
        }
        /// <summary>
        /// 会员结账查询
        /// </summary>
        private void VipSettleDetailQueryActionAsync(int currPage)
        {
            // Uses the footer created by VipSettleDetailInit, and passes null as the last
            // argument.
            var res = webApiMemberBi.GetVipBillSettleDetailList(VipSettleDetailCriteria, VipSettleDetailFooter.PageSize, currPage, null);
            if (res.Success == false)
            {
                CMessageBox.Show(res.Message, CMessageBoxIcon.Warning);
                return;
            }
            // The page is stored before the null check, so an empty ArrayData advances CurrentPage
            // without changing the rows.
            VipSettleDetailFooter.CurrentPage = currPage;
            if (res.ArrayData == null) { return; }
            // Same [rows, pages, records] array as the other pagers; totals are read only for page
            // 1.
            if (currPage == 1)
            {
                VipSettleDetailFooter.RowCount = 0;
                if (res.ArrayData[0] != null)
                {
                    VipSettleDetailFooter.RowCount = Convert.ToInt32(res.ArrayData[0]);
                }
                VipSettleDetailFooter.PageCount = 0;
                if (res.ArrayData[1] != null)
                {
                    VipSettleDetailFooter.PageCount = Convert.ToInt32(res.ArrayData[1]);
                }
            }
            // Replaces the bound settlement collection with this page's rows.
            VipSettleDetailList = (ObservableCollection<VipBillSettleDetailModel>)res.ArrayData[2];
        }
        /// <summary>
        /// 会员结账明细初始化命令
        /// </summary>
        private void ActionVipSettleDetailInit()
        {
            VipSettleDetailInit();
        }
        /// <summary>
        /// 会员明细向上翻页
        /// </summary>
        private void VipSettleDetailPageUp()
        {
            if (VipSettleDetailFooter == null)
            {
                return;
            }
            // Page 1 is the floor.
            if (VipSettleDetailFooter.CurrentPage > 1)
            {
                VipSettleDetailQueryActionAsync(VipSettleDetailFooter.CurrentPage - 1);
            }
        }
        /// <summary>
        /// 会员消费明细向下翻页
        /// </summary>
        private void VipSettleDetailPageDown()
        {
            if (VipSettleDetailFooter == null)
            {
                return;
            }
            // Stops at the PageCount from the last page-1 settlement query.
            if (VipSettleDetailFooter.CurrentPage < VipSettleDetailFooter.PageCount)
            {
                VipSettleDetailQueryActionAsync(VipSettleDetailFooter.CurrentPage + 1);
            }
        }
        #endregion

        #region 公共方法

        /// <summary>
        /// 重打小票
        /// </summary>
        /// <param name="m">一实体类对象</param>
        private void ReprintTicketAction(VipSalePayDetailReportModel m)
        {
            // The record is wrapped in a one-element object array, the shape PrintAllTicketInfo
            // takes for its parameters.
            object[] parameters = new object[1] { m };
            {
                // A new print model marked as a reprint, so the ticket is printed again rather
                // than produced as a new sale.
                Models.PrintModels.PrnSendModel prnModel = new Models.PrintModels.PrnSendModel();
                //-1-消费 1-取消订单  2-全单退款 3-订单确认收款  4-订单修改收款 5-微信App取消订单 6-微信App退款  7-全单反结账 8-打印账单 9-会员消费小票 10-会员结账小票
                prnModel.TicketRePrint = true; //重打小票

                // Ticket type 9, which the list above names as the member consumption receipt; the
                // remaining arguments are passed exactly as shown.
                BusinessResult res = prnModelBi.PrintAllTicketInfo(prnModel, 9, null, null, parameters, 1);
                if (res.Success == false)
                {
                    // Failures are only written to the log; nothing is shown to the operator.
                    Log4NetService.NotesToFile("重打会员小票：" + res.Message);
                }
            }
        }

        /// <summary>
        /// 刷新当前会员信息
        /// </summary>
        private void RefreshSelectMember()
        {
            // Nothing to reload without a selected member.
            if (SelectMember == null)
            {
                return;
            }
            // Setting SelectMember through the property runs SelectMemberChanged: sub tab back to
            // 0, consumption list cleared, and status buttons recomputed from the reloaded card
            // status.
            SelectMember = webApiMemberBi.GetMemberInfo(SelectMember.vipid);
            // The grid row is a different object from the reloaded member, so it is found by vipid
            // and its fields are copied one by one to update it in place. Fields not listed here,
            // such as rfcardid or typeid, keep their old values on the row.
            t_vip_infoDto member = MemberList.FirstOrDefault(x => x.vipid == SelectMember.vipid);
            if (member != null)
            {
                member.mobile = SelectMember.mobile;
                member.vipname = SelectMember.vipname;
                member.sex = SelectMember.sex;
                member.birthday = SelectMember.birthday;
                member.birthdaylan = SelectMember.birthdaylan;
                member.password = SelectMember.password;
                member.cardstatus = SelectMember.cardstatus;
                member.validdate = SelectMember.validdate;
                member.nowmoney = SelectMember.nowmoney;
                member.nowpoint = SelectMember.nowpoint;
                member.alladdmoney = SelectMember.alladdmoney;
                member.givemoney = SelectMember.givemoney;
                member.favcount = SelectMember.favcount;
            }
        }

        /// <summary>
        /// 会员状态检测
        /// </summary>
        private void SelectMemberChanged()
        {
            // Returns to the first sub tab for each newly selected member; coupons load only when
            // sub tab 1 is chosen again.
            SubTabSelectedIndex = 0;
            // Clears the previous member's consumption records. The criteria keep the old vipno
            // until VipSalePayDetailQuery sets the new one.
            VipSalePayDetailList?.Clear();
            // Shows the status buttons that fit the new member's cardstatus, or none when the
            // selection is null.
            VipCardStatus_Set();
        }
        #endregion
        #endregion
    }
}
