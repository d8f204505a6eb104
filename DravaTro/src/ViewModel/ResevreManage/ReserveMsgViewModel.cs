/*
 * Holds a list of reservation DTOs passed to the constructor and exposes a command that invokes
 * the inherited _OkcloseAction delegate.
 */
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using System.Collections.Generic;
using System.Windows.Input;

namespace DravaTro.ViewModel.ResevreManage
{
    public class ReserveMsgViewModel : BaseViewModel
    {
        private List<ResevreModelDto> resevreModelList;
        public List<ResevreModelDto> ResevreModelList
        {
            get { return resevreModelList; }
            set {
                resevreModelList = value;
                // Notifies only when the whole list is replaced; adding or removing items in the
                // existing List does not update bound views.
                RaisePropertyChanged(() => ResevreModelList);
            }
        }

        public ICommand OkCommand
        {
            get { return new RelayCommand(OkCommandClick); }
        }

        public ReserveMsgViewModel(List<ResevreModelDto> resevreModellist)
        {
            ResevreModelList = resevreModellist;
        }

        private void OkCommandClick()
        {
            _OkcloseAction();
        }

    }
}
