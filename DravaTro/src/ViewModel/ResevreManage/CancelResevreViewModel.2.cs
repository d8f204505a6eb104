/*
 * Keeps the reservation handed to the constructor for the view to bind, and exposes one command
 * that closes through the base class's OK path.
 */
using Models.DtoModels;
using System.Windows.Input;

namespace DravaTro.ViewModel.ResevreManage
{
    public class CancelResevreViewModel : BaseViewModel
    {
        private ResevreModelDto resvre;
        public ResevreModelDto ResevreModel
        {
            get { return resvre; }
            set { resvre = value; }
        }

        #region 操作事件
        public ICommand OkCommand{
            get
            {
                // Each read builds a fresh RelayCommand with no can-execute check, so the button
                // is always enabled.
                return new GalaSoft.MvvmLight.Command.RelayCommand(OkExecute);
            }
        }

        private void OkExecute()
        {
            BaseOKClose();
        }
        #endregion
        ComBusinessLayer.IWebApiBusiness.IApiResevreBusiness Min = new ComBusinessLayer.WebApiBusiness.ApiResevreBusiness();
        public CancelResevreViewModel(ResevreModelDto resevreModelDto)
        {
            // Set once here, before any binding reads it.
            ResevreModel = resevreModelDto;

        }
    }
}
