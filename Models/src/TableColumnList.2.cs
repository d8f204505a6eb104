namespace Models
{
    public class TableColumnList
    {
        private int _cid;

        public int cid
        {
            get { return _cid; }
            set { _cid = value; }
        }

        private string _name;

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _type;

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        private bool _notnull;

        public bool notnull
        {
            get { return _notnull; }
            set { _notnull = value; }
        }

        private int _length;

        public int length
        {
            get { return _length; }
            set { _length = value; }
        }

        public string typelength
        {
            get
            {
                if (_type == "nvarchar")
                {
                    return _type + "(" + this.length + ")";
                }
                else
                {
                    return _type;
                }
            }
        }
    }
}
