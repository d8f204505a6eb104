/*
 * Serializable holder of receipt footer text: cash and payment accounts, payment and print times,
 * operators, store address and phone, custom text slots, payment info, an authorization name and a
 * footer logo. It has no logic, and every member is a string with a public setter, including the
 * times.
 */
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_print_valuefourDto : BaseModel
    {
        /// <summary>
        /// 现金账户
        /// </summary>
        public string cashname { get; set; }
        /// <summary>
        /// 支付账户
        /// </summary>
        public string payscan { get; set; }
        /// <summary>
        /// 支付时间
        /// </summary>
        public string paytime { get; set; }
        /// <summary>
        /// 打印操作员
        /// </summary>
        public string printname { get; set; }
        /// <summary>
        /// 打印时间
        /// </summary>
        public string printtime { get; set; }
        public string salename { get; set; }
        public string opername { get; set; }
        public string storeaddress { get; set; }
        public string storemobile { get; set; }
        /// <summary>
        /// zdyt through zdyt3 are four parallel string slots with no behaviour of their own.
        /// </summary>
        public string zdyt { get; set; }
        public string zdyt1 { get; set; }
        public string zdyt2 { get; set; }
        public string zdyt3 { get; set; }
        public string payinfo { get; set; }
        public string authname { get; set; }
        public string footlogo { get; set; }

        public t_print_valuefourDto()
        {
        }
    }
}
