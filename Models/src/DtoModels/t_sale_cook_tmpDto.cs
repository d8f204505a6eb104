/*
 * Holds the same fields as the sale-side option record plus cookonlyid. It adds showCookDesc, a
 * label built from name and qty.
 */
using System;

namespace Models.DtoModels {
    [Serializable]
    public class t_sale_cook_tmpDto : BaseModel {

        public int spid { get; set; }
        public int sid { get; set; }
        public string saleid { get; set; }
        public string onlyid { get; set; }
        public string code { get; set; }
        public string name { get; set; }


        /// <summary>
        /// 折后基准价
        /// </summary>
        public decimal price { get; set; }

        /// <summary>
        /// 量
        /// </summary>
        public decimal qty { get; set; }

        /// <summary>
        /// 做法类型   1:做法/备注；2加料
        /// </summary>
        public int ptype { get; set; }


        private string _showCookDesc;

        /// <summary>
        /// Computed on each read. A qty above 1 is appended after the name and "(", so 1.5 or 2 is
        /// shown. A qty of 1, 0, or a fraction such as 0.5 gives the bare name.
        /// </summary>
        public virtual string showCookDesc {
            get {
                if (qty > 1) {
                    return this.name + "(" + qty.ToString() + ")";
                } else {
                    return this.name;
                }
            }
            set {
                _showCookDesc = value;
                RaisePropertyChanged("showCookDesc");
            } 
        }


        public string cookonlyid { get; set; }

        /// <summary>
        /// Same flag as t_product_cookDto.editqtyflag, read by the POS view model on the cooks of a line.
        /// </summary>
        public int editqtyflag { get; set; }
    }
}
