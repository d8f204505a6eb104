/*
 * Describes one print template for a store: its code and name, the kind of ticket it prints and
 * the paper size it targets. As in the other records, every property is an unchecked pass-through
 * to a private field, so the MaxLength limits apply only where a validator reads them.
 */
using Model.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2024-08-20 10:00:00")]
    public class t_print_model : BaseModel
    {
        private int _spid;

        /// <summary>
        /// 门店
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        private int _sid;

        /// <summary>
        /// 模板ID
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        private string _code;

        /// <summary>
        /// 模板编码
        /// </summary>
        [MaxLength(20)]
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }

        private string _name;

        /// <summary>
        /// 模板
        /// </summary>
        [MaxLength(30)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private int _type;

        /// <summary>
        /// 类型，备用
        /// </summary>
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// useflag has no summary. It is an int that defaults to 0, and this class gives no meaning
        /// to its values.
        /// </summary>
        private int _useflag;


        public int useflag
        {
            get { return _useflag; }
            set { _useflag = value; }
        }

        /// <summary>
        /// Any int is accepted, and nothing restricts it to the listed codes. An unset value reads
        /// as 0, which is not among them.
        /// </summary>
        private int _printtype;

        /// <summary>
        /// 打印方式：1.小票打印 2.发票打印 3.登记打印 4.付款打印 5.厨打打印 6.传菜单打印 7.标签打印 8.单据打印 9。淋单打印 10。结彩单打印
        /// </summary>
        public int printtype
        {
            get { return _printtype; }
            set { _printtype = value; }
        }

        /// <summary>
        /// The size is held as text, so matching a template by size is a string comparison, and
        /// "80" and "80mm" count as different values.
        /// </summary>
        private string _printsize;

        /// <summary>
        /// 打印纸张：58 80 标签
        /// </summary>
        [MaxLength(10)]
        public string printsize
        {
            get { return _printsize; }
            set { _printsize = value; }
        }

        private int _reptype;

        /// <summary>
        /// 单据类型：PrnModelBusiness.GetAllPrintModel / GetSpecPrintModel 按它取模板
        /// </summary>
        public int reptype
        {
            get { return _reptype; }
            set { _reptype = value; }
        }
    }
}
