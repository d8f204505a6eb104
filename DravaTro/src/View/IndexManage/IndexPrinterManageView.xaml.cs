/*
 * Opens the printer selection dialog. It binds a new view model, gives it the window's close
 * actions, and sets this window as OwnerWindow so that dialogs the view model opens are parented
 * to it.
 */
using DravaTro.ViewModel.IndexManage;
using StyleCommon.BaseControls;
using System;
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// IndexPrinterManageView.xaml 的交互逻辑
    /// </summary>
    public partial class IndexPrinterManageView : BaseWindow
    {
        IndexPrinterManageViewModel printerManageVM;
        public IndexPrinterManageView()
        {
            InitializeComponent();
            this.DataContext = printerManageVM = new IndexPrinterManageViewModel();
            printerManageVM._closeAction = new Action(Close);
            printerManageVM._OkcloseAction = new Action(BaseOkClose);
            printerManageVM.OwnerWindow = this;
        }
    }
}
