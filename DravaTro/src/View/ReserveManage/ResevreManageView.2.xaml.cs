/*
 * Reservation management control whose view model is built in Init rather than the constructor,
 * together with the owner window. The button handler only resets the arrival time input.
 */
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.ResevreManage;

namespace DravaTro.View.ReserveManage
{
    /// <summary>
    /// ResevreManageView.xaml 的交互逻辑
    /// </summary>
    public partial class ResevreManageView : UserControl
    {
        private ResevreManageViewModel vm;

        public ResevreManageView()
        {
            InitializeComponent();

        }
        public void Init(Window ownerWindow)
        {
            DataContext = vm = new ResevreManageViewModel();
            vm.OwnerWindow = ownerWindow;
        }

        private void sendcontractbutton_Click(object sender, RoutedEventArgs e)
        {
            arrivaltime.Reset();
        }
    }
}
