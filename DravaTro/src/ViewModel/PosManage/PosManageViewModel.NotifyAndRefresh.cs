/*
 * Members the add-dish and quantity sections (.DetailAddAndEdit, .DetailOperations) of PosManageViewModel call and that no
 * version of the class holds, written from their callers: the display step after a line changes,
 * the pane notice after a dish is added, the line-count check after the totals and the reload of
 * the table after a split gift is saved.
 */
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Models.DtoModels;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// Message tokens of PaneNotify.
        /// </summary>
        private static class NotifyNames
        {
            public const string UpdatePosTopSaleDetail = "UpdatePosTopSaleDetail";
        }

        /// <summary>
        /// 显示屏改变：after a line is added or its quantity changed, the secondary screen gets the
        /// shown lines with the current totals again (the other version calls the same step
        /// UpDisplayDetail at these spots). editType is the change kind the callers pass (0).
        /// </summary>
        private void UnionEdit(t_sale_detail_tmpDto detailDto, int editType)
        {
            RefreshSecondaryScreen(BindDetailList, SettleAmtInfo, CurrentTable);
        }

        /// <summary>
        /// Tells the panes registered for the token through the default messenger.
        /// </summary>
        private void PaneNotify(string notifyName)
        {
            Messenger.Default.Send(notifyName, notifyName);
        }

        /// <summary>
        /// 快餐点菜列表为空时，座位号置空 (as the delete action does)
        /// </summary>
        private void CheckDetailCount()
        {
            if (FastFoodFlag == 1 && DetailList.Count == 0)
            {
                FastFoodTableNo = "";
            }
        }

        /// <summary>
        /// 重新更新桌台数据：reloads the table's master and its saved lines after a save.
        /// </summary>
        private void UpdateMasterAndRefreshList()
        {
            DetailList.Clear();
            LoadTableDetail();
        }
    }
}
