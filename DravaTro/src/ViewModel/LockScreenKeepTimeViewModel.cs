/*
 * Counts Locktime down by one each second on a dispatcher timer. At zero it stops the timer and
 * calls _closeAction, while the OK command stops the timer early and calls _OkcloseAction instead.
 */
using DravaTro.View.Common;
using DravaTro.View.Login;
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows;
using System.Windows.Input;
using DravaTro.ViewModelHelper;
using DravaTro.ViewModelHelper.Service;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using System.Windows.Threading;
using System.Windows.Forms;
using Models.ComModel;
using Models.ResultModels;
using StyleCommon.CommControls.CMessageBox;
using System.Windows.Controls;
using ComBusinessLayer.PrintBusiness;
using StyleCommon.CommControls.TipMsgWindow;

namespace DravaTro.ViewModel
{
    public class LockScreenKeepTimeViewModel : BaseViewModel
    {
       
        private int locktime;

        private DispatcherTimer timer;

        public int Locktime
        {
            get { return locktime; }
            set { locktime = value; RaisePropertyChanged("Locktime"); }
        }

       

        public ICommand OkCommand => new RelayCommand(OkCommandFuc);

        /// <summary>
        /// Example: locktime 3 shows 2, 1, 0 and closes on the third tick, about three seconds
        /// later. A locktime of 0 still waits one tick, reaching -1.
        /// </summary>
        public LockScreenKeepTimeViewModel(int locktime)
        {
            timer = new DispatcherTimer();
            timer.Tick += new EventHandler(timeTick);
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Start();
            this.Locktime = locktime;
        }


        void timeTick(object sender, EventArgs e)
        {
            
            Locktime = Locktime - 1;
            if (Locktime <= 0)
            {
                timer.Stop();
                _closeAction();
            }
        }

        /// <summary>
        /// Stopping the timer first keeps a later tick from also calling _closeAction.
        /// </summary>
        private void OkCommandFuc()
        {
            timer.Stop();
            _OkcloseAction();
        }
      
    }
}
