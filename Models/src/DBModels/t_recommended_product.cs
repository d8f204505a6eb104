/*
 * Lists recommended dishes: each record gives a sequence number plus the code and name of the
 * recommended product, scoped by sid and spid.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Model.Attributes;

namespace Models.DBModels
{
    public class t_recommended_product : BaseModel
    {
        /// <summary>
        /// sid and spid are long here but int in the other records. Copying them into those records
        /// needs an explicit cast, which wraps silently above int.MaxValue in an unchecked context.
        /// </summary>
        private long _sid;
        private long _spid;
        /// <summary>
        /// recno defaults to 0, and nothing here keeps it unique or ordered within a list.
        /// </summary>
        private int _recno;
        private string _recommproductcode;
        private string _recommproductname;

        public long sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        public long spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        /// <summary>
        /// 序号
        /// </summary>
        public int recno
        {
            get { return _recno; }
            set { _recno = value; }
        }

        /// <summary>
        /// 推荐产品的编码（也就是菜品编码）
        /// </summary>
        [MaxLength(2)]
        public string recommproductcode
        {
            get { return _recommproductcode; }
            set { _recommproductcode = value; }
        }

        /// <summary>
        /// 推荐产品名称（也就是菜品名称）
        /// </summary>
        [MaxLength(20)]
        public string recommproductname
        {
            get { return _recommproductname; }
            set { _recommproductname = value; }
        }
    }
}
