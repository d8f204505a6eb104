/*
 * Holds one stock-display flag whose setter stores any string, null included, and then calls
 * RaisePropertyChanged with its name; without JsonIgnore, Newtonsoft.Json writes and reads it.
 */
namespace Models.SetModels
{
    /// <summary>
    /// 菜品余量设置Dto
    /// </summary>
    public class StockParamDto : NotificationObject
    {
        #region //菜品余量设置

        /// <summary>
        /// 是否显示超卖菜品，0-不显示(默认),1-显示
        /// </summary>
        private string _OverStockPerSale = "";
        public virtual string OverStockPerSale
        {
            get { return this._OverStockPerSale; }

            set
            {
                this._OverStockPerSale = value;
                this.RaisePropertyChanged("OverStockPerSale");
            }
        }
        #endregion

    }
}
