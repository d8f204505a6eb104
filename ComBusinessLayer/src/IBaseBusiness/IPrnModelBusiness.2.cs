using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.PrintModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface IPrnModelBusiness
    {
        /// <summary>
        /// 模板组装打印=> 输出打印状态
        /// </summary>
        /// <param name="SendPrnInfo"></param>
        /// <param name="PrnReceipt"></param>
        /// <param name="PrnSendParam"></param>
        /// <returns></returns>
        EnumPrinterStatus AllPrnContent(List<PrnTicketInfo> SendPrnInfo, PrinterParam PrnReceipt, PrnSendModel PrnSendParam);
        /// <summary>
        /// 打开钱箱
        /// </summary>
        /// <param name="sDrawerPortType"></param>
        /// <param name="sPrintName"></param>
        /// <param name="sSendCmd"></param>
        void OpenDrawerCmd(string sDrawerPortType, string sPrintName, string sSendCmd);


        /// <summary>
        /// 根据sid获取打印列表
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="printerID"></param>
        /// <returns></returns>
        List<t_print_logDto> GetPrintLogListByID(long sid, string printerID);
        /// <summary>
        /// 获取打印列表通过Masteronlyid
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="masteronlyid"></param>
        /// <returns></returns>
        List<t_print_logDto> GetPrintLogListByMasterOnlyID(long sid, string masteronlyid);
        /// <summary>
        /// 根据条件获取打印列表
        /// </summary>
        /// <param name="sqrystr"></param>
        /// <returns></returns>
        List<t_print_logDto> GetPrintLogListByCondition(string sqrystr);
        /// <summary>
        /// 查询打印记录
        /// </summary>
        /// <param name="sqrystr"></param>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        BusinessResult GetBindPrintLogList(string sqrystr, string code, int pagesize, int page);
        /// <summary>
        /// 获取所有的打印机列表
        /// </summary>
        /// <returns>key: 打印机参数, value: 打印机别名</returns>
        Dictionary<string, string> GetAllLocalPrinterList();
        void UpdatePrintLogTimeOut(string id);
        List<t_print_modelDto> GetAllPrintModel(int iTmpRepType);
        void UpdatePrintLogStatus(List<t_print_logDto> list);
        void InsertPrintLog(List<t_print_logDto> list);
        /// <summary>
        /// 根据选择的模板报头取出所有的元素明细
        /// </summary>
        /// <param name="pcode"></param>
        /// <returns></returns>
        List<PrnTicketInfo> GetPrintModelDetailList(int iRepType, string pcode, string modelname, int ilinewords, t_print_valueoneDto oneitem, List<t_print_valuetwoDto> twoitemlist, t_print_valuethreeDto threeitem, t_print_valuefourDto fouritem, bool bpreview = false);
        /// <param name="iTmpRepType">//打印类型//106：A4打印  //107： 58mm超小票  </param>
        /// <param name="ilineword"></param>
        /// <returns></returns>
        ObservableCollection<PrintRepListDto> GetAllPrinRepList(int iTmpRepType, int ilineword, t_print_valueoneDto oneitem, List<t_print_valuetwoDto> twoitemlist, t_print_valuethreeDto threeitem, t_print_valuefourDto fouritem);
        ObservableCollection<PrintRepListDto> GetInUsePrinRepList(int iTmpRepType, int ilineword, t_print_valueoneDto oneitem, List<t_print_valuetwoDto> twoitemlist, t_print_valuethreeDto threeitem, t_print_valuefourDto fouritem);
        List<t_printer_kitchen_setDto> GetPrinterKitchenList();
        /// <summary>
        /// 根据打模板类型获取启用份数
        /// </summary>
        /// <param name="iTmpRepType"></param>
        /// <param name="userprinter"></param>
        /// <returns></returns>
        int GetPrintNums(int iTmpRepType, t_printer_kitchen_setDto userprinter);
        /// <summary>
        /// 更新模板使用标识
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ireptype"></param>
        void UpdatePrintModelUseFlag(string id, int ireptype);
        /// <summary>
        /// 更新明细打印标识
        /// </summary>
        /// <param name="detaillist"></param>
        /// <param name="hasprnflage"></param>
        void UpdateDetailPrnFlag(List<t_sale_detail_tmpDto> detaillist, int hasprnflage);
        List<t_sale_detail_tmpDto> GetDetailList(string saleid);
        /// <summary>
        /// 打印主方法：iTmpRepType：打印模板类型：101新增菜品单多张，102催菜单，103退菜单，104重打单，106A4算账单（全部），107超小票算账单 - 全部
        /// userprinter:用户打印机设置,为null则调取系统打印机，HasPrnTicketInfoList:已经打印结团则为null,否则为结团新增单据，arrobj：数组（0：新增单据菜品，1：催菜，2：退菜，3：挂起）
        /// 返回（EnumPrinterStatus：状态枚举，打印次数）
        /// </summary>
        /// <param name="iTmpRepType"></param>
        /// <param name="userprinter"></param>
        /// <param name="HasPrnTicketInfoList"></param>
        /// <param name="arrobj"></param>
        /// <returns></returns>
        BusinessResult PrintAllTicketInfo(int iTmpRepType, t_printer_kitchen_setDto userprinter = null, List<PrnTicketInfo> HasPrnTicketInfoList = null, Object[] arrobj = null,int subtype=0);
        List<t_printer_kitchen_setDto> GetPrinterPayList();
        /// <summary>
        /// 获取标签打印机
        /// </summary>
        /// <returns></returns>
        List<t_printer_kitchen_setDto> GetPrinteLabelList();
    }
}
