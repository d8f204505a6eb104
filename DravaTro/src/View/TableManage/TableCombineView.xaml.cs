/*
 * Window for combining tables under an already-opened master table. The master table goes to the
 * view model, which closes the window by calling either BaseOkClose or Close.
 */
using System;
using DravaTro.ViewModel.TableManage;
using Models.DtoModels;

namespace DravaTro.View.TableManage
{
    /// <summary>
    /// 并台页面
    /// </summary>
    public partial class TableCombineView : StyleCommon.BaseControls.BaseWindow
    {
        TableCombineViewModel viewModel;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="masterTable">已开台的主台</param>
        public TableCombineView(t_table_infoDto masterTable)
        {
            InitializeComponent();
            this.DataContext = viewModel = new TableCombineViewModel(masterTable);
            viewModel._OkcloseAction = new Action(base.BaseOkClose);
            viewModel._closeAction = new Action(base.Close);
        }
    }
}
