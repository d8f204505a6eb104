/*
 * Holds one printer-routing setting for a store: the printer it belongs to, the dish category,
 * area and product ranges it covers, the print style, and how many copies each ticket type gets.
 * Every property only reads and writes its private field, with no checks, so a null or overlong
 * value can always be assigned. The MaxLength attributes from DataAnnotations take effect only
 * when a validator or data layer reads them.
 */
using Model.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2024-06-12 10:00:00")]
    public class t_print_info : BaseModel
    {
        /// <summary>
        /// The numeric keys default to 0 when never assigned, and the class cannot tell an unset
        /// key from a real 0.
        /// </summary>
        private int _spid;

        /// <summary>
        /// 门店ID
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        private int _sid;

        /// <summary>
        /// 打印机ID
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        private string _name;

        /// <summary>
        /// 名称
        /// </summary>
        [MaxLength(50)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// This 30-character category reference is stored apart from the productids range below,
        /// and setting one never updates the other.
        /// </summary>
        private string _dishid;

        /// <summary>
        /// 参照商品类别
        /// </summary>
        [MaxLength(30)]
        public string dishid
        {
            get { return _dishid; }
            set { _dishid = value; }
        }

        private string _printstyle;

        /// <summary>
        /// 打印样式
        /// </summary>
        [MaxLength(30)]
        public string printstyle
        {
            get { return _printstyle; }
            set { _printstyle = value; }
        }

        /// <summary>
        /// This switch is held as text of up to 10 characters rather than as a bool, and this class
        /// gives no meaning to any particular value.
        /// </summary>
        private string _printdish;

        /// <summary>
        /// 逐菜品打印
        /// </summary>
        [MaxLength(10)]
        public string printdish
        {
            get { return _printdish; }
            set { _printdish = value; }
        }

        /// <summary>
        /// The copy counts from here to qhorder are text of at most 10 characters, not numbers, so
        /// any reader has to parse them. An empty, null or non-numeric value is stored as is, and
        /// what it means is left to the code that parses it.
        /// </summary>
        private string _cporder;

        /// <summary>
        /// 预打点单次数
        /// </summary>
        [MaxLength(10)]
        public string cporder
        {
            get { return _cporder; }
            set { _cporder = value; }
        }

        private string _tcorder;

        /// <summary>
        /// 正式点单次数
        /// </summary>
        [MaxLength(10)]
        public string tcorder
        {
            get { return _tcorder; }
            set { _tcorder = value; }
        }

        private string _ccorder;

        /// <summary>
        /// 淋单打印份数
        /// </summary>
        [MaxLength(10)]
        public string ccorder
        {
            get { return _ccorder; }
            set { _ccorder = value; }
        }

        private string _qcorder;

        /// <summary>
        /// 传菜单打印份数
        /// </summary>
        [MaxLength(10)]
        public string qcorder
        {
            get { return _qcorder; }
            set { _qcorder = value; }
        }

        private string _gzorder;

        /// <summary>
        /// 结账单打印份数
        /// </summary>
        [MaxLength(10)]
        public string gzorder
        {
            get { return _gzorder; }
            set { _gzorder = value; }
        }

        private string _qhorder;

        /// <summary>
        /// 取货单打印份数
        /// </summary>
        [MaxLength(10)]
        public string qhorder
        {
            get { return _qhorder; }
            set { _qhorder = value; }
        }

        /// <summary>
        /// The area name and the areaids range are separate fields that are never kept in step
        /// here, so renaming an area does not touch the ids.
        /// </summary>
        private string _areaname;

        /// <summary>
        /// 区域
        /// </summary>
        [MaxLength(50)]
        public string areaname
        {
            get { return _areaname; }
            set { _areaname = value; }
        }

        /// <summary>
        /// Both ranges are single strings capped at 50 characters, so how many ids fit depends on
        /// their combined length rather than on a fixed count.
        /// </summary>
        private string _areaids;

        /// <summary>
        /// 业务区域range
        /// </summary>
        [MaxLength(50)]
        public string areaids
        {
            get { return _areaids; }
            set { _areaids = value; }
        }

        private string _productids;

        /// <summary>
        /// 菜品类别range
        /// </summary>
        [MaxLength(50)]
        public string productids
        {
            get { return _productids; }
            set { _productids = value; }
        }
    }
}
