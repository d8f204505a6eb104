using ComBusinessLayer.BaseBusiness;
using Models.ClientModels;
using Models.DtoModels;
using Models.PrintModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 打印模板业务
    /// </summary>
    public interface IPrnModelBusiness
    {
        /// <summary>
        /// 打印方法（数据打印基础方法）
        /// </summary>
        /// <param name="SendPrnInfo"></param>
        /// <param name="PrnReceipt"></param>
        /// <param name="PrnSendParam"></param>
        /// <param name="printnums">单据类型-默认1份</param>
        /// <param name="prndishflag">打印沽清打印机</param>
        /// <param name="testflag">测试标识</param>
        /// <returns></returns>
        EnumPrinterStatus AllPrnContent(List<PrnTicketInfo> SendPrnInfo, PrinterParam PrnReceipt, PrnSendModel PrnSendParam, int printnums = 1, int prndishflag = 0, bool testflag = false);

        /// <summary>
        /// 开钱箱
        /// </summary>
        /// <param name="sDrawerPortType"></param>
        /// <param name="sPrintName"></param>
        /// <param name="sSendCmd"></param>
        void OpenDrawerCmd(string sDrawerPortType, string sPrintName, string sSendCmd);

        /// <summary>
        /// 获取打印日志集合ID
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="printerID">打印机ID</param>
        /// <returns></returns>
        List<t_print_logDto> GetPrintLogListByID(long sid, string printerID);

        /// <summary>
        /// 根据masteronlyid获取开单打印日志
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="masteronlyid"></param>
        /// <returns></returns>
        List<t_print_logDto> GetPrintLogListByMasterOnlyID(long sid, string masteronlyid);

        /// <summary>
        /// 按条件查询打印日志
        /// </summary>
        /// <param name="sqrystr"></param>
        /// <returns></returns>
        List<t_print_logDto> GetPrintLogListByCondition(string sqrystr);

        /// <summary>
        /// 按条件查询打印日志
        /// </summary>
        /// <param name="sqrystr"></param>
        /// <returns></returns>
        BusinessResult GetBindPrintLogList(string sqrystr,string code,string billtype, int pagesize, int page);

        /// <summary>
        /// 获取所有本地打印机集合
        /// </summary>
        /// <returns></returns>
        Dictionary<string, string> GetAllLocalPrinterList();

        /// <summary>
        /// 获取打印单据类型
        /// </summary>
        /// <returns></returns>
        Dictionary<string, string> GetBillTypeList();

        /// <summary>
        /// 更新打印失败日志超时打印失败
        /// </summary>
        /// <param name="id"></param>
        void UpdatePrintLogTimeOut(string id);

        /// <summary>
        ///  获取模板数据
        /// </summary>
        /// <param name="iTmpRepType"></param>
        /// <returns></returns>
        List<t_print_modelDto> GetAllPrintModel(int iTmpRepType);

        /// <summary>
        /// 获取点菜宝类型模板
        /// </summary>
        /// <param name="type"></param>
        /// <param name="printtype"></param>
        /// <param name="printsize"></param>
        /// <returns></returns>
        List<t_print_modelDto> GetSpecPrintModel(int type, int printtype, string printsize);

        /// <summary>
        /// 更新打印日志状态
        /// </summary>
        /// <param name="list"></param>
        void UpdatePrintLogStatus(List<t_print_logDto> list);

        /// <summary>
        /// 插入打印日志
        /// </summary>
        /// <param name="list"></param>
        void InsertPrintLog(List<t_print_logDto> list);

        /// <summary>
        /// 台卡异步补打任务
        /// </summary>
        /// <param name="master"></param>
        /// <param name="list"></param>
        void InsertPrintTask(t_print_task_masterDto master, List<t_print_task_detailDto> list);

        /// <summary>
        /// 打印内容：生成打印票据
        /// </summary>
        /// <param name="ActPrnSendModel">打印参数</param>
        /// <param name="iRepType">模板类型</param>
        /// <param name="pcode">模板编码</param>
        /// <param name="ilinewords">每行打印宽度</param>
        ///  <param name="tmpPrinterParam">订单付款参数</param>
        List<PrnTicketInfo> GetPrintModelDetailList(PrnSendModel ActPrnSendModel, int iRepType, string pcode, string modelname, int ilinewords, t_print_valueoneDto oneitem, List<t_print_valuetwoDto> twoitemlist, t_print_valuethreeDto threeitem, t_print_valuefourDto fouritem, string sSignName, bool bpreview = false, PrinterParam tmpPrinterParam = null);

        /// <summary>
        /// 点菜宝获取模板
        /// </summary>
        /// <param name="type"></param>
        /// <param name="printtype"></param>
        /// <param name="printsize"></param>
        /// <param name="ilineword"></param>
        /// <param name="oneitem"></param>
        /// <param name="twoitemlist"></param>
        /// <param name="threeitem"></param>
        /// <param name="fouritem"></param>
        /// <returns></returns>
        ObservableCollection<PrintRepListDto> GetSpecPrinRepList(int type, int printtype, string printsize, int ilineword, t_print_valueoneDto oneitem, List<t_print_valuetwoDto> twoitemlist, t_print_valuethreeDto threeitem, t_print_valuefourDto fouritem);

        /// <summary>
        /// 获取打印机集合厨房类型
        /// </summary>
        /// <returns></returns>
        List<t_printer_kitchen_setDto> GetPrinterKitchenList();

        /// <summary>
        /// 打印指定厨打单
        /// </summary>
        void PrintKDAndLabel(t_sale_master_tmpDto tmpMaster, List<t_sale_detail_tmpDto> labelsaledetailList, List<t_sale_detail_tmpDto> kdsaledetailList, int printlabelflag = 1, int printkdflag = 1);


        /// <summary>
        /// 更新模板使用标识信息
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ireptype"></param>
        /// <param name="printtype"></param>
        /// <param name="printsize"></param>
        void UpdatePrintModelUseFlag(string id, int ireptype, int printtype, string printsize);

        /// <summary>
        /// 更新打印日志数据
        /// </summary>
        /// <param name="detaillist"></param>
        /// <param name="hasprnflage"></param>
        void UpdateDetailPrnFlag(List<t_sale_detail_tmpDto> detaillist, int hasprnflage);

        /// <summary>
        /// 通过SaleID获取明细
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        List<t_sale_detail_tmpDto> GetDetailList(string saleid);


        /// <summary>
        /// 启动打印线程
        /// </summary>
        /// <param name="iTmpRepType">模板类型</param>
        /// <param name="userprinter">收银机打印机</param>
        /// <param name="HasPrnTicketInfoList">前端已生成打印小票</param>
        /// <param name="arrobj">返回：【0】PreOrderQrcode,【1】SaleID</param>
        /// <param name="subtype">是退单还是退菜</param>
        void PrintAllTicketInfoThread(int iTmpRepType, t_printer_kitchen_setDto userprinter = null, List<PrnTicketInfo> HasPrnTicketInfoList = null, object[] arrobj = null, int subtype = 0);

        /// <summary>
        /// 调用打印机打印
        /// </summary>
        /// <param name="ActPrnSendModel">打印的模式-UI界面类型</param>
        /// <param name="iTmpRepType">模板类型</param>
        /// <param name="userprinter">所选打印机</param>
        /// <param name="HasPrnTicketInfoList">已生成打印模板</param>
        /// <param name="arrobj">返回【0】PreOrderQrcode，【1】SaleID</param>
        BusinessResult PrintAllTicketInfo(PrnSendModel ActPrnSendModel, int iTmpRepType, t_printer_kitchen_setDto userprinter = null, List<PrnTicketInfo> HasPrnTicketInfoList = null, object[] arrobj = null, int subtype = 0);

        /// <summary>
        /// 打印标牌
        /// </summary>
        void PrintLabelInfo(t_sale_master_tmpDto salemaster, List<t_sale_detail_tmpDto> detaillist);

        /// <summary>
        /// 获取打印机集合支付类型
        /// </summary>
        /// <returns></returns>
        List<t_printer_kitchen_setDto> GetPrinterPayList();

        /// <summary>
        /// 获取多单行打印明细模板
        /// </summary>
        /// <returns></returns>
        List<t_print_detailDto> GetMultiPrintDetailModel();
        /// <summary>
        /// 获取标签打印机
        /// </summary>
        /// <returns></returns>
        List<t_printer_kitchen_setDto> GetPrinteLabelList();

      
    }
}
