/*
 * Discount dialog for one sale line or a whole bill. Both constructors build the same view model
 * and differ only in which arguments are null: one takes a line with an optional bill flag, the
 * other takes a table record with its lines and always sets the flag to true. A window-level
 * GotFocus handler points the number keyboard at whichever text box gains focus.
 */
using DravaTro.ViewModel.PosManage;
using Models.DtoModels;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosDiscountView.xaml 的交互逻辑
    /// </summary>
    public partial class PosDiscountView : BaseWindow
    {
        PosDiscountViewModel vm;
        public PosDiscountView(t_sale_detail_tmpDto detailDto, bool billDiscountFlag = false)
        {
            InitializeComponent();
            this.DataContext = vm = new PosDiscountViewModel(detailDto, null, null, billDiscountFlag);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
            // Lets the view model return focus to txtInput whenever it chooses.
            vm._focusAction = X_Loaded;
            keyboard.RegisterTextBox(txtInput);
            this.Loaded += CreateCardView_Loaded;
        }

        public PosDiscountView(tableMasterTmpDto tableTmpDto, List<t_sale_detail_tmpDto> detailList)
        {
            InitializeComponent();
            this.DataContext = vm = new PosDiscountViewModel(null, tableTmpDto, detailList, true);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
            vm._focusAction = X_Loaded;
            keyboard.RegisterTextBox(txtInput);
            this.Loaded += CreateCardView_Loaded;
        }

        void CreateCardView_Loaded(object sender, RoutedEventArgs e)
        {
            X_Loaded();
        }

        void X_Loaded()
        {
            txtInput.Focus();
        }

        /// <summary>
        /// GotFocus bubbles up to the window, so e.OriginalSource is the element that actually got
        /// focus. Only TextBoxes re-register the keyboard, so the keys go to the field that was
        /// focused last.
        /// </summary>
        private void PosDiscountView_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is TextBox)
            {
                TextBox txt = (TextBox)e.OriginalSource;
                keyboard.RegisterTextBox(txt);
            }
        }
    }
}
