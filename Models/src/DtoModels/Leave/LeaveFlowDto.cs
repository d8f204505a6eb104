/*
 * A flat row for one lend or return movement in a loan's history, where opertype picks the label
 * and which quantity is shown.
 */
namespace Models.DtoModels.Leave
{
    public class LeaveFlowDto
    {
        public string createtime { get; set; }
        public string salename { get; set; }
        public string mobile { get; set; }
        public string memo { get; set; }
        public string unit { get; set; }
        public string size { get; set; }
        public decimal decqty { get; set; }
        public decimal qty { get; set; }
        public string name { get; set; }
        public string productname { get; set; }
        private int _opertype;
        public int opertype {
            get { return _opertype; }
            set
            {
                _opertype = value;
                // displayqty is copied from qty for 1 and from decqty for 2 at the moment opertype
                // is set, so both quantities must already hold their values; any other code leaves
                // displayqty at zero and the label null.
                if (value==1)
                {
                    this.displayopertye = "借料";
                    this.displayqty = this.qty;
                }
                else if (value == 2)
                {
                    this.displayopertye = "还料";
                    this.displayqty = this.decqty;
                }
            }
        }
        public decimal displayqty { get; set; }
        public string displayopertye { get; set; }
        public string billno { get; set; }
        public string validate { get; set; }
    }
}
