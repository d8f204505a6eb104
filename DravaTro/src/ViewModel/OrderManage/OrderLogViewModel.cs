/*
 * Fetches the change log of one sale while the view model is being built and exposes it as a
 * bindable list. The OK command only runs the inherited close action.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DravaTro.ViewModel.OrderManage
{
    // 抄单界面
    public class OrderLogViewModel : BaseViewModel
    {
        /// <summary>
        /// Created directly rather than injected, so building the view model always makes a web API
        /// query.
        /// </summary>
        private IApiOrderBusiness orderbll = new ComBusinessLayer.WebApiBusiness.ApiOrderBusiness();

        //查询抄单列表
        public OrderLogViewModel(string saleid)
        {
            //抄单列表
            var logresult = orderbll.GetOrderLogList(saleid);
            // On failure OrderLogList stays null. On success the as-cast also gives null if Data
            // is not an ObservableCollection of t_order_logDto.
            if(logresult.Success)
            {
                OrderLogList = logresult.Data as ObservableCollection<t_order_logDto>;
            }
            
        }

        private ObservableCollection<t_order_logDto> _Orderloglist;
        /// <summary>
        /// 抄单列表
        /// </summary>
        public ObservableCollection<t_order_logDto> OrderLogList
        {
            get { return _Orderloglist; }
            set
            {
                _Orderloglist = value;
                RaisePropertyChanged(nameof(OrderLogList));
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(OkMethod); }
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void OkMethod()
        {
            // Runs the _OkcloseAction inherited from BaseViewModel; nothing is saved first.
            _OkcloseAction();
        }
    }
}
