/*
 * Runs the call-number screen. The constructor links the on-screen number keypad to the input box.
 * Init must then be called with the owner window: it creates the view model, sets the owner and
 * focuses the input. Before Init runs, the control has no DataContext.
 */
using DravaTro.ViewModel.TableManage;
using DravaTro.ViewModel.IndexManage;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Models.DtoModels;
using SeviceLayer;
using ComBusinessLayer.AdapterBusiness;
using ComBusinessLayer.BaseBusiness;
using DravaTro.ViewModel.VoiceCallManage;

namespace DravaTro.View.VoiceCallManage
{
    /// <summary>
    /// 叫号管理界面
    /// </summary>
    public partial class VoiceCallManageView : BaseUserControl
    {
        /// <summary>
        /// 叫号管理viewmodle
        /// </summary>
        VoiceCallManageViewModel viewmodel;

        /// <summary>
        /// 构造函数
        /// </summary>
        public VoiceCallManageView()
        {
            InitializeComponent();

            // Keys pressed on the number keypad go into txtInput.
            this.keyboard.RegisterTextBox(this.txtInput);
        }

        /// <summary>
        /// 初始化界面，设置viewmodle的datacontext和父界面
        /// </summary>
        /// <param name="ownerWindow"></param>
        public void Init(Window ownerWindow)
        {
            //命令操作的集成
            this.DataContext = viewmodel = new VoiceCallManageViewModel();
            viewmodel.OwnerWindow = ownerWindow;
            this.txtInput.Focus();
        }
    }
}
