/*
 * Window that lets the cashier pick one member from several matches; the list goes straight to
 * MemberSelectViewModel, which preselects the first entry.
 */
using DravaTro.ViewModel.MemberManage;
using Models.DtoModels;
using System.Collections.ObjectModel;
using System.Windows;

namespace DravaTro.View.MemberManage
{
    /// <summary>
    /// MemberSelectView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberSelectView : Window
    {
        public MemberSelectView(ObservableCollection<t_vip_infoDto> list)
        {
            InitializeComponent();
            DataContext = new MemberSelectViewModel(list);
        }
    }
}
