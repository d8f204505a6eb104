/*
 * Window for issuing a replacement card to one member; all input checks and the server call live
 * in MemberSuppleViewModel.
 */
using DravaTro.ViewModel.MemberManage;
using Models.DtoModels;
using System.Windows;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberSuppleView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberSuppleView
    {
        public MemberSuppleView(t_vip_infoDto member)
        {
            InitializeComponent();
            DataContext = new MemberSuppleViewModel(member);
        }
    }

}
