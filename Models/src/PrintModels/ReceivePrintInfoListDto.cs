/*
 * Holds one job number and the ticket lines to print for it, as submitted with treat-ticket print
 * data. ReceivePrintInfoDto keeps a list of these, and the class is declared in the
 * Models.PrintModels namespace alongside it.
 */
using Models;
using System.Collections.Generic;

namespace Models.PrintModels
{
    /// <summary>
    /// 提交数据时的请客票打印对象
    /// </summary>
    public class ReceivePrintInfoListDto : BaseModel
    {
        /// <summary>
        /// 提交数据时的请客票打印对象
        /// </summary>
        public ReceivePrintInfoListDto()
        {

        }

        /// <summary>
        /// jobno starts as an empty string and list as an empty list, so both are non-null until a
        /// caller assigns null.
        /// </summary>
        private string __jobno = "";
        /// <summary>
        /// 工单号
        /// </summary>
        public string jobno
        {
            get { return __jobno; }
            set
            {
                __jobno = value;
                this.RaisePropertyChanged("jobno");
            }
        }

        private List<PrnTicketInfo> __list = new List<PrnTicketInfo>();
        /// <summary>
        /// 请客打印明细列表
        /// </summary>
        public List<PrnTicketInfo> list
        {
            get { return __list; }
            set
            {
                __list = value;
                this.RaisePropertyChanged("list");
            }
        }
    }
}
