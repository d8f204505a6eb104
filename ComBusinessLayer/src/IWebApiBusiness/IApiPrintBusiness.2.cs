/*
 * Declares the printer operations: managing bound printers, sending and re-sending print jobs,
 * keeping kitchen print entries, and reading and applying print styles and rule definitions. Every
 * method returns a Models.DtoModels.BusinessResult and ends with an optional isShowLoading flag
 * that defaults to false, so callers may leave it out. Most methods take one DTO from
 * Models.PrintModels, but UpdatePrintStyle and getPrintStyleList take plain strings instead.
 * ModiprintSet is the only method with a second flag, bctrlflag, which comes before isShowLoading,
 * so a positional caller must pass it first.
 */
using Models.DtoModels;
using Models.PrintModels;

namespace ComBusinessLayer.IWebApiBusiness
{
    /// <summary>
    /// Printer records travel as Printer_SignDto for detail, bind, modify and delete, but printTest
    /// takes a t_printer_infoDto. printTask, updatePrintJob and restPrint all take printTaskDto, so
    /// the same job object can be printed, have its status updated or be pushed again. Kitchen add
    /// and delete share t_print_infoDto, while the kitchen list takes kitchengetListDto.
    /// </summary>
    public interface IApiPrintBusiness
    {
        /// <summary>
        /// 打印机列表
        /// </summary>
        BusinessResult PrintGetList(bool isShowLoading = false);

        /// <summary>
        /// 查询详情
        /// </summary>
        Models.DtoModels.BusinessResult PrintGetDetail(Models.PrintModels.Printer_SignDto qryPrinter, bool isShowLoading = false);

        /// <summary>
        /// 绑定打印机
        /// </summary>
        Models.DtoModels.BusinessResult PrintbindPrint(Models.PrintModels.Printer_SignDto AddPrinter, bool isShowLoading = false);

        /// <summary>
        /// 修改绑定
        /// </summary>
        Models.DtoModels.BusinessResult ModiprintSet(Models.PrintModels.Printer_SignDto ModiPrinter, bool bctrlflag = false, bool isShowLoading = false);

        /// <summary>
        /// 删除
        /// </summary>
        Models.DtoModels.BusinessResult DelprintSet(Models.PrintModels.Printer_SignDto DelPrinter, bool isShowLoading = false);

        /// <summary>
        /// 打印机测试
        /// </summary>
        Models.DtoModels.BusinessResult printTest(Models.PrintModels.t_printer_infoDto TestPrinter, bool isShowLoading = false);

        /// <summary>
        /// 本地缓存
        /// </summary>
        Models.DtoModels.BusinessResult printTaskListForLocal(Models.PrintModels.QueryPrinterParameter QryPrinter, bool isShowLoading = false);

        /// <summary>
        /// 打印
        /// </summary>
        Models.DtoModels.BusinessResult printTask(Models.PrintModels.printTaskDto printTask, bool isShowLoading = false);

        /// <summary>
        /// 修改打印状态
        /// </summary>
        Models.DtoModels.BusinessResult updatePrintJob(Models.PrintModels.printTaskDto printTask, bool isShowLoading = false);

        /// <summary>
        /// 第三方打印重新推送
        /// </summary>
        Models.DtoModels.BusinessResult restPrint(Models.PrintModels.printTaskDto printTask, bool isShowLoading = false);

        /// <summary>
        /// 后厨列表
        /// </summary>
        Models.DtoModels.BusinessResult kitchengetList(Models.PrintModels.kitchengetListDto kitchenGet, bool isShowLoading = false);

        /// <summary>
        /// 添加后厨
        /// </summary>
        Models.DtoModels.BusinessResult kitchenadd(Models.PrintModels.t_print_infoDto AddPrint, bool isShowLoading = false);

        /// <summary>
        /// 删除后厨
        /// </summary>
        Models.DtoModels.BusinessResult kitchendel(Models.PrintModels.t_print_infoDto DelPrint, bool isShowLoading = false);


        /// <summary>
        /// 通用规则
        /// </summary>
        Models.DtoModels.BusinessResult getPrintDefList(Models.PrintModels.getPrintDefListDto getPrintDef, bool isShowLoading = false);

        /// <summary>
        /// 配置风格修改
        /// </summary>
        Models.DtoModels.BusinessResult addPrintStyle(Models.PrintModels.PrintStyleDto AddStyle, bool isShowLoading = false);

        /// <summary>
        /// 应用
        /// </summary>
        Models.DtoModels.BusinessResult UpdatePrintStyle(string id, string setflag, string stype, bool isShowLoading = false);

        /// <summary>
        /// 查看风格列表
        /// </summary>
        Models.DtoModels.BusinessResult getPrintStyleList(string type, bool isShowLoading = false);
    }
}
