/*
 * Backs a dialog with only two actions: OkCommand closes it through BaseOKClose and CancelCommand
 * through BaseClose.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.WebApiBusiness.WebApiHelper;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.DeviceModels;
using Models.DtoModels;
using Models.PrintModels;
using Newtonsoft.Json;
using SeviceLayer;
using System.Drawing.Printing;
using System.Windows.Input;
using System.Windows.Threading;

namespace DravaTro.ViewModel.PrintManage
{
    public class PrintRepViewModel : BaseViewModel
    {
        /// <summary>
        /// Each read of the property builds a new RelayCommand around the handler.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(CancelCommandExecute);
            }
        }
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OkCommandExecute);
            }
        }

        /// <summary>
        /// Both business objects are created with every instance of the view model.
        /// </summary>
        private IProductBusiness productBusiness = new ProductBusiness();

        private IApiPrintBusiness PrintWebApiBus = new ApiPrintBusiness();

        /// <summary>
        /// The constructor does no loading, so the dialog opens without fetching any data.
        /// </summary>
        public PrintRepViewModel()
        {
        }
        #region 按键命令

        private void CancelCommandExecute()
        {
            BaseClose();
        }
        private void OkCommandExecute()
        {
            BaseOKClose();
        }
        #endregion
    }
}
