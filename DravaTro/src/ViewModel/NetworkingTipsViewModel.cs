/*
 * Counts down from five and closes the dialog at zero. A one-second DispatcherTimer decrements
 * AutoCounter so the bound view updates each second. At zero the timer stops and the OK close
 * action runs. The cancel command stops the timer before closing, so no later tick can close the
 * dialog a second time.
 */
using log4net;
using System;

namespace DravaTro.ViewModel
{
    public class NetworkingTipsViewModel : BaseViewModel
    {
        private int Counter = 5;
        private System.Windows.Threading.DispatcherTimer _refreshTimer = new System.Windows.Threading.DispatcherTimer();

        public int AutoCounter
        {
            get
            {
                return Counter;
            }

            set
            {
                Counter = value;
                base.RaisePropertyChanged("AutoCounter");
            }
        }

        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    _refreshTimer.Stop();
                    this.BaseClose();
                });
            }
        }

        public NetworkingTipsViewModel()
        {
            _refreshTimer.Tick += new EventHandler(_refreshTimer_Tick);
            _refreshTimer.Interval = new TimeSpan(0, 0, 1);
            _refreshTimer.Start();
        }

        /// <summary>
        /// Runs on the dispatcher that created the timer, so setting AutoCounter here updates
        /// bindings directly.
        /// </summary>
        private void _refreshTimer_Tick(Object sender, EventArgs e)
        {
            AutoCounter--;
            if (AutoCounter == 0)
            {
                _refreshTimer.Stop();
                this._OkcloseAction(); //执行自动关闭
            }
        }

       
    }
}
