/*
 * Holds one product category from a tree of up to four levels, with a screen selection flag and a
 * category discount stored in two linked forms: a decimal percentage and the text the user edits.
 * Changes to the selection flag, the discount and the discount text raise property-change notices
 * through BaseModel, so bound controls refresh.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 类别
    /// </summary>
    [Serializable]
    public class t_bi_typeDto : BaseModel
    {
        bool _IsSelected;
        decimal _discount;
        string _displaydiscount;

        public virtual bool IsSelected { get { return _IsSelected; } set { _IsSelected = value; RaisePropertyChanged("IsSelected"); } }
        /// <summary>
        /// 商户id
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 父级ID
        /// </summary>
        public string parenttypeid { get; set; }
        /// <summary>
        /// 类别ID
        /// </summary>
        public string typeid { get; set; }
        /// <summary>
        /// 类别编码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 类别名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 层级
        /// </summary>
        public int level { get; set; }
        /// <summary>
        /// 大类
        /// </summary>
        public string typeid1 { get; set; }
        /// <summary>
        /// 二级类
        /// </summary>
        public string typeid2 { get; set; }
        /// <summary>
        /// 三级类
        /// </summary>
        public string typeid3 { get; set; }
        /// <summary>
        /// 四级类
        /// </summary>
        public string typeid4 { get; set; }
        /// <summary>
        /// 停用标记
        /// </summary>
        public int stopflag { get; set; }
        /// <summary>
        /// 排序号
        /// </summary>
        public int isort { get; set; }
        /// <summary>
        /// 折扣比率  (取值 0到100之间）打9折，则该值输入90
        /// </summary>
        public decimal discount { get { return _discount; } set { _discount = value; _displaydiscount = value.ToString(); RaisePropertyChanged("discount"); RaisePropertyChanged("displaydiscount"); } }
        /// <summary>
        /// When the typed text parses as a decimal, the discount setter runs first and overwrites
        /// the backing text with the decimal's ToString. The raw input is stored afterwards, so
        /// "90.0" stays as typed while discount becomes 90.0. Text that does not parse, such as
        /// "abc", is kept but leaves discount unchanged.
        /// </summary>
        public string displaydiscount { get { return _displaydiscount; } set { decimal display; if (decimal.TryParse(value, out display)) discount = display; _displaydiscount = value; RaisePropertyChanged("displaydiscount"); } }
        public int haschildflag { get; set; }
        public int pcshowflag { get; set; } = 1;//微信点餐显示标志：1 显示  0不显示
        public string typenameid { get; set; }

    }
}
