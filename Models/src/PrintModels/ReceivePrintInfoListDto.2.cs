/*
 * One delivery's print data: its job number and the ticket lines to print for it. Both start
 * non-null, and each setter raises a change notice.
 */
using System.Collections.Generic;

namespace  Models.PrintModels
{
    /// <summary>
    /// 子表打印信息
    /// </summary>
    public class ReceivePrintInfoListDto : BaseModel
    {
        /// <summary>
        /// 配送单号
        /// </summary>
        private string _jobno = "";
        /// <summary>
        /// Starts as an empty string.
        /// </summary>
        public string jobno
        {
            get { return _jobno; }
            set
            {
                _jobno = value;

                RaisePropertyChanged("jobno");
            }
        }

        /// <summary>
        /// 打印信息
        /// </summary>
        private List<PrnTicketInfo> _list = new List<PrnTicketInfo>();
        /// <summary>
        /// Starts as an empty list. Only assigning a new list raises a notice.
        /// </summary>
        public List<PrnTicketInfo> list
        {
            get { return _list; }
            set
            {
                _list = value;

                RaisePropertyChanged("list");
            }
        }
    }
}
