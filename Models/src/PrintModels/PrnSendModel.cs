/*
 * Carries per-print options for a receipt job: the cash-drawer command flag, the number of copies,
 * the paper type and size, and whether the job is a reprint, pre-print or extra print. Each
 * settable property raises a change notification named after itself.
 */
using System;

namespace Models.PrintModels
{
    [Serializable]
    public class PrnSendModel : NotificationObject
    {
        /// <summary>
        /// 是否要求钱箱开启  1 表示开启 2表示不开启
        /// </summary>
        private int _JudgeOpenBoxCmd;
        /// <summary>
        /// The value is not checked. Per the field comment, 1 means open and 2 means do not open.
        /// </summary>
        public int JudgeOpenBoxCmd
        {
            get { return _JudgeOpenBoxCmd; }
            set
            {
                _JudgeOpenBoxCmd = value;
                this.RaisePropertyChanged("JudgeOpenBoxCmd");
            }
        }
        /// <summary>
        /// 小票打印纸 打印份数
        /// </summary>
        private int _PrnTicketNums = 1;

        /// <summary>
        /// Starts at 1 copy. Zero or negative values are accepted without checks.
        /// </summary>
        public int PrnTicketNums
        {
            get { return _PrnTicketNums; }
            set
            {
                _PrnTicketNums = value;
                this.RaisePropertyChanged("PrnTicketNums");
            }
        }
        /// <summary>
        /// 小票类型 0普通打印纸  1热敏纸打印机
        /// </summary>
        public int RepType = 0;//0普通打印纸  1热敏纸
        /// <summary>
        /// 小票打印纸宽度 58 80
        /// </summary>
        public string RepWidth = "58";
        /// <summary>
        /// 小票打印纸高度
        /// </summary>
        public string RepHeight = "48";
        /// <summary>
        /// 小票打印是否是补打
        /// </summary>
        private bool _TicketRePrint;
        /// <summary>
        /// The three print-kind flags are independent booleans, and nothing here stops more than
        /// one from being true.
        /// </summary>
        public bool TicketRePrint
        {
            get { return _TicketRePrint; }
            set
            {
                _TicketRePrint = value;
                this.RaisePropertyChanged("TicketRePrint");
            }
        }
        /// <summary>
        /// 小票打印是否是预打
        /// </summary>
        private bool _TicketPrePrint;
        public bool TicketPrePrint
        {
            get { return _TicketPrePrint; }
            set
            {
                _TicketPrePrint = value;
                this.RaisePropertyChanged("TicketPrePrint");
            }
        }
        /// <summary>
        /// 小票打印是否是加打
        /// </summary>
        private bool _TicketAddPrint;
        public bool TicketAddPrint
        {
            get { return _TicketAddPrint; }
            set
            {
                _TicketAddPrint = value;
                this.RaisePropertyChanged("TicketAddPrint");
            }
        }

    }
}
