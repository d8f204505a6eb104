/*
 * Holds one leave line item for binding. Setting qty derives the amount still to approve as qty
 * minus decqty and stores it as both the text Displayqty and the number displayqty. Later edits to
 * Displayqty are parsed and capped at that same difference. Because qty reads decqty at the moment
 * it is set, decqty should be assigned first.
 */
using System;

namespace Models.DtoModels.Leave
{
    /// <summary>
    /// 审批请假的物料
    /// </summary>
    public class LeaveProduct : NotificationObject
    {
        /// <summary>
        /// 计量单位
        /// </summary>
        public String unit { get; set; }
        /// <summary>
        /// 物料ID
        /// </summary>
        public String productid { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        public String size { get; set; }
        /// <summary>
        /// 剩余限量或限量
        /// </summary>
        public decimal decqty { get; set; }

        private decimal _qty;
        /// <summary>
        /// 请假数量
        /// </summary>
        public decimal qty
        {
            get { return _qty; }
            set
            {
                _qty = value;
                // Writes the backing field directly, so the Displayqty setter's cap is skipped.
                // For example, qty 10 and decqty 4 give "6".
                _Displayqty = (value - decqty).ToString();
                displayqty = value - decqty;
                this.RaisePropertyChanged("qty");
                this.RaisePropertyChanged("Displayqty");
            }
        }
        /// <summary>
        /// 物料名称
        /// </summary>
        public String productname { get; set; }
        /// <summary>
        /// 要审批的数量
        /// </summary>
        public decimal displayqty { get; set; }

        private string _Displayqty;
        public string Displayqty
        {

            get { return _Displayqty; }
            set
            {

                _Displayqty = value;

                decimal num = 0;
                // Text that does not parse is kept as typed, and displayqty keeps its last value.
                if (decimal.TryParse(value, out num))
                {
                    // With qty 10 and decqty 4, input "8" is cut back to 6, while input "3" is
                    // stored as 3.
                    if (num > (this.qty - this.decqty))
                    {
                        _Displayqty = (this.qty - this.decqty).ToString();
                        this.displayqty = (this.qty - this.decqty);
                    }
                    else
                    {

                        this.displayqty = num;
                    }
                }
                // This is raised even after capping, so a bound view shows the corrected text.
                this.RaisePropertyChanged("Displayqty");

            }
        }
        /// <summary>
        /// 选中
        /// </summary>
        private bool _IsSelected;
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                this.RaisePropertyChanged("IsSelected");
            }
        }
    }
}
