/*
 * Carries one print job: the kitchen printer setting, print logs, the ticket as text or raw bytes,
 * ticket info entries, a pre-print flag, a QR image path and a bill number. Every setter stores
 * its value and then raises a change notification through BaseModel. Every field except PrintBytes
 * starts non-null, and the class is marked serializable.
 */
using System.Collections.Generic;
using Models.PrintModels;

namespace Models.DtoModels
{
    /// <summary>
    /// 打印发送
    /// </summary>
    [System.Serializable]
    public class print_send_infoDto: BaseModel
    {
        /// <summary>
        /// Starts as a new setting object, so reading Printer is non-null until null is assigned.
        /// </summary>
        private t_printer_kitchen_setDto _Printer = new t_printer_kitchen_setDto();
        public t_printer_kitchen_setDto Printer
        {
            get => _Printer;
            set
            {
                _Printer=value;
                RaisePropertyChanged(nameof(Printer));
            }
        }

        /// <summary>
        /// Adding entries to this list raises no notification; only replacing the whole list does.
        /// </summary>
        private List<t_print_logDto> _PrintLogList=new List<t_print_logDto>();

        public List<t_print_logDto> PrintLogList
        {
            get => _PrintLogList;
            set
            {
                _PrintLogList = value;
                RaisePropertyChanged(nameof(PrintLogList));
            }
        }
        
        /// <summary>
        /// Starts empty rather than null, so string operations work before any text is set.
        /// </summary>
        private string _PrintText="";
    
        /// <summary>
        /// 打印内容(小票打印)
        /// </summary>
        public string PrintText
        {
            get  =>_PrintText;
            set
            {
                _PrintText=value;
                RaisePropertyChanged(nameof(PrintText));
            }
        }

        /// <summary>
        /// The one member that starts as null, so consumers must check it before reading bytes.
        /// </summary>
        private byte[] _PrintBytes = null;

        public byte[] PrintBytes
        {
            get => _PrintBytes;
            set
            {
                _PrintBytes=value;
                RaisePropertyChanged(nameof(PrintBytes));
            }
        }
        private List<PrnTicketInfo> _PrnTicketInfoList = new List<PrnTicketInfo>();

        public List<PrnTicketInfo> PrnTicketInfoList
        {
            get => _PrnTicketInfoList;
            set
            {
                _PrnTicketInfoList=value;
                RaisePropertyChanged(nameof(PrnTicketInfoList));
            }
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        private bool _isNewPrePrint = false;

        /// <summary>
        /// Declared virtual, so a derived type may replace this getter and setter, along with
        /// QrCodePath and PrnBillNo.
        /// </summary>
        public virtual bool isNewPrePrint
        {
            get => _isNewPrePrint;
            set
            {
                _isNewPrePrint=value;
                RaisePropertyChanged(nameof(isNewPrePrint));
            }
        }

        private string _QrCodePath  = "";

        /// <summary>
        /// 二维码图片保存的完整文件名
        /// </summary>
        public virtual string QrCodePath
        {
            get => _QrCodePath;
            set
            {
                _QrCodePath=value;
                RaisePropertyChanged(nameof(QrCodePath));
            }
        }

        /// <summary>
        /// Starts as an empty string until a bill number is assigned.
        /// </summary>
        private string _PrnBillNo = "";

        public virtual string PrnBillNo
        {
            get => _PrnBillNo;
            set
            {
                _PrnBillNo=value;
                RaisePropertyChanged(nameof(PrnBillNo));
            }
        }
    }
}
