/*
 * Window that serves either a single sale detail line or a table record with its list of detail
 * lines. Each constructor passes null for the arguments it lacks, so the view model can tell the
 * two cases apart by which arguments are set. The view model gets delegates to close the window
 * and to refocus the input box.
 */
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Collections.Generic;
using System.Windows;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosDiscountView.xaml 的交互逻辑
    /// </summary>
    public partial class PosDiscountView : BaseWindow
    {
        private PosDiscountViewModel vm;

        public PosDiscountView(t_sale_detail_tmpDto detailDto)
        {
            InitializeComponent();
            this.DataContext = vm = new PosDiscountViewModel(detailDto, null, null);

            vm._OkcloseAction = BaseOkClose;
            vm._closeAction = Close;
            // Lets the view model move focus back to the input box.
            vm._focusAction = FocusTxt;
            keyboard.RegisterTextBox(txtInput);
            this.Loaded += PosDiscountView_Loaded;
        }

        /// <summary>
        /// The detail list and table record are passed together; the single-line argument is left
        /// null.
        /// </summary>
        public PosDiscountView(tableMasterTmpDto tableTmpDto, List<t_sale_detail_tmpDto> detailList )
        {
            InitializeComponent();
            this.DataContext = vm = new PosDiscountViewModel(null, tableTmpDto, detailList);

            vm._OkcloseAction = BaseOkClose;
            vm._closeAction = Close;
            vm._focusAction = FocusTxt;
            keyboard.RegisterTextBox(txtInput);
            this.Loaded += PosDiscountView_Loaded;
        }

        private void PosDiscountView_Loaded(object sender, RoutedEventArgs e)
        {
            FocusTxt();
             
        }

        void FocusTxt()
        {
            this.txtInput.Focus();
        }

     

        /// <summary>
        /// OriginalSource is the element that actually took focus, so each text box is registered
        /// with the keyboard control when it gains focus, not only txtInput.
        /// </summary>
        private void PosDiscountView_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is System.Windows.Controls.TextBox)
            {
                System.Windows.Controls.TextBox tb = (System.Windows.Controls.TextBox)e.OriginalSource;
                keyboard.RegisterTextBox(tb); ;
            }
        }
    }
}
