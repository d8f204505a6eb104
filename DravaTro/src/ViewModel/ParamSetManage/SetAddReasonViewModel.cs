/*
 * Holds one reason record for an add or modify dialog. The constructor picks the window title from
 * the option value and stores the record it was given. The OK command closes through
 * _OkcloseAction without checking or saving anything here.
 */
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using Models;
using Models.DtoModels;
using ComBusinessLayer;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.ParamSetManage
{
    public class SetAddReasonViewModel:BaseViewModel
    {
        private t_bi_reason_infoDto reasoninfo;
        /// <summary>
        /// 原因信息
        /// </summary>
        public t_bi_reason_infoDto Reasoninfo
        {
            get
            {
                return reasoninfo;
            }
            set
            {
                reasoninfo = value;
                this.RaisePropertyChanged(() => Reasoninfo);
            }
        }
        /// <summary>
        /// 确定按钮
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OkCommandProcess);
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public SetAddReasonViewModel(int option,t_bi_reason_infoDto reasoninfo)
        {
            // Only 0 gives the ADD title; any other value, not just 1, is treated as modify, so
            // option 2 also shows MODIFY.
            if (option == 0)//0为新增，1为修改
            {

                WinTitle = "ADD";
            }
            else
            {
                WinTitle = "MODIFY";
            }
            // The record is assigned through the property setter, which raises a change
            // notification; a null reasoninfo is accepted without a check.
            Reasoninfo = reasoninfo;
        }

        /// <summary>
        /// 确定按钮命令方法
        /// </summary>
        private void OkCommandProcess()
        {
            // No validation runs before _OkcloseAction; the edited record stays available through
            // Reasoninfo.
            this._OkcloseAction();
        }
    }
}
