/*
 * Holds one cooking option, either an extra ingredient or a leave-out instruction depending on
 * ptype, that belongs to a group through groupid and carries its price, order-announcement short
 * code and sort order. Only name and price raise change notifications, so screens bound to them
 * refresh when either changes, while the other fields update silently.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 加工资料
    /// </summary>
    [Serializable]
    public class t_cook_infoDto : BaseModel
    {
        string _name;
        decimal _price;

        /// <summary>
        /// 商户id
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 门店ID
        /// </summary>
        public int sid { get; set; }
        /// <summary>
        /// 编码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set
            {
                // The value is stored before the notice, so handlers that read name see the new
                // value.
                _name = value;
                RaisePropertyChanged("name");
            }
        }

        /// <summary>
        /// 类型 1 加料 2 不要
        /// </summary>
        public int ptype { get; set; }
        /// <summary>
        /// 组编号
        /// </summary>
        public string groupid { get; set; }

        /// <summary>
        /// 订单播报简码
        /// </summary>
        public string mealordercookcode { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public decimal price
        {
            get { return _price; }
            set
            {
                // The value is stored before the notice, so any total recomputed from the notice
                // reads the updated price.
                _price = value;
                RaisePropertyChanged("price");
            }
        }
        /// <summary>
        /// 停用标记
        /// </summary>
        public int stopflag { get; set; }
        /// <summary>
        /// 排序号
        /// </summary>
        public int isort { get; set; }

        /// <summary>
        /// 加工组序号
        /// </summary>
        public int groupisort { get; set; }
    }
}
