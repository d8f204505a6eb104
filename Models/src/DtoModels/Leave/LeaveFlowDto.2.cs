/*
 * One deposit or take-out history record. Setting opertype chooses the operation label and the
 * quantity to show. Type 1 (deposit) shows qty, and type 2 (take-out) shows decqty.
 */
namespace Models.DtoModels.Leave
{
    public class LeaveFlowDto
    {
        public string createtime { get; set; }
        public string salename { get; set; }
        public string mobile { get; set; }
        public string memo
        { get; set; }
        public string unit { get; set; }
        public string size { get; set; }
        public decimal decqty { get; set; }
        public decimal qty { get; set; }
        public string name
        { get; set; }
        public string productname { get; set; }

        private int _opertype;
        public int opertype
        {
            get { return _opertype; }
            // Copies qty or decqty at the moment it is set, so those should be assigned first. Any
            // value other than 1 or 2 leaves the label and displayqty as they were.
            set
            {
                _opertype = value;
                if (value == 1)
                {
                    displayopertye = "存入";
                    displayqty = qty;
                }
                else if (value == 2)
                {
                    displayopertye = "取出";
                    displayqty = decqty;
                }
            }
        }

        public decimal displayqty { get; set; }

        public string displayopertye { get; set; }

        public string billno { get; set; }
        public string validate { get; set; }

    }
}
