/*
 * Holds the two scan-to-order settings, each a string that starts empty and is announced by name
 * through RaisePropertyChanged after being stored; neither is JsonIgnore, so Newtonsoft.Json
 * writes and reads both.
 */
namespace Models.SetModels
{
    /// <summary>
    /// 点菜参数设置Dto
    /// </summary>
    public class ScanCodeOrderParamDto : NotificationObject
    {
        #region //点菜明细表

        /// <summary>
        /// 扫码点单二维码类型(item餐桌号，sale订单号)
        /// </summary>
        private string _OrderScanType = "";
        /// <summary>
        /// The setter keeps whatever casing it receives, so "Item" is stored as is and differs from
        /// "item" in any text comparison.
        /// </summary>
        public virtual string OrderScanType
        {
            get { return this._OrderScanType; }

            set
            {
                this._OrderScanType = value;
                this.RaisePropertyChanged("OrderScanType");
            }
        }

        /// <summary>
        /// 二维码开启类型(1-系统点菜菜单，2-扫码点菜线上推送)
        /// </summary>
        private string _OrderScanModel = "";
        public virtual string OrderScanModel
        {
            get { return this._OrderScanModel; }

            set
            {
                this._OrderScanModel = value;
                this.RaisePropertyChanged("OrderScanModel");
            }
        }
        #endregion

    }
}
