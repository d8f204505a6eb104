/*
 * Backs a reservation-cancel view: the constructor stores the given reservation DTO and exposes it
 * through ResevreModel, and OkCommand routes the OK action to BaseOKClose from the base view
 * model.
 */
using System.Windows.Controls;
using System.Windows.Input;
using ComBusinessLayer.BaseBusiness;
using System.Windows;
using SeviceLayer;
using Models.DtoModels;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using StyleCommon.CommControls.CMessageBox;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using SeviceLayer.ApiHelpers;
using AutoMapper;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.ViewModelHelper;
using DravaTro.View.ReserveManage;
using Models.PrintModels;


namespace DravaTro.ViewModel.ResevreManage
{
    public class CancelResevreViewModel : BaseViewModel
    {
        /// <summary>
        /// Each view-model instance creates its own ApiResevreBusiness here, at field
        /// initialisation, instead of receiving one.
        /// </summary>
        IApiResevreBusiness resevreInterface = new ApiResevreBusiness();

        private ResevreModelDto resevreModel;

        public ResevreModelDto ResevreModel
        {
            get { return resevreModel; }
            set { resevreModel = value; }
        }

        public ICommand OkCommand
        {
            // Each read of this property builds a new RelayCommand wrapping OkCommandExc.
            get { return new RelayCommand(OkCommandExc); }
        }

        private void OkCommandExc()
        {
            BaseOKClose();
        }

        /// <summary>
        /// The DTO is stored as given, with no null check or copy.
        /// </summary>
        public CancelResevreViewModel(ResevreModelDto resevreModelDto)
        {
            ResevreModel = resevreModelDto;
        }

    }
}
