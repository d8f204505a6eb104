/*
 * Window for adding a table to a master table. It passes the master table and the add delegate to
 * the view model. vm is public, so callers can read the view model after the dialog closes.
 */
using DravaTro.ViewModel.TableManage;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.TableManage
{
    /// <summary>
    /// 添加加台页面
    /// </summary>
    public partial class TableAddTableView : StyleCommon.BaseControls.BaseWindow
    {
        public TableAddTableViewModel vm;
        public TableAddTableView(Models.DtoModels.t_table_infoDto masterTable, delegateTableAdd delegateTableAdd)
        {
            InitializeComponent();
            DataContext = vm = new TableAddTableViewModel(masterTable, delegateTableAdd);
            vm._OkcloseAction = new Action(base.BaseOkClose);
            vm._closeAction = new Action(base.Close);
        }
    }
}
