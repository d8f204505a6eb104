/*
 * Carries one print job: the target printer, its log entries, the copy count, and the content in
 * several forms (text, raw bytes, ticket lines, a QR code path). It also holds flags for appended
 * tickets and new pre-print tickets. Every setter calls RaisePropertyChanged with its own property
 * name. Collections and strings start non-null, so callers can add or append without a null check;
 * PrintBytes is the exception and stays null until assigned.
 */
using Models.DtoModels;
using Models.PrintModels;
using System;
using System.Collections.Generic;

namespace Models.DtoModels
{
    [Serializable]
    public class print_send_infoDto : BaseModel
    {


        public print_send_infoDto() { }


        private t_printer_kitchen_setDto _Printer = new t_printer_kitchen_setDto();
        /// <summary>
        /// 打印机
        /// </summary>
        public t_printer_kitchen_setDto Printer
        {
            get { return _Printer; }
            set { _Printer = value; RaisePropertyChanged("Printer"); }
        }


        private List<t_print_logDto> _PrintLogList = new List<t_print_logDto>();
        public List<t_print_logDto> PrintLogList
        {
            get { return _PrintLogList; }
            set { _PrintLogList = value; RaisePropertyChanged("PrintLogList"); }
        }


        /// <summary>
        /// Defaults to 1, so a job that never sets it still asks for one copy. The setter does not
        /// reject zero or negative values.
        /// </summary>
        private int _PrintNums = 1;
        /// <summary>
        /// 打印张数或份数
        /// </summary>
        public int PrintNums
        {
            get { return _PrintNums; }
            set { _PrintNums = value; RaisePropertyChanged("PrintNums"); }
        }

        private bool _TicketAddPrint = false;
        /// <summary>
        /// 票据追加打印
        /// 默认false
        /// </summary>
        public bool TicketAddPrint
        {
            get { return _TicketAddPrint; }
            set { _TicketAddPrint = value; RaisePropertyChanged("TicketAddPrint"); }
        }

        private string _PrintText = "";

        public string PrintText
        {
            get { return _PrintText; }
            set { _PrintText = value; RaisePropertyChanged("PrintText"); }
        }

        /// <summary>
        /// Null by default, unlike the other content fields, so readers must check it before using
        /// its length.
        /// </summary>
        private byte[] _PrintBytes;

        public byte[] PrintBytes
        {
            get { return _PrintBytes; }
            set { _PrintBytes = value; RaisePropertyChanged("PrintBytes"); }
        }

        private List<PrnTicketInfo> _PrnTicketInfoList = new List<PrnTicketInfo>();

        public List<PrnTicketInfo> PrnTicketInfoList
        {
            get { return _PrnTicketInfoList; }
            set { _PrnTicketInfoList = value; RaisePropertyChanged("PrnTicketInfoList"); }
        }

        private bool _isNewPrePrint = false;

        /// <summary>
        /// This property, QrCodePath and PrnBillNo are the only virtual members, so a subclass may
        /// override these three.
        /// </summary>
        public virtual bool isNewPrePrint
        {
            get { return _isNewPrePrint; }
            set { _isNewPrePrint = value; RaisePropertyChanged("isNewPrePrint"); }
        }

        private string _QrCodePath = "";

        public virtual string QrCodePath
        {
            get { return _QrCodePath; }
            set { _QrCodePath = value; RaisePropertyChanged("QrCodePath"); }
        }

        private string _PrnBillNo = "";

        public virtual string PrnBillNo
        {
            get { return _PrnBillNo; }
            set { _PrnBillNo = value; RaisePropertyChanged("PrnBillNo"); }
        }

    }
}
