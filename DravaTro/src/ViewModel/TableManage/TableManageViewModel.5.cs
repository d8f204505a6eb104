/*
 * Drives the table screen by holding the areas, tables, selected table, order lines and settlement
 * amounts as bindable properties, with each table action exposed as a command that runs an Action
 * or Proc method. Most actions start from the selected table. Its setter refreshes the labels
 * computed from it. Setting either the order lines or the settlement info recomputes the cart
 * figures from both. Copy and dish swap check a DeepClone of the selected table, pass it to a
 * dialog and act on the target table the dialog returns. A timer pass settles each prepaid table
 * whose first prepayment record is older than the configured minutes and whose lines pass the
 * detail check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using System.Windows.Input;
using Models.DtoModels;
using StyleCommon.SelfControls;
using StyleCommon.CommControls.CMessageBox;
using DravaTro.View.Common;
using DravaTro.View.TableManage;
using ComBusinessLayer.IWebApiBusiness;
using SeviceLayer;
using Models.DtoModels.WabApi;
using Models.DtoModels.Choice;
using Models.DtoModels.Sale;
using Models.ClientModels;
using Models.DtoModels.Member;
using DravaTro.Helper;
using AutoMapper;
using Models.DtoModels.Setting;
using Models.DtoModels.Business;
using YshopSeviceLayer;
using Models.DtoModels.OpenSheetPrint;
using log4net;
using ComBusinessLayer.IHostBusiness;
using Models.DtoModels.Payment;
using ComBusinessLayer.BaseBusiness;
using DravaTro.Global;
using Google.Protobuf.Collections;
using DravaTro.ViewModelHelper;
using DravaTro.ViewModelHelper.PrintHelper;
using Newtonsoft.Json;

namespace DravaTro.ViewModel.TableManage
{
    /// <summary>
    /// ViewModel：餐台管理
    /// </summary>
    public partial class TableManageViewModel : BaseViewModel
    {
        #region 构造函数

        #endregion

        #region Function

        /// <summary>
        /// Copies the selected table's order lines to another table chosen in a dialog, then passes
        /// the copied lines to ActionTableDaTai with that target. It stops with a message when no
        /// table is selected, when cKW4t5mF2B.isFreeTable returns true for the clone, or when there
        /// are no lines.
        /// </summary>
        private void ActionTableProductCopyCommand()
        {
            //复制至
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }

            // The checks and the dialog work on the value DeepClone returns, not on the bound
            // CurrentTable instance.
            tableMasterTmpDto ct = CurrentTable.DeepClone();

            var IsFreeTable = cKW4t5mF2B.isFreeTable(ct);
            if (IsFreeTable)
            {
                CMessageBox.Show("选择的转入拷贝单没有开台");
                return;
            }
            else if (DetailList == null || !DetailList.Any())
            {
                CMessageBox.Show("拷贝至当前账单没有产品");
                return;
            }

            TableProductCopyView view = new TableProductCopyView(ct, EnumTableProductCopyType.ProductCopy);
            var result = view.ShowDialog(OwnerWindow);
            if (result == false) return;

            // The target needs a tmp record as well as being chosen, because tmp is the copy
            // destination and its saleid goes into the log.
            if (view.vm.CurrentTable == null || view.vm.CurrentTable.tmp == null)
            {
                CMessageBox.Show("请选择拷贝单");
                return;
            }

            // CopyDetails gets the target's tmp and a ToList of the current lines. The log reads
            // list?.Count, so a null result is logged rather than throwing.
            var list = j764qKIV5Q.CopyDetails(view.vm.CurrentTable.tmp, DetailList.ToList());

            Log4NetService.NotesToFile($"拷贝至:拷贝中{ct.code},拷贝菜品数量:{list?.Count},拷贝至{view.vm.CurrentTable.code}:拷贝至中{view.vm.CurrentTable.tmp.saleid}");

            // The copied lines go to the chosen target table, not to the table they were copied
            // from.
            ActionTableDaTai(view.vm.CurrentTable, list);
        }

        /// <summary>
        /// Assigning null still runs the SettleAmtInfo setter, so CalcCartInfo reruns with the
        /// current DetailList and no settlement.
        /// </summary>
        public void ReInit()
        {
            SettleAmtInfo = null;
        }
        /// <summary>
        /// 换菜
        /// </summary>
        public void ActionTableChangeProductCommand()
        {
            // Swaps dishes between the selected table and one chosen in the same dialog as the
            // copy action. ProductChangeTableCheck runs on a clone, and a negative result ends the
            // action without any message shown here. An empty order shows one.
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }

            tableMasterTmpDto ct = CurrentTable.DeepClone();
            var IsFreeTable = TableOperationHelper.ProductChangeTableCheck(ct);
            if (IsFreeTable < 0)
            {
                return;
            }
            else if (DetailList == null || !DetailList.Any())
            {
                CMessageBox.Show("没有可换菜品");
                return;
            }

            // The dialog class is the same as for copying; only the ProductChange value passed
            // differs from the copy action.
            TableProductCopyView view = new TableProductCopyView(ct, EnumTableProductCopyType.ProductChange);
            var result = view.ShowDialog(OwnerWindow);
            if (result == false) return;

            // The target is reloaded by tableid only when the dialog set one, while
            // ActionTableRefresh runs after every confirmed dialog.
            if (view.vm.CurrentTable != null)
                ActionTableLoad(view.vm.CurrentTable.tableid);

            ActionTableRefresh();
        }

        /// <summary>
        /// 预结自动结算定时器
        /// </summary>
        private void AutoPrePaidPayTimer_Tick(object sender, EventArgs e)
        {
            // A tick does nothing when TableStopPay is "1" or AutomaticPrePaidPayTime is blank.
            // Otherwise it runs one full pass. The minutes value is later read with int.Parse, so
            // it must hold a whole number.
            if (CommBusiness.tableParam.TableStopPay == "1" || string.IsNullOrWhiteSpace(CommBusiness.tableParam.AutomaticPrePaidPayTime))
            {
                return;
            }
            AutoPayPrePaidTables();
        }

        /// <summary>
        /// 预结超时的餐台自动结算
        /// </summary>
        private void AutoPayPrePaidTables()
        {
            // One request fetches the table list with these fixed arguments. A failed result or
            // null Data ends the pass without any log entry.
            BusinessResult tableResult = wsX40L0gq4.GetTableInfoList("", "", 999, 1, "", 1);
            if (!tableResult.Success)
            {
                return;
            }
            if (tableResult.Data == null)
            {
                return;
            }

            // Data is cast with as to MasterTableListDto, and only tables for which IsPrePaidTable
            // returns true are kept. The query is deferred, so both Count and the foreach
            // enumerate it and rerun the filter.
            var tables = (tableResult.Data as MasterTableListDto).tableMasterTmpList.Where(IsPrePaidTable);
            if (tables == null || tables.Count() == 0)
            {
                return;
            }

            // This start line is logged only when at least one prepaid candidate exists.
            Log4NetService.NotesToFile("预结自动结算:开始检查");
            foreach (tableMasterTmpDto table in tables)
            {
                // A failed prepayment lookup shows its message and returns. That leaves every
                // remaining table in this pass until the next tick, while a table with no records
                // is simply skipped.
                BusinessResult fornowResult = KnW4mqXS8P.GetSalePayFornowList(table.tmp.saleid, true);
                if (!fornowResult.Success)
                {
                    CMessageBox.Show(fornowResult.Message);
                    return;
                }

                var fornowList = (List<t_sale_payway_fornowDto>)fornowResult.Data;
                if (fornowList == null || fornowList.Count == 0)
                {
                    continue;
                }

                Log4NetService.NotesToFile("预结自动结算:预结记录" + JsonConvert.SerializeObject(fornowList));
                Log4NetService.NotesToFile("预结自动结算:设置时间" + CommBusiness.tableParam.AutomaticPrePaidPayTime);

                // Only the first record's createtime is compared. Example with
                // AutomaticPrePaidPayTime "30": a record created 20 minutes ago gives 20 < 30, so
                // the table waits. One created 45 minutes ago moves on to the detail check.
                var fornow = fornowList.FirstOrDefault();
                if ((DateTime.Now - fornow.createtime).TotalMinutes < int.Parse(CommBusiness.tableParam.AutomaticPrePaidPayTime))
                {
                    continue;
                }

                // Unlike the prepayment lookup, a failed detail lookup is logged and only skips
                // this table.
                BusinessResult detailResult = tJF4OFOsNG.GetSaleDetailTmpList(table.tmp.saleid, false);
                if (!detailResult.Success)
                {
                    Log4NetService.NotesToFile("预结自动结算:获取明细失败" + detailResult.Message);
                    continue;
                }

                // Any line matching IsUnfinishedDetail defers the table to a later tick. Null Data
                // counts as no such line and lets settling go ahead.
                if (detailResult.Data != null && ((List<t_sale_detail_tmpDto>)detailResult.Data).Any(IsUnfinishedDetail))
                {
                    continue;
                }

                // Settling goes through CurrentTable, so each settled table replaces the screen's
                // selection and lock label. The last one stays selected after the pass. TableLock
                // is called on it before ProcTablePay(1, true).
                CurrentTable = table;
                wsX40L0gq4.TableLock(CurrentTable, 0, true);
                ProcTablePay(1, true);
            }
        }

        /// <summary>
        /// 会员充值
        /// </summary>
        public void ActionMemberRechargeCommand()
        { //充值余额
            // When the selected table's order has a vipid, that member is loaded with
            // IWX4TZj0wI.GetMemberInfo. With no table, no tmp or a blank vipid, the ?. chain leads
            // to MemberManageHelper.MemberRead with OwnerWindow instead. A null result from either
            // path ends without recharging.
            t_vip_infoDto vipInfo;
            if (!string.IsNullOrWhiteSpace(CurrentTable?.tmp?.vipid))
            {
                vipInfo = IWX4TZj0wI.GetMemberInfo(CurrentTable?.tmp?.vipid);
            }
            else
            {
                vipInfo = MemberManageHelper.MemberRead(OwnerWindow);
            }
            if (vipInfo == null)
            {
                return;
            }
            MemberManageHelper.MemberAddMoney(vipInfo, OwnerWindow);
        }
        /// <summary>
        /// 右侧桌台区域列表
        /// </summary>
        public ObservableCollection<t_table_areaDto> BindTableAreaList
        {
            get
            {
                return oHM4QnV7sr;
            }
            set
            {
                oHM4QnV7sr = value;

                RaisePropertyChanged(() => BindTableAreaList);
            }
        }

        /// <summary>
        /// 当前选中桌台区域
        /// </summary>
        public t_table_areaDto CurrentTableArea
        {
            get { return PnP4Y3BCfR; }
            set
            {
                PnP4Y3BCfR = value;
                RaisePropertyChanged(() => CurrentTableArea);
            }
        }
        /// <summary>
        /// 右侧桌台区域Item宽度
        /// </summary>
        public double TableTypeItemWidth
        {
            get { return PEw4Fmp8yc; }
            set
            {
                PEw4Fmp8yc = value;
                RaisePropertyChanged(() => TableTypeItemWidth);
            }
        }

        /// <summary>
        /// 桌台列表
        /// </summary>
        public ObservableCollection<tableMasterTmpDto> BindTableList
        {
            get
            {
                return P5I4vwB9lC;
            }
            set
            {
                P5I4vwB9lC = value;

                RaisePropertyChanged(() => BindTableList);
            }
        }

        /// <summary>
        /// 当前选中餐台
        /// </summary>
        public tableMasterTmpDto CurrentTable
        {
            get { return dtJ45nru2B; }
            set
            {
                dtJ45nru2B = value;
                // TableOperOrderText, TableOpenIsEnabled and TableOperLockText have no setters and
                // are computed from CurrentTable, so their notifications must be raised here on
                // every selection change.
                RaisePropertyChanged(() => CurrentTable);
                RaisePropertyChanged(() => TableOperOrderText);
                RaisePropertyChanged(() => TableOpenIsEnabled);
                RaisePropertyChanged(() => TableOperLockText);

                //重置下餐台锁定按钮文本
                var btn = TablePageButtonList?.FirstOrDefault(c => c.cmd == "TableLock");
                // The new label is written straight into the TableLock entry of both button lists.
                // A null list, or one with no such entry, is left unchanged.
                if (btn != null)
                {
                    btn.name = TableOperLockText;
                }
                var gdbtn = TablePageGDButtonList?.FirstOrDefault(c => c.cmd == "TableLock");
                if (gdbtn != null)
                {
                    gdbtn.name = TableOperLockText;
                }
            }
        }
        /// <summary>
        /// 桌台计数
        /// </summary>
        public int TableCount
        {
            get
            {
                return MLx41KXIvy;
            }
            set
            {
                MLx41KXIvy = value;
                RaisePropertyChanged(() => TableCount);
            }
        }

        public ObservableCollection<t_sale_detail_tmpDto> DetailList
        {
            get
            {
                return QAM4GWbhjx;
            }
            set
            {
                QAM4GWbhjx = value;

                // Every assignment, null included, reruns CalcCartInfo with the new lines, the
                // current SettleAmtInfo and CurrentTable before notifying. Edits inside the same
                // collection never reach this setter.
                CalcCartInfo(value, SettleAmtInfo, CurrentTable);

                RaisePropertyChanged(() => DetailList);


            }
        }
        /// <summary>
        /// 输入的桌台码
        /// </summary>
        public string InputCode
        {
            get { return qO54gMR7ns; }
            set
            {
                qO54gMR7ns = value;
                RaisePropertyChanged<string>(() => InputCode);
                // Each assignment reruns RefreshTableList, so the table list follows the code as
                // it changes.
                RefreshTableList();
            }
        }
        /// <summary>
        /// 当前桌台，开台跳转状态
        /// </summary>
        public virtual string TableOperOrderText
        {
            get
            {
                // No table or no tmp gives the same label as a FreeTable status. Any other
                // tablestatus gives the second label.
                if (CurrentTable != null && CurrentTable.tmp != null)
                {
                    if (CurrentTable.tmp.tablestatus == EnumTableStatus.FreeTable)
                        return "开台";
                    else
                        return "到餐";
                }
                return "开台";
            }
        }
        public virtual bool TableOpenIsEnabled
        {
            get
            {
                // True only for a table with a tmp whose status is not FreeTable, which is exactly
                // when TableOperOrderText shows its second label.
                if (CurrentTable != null && CurrentTable.tmp != null)
                {
                    if (CurrentTable.tmp.tablestatus == EnumTableStatus.FreeTable)
                        return false;
                    else
                        return true;
                }
                return false;
            }
        }
        public virtual string TableOperLockText
        {
            get
            {
                // Only lockflag 1 gives the unlock label. Any other value, or a missing table or
                // tmp, gives the lock label.
                if (CurrentTable != null && CurrentTable.tmp != null && CurrentTable.tmp.lockflag == 1)
                {
                    return "解锁";
                }
                return "锁台";
            }
        }

        /// <summary>
        /// 清台按钮是否可见
        /// </summary>
        public Visibility TableClearVisibility
        {
            get
            {
                return RaA4Zi9FD0;
            }
            set
            {
                RaA4Zi9FD0 = value;
                RaisePropertyChanged(() => TableClearVisibility);
            }
        }

        public Visibility TableDepositVisibility
        {
            get
            {
                return YUH4MbbF7B;
            }
            set
            {
                YUH4MbbF7B = value;
                RaisePropertyChanged(() => TableDepositVisibility);
            }
        }

        /// <summary>
        /// 各个餐台状态数量统计
        /// </summary>
        public tableStatusCountDto TableStatusCountDto
        {
            get
            {
                return NUr4pnCQe4;
            }
            set
            {
                NUr4pnCQe4 = value;
                RaisePropertyChanged(() => TableStatusCountDto);
            }
        }

        /// <summary>
        /// 结算信息
        /// </summary>
        public SettleAmtDto SettleAmtInfo
        {
            get
            {
                return KqI4saNhWM;
            }
            set
            {
                KqI4saNhWM = value;

                // This mirrors DetailList: CalcCartInfo runs with the current lines and the new
                // value, so assigning either property keeps the cart figures in step with both.
                CalcCartInfo(DetailList, value, CurrentTable);

                RaisePropertyChanged(() => SettleAmtInfo);
            }
        }

        /// <summary>
        /// 堂吃挂账按钮是否可用
        /// </summary>
        public Visibility TempPayVisibility
        {
            get
            {
                return NdL4I0XXAv;
            }
            set
            {
                NdL4I0XXAv = value;
                RaisePropertyChanged(() => TempPayVisibility);
            }
        }

        /// <summary>
        /// 当前选择的过滤状态
        /// </summary>
        public Int32 SelectedTableStatus
        {
            get
            {
                return erc4jxrEt9;
            }
            set
            {
                erc4jxrEt9 = value;
                RaisePropertyChanged(() => SelectedTableStatus);
            }
        }
        /// <summary>
        /// 桌台异常状态数的设置
        /// </summary>
        public Int32 HostMachineLoseStatusCount
        {
            get { return noOKSp5uMU; }
            set
            {
                noOKSp5uMU = value;
            }
        }
        /// <summary>
        /// 桌台子线程状态的设置
        /// </summary>
        public Boolean HostMachineStatus
        {
            get { return S6JKUTwEfe; }
            set
            {
                // The flag raises no notification of its own. Bindings react to
                // HostMachineStatusVisibility, which this setter assigns on every call.
                S6JKUTwEfe = value;
                if (value)
                {
                    //如果主机状态正常则异常不可见
                    HostMachineStatusVisibility = Visibility.Collapsed;
                }
                else
                {
                    HostMachineStatusVisibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// 主机状态展示区域显示与否
        /// </summary>
        public Visibility HostMachineStatusVisibility
        {
            get { return m_HostMachineStatusVisibility; }
            set
            {
                m_HostMachineStatusVisibility = value;
                // The property name is passed as a string literal, as in the setters below. A
                // rename must also change the string, or bound controls stop refreshing.
                RaisePropertyChanged("HostMachineStatusVisibility");
            }
        }

        public bool ShowKbPopup
        {
            get
            {
                return jyoKAxN41f;
            }
            set
            {
                jyoKAxN41f = value;
                RaisePropertyChanged("ShowKbPopup");
            }
        }
        /// <summary>
        /// 更多按钮列表
        /// </summary>
        public ObservableCollection<t_bi_button_sortDto> TablePageButtonList
        {
            get
            {
                return uQlK8W1Ft6;
            }
            set
            {
                uQlK8W1Ft6 = value;
                RaisePropertyChanged("TablePageButtonList");
            }
        }
        /// <summary>
        /// 更多按钮列表
        /// </summary>
        public ObservableCollection<t_bi_button_sortDto> TablePageGDButtonList
        {
            get
            {
                return f1BKDsb2S7;
            }
            set
            {
                f1BKDsb2S7 = value;
                RaisePropertyChanged("TablePageGDButtonList");
            }
        }

        public bool TableMoreIsOpen
        {
            get
            {
                return iTBKuOc3Ag;
            }
            set
            {
                iTBKuOc3Ag = value;
                RaisePropertyChanged("TableMoreIsOpen");
            }
        }
        #endregion
        #region Command
        /// <summary>
        /// 选择餐台区域Command
        /// </summary>
        public ICommand SelectedTableTypeCommand
        {
            // Each command getter builds a new RelayCommand without a CanExecute check, so the
            // commands can always run and each action method does its own checks.
            get { return new RelayCommand(ActionSelectedTableArea); }
        }
        /// <summary>
        /// 餐台选中Command
        /// </summary>
        public ICommand SelectedTableCommand
        {
            get
            {
                // The command parameter reaches ActionSelectedTable untyped, as object.
                return new RelayCommand<object>(ActionSelectedTable);
            }
        }

        /// <summary>
        /// 会员登录Command
        /// </summary>
        public ICommand MemberLoginCommand
        {
            get { return new RelayCommand(ActionMemberLogin); }
        }
        /// <summary>
        /// 开台Command
        /// </summary>
        public ICommand TableOrderCommand
        {
            get { return new RelayCommand(ActionTableOrder); }
        }
        /// <summary>
        /// 餐台联单Command
        /// </summary>
        public ICommand TableUnionOrderCommand
        {
            get { return new RelayCommand(ActionTableUnionOrder); }
        }

        /// <summary>
        /// 取消锁台Command
        /// </summary>
        public ICommand TableLockCommand
        {
            get { return new RelayCommand(ActionTableLock); }
        }
        /// <summary>
        /// 清台Command
        /// </summary>
        public ICommand TableClearCommand
        {
            get { return new RelayCommand(ActionTableClear); }
        }
        /// <summary>
        /// 退菜Command
        /// </summary>
        public ICommand TableCancelCommand
        {
            get { return new RelayCommand(ActionTableCancel); }
        }
        /// <summary>
        /// 并台Command
        /// </summary>
        public ICommand TableCombineCommand
        {
            get { return new RelayCommand(ActionTableCombine); }
        }
        /// <summary>
        /// 打台Command
        /// </summary>
        public ICommand TableDaTaiCommand
        {
            get { return new RelayCommand(ActionTableDaTai); }
        }
        /// <summary>
        /// 换台Command
        /// </summary>
        public ICommand TableChangeCommand
        {
            get { return new RelayCommand(ActionTableChange); }
        }
        /// <summary>
        /// 重印Command
        /// </summary>
        public ICommand TableRePrintCommand
        {
            get { return new RelayCommand(ActionTableRePrint); }
        }
        /// <summary>
        /// 堂吃挂账Command
        /// </summary>
        public ICommand TempPayCommand
        {
            get { return new RelayCommand(ActionTempPay); }
        }
        /// <summary>
        /// 结算Command
        /// </summary>
        public ICommand PayCommand
        {
            get { return new RelayCommand(ActionPay); }
        }
        /// <summary>
        /// 左侧页面上一页
        /// </summary>
        public ICommand TablePageUpCommand
        {
            get { return new RelayCommand(ProcTablePageUpCommand); }
        }
        /// <summary>
        /// 左侧页面下一页
        /// </summary>
        public ICommand TablePageDownCommand
        {
            get { return new RelayCommand(ProcTablePageDownCommand); }
        }
        /// <summary>
        /// 右侧页面下一页
        /// </summary>
        public ICommand TableTypePageDownCommand
        {
            get { return new RelayCommand(ProcTableTypePageDownCommand); }
        }
        /// <summary>
        /// 右侧页面上一页
        /// </summary>
        public ICommand TableTypePageUpCommand
        {
            get { return new RelayCommand(ActionTableTypePageUpCommand); }
        }
        /// <summary>
        /// 修改就餐人数Command
        /// </summary>
        public ICommand EditPersonCommand
        {
            get { return new RelayCommand(EditTablePersonCommandAction); }
        }
        /// <summary>
        /// 联单结算
        /// </summary>
        public ICommand UnionPayCommand
        {
            get { return new RelayCommand(ActionUnionPay); }
        }

        /// <summary>
        /// 选择状态
        /// </summary>
        public ICommand TableStatusFilterCommand
        {
            // As with table selection, the status filter receives its parameter as object.
            get { return new RelayCommand<object>(ActionSelectedStatus); }
        }

        /// <summary>
        /// 调出键盘
        /// </summary>
        public ICommand ShowKeyboardCommand
        {
            get { return new RelayCommand(ActionShowKeyboardCommand); }
        }

        /// <summary>
        /// 修改部分单/整单联单
        /// </summary>
        public ICommand ClickConbimeFlagCommand
        {
            get { return new RelayCommand<object>(ActionClickConbimeFlagCommand); }
        }

        /// <summary>
        /// 押金功能
        /// </summary>
        public ICommand TableDepositCommand { get => new RelayCommand(ActionTableDepositCommand); }

        public ICommand TableShowDepositListCommand { get => new RelayCommand(ActionTableShowDepositListCommand); }

        /// <summary>
        /// 桌台操作选项
        /// </summary>
        public ICommand TableOptionCommand
        {
            // The parameter type is the item type of TablePageButtonList and
            // TablePageGDButtonList, so entries from either list can be bound to this command.
            get { return new RelayCommand<t_bi_button_sortDto>(ActionTableOptionCommand); }
        }

        /// <summary>
        /// 点击操作多选按钮
        /// </summary>
        public ICommand TableMoreCommand { get => new RelayCommand(ActionTableMore); }
        /// <summary>
        /// 钱箱打开command
        /// </summary>
        public ICommand OpenCashBoxCommand { get => new RelayCommand(ActionOpenCashBoxCommand); }
        /// <summary>
        /// 整单预结
        /// </summary>
        public ICommand MultiPrePrintBillCommand { get => new RelayCommand(ActionMultiPrePrintBillCommand); }
        /// <summary>
        /// 预结单列表
        /// </summary>
        public ICommand TableShowFornowListCommand { get => new RelayCommand(ActionTableShowFornowListCommand); }
        #endregion

    }
}
