/*
 * Holds one reservation DTO passed to the constructor and exposes a command that calls the
 * inherited BaseOKClose; nothing here changes the DTO after construction.
 */
using DravaTro.CvtServer;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using log4net;
using Models.DtoModels;
using Models.HttpModels;
using Models.Macro;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.ResevreManage
{
    public class CancelResevreViewModel : BaseViewModel
    {
        private ComBusinessLayer.IWebApiBusiness.IApiResevreBusiness resevreBus = new ComBusinessLayer.WebApiBusiness.ApiResevreBusiness();
        private ResevreModelDto resevreModel;
        public ResevreModelDto ResevreModel
        {
            get { return resevreModel; }
            // No change notification is raised, so a bound view only sees the value present when
            // it first reads it, which the constructor sets.
            set {
                resevreModel = value;
            }
        }

        public ICommand OkCommand
        {
            // Each read returns a new RelayCommand wrapping OkClick.
            get { return new RelayCommand(OkClick); }
        }

        private void OkClick()
        {
            BaseOKClose();
        }

        public CancelResevreViewModel(ResevreModelDto resevreModelDto)
        {
            ResevreModel = resevreModelDto;
        }

    }
}
