/*
 * Records one preparation or add-on option as attached to a sale, with its code, name, price,
 * quantity and type as plain properties. None of them raises a change notice, so a bound screen
 * sees only the values present when it binds.
 */
using System;

namespace Models.DtoModels {
    [Serializable]
    public class t_sale_cookDto : BaseModel {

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

    }
}
