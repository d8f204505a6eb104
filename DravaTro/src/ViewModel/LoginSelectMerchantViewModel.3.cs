/*
 * Holds the merchant records passed in for a login selection window. The constructor sets the
 * title, wraps the records in a bindable collection and builds each record's display label. Both
 * properties raise change notifications so bound controls follow the list and the chosen record.
 */
using Models.DtoModels;
using Models.Request;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media.Animation;
using DravaTro.ComUtils;
using DravaTro.ComUtils.ComHelp;
using DravaTro.Commands;
using DravaTro.Enum;
using DravaTro.Enum.WebSocketCommand;
using DravaTro.LocalData;
using DravaTro.Log;
using DravaTro.Model;
using DravaTro.Service;
using DravaTro.ViewModelHelper;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using StyleCommon.ConfigHelp;
using DravaTro.Views;
using log4net;

namespace DravaTro.ViewModel
{
    public  class LoginSelectMerchantViewModel : BaseViewModel
    {
        private ObservableCollection<MerchantDto> _merchantList;
        private MerchantDto _selectMerchant;

        /// <summary>
        /// 分店数据集合
        /// </summary>
        public ObservableCollection<MerchantDto> MerchantList
        {
            get
            {                
                return _merchantList;
            }
            set
            {
                _merchantList = value;
                // Notifying after assignment lets bound controls pick up a replaced collection.
                RaisePropertyChanged(() => MerchantList);
            }
        }

        /// <summary>
        /// 选中分店对象
        /// </summary>
        public MerchantDto SelectMerchant
        {
            get
            {
                return _selectMerchant;
            }
            set
            {
                _selectMerchant = value;
                // Stays null until the view or other code assigns a record.
                RaisePropertyChanged(() => SelectMerchant);
            }
        }

        public LoginSelectMerchantViewModel(List<MerchantDto> merchantDtos)
        {
            WinTitle = "选择登录账户";
            MerchantList = merchantDtos.ToObservableCollection();         
            //显示账户名

            foreach (MerchantDto item in MerchantList)
            {
                // For example, account A1, name Li and username li01 give "A1 登录账号:Li [li01]". A
                // null part becomes empty in the concatenation.
                item.displayname = item.account + " 登录账号:" + item.name + " [" + item.username + "]";

            }
        }
    } 
}
