/*
 * Members the return section (.xaml) calls and that no version of this class holds, written from
 * their call sites: ResetDetailQty takes a reversed return line off the screen's list.
 */
using System.Linq;
using Models.DtoModels;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// 撤销退菜：退菜行从点菜列表中去掉
        /// </summary>
        private void ResetDetailQty(t_sale_detail_tmpDto detail)
        {
            // The line keeps its negative qty, because CancelReturnList deletes only lines with qty
            // below 0; it leaves DetailList, with the combo lines already queued for the same
            // reversal, so that saving the table does not write them back. The shown list is
            // rebuilt by the caller's last step, so CurrentDetail stays set until then.
            DetailList.RemoveAll(t => t == detail || CancelReturnDetailList.Contains(t));
        }
    }
}
