/*
 * Window for granting service coupons to one member; the member goes to MemberSendFavViewModel,
 * which loads the first coupon page on creation.
 */
using DravaTro.ViewModel.MemberManage;
using Models.DtoModels;
using System.Windows;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberSendFavView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberSendFavView : Window
    {
        public MemberSendFavView(t_vip_infoDto member)
        {
            InitializeComponent();
            DataContext = new MemberSendFavViewModel(member);
        }
    }
}
