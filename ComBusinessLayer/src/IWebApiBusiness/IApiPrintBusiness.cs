/*
 * Declares printer and print-job management. It covers printer and label-printer lists, printer
 * detail, binding, editing, deleting and testing, and scheduled print tasks with enqueue, status
 * update and reprint. It also covers kitchen print entries, the dishes assigned to a printer,
 * receipt styles, and sending a sale's dishes to cloud printing. Printer records move as
 * Printer_SignDto, except for the test call, which takes a Models.PrintModels.t_printer_infoDto,
 * and every print-task call shares printTaskDto. Every method ends with isShowLoading defaulting
 * to false, so a loading indicator appears only when the caller asks for it.
 */
using Models.DtoModels;
using Models.PrintModels;
using Models.SetModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IWebApiBusiness
{
    /// <summary>
    /// Style handling is asymmetric: addPrintStyle takes a PrintStyleDto, but UpdatePrintStyle
    /// takes loose fields. Of those, id, setflag, stype and printsize are strings and only
    /// printtype is int, so positional mistakes among the strings compile. getPrintStyleList
    /// filters by a type string, and SendCloudPrintTask takes the sale master plus its full dish
    /// list.
    /// </summary>
    public interface IApiPrintBusiness
    {
        /// <summary>
        /// 打印机列表
        /// </summary>
        /// <param name="qryPrinter">打印机编码</param>
        /// <param name="isShowLoading">打印机名称</param>
        /// <returns></returns>
        BusinessResult PrintGetList(bool isShowLoading = false);
        /// <summary>
        /// 标签打印机列表
        /// </summary>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult PrintLabelGetList(bool isShowLoading = false);
        /// <summary>
        /// 打印机详情查询
        /// </summary>
        /// <param name="qryPrinter">打印机编码</param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult PrintGetDetail(Printer_SignDto qryPrinter, bool isShowLoading = false);
        /// <summary>
        /// 打印添加
        /// </summary>
        /// <param name="AddPrinter"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult PrintbindPrint(Printer_SignDto AddPrinter, bool isShowLoading = false);
        /// <summary>
        /// 打印修改
        /// </summary>
        /// <param name="ModiPrinter"></param>
        /// <param name="bctrlflag">启用标记，【是否启用-0：不启用，1：启用】</param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult ModiprintSet(Printer_SignDto ModiPrinter, bool bctrlflag = false, bool isShowLoading = false);
        /// <summary>
        /// 打印删除
        /// </summary>
        /// <param name="DelPrinter"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult DelprintSet(Printer_SignDto DelPrinter, bool isShowLoading = false);
        /// <summary>
        /// 打印机测试
        /// </summary>
        /// <param name="TestPrinter"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult printTest(Models.PrintModels.t_printer_infoDto TestPrinter, bool isShowLoading = false);

        /// <summary>
        /// 获取定时任务
        /// </summary>
        /// <param name="QryPrinter"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult printTaskListForLocal(QueryPrinterParameter QryPrinter, bool isShowLoading = false);
        /// <summary>
        /// 进入打印队列或者改单成功
        /// </summary>
        /// <param name="AddPrint"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult printTask(printTaskDto printTask, bool isShowLoading = false);
        /// <summary>
        /// 打印任务状态修改
        /// </summary>
        /// <param name="AddPrint"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult updatePrintJob(printTaskDto printTask, bool isShowLoading = false);
        /// <summary>
        ///补打
        /// </summary>
        /// <param name="printTask"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult restPrint(printTaskDto printTask, bool isShowLoading = false);
        /// <summary>
        /// Takes its filter as a kitchengetListDto, while the add and delete calls that follow both
        /// take a t_print_infoDto.
        /// </summary>
        BusinessResult kitchengetList(kitchengetListDto kitchenGet, bool isShowLoading = false);
        /// <summary>
        /// Takes the same dto type as kitchendel, one entry per call.
        /// </summary>
        BusinessResult kitchenadd(t_print_infoDto AddPrint, bool isShowLoading = false);
        /// <summary>
        /// Takes one t_print_infoDto per call, and no list variant is declared, so several entries
        /// mean several calls.
        /// </summary>
        BusinessResult kitchendel(t_print_infoDto DelPrint, bool isShowLoading = false);
        /// <summary>
        /// 查询打印机归属菜品
        /// </summary>
        /// <param name="getPrintDef"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult getPrintDefList(getPrintDefListDto getPrintDef, bool isShowLoading = false);
        /// <summary>
        /// 菜品小票样式添加
        /// </summary>
        /// <param name="AddStyle"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult addPrintStyle(PrintStyleDto AddStyle, bool isShowLoading = false);
        /// <summary>
        /// 菜品小票样式修改
        /// </summary>
        /// <param name="id"></param>
        /// <param name="setflag"></param>
        /// <param name="stype"></param>
        /// <param name="printtype"></param>
        /// <param name="printsize"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult UpdatePrintStyle(string id, string setflag, string stype, int printtype, string printsize, bool isShowLoading = false);
        /// <summary>
        /// 菜品小票样式查询
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult getPrintStyleList(string type, bool isShowLoading = false);

        /// <summary>
        /// 获取所有的打印列表
        /// </summary>
        /// <param name="master"></param>
        /// <param name="list"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        BusinessResult SendCloudPrintTask(t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> list, bool isShowLoading = false);
    }
}
