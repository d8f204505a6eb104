/*
 * Window that builds its view model from a sale detail line, lets it close the window through two
 * delegates, and links the keyboard control to the input box.
 */
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Windows;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosEditQtyView.xaml 的交互逻辑
    /// </summary>
    public partial class PosEditQtyView : BaseWindow
    {
        private PosEditQtyViewModel vm;
        public PosEditQtyView(t_sale_detail_tmpDto detailDto)
        {
            InitializeComponent();
            this.DataContext = vm = new PosEditQtyViewModel(detailDto);
            vm._OkcloseAction = BaseOkClose;
            vm._closeAction = Close;
            keyboard.RegisterTextBox(txtInput);
            this.Loaded += PosEditQtyView_Loaded;
        }

        private void PosEditQtyView_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
            // Selecting the current text lets the first typed digit replace the value instead of
            // being appended to it.
            this.txtInput.SelectAll();
        }
    }
}
