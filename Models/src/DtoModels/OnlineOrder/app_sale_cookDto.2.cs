/*
 * Carries one cook entry as a flat record: each public property reads and writes its own private
 * field with no checks, conversion or side effects. The type derives from BaseModel, and
 * app_sale_detailDto holds a list of these in its cookList property.
 */
namespace Models.DtoModels.OnlineOrder
{
    public class app_sale_cookDto : BaseModel
    {
        /// <summary>
        /// price and qty are non-nullable decimals, so an unset value reads as 0 rather than null;
        /// createtime stays a string and is never parsed here.
        /// </summary>
        private decimal _price;

        private string _createtime;

        private string _name;

        private int _signtype;

        private decimal _qty;

        private string _code;

        private int _ptype;

        private string _onlyid;

        private int _id;

        private int _spid;

        private int _sid;

        private string _saleid;

        public string createtime { get => _createtime; set => _createtime = value; }

        public string code { get => _code; set => _code = value; }

        public string saleid { get => _saleid; set => _saleid = value; }

        public decimal price { get => _price; set => _price = value; }

        public decimal qty { get => _qty; set => _qty = value; }

        public string name { get => _name; set => _name = value; }

        public int ptype { get => _ptype; set => _ptype = value; }

        public int signtype { get => _signtype; set => _signtype = value; }

        public int id { get => _id; set => _id = value; }

        public int spid { get => _spid; set => _spid = value; }

        public string onlyid { get => _onlyid; set => _onlyid = value; }

        public int sid { get => _sid; set => _sid = value; }
    }
}
