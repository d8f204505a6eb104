/*
 * Hosts an amount-entry dialog built from the EnumTuanGoType, the sale payway list, the sale
 * details, the total and an optional hasdecamt that defaults to 0. The view model does the work
 * and calls back into the window through three actions to confirm, close or return the cursor to
 * txtInput.
 */
using DravaTro.ViewModel.PayManage;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DravaTro.View.PayManage
{
    /// <summary>
    ///PayDouYinView.xaml 的交互逻辑
    /// </summary>
    public partial class PayDouYinView : BaseWindow
    {
        private PayDouYinViewModel _vm;
        public PayDouYinView(EnumTuanGoType type, System.Collections.ObjectModel.ObservableCollection<t_sale_paywayDto> salePaywayList, List<t_sale_detail_tmpDto> detailList, decimal totalAmount, decimal hasdecamt = 0)
        {
            InitializeComponent();
            this.DataContext = _vm = new PayDouYinViewModel(type, salePaywayList, detailList, totalAmount, hasdecamt);
            _vm._OkcloseAction = new Action(base.BaseOkClose);
            _vm._closeAction = new Action(this.Close);
            // Lets the view model put the cursor back in txtInput, with its text selected,
            // whenever it needs to.
            _vm._focusAction = new Action(doTxtInputFocus);
            #region 键盘事件
            // Routes the on-screen keys into txtInput.
            keyboard.RegisterTextBox(txtInput);
            #endregion
            this.Loaded += PayDouYinView_Loaded;
        }

        void PayDouYinView_Loaded(object sender, RoutedEventArgs e)
        {
            doTxtInputFocus();
        }
        /// <summary>
        /// 输入焦点
        /// </summary>
        private void doTxtInputFocus()
        {
            // Selecting before focusing means the first typed key replaces the whole current value
            // instead of adding to it.
            txtInput.SelectAll();
            txtInput.Focus();
        }
    }
}
