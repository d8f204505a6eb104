/*
 * Shows a live scale reading and prices the item, with tare, zero and a confirm that needs a
 * stable weight. The constructor resets the instance and CommBusiness weight values, picks the unit
 * price, initialises the scale and starts a BackgroundWorker at once. Bw_DoWork polls in a loop
 * and treats two equal consecutive readings as stable. On each pass it writes the weight, the line
 * total and the bill total into bound properties. OkWeightWork and CancelWeightWork end the loop
 * through two shared flags, and OkWeightWork reads the worker's last reading.
 */
using System;
using System.Linq;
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
    /// <summary>
    /// 称重的界面
    /// </summary>
    public class HandGetWeightViewModel : BaseViewModel
    {
        IProductBusiness productBs = new ProductBusiness();
        IDigitalScaleBusiness _weightInstance = new DigitalScaleBusiness();
        public BackgroundWorker bwAsyn = new BackgroundWorker();

        private WeightData _curWeightData = new WeightData();//当前的称重信息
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
                RaisePropertyChanged(() => this.CurrWeightData.ProductsTotal);
            }
        }
        private t_bi_productDto _curWeightProduct = new t_bi_productDto();//当前称重的菜品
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
        private string _curWeightProductName = "";//当前称重的菜品名称
        public string CurrWeightProductName
        {
            get
            {
                return _curWeightProductName;
            }
            set
            {
                _curWeightProductName = value;
                RaisePropertyChanged(() => this.CurrWeightProductName);
            }
        }

        /// <summary>
        /// Checked by the worker after each pass; CancelWeightWork and OkWeightWork always set both
        /// together.
        /// </summary>
        private bool _IsForceExit = false;
        private bool _IsForceOK = false;
        /// <summary>
        /// Previous reading, kept per instance; set to 10000 in the constructor so
        /// a first reading is not taken as stable unless it is exactly 10000.
        /// </summary>
        private decimal lastNetWeight;
        /// <summary>
        /// Bill amount passed in plus the current line total, recomputed on every pass.
        /// </summary>
        public decimal bindTotalAmt
        {
            get { return _bindTotalAmt; }

            set
            {
                _bindTotalAmt = value; RaisePropertyChanged(() => this.bindTotalAmt);
            }
        }
        private decimal _bindTotalAmt;

        decimal Amt = 0;
        public string CurrWeightUnit
        {
            get { return _CurrWeightUnit; }
            set
            {
                _CurrWeightUnit = value; RaisePropertyChanged(() => this.CurrWeightUnit);
            }
        }
        private string _CurrWeightUnit = "";

        public HandGetWeightViewModel(t_bi_productDto SelProduct, Models.DeviceModels.WeightData TmpWeightData, decimal billamt, t_sale_detail_tmpDto TmpSelDetailMode) : base()
        {

            // The unit label comes from the scale settings in CommBusiness, not from the product.
            CurrWeightUnit = CommBusiness.digitalScaleParam.WeightUnit;//单位
            lastNetWeight = 10000;
            curNetWeight = 0;
            // Clears the shared stable weights so this dialog starts without one from an earlier
            // session.
            CommBusiness.GlobalLastStableWeight = 0;
            CommBusiness.GlobalCurrStableWeight = 0;
            Amt = billamt;
            CurrWeightData = TmpWeightData;
            CurrWeightProduct = SelProduct;
            CurrWeightData.ProductsWeight = 0;//初始是0
            // When a sale detail is passed, its rrprice and discount are used; otherwise the
            // product's sell price is used, and ProductsSellPrice always keeps the product's own
            // price.
            if (TmpSelDetailMode != null)
            {
                CurrWeightData.ProductsPrice = TmpSelDetailMode.rrprice;
                CurrWeightData.discount = TmpSelDetailMode.discount;

            }
            else
            {
                CurrWeightData.ProductsPrice = SelProduct.sellprice;
            }

            CurrWeightData.ProductsSellPrice = SelProduct.sellprice; //原始价格
            _orgiUnitPrice = CurrWeightData.ProductsPrice;
            CurrWeightProductName = SelProduct.name;
            CurrWeightData.ProductsTotal = 0;
            _orgiproductid = SelProduct.productid;
            _weightInstance.ComWeightInit();
            _weightInstance.DllWeightInit();
            bwAsyn.WorkerSupportsCancellation = true;
            bwAsyn.DoWork += Bw_DoWork;
            bwAsyn.RunWorkerCompleted += Bw_RunWorkerCompleted;
            // Polling begins as soon as the view model is constructed; the completion handler
            // logs an error that ends it.
            WeightResult LstResult = new WeightResult { SendElecPara = SelProduct, WeightRet = CurrWeightData };
            if (!bwAsyn.IsBusy)
            {
                bwAsyn.RunWorkerAsync(LstResult);
            }

        }

        /// <summary>
        /// 去皮
        /// </summary>
        private void DecTareFunic()
        {
            // Forwards to the scale business; the polling loop is neither paused nor reset.
            _weightInstance.ElecDecTare();
        }
        /// <summary>
        /// 归零
        /// </summary>
        private void ZeroFunic()
        {
            _weightInstance.ElecZero();
        }
        /// <summary>
        /// 改价
        /// </summary>
        private void ModiPriceFunic()
        {
            // As the POS's price action: the price dialog starts at the unit price, and its price
            // replaces it with the discount reset; the worker's next pass reprices the total.
            var view = new DravaTro.View.PosManage.PosEditPriceView(new t_sale_detail_tmpDto { productid = CurrWeightProduct.productid, productname = CurrWeightProductName, sellprice = CurrWeightData.ProductsPrice });
            if (view.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            CurrWeightData.ProductsPrice = ((PosEditPriceViewModel)view.DataContext).Price;
            CurrWeightData.discount = 100;
        }
        private RelayCommand _cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (this._cancelCommand == null)
                {
                    this._cancelCommand = new RelayCommand(() => this.CancelWeightWork());
                }
                return this._cancelCommand;
            }
        }

        private RelayCommand _okCommand;
        public ICommand OkCommand
        {
            get
            {
                if (this._okCommand == null)
                {
                    this._okCommand = new RelayCommand(() => this.OkWeightWork());
                }
                return this._okCommand;
            }
        }

        private RelayCommand _decTareCommand;
        public ICommand DecTareCommand
        {
            get
            {
                if (this._decTareCommand == null)
                {
                    this._decTareCommand = new RelayCommand(() => this.DecTareFunic());
                }
                return this._decTareCommand;
            }
        }

        private RelayCommand _zeroCommand;
        public ICommand ZeroCommand
        {
            get
            {
                if (this._zeroCommand == null)
                {
                    this._zeroCommand = new RelayCommand(() => this.ZeroFunic());
                }
                return this._zeroCommand;
            }
        }

        private RelayCommand _modiPriceCommand;
        public ICommand ModiPriceCommand
        {
            get
            {
                if (this._modiPriceCommand == null)
                {
                    this._modiPriceCommand = new RelayCommand(() => this.ModiPriceFunic());
                }
                return this._modiPriceCommand;
            }
        }

        /// <summary>
        /// Each pass reads one weight, compares it with lastNetWeight, updates the bound values and
        /// sleeps, until a force flag or a cancellation request ends the loop.
        /// </summary>
        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker LWorker = sender as BackgroundWorker;
            while (true)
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
                    bool passStable = false;
                    decimal passWeight = 0;
                    if (CommBusiness.digitalScaleParam.ElecInitDLL == "1")
                    {
                        passWeight = _weightInstance.ElecGetWeightDll().ProductsWeight;
                    }
                    else
                    {
                        passWeight = _weightInstance.getGlobalCurrWeight();
                    }
                    // Readings 0.250 then 0.250 make the second pass stable and store 0.250 as
                    // both current and last stable weight; a stable zero never replaces the last
                    // stable weight.
                    if (passWeight == lastNetWeight)
                    {
                        //不允许为0
                        passStable = true;
                        CommBusiness.GlobalCurrStableWeight = passWeight;
                        if (CommBusiness.GlobalCurrStableWeight > 0)
                        {
                            CommBusiness.GlobalLastStableWeight = CommBusiness.GlobalCurrStableWeight;
                        }

                    }
                    else
                    {
                        // A changed reading becomes the new comparison value and clears the
                        // current stable weight, so the next pass must repeat it to be stable.
                        lastNetWeight = passWeight;
                        CommBusiness.GlobalCurrStableWeight = 0;
                    }
                    lock (_weightLock)
                    {
                        curNetWeight = passWeight;
                        isStableWeight = passStable;
                    }



                    CurrWeightData.ProductsWeight = curNetWeight;
                    // After either branch lastNetWeight equals this pass's reading, so the stable
                    // weight shown and the total priced follow the reading even before it is
                    // stable.
                    CurrWeightData.ProductsStableWeight = lastNetWeight;


                    // Re-read on every pass, so a price written into CurrWeightData takes effect
                    // on the next pass.
                    _orgiUnitPrice = CurrWeightData.ProductsPrice; //原始价格
                    // Math.Round uses banker's rounding by default: 38.00 × 0.256 = 9.728 gives
                    // 9.73, while an exact 9.725 would give 9.72.
                    CurrWeightData.ProductsTotal = Math.Round((_orgiUnitPrice) * lastNetWeight, 2);


                    bindTotalAmt = Amt + CurrWeightData.ProductsTotal;


                    // Leaves the loop when OK was forced, or when exit was forced and the reading
                    // is stable and above zero.
                    if (((_IsForceExit == true) && (isStableWeight == true) && (curNetWeight > 0)) || (_IsForceOK == true))
                    {
                        break;
                    }
                    else
                    {
                        // The interval depends on the read path: 500 ms for DLL scales whose
                        // ElecName contains the given text, 300 ms for other DLL scales and 200 ms
                        // otherwise.
                        if (CommBusiness.digitalScaleParam.ElecInitDLL == "1")
                        {
                            if (CommBusiness.digitalScaleParam.ElecName.Contains("司瑞"))
                            {
                                System.Threading.Thread.Sleep(500);
                            }
                            else
                            {
                                System.Threading.Thread.Sleep(300);
                            }
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(200);
                        }
                    }
                }
            }

        }
        private void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Log4NetService.NotesToFile("称重线程异常结束:" + e.Error.ToString());
            }
        }
        private void CancelWeightWork()
        {
            // Both flags are set before CancelAsync so the loop stops at its next check; any
            // exception from CancelAsync is swallowed so the dialog still closes.
            _IsForceExit = true;
            _IsForceOK = true;
            if (bwAsyn.IsBusy)
            {
                try
                {
                    bwAsyn.CancelAsync();
                    Log4NetService.NotesToFile("线程退出,返回4.....关闭时候线程结束");
                }
                catch
                {

                }
            }
            BaseClose();
        }
        private void OkWeightWork()
        {
            bool okStable;
            decimal okWeight;
            lock (_weightLock)
            {
                okStable = isStableWeight;
                okWeight = curNetWeight;
            }
            // Logs the reading the worker last wrote, marked as stable or not.
            if (okStable)
            {
                Log4NetService.NotesToFile("响应OK,返回4.....稳定重量为:" + okWeight.ToString("f3"));
            }
            else
            {
                Log4NetService.NotesToFile("响应OK,返回4.....重量为:" + okWeight.ToString("f3"));
            }
            // Closes only on a stable weight above zero; otherwise the click is just logged and
            // the dialog stays open while polling continues.
            if (okStable && (okWeight > 0))
            {
                _IsForceExit = true;
                _IsForceOK = true;
                BaseOKClose();

            }
        }

        #region   变量
        /// <summary>
        /// _orgiUnitPrice and curNetWeight belong to each instance; the worker writes curNetWeight
        /// and isStableWeight under _weightLock, and OkWeightWork reads them under it.
        /// </summary>
        decimal _orgiUnitPrice = 0;
        string _orgiproductid = String.Empty;
        bool isStableWeight = false;
        private readonly object _weightLock = new object();

        private decimal curNetWeight = 0;
        #endregion
    }
}
