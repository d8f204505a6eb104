/*
 * Members the pay/print section (.AfterPayMemberAndBarcode) and the order-command section (.RegisterBillAndFastCook) call and no version of
 * the class holds, written from their callers and the other versions: IsOrderedAutoCommit (the
 * table-ordered test the whole-order return makes before its OrderDetailWarning), ResendPrint
 * (the print-job resend and kitchen reprint of the other version's shortcut, PosManageViewModel.WeighingAndMustProducts.3)
 * and PrintCheckoutAccountBill (the customer bill through the local ticket printer).
 */
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using Models.PrintModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// 是否已有下单的商品行
        /// </summary>
        private bool IsOrderedAutoCommit()
        {
            // True while any row was ordered through the table (OPTTYPE_TABLEORDERED), the test
            // TableRefund makes before refusing with the same warning.
            return DetailList.Any(t => t.opertype == (int)OrderDishesOptType.OPTTYPE_TABLEORDERED);
        }

        /// <summary>
        /// 重发打印
        /// </summary>
        private void ResendPrint()
        {
            // The bill's print job is sent again, then every row goes to the kitchen printer once
            // more, as the other version's shortcut (PosManageViewModel.WeighingAndMustProducts.3) does.
            printTaskDto printTask = new printTaskDto();
            printTask.billno = CurrentTable.tmp.billno;
            printTask.jobcontent = CurrentTable.tmp.saleid;
            printTask.opertype = "2";
            apiPrintBusiness.restPrint(printTask, false);

            //厨打菜品
            List<t_sale_detail_tmpDto> saleitemList = DetailList.ToList();
            object[] parameters = { CurrentTable.tmp, saleitemList };
            var submitResult = prnModelBusiness.PrintAllTicketInfo(null, (int)EnumTicketType.厨打重打印, null, null, parameters, 0);
            if (!submitResult.Success)
            {
                CMessageBox.Show("厨房后厨打印提交失败!原因:" + submitResult.Message);
            }
        }

        /// <summary>
        /// 打印客户账单
        /// </summary>
        /// <param name="table">桌台(副本)</param>
        /// <param name="detailList">点菜明细(副本)</param>
        /// <param name="ticketType">票据类型，1 临时账单</param>
        private void PrintCheckoutAccountBill(tableMasterTmpDto table, List<t_sale_detail_tmpDto> detailList, int ticketType)
        {
            // Runs on the caller's background task, so a failure is logged, not shown. The bill
            // is not paid yet, so no pay lines go with it.
            object[] content = new object[] { table.tmp, detailList, null };
            var result = prnModelBusiness.PrintAllTicketInfo(null, ticketType, null, null, content);
            if (!result.Success)
            {
                Log4NetService.NotesToFile(ConstantMessages.PrintError + result.Message);
            }
        }
    }
}
