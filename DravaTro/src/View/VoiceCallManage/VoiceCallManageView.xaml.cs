/*
 * Hosts the voice-calling screen, which has two input boxes, each wired to its own on-screen
 * keyboard. Init must be called before the screen is used.
 */
using DravaTro.ViewModel.VoiceCallManage;
using System.Windows.Controls;

namespace DravaTro.View.VoiceCallManage
{
    /// <summary>
    /// VoiceCallManage.xaml 的交互逻辑
    /// </summary>
    public partial class VoiceCallManageView : StyleCommon.BaseControls.BaseUserControl
    {
        VoiceCallManageViewModel viewModel;

        /// <summary>
        /// 构造方法
        /// </summary>
        public VoiceCallManageView()
        {
            InitializeComponent();
            this.keyboard.RegisterTextBox(txtInput);
            this.keyboard2.RegisterTextBox(txtInput2);
            
        }
        /// <summary>
        /// 初始化方法
        /// </summary>
        /// <param name="ownerWindow"></param>
        public void Init(System.Windows.Window ownerWindow)
        {
            // Each Init call creates a new view model and drops any state the previous one held;
            // the first input box then takes focus, ready for typing.
            this.DataContext = viewModel = new VoiceCallManageViewModel();
            viewModel.OwnerWindow = ownerWindow;
            this.txtInput.Focus();
        }
    }
}
