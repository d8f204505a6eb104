using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.ReportModels;
using StyleCommon.CommControls.CMessageBox;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.BaseBusiness;
using Models.CustomModels;
using DravaTro.View.MemberManage;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using DravaTro.ViewModelHelper;
using Models.ClientModels;

namespace DravaTro.ViewModel.MemberManage
{
    /// <summary>
    /// 会员管理
    /// </summary>
    public class MemberManageViewModel : BaseViewModel
    {
        #region 业务逻辑

        //会员
        IApiMemberBusiness vipBusiness = new ApiMemberBusiness();
        //会员
        IMemberBusinss vipTableBusiness = new MemberBusinss();
        //会员卡
        IICCardBusiness iccardBusiness = new ICCardBusiness();

        #endregion

        #region 属性

        /// <summary>
        /// 会员列表
        /// </summary>
        private ObservableCollection<t_vip_infoDto> _memberList = new ObservableCollection<t_vip_infoDto>();
        /// <summary>
        /// Holds the result of the last search. GetVipSearchType replaces the whole collection, and
        /// RefreshSelectMember edits the matching row in place, so the list shows changes without a
        /// new search.
        /// </summary>
        public ObservableCollection<t_vip_infoDto> MemberList
        {
            get { return _memberList; }
            set
            {
                _memberList = value;
                RaisePropertyChanged(() => this.MemberList);
            }
        }

        /// <summary>
        /// 选择的会员
        /// </summary>
        private t_vip_infoDto _selectMember;
        /// <summary>
        /// Selecting a member has side effects. The sub-tab goes back to 0, the consumption list is
        /// emptied and the status buttons are worked out again. Assigning a value reruns all of
        /// this, even when the member is the one already selected.
        /// </summary>
        public t_vip_infoDto SelectMember
        {
            get { return _selectMember; }
            set
            {
                _selectMember = value;
                // WhenSelectMemberChg runs before the change notice, so anything bound to
                // SelectMember sees the status flags and the cleared list already set for the new
                // member.
                WhenSelectMemberChg();
                RaisePropertyChanged(() => this.SelectMember);
            }
        }

        /// <summary>
        /// 输入条件
        /// </summary>
        private string _inputCode;
        /// <summary>
        /// Filled by typing or by ActionReadCard. ActionVipSearch trims a copy for the dialog, but
        /// GetVipSearchType sends the untrimmed value to the search.
        /// </summary>
        public string InputCode
        {
            get { return _inputCode; }
            set
            {
                _inputCode = value;
                RaisePropertyChanged(() => this.InputCode);
            }
        }



        /// <summary>
        /// 默认选中页签
        /// </summary>
        private int _tabSelectedIndex;
        /// <summary>
        /// Passes the new index to WhenTabSelectIndexChg before raising the notice, so the first
        /// visit to tab 1 sets up the "more" consumption criteria.
        /// </summary>
        public int TabSelectedIndex
        {
            get { return _tabSelectedIndex; }
            set
            {
                _tabSelectedIndex = value;
                WhenTabSelectIndexChg(value);
                RaisePropertyChanged(() => this.TabSelectedIndex);
            }
        }

        /// <summary>
        /// 默认会员操作页签
        /// </summary>
        private int _subTabSelectedIndex;
        /// <summary>
        /// Setting this to 1 loads coupon page 1 every time, even when the value is already 1.
        /// WhenSelectMemberChg and ActionVipIssueFav set it back to 0.
        /// </summary>
        public int SubTabSelectedIndex
        {
            get { return _subTabSelectedIndex; }
            set
            {
                _subTabSelectedIndex = value;
                WhenSubTabSelectIndexChg(value);
                RaisePropertyChanged(() => this.SubTabSelectedIndex);
            }
        }

        /// <summary>
        /// The six status flags below start collapsed. SetVipStatus makes some of them visible
        /// according to the selected member's cardstatus.
        /// </summary>
        private Visibility _statusOpenVisibility = Visibility.Collapsed;
        public Visibility StatusOpenVisibility
        {
            get { return _statusOpenVisibility; }
            set
            {
                _statusOpenVisibility = value;
                RaisePropertyChanged(() => this.StatusOpenVisibility);
            }
        }

        private Visibility _statusStopVisibility = Visibility.Collapsed;
        public Visibility StatusStopVisibility
        {
            get { return _statusStopVisibility; }
            set
            {
                _statusStopVisibility = value;
                RaisePropertyChanged(() => this.StatusStopVisibility);
            }
        }

        private Visibility _statusLossVisibility = Visibility.Collapsed;
        public Visibility StatusLossVisibility
        {
            get { return _statusLossVisibility; }
            set
            {
                _statusLossVisibility = value;
                RaisePropertyChanged(() => this.StatusLossVisibility);
            }
        }

        private Visibility _statusVoidVisibility = Visibility.Collapsed;
        public Visibility StatusVoidVisibility
        {
            get { return _statusVoidVisibility; }
            set
            {
                _statusVoidVisibility = value;
                RaisePropertyChanged(() => this.StatusVoidVisibility);
            }
        }

        private Visibility _statusDelayVisibility = Visibility.Collapsed;
        public Visibility StatusDelayVisibility
        {
            get { return _statusDelayVisibility; }
            set
            {
                _statusDelayVisibility = value;
                RaisePropertyChanged(() => this.StatusDelayVisibility);
            }
        }

        private Visibility _statusReNewVisibility = Visibility.Collapsed;
        public Visibility StatusReNewVisibility
        {
            get { return _statusReNewVisibility; }
            set
            {
                _statusReNewVisibility = value;
                RaisePropertyChanged(() => this.StatusReNewVisibility);
            }
        }

        /// <summary>
        /// 会员消费记录分页
        /// </summary>
        private PageFooterModel _vipSalePayDetailFooter;
        /// <summary>
        /// Starts null and is created by WhenVipPaySaleDetailInit. QueryVipSalePayDetail reads its
        /// PageSize, so the init command has to run before the first query.
        /// </summary>
        public PageFooterModel VipSalePayDetailFooter
        {
            get { return _vipSalePayDetailFooter; }
            set
            {
                _vipSalePayDetailFooter = value;
                RaisePropertyChanged(() => this.VipSalePayDetailFooter);
            }
        }

        /// <summary>
        /// 会员消费记录查询条件
        /// </summary>
        private QueryCriteriaModel _vipSalePayDetailCriteria = new QueryCriteriaModel();
        /// <summary>
        /// Starts non-null. WhenVipPaySaleDetailInit replaces it and puts the member number in it,
        /// and ActionVipPaySaleDetailQuery writes the current vipno into it before each query.
        /// </summary>
        public QueryCriteriaModel VipSalePayDetailCriteria
        {
            get { return _vipSalePayDetailCriteria; }
            set
            {
                _vipSalePayDetailCriteria = value;
                RaisePropertyChanged(() => this.VipSalePayDetailCriteria);
            }
        }

        /// <summary>
        /// 会员消费记录
        /// </summary>
        private ObservableCollection<VipSalePayDetailReportModel> _vipSalePayDetailList = new ObservableCollection<VipSalePayDetailReportModel>();
        public ObservableCollection<VipSalePayDetailReportModel> VipSalePayDetailList
        {
            get { return _vipSalePayDetailList; }
            set
            {
                _vipSalePayDetailList = value;
                RaisePropertyChanged(() => this.VipSalePayDetailList);
            }
        }


        /// <summary>
        /// 会员消费记录
        /// </summary>
        private PageFooterModel _vipSalePayDetailMoreFooter;
        /// <summary>
        /// Paging state for the "more" consumption list. It stays null until
        /// InitVipPaySaleDetailMore creates it, and the query and paging methods of that list
        /// depend on it.
        /// </summary>
        public PageFooterModel VipSalePayDetailMoreFooter
        {
            get { return _vipSalePayDetailMoreFooter; }
            set
            {
                _vipSalePayDetailMoreFooter = value;
                RaisePropertyChanged(() => this.VipSalePayDetailMoreFooter);
            }
        }

        /// <summary>
        /// 会员消费记录查询条件
        /// </summary>
        private QueryCriteriaModel _vipSalePayDetailMoreCriteria;
        /// <summary>
        /// Starts null on purpose. WhenTabSelectIndexChg treats null as "not yet set up", so
        /// InitVipPaySaleDetailMore runs only on the first visit to tab 1.
        /// </summary>
        public QueryCriteriaModel VipSalePayDetailMoreCriteria
        {
            get { return _vipSalePayDetailMoreCriteria; }
            set
            {
                _vipSalePayDetailMoreCriteria = value;
                RaisePropertyChanged(() => this.VipSalePayDetailMoreCriteria);
            }
        }

        /// <summary>
        /// 会员消费记录
        /// </summary>
        private ObservableCollection<VipSalePayDetailReportModel> _vipSalePayDetailMoreList = new ObservableCollection<VipSalePayDetailReportModel>();
        public ObservableCollection<VipSalePayDetailReportModel> VipSalePayDetailMoreList
        {
            get { return _vipSalePayDetailMoreList; }
            set
            {
                _vipSalePayDetailMoreList = value;
                RaisePropertyChanged(() => this.VipSalePayDetailMoreList);
            }
        }

        /// <summary>
        /// 操作类型列表
        /// </summary>
        private ObservableCollection<Object> _operTypeList = new ObservableCollection<Object>();
        /// <summary>
        /// Filled once in the constructor from vipTableBusiness.GetOperTypeList.
        /// </summary>
        public ObservableCollection<Object> OperTypeList
        {
            get { return _operTypeList; }
            set
            {
                _operTypeList = value;
                RaisePropertyChanged(() => this.OperTypeList);
            }
        }


        /// <summary>
        /// 开卡状态弹窗是否显示
        /// </summary>
        private bool _popOpenCardStatus;
        /// <summary>
        /// Only ActionVipCardStatus changes this flag in this class, and it does so by flipping it,
        /// so each click opens or closes the card-status popup.
        /// </summary>
        public bool popOpenCardStatus
        {
            get { return _popOpenCardStatus; }
            set
            {
                _popOpenCardStatus = value;
                RaisePropertyChanged(() => this.popOpenCardStatus);
            }
        }


        /// <summary>
        /// 发放会员优惠券记录
        /// </summary>
        private ObservableCollection<VipFavourableDto> _vipFavList = new ObservableCollection<VipFavourableDto>();
        public ObservableCollection<VipFavourableDto> VipFavList
        {
            get { return _vipFavList; }
            set
            {
                _vipFavList = value;
                RaisePropertyChanged(() => this.VipFavList);
            }
        }

        /// <summary>
        /// 选择的发放优惠券记录
        /// </summary>
        private VipFavourableDto _selectVipFav;
        public VipFavourableDto SelectVipFav
        {
            get { return _selectVipFav; }
            set
            {
                _selectVipFav = value;
                RaisePropertyChanged(() => this.SelectVipFav);
            }
        }


        /// <summary>
        /// 发放会员优惠券记录
        /// </summary>
        private PageFooterModel _vipFavListFooter;
        /// <summary>
        /// Created lazily by ActionVipFav with a page size of 6, then kept for every later coupon
        /// query and page change.
        /// </summary>
        public PageFooterModel VipFavListFooter
        {
            get { return _vipFavListFooter; }
            set
            {
                _vipFavListFooter = value;
                RaisePropertyChanged(() => this.VipFavListFooter);
            }
        }

        #endregion

        #region Command

        /// <summary>
        /// 查询按钮
        /// </summary>
        public System.Windows.Input.ICommand VipSearchCommand
        {
            get
            {
                // Each get of a command property in this region builds a new RelayCommand with no
                // can-execute predicate, so the command stays enabled and every check is done
                // inside the action method.
                return new RelayCommand(ActionVipSearch);
            }
        }

        /// <summary>
        /// 新增会员
        /// </summary>
        public System.Windows.Input.ICommand VipAddCommand
        {
            get
            {
                return new RelayCommand(ActionVipAdd);
            }
        }

        /// <summary>
        /// 修改会员
        /// </summary>
        public System.Windows.Input.ICommand VipEditCommand
        {
            get
            {
                return new RelayCommand(ActionVipEdit);
            }
        }

        /// <summary>
        /// 会员消费记录查询
        /// </summary>
        public System.Windows.Input.ICommand VipSalePayDetailQueryCommand
        {
            get
            {
                return new RelayCommand(ActionVipPaySaleDetailQuery);
            }
        }

        /// <summary>
        /// 会员消费记录查询初始化
        /// </summary>
        public System.Windows.Input.ICommand VipSalePayDetailInitCommand
        {
            get
            {
                return new RelayCommand(ActionVipPaySaleDetailInit);
            }
        }

        /// <summary>
        /// 会员消费记录页上翻
        /// </summary>
        public System.Windows.Input.ICommand VipSalePayDetailPageUpCommand
        {
            get
            {
                return new RelayCommand(ActionVipPaySaleDetailPageUp);
            }
        }

        /// <summary>
        /// 会员消费记录页下翻
        /// </summary>
        public System.Windows.Input.ICommand VipSalePayDetailPageDownCommand
        {
            get
            {
                return new RelayCommand(ActionVipPaySaleDetailPageDown);
            }
        }

        /// <summary>
        /// 会员消费记录查询
        /// </summary>
        public System.Windows.Input.ICommand VipSalePayDetailMoreQueryCommand
        {
            get
            {
                return new RelayCommand(ActionVipPaySaleDetailMoreQuery);
            }
        }

        /// <summary>
        /// 会员消费记录查询初始化
        /// </summary>
        public System.Windows.Input.ICommand VipSalePayDetailMoreInitCommand
        {
            get
            {
                return new RelayCommand(ActionVipPaySaleDetailMoreInit);
            }
        }

        /// <summary>
        /// 会员消费记录页上翻
        /// </summary>
        public System.Windows.Input.ICommand VipSalePayDetailMorePageUpCommand
        {
            get
            {
                return new RelayCommand(ActionVipPaySaleDetailMorePageUp);
            }
        }

        /// <summary>
        /// 会员消费记录页下翻
        /// </summary>
        public System.Windows.Input.ICommand VipSalePayDetaiMorelPageDownCommand
        {
            get
            {
                return new RelayCommand(ActionVipPaySaleDetailMorePageDown);
            }
        }
        /// <summary>
        /// 会员积分调整
        /// </summary>
        public System.Windows.Input.ICommand VipNowPointAdjustCommand
        {
            get
            {
                return new RelayCommand(ActionVipNowPointAdjust);
            }
        }

        /// <summary>
        /// 会员金额调整
        /// </summary>
        public System.Windows.Input.ICommand VipNowMoneyAdjustCommand
        {
            get
            {
                return new RelayCommand(ActionVipNowMoneyAdjust);
            }
        }

        /// <summary>
        /// 会员卡状态
        /// </summary>
        public System.Windows.Input.ICommand VipCardStatusCommand
        {
            get
            {
                return new RelayCommand(ActionVipCardStatus);
            }
        }

        /// <summary>
        /// 会员优惠券发放
        /// </summary>
        public System.Windows.Input.ICommand VipIssueFavCommand
        {
            get
            {
                return new RelayCommand(ActionVipIssueFav);
            }
        }

        /// <summary>
        /// 会员充值
        /// </summary>
        public System.Windows.Input.ICommand VipAddMoneyCommand
        {
            get
            {
                return new RelayCommand(ActionVipAddMoney);
            }
        }

        /// <summary>
        /// 开卡
        /// </summary>
        public System.Windows.Input.ICommand VipCardStatusOpenCommand
        {
            get
            {
                return new RelayCommand(ActionVipCardStatusOpen);
            }
        }

        /// <summary>
        /// 退消
        /// </summary>
        public System.Windows.Input.ICommand VipCardStatusVoidCommand
        {
            get
            {
                return new RelayCommand(ActionVipCardStatusVoid);
            }
        }

        /// <summary>
        /// 停用
        /// </summary>
        public System.Windows.Input.ICommand VipCardStatusStopCommand
        {
            get
            {
                return new RelayCommand(ActionVipCardStatusStop);
            }
        }

        /// <summary>
        /// 续期
        /// </summary>
        public System.Windows.Input.ICommand VipCardStatusDelayCommand
        {
            get
            {
                return new RelayCommand(ActionVipCardStatusDelay);
            }
        }




        /// <summary>
        /// 挂失
        /// </summary>
        public System.Windows.Input.ICommand VipCardStatusLossCommand
        {
            get
            {
                return new RelayCommand(ActionVipCardStatusLoss);
            }
        }

        /// <summary>
        /// 补办
        /// </summary>
        public System.Windows.Input.ICommand VipCardStatusReNewCommand
        {
            get
            {
                return new RelayCommand(ActionVipCardStatusReNew);
            }
        }

        /// <summary>
        /// 页上翻
        /// </summary>
        public System.Windows.Input.ICommand VipFavListPageUpCommand
        {
            get
            {
                return new RelayCommand(ActionVipFavListPageUp);
            }
        }

        /// <summary>
        /// 页下翻
        /// </summary>
        public System.Windows.Input.ICommand VipFavListPageDownCommand
        {
            get
            {
                return new RelayCommand(ActionVipFavListPageDown);
            }
        }

        /// <summary>
        /// 优惠券显示隐藏
        /// </summary>
        public System.Windows.Input.ICommand VipFavShowDetailCommand
        {
            get
            {
                // The generic form passes the command parameter, the clicked coupon row, on to
                // ActionVipFavShowDetail.
                return new RelayCommand<Object>(ActionVipFavShowDetail);
            }
        }


        /// <summary>
        /// 读卡
        /// </summary>
        public System.Windows.Input.ICommand ReadCardCommand
        {
            get
            {
                return new RelayCommand(ActionReadCard);
            }
        }

        /// <summary>
        /// 会员积分转余额
        /// </summary>
        public System.Windows.Input.ICommand VipPointToMoneyCommand
        {
            get
            {
                return new RelayCommand(ActionVipPointToMoney);
            }
        }
        #endregion

        #region 构造方法

        public MemberManageViewModel()
        {
            // Loads the operation-type options once, when the view model is created.
            OperTypeList = vipTableBusiness.GetOperTypeList();
        }

        /// <summary>
        /// tab页签切换
        /// </summary>
        /// <param name="a"></param>
        private void WhenTabSelectIndexChg(int a)
        {
            //首次显示消费记录
            if (a == 1 && VipSalePayDetailMoreCriteria == null)
            {
                // Runs only when tab 1 is selected and the "more" criteria are still null, so
                // going back to the tab later keeps the earlier criteria and results.
                ActionVipPaySaleDetailMoreInit();
            }
        }

        /// <summary>
        /// 会员操作页签切换
        /// </summary>
        /// <param name="a"></param>
        private void WhenSubTabSelectIndexChg(int a)
        {
            // Any other sub-tab index does nothing here. Index 1 loads the coupon list for the
            // selected member, starting from page 1.
            if (a == 1)
            {
                ActionVipFav();
            }
        }

        #endregion

        #region 会员信息

        /// <summary>
        /// Blocks a second read while one is running. It is cleared on the empty-read path and
        /// after the search finishes.
        /// </summary>
        bool isReadCard = false;
        /// <summary>
        /// 会员读卡
        /// </summary>
        public void ActionReadCard()
        {
            // A call that comes in while a read is under way returns at once, without reading the
            // card again.
            if (isReadCard) { return; }
            isReadCard = true;
            // The card number goes straight into InputCode, so the search that follows uses it
            // exactly as if it had been typed.
            InputCode = iccardBusiness.ReadCard();
            if (string.IsNullOrWhiteSpace(InputCode))
            {
                CMessageBox.Show(ConstantMessages.NoFindMemberCard, CMessageBoxIcon.Information);
                // Clears the guard before the early return, so the operator can try reading the
                // card again.
                isReadCard = false;
                return;
            }
            // The search can show a confirm prompt or a dialog. The guard stays set until it
            // returns.
            ActionVipSearch();
            isReadCard = false;
        }

        /// <summary>
        /// 查询方法
        /// </summary>
        public void ActionVipSearch()
        {
            // Without menu permission the search does nothing. Any message shown is left to the
            // helper.
            if (!UserAuthManageHelper.CheckMenuAuth(ResTestLanguage.DIY_1002639, OwnerWindow)) { return; }

            // Blank or whitespace-only input stops the search before any server call is made.
            if (string.IsNullOrWhiteSpace(InputCode))
            {
                CMessageBox.Show(ResTestLanguage.DIY_1002626, CMessageBoxIcon.Information);
                return;
            }
            // Only the confirm text and the new member's vipno use the trimmed copy.
            var newInputCode = InputCode.Trim();

            // The result is -1 when the search fails, 1 when at least one member is found and
            // selected, and 2 when none is found. Only 2 leads to more steps here.
            int searchType = GetVipSearchType();
            //会员号查询
            if (searchType == 2)
            {

                // With no match, the operator is asked to confirm the input as a member number.
                // Cancel stops here, and OK opens the issue dialog with that number filled in.
                if (CMessageBox.Show(ResTestLanguage.DIY_1002640 + newInputCode + ResTestLanguage.DIY_1002641, ResTestLanguage.prompt, CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return;
                }
                // Only vipno is set, so the issue dialog starts with the number and every other
                // field left at its default.
                t_vip_infoDto vip = new t_vip_infoDto() { vipno = newInputCode };
                WhenVipNoSearch(vip);
            }
        }

        /// <summary>
        /// 会员查询
        /// </summary>
        /// <returns></returns>
        private int GetVipSearchType()
        {
            // The untrimmed InputCode is sent to the search. On failure the message is shown, -1
            // is returned and MemberList keeps its old contents.
            BusinessResult result = vipBusiness.GetListByCond(InputCode);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, CMessageBoxIcon.Information);
                return -1;
            }
            //会员列表数据
            MemberList = (ObservableCollection<t_vip_infoDto>)result.Data;
            if (MemberList != null && MemberList.Count > 0)
            {
                // Selecting the first row runs WhenSelectMemberChg, so the status buttons match
                // that member at once.
                SelectMember = MemberList[0];

            }
            else
            {
                // A null or empty list both count as no match and return 2.
                return 2;
            }
            return 1;
        }

        /// <summary>
        /// 会员卡选择发生变化
        /// </summary>
        private void WhenSelectMemberChg()
        {
            // Going back to sub-tab 0 does not start a coupon load, because only index 1 does
            // that.
            SubTabSelectedIndex = 0;
            // Consumption rows from the previous member are removed. The criteria and footer are
            // left unchanged until the init command runs again.
            this.VipSalePayDetailList?.Clear();
            this.SetVipStatus();
        }

        /// <summary>
        /// 根据会员卡状态设置可用操作
        /// </summary>
        private void SetVipStatus()
        {
            // Every flag is collapsed first, so buttons shown for the previous member don't carry
            // over. A null selection leaves them all hidden.
            StatusOpenVisibility = Visibility.Collapsed;
            StatusStopVisibility = Visibility.Collapsed;
            StatusVoidVisibility = Visibility.Collapsed;
            StatusLossVisibility = Visibility.Collapsed;
            StatusDelayVisibility = Visibility.Collapsed;
            StatusReNewVisibility = Visibility.Collapsed;
            if (SelectMember == null) { return; }
            // Status 0 shows open and void. Status 1 shows stop, void, loss and delay. Status 2
            // shows only renew. Any other value, such as 3, which ActionVipCardStatusVoid treats
            // as already voided, leaves every button hidden.
            switch (SelectMember.cardstatus)
            {
                case 0:
                    StatusOpenVisibility = Visibility.Visible;
                    StatusVoidVisibility = Visibility.Visible;
                    break;
                case 1:
                    StatusStopVisibility = Visibility.Visible;
                    StatusVoidVisibility = Visibility.Visible;
                    StatusLossVisibility = Visibility.Visible;
                    StatusDelayVisibility = Visibility.Visible;
                    break;
                case 2:
                    StatusReNewVisibility = Visibility.Visible;
                    break;
            }
        }
        #endregion

        #region  VIP消费记录

        /// <summary>
        /// VIP消费记录初始化
        /// </summary>
        private void WhenVipPaySaleDetailInit()
        {
            // Fresh criteria drop any filters left from the last member.
            VipSalePayDetailCriteria = new QueryCriteriaModel();
            // With no selection the member number becomes an empty string, not null.
            VipSalePayDetailCriteria.InputCode = SelectMember == null ? "" : SelectMember.vipno;
            if (VipSalePayDetailList != null)
            {
                VipSalePayDetailList.Clear();
            }
            // A new footer resets the current page and the counts, so the paging buttons start
            // again from nothing.
            VipSalePayDetailFooter = new PageFooterModel();
        }

        /// <summary>
        /// VIP消费记录查询
        /// </summary>
        private void ActionVipPaySaleDetailQuery()
        {
            // Needs its own menu permission, separate from the search permission.
            if (!UserAuthManageHelper.CheckMenuAuth(ResTestLanguage.DIY_1002642, OwnerWindow)) { return; }

            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Information);
                return;
            }

            // Takes the member number from the current selection, so results follow the member
            // picked now, even if the criteria were built for an earlier one.
            this.VipSalePayDetailCriteria.InputCode = SelectMember.vipno;
            // A query always starts on page 1, because only page 1 reloads the row and page
            // counts.
            QueryVipSalePayDetail(1);
        }

        /// <summary>
        /// 查询VIP消费记录
        /// </summary>
        /// <param name="queryPage"></param>
        private void QueryVipSalePayDetail(int queryPage)
        {
            // The page size comes from the footer, so the footer must exist, which means the init
            // command has already run.
            BusinessResult result = vipBusiness.GetVipSalePayDetailList(VipSalePayDetailCriteria, this.VipSalePayDetailFooter.PageSize, queryPage);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, CMessageBoxIcon.Information);
                return;
            }
            // The page number is stored before the ArrayData check, so a reply with no array still
            // moves CurrentPage and leaves the list as it was.
            this.VipSalePayDetailFooter.CurrentPage = queryPage;
            if (result.ArrayData == null)
            {
                return;
            }
            // The counts are read only for page 1. For example, page 1 may give RowCount 45 and
            // PageCount 3, and moving to page 2 then keeps those counts and replaces only the
            // rows.
            if (queryPage == 1)
            {
                this.VipSalePayDetailFooter.RowCount = 0;
                // A null count stays 0. A PageCount of 0 then blocks page-down, because
                // CurrentPage can't be less than it.
                if (result.ArrayData[0] != null)
                {
                    this.VipSalePayDetailFooter.RowCount = Convert.ToInt32(result.ArrayData[0]);
                }
                this.VipSalePayDetailFooter.PageCount = 0;
                if (result.ArrayData[1] != null)
                {
                    this.VipSalePayDetailFooter.PageCount = Convert.ToInt32(result.ArrayData[1]);
                }
            }
            // The whole collection is replaced with the rows for this page. The cast needs the
            // exact ObservableCollection type.
            VipSalePayDetailList = (ObservableCollection<VipSalePayDetailReportModel>)result.ArrayData[2];
        }

        /// <summary>
        /// VIP消费记录初始化
        /// </summary>
        public void ActionVipPaySaleDetailInit()
        {
            // Public, so it can be called from outside this class as well as through
            // VipSalePayDetailInitCommand.
            WhenVipPaySaleDetailInit();
        }

        /// <summary>
        /// VIP消费记录页上翻
        /// </summary>
        private void ActionVipPaySaleDetailPageUp()
        {
            if (this.VipSalePayDetailFooter == null) { return; }
            // Does nothing on page 1. For example, from page 3 it asks for page 2.
            if (this.VipSalePayDetailFooter.CurrentPage > 1)
            {
                QueryVipSalePayDetail(this.VipSalePayDetailFooter.CurrentPage - 1);
            }
        }

        /// <summary>
        ///VIP消费记录页下翻
        /// </summary>
        private void ActionVipPaySaleDetailPageDown()
        {
            if (this.VipSalePayDetailFooter == null) { return; }
            // Moves forward only while CurrentPage is below PageCount. On page 3 of 3, or when
            // PageCount is 0, nothing happens.
            if (this.VipSalePayDetailFooter.CurrentPage < this.VipSalePayDetailFooter.PageCount)
            {
                QueryVipSalePayDetail(this.VipSalePayDetailFooter.CurrentPage + 1);
            }
        }
        #endregion

        #region  VIP消费记录(更多)

        /// <summary>
        /// VIP消费记录初始化(更多界面)
        /// </summary>
        private void InitVipPaySaleDetailMore()
        {
            // No member number is put into these criteria, unlike WhenVipPaySaleDetailInit, and
            // the "more" query adds none either. The search uses only the fields set on this
            // object after it is created.
            VipSalePayDetailMoreCriteria = new QueryCriteriaModel();
            if (VipSalePayDetailMoreList != null)
            {
                VipSalePayDetailMoreList.Clear();
            }
            // A new footer resets paging, so the next query has to start again from page 1.
            VipSalePayDetailMoreFooter = new PageFooterModel();
        }

        /// <summary>
        /// VIP消费记录查询(更多界面)
        /// </summary>
        private void ActionVipPaySaleDetailMoreQuery()
        {
            // Uses a different permission key from the member's own consumption query and does not
            // check for a selected member.
            if (!UserAuthManageHelper.CheckMenuAuth(ResTestLanguage.DIY_1002643, OwnerWindow)) { return; }

            // Each new query starts on page 1, so the row and page counts are read again.
            QueryVipSalePayDetailMore(1);
        }

        /// <summary>
        /// VIP消费记录初始化
        /// </summary>
        public void ActionVipPaySaleDetailMoreInit()
        {
            // Public, so WhenTabSelectIndexChg and VipSalePayDetailMoreInitCommand both set up the
            // "more" list through it.
            InitVipPaySaleDetailMore();
        }

        /// <summary>
        /// VIP消费记录页上翻(更多界面)
        /// </summary>
        private void ActionVipPaySaleDetailMorePageUp()
        {
            // Returns early if the list was never set up, and does nothing while on page 1.
            if (this.VipSalePayDetailMoreFooter == null) { return; }
            if (this.VipSalePayDetailMoreFooter.CurrentPage > 1)
            {
                QueryVipSalePayDetailMore(this.VipSalePayDetailMoreFooter.CurrentPage - 1);
            }
        }

        /// <summary>
        /// VIP消费记录页下翻(更多界面)
        /// </summary>
        private void ActionVipPaySaleDetailMorePageDown()
        {
            // Moves forward only while CurrentPage is below the PageCount stored by the last
            // page-1 query.
            if (this.VipSalePayDetailMoreFooter == null) { return; }
            if (this.VipSalePayDetailMoreFooter.CurrentPage < this.VipSalePayDetailMoreFooter.PageCount)
            {
                QueryVipSalePayDetailMore(this.VipSalePayDetailMoreFooter.CurrentPage + 1);
            }
        }

        /// <summary>
        /// 查询VIP消费记录(更多界面)
        /// </summary>
        /// <param name="queryPage"></param>
        private void QueryVipSalePayDetailMore(int queryPage)
        {
            // Same reply layout as QueryVipSalePayDetail: the row count in [0], the page count in
            // [1] and the rows in [2]. The counts are taken only for page 1.
            BusinessResult result = vipBusiness.GetVipSalePayDetailList(VipSalePayDetailMoreCriteria, this.VipSalePayDetailMoreFooter.PageSize, queryPage);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, CMessageBoxIcon.Information);
                return;
            }
            // Set before the null check, so an empty reply still moves the current page.
            this.VipSalePayDetailMoreFooter.CurrentPage = queryPage;
            if (result.ArrayData == null)
            {
                return;
            }
            if (queryPage == 1)
            {
                this.VipSalePayDetailMoreFooter.RowCount = 0;
                if (result.ArrayData[0] != null)
                {
                    this.VipSalePayDetailMoreFooter.RowCount = Convert.ToInt32(result.ArrayData[0]);
                }
                this.VipSalePayDetailMoreFooter.PageCount = 0;
                if (result.ArrayData[1] != null)
                {
                    this.VipSalePayDetailMoreFooter.PageCount = Convert.ToInt32(result.ArrayData[1]);
                }
            }
            // Replaces the "more" list with this page's rows. The cast needs the exact
            // ObservableCollection type.
            VipSalePayDetailMoreList = (ObservableCollection<VipSalePayDetailReportModel>)result.ArrayData[2];
        }

        #endregion

        #region 新增会员

        /// <summary>
        /// 新增会员
        /// </summary>
        private void ActionVipAdd()
        {
            // Adding a member needs menu permission and an online connection. It uses the same
            // dialog path as the no-match search, but starts with no number.
            if (!UserAuthManageHelper.CheckMenuAuth(ResTestLanguage.DIY_1002644, OwnerWindow)) { return; }

            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Information);
                return;
            }
            // Passes no member, so the issue dialog opens empty.
            this.WhenVipNoSearch();
        }

        /// <summary>
        /// 新增会员、续费弹出会员
        /// </summary>
        private void WhenVipNoSearch(t_vip_infoDto vip = null)
        {
            // vip is null when adding a member, or carries only the typed vipno when it comes from
            // a search with no match.
            MemberIssueView memberIssueView = new MemberIssueView(vip);
            // Only a false dialog result cancels. Any other result goes on to read the new member.
            if (memberIssueView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            // Takes the saved member's number from the dialog's view model and runs the search
            // again. The search should now find the member and select it. If it still finds no
            // match, the confirm prompt comes back.
            MemberIssueViewModel memberIssueViewModel = (MemberIssueViewModel)memberIssueView.DataContext;
            InputCode = memberIssueViewModel.Member.vipno;
            ActionVipSearch();
        }
        #endregion

        #region 修改会员

        /// <summary>
        /// 修改会员
        /// </summary>
        private void ActionVipEdit()
        {
            // Editing needs permission, an online connection, a selected member and a non-negative
            // result from CheckMemberOkStatus, in that order.
            if (!UserAuthManageHelper.CheckMenuAuth(ResTestLanguage.DIY_1002645, OwnerWindow)) { return; }

            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Information);
                return;
            }
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Information);
                return;
            }

            //先判断会员是否操作权限
            if (MemberManageHelper.CheckMemberOkStatus(SelectMember) < 0) { return; }
    

            // Gives the dialog a copy made by DeepClone rather than SelectMember itself. The
            // point, money and other dialogs get SelectMember directly.
            MemberEditView memberEditView = new MemberEditView(SelectMember.DeepClone());
            // After confirmation the member is reloaded from the server, not taken from the
            // dialog's copy.
            if (memberEditView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            //刷新会员信息
            RefreshSelectMember();
        }
        #endregion

        #region 会员积分调整

        /// <summary>
        /// 会员积分调整
        /// </summary>
        private void ActionVipNowPointAdjust()
        {
            // Point adjustment uses the same checks as editing, but with its own permission key.
            if (!UserAuthManageHelper.CheckMenuAuth(ResTestLanguage.DIY_1002646, OwnerWindow)) { return; }

            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Information);
                return;
            }
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Information);
                return;
            }

            //先判断会员是否操作权限
            if (MemberManageHelper.CheckMemberOkStatus(SelectMember) < 0) { return; }

            // The dialog gets the selected member itself. RefreshSelectMember then replaces it
            // with the reloaded record.
            MemberPointAdjustView memberEditView = new MemberPointAdjustView(SelectMember);
            if (memberEditView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            //刷新会员信息
            RefreshSelectMember();
        }
        #endregion

        #region 会员金额调整

        /// <summary>
        /// 会员金额调整
        /// </summary>
        private void ActionVipNowMoneyAdjust()
        {
            // Balance adjustment uses the same order of checks as point adjustment, with its own
            // permission key.
            if (!UserAuthManageHelper.CheckMenuAuth(ResTestLanguage.DIY_1002647, OwnerWindow)) { return; }

            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Information);
                return;
            }
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Information);
                return;
            }

            //先判断会员是否操作权限
            if (MemberManageHelper.CheckMemberOkStatus(SelectMember) < 0) { return; }

            // The adjustment itself happens inside the dialog. This method only reloads the member
            // afterwards.
            MemberMoneyAdjustView memberEditView = new MemberMoneyAdjustView(SelectMember);
            if (memberEditView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            //刷新会员信息
            RefreshSelectMember();
        }

        #endregion

        #region 会员卡状态

        /// <summary>
        /// 切换会员卡状态弹窗显示
        /// </summary>
        private void ActionVipCardStatus()
        {
            // Only this popup toggle checks permission. The open, stop, void, loss, delay and
            // renew actions it leads to don't check it again.
            if (!UserAuthManageHelper.CheckMenuAuth(ResTestLanguage.DIY_1002648, OwnerWindow)) { return; }

            // Flips the popup between open and closed.
            popOpenCardStatus = !popOpenCardStatus;
        }

        /// <summary>
        /// 会员卡开启
        /// </summary>
        private void ActionVipCardStatusOpen()
        {
            // Like the other status actions, it stops with a warning when no member is selected.
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Information);
                return;
            }
            //已发行不允许激活
            if (SelectMember.cardstatus == 1)
            {
                // Opening is refused for status 1. Any other status, including those SetVipStatus
                // shows no open button for, reaches the confirm dialog.
                CMessageBox.Show(ConstantMessages.MemberHasIssued, CMessageBoxIcon.Information);
                return;
            }
            // The tips dialog only asks for confirmation. The status change itself is the business
            // call that follows.
            MemberCardStatusTipsView memberCardStatusTipsView = new MemberCardStatusTipsView(SelectMember, EnumMemberCardStatusTipsType.Open);
            if (memberCardStatusTipsView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            // On failure the message is shown and no refresh happens, so the screen keeps the old
            // status.
            BusinessResult serviceResult = vipBusiness.MemberCardStatusOpen(SelectMember);
            if (!serviceResult.Success)
            {
                CMessageBox.Show(serviceResult.Message, CMessageBoxIcon.Information);
                return;
            }
            // Reloading first means the new cardstatus and its buttons are already in place when
            // the success message appears.
            this.RefreshSelectMember();
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, ResTestLanguage.DIY_1002649, 3);
        }

        /// <summary>
        /// 会员卡关闭
        /// </summary>
        private void ActionVipCardStatusStop()
        {
            // Stop has no cardstatus check of its own. SetVipStatus shows the stop button only for
            // status 1.
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Information);
                return;
            }
            // The Stop tips dialog must be confirmed before MemberCardStatusStop is called.
            MemberCardStatusTipsView memberCardStatusTipsView = new MemberCardStatusTipsView(SelectMember, EnumMemberCardStatusTipsType.Stop);
            if (memberCardStatusTipsView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            // A failed call leaves the selection as it was and shows the server's message.
            BusinessResult serviceResult = vipBusiness.MemberCardStatusStop(SelectMember);
            if (!serviceResult.Success)
            {
                CMessageBox.Show(serviceResult.Message, CMessageBoxIcon.Information);
                return;
            }
            this.RefreshSelectMember();
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, ResTestLanguage.DIY_1002650, 3);
        }

        /// <summary>
        /// 会员卡退消
        /// </summary>
        private void ActionVipCardStatusVoid()
        {
            // Void is offered for status 0 and 1 and is refused only for status 3.
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Information);
                return;
            }
            //已退消不允许退消
            if (SelectMember.cardstatus == 3)
            {
                // Status 3 is treated as already voided, and SetVipStatus shows no buttons for it.
                CMessageBox.Show(ConstantMessages.MemberHasVoided, CMessageBoxIcon.Information);
                return;
            }
            MemberCardStatusTipsView memberCardStatusTipsView = new MemberCardStatusTipsView(SelectMember, EnumMemberCardStatusTipsType.Void);
            if (memberCardStatusTipsView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            // The member is reloaded only after the call succeeds, so its cardstatus shows the
            // voided state.
            BusinessResult serviceResult = vipBusiness.MemberCardStatusVoid(SelectMember);
            if (!serviceResult.Success)
            {
                CMessageBox.Show(serviceResult.Message, CMessageBoxIcon.Information);
                return;
            }
            this.RefreshSelectMember();
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, ResTestLanguage.DIY_1002651, 3);
        }

        /// <summary>
        /// 会员卡续期
        /// </summary>
        private void ActionVipCardStatusDelay()
        {
            // Renewal is allowed only for status 1 and for members whose validflag isn't 0.
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Information);
                return;
            }
            if (SelectMember.cardstatus != 1)
            {
                CMessageBox.Show(ConstantMessages.MemberStatusInvalid, CMessageBoxIcon.Information);
                return;
            }
            //终身会员不允许续期
            if (SelectMember.validflag == 0)
            {
                // A validflag of 0 marks a lifetime member, and a lifetime member can't be
                // renewed.
                CMessageBox.Show(ResTestLanguage.NotCanDelay, CMessageBoxIcon.Information);
                return;
            }

            // The renewal dialog does the work itself. No business call and no success message
            // come from here, only a reload.
            MemberDelayView memberDelayView = new MemberDelayView(SelectMember);
            if (memberDelayView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            this.RefreshSelectMember();
        }

        /// <summary>
        /// 会员卡挂失
        /// </summary>
        private void ActionVipCardStatusLoss()
        {
            // Reporting a card lost is refused for status 2, which is also the only status that
            // offers renew.
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Information);
                return;
            }
            //已挂失不允许挂失
            if (SelectMember.cardstatus == 2)
            {
                // Status 2 is treated as already reported lost.
                CMessageBox.Show(ConstantMessages.MemberHasLosted, CMessageBoxIcon.Information);
                return;
            }
            MemberCardStatusTipsView memberCardStatusTipsView = new MemberCardStatusTipsView(SelectMember, EnumMemberCardStatusTipsType.Loss);
            if (memberCardStatusTipsView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            // After the call succeeds, the reload turns the member's status buttons over to the
            // renew button.
            BusinessResult serviceResult = vipBusiness.MemberCardStatusLoss(SelectMember);
            if (!serviceResult.Success)
            {
                CMessageBox.Show(serviceResult.Message, CMessageBoxIcon.Information);
                return;
            }
            this.RefreshSelectMember();
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, ResTestLanguage.DIY_1002652, 3);
        }

        /// <summary>
        /// 会员卡补办
        /// </summary>
        private void ActionVipCardStatusReNew()
        {
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Information);
                return;
            }
            // Reissuing needs status 2, the lost state. Any other status shows the cannot-renew
            // message.
            if (SelectMember.cardstatus != 2)
            {
                CMessageBox.Show(ResTestLanguage.NotCanRenew, CMessageBoxIcon.Information);
                return;
            }

            // The reissue dialog does the work. After confirmation the member is reloaded and a
            // success message is shown.
            MemberSuppleView memberSuppleView = new MemberSuppleView(SelectMember);
            if (memberSuppleView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            this.RefreshSelectMember();
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, ResTestLanguage.DIY_1002653, 3);
        }

        #endregion

        #region  优惠券列表

        /// <summary>
        /// 会员优惠券初始化
        /// </summary>
        private void ActionVipFav()
        {
            // The footer is created once with 6 rows per page, and later calls keep it. Each call
            // still reloads from page 1.
            if (VipFavListFooter == null)
            {
                VipFavListFooter = new PageFooterModel();
                VipFavListFooter.PageSize = 6;
            }

            QueryVipFavList(1);
        }

        /// <summary>
        /// 页上翻
        /// </summary>
        private void ActionVipFavListPageUp()
        {
            if (this.VipFavListFooter == null) { return; }
            if (this.VipFavListFooter.CurrentPage > 1)
            {
                QueryVipFavList(this.VipFavListFooter.CurrentPage - 1);
            }
        }

        /// <summary>
        /// 页下翻
        /// </summary>
        private void ActionVipFavListPageDown()
        {
            if (this.VipFavListFooter == null) { return; }
            if (this.VipFavListFooter.CurrentPage < this.VipFavListFooter.PageCount)
            {
                QueryVipFavList(this.VipFavListFooter.CurrentPage + 1);
            }
        }

        /// <summary>
        /// 查询优惠券
        /// </summary>
        /// <param name="queryPage"></param>
        private void QueryVipFavList(int queryPage)
        {
            // The online check is inside the query, so paging up or down while offline also shows
            // the warning.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Information);
                return;
            }
            // With no selected member it returns without a message, so the list keeps its old
            // rows.
            if (SelectMember == null) { return; }
            // Coupons are looked up by vipid, not by vipno as the consumption lists are.
            BusinessResult result = vipBusiness.GetVipFavList(SelectMember.vipid, this.VipFavListFooter.PageSize, queryPage);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, CMessageBoxIcon.Information);
                return;
            }
            // Set before the null-array check, the same as in the consumption queries.
            this.VipFavListFooter.CurrentPage = queryPage;
            if (result.ArrayData == null)
            {
                return;
            }
            // Only page 1 updates RowCount and PageCount. Later pages keep them and replace only
            // the rows.
            if (queryPage == 1)
            {
                this.VipFavListFooter.RowCount = 0;
                if (result.ArrayData[0] != null)
                {
                    this.VipFavListFooter.RowCount = System.Convert.ToInt32(result.ArrayData[0]);
                }
                this.VipFavListFooter.PageCount = 0;
                if (result.ArrayData[1] != null)
                {
                    this.VipFavListFooter.PageCount = System.Convert.ToInt32(result.ArrayData[1]);
                }
            }
            // Replaces the coupon list for this page. The cast needs the exact
            // ObservableCollection type.
            VipFavList = (ObservableCollection<VipFavourableDto>)result.ArrayData[2];
        }

        /// <summary>
        /// 优惠券显示隐藏
        /// </summary>
        private void ActionVipFavShowDetail(Object para)
        {
            if (para == null) { return; }
            // A direct cast, so a parameter that isn't a VipFavourableDto throws instead of being
            // skipped.
            VipFavourableDto vipFav = (VipFavourableDto)para;
            if (vipFav != null)
            {
                // Flips between 1 and 0. Any value other than 1 becomes 1: 0 becomes 1, 1 becomes
                // 0, and 2 becomes 1.
                vipFav.showdetailflag = vipFav.showdetailflag == 1 ? 0 : 1;
                // Details are fetched only when a row is expanded and it has no store names yet. A
                // row that got them once keeps them for later expands.
                if (vipFav.showdetailflag == 1 && string.IsNullOrWhiteSpace(vipFav.storenames))
                {
                    // Uses the selected member's vipid together with the clicked coupon.
                    BusinessResult result = vipBusiness.GetVipFavDetailList(SelectMember.vipid, vipFav);
                    if (!result.Success)
                    {
                        CMessageBox.Show(result.Message, CMessageBoxIcon.Information);
                        // On failure the flag stays expanded and the detail fields stay empty.
                        return;
                    }
                    List<VipFavourableDto> favList = (List<VipFavourableDto>)result.Data;
                    if (favList != null && favList.Count > 0)
                    {
                        // Only the first returned row is used. It fills the clicked row's product
                        // and store names.
                        vipFav.pronames = favList[0].pronames;
                        vipFav.storenames = favList[0].storenames;
                    }
                }
            }
        }

        /// <summary>
        /// 重新加载会员信息
        /// </summary>
        private void RefreshSelectMember()
        {
            // Without a selection there is nothing to reload.
            if (SelectMember == null) { return; }
            // Assigning the reloaded record runs the SelectMember setter. That resets the sub-tab
            // to 0, clears the consumption list and works out the status buttons again.
            SelectMember = vipBusiness.GetMemberInfo(SelectMember.vipid);
            //更新列表显示信息
            var findMember = MemberList.FirstOrDefault(a => a.vipid == SelectMember.vipid);
            // The list row is a separate object from the reloaded member. Copying these fields
            // keeps the grid up to date without a new search. Only the fields listed here are
            // copied.
            if (findMember != null)
            {
                findMember.mobile = SelectMember.mobile;
                findMember.vipname = SelectMember.vipname;
                findMember.sex = SelectMember.sex;
                findMember.birthday = SelectMember.birthday;
                findMember.birthdaylan = SelectMember.birthdaylan;
                findMember.password = SelectMember.password;
                findMember.cardstatus = SelectMember.cardstatus;
                findMember.validdate = SelectMember.validdate;
                findMember.nowmoney = SelectMember.nowmoney;
                findMember.nowpoint = SelectMember.nowpoint;
                findMember.alladdmoney = SelectMember.alladdmoney;
                findMember.givemoney = SelectMember.givemoney;
                findMember.favcount = SelectMember.favcount;
            }
        }

        #endregion

        #region 发放优惠券到会员

        /// <summary>
        /// 会员优惠券发放
        /// </summary>
        private void ActionVipIssueFav()
        {
            // Issuing coupons needs permission, an online connection and a selected member. It
            // does not call CheckMemberOkStatus.
            if (!UserAuthManageHelper.CheckMenuAuth(ResTestLanguage.DIY_1002654, OwnerWindow)) { return; }

            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Information);
                return;
            }
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Information);
                return;
            }
            // The coupons are sent inside the dialog. This method only reloads afterwards.
            MemberSendFavView memberIssueView = new MemberSendFavView(SelectMember);
            if (memberIssueView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            // Reloading updates favcount in the member and in its list row.
            this.RefreshSelectMember();
            // Goes back to the first sub-tab. The coupon list reloads the next time sub-tab 1 is
            // selected.
            this.SubTabSelectedIndex = 0;
        }

        
        #endregion

        #region 会员充值

        /// <summary>
        /// 会员充值
        /// </summary>
        private void ActionVipAddMoney()
        {
            // The checks here come in a different order: online first, then the machine recharge
            // setting, then permission, then the member checks.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Information);
                return;
            }
            // Recharge is allowed only when the machine setting is the string "1". Any other
            // value, including an empty one, blocks it.
            if (ParameterManager.GetMachVipRecharge() != "1")
            {
                CMessageBox.Show(ConstantMessages.MachVipChargeCloseWarning, CMessageBoxIcon.Information);
                return;
            }
            if (!UserAuthManageHelper.CheckMenuAuth(ResTestLanguage.DIY_1002655, OwnerWindow)) { return; }

            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Information);
                return;
            }

            //先判断会员是否操作权限
            if (MemberManageHelper.CheckMemberOkStatus(SelectMember) < 0) { return; }

            // The recharge is done inside the dialog. The member is reloaded only when the dialog
            // is confirmed.
            MemberAddMoneyView memberAddMoneyView = new MemberAddMoneyView(SelectMember);
            if (memberAddMoneyView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            this.RefreshSelectMember();
        }
        #endregion

        #region 会员积分转余额

        /// <summary>
        /// 会员积分转余额
        /// </summary>
        private void ActionVipPointToMoney()
        {
            // Points can be turned into balance only online, for a selected member that passes
            // CheckMemberOkStatus.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Information);
                return;
            }
            if (SelectMember == null)
            {
                CMessageBox.Show(ConstantMessages.MemberSearchFirstWarning, CMessageBoxIcon.Information);
                return;
            }

            //先判断会员是否操作权限
            if (MemberManageHelper.CheckMemberOkStatus(SelectMember) < 0) { return; }


            // The member's type decides whether converting is allowed, and at what rate.
            t_vip_typeDto vipType = vipTableBusiness.QueryVipType(SelectMember.typeid);

            // A missing type stops here with a message.
            if (vipType == null)
            {
                CMessageBox.Show(ResTestLanguage.DIY_1002626, CMessageBoxIcon.Information);
                return;
            }
            // The type must have rechargeflag 1.
            if (vipType.rechargeflag != 1)
            {
                CMessageBox.Show(ResTestLanguage.DIY_1002656 + vipType.name + ResTestLanguage.DIY_1002657, CMessageBoxIcon.Information);
                return;
            }
            // The type must have rechargetype 1. Each failing check shows the type name inside its
            // message.
            if (vipType.rechargetype != 1)
            {
                CMessageBox.Show(ResTestLanguage.DIY_1002658 + vipType.name + ResTestLanguage.DIY_1002659, CMessageBoxIcon.Information);
                return;
            }

            // Both rates must be positive. A type with rechargepoint 100 and rechargeamt 0, for
            // example, is refused.
            if (vipType.rechargepoint <= 0 || vipType.rechargeamt <= 0)
            {
                CMessageBox.Show(ResTestLanguage.DIY_1002660 + vipType.name + ResTestLanguage.DIY_1002661, CMessageBoxIcon.Information);
                return;
            }

            // A member with zero or negative points is refused before the dialog opens.
            if (SelectMember.nowpoint <= 0)
            {
                CMessageBox.Show(ResTestLanguage.DIY_1002662, CMessageBoxIcon.Information);
                return;
            }

            // Permission is checked last, after all the data checks, with its own key. A member
            // who fails the data checks gets those messages first.
            if (!UserAuthManageHelper.CheckMenuAuth(ResTestLanguage.DIY_1002663, OwnerWindow)) { return; }

            // The conversion happens inside the dialog. After confirmation the reload shows the
            // new point and balance values.
            MemberPointToMoneyView vipPuponView = new MemberPointToMoneyView(SelectMember);
            if (vipPuponView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            this.RefreshSelectMember();
        }

        #endregion
    }
}
