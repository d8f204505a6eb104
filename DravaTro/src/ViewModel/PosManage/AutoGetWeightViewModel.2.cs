/*
 * Runs a weighing dialog. The constructor puts the product's sell price into the shared
 * WeightData, zeroes its weight and total, initialises the scale and wires a BackgroundWorker.
 * RunWeightWorker starts that worker, which checks CommBusiness's global weight flags every 500 ms
 * while counting CountInfo down. The completion handler closes with OK once a weight of at least
 * 0.001 is seen, and closes plainly when the countdown runs out or cancellation is requested.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DeviceModels;
using Models.DtoModels;
using SeviceLayer;
using System.ComponentModel;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;

namespace DravaTro.ViewModel.PosManage
{
    //自动获取电子秤界面
    public class AutoGetWeightViewModel : BaseViewModel
    {
        #region 属性
        private DispatcherTimer IntervalTimer = new DispatcherTimer();

        /// <summary>
        /// 用于循环的秒数
        /// </summary>
        private int intervalSecondsCount = 10;

        /// <summary>
        /// 用于传递称重信息
        /// </summary>
        private WeightData weightData = new WeightData();

        /// <summary>
        /// 称重的产品
        /// </summary>
        private t_bi_productDto currWeightProduct = new t_bi_productDto();
        public WeightData CurrWeightData
        {
            get { return weightData; }
            set
            {
                weightData = value;
                this.RaisePropertyChanged();
            }
        }

        public t_bi_productDto CurrWeightProduct
        {
            get { return currWeightProduct; }
            set
            {
                currWeightProduct = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Backed by intervalSecondsCount. The worker decrements it once per 500 ms pass and stops
        /// at zero, so the default 10 gives about 5 seconds of polling. Nothing in this class
        /// resets it between runs, so a second run starts from whatever count is left.
        /// </summary>
        public int CountInfo
        {
            get { return intervalSecondsCount; }
            set
            {
                intervalSecondsCount = value;
                this.RaisePropertyChanged();
            }
        }

        private string countShowInfo = "";
        public string CountShowInfo
        {
            get { return countShowInfo; }
            set
            {
                countShowInfo = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(CancelCommandExecute);
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OkCommandExecute);
            }
        }
        private IProductBusiness productBusiness = new ProductBusiness();

        private IDigitalScaleBusiness digitalScaleBusiness = new DigitalScaleBusiness();

        public BackgroundWorker bwAsyn = new BackgroundWorker();

        #endregion

        #region 实例化
        /// <summary>
        /// Both arguments are stored by reference, so the price and the zeroed weight and total
        /// written below land in the caller's WeightData object.
        /// </summary>
        public AutoGetWeightViewModel(t_bi_productDto SelProduct, WeightData TmpWeightData)
        {
            //实例化数据
            CurrWeightData = TmpWeightData;
            CurrWeightProduct = SelProduct;
            //计算重量
            CurrWeightData.ProductsPrice = SelProduct.sellprice;
            CurrWeightData.ProductsTotal = decimal.Zero;
            CurrWeightData.ProductsWeight = decimal.Zero;

            // Both scale initialisation calls run once here, before RunWeightWorker can start
            // polling.
            digitalScaleBusiness.ComWeightInit();
            digitalScaleBusiness.DllWeightInit();
            CountInfo = 10;//默认的倒计时
            bwAsyn.WorkerSupportsCancellation = true;
            //工作线程
            bwAsyn.DoWork += new DoWorkEventHandler(bwAsyn_DoWork);
            bwAsyn.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwAsyn_RunWorkerCompleted);
        }
        #endregion

        /// <summary>
        /// Packs the product and CurrWeightData into a WeightResult, which DoWork reads as
        /// e.Argument.
        /// </summary>
        public void RunWeightWorker(t_bi_productDto SelProduct, WeightData TmpWeightData)
        {
            WeightResult TmpWeightResult = new WeightResult();
            TmpWeightResult.SendElecPara = SelProduct;
            TmpWeightResult.WeightRet = CurrWeightData;

            // A call made while a run is still in progress is ignored, not queued.
            if (!bwAsyn.IsBusy)
            {
                bwAsyn.RunWorkerAsync(TmpWeightResult);
            }
        }

        /// <summary>
        /// 线程结束时的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwAsyn_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancelled is true both when the countdown expires without a weight and when
            // cancellation was requested, so either case ends in a plain close.
            if (e.Cancelled)
            {
                //不满足重量处理方式
                BaseClose();
                return;
            }
            else
            {
                // Reached only when DoWork returned normally after seeing a weight.
                BaseOKClose();
            }
        }

        /// <summary>
        /// 后台读取天平服务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwAsyn_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;

            // This is a do-while, so at least one pass runs even if CountInfo is already zero or
            // below.
            do
            {
                if (bw.CancellationPending)
                {
                    //不满足重量处理方式
                    e.Cancel = true;
                    return;
                }
                t_bi_productDto TmpProductInfoGetV = ((WeightResult)(e.Argument)).SendElecPara;
                // Shows the count before it is decremented, so with the default 10 the text runs
                // from 10 down to 1.
                CountShowInfo = "请放置商品;需要" + CountInfo;
                CountInfo--;
                // After the half-second wait, the loop checks the global success flag and a weight
                // of at least 0.001. For example, a reading of 0.0005 keeps the countdown going,
                // while 0.250 is logged with three decimals and ends the loop.
                System.Threading.Thread.Sleep(500);

                //直到获取到重量数据为止。
                if (CommBusiness.GlobalWeightSuccess == true && (CommBusiness.GlobalCurrWeight >= 0.001m))
                {
                    Log4NetService.NotesToFile("获取到的重量数值：" + CommBusiness.GlobalCurrWeight.ToString("F3"));
                    // Returning without setting e.Cancel is what sends the completed handler down
                    // the OK path. Falling out of the loop instead sets Cancel.
                    return;
                }
            } while (CountInfo > 0);
            //否则倒计时结束仍无回应，直接退出线程操作
            e.Cancel = true;
        }


        /// <summary>
        /// 取消按键命令
        /// </summary>
        private void CancelCommandExecute()
        {
            BaseClose();
        }

        /// <summary>
        /// 确定按键命令操作
        /// </summary>
        private void OkCommandExecute()
        {
            BaseOKClose();
        }
    }
}
