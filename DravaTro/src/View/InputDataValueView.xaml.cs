/*
 * Password-entry dialog. It builds a view model holding the prompt and warning texts, and gives it
 * both a success close and a plain close. It also ties the on-screen number pad to the text box,
 * so taps on the pad fill that box.
 */
using DravaTro.SpecialLanguageMsg;
using StyleCommon.BaseControls;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;


namespace DravaTro.View
{
    /// <summary>
    /// InputDataValueView.xaml 的交互逻辑
    /// </summary>
    public partial class InputDataValueView : BaseWindow
    {
        ViewModel.InputDataValueViewModel _inputDataValueViewModel;

        /// <summary>
        /// 带查询条件
        /// </summary>
        public InputDataValueView(int InputType, DravaTro.ViewModel.DelegateInputDataValueCheck checkdata = null, string productDesc = "", DravaTro.ViewModel.DelegateInputDataValuQuery querydata = null)
        {
            InitializeComponent();
            // Only InputType 1 builds a view model. The prompt is productDesc followed by the
            // password prompt, and the check and query delegates are passed on unchanged.
            if (InputType == 1)
            {
                DataContext = _inputDataValueViewModel = new ViewModel.InputDataValueViewModel(productDesc + MngPosSpecList.ETMsgEntPassword, MngPosSpecList.ETMsgEntPasswordWarning, "", checkdata, querydata);

            }
            _inputDataValueViewModel._OkcloseAction = BaseOkClose;
            _inputDataValueViewModel._closeAction = this.Close;
            keyboard.RegisterTextBox(txtInput);

            //加载的时候文本框自动获得焦点
            this.Loaded += (a, c) =>
            {
                txtInput.Focus();
            };
        }
    }
}
