/*
 * Runs the dialog that extends one member's validity. The constructor builds the view model from
 * the given member, makes it the data context and gives it two ways to end the dialog. Once the
 * window has loaded, the input box takes focus.
 */
using DravaTro.ViewModel.MemberManage;
using Models.DtoModels;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberDelayView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberDelayView
    {
        MemberDelayViewModel vm;

        public MemberDelayView(t_vip_infoDto member)
        {
            InitializeComponent();

            DataContext = vm = new MemberDelayViewModel(member);
            // The view model closes the window only through these two delegates: the base window's
            // confirming close, or a plain Close.
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
            this.Loaded += MemberDelayView_Loaded;
        }

        void MemberDelayView_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
        }
    }
}
