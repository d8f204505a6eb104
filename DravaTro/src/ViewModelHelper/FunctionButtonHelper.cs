/*
 * Builds the workstation's default function buttons as t_bi_button_sortDto rows, stores them
 * through a shared IFunctionButtonHelerBusiness instance, and keeps CommBusiness.ButtonSortList in
 * step with the stored data. InitFunctionButton either reloads the stored rows or merges five
 * hard-coded groups into one batch insert, then reloads after a successful insert. InsertNewButton
 * sends a second batch with codes 41 to 55 and reloads only when the business layer reports rows
 * added. DeleteButtonSort hands deletion to the business layer but leaves the cached list
 * untouched, so the cache matches storage again only after one of the other two methods reloads
 * it.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels.Setting;
using System.Collections.Generic;
using SeviceLayer;

namespace DravaTro.ViewModelHelper
{
    /// <summary>
    /// 功能按钮帮助类
    /// </summary>
    public static class FunctionButtonHelper
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by all three methods. Every
        /// count, read, insert and delete goes through this one instance. Apart from what is
        /// written into CommBusiness.ButtonSortList, the class keeps no other state of its own.
        /// </summary>
        private static IFunctionButtonHelerBusiness functionButtonBusiness = new FunctionButtonHelerBusiness();
        /// <summary>
        /// 初始化功能按钮
        /// </summary>
        public static void InitFunctionButton(bool isinit = true)
        {
            // GetFunctionButtonCount sits on the left of the &&, so it is always called, even when
            // isinit is false. The fast path is taken only when it returns true and isinit is also
            // true. Passing isinit=false forces the full default list to be built and inserted
            // again, whatever the count check says.
            if (functionButtonBusiness.GetFunctionButtonCount() && isinit)
            {
                // On the fast path the cache is replaced with the stored rows and no defaults are
                // built. Edits to the hard-coded lists below therefore never reach a database that
                // already passes the count check.
                CommBusiness.ButtonSortList = functionButtonBusiness.GetButtonSortList();
                return;
            }
            //底部按钮
            var mainButtons = new List<t_bi_button_sortDto>() {
                 new t_bi_button_sortDto(){buttontype=0,code = 1,name="录入采血",commandname="InputReport",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=0,type=0},
                new t_bi_button_sortDto(){buttontype=0,code = 2,name="核收样本",commandname="TestFormViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=1,type=0},
                new t_bi_button_sortDto(){buttontype=0,code = 3,name="样本上机",commandname="SampleFormViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=2,type=0},
                new t_bi_button_sortDto(){buttontype=0,code = 4,name="结果审核",commandname="ResultViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=3,type=0},
                new t_bi_button_sortDto(){buttontype=0,code = 5,name="报告管理",commandname="ResultExportViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=4,type=0},
                new t_bi_button_sortDto(){buttontype=0,code = 6,name="综合查询",commandname="MultiplexViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=5,type=0},
                new t_bi_button_sortDto(){buttontype=0,code = 7,name="数据统计",commandname="SummaryViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=6,type=0},
                new t_bi_button_sortDto(){buttontype=0,code = 8,name="缺失流程",commandname="DataCompensationViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=7,type=0},
                new t_bi_button_sortDto(){buttontype=0,code = 9,name="产品状态",commandname="ProductStatusViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=8,type=0},
                new t_bi_button_sortDto(){buttontype=0,code = 10,name="实时监控",commandname="RealTimeMonitoringViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=9,type=0},
                new t_bi_button_sortDto(){buttontype=0,code = 11,name="系统设置",commandname="SystemSettingViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=10,type=0},
                //右上角按钮
                new t_bi_button_sortDto(){buttontype=0,code = 41,name="历史数据",commandname="HistoryDataViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=41,type=0},
                new t_bi_button_sortDto(){buttontype=0,code = 44,name="全部关闭",commandname="CloseAll",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=44,type=0},
                new t_bi_button_sortDto(){buttontype=0,code = 46,name="用户登录",commandname="UserLogin",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=46,type=0},
                new t_bi_button_sortDto(){buttontype=0,code = 49,name="维护中心",commandname="MaintenanceViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=49,type=0},
                new t_bi_button_sortDto(){buttontype=0,code = 50,name="质控管理",commandname="QualityControlViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=50,type=0},
                new t_bi_button_sortDto(){buttontype=0,code = 53,name="系统管理",commandname="SuperAdminViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=53,type=0},
            };
            //右下角按钮
            var cornerButtons = new List<t_bi_button_sortDto>() {
                //录入采血
                new t_bi_button_sortDto(){buttontype=1,code = 12,name="信息录入",commandname="InputReport",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=0,type=0},
                new t_bi_button_sortDto(){buttontype=1,code = 13,name="文件导入",commandname="ImportView",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=1,type=0},
                new t_bi_button_sortDto(){buttontype=1,code = 14,name="代开单",commandname="ProxyReport",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=2,type=0},
                new t_bi_button_sortDto(){buttontype=1,code = 15,name="快速录入",commandname="SingleInput",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=3,type=0},
                new t_bi_button_sortDto(){buttontype=1,code = 16,name="特殊采集",commandname="SpecialCollection",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=4,type=0},
                new t_bi_button_sortDto(){buttontype=1,code = 17,name="大屏详情",commandname="BigScreenInformation",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=5,type=0},
                new t_bi_button_sortDto(){buttontype=1,code = 18,name="综合显示",commandname="TotalDisplay",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=6,type=0},
                new t_bi_button_sortDto(){buttontype=1,code = 19,name="数据管理",commandname="DataManagement",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=7,type=0},
                new t_bi_button_sortDto(){buttontype=1,code = 20,name="送检登记",commandname="TestFormViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=8,type=0},
                new t_bi_button_sortDto(){buttontype=1,code = 21,name="传输设置",commandname="ImportViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=9,type=0},
                new t_bi_button_sortDto(){buttontype=1,code = 22,name="样本上机",commandname="SampleFormViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=10,type=0},
                new t_bi_button_sortDto(){buttontype=1,code = 23,name="数据管理",commandname="DataManagement",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=11,type=0},
                new t_bi_button_sortDto(){buttontype=1,code = 24,name="按钮命令",commandname="ButtonCommand",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=12,type=0},
                new t_bi_button_sortDto(){buttontype=1,code = 43,name="设置用户",commandname="SettingUser",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=43,type=0},
                new t_bi_button_sortDto(){buttontype=1,code = 44,name="窗口切换",commandname="WindownReplace",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=44,type=0},

            };
            //结果审核
            var resultButtons = new List<t_bi_button_sortDto>() {
                new t_bi_button_sortDto(){buttontype=1,code = 25,name="申请审核",commandname="ResultApplicationViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=0,type=1},
                new t_bi_button_sortDto(){buttontype=1,code = 26,name="报告查询",commandname="ResultQueryViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=1,type=1},
                new t_bi_button_sortDto(){buttontype=1,code = 27,name="结果修改",commandname="ResultShowViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=2,type=1},
                new t_bi_button_sortDto(){buttontype=1,code = 28,name="结果审核",commandname="ResultAuditViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=3,type=1},
                new t_bi_button_sortDto(){buttontype=1,code = 29,name="结果导出",commandname="ResultViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=4,type=1},
                new t_bi_button_sortDto(){buttontype=1,code = 47,name="异常处理",commandname="AbnormalProcessingViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=47,type=1},
                new t_bi_button_sortDto(){buttontype=1,code = 51,name="统计分析",commandname="StatisticsSummaryViewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=51,type=1},
                new t_bi_button_sortDto(){buttontype=1,code = 55,name="双向审核",commandname="DoubleDirectionAuditVIewModel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=55,type=1},
            };
            // Page-level buttons use buttontype 2, while the main and top-right group uses 0 and
            // the corner and result groups use 1. As in the other groups, sort runs 0, 1, 2 and so
            // on for the first entries, then copies the code from 42 upward (ClearBarcode sort 42,
            // Cancel sort 54). The last three entries carry type 1 and the rest carry 0. Each
            // entry calls GetSID and GetSPID itself, so both are read once per button.
            var pageButtons = new List<t_bi_button_sortDto>() {
                new t_bi_button_sortDto(){buttontype=2,code = 30,name="返回主页",commandname="Back",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=0,type=0},
                new t_bi_button_sortDto(){buttontype=2,code = 31,name="提交",commandname="Submit",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=1,type=0},
                new t_bi_button_sortDto(){buttontype=2,code = 32,name="刷新",commandname="Refresh",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=2,type=0},
                new t_bi_button_sortDto(){buttontype=2,code = 33,name="检验预约",commandname="LabBooking",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=3,type=0},
                new t_bi_button_sortDto(){buttontype=2,code = 34,name="追加项目",commandname="AddItem",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=4,type=0},
                new t_bi_button_sortDto(){buttontype=2,code = 35,name="移除条码下项",commandname="Del_Barcode_AddItem",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=5,type=0},
                new t_bi_button_sortDto(){buttontype=2,code = 36,name="合并条码",commandname="JoinCode",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=6,type=0},
                new t_bi_button_sortDto(){buttontype=2,code = 37,name="指定打印",commandname="PrintPointer",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=7,type=0},
                new t_bi_button_sortDto(){buttontype=2,code = 38,name="相同信息",commandname="CopyMessage",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=8,type=0},
                new t_bi_button_sortDto(){buttontype=2,code = 39,name="更换条码",commandname="ChangeBarcode",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=9,type=0},
                new t_bi_button_sortDto(){buttontype=2,code = 42,name="清除条码",commandname="ClearBarcode",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=42,type=0},
                new t_bi_button_sortDto(){buttontype=2,code = 45,name="检验建议",commandname="CheckAdvice",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=45,type=0},
                new t_bi_button_sortDto(){buttontype=2,code = 48,name="关闭界面",commandname="Closed",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=48,type=1},
                new t_bi_button_sortDto(){buttontype=2,code = 52,name="下级报告",commandname="Jump",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=52,type=1},
                new t_bi_button_sortDto(){buttontype=2,code = 54,name="标本不合格",commandname="Cancel",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=54,type=1},
            };
            //快餐点菜按钮栏（PosManageViewModel.ShortcutKeyCommand 的功能）
            var posButtons = new List<t_bi_button_sortDto>() {
                new t_bi_button_sortDto(){buttontype=2,code = 56,name="收银登记",commandname="ActionRegisterBillCommand",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=0,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 57,name="买单备注",commandname="ActionBillRemarkCommand",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=1,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 58,name="打开钱箱",commandname="ActionOpenCashBoxCommand",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=2,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 59,name="合并套餐组合",commandname="ActionDetailSelectComb",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=3,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 60,name="临时商品",commandname="ActionAddTempProduct",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=4,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 61,name="更改套餐",commandname="ActionDetailPackage",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=5,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 62,name="删除全部",commandname="ActionDetailDeleteALL",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=6,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 63,name="整单备注",commandname="ActionDetailUnitMemo",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=7,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 64,name="整单折扣",commandname="ActionDetailDiscount",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=8,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 65,name="商品改价",commandname="ActionDetailPrice",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=9,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 66,name="商品退单",commandname="ActionDetailReturn",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=10,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 67,name="商品赠送",commandname="ActionDetailPresent",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=11,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 68,name="商品呼叫",commandname="ActionDetailCall",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=12,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 69,name="商品已上",commandname="ActionDetailHang",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=13,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 70,name="商品催菜",commandname="ActionDetailHurry",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=14,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 71,name="删除一项",commandname="ActionDetailDelete",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=15,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 72,name="订单完成",commandname="ActionOrder",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=16,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 73,name="商品详情",commandname="ActionDetailSwitchToOldChecked",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=17,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 74,name="折扣率选项",commandname="ActionBillDiscount",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=18,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 75,name="整单上菜",commandname="TableHang",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=19,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 76,name="催菜呼叫",commandname="TableCall",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=20,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 77,name="退菜退单",commandname="TableRefund",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=21,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 78,name="催菜提醒",commandname="TableUrge",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=22,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 79,name="打印预览",commandname="ActionPrintCustomBillCommand",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=23,type=0,menusort=9},
                new t_bi_button_sortDto(){buttontype=2,code = 80,name="重发打印",commandname="ResendPrint",sid=CommBusiness.GetSID(),spid=CommBusiness.GetSPID(),sort=24,type=0,menusort=9},
            };

            // The groups are merged in a fixed order (main, corner, result, page, POS) so that one
            // InsertFuncitonButtonList call stores them all. A code is not unique on its own: code
            // 44 appears with buttontype 0 (CloseAll) and with buttontype 1 (WindownReplace).
            var test = new List<t_bi_button_sortDto>();
            test.AddRange(mainButtons);
            test.AddRange(cornerButtons);
            test.AddRange(resultButtons);
            test.AddRange(pageButtons);
            test.AddRange(posButtons);
            // A false result means the seeding failed. In that case only a log entry is written,
            // and ButtonSortList is not assigned, so it keeps the value it held before this call.
            if (!functionButtonBusiness.InsertFuncitonButtonList(test))
            {
                // Log4NetService writes the message to a file. The method then returns normally,
                // so the caller gets no return value or exception that signals the failed insert.
                Log4NetService.NotesToFile("FunctionButtonHeler初始化数据出错");
            }
            else
            {
                // The cache is reloaded with what GetButtonSortList returns instead of being set
                // to the local test list. What the UI later reads therefore comes from storage and
                // not from the in-memory defaults.
                CommBusiness.ButtonSortList = functionButtonBusiness.GetButtonSortList();
            }
        }


        /// <summary>
        /// 删除按钮
        /// </summary>
        public static bool DeleteButtonSort()
        {
            // Returns the business layer's result unchanged. CommBusiness.ButtonSortList is not
            // cleared here, so it still holds the previous buttons until InitFunctionButton or
            // InsertNewButton reloads it. Calling InitFunctionButton(false) afterwards rebuilds
            // and inserts the full default set without relying on the count check.
            return functionButtonBusiness.DeleteButtonSort();
        }

        /// <summary>
        /// 动态加载按钮
        /// 只加载code大于40的
        /// </summary>
        public static void InsertNewButton()
        {
            // Collects candidate rows for InsertNewButtonList. Every entry has a code from 41 to
            // 55 and a sort equal to its code. In any ordering by sort, these rows therefore come
            // after the sequentially sorted defaults, whose sorts run from 0 to 12. Several codes
            // here also appear in InitFunctionButton's defaults with other names or commands. For
            // example, code 46 is UserLogin there and BYYS here, and code 41 uses
            // HistoryDataViewModel in both but under different names.
            var test = new List<t_bi_button_sortDto>();
            test.Add(new t_bi_button_sortDto() { buttontype = 0, code = 41, name = "新增按钮", commandname = "HistoryDataViewModel", sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 41, type = 0 });
            test.Add(new t_bi_button_sortDto() { buttontype = 2, code = 42, name = "其他菜单", commandname = "Back", sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 42, type = 0 });
            test.Add(new t_bi_button_sortDto() { buttontype = 1, code = 43, name = "关于", commandname = "About", sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 43, type = 0 });
            test.Add(new t_bi_button_sortDto() { buttontype = 0, code = 44, name = "版本卓创", commandname = "Zc", sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 44, type = 0 });
            // Code 44 is added twice in this batch, with the two rows told apart only by
            // buttontype: 0 on the previous line and 1 here. InitFunctionButton reuses 44 across
            // the same two button types.
            test.Add(new t_bi_button_sortDto() { buttontype = 1, code = 44, name = "信息录入", commandname = "InputReport", sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 44, type = 0 });
            test.Add(new t_bi_button_sortDto() { buttontype = 2, code = 45, name = "结果上机", commandname = "Resultjump", sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 45, type = 0 });
            test.Add(new t_bi_button_sortDto() { buttontype = 0, code = 46, name = "买VelbeDor", commandname = "BYYS", sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 46, type = 0 });
            // From here on, entries with codes 47 to 55 repeat the same name and commandname and
            // differ only in code, sort, buttontype and type. Each type value matches the defaults
            // that InitFunctionButton stores under the same code.
            test.Add(new t_bi_button_sortDto() { buttontype = 1, code = 47, name = "AAAA按钮", commandname = "BBbtt", sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 47, type = 1 });
            test.Add(new t_bi_button_sortDto() { buttontype = 2, code = 48, name = "AAAA按钮", commandname = "BBbtt", sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 48, type = 1 });
            test.Add(new t_bi_button_sortDto() { buttontype = 0, code = 49, name = "AAAA按钮", commandname = "BBbtt", sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 49, type = 0 });
            test.Add(new t_bi_button_sortDto() { buttontype = 0, code = 50, name = "AAAA按钮", commandname = "BBbtt", sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 50, type = 0 });
            test.Add(new t_bi_button_sortDto() { buttontype = 1, code = 51, name = "AAAA按钮", commandname = "BBbtt", sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 51, type = 1 });
            test.Add(new t_bi_button_sortDto() { buttontype = 2, code = 52, name = "AAAA按钮", commandname = "BBbtt", sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 52, type = 1 });
            test.Add(new t_bi_button_sortDto() { buttontype = 0, code = 53, name = "AAAA按钮", commandname = "BBbtt", sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 53, type = 0 });
            test.Add(new t_bi_button_sortDto() { buttontype = 2, code = 54, name = "AAAA按钮", commandname = "BBbtt", sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 54, type = 1 });
            test.Add(new t_bi_button_sortDto() { buttontype = 1, code = 55, name = "AAAA按钮", commandname = "BBbtt", sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 55, type = 1 });
            //赋值
            if (functionButtonBusiness.InsertNewButtonList(test) > 0)
            {
                // InsertNewButtonList returns a count, and only a result above zero triggers the
                // reload. When nothing is added (zero or a negative value), the cached
                // ButtonSortList stays as it was and nothing is logged, unlike the failure path in
                // InitFunctionButton.
                CommBusiness.ButtonSortList = functionButtonBusiness.GetButtonSortList();
            }
        }


    }
}
