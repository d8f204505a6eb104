/*
 * Holds the merchant accounts offered at sign-in in a bindable collection, gives each one a
 * display label, and keeps the user's pick in SelectMerchant for the login to read.
 */
using DravaTro.ViewModelHelper;
using Models.DtoModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DravaTro.ViewModel
{
    public class LoginSelectMerchantViewModel : BaseViewModel
    {
        private ObservableCollection<MerchantDto> merchantList;

        public ObservableCollection<MerchantDto> MerchantList
        {
            get { return merchantList; }
            set
            {
                merchantList = value;
                RaisePropertyChanged(() => MerchantList);
            }
        }

        private MerchantDto selectMerchant;
        /// <summary>
        /// Stays null until something sets it, because the constructor never picks a default
        /// merchant.
        /// </summary>
        public MerchantDto SelectMerchant
        {
            get { return selectMerchant; }
            set
            {
                selectMerchant = value;
                RaisePropertyChanged(() => SelectMerchant);
            }
        }

        //============================ constructor ===========================
        public LoginSelectMerchantViewModel(List<MerchantDto> merchantDtos)
        {
            WinTitle = DravaTro.Language.Strings.MerchantList;

            MerchantList = merchantDtos.ToObservableCollection();

            foreach (var cMerchant in MerchantList)
            {
                // For example, account "A01", name "Shop" and username "amy" give "A01(Shop;amy)".
                // A null field adds nothing to the label.
                cMerchant.displayname = cMerchant.account + "(" + cMerchant.name + ";" + cMerchant.username + ")";

            }
        }
    }
}
