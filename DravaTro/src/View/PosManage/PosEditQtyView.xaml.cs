/*
 * Dialog for changing a sale line's quantity. The view model is held in vVM, the number keyboard
 * is bound to txtInput, and the close callbacks are handed to the view model.
 */
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosEditQtyView.xaml 的交互逻辑
    /// </summary>
    public partial class PosEditQtyView : BaseWindow
    {
        PosEditQtyViewModel vVM;
        public PosEditQtyView(t_sale_detail_tmpDto detailDto)
        {
            InitializeComponent();
            this.DataContext = vVM = new PosEditQtyViewModel(detailDto);
            vVM._OkcloseAction = base.BaseOkClose;
            vVM._closeAction = this.Close;
            keyboard.RegisterTextBox(txtInput);
            this.Loaded += CreateCardView_Loaded;
        }

        /// <summary>
        /// Calling Focus and then SelectAll highlights the current quantity, so the first entry can
        /// overwrite it instead of extending it.
        /// </summary>
        void CreateCardView_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
            txtInput.SelectAll();
        }
    }
}
