/*
 * Dialog for returning a single dish line. The view model closes it through BaseOkClose or Close
 * and can call _focusAction to put the caret back in the input.
 */
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// Interaction logic for PosReturnDishView.xaml
    /// </summary>
    public partial class PosReturnDishView : BaseWindow
    {
        private PosReturnDishViewModel vm;

        public PosReturnDishView(t_sale_detail_tmpDto detailDto)
        {
            InitializeComponent();
            this.DataContext = this.vm = new PosReturnDishViewModel(detailDto);
            this.vm._OkcloseAction = this.BaseOkClose;
            this.vm._closeAction = this.Close;
            this.vm._focusAction = this.Focus;
            this.Loaded += this.OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs eventArgs)
        {
            Focus();
        }

        /// <summary>
        /// Hides the base Focus. Selecting all text means the next typed value replaces the old
        /// one; it runs on Loaded and whenever the view model asks.
        /// </summary>
        private new void Focus()
        {
            this.txtInput.Focus();
            this.txtInput.SelectAll();
        }
    }
}
