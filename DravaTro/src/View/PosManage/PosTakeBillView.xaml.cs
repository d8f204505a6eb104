/*
 * Code-behind for a window that lists held bills from its view model and lets staff tick all of
 * them at once. It also numbers the detail grid rows. The view model closes the window through the
 * two delegates it is given.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.PosManage;
using StyleCommon.BaseControls;
using Models.DtoModels;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosTakeBillView.xaml 的交互逻辑
    /// </summary>
    public partial class PosTakeBillView : BaseWindow
    {
        public PosTakeBillViewModel vm;

        public PosTakeBillView()
        {
            InitializeComponent();

            // The view model is kept in vm as well as set as DataContext, so the select-all
            // handler can walk its MasterList.
            this.DataContext = vm= new PosTakeBillViewModel();

            // The view model ends the dialog through one of these two delegates and needs no
            // reference to the window.
            vm._OkcloseAction = new Action(this.BaseOkClose);
            vm._closeAction = new Action(this.Close);

            this.Loaded += (a, c) =>
            {
                txtInput.Focus();
            };
        }

        

        private void chkAll_Click(object sender, RoutedEventArgs e)
        {
            CheckBox sd = sender as CheckBox;
            if (sd != null)
            {
                foreach (t_sale_masterDto item in vm.MasterList)
                {
                    // Every master row takes the check box's state, so unticking it clears all
                    // selections as well.
                    item.IsSelected = sd.IsChecked.Value;
                }
            }
        }

        #region d
        /// <summary>
        /// 重新设置显示行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgDetailList_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row's header shows 1.
            e.Row.Header = e.Row.GetIndex() + 1;//设置行头为自动排序

        }
        #endregion d
    }
}
