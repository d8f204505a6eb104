using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    public class t_must_productDto : t_bi_productDto
    {
        /// <summary>
        /// 商品规格ID
        /// </summary>
        public string specid { get; set; }
        /// <summary>
        /// 单据ID
        /// </summary>
        public string billid { get; set; }
        /// <summary>
        /// 规格名称
        /// </summary>
        public string specname { get; set; }
        [MaxLength(100)]
        /// <summary>
        /// 商品名称
        /// </summary>
        public string productname { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty { get; set; }
        /// <summary>
        /// 门店ID
        /// </summary>
        public int sid { get; set; }

        private int m_inputqty;

        public int inputqty
        {
            get { return m_inputqty; }
            set { m_inputqty = value; RaisePropertyChanged("inputqty"); }
        }
    }
}
