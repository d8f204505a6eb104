/*
 * Window for moving an open table to another table. The table being replaced goes to the view
 * model, which closes the window by calling either BaseOkClose or Close.
 */
using System;
using DravaTro.ViewModel.TableManage;
using Models.DtoModels;

namespace DravaTro.View.TableManage
{
    /// <summary>
    /// 更换餐台页面
    /// </summary>
    public partial class TableChangeView : StyleCommon.BaseControls.BaseWindow
    {
        TableChangeViewModel viewModel;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="outTable">被换的餐台</param>
        public TableChangeView(tableMasterTmpDto outTable)
        {
            InitializeComponent();
            this.DataContext = viewModel = new TableChangeViewModel(outTable);
            viewModel._OkcloseAction = new Action(base.BaseOkClose);
            viewModel._closeAction = new Action(base.Close);
        }
    }
}
