/*
 * Runs the delivery-order list. Init resets the auto-accept switch, creates the view model, gives
 * it the owner and copies the switch's starting state into OrderTakingFlag. When the control
 * loads, the page size is taken from the grid height and the view model's Init loads data.
 * Init(Window) must run before the control is loaded, because View_Loaded uses the view model it
 * creates. Row headers number the rows from 1.
 */
using DravaTro.ViewModel.TakeoutOrderManage;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Models.DtoModels;
using SeviceLayer;
using ComBusinessLayer.AdapterBusiness;
using ComBusinessLayer.BaseBusiness;
using  StyleCommon.Utils;

namespace DravaTro.View.TakeoutOrderManage
{
    /// <summary>
    /// 外卖订单管理界面
    /// </summary>
    public partial class TakeoutOrderManageView
    {
        /// <summary>
        /// 外卖订单管理viewmodle
        /// </summary>
        TakeoutOrderManageViewModel viewmodel;

        /// <summary>
        /// 构造函数
        /// </summary>
        public TakeoutOrderManageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化界面，设置viewmodle的datacontext,默认选中的外卖状态
        /// </summary>
        /// <param name="ownerWindow"></param>
        public void Init(Window ownerWindow)
        {
            //外卖接单操作的集成
            ucSwitchBoxAutoGetFlag.Reset();
            this.DataContext = viewmodel = new TakeoutOrderManageViewModel();
            viewmodel.OwnerWindow = ownerWindow;
            // The value returned by the switch's Init becomes the starting auto-accept flag.
            viewmodel.OrderTakingFlag=ucSwitchBoxAutoGetFlag.Init();
        }

        /// <summary>
        /// Starts false and flips on each click of the header checkbox.
        /// </summary>
        private bool selectAll = false;
        /// <summary>
        /// 列表头：全选或取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSellectAll_Click(object sender, RoutedEventArgs e)
        {
            this.selectAll = !selectAll;
        }

        /// <summary>
        /// 到达记录在表格中的第几行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void datagrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row shows 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        /// <summary>
        /// 每页默认显示多少条数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            // ActualHeight is 0 before layout; in that case pagesize keeps the view model's own
            // value.
            if (this.datagrid.ActualHeight != 0)
            {
                // Allows 60 pixels per row, with integer division: e.g. a 620-pixel grid gives 620
                // / 60 = 10 rows per page.
                viewmodel.pagesize = (int)this.datagrid.ActualHeight / 60;
            }
            viewmodel.Init();
        }
    }
}
