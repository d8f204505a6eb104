/*
 * Runs a leave screen whose UI strings call it a reservation screen. It builds a new leave from
 * products picked in a separate table-position view, saves it through leaveBusiness and can print
 * a ticket. It also pages through saved leaves, shows the detail or flow records of the selected
 * one, and returns whole or partial quantities as opertype 2 saves. The commands share
 * SaveLeaveInfoParameter, ProductList and the two query parameters, whose currentpage, pages and
 * pagesize drive paging. Init must run first: it loads salespeople, stamps the current user as
 * saleid, sizes pages and runs the first query. The SelectLeave and LeaveDetailSelectIndex setters
 * then decide whether detail or flow data is loaded.
 */
using DravaTro.View.LeaveManage;
using DravaTro.View.ReserveManage;
using DravaTro.ViewModel.Resevre;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.Leave;
using Models.PrintModels;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;

namespace DravaTro.ViewModel.LeaveManage
{
    public class LeaveManageViewModel : BaseViewModel
    {
        /// <summary>
        /// Each view model instance creates its own business objects, and every command below
        /// reaches the back end through these three fields.
        /// </summary>
        IUserBusiness userBusiness = new UserBusiness();
        ILeaveBusiness leaveBusiness = new LeaveBusiness();
        IPrnModelBusiness prnModelBusiness = new PrnModelBusiness();

        #region ICommand

        /// <summary>
        /// 添加预约信息页面
        /// </summary>
        public ICommand AddLeaveCommand
        {
            get
            {
                // Every read of the property builds a new RelayCommand, including the internal
                // QueryLeaveCommand.Execute calls; the commands keep no state of their own, so
                // each instance behaves the same.
                return new RelayCommand(() =>
                {
                    // A fresh picker view is created on each click, so nothing chosen in an
                    // earlier session carries over except the list passed to Init below.
                    ResevreTablePosManageView resevreTablePosManageView = new ResevreTablePosManageView();

                    // Runs when the picker view reports success; it reads the picker's DataContext
                    // and takes its DetailList as the new product list.
                    DelegateTableOrderSuccess successCallback = () =>
                    {
                        ResevrePosManageViewModel pManageViewModel = resevreTablePosManageView.DataContext as ResevrePosManageViewModel;

                        // The whole collection is replaced rather than merged, so items removed in
                        // the picker disappear here too.
                        ProductList = pManageViewModel.DetailList.ToObservableCollection();

                        // The total is recomputed only when at least one item came back; for
                        // example rows with qty 2 and 3 give LeaveCount 5.
                        if (ProductList != null && ProductList.Count > 0)
                        {
                            LeaveCount = ProductList.Sum(i => i.qty);
                        }
                    };

                    // ToList hands the picker a separate list holding the current selections, so
                    // it opens with the products already chosen.
                    resevreTablePosManageView.Init(OwnerWindow, successCallback, ProductList.ToList());
                    // 显示视图
                    Program.MainViewModel.ShowPage(resevreTablePosManageView);
                });
            }
        }

        /// <summary>
        /// 清空
        /// </summary>
        public ICommand ClearCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Count and list are reset together so the displayed total matches the
                    // now-empty list.
                    LeaveCount = 0;
                    ProductList.Clear();
                });
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // CheckedSave shows its own message for the first missing field, so the
                    // command only needs to stop here.
                    if (!CheckedSave(SaveLeaveInfoParameter))
                    {
                        return;
                    }

                    // Rows are filtered on their Displayqty text, while the amount sent comes from
                    // qty; rows showing "0" are left out of prolist.
                    SaveLeaveInfoParameter.leave.prolist = ProductList.Where(i => i.Displayqty != "0")
                                    .Select(i => new LeaveProductDto()
                                    {
                                        productid = i.productid,
                                        qty = i.qty,
                                        specid = i.specid
                                    }).ToList();

                    // With no salesperson selected, the null-conditional leaves salename null
                    // instead of throwing.
                    SaveLeaveInfoParameter.leave.salename = SelectUser?.name;

                    // SaveLeave receives the parameter as filled on the form, with the saleid
                    // stamped by Init or by the reset after the previous save.
                    var result = leaveBusiness.SaveLeave(SaveLeaveInfoParameter);

                    if (result.Success)
                    {
                        // Printing happens only after a successful save; a print failure is
                        // reported but the saved leave stays saved and the form is still cleared.
                        if (LeavePrintFlag)
                        {
                            // The print call gets both the saved parameter and whatever
                            // LeaveDetailInfo currently holds, packed as an object array for
                            // PrintAllTicketInfo.
                            object[] obj = { SaveLeaveInfoParameter, LeaveDetailInfo };

                            var print = prnModelBusiness.PrintAllTicketInfo(TicketType.ReservationTicket, null, null, obj);

                            if (!print.Success)
                            {
                                CMessageBox.Show("预约信息打印失败," + print.Message, 3, "");
                            }
                        }

                        // A new parameter object replaces the old one so every bound form field
                        // clears at once; saleid must then be stamped again, as Init does, or the
                        // next save would lack it.
                        SaveLeaveInfoParameter = new SaveLeaveParameter();
                        SaveLeaveInfoParameter.leave.saleid = CommBusiness.systemParam.SysUserModel.userid;
                        LeaveCount = 0;
                        ProductList.Clear();
                        CMessageBox.Show("预约信息保存成功", 3, "");
                    }
                    else
                    {
                        CMessageBox.Show(result.Message, 3, "");
                    }
                });
            }
        }

        /// <summary>
        /// 删除预约单项
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                // The row arrives as the command parameter; null means no row was bound, and the
                // command does nothing.
                return new RelayCommand<t_sale_detail_tmpDto>(a =>
                {
                    if (a == null)
                    {
                        return;
                    }
                    // After removal the total is recomputed from the remaining rows, giving 0 when
                    // the list becomes empty.
                    ProductList.Remove(a);
                    LeaveCount = ProductList.Sum(i => i.qty);
                });
            }
        }

        /// <summary>
        /// 增加
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                return new RelayCommand<t_sale_detail_tmpDto>(a =>
                {
                    if (a == null)
                    {
                        return;
                    }
                    // The new amount is written as text to Displayqty rather than to qty; a row
                    // with qty 3 gets "4". LeaveCount is not recomputed here.
                    a.Displayqty = (a.qty + 1).ToString();
                });
            }
        }

        /// <summary>
        /// 减少
        /// </summary>
        public ICommand SubtractCommand
        {
            get
            {
                return new RelayCommand<t_sale_detail_tmpDto>(a =>
                {
                    if (a == null)
                    {
                        return;
                    }

                    // No lower bound is checked here, unlike TakeOutSubtractCommand; a row with
                    // qty 0 gets "-1".
                    a.Displayqty = (a.qty - 1).ToString();
                });
            }
        }

        /// <summary>
        /// 查询预约数据
        /// </summary>
        public ICommand QueryLeaveCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // LeaveQueryParameter carries the filters plus currentpage and pagesize; if
                    // Data is not an ObservableCollection<LeaveInfoDto>, the cast yields null and
                    // the else branch below runs.
                    var result = leaveBusiness.GetLeaveList(LeaveQueryParameter);

                    if (result.Success)
                    {
                        LeaveList = result.Data as ObservableCollection<LeaveInfoDto>;

                        if (LeaveList != null && LeaveList.Count > 0)
                        {
                            // Assigning SelectLeave runs its setter, which loads either the detail
                            // or the flow records for the first row, depending on the active
                            // detail tab.
                            SelectLeave = LeaveList.FirstOrDefault();
                        }
                        else
                        {
                            // With no rows, the details of the previously selected leave are
                            // cleared so they do not stay on screen.
                            LeaveDetailInfo = null;
                        }
                    }
                    else
                    {
                        CMessageBox.Show(result.Message, 3, "");
                    }
                });
            }
        }

        /// <summary>
        /// 上一页
        /// </summary>
        public ICommand UpCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Page 1 is the lower bound; on page 1 the click does nothing and no query is
                    // sent.
                    if (LeaveQueryParameter.currentpage <= 1)
                    {
                        return;
                    }
                    LeaveQueryParameter.currentpage -= 1;

                    QueryLeaveCommand.Execute(null);
                });
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        public ICommand DownCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // pages is read from the query parameter; with currentpage 3 and pages 3 the
                    // click does nothing.
                    if (LeaveQueryParameter.currentpage >= LeaveQueryParameter.pages)
                    {
                        return;
                    }
                    LeaveQueryParameter.currentpage += 1;

                    QueryLeaveCommand.Execute(null);
                });
            }
        }

        /// <summary>
        /// 退单-增加
        /// </summary>
        public ICommand TakeOutAddCommand
        {
            get
            {
                return new RelayCommand<LeaveProduct>(a =>
                {
                    // Unparsable text gives qty 0. The ceiling is qty minus decqty: with qty 10
                    // and decqty 4, a display of 6 cannot rise to 7.
                    decimal.TryParse(a.Displayqty, out decimal qty);
                    if (qty + 1 <= a.qty - a.decqty)
                    {
                        a.Displayqty = (qty + 1).ToString();
                    }
                });
            }
        }

        /// <summary>
        /// 退单-减少
        /// </summary>
        public ICommand TakeOutSubtractCommand
        {
            get
            {
                return new RelayCommand<LeaveProduct>(a =>
                {
                    // Unparsable text counts as 0, and the displayed amount never drops below 0.
                    decimal.TryParse(a.Displayqty, out decimal qty);

                    if (qty - 1 >= 0)
                    {
                        a.Displayqty = (qty - 1).ToString();
                    }
                });
            }
        }

        /// <summary>
        /// 整单退单
        /// </summary>
        public ICommand TakeOutLeaveCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    if (LeaveDetailInfo == null)
                    {
                        return;
                    }

                    // At least one selected row must have a positive displayqty in total;
                    // otherwise the user is asked to tick rows and nothing is sent.
                    if (LeaveDetailInfo.detailList.list.Where(i => i.IsSelected).Sum(i => i.displayqty) <= 0)
                    {
                        CMessageBox.Show("请勾选商品退单数量", 3, "");
                        return;
                    }

                    SaveLeaveParameter parameter = new SaveLeaveParameter();
                    // opertype 2 is the return operation, matching the "2" entry of
                    // m_OpertypeList.
                    parameter.opertype = 2;

                    // The header fields are copied from the loaded detail. prolist holds only
                    // ticked rows whose Displayqty is not "0", with size sent as specid.
                    parameter.leave = new LeaveInfoDto()
                    {
                        billno = LeaveDetailInfo.billno,
                        name = LeaveDetailInfo.name,
                        mobile = LeaveDetailInfo.mobile,
                        saleid = LeaveDetailInfo.saleid,
                        salename = LeaveDetailInfo.salename,
                        prolist = LeaveDetailInfo.detailList.list.Where(i => i.Displayqty != "0" && i.IsSelected)
                        .Select(i => new LeaveProductDto()
                        {
                            productid = i.productid,
                            specid = i.size,
                            qty = int.Parse(i.Displayqty),
                        }).ToList()
                    };

                    // A return goes through the same SaveLeave call as a new leave; opertype is
                    // what distinguishes the two.
                    var result = leaveBusiness.SaveLeave(parameter);

                    if (result.Success)
                    {
                        // Re-running the query refreshes the list and reselects its first row,
                        // which reloads the details through the SelectLeave setter.
                        QueryLeaveCommand.Execute(null);

                        CMessageBox.Show("退单成功", 3, "");
                    }
                    else
                    {
                        CMessageBox.Show(result.Message, 3, "");
                    }
                });
            }
        }

        /// <summary>
        /// 选择退单
        /// </summary>
        public ICommand SelectTakeOutLeaveCommand
        {
            get
            {
                return new RelayCommand<LeaveProduct>(a =>
                {
                    // Returns just one product row, whatever other rows are ticked; the amount is
                    // the row's current Displayqty.
                    SaveLeaveParameter parameter = new SaveLeaveParameter();
                    parameter.opertype = 2;

                    parameter.leave = new LeaveInfoDto()
                    {
                        billno = LeaveDetailInfo.billno,
                        name = LeaveDetailInfo.name,
                        mobile = LeaveDetailInfo.mobile,
                        saleid = LeaveDetailInfo.saleid,
                        salename = LeaveDetailInfo.salename,
                        prolist = new List<LeaveProductDto>()
                         {
                            new LeaveProductDto()
                            {
                                productid = a.productid,
                                qty= decimal.Parse(a.Displayqty),
                                specid = a.size
                            }
                         }
                    };

                    // Success and failure are handled exactly as in TakeOutLeaveCommand.
                    var result = leaveBusiness.SaveLeave(parameter);

                    if (result.Success)
                    {
                        QueryLeaveCommand.Execute(null);
                        CMessageBox.Show("退单成功", 3, "");
                    }
                    else
                    {
                        CMessageBox.Show(result.Message, 3, "");
                    }
                });
            }
        }

        /// <summary>
        /// 查核销记录
        /// </summary>
        public ICommand QueryMLeaveFlowCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Uses the filters and paging in LeaveFlowQueryParameter and fills
                    // MLeaveFlowList, unlike the private QueryLeaveFlowCommand, which queries one
                    // billno, passes false and fills LeaveFlowList.
                    var result = leaveBusiness.GetLeaveFlowList(LeaveFlowQueryParameter, true);

                    if (result.Success)
                    {
                        MLeaveFlowList = result.Data as ObservableCollection<LeaveFlowDto>;
                    }
                    else
                    {
                        CMessageBox.Show(result.Message, 3, "");
                    }
                });
            }
        }

        /// <summary>
        /// 上一页
        /// </summary>
        public ICommand UpLeaveFlowCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Same page-1 lower bound as UpCommand, applied to the flow query.
                    if (LeaveFlowQueryParameter.currentpage <= 1)
                    {
                        return;
                    }
                    LeaveFlowQueryParameter.currentpage -= 1;

                    QueryMLeaveFlowCommand.Execute(null);
                });
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        public ICommand DownLeaveFlowCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Same last-page check as DownCommand, against the flow query's pages.
                    if (LeaveFlowQueryParameter.currentpage >= LeaveFlowQueryParameter.pages)
                    {
                        return;
                    }
                    LeaveFlowQueryParameter.currentpage += 1;

                    QueryMLeaveFlowCommand.Execute(null);
                });
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // A fresh parameter drops every filter and the page size, so GetPageSize must
                    // run again to restore pagesize; the list is not re-queried until the user
                    // searches.
                    LeaveQueryParameter = new Models.DtoModels.Leave.LeaveQueryParameter();
                    GetPageSize();
                });
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public ICommand ResetFlowCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // GetPageSize sets pagesize on both query parameters, so it also rewrites
                    // LeaveQueryParameter.pagesize, with the same value it already held.
                    LeaveFlowQueryParameter = new Models.DtoModels.Leave.QueryLeaveFlowParameter();
                    GetPageSize();
                });
            }
        }

        /// <summary>
        /// 会员搜索
        /// </summary>
        public ICommand MemberSearchCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // A mobile number must be typed first, because it is the search key passed to
                    // the member lookup.
                    if (string.IsNullOrWhiteSpace(SaveLeaveInfoParameter.leave.mobile))
                    {
                        CMessageBox.Show("请先输入会员手机号码", 3, "");
                        return;
                    }

                    // The helper gets the owner window, and it may return null; the form fields
                    // are overwritten only when a member is found.
                    var vipInfo = MemberManageHelper.QueryMember(SaveLeaveInfoParameter.leave.mobile, this.OwnerWindow);

                    if (vipInfo != null)
                    {
                        // Both mobile and name are copied from the member record, so the typed
                        // number is replaced by the stored one.
                        SaveLeaveInfoParameter.leave.mobile = vipInfo.mobile;
                        SaveLeaveInfoParameter.leave.name = vipInfo.vipname;
                    }
                });
            }
        }

        /// <summary>
        /// 添加
        /// </summary>
        public ICommand LeaveAddComand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Opens a separate add view in the main page host; this view model is not told
                    // of anything done there.
                    LeaveAddView view = new LeaveAddView();
                    view.Init(OwnerWindow);

                    Program.MainViewModel.ShowPage(view);
                });
            }
        }
        #endregion

        #region 定义变量

        /// <summary>
        /// 点餐数据
        /// </summary>
        ObservableCollection<t_sale_detail_tmpDto> productList = new ObservableCollection<t_sale_detail_tmpDto>();

        /// <summary>
        /// 保存预约信息
        /// </summary>
        SaveLeaveParameter saveLeaveInfoParameter = new SaveLeaveParameter();

        /// <summary>
        /// 操作类型
        /// </summary>
        public Dictionary<string, string> m_OpertypeList = new Dictionary<string, string>()
        {
            {"","全部" },
            {"1","存单" },
            {"2","退单" },
            {"3","过期退单" }
        };

        /// <summary>
        /// 预约查询
        /// </summary>
        LeaveQueryParameter leaveQueryParameter = new LeaveQueryParameter();

        /// <summary>
        /// 核销查询
        /// </summary>
        QueryLeaveFlowParameter leaveFlowQueryParameter = new QueryLeaveFlowParameter();
        #endregion

        #region 定义属性

        /// <summary>
        /// 预约商品列表
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> ProductList
        {
            get { return productList; }
            // The setter raises change only when the collection is replaced; Clear and Remove on
            // the collection notify through the ObservableCollection itself.
            set { productList = value; RaisePropertyChanged(() => ProductList); }
        }

        /// <summary>
        /// 保存预约信息
        /// </summary>
        public SaveLeaveParameter SaveLeaveInfoParameter
        {
            get { return saveLeaveInfoParameter; }
            // Replacing this object is how SaveCommand clears the whole entry form in one
            // notification.
            set { saveLeaveInfoParameter = value; RaisePropertyChanged(() => SaveLeaveInfoParameter); }
        }

        /// <summary>
        /// 业务员菜单列表
        /// </summary>
        ObservableCollection<sys_user> userList;

        /// <summary>
        /// 业务员菜单列表
        /// </summary>
        public ObservableCollection<sys_user> UserList
        {
            get { return userList; }
            set { userList = value; RaisePropertyChanged(() => UserList); }
        }

        /// <summary>
        /// 选择业务员永菜单
        /// </summary>
        sys_user selectUser;

        /// <summary>
        /// 选择业务员永菜单
        /// </summary>
        public sys_user SelectUser
        {
            get { return selectUser; }
            set { selectUser = value; RaisePropertyChanged(() => SelectUser); }
        }

        /// <summary>
        /// 打印预约凭条
        /// </summary>
        bool leavePrintFlag;

        /// <summary>
        /// 打印预约凭条
        /// </summary>
        public bool LeavePrintFlag
        {
            get { return leavePrintFlag; }
            // Read by SaveCommand after a successful save to decide whether a ticket is printed.
            set { leavePrintFlag = value; RaisePropertyChanged(() => LeavePrintFlag); }
        }

        /// <summary>
        /// 商品数量
        /// </summary>
        decimal leaveCount;

        /// <summary>
        /// 商品数量
        /// </summary>
        public decimal LeaveCount
        {
            get { return leaveCount; }
            // The total is kept by hand; only the picker callback, ClearCommand, SaveCommand and
            // DeleteCommand set it.
            set { leaveCount = value; RaisePropertyChanged(() => LeaveCount); }
        }

        /// <summary>
        /// 操作类型
        /// </summary>
        public Dictionary<string, string> OpertypeList
        {
            get { return m_OpertypeList; }
            // Maps opertype codes to their labels, with the empty key standing for no filter.
            set { m_OpertypeList = value; RaisePropertyChanged(() => OpertypeList); }
        }

        /// <summary>
        /// 预约查询结果
        /// </summary>
        ObservableCollection<LeaveInfoDto> leaveUserList;

        /// <summary>
        /// 预约查询结果
        /// </summary>
        public ObservableCollection<LeaveInfoDto> LeaveUserList
        {
            get { return leaveUserList; }
            set { leaveUserList = value; RaisePropertyChanged(() => LeaveUserList); }
        }

        /// <summary>
        /// tab切换索引
        /// </summary>
        int tabSelectIndex;

        /// <summary>
        /// tab切换索引
        /// </summary>
        public int TabSelectIndex
        {
            get { return tabSelectIndex; }
            set { tabSelectIndex = value; RaisePropertyChanged(() => TabSelectIndex); }
        }

        /// <summary>
        /// 预约详情索引
        /// </summary>
        int leaveDetailSelectIndex;

        /// <summary>
        /// 预约详情索引
        /// </summary>
        public int LeaveDetailSelectIndex
        {
            get { return leaveDetailSelectIndex; }
            // Switching the detail tab loads data for the current SelectLeave before the change
            // notification; the load runs even when the index is set to its present value.
            set
            {
                leaveDetailSelectIndex = value;
                if (value == 1)
                {
                    // Tab 1 shows flow records for the selected leave; the private method returns
                    // at once when nothing is selected.
                    QueryLeaveFlowCommand();
                }
                else if (value == 0 && SelectLeave != null)
                {
                    // Tab 0 reloads the detail, but only when a leave is selected.
                    LeaveDetail(SelectLeave.billno, SelectLeave.opertype);
                }
                RaisePropertyChanged(() => LeaveDetailSelectIndex);
            }
        }

        /// <summary>
        /// 预约查询条件
        /// </summary>
        public LeaveQueryParameter LeaveQueryParameter
        {
            get { return leaveQueryParameter; }
            set { leaveQueryParameter = value; RaisePropertyChanged(() => LeaveQueryParameter); }
        }

        /// <summary>
        /// 预约列表
        /// </summary>
        ObservableCollection<LeaveInfoDto> leaveList;

        /// <summary>
        /// 预约列表
        /// </summary>
        public ObservableCollection<LeaveInfoDto> LeaveList
        {
            get { return leaveList; }
            set { leaveList = value; RaisePropertyChanged(() => LeaveList); }
        }

        /// <summary>
        /// 选择查询预约信息
        /// </summary>
        LeaveInfoDto selectLeave;

        /// <summary>
        /// 选择查询预约信息
        /// </summary>
        public LeaveInfoDto SelectLeave
        {
            get { return selectLeave; }
            // Selecting a leave loads data for the active tab and sets the label and return-button
            // state from its opertype.
            set
            {
                selectLeave = value;

                if (value != null)
                {
                    // The current detail tab decides what is fetched: index 0 loads the detail,
                    // any other index loads the flow records.
                    if (LeaveDetailSelectIndex == 0)
                    {
                        LeaveDetail(value.billno, value.opertype);
                    }
                    else
                    {
                        QueryLeaveFlowCommand();
                    }

                    // Only opertypes 1, 2 and 3 are handled; any other value keeps the label and
                    // visibility set by the previous selection.
                    if (value.opertype == 1)
                    {
                        DisplayCQText = "存入为：";
                        // Only opertype 1 records can still be returned, so only they show the
                        // return button; the two return types hide it.
                        TakeOutLeaveVisibility = Visibility.Visible;
                    }
                    else if (value.opertype == 2)
                    {
                        DisplayCQText = "退单为：";
                        TakeOutLeaveVisibility = Visibility.Collapsed;
                    }
                    else if (value.opertype == 3)
                    {
                        DisplayCQText = "过期退单为：";
                        TakeOutLeaveVisibility = Visibility.Collapsed;
                    }
                }
                RaisePropertyChanged(() => SelectLeave);
            }
        }

        /// <summary>
        /// 操作类型显示文本
        /// </summary>
        string displayCQText;

        /// <summary>
        /// 操作类型显示文本
        /// </summary>
        public string DisplayCQText
        {
            get { return displayCQText; }
            set { displayCQText = value; RaisePropertyChanged(() => DisplayCQText); }
        }

        /// <summary>
        /// 退单按钮显示
        /// </summary>
        Visibility takeOutLeaveVisibility = Visibility.Visible;

        /// <summary>
        /// 退单按钮显示
        /// </summary>
        public Visibility TakeOutLeaveVisibility
        {
            get { return takeOutLeaveVisibility; }
            set { takeOutLeaveVisibility = value; RaisePropertyChanged(() => TakeOutLeaveVisibility); }
        }

        /// <summary>
        /// 预约详情
        /// </summary>
        LeaveDetailInfoDto leaveDetailInfo;

        /// <summary>
        /// 预约详情
        /// </summary>
        public LeaveDetailInfoDto LeaveDetailInfo
        {
            get { return leaveDetailInfo; }
            // Set by LeaveDetail and cleared by QueryLeaveCommand on an empty result; the return
            // commands and the print call read it.
            set { leaveDetailInfo = value; RaisePropertyChanged(() => LeaveDetailInfo); }
        }

        /// <summary>
        /// 核销记录
        /// </summary>
        ObservableCollection<LeaveFlowDto> leaveFlowList;

        /// <summary>
        /// 核销记录
        /// </summary>
        public ObservableCollection<LeaveFlowDto> LeaveFlowList
        {
            get { return leaveFlowList; }
            // Filled only by the private per-bill flow query; MLeaveFlowList is filled separately
            // by the paged flow query.
            set { leaveFlowList = value; RaisePropertyChanged(() => LeaveFlowList); }
        }

        /// <summary>
        /// 查询核销记录
        /// </summary>
        public QueryLeaveFlowParameter LeaveFlowQueryParameter
        {
            get { return leaveFlowQueryParameter; }
            set { leaveFlowQueryParameter = value; RaisePropertyChanged(() => LeaveFlowQueryParameter); }
        }

        /// <summary>
        /// 核销记录
        /// </summary>
        ObservableCollection<LeaveFlowDto> mLeaveFlowList;

        /// <summary>
        /// 核销记录
        /// </summary>
        public ObservableCollection<LeaveFlowDto> MLeaveFlowList
        {
            get { return mLeaveFlowList; }
            set { mLeaveFlowList = value; RaisePropertyChanged(() => MLeaveFlowList); }
        }

        #endregion

        #region 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Order matters: saleid must be on SaveLeaveInfoParameter before any save, and page
            // sizes must be set before the first query.
            UserList = userBusiness.QueryUserList().ToObservableCollection();
            SaveLeaveInfoParameter.leave.saleid = CommBusiness.systemParam.SysUserModel.userid;

            GetPageSize();

            // The first query also selects the first row, which loads its detail through the
            // SelectLeave setter.
            QueryLeaveCommand.Execute(null);
        }
        #endregion

        #region 自定义方法
        /// <summary>
        /// 设置页码
        /// </summary>
        private void GetPageSize()
        {
            // A primary screen exactly 1080 pixels high gets 8 rows per page; 768 and every other
            // height get 5, so a 1440-high screen also gets 5.
            if (Screen.PrimaryScreen.Bounds.Height == 1080)
            {

                LeaveQueryParameter.pagesize = 8;
                LeaveFlowQueryParameter.pagesize = 8;
            }
            else if (Screen.PrimaryScreen.Bounds.Height == 768)
            {
                LeaveQueryParameter.pagesize = 5;
                LeaveFlowQueryParameter.pagesize = 5;
            }
            else
            {
                LeaveQueryParameter.pagesize = 5;
                LeaveFlowQueryParameter.pagesize = 5;
            }
        }

        /// <summary>
        /// 验证预约信息
        /// </summary>
        /// <param name="saveLeaveInfoParameter"></param>
        /// <returns></returns>
        private bool CheckedSave(SaveLeaveParameter saveLeaveInfoParameter)
        {
            // Fields are checked in a fixed order (mobile, name, billno, products), and only the
            // first failure is shown.
            if (string.IsNullOrWhiteSpace(saveLeaveInfoParameter.leave.mobile))
            {
                CMessageBox.Show("请输入预约人手机号码", 3, "");
                return false;
            }

            if (string.IsNullOrWhiteSpace(saveLeaveInfoParameter.leave.name))
            {
                CMessageBox.Show("请输入预约人名字", 3, "");
                return false;
            }

            if (string.IsNullOrWhiteSpace(saveLeaveInfoParameter.leave.billno))
            {
                CMessageBox.Show("请输入预约编号", 3, "");
                return false;
            }

            // Only the row count is checked here; the quantities on those rows are not examined.
            if (ProductList == null || ProductList.Count == 0)
            {
                CMessageBox.Show("请选择需要预约的商品", 3, "");
                return false;
            }

            return true;
        }

        /// <summary>
        /// 查询预约详情
        /// </summary>
        /// <param name="leave"></param>
        private void LeaveDetail(string leave, int opertype)
        {
            // On failure LeaveDetailInfo keeps the previous leave's details while the error is
            // shown.
            var result = leaveBusiness.GetLeaveDetailInfo(leave, opertype);
            if (result.Success)
            {
                LeaveDetailInfo = result.Data as LeaveDetailInfoDto;
            }
            else
            {
                CMessageBox.Show(result.Message, 3, "");
            }
        }

        /// <summary>
        /// 查询核销记录
        /// </summary>
        private void QueryLeaveFlowCommand()
        {
            // Called from both setters, so it must tolerate having no selection.
            if (SelectLeave == null)
            {
                return;
            }

            // A fresh parameter with only billno set is used, so none of LeaveFlowQueryParameter's
            // filters or paging apply to this per-bill list.
            var result = leaveBusiness.GetLeaveFlowList(new Models.DtoModels.Leave.QueryLeaveFlowParameter() { billno = SelectLeave.billno }, false);

            if (result.Success)
            {
                // A failed cast sets LeaveFlowList to null, which empties the bound flow list.
                LeaveFlowList = result.Data as ObservableCollection<LeaveFlowDto>;
            }
            else
            {
                CMessageBox.Show(result.Message, 3, "");
            }
        }
        #endregion
    }
}
