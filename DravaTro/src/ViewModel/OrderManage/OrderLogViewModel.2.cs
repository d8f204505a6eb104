/*
 * Loads an order's log entries once, at construction, and exposes them for binding; the Ok command
 * only runs the inherited close action, so nothing is saved or sent back from here.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.ReqestModels.TableStatus;
using Models.ReqestModels.Takeout;
using Models.ResultModels.QuickMark;
using Models.ResultModels.Takeout;
using StyleCommon.CommControls.CMessageBox;
using SeviceBusinessLayer.IBaseBusinessService;
using SeviceBusinessLayer.ServiceFactory;
using DravaTro.ViewModelHelper;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DravaTro.ViewModel.OrderManage
{
   public class OrderLogViewModel : BaseViewModel
    {
        private ObservableCollection<t_order_logDto> _orderLogList;

        public ObservableCollection<t_order_logDto> OrderLogList
        {
            set
            {
               
                _orderLogList = value;
                RaisePropertyChanged("OrderLogList");
            }
            get { return _orderLogList; }

        }

        public ICommand OkCommand
        {
            get { return new RelayCommand(OkCallback); }
        }

        private IApiOrderBusiness orderBusiness = new ApiOrderBusiness();

        /// <summary>
        /// 构造
        /// </summary>
        public OrderLogViewModel(string saleid)
        {

            // The log is fetched synchronously in the constructor, so building this view model
            // waits on the order business call; when the call fails OrderLogList stays null.
            BusinessResult result = orderBusiness.GetOrderLogList(saleid);
            if (result.Success)
            {
                // The as cast gives null rather than throwing if Data is not an
                // ObservableCollection of t_order_logDto.
                OrderLogList = result.Data as ObservableCollection<t_order_logDto>;
            }
              
        }
        private void OkCallback()
        {
            _OkcloseAction();
        }
    }
}
