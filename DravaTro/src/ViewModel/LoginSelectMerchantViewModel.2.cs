/*
 * Holds the merchants that one login account belongs to, plus the merchant the user picks, for a
 * selection view to bind to. The constructor sets the localized window title, exposes the given
 * list as an observable collection and fills each entry's display name. Both property setters
 * raise change notifications so that bound controls refresh.
 */
using DravaTro.ViewModelHelper;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.DtoModels;
using Models.LogModels;
using Models.LogModelsEnum;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DravaTro.ViewModel
{
    public class LoginSelectMerchantViewModel : BaseViewModel
    {
        public LoginSelectMerchantViewModel(List<MerchantDto> merchantDtos) : base()
        {
            WinTitle = Local.Choose_MerchantTitle.ToString();
            MerchantList = merchantDtos.ToObservableCollection();
            foreach (var item in MerchantList)
            {
                // Built from localized pieces: account, opening parenthesis text, name, separator
                // text, username, closing parenthesis text. For example, account A1, name Shop and
                // user bob become A1, open, Shop, separator, bob, close.
                item.displayname = item.account + Local.Login_OpenParentheses.ToString() + item.name + Local.Parentheses__.ToString() + item.username + Local.Login_CloseParentheses.ToString();
            }
        }





        private ObservableCollection<MerchantDto> _MerchantList;
        public ObservableCollection<MerchantDto> MerchantList
        {
            get
            {
                return _MerchantList;
            }
            set
            {
                _MerchantList = value;
                RaisePropertyChanged(() => MerchantList);
            }
        }

        private MerchantDto _SelectMerchant;
        public MerchantDto SelectMerchant
        {
            get
            {
                return _SelectMerchant;
            }
            set
            {
                _SelectMerchant = value;
                // Stays null until a binding or caller assigns a merchant. Each assignment raises
                // the notification, even when the same merchant is set again.
                RaisePropertyChanged(() => SelectMerchant);
            }
        }

    }
}
