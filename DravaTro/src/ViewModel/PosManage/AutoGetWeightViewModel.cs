/*
 * Waits a limited number of half-second passes for a weight from the scale, then closes the dialog
 * with an OK or a cancel result. The constructor sets the shared WeightData to the product's sell
 * price with zero weight and total, and initialises the scale. It also wires a BackgroundWorker,
 * which only starts when RunWeightWorker is called. Bw_DoWork polls scale state held in
 * CommBusiness, and Bw_RunWorkerCompleted turns the outcome into BaseOKClose or BaseClose.
 */
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows;
using Models.DeviceModels;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.PrintModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.PosManage
{
    public class AutoGetWeightViewModel : BaseViewModel
    {
        private IProductBusiness _productBs = new ProductBusiness(); 
        IDigitalScaleBusiness _weightInstance = new DigitalScaleBusiness();
        public BackgroundWorker bwAsyn = new BackgroundWorker();

        DispatcherTimer dTimer = new DispatcherTimer();

        /// <summary>
        /// Remaining polling passes; each pass sleeps 500 ms and lowers it by one, so from 10 the
        /// loop waits roughly five seconds at most.
        /// </summary>
        private int _CountInfo = 10;

        public int CountInfo
        {
            get
            {
                return _CountInfo;
            }
            set
            {
                _CountInfo = value;
                RaisePropertyChanged(() => this.CountInfo);
            }
        }
        private string _CountShowInfo = "";

        public string CountShowInfo
        {
            get
            {
                return _CountShowInfo;
            }
            set
            {
                _CountShowInfo = value;
                RaisePropertyChanged(() => this.CountShowInfo);
            }
        }
        //当前的称重信息
        private WeightData _curWeightData = new WeightData();
        public WeightData CurrWeightData
        {
            get
            {
                return _curWeightData;
            }
            set
            {
                _curWeightData = value;
                RaisePropertyChanged(() => this.CurrWeightData);
            }
        }
        private t_bi_productDto _curWeightProduct = new t_bi_productDto();
        public t_bi_productDto CurrWeightProduct
        {
            get
            {
                return _curWeightProduct;
            }
            set
            {
                _curWeightProduct = value;
                RaisePropertyChanged(() => this.CurrWeightProduct);
            }
        }

        /// <summary>
        /// Each read builds a new RelayCommand; both commands close the dialog straight away,
        /// whatever the worker is doing.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(() => this.CancelWeightWork());
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(() => this.OkWeightWork());
            }
        }

        /// <summary>
        /// The scale is initialised through both ComWeightInit and DllWeightInit before any polling
        /// can run.
        /// </summary>
        public AutoGetWeightViewModel(t_bi_productDto SelProduct, Models.DeviceModels.WeightData TmpWeightData)
        {
            CurrWeightData = TmpWeightData;
            CurrWeightProduct = SelProduct;
            CurrWeightData.ProductsPrice = SelProduct.sellprice;
            CurrWeightData.ProductsTotal = 0;
            CurrWeightData.ProductsWeight=0;
           
            _weightInstance.ComWeightInit();
            _weightInstance.DllWeightInit();
            CountInfo = 10;
            bwAsyn.WorkerSupportsCancellation = true;
            bwAsyn.DoWork += Bw_DoWork;
            bwAsyn.RunWorkerCompleted += Bw_RunWorkerCompleted;
        }

        public void RunWeightWorker(Models.DtoModels.t_bi_productDto SelProduct, Models.DeviceModels.WeightData TmpWeightData)
        {
            // Starts the worker only when it is idle, so a second call while polling is ignored.
            WeightResult LstResult = new WeightResult { SendElecPara = SelProduct, WeightRet = CurrWeightData };
            if (!bwAsyn.IsBusy)
            {
                bwAsyn.RunWorkerAsync(LstResult);
            }
        }

        /// <summary>
        /// Cancelled is true both after a cancel request and after the timeout, since Bw_DoWork
        /// sets e.Cancel in both; only the early return with a weight gives the OK close.
        /// </summary>
        private void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                BaseClose();
                return;
            }
            else
            {
                BaseOKClose();
            }
        }

        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker LWorker = sender as BackgroundWorker;
            do
            {
                if (LWorker.CancellationPending == true)
                {
                    e.Cancel = true;
                    break;
                }
                else
                {
                    WeightResult LstResult = e.Argument as WeightResult;
                    t_bi_productDto pdtPara = LstResult.SendElecPara;

                    // CountInfo-- shows the current count and then lowers it, so the first pass
                    // shows 10 and leaves 9.
                    CountShowInfo = "自动称重读数(10秒未读取到称重或小于0.001kg,则不计重量按计数称重售卖),剩余:" + CountInfo--;
                    
                    System.Threading.Thread.Sleep(500);
                    // This class only reads these CommBusiness values and never writes them; a
                    // reading counts once the flag is set and the weight is at least 0.001.
                    // Returning leaves e.Cancel false.
                    if (CommBusiness.GlobalWeightSuccess == true && CommBusiness.GlobalCurrWeight >= (decimal)(0.001))
                    {
                        Log4NetService.NotesToFile("自动称重重量:" + CommBusiness.GlobalCurrWeight.ToString("f3"));
                        return;
                    }
                }

            } while (CountInfo > 0);
            // Running out of passes without a usable weight is reported as a cancellation.
            e.Cancel = true;
        }

        private void CancelWeightWork()
        {
            BaseClose();
        }

        private void OkWeightWork()
        {
            BaseOKClose();
        }
    }
}
