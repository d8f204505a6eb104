/*
 * Backs the extra-actions menu. A button's parameter string is parsed into the public Type field,
 * the matching menu code is checked against the user's rights and, if allowed, the dialog closes
 * with an OK result, leaving Type for the caller to read.
 */
using DravaTro.ViewModelHelper;
using Models;
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows.Input;
using System.Windows;

namespace DravaTro.ViewModel.PosManage
{
    public class PosOperateMoreViewModel : BaseViewModel
    {
        public int Type = 0;
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelClick); }
        }
        public ICommand MenuCommand
        {
            get { return new RelayCommand<string>(MenuClick); }
        }

        public PosOperateMoreViewModel()
        {
        }

        void MenuClick(string content)
        {
            // TryParse sets Type to 0 when content is not a number, so such clicks and 0 are both
            // ignored.
            int.TryParse(content, out Type);
            if (Type == 0)
            {
                return;
            }
            string menuCode = "";
            switch (Type)
            {
                case 1:
                    menuCode = "F_Hungup";   //挂单
                    break;
                case 3:
                    menuCode = "F_msg";   //消息
                    break;
                case 4:
                    menuCode = "F_flooring_lock"; //锁屏
                    break;
                case 2:
                    menuCode = "F_DiscountRecord"; //沽清记录
                    break;
                case 5:
                    menuCode = "F_modify_mushroom"; //改蘑菇
                    break;
                // Type 6 and any unlisted number get no menu code, so they close with OK without a
                // rights check.
                case 6:
                    break;
            }
            if (!string.IsNullOrWhiteSpace(menuCode))
            {
                // A false result from CheckMenuAuth keeps the dialog open.
                if (!UserAuthManageHelper.CheckMenuAuth(menuCode, OwnerWindow))
                {
                    return;
                }
            }
            base.BaseOKClose();
        }


        void CancelClick()
        {
            base.BaseClose();
        }
    }
}
