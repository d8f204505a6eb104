/*
 * Dialog for merging tables into the main table passed in, which is handed to the view model. The
 * XAML holds a table-type list and a table list. The view model ends the dialog through
 * BaseOkClose for a confirmed merge or plain Close otherwise.
 */
using DravaTro.ViewModel.TableManage;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Models.DtoModels;
using SeviceLayer;
using ComBusinessLayer.AdapterBusiness;
using ComBusinessLayer.BaseBusiness;

namespace DravaTro.View.TableManage
{
    /// <summary>
    /// 拼台界面
    /// </summary>
    public partial class TableCombineView : BaseWindow
    {
        /// <summary>
        /// 拼台viewmodle
        /// </summary>
        TableCombineViewModel viewmodel;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="masterTable">主台</param>
        public TableCombineView(t_table_infoDto masterTable)
        {
            InitializeComponent();
            // The view model receives the main table before any close hooks are set.
            this.DataContext = viewmodel = new TableCombineViewModel(masterTable);
            viewmodel._OkcloseAction = this.BaseOkClose;
            viewmodel._closeAction = this.Close;

        }


    }
}
