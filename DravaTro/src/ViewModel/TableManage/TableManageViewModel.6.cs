/*
 * Marks the current table's bill as pre-printed, queues a print task for it, then prints the bill
 * with its detail lines, logging failure as a warning.
 */
using Models.DtoModels;
using Models.PrintModels;
using System.Linq;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using SeviceLayer;

namespace DravaTro.ViewModel.TableManage
{
    public partial class TableManageViewModel : BaseViewModel
    {
        private void PrintPreBill()
        {
            printTaskDto printTask = new printTaskDto();
            printTask.billno = CurrentTable.tmp.billno;
            printTask.jobcontent = CurrentTable.tmp.saleid;
            // Both the bill record and the table carry the flag, so they stay in step.
            CurrentTable.tmp.prnpreflag = 1;
            CurrentTable.prnpreflag = 1;
            printTask.opertype = Constants.gudEnervate;
            eNj4d45GDf.restPrint(printTask, false);

            // The bill comes first, then a list copy of the detail lines.
            var prnModel = new object[] { CurrentTable.tmp, DetailList.ToList() };
            var enough = pvs4WgDoVQ.PrintAllTicketInfo(null, 8, null, null, prnModel);
            // Failure is only logged, so both flags stay set.
            if (!enough.Success)
                Log4NetService.NotesToFile(Log4NetPrefix.Warn + enough.Message);
        }
    }
}
