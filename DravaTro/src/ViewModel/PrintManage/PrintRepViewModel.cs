/*
 * Backs a print dialog with only two actions: cancel closes it through BaseClose and confirm
 * closes it through BaseOKClose, so the caller can tell the two outcomes apart; no printing is
 * done in this class.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models;
using Newtonsoft.Json;
using System.Printing;
using System.Windows.Input;

namespace DravaTro.ViewModel.PrintManage
{
    public class PrintRepViewModel:BaseViewModel
    {
        private IProductBusiness productBusiness = new ProductBusiness();

        private IApiPrintBusiness apiPrintBusiness = new ApiPrintBusiness();

        public PrintRepViewModel()
        {
        }

        #region 绑定

        /// <summary>
        /// A new RelayCommand is returned on every read, and neither command has a CanExecute
        /// condition, so both are always enabled.
        /// </summary>
        public ICommand CancelCommand { get { return new RelayCommand(CancelCommandExcute); } }

        public ICommand OkCommand { get { return new RelayCommand(OkCommandExcute); } }

        #endregion

        /// <summary>
        /// 取消
        /// </summary>
        private void CancelCommandExcute()
        {
            BaseClose();
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void OkCommandExcute()
        {
            BaseOKClose();
        }
    }
}
