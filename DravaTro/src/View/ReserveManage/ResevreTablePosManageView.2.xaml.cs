/*
 * Product selection page for reservation tables. Init builds the view model with a back callback,
 * the success delegate and the temporary sale detail list. It also gives the view model
 * ShowLastPage, so the model can page the product control without referencing it. Typing in the
 * search box refreshes the product list on key-up, except for arrow keys. Enter clears the input
 * code and refreshes again.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using DravaTro.ViewModel.Resevre;
using DravaTro.ViewModel.ResevreManage;
using Models.DtoModels;
using StyleCommon.BaseControls;

namespace DravaTro.View.ReserveManage
{
    /// <summary>
    /// ResevreTablePosManageView.xaml 的交互逻辑
    /// </summary>
    public partial class ResevreTablePosManageView : BaseUserControl
    {
        private ResevrePosManageViewModel vm;

        public ResevreTablePosManageView()
        {
            InitializeComponent();
        }

        private void ShowLastPage()
        {
            ucTableProducts.ShowLastPage();
        }

        /// <summary>
        ///  初始化
        /// </summary>
        public void Init(Window ownerWindow, DelegateTableOrderSuccess successAction, List<t_sale_detail_tmpDto> t_sale_detaillist)
        {
            // vm is null until Init runs, so both key handlers require Init to have been called
            // first.
            DataContext = vm = new ResevrePosManageViewModel(GoBack, successAction, t_sale_detaillist);
            vm.OwnerWindow = ownerWindow;
            vm._actDetailShowLastPage = ShowLastPage;
        }
        public void GoBack()
        {
            NavigationService.GetNavigationService(this).GoBack();
        }

        private void txtInput_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Up and Down break out without refreshing, so arrow keys never reload the list.
                case Key.Up:
                    break;
                case Key.Down:
                    break;
                default:
                    vm.RefreshProductList();
                    break;
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                vm.InputCode = "";
                // Marking the Return KeyDown as handled stops it from bubbling to other handlers
                // before the code is cleared and the list reloaded.
                e.Handled = true;
                vm.RefreshProductList();
            }
        }
    }
}
