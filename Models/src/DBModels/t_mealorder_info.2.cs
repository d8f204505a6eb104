/*
 * Represents one meal-order row as plain properties over private backing fields, on top of
 * BaseModel. Every setter stores its value as given, so the MaxLength limits on the four code
 * strings are only metadata. A DataAnnotations validator would reject a mealorderno of "12345"
 * (five characters against a limit of four), but this class itself accepts it.
 */
using Model.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    public class t_mealorder_info : BaseModel
    {
        /// <summary>
        /// Backs sid. Unlike in the coupon tables, this key and spid are long rather than int.
        /// </summary>
        private long mid;

        private long mspid;

        private int mrecno;

        private string mmealorderno;

        /// <summary>
        /// Backs mealbaseno, which its attribute limits to three characters. Like every string
        /// field here, it stays null until set.
        /// </summary>
        private string mmealbaseno;

        /// <summary>
        /// Backs mealradinno, the longest code in this row at twelve characters.
        /// </summary>
        private string mmealradinno;

        private string msusercode;

        public long sid
        {
            get
            {
                return this.mid;
            }
            set
            {
                this.mid = value;
            }
        }

        public long spid
        {
            get
            {
                return this.mspid;
            }
            set
            {
                this.mspid = value;
            }
        }

        public int recno
        {
            get
            {
                return this.mrecno;
            }
            set
            {
                this.mrecno = value;
            }
        }

        /// <summary>
        /// 餐点编码
        /// </summary>
        [MaxLength(4)]
        public string mealorderno
        {
            get
            {
                return this.mmealorderno;
            }
            set
            {
                this.mmealorderno = value;
            }
        }

        /// <summary>
        /// 内容
        /// </summary>
        [MaxLength(3)]
        public string mealbaseno
        {
            get
            {
                return this.mmealbaseno;
            }
            set
            {
                this.mmealbaseno = value;
            }
        }

        /// <summary>
        /// 辐射器编号代码
        /// </summary>
        [MaxLength(12)]
        public string mealradinno
        {
            get
            {
                return this.mmealradinno;
            }
            set
            {
                this.mmealradinno = value;
            }
        }

        /// <summary>
        /// 工号
        /// </summary>
        [MaxLength(20)]
        public string susercode
        {
            get
            {
                return this.msusercode;
            }
            set
            {
                this.msusercode = value;
            }
        }
    }
}
