/*
 * Backs a dialog that reads a scale until the same weight arrives twice in a row, then lets the
 * user accept it. The constructor sets the unit price, starts the scale, and launches a
 * BackgroundWorker loop. On each pass the loop polls the scale, updates the weight data, and
 * recalculates the line total and the bill total. The loop and OkCommandExecute share the last
 * reading and its stable flag through syncRoot. Cancel or a confirmed stable weight sets the flags
 * that end the loop and close the dialog.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.WebApiBusiness.WebApiHelper;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.DeviceModels;
using Models.DtoModels;
using Models.PrintModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;

namespace DravaTro.ViewModel.PosManage
{
    /// <summary>
    /// 手动获取电子秤重量的界面
    /// </summary>
    public class HandGetWeightViewModel : BaseViewModel
    {
        #region 属性
        /// <summary>
        /// 用于传递称重信息
        /// </summary>
        private WeightData weightData = new WeightData();

        /// <summary>
        /// 称重的产品
        /// </summary>
        private t_bi_productDto currWeightProduct = new t_bi_productDto();

        /// <summary>
        /// 称重产品的名称
        /// </summary>
        private string currWeightProductName = "";

        /// <summary>
        /// 单据原有金额
        /// </summary>
        private decimal BillAmt;

        /// <summary>
        /// 单据金额加称重金额
        /// </summary>
        private decimal totalAmt;

        /// <summary>
        /// 称重产品的编号
        /// </summary>
        private string ProductID = "";

        /// <summary>
        /// Setting a new WeightData also raises the change for bindTotalAmt, so the bound total
        /// refreshes along with the weight fields.
        /// </summary>
        public WeightData CurrWeightData
        {
            get { return weightData; }
            set
            {
                weightData = value;
                this.RaisePropertyChanged();
                this.RaisePropertyChanged("bindTotalAmt");
            }
        }

        public t_bi_productDto CurrWeightProduct
        {
            get { return currWeightProduct; }
            set { currWeightProduct = value; this.RaisePropertyChanged(); }
        }

        public string CurrWeightProductName
        {
            get { return currWeightProductName; }
            set { currWeightProductName = value; this.RaisePropertyChanged(); }
        }

        public decimal bindTotalAmt
        {
            get { return totalAmt; }
            set { totalAmt = value; this.RaisePropertyChanged(); }
        }

        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Each read of a command property returns a new RelayCommand over the same
                // handler, so there is no per-command state to keep.
                return new RelayCommand(CancelCommandExecute);
            }
        }

        /// <summary>
        /// 确定该重量
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OkCommandExecute);
            }
        }

        /// <summary>
        /// 扣去容器重量操作
        /// </summary>
        public ICommand DecTareCommand
        {
            get
            {
                return new RelayCommand(DecTareCommandExecute);
            }
        }

        /// <summary>
        /// 手动归零操作
        /// </summary>
        public ICommand ZeroCommand
        {
            get
            {
                return new RelayCommand(ZeroCommandExecute);
            }
        }

        /// <summary>
        /// 修改金额操作
        /// </summary>
        public ICommand ModiPriceCommand
        {
            get
            {
                return new RelayCommand(ModiPriceCommandExecute);
            }
        }

        private IProductBusiness productBusiness = new ProductBusiness();
        private IDigitalScaleBusiness digitalScaleBusiness = new DigitalScaleBusiness();

        /// <summary>
        /// 操作的单位
        /// </summary>
        private string curr_WeightUnit = "";

        public string CurrWeightUnit
        {
            get { return curr_WeightUnit; }
            set
            {
                curr_WeightUnit = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 是不是最后一次操作
        /// </summary>
        private bool end_Run_Double = false;

        /// <summary>
        /// 是不是读取称重数据成功了
        /// </summary>
        private bool end_Read_Success = false;

        /// <summary>
        /// 是不是关闭了
        /// </summary>
        private bool is_Closed = false;

        /// <summary>
        /// 称重读数同步对象
        /// </summary>
        private readonly object syncRoot = new object();

        /// <summary>
        /// 称重单后台线程
        /// </summary>
        public BackgroundWorker bwAsyn = new BackgroundWorker();

        #endregion

        #region 实例化
        /// <summary>
        /// When a sale detail line is given, its price and discount take precedence over the
        /// product's own sell price. The caller's WeightData object is reused, so the worker writes
        /// readings straight into it.
        /// </summary>
        public HandGetWeightViewModel(t_bi_productDto SelProduct, WeightData TmpWeightData, decimal billamt, t_sale_detail_tmpDto TmpSelDetailMode)
        {
            //实例化数据
            this.CurrWeightUnit = CommBusiness.digitalScaleParam.WeightUnit;

            // m_digits holds the previous reading and starts at 10000, which can never equal the
            // first poll unless the scale reports exactly that value. So at least two polls are
            // needed before a weight counts as stable.
            m_digits = 10000m;
            m_Weight = default(decimal);

            // Clears the global stable readings, so a weight left over from an earlier dialog
            // cannot be taken as current.
            CommBusiness.GlobalLastStableWeight = default(decimal);
            CommBusiness.GlobalCurrStableWeight = default(decimal);


            this.BillAmt = billamt;
            //计算重量
            CurrWeightData = TmpWeightData;
            CurrWeightProduct = SelProduct;
            // Weight and total start at zero, so the bound fields show nothing until the worker's
            // first poll.
            CurrWeightData.ProductsWeight = decimal.Zero;
  
            if (TmpSelDetailMode != null)
            {
                CurrWeightData.ProductsPrice = TmpSelDetailMode.rrprice;
                CurrWeightData.discount = TmpSelDetailMode.discount;
            }
            else
            {
                CurrWeightData.ProductsPrice = SelProduct.sellprice;
            }
            // ProductsSellPrice always keeps the catalogue price, while ProductsPrice may carry
            // the detail line's price.
            CurrWeightData.ProductsSellPrice = SelProduct.sellprice;//不管什么条件。产品单价原来是多少，保留函数参数过来的原价
            m_Price = CurrWeightData.ProductsPrice;
            CurrWeightProductName = SelProduct.name;
            CurrWeightData.ProductsTotal = decimal.Zero;
            ProductID = SelProduct.productid;

            // Both scale back ends are initialised before the worker starts, because the loop
            // picks between them only at read time.
            digitalScaleBusiness.ComWeightInit();
            digitalScaleBusiness.DllWeightInit();
            bwAsyn.WorkerSupportsCancellation = true;
            //工作线程
            bwAsyn.DoWork += new DoWorkEventHandler(bwAsyn_DoWork);

            // The product and the shared WeightData travel to the worker as its argument.
            WeightResult TmpWeightResult = new WeightResult();
            TmpWeightResult.SendElecPara = SelProduct;
            TmpWeightResult.WeightRet = CurrWeightData;

            if (!bwAsyn.IsBusy)
            {
                bwAsyn.RunWorkerAsync(TmpWeightResult);
            }
        }
        #endregion

        #region 操作命令
        /// <summary>
        /// 扣去容器重量
        /// </summary>
        private void DecTareCommandExecute()
        {
            digitalScaleBusiness.ElecDecTare();
        }
        private void ZeroCommandExecute()
        {
            digitalScaleBusiness.ElecZero();
        }
        /// <summary>
        /// 修改金额
        /// </summary>
        private void ModiPriceCommandExecute()
        {
        }
        #endregion

        #region 事件
        /// <summary>
        /// 线程结束
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwAsyn_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// 临时变量
        /// </summary>
        private static decimal m_digits;
        /// <summary>
        /// These fields are static, so every instance shares them. The constructor resets them,
        /// which means a second open dialog would disturb the first one's readings.
        /// </summary>
        private static decimal m_Weight;
        private static decimal m_Price;

        /// <summary>
        /// 线程中重复的方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwAsyn_DoWork(object sender, DoWorkEventArgs e)
        {
            // The loop runs until cancellation or the exit condition below; only the sleeps
            // between polls slow it down.
            BackgroundWorker bw = sender as BackgroundWorker;


            while (true)
            {
                if (bw.CancellationPending)
                {
                    //不满足重量处理方式
                    e.Cancel = true;
                    return;
                }
                //重新获取传递的值
                t_bi_productDto TmpProductInfoGetV = ((WeightResult)(e.Argument)).SendElecPara;

                // The ZongHeng DLL is read directly. Every other scale type returns the value that
                // the scale business layer keeps globally.
                decimal readWeight = default(decimal);
                //此处进入称重获取读数的代码
                if (CommBusiness.digitalScaleParam.ElecInitDLL == DigitalScaleTypeDLL.ZongHeng)
                {
                    readWeight = digitalScaleBusiness.ElecGetWeightDll().ProductsWeight;

                }
                else
                {
                    readWeight = digitalScaleBusiness.getGlobalCurrWeight();
                }
                // This lock pairs with the one in OkCommandExecute, so the OK button never sees a
                // weight from one poll and the flag from another.
                lock (syncRoot)
                {
                    end_Read_Success = false;
                    m_Weight = readWeight;
                    //规则：只有读取出来的重量数据与上一次稳定的读数一致时，才返回数据
                    if (m_Weight == m_digits)
                    {
                        //当两次值是一样的时候，证明实在的
                        end_Read_Success = true;
                        // Only a positive stable weight is copied to GlobalLastStableWeight, so a
                        // scale back at zero keeps the last real reading.
                        CommBusiness.GlobalCurrStableWeight = m_Weight;
                        if(CommBusiness.GlobalCurrStableWeight > 0) 
                            CommBusiness.GlobalLastStableWeight = CommBusiness.GlobalCurrStableWeight;

                    }
                    else
                    {
                        // A changed reading becomes the new comparison value. For example, polls
                        // of 1.25 then 1.30 leave 1.30 unconfirmed, and one more 1.30 makes it
                        // stable.
                        m_digits = m_Weight;
                        CommBusiness.GlobalCurrStableWeight = default(decimal);
                    }
                }
                // After the lock, m_digits equals m_Weight in both branches, so the weight and the
                // stable weight written here are the same value.
                CurrWeightData.ProductsWeight = m_Weight;

                CurrWeightData.ProductsStableWeight = m_digits;
                
                //不管是不是最后的数据，全部重新计算
                m_Price = CurrWeightData.ProductsPrice;
                // Uses the current ProductsPrice each pass, so a price change shows up in the
                // total on the next poll. Math.Round on decimal rounds half to even: 12.5 × 1.234
                // = 15.425 becomes 15.42.
                CurrWeightData.ProductsTotal = System.Math.Round(m_Price * m_digits, 2);
                // The grand total is the bill's previous amount plus this weighed line,
                // recalculated on every poll.
                bindTotalAmt = BillAmt + CurrWeightData.ProductsTotal;
                // The loop ends only after a confirmed positive stable weight or after the dialog
                // has closed. Otherwise it keeps polling.
                if ((end_Run_Double == true && end_Read_Success == true && m_Weight > 0) || (is_Closed == true))
                {
                    return;
                }
                // DaHua scales are polled every 300 ms, or every 500 ms when the configured name
                // contains the query-scale marker; other scales are polled every 200 ms.
                if (CommBusiness.digitalScaleParam.ElecInitDLL == DigitalScaleTypeDLL.DaHua)
                {
                    //新的天平:有较长的响应时间
                    if (CommBusiness.digitalScaleParam.ElecName.Contains("查询天平"))
                    {
                        //新的2100查询天平，需要再次延长发送时间
                        Thread.Sleep(500);
                    }
                    else
                    {
                        Thread.Sleep(300);
                    }

                }
                else
                {
                    //旧的电子秤发送信息比较快。
                    Thread.Sleep(200);
                }

            }


        }
        #endregion

        /// <summary>
        /// 取消命令执行
        /// </summary>
        private void CancelCommandExecute()
        {
            // These flags are set before cancelling, so the worker stops at its next exit check
            // even if it is already past the CancellationPending test.
            end_Run_Double = true;
            is_Closed = true;//关闭窗口

            if (bwAsyn.IsBusy)
            {
                // Any exception from CancelAsync or logging is swallowed, so the window still
                // closes.
                try
                {
                    bwAsyn.CancelAsync();
                    Log4NetService.NotesToFile("取消称重读取线程");
                }
                catch
                {
                }
            }
            // The window closes without waiting for the worker; the flags set above end the loop
            // on its next pass.
            BaseClose();
        }
        /// <summary>
        /// 确定按键命令操作
        /// </summary>
        private void OkCommandExecute()
        {
            bool readSuccess;
            decimal readWeight;
            // Copies both values under the lock, so the decision below uses one consistent
            // snapshot of the worker's last poll.
            lock (syncRoot)
            {
                readSuccess = end_Read_Success;
                readWeight = m_Weight;
            }
            if (readSuccess == true)
            {
                Log4NetService.NotesToFile("最后选定的类型:" + readWeight.ToString());
            }
            else
            {
                Log4NetService.NotesToFile("非最终选定的数值:" + readWeight.ToString());
            }
            // OK does nothing until a stable positive weight exists. The dialog stays open and the
            // worker keeps polling, so the user can press it again.
            if (readSuccess == true && readWeight > decimal.Zero)
            {
                end_Run_Double = true;
                is_Closed = true;//关闭窗口
                BaseOKClose();
            }
        }
    }
}
