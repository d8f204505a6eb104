/*
 * Describes one table column by its position cid, name, declared type, not-null flag and length.
 * It builds typelength, a type text that carries the length for VARCHAR columns.
 */
namespace Models
{
    public class TableColumnList
    {
        private int cid_field;

        private string name_field;

        private string type_field;

        private bool notnull_field;

        /// <summary>
        /// Stays 0 unless it is set, which would make typelength read VARCHAR(0).
        /// </summary>
        private int length_field;


        public int cid
        {
            get
            {
                return this.cid_field;
            }
            set
            {
                this.cid_field = value;
            }
        }

        public string name
        {
            get
            {
                return this.name_field;
            }
            set
            {
                this.name_field = value;
            }
        }

        public string type
        {
            get
            {
                return this.type_field;
            }
            set
            {
                this.type_field = value;
            }
        }

        public bool notnull
        {
            get
            {
                return this.notnull_field;
            }
            set
            {
                this.notnull_field = value;
            }
        }

        public int length
        {
            get
            {
                return this.length_field;
            }
            set
            {
                this.length_field = value;
            }
        }


        /// <summary>
        /// Only the exact, case-sensitive text "VARCHAR" gets a length: type "VARCHAR" with length
        /// 50 gives "VARCHAR(50)", while "varchar" or "INTEGER" come back unchanged and a null type
        /// returns null. The value is read-only and is computed on each get.
        /// </summary>
        public string typelength
        {
            get
            {
                if (this.type == "VARCHAR")
                {
                    return this.type+"("+this.length.ToString()+")";
                }
                else
                {
                    return this.type;
                }
            }
        }
    }
}
