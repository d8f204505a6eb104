/*
 * Opens the shortcut-key window over a new ShortcutKeyViewModel. The view model gets two
 * callbacks, BaseOkClose for the confirming close and Close for a plain close, and everything else
 * lives in it.
 */
using System.Windows;
using System.Windows.Controls;
using SeviceLayer;
using Models.DtoModels;
using DravaTro.ViewModel.IndexManage;
using ComBusinessLayer.BaseBusiness;
using DravaTro.ViewModel;
using StyleCommon.BaseControls;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// ShortcutKeyView.xaml 的交互逻辑
    /// </summary>
    public partial class ShortcutKeyView : BaseWindow
    {
        ShortcutKeyViewModel viewModel;
        public ShortcutKeyView()
        {
            InitializeComponent();
            this.DataContext = viewModel = new ShortcutKeyViewModel();
            viewModel._OkcloseAction = this.BaseOkClose;
            viewModel._closeAction = this.Close;
        }


    }
}
