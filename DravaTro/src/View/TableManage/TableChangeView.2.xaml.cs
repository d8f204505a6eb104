/*
 * Dialog for moving an occupied table. The table being moved is handed to the view model, and the
 * XAML holds a table-type list and a table list. The view model ends the dialog through
 * BaseOkClose for a confirmed move or plain Close otherwise.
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
    /// 换台界面
    /// </summary>
    public partial class TableChangeView : BaseWindow
    {
        /// <summary>
        /// 换台viewmodle
        /// </summary>
        TableChangeViewModel viewmodel;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="outTable">被更换的档台</param>
        public TableChangeView(tableMasterTmpDto outTable)
        {
            InitializeComponent();
            // The view model receives the table being moved before any close hooks are set.
            this.DataContext = viewmodel = new TableChangeViewModel(outTable);
            viewmodel._OkcloseAction = this.BaseOkClose;
            viewmodel._closeAction = this.Close;

        }


    }
}
