/*
 * Reservation list screen control. Init must run before use, since it creates the
 * ResevreManageViewModel, makes it the data context and sets its owner window; unlike the table
 * screen, a null owner is passed straight through. The clear button resets only the arrivaltime
 * control.
 */
namespace DravaTro.View.ReserveManage
{
    using DravaTro.ViewModel.ResevreManage;
    using StyleCommon.BaseControls;
    using StyleCommon.CommControls;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    /// <summary>
    /// ResevreManageView.xaml 的交互逻辑
    /// </summary>
    public partial class ResevreManageView : UserControl
    {
        ResevreManageViewModel vm;

        public ResevreManageView()
        {
            this.InitializeComponent();
        }

        public void Init(Window ownerWindow)
        {
            // Each call replaces the view model, dropping the state of the previous one.
            this.DataContext = vm = new ResevreManageViewModel();
            vm.OwnerWindow = ownerWindow;
        }

        /// <summary>
        /// 列表选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// 清空
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClean_Click(object sender, RoutedEventArgs e)
        {
            this.arrivaltime.Reset();
        }
    }
}
