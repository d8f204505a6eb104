/*
 * Reads and converts the serial-scale weight, and resets weight state. ElecGetWeightCom can first
 * poll the scale with a "P" command over the open serial port. It then rescales the ProductsWeight
 * held in VhjiaM1y8He by the scale name and WeightUnit, and remembers the raw and scaled values
 * across calls so each reading is converted only once. ComWeightInit and DllWeightInit zero the
 * weight, total and success flag of the serial-mode and library-mode weight objects.
 */
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using Models.DeviceModels;
using Models.SetModels;
using SeviceLayer;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.IO.Ports;
using System.Threading;
using System.Management;
using System.Security.Cryptography;
using System.Net.Http;
using System.Security.Policy;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    /// <summary>
    /// 数字秤业务类
    /// </summary>
    public partial class DigitalScaleBusiness : IDigitalScaleBusiness
    {
        #region 重量电子秤业务
        /// <summary>
        /// Weight before scaling, from the latest call; it is written back when the weight has not
        /// changed since then.
        /// </summary>
        private decimal _lastRawWeight;
        /// <summary>
        /// Value produced by the latest call; it is null until the first call, so the first call
        /// never restores anything.
        /// </summary>
        private decimal? _lastScaledWeight;
        /// <summary>
        /// 通过串口获取数字重量数据
        /// </summary>
        public WeightData ElecGetWeightCom()
        {
            if (cGVia1KweLv.ElecName.Contains("华滨"))
            {
                // The scale is polled only while the port is open; otherwise the method still
                // scales whatever weight is already stored.
                if (qjOiahx6WEM.IsOpen)
                {
                    #region [获取数字秤数据的指令]
                    cGVia1KweLv.ElecGetCmd = "1";
                    var l_CmdString = "P";
                    if (!string.IsNullOrWhiteSpace(l_CmdString))
                    {

                        qjOiahx6WEM.Write(l_CmdString);
                    }
                    JsZiavdO2nB = true;
                    // Gives the scale 200 ms to answer before the stored weight is read below, and
                    // blocks the calling thread for that time.
                    Thread.Sleep(200);
                    #endregion
                }
            }
            // Undoes the previous scaling when the weight still equals what this method returned
            // last time, so repeated calls don't compound it. For example, raw 1.5 in kilograms
            // becomes 3.0, and a next call that sees 3.0 restores 1.5 and yields 3.0 again, not
            // 6.0.
            if (_lastScaledWeight.HasValue && VhjiaM1y8He.ProductsWeight == _lastScaledWeight.Value)
            {
                VhjiaM1y8He.ProductsWeight = _lastRawWeight;
            }
            _lastRawWeight = VhjiaM1y8He.ProductsWeight;
            // Scales whose name has this marker also convert grams by ×1000. Other scales apply
            // only the kilogram factor, and any other unit leaves the weight unchanged.
            if (cGVia1KweLv.ElecName.Contains("友测"))
            {
                if (cGVia1KweLv.WeightUnit == "千克")
                {
                    VhjiaM1y8He.ProductsWeight = VhjiaM1y8He.ProductsWeight * 2;
                }
                else if (cGVia1KweLv.WeightUnit == "克")
                {
                    VhjiaM1y8He.ProductsWeight = VhjiaM1y8He.ProductsWeight * 1000;
                }
            }
            else
            {
                if (cGVia1KweLv.WeightUnit == "千克")
                {
                    VhjiaM1y8He.ProductsWeight = VhjiaM1y8He.ProductsWeight * 2;
                }
            }
            _lastScaledWeight = VhjiaM1y8He.ProductsWeight;
            return VhjiaM1y8He;
        }
        #endregion

        #region [应答数据]
        /// <summary>
        /// 电子秤称量后返回数据--生成协议
        /// </summary>
        /// <param name="a"></param>
        /// <param name="c"></param>
        /// <param name="d"></param>
        /// <param name="e"></param>
        /// <param name="f_Pcs"></param>
        /// <param name="f_W"></param>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <param name="k"></param>
        /// <param name="l"></param>
        /// <param name="m"></param>
        private void WeightMachineRepaly(double a, double c, double d, int e, int f_Pcs, int f_W, int i, int j, int k, int l, int m)
        {
            int n = 0;
            string batchNo = uJDiaCJdfaS[i];
            if ((m & 2) == 2)
            {
                n = 255;
            }
            if (e != 0)
            {
            }

        }
        #endregion

        #region [重量信息初始化]
        /// <summary>
        /// 串口模式下初始化重量数据
        /// </summary>
        public void ComWeightInit()
        {
            // Clears h0kiaq5Du1N along with the weight fields; DllWeightInit does not touch it.
            h0kiaq5Du1N = false;
            VhjiaM1y8He.ProductsWeight = decimal.Zero;
            VhjiaM1y8He.ProductsTotal = decimal.Zero;
            VhjiaM1y8He.WeightSuccess = false;
        }
        /// <summary>
        /// 动态链接库模式下初始化重量数据
        /// </summary>
        public void DllWeightInit()
        {
            iC1ia3jctgF.ProductsWeight = decimal.Zero;
            iC1ia3jctgF.ProductsTotal = decimal.Zero;
            iC1ia3jctgF.WeightSuccess = false;
        }
        #endregion
    }
}
