/*
 * Holds one row of a leave record and fills two display fields when opertype is assigned. A value
 * of 1 sets the label 请假 and copies qty into displayqty. A value of 2 sets the label 续假 and copies
 * decqty. The copy happens inside the setter, so qty and decqty must be assigned before opertype;
 * otherwise displayqty keeps the value it had at that moment.
 */
using System;

namespace Models.DtoModels.Leave
{
    /// <summary>
    /// 请假明细
    /// </summary>
    public class LeaveFlowDto
    {

        public String createtime { get; set; }
        public String salename { get; set; }
        public String mobile { get; set; }
        public String memo { get; set; }
        public String unit { get; set; }
        public String size { get; set; }
        public decimal decqty { get; set; }
        public decimal qty { get; set; }
        public String name { get; set; }
        public String productname { get; set; }

        private int _opertype;
        /// <summary>
        /// 1请假2续假
        /// </summary>
        public int opertype {
            get { return _opertype; }
            set
            {
                _opertype = value;

                // Any value other than 1 or 2 leaves displayopertye and displayqty as they were.
                if (value == 1)
                {
                    displayopertye = "请假";
                    displayqty = qty;
                }
                else if (value == 2)
                {
                    displayopertye = "续假";
                    displayqty = decqty;
                }

            }
        }
        /// <summary>
        /// Filled by the opertype setter; it does not follow later changes to qty or decqty.
        /// </summary>
        public decimal displayqty { get; set; }
        public String displayopertye { get; set; }
        /// <summary>
        /// 销假单号
        /// </summary>
        public String billno { get; set; }
        public String validate { get; set; }
    }
}
