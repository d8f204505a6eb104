/*
 * Runs the table-screen commands on the selected table: cancel, clear, combine, pack, change,
 * print and pay. Each table command passes the same gates in turn: a menu-permission check, a
 * non-null CurrentTable and a DeepClone of it, a free-table test and usually a lock check. Only
 * after these does it call the business layer or open a dialog. Successful table operations end
 * with RefreshData. The three pay commands share the iTM4o5SEvf flag so only one UIPayControl call
 * runs at a time, and the Helper methods reselect a row of BindTableList after a table change.
 */
using System;
using System.Linq;
using System.Windows;
using System.Threading.Tasks;

using SeviceLayer;

using Models.DtoModels;
using Models.Global;

using StyleCommon.CommControls.Login;
using StyleCommon.CommControls.CMessageBox;

using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.BaseBusiness;

using DravaTro.View.TableManage;
using DravaTro.ViewModel.TableController;
using DravaTro.ViewModel.TableCombine;
using DravaTro.ViewModel.ReturnFood;
using DravaTro.ViewModelHelper;
namespace DravaTro.ViewModel.TableManage
{
    public partial class TableManageViewModel : BaseViewModel
    {
        #region [<C>]

        #region [<C--->Cancel/Clear/Combine>]

        /// <summary>
        /// Cancels a table after the permission, selection, lock, free-table and status gates, in
        /// that order. Only a TableOpen table passes, or a TableSell table with no detail rows. For
        /// example, a TableSell table whose DetailList holds two rows is refused with a message.
        /// </summary>
        public void ActionTableCancel()
        {
            if (!UserAuthManageHelper.CheckMenuAuth((int)BaseType.PermissTableCancel, OwnerWindow)) return;

            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning, 3);
                return;
            }

            tableMasterTmpDto dto = CurrentTable.DeepClone();

            // A negative lock-check result ends the command here, and this method shows no message
            // of its own.
            int iRet = TableOperationHelper.CheckIsLockTable(dto, (int)BaseType.PermissTableCancel);
            if (iRet < 0) return;

            // A free table is ignored without any message in this command, unlike the other
            // commands.
            if (cKW4t5mF2B.isFreeTable(dto))
            {
                return;
            }

            if ( dto.tmp.tablestatus != EnumTableStatus.TableOpen )
            {
                // A null or empty DetailList lets a TableSell table through, and that case is
                // logged with the table name before the confirmation prompt.
                if (dto.tmp.tablestatus == EnumTableStatus.TableSell && (DetailList == null || DetailList.Count <= 0))
                {
                    Log4NetService.NotesToFile("撤台(无点菜明细)桌号: " + dto.name);
                }
                else
                {
                    CMessageBox.Show("不允许撤台!", 3);
                    return;
                }
            }

            // Nothing is sent to TableCancel unless the user answers OK.
            if (CMessageBox.Show("确定撤台[" + dto.name + "]吗??", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK) return;

            // On failure only the business message is shown; no log line is written and no refresh
            // happens.
            BusinessResult res = wsX40L0gq4.TableCancel(dto);
            if (!res.Success)
            {
                CMessageBox.Show(res.Message, 3);
                return;
            }
            Log4NetService.NotesToFile("撤台桌号: " + dto.name);

            RefreshData();
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully);
        }

        /// <summary>
        /// Clears a table that has been opened and is in TablePreClear; any other status gets
        /// NotToBeClearTableWarning.
        /// </summary>
        public void ActionTableClear()
        {
            if (!UserAuthManageHelper.CheckMenuAuth((int)BaseType.PermissTableClean, OwnerWindow)) return;

            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning, 3);
                return;
            }

            tableMasterTmpDto dto = CurrentTable.DeepClone();

            if (cKW4t5mF2B.isFreeTable(dto))
            {
                CMessageBox.Show("该桌台没有开台,无需清台!", 3);
                return;
            }

            if (dto.tmp.tablestatus != EnumTableStatus.TablePreClear)
            {
                CMessageBox.Show(ConstantMessages.NotToBeClearTableWarning, 3);
                return;
            }

            // The lock check comes after the state checks, so a free or wrong-state table gets its
            // state message even when it is locked.
            int iRet = TableOperationHelper.CheckIsLockTable(dto, (int)BaseType.PermissTableClean);
            if (iRet < 0) return;

            // The prompt asks staff to confirm the guests have left before anything is sent.
            if (CMessageBox.Show("请确定[" + dto.name + "]桌上的顾客已经离开" + "\r\n" + "确定清台吗??", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK) return;

            BusinessResult res = this.wsX40L0gq4.TableClear(dto, true);
            if (!res.Success)
            {
                CMessageBox.Show(res.Message, 3);
                return;
            }
            Log4NetService.NotesToFile("清台桌号：" + dto.name);

            RefreshData();
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully);
        }

        /// <summary>
        /// Opens the combine dialog for a table that is open, unlocked, not flagged with dataiflag
        /// 1 and not waiting in TablePreClear.
        /// </summary>
        public void ActionTableCombine()
        {
            if (!UserAuthManageHelper.CheckMenuAuth((int)BaseType.PermissTableUnionTable, OwnerWindow)) return;

            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning, 3);
                return;
            }

            tableMasterTmpDto dto = CurrentTable.DeepClone();

            if (cKW4t5mF2B.isFreeTable(dto))
            {
                CMessageBox.Show("该桌台没有开台,无需拼台、转台、分台!", 3);
                return;
            }

            int iRet = TableOperationHelper.CheckIsLockTable(dto, (int)BaseType.PermissTableUnionTable);
            if (iRet < 0) return;

            if (dto.dataiflag == 1)
            {
                CMessageBox.Show("外卖台不能进行拼台、转台、分台!", 3);
                return;
            }

            if (dto.tmp.tablestatus == EnumTableStatus.TablePreClear)
            {
                CMessageBox.Show(ConstantMessages.ToBeClearTableWarning, 3);
                return;
            }

            // A table in a combined group is queried by its group id. For example, tableid A2 with
            // tmp.unitableid A1 loads table A1, while an empty or whitespace unitableid keeps A2.
            string tableId = dto.tableid;
            if (!String.IsNullOrWhiteSpace(dto.tmp.unitableid))
            {
                tableId = dto.tmp.unitableid;
            }
            t_table_infoDto table = Mgo4RbeP0m.QueryTable(tableId);
            if (table == null )
            {
                CMessageBox.Show("桌台信息为空", 3);
                return;
            }
            // A false dialog result returns without refreshing.
            var ret = new TableCombineView(table).ShowDialog(OwnerWindow);
            if (ret == false) return;

            RefreshData();
        }

        #endregion

        #region [<C--->DaTai/Change>]

        /// <summary>
        /// Packs an opened, unlocked table through TableOpenView in DaTai mode, first asking
        /// GetDataiCode for a code and name.
        /// </summary>
        public void ActionTableDaTai()
        {
            if (!UserAuthManageHelper.CheckMenuAuth((int)BaseType.PermissTableOpenTable, OwnerWindow)) return;

            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning, 3);
                return;
            }

            tableMasterTmpDto dto = CurrentTable.DeepClone();

            if (cKW4t5mF2B.isFreeTable(dto))
            {
                CMessageBox.Show("该桌台没有开台,无需打包!", 3);
                return;
            }

            int iRet = TableOperationHelper.CheckIsLockTable(dto, (int)BaseType.PermissTableOpenTable);
            if (iRet < 0) return;

            if (dto.dataiflag == 1)
            {
                CMessageBox.Show("外卖台不能进行打包!", 3);
                return;
            }

            BusinessResult ret = APl4iDUVdm.GetDataiCode(dto.tableid);
            if (!ret.Success)
            {
                CMessageBox.Show(ret.Message,3);
                return;
            }
            // Code and name are replaced only when ArrayData has at least two items: item 0
            // becomes code and item 1 becomes name. A null or one-item array keeps the table's own
            // values.
            if (ret.ArrayData != null && ret.ArrayData.Length > 1)
            {
                dto.code = ret.ArrayData[0].ToString();
                dto.name = ret.ArrayData[1].ToString();
            }

            // The dialog gets dto carrying the code and name returned above, not the values shown
            // on CurrentTable.
            var itret = new TableOpenView(dto, EnumTableOpenOperType.DaTai).ShowDialog(OwnerWindow);
            if (itret == false ) return;

            RefreshData();
        }

        /// <summary>
        /// Moves an opened, unlocked table to another table through TableChangeView, then reselects
        /// it.
        /// </summary>
        public void ActionTableChange()
        {
            if (!UserAuthManageHelper.CheckMenuAuth((int)BaseType.PermissTableChgTable, OwnerWindow)) return;

            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning, 3);
                return;
            }

            tableMasterTmpDto dto = CurrentTable.DeepClone();

            if (cKW4t5mF2B.isFreeTable(dto))
            {
                CMessageBox.Show("该桌台没有开台,无需换台!", 3);
                return;
            }

            int iRet = TableOperationHelper.CheckIsLockTable(dto, (int)BaseType.PermissTableChgTable);
            if (iRet < 0) return;
            
            // A table whose unitableid equals its own tableid is refused; the message asks the
            // user to undo the combined table first.
            if (!string.IsNullOrWhiteSpace(dto.unitableid) && dto.unitableid.Equals(dto.tableid))
            {
                CMessageBox.Show(" 桌台不能转台，请么先解除拼台!", 3);
                return;
            }

            TableChangeView view = new TableChangeView(dto);
            var itret = view.ShowDialog(OwnerWindow);
            if (itret == false) return;

            var vm = (TableChangeViewModel)view.DataContext;
            if ( dto != null)
            {
                // After a successful dialog, the table with dto.tableid is made current before the
                // refresh.
                ChooseWhenChangeTable(dto.tableid);
            }

            RefreshData();
        }

        #endregion

        #region --->打单

        /// <summary>
        /// Prints the pre-settlement bill. Here the selection check comes before the permission
        /// check.
        /// </summary>
        private void ActionMultiPrePrintBillCommand()
        {
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning, 3);
                return;
            }

            if (!UserAuthManageHelper.CheckMenuAuth((int)BaseType.PermissTablePrtCheck, OwnerWindow)) return;

            tableMasterTmpDto dto = CurrentTable.DeepClone();
            if (cKW4t5mF2B.isFreeTable(dto))
            {
                CMessageBox.Show("该桌台没有开台,无需打印账单!", 3);
                return;
            }
            // A table with no tmp.unitableid gets MasterNullWarning and nothing is printed.
            if (string.IsNullOrWhiteSpace(dto.tmp.unitableid))
            {
                CMessageBox.Show(ConstantMessages.MasterNullWarning, 3);
                return;
            }

            Log4NetService.NotesToFile("预结打印桌号:" + dto.name);
            // Printing runs as a thread-pool task so the command returns at once. The log line is
            // written before printing starts, whatever the printing outcome.
            Task.Run(() => SaleToPaperPreHelper.PrintPreBill(dto));
        }

        public void ActionTableRePrint()
        {
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning, 3);
                return;
            }

            if (!UserAuthManageHelper.CheckMenuAuth((int)BaseType.PermissTableRePrint,OwnerWindow)) return;

            tableMasterTmpDto dto = CurrentTable.DeepClone();
            if (cKW4t5mF2B.isFreeTable(dto))
            {
                CMessageBox.Show("该桌台没有开台,无需补印!", 3);
                return;
            }

            CommBusiness.GetParameterValue("013", "");
            // RePrintTableBill takes no arguments, so the cloned dto is not handed to the reprint.
            Task.Run(new Action(RePrintTableBill));
        }

        #endregion

        #region [<C--->TempPay/Pay/Visa>]

        //账单 临时结算
        public void ActionTempPay()
        {
            if (!UserAuthManageHelper.CheckMenuAuth((int)BaseType.PermissTableTempSetBill, OwnerWindow)) return;

            // iTM4o5SEvf is a busy flag shared by all three pay commands. A second call while
            // UIPayControl is still running returns at once.
            if (iTM4o5SEvf) return;
            iTM4o5SEvf = true;

            try
            {
                // For an int-based enum, GetHashCode returns the underlying value, so the PrePayF
                // member reaches UIPayControl as its integer.
                UIPayControl(PrePayF.TempPay.GetHashCode(), false);
            }
            catch (Exception obex)
            {
                // The exception is logged and swallowed, so the flag reset below still runs after
                // a failed payment.
                Log4NetService.NotesToFile("临时结算错误:" + obex.ToString());
            }

            iTM4o5SEvf = false;
        }

        public void ActionPay()
        {
            // Full settlement follows the same busy-flag pattern as the temporary one, with its
            // own permission id.
            if (!UserAuthManageHelper.CheckMenuAuth((int)BaseType.PermissTableSetBill, OwnerWindow)) return;

            if (iTM4o5SEvf) return;
            iTM4o5SEvf = true;

            try
            {
                UIPayControl(PrePayF.Pay.GetHashCode(), false);
            }
            catch (Exception obex)
            {
                Log4NetService.NotesToFile("结算错误" + obex.ToString());
            }

            iTM4o5SEvf = false;
        }

        /// <summary>
        /// Card payment uses the same busy-flag pattern with the VisaPay mode.
        /// </summary>
        public void ActionUnionPay()
        {
            if (!UserAuthManageHelper.CheckMenuAuth((int)BaseType.PermissTableSetBill, OwnerWindow)) return;

            if (iTM4o5SEvf) return;
            iTM4o5SEvf = true;

            try
            {
                UIPayControl(PrePayF.VisaPay.GetHashCode(), false);
            }
            catch (Exception obex)
            {
                Log4NetService.NotesToFile("银联支付错误:" + obex.ToString());
            }

            iTM4o5SEvf = false;
        }

        #endregion

        #region --->Helper

        /// <summary>
        /// Finds the table by id in BindTableList and makes it both CurrentTable and IfG4NadcHq. A
        /// null BindTableList gives a null result, and then neither property changes.
        /// </summary>
        private void ChooseWhenChangeTable(string tableid)
        {
            var table = BindTableList?.First(t => t.tableid == tableid);
            if( table != null)
            {
                CurrentTable = table;
                IfG4NadcHq = table;
            }
        }

        /// <summary>
        /// Does the same as ChooseWhenChangeTable but takes a table object; a null argument returns
        /// before any lookup.
        /// </summary>
        private void ChooseWhenCombine(tableMasterTmpDto tb)
        {
            if (tb == null) return;
            var table = BindTableList?.First(t => t.tableid == tb.tableid);
            if (table != null)
            {
                CurrentTable = table;
                IfG4NadcHq = table;
            }
        }
        #endregion

        #endregion

    }
}
