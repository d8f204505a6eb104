/*
 * Runs the main checkout payment dialog for a table and its sale details, passing the view model a
 * callback that wires its close, focus and switch-flag hooks back to this window. Every keystroke
 * reaches PayManageView_PreviewKeyDown first. Configured payment shortcuts go to the view model,
 * other keys build up sBarcode, and Enter checks that buffer as a scanned or typed amount before
 * letting the key through. Once loaded, the window focuses txtInput and asks the view model to
 * pick its default payway.
 */
using DravaTro.ViewModel.PayManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using StyleCommon.BaseControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xaml;

namespace DravaTro.View.PayManage
{
    /// <summary>
    /// PayManageView.xaml 的交互逻辑
    /// </summary>
    public partial class PayManageView : BaseWindow
    {
        private PayManageViewModel _vm;

        public PayManageView(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, List<t_sale_detail_tmpDto> detailListOrg = null, EnumPayType type = EnumPayType.Pay)
        {
            InitializeComponent();
            this.DataContext = _vm = new PayManageViewModel(tableMaster, detailList, detailListOrg, type, vmAction);
            #region 键盘事件
            keyboard.RegisterTextBox(txtInput);
            #endregion
            this.Loaded += PayManageView_Loaded;
        }

        /// <summary>
        /// Gives the view model the window's confirm-close, plain close and focus methods. It then
        /// stores the values returned by initialising the print and deposit switch boxes, both
        /// started off.
        /// </summary>
        private void vmAction(PayManageViewModel vm)
        {
            vm._OkcloseAction = new Action(base.BaseOkClose);
            vm._closeAction = new Action(this.Close);
            vm.txtInputFocus = new Action(doTxtInputFocus);

            vm.PrintFlag = ucSwitchBox.Init(false);
            vm.UseDepositFlag = ucDepositSwitchBox.Init(false);
        }
        void PayManageView_Loaded(object sender, RoutedEventArgs e)
        {
            doTxtInputFocus();

            lbPopMore.Width = 637;  //更多支付方式宽度
            // Runs from Loaded, so the default payway is chosen only once the window and its
            // controls exist.
            _vm.InitDefaultPayway();
        }
        /// <summary>
        /// 输入焦点
        /// </summary>
        private void doTxtInputFocus()
        {
            txtInput.Focus();
            txtInput.SelectAll();
        }
        /// <summary>
        /// Keys collected since the last Enter; a scanner that types its code and then presses
        /// Enter leaves the whole code here as one string.
        /// </summary>
        private string sBarcode = "";
        /// <summary>
        /// 界面上键盘输入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PayManageView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Shortcuts come before all other handling: a match is passed to the view model by its
            // code and the key is swallowed, so it never reaches sBarcode or txtInput.
            if (CommBusiness.PayShortcutKeyList?.Count > 0)
            {
                // A shortcut matches when its key text names this Key and its modifier word equals
                // the pressed modifiers exactly. With modifierskeyshow "CTRL", Ctrl+F3 matches but
                // Ctrl+Shift+F3 does not; entries with a blank key are skipped.
                var shortcutKey = CommBusiness.PayShortcutKeyList.FirstOrDefault(kb => !string.IsNullOrWhiteSpace(kb.key) && (Key)Enum.Parse(typeof(Key), kb.key.Trim()) == e.Key
              && StringToModifierKeys(kb.modifierskeyshow) == e.KeyboardDevice.Modifiers);
                if (shortcutKey != null)
                {
                    _vm.ShortcutKeyCommand(shortcutKey.code);
                    e.Handled = true;
                    return;
                }
            }

            if (e.Key == Key.Enter)
            {
                // The buffer is taken and cleared before checking, so each Enter starts a new scan
                // whether or not the last one passed.
                string sBarcode_THis = sBarcode;
                sBarcode = "";

                decimal tmd = 0;
                // If the text is not a number, tmd stays 0 and only the pattern check below can
                // reject it.
                decimal.TryParse(sBarcode_THis, out tmd);

                bool sIsError = false;

                // Example: typing 1, 2, 5 and then Enter gives sBarcode "125" and tmd 125, which
                // is rejected here only if it is above Constants.MaxNumber.
                if (tmd > Constants.MaxNumber)
                {
                    CMessageBox.Show(Constants.Message_Amt_MaxNumber, 3, "");
                    sIsError = true;

                }
                else if (Regex.IsMatch(sBarcode_THis, Constants.ConversionFactorPattern_2))
                {
                    CMessageBox.Show("无效的输入：" + sBarcode_THis + Constants.Message_Input_ERROR, 3, "");
                    sIsError = true;
                }

                // On rejection the input is refocused, logged and Enter swallowed; otherwise Enter
                // is left unhandled and goes on to the window's own handling.
                if (sIsError)
                {
                    doTxtInputFocus();
                    SeviceLayer.Log4NetService.NotesToFile("扫描枪扫码：" + sBarcode_THis + "：输入超过长度1000000");
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                // Every key other than Enter and a matched shortcut is appended as the text
                // GetKeyText gives for it.
                sBarcode +=
                    SeviceLayer.ServiceHelper.KeyboardConvertHelper.GetKeyText(e);//键盘上的一个键的键值
            }
        }
        /// <summary>
        /// 字符串转成ModifierKeys
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private ModifierKeys StringToModifierKeys(string str)


        {
            // Starts as ModifierKeys.None, which is what a blank or unrecognised word returns.
            // Matching ignores case and surrounding spaces, and only single modifiers are
            // understood.
            ModifierKeys modifierKey = new ModifierKeys();
            switch (str?.ToUpper().Trim())
            {
                case "ALT":
                    modifierKey = ModifierKeys.Alt;
                    break;
                case "CTRL":
                    modifierKey = ModifierKeys.Control;
                    break;
                case "SHIFT":
                    modifierKey = ModifierKeys.Shift;
                    break;
            }
            return modifierKey;
        }

    }
}
