/*
 * Texts of the print management screen (PrintManageViewModel): button captions, messages and the
 * tags of the template editor's tip buttons. AllPrintTask is the print-log filter the screen starts
 * with; the filter goes into the query as it is, so it is empty, which lists every print task.
 */
namespace DravaTro.ViewModel.PrintManage
{
    public static class CStrings
    {
        public const string AllPrintTask = "";
        public const string Start = "启动打印";
        public const string BtnStopPrinter = "停止打印";
        public const string Cash = "现金";
        public const string Tips = "提示";
        public const string TipsError = "提示出错：";
        public const string LoadingWait = "正在加载，请稍候……";
        public const string OperSucessfully = "操作成功";
        public const string OperFailure = "操作失败：";
        public const string Successfu = "成功";
        public const string NotChoiced = "请先选择";
        public const string NotSelectedPrinter = "请先选择打印机";
        public const string NoPrinterSettings = "没有打印机设置";
        public const string MainMachCanOperate = "只有主机可以操作";
        public const string DelConfirmation = "确定删除吗？";
        public const string DelPrintChannel = "确定删除此打印方案吗？";
        public const string NotSelectDeletedPrintChannel = "请选择要删除的打印方案";
        public const string NotSelectDeletedPrintTask = "请选择要重打的打印任务";
        public const string PrintTaskConfirmation = "确定重打此打印任务吗？";
        public const string TheStyleChosea = "请选择样式";
        public const string EditAPrintTemplateAndPreview = "编辑打印模板并预览";
        public const string CnTheAddress = "复制地址";
        public const string DesignerPlaceHasBeenPasted = "设计器地址已复制";
        public const string EditTemplates1 = "编辑模版";
        public const string BrowserHasPopup = "已在浏览器中打开";
    }
}
