/*
 * Members the order sections call and no version of the class holds: ShowLastDetail, which the
 * add-dish path (.WeighingAndMustProducts) calls once a dish is in the order, and ActionOrderAndPay, the command of the
 * "order and pay" button (.PropertiesAndCommands), which places a table's order (ActionOrder), then pays (ActionPay).
 */
using System.Linq;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// Selects the line that now holds the added dish: the new line itself, or, when the dish
        /// was merged into an earlier line of the same product, that line.
        /// </summary>
        private void ShowLastDetail(t_sale_detail_tmpDto detail)
        {
            CurrentDetail = DetailList.LastOrDefault(p => p == detail || p.productid == detail.productid);
        }

        /// <summary>
        /// 下单并结账
        /// </summary>
        private void ActionOrderAndPay()
        {
            // a table's dishes are ordered first; a counter sale has no saved bill to order, its
            // payment saves it (ActionPay pays counter sales only)
            if (FastFoodFlag == 0)
            {
                ActionOrder();
            }
            ActionPay();
        }
    }
}
