/*
 * Printer settings record used for kitchen printing. Every setter stores the value and then calls
 * the inherited RaisePropertyChanged, so each assignment is announced to bound views. String
 * fields start empty, PrinterPortType starts at 0 and Port at "9100", and printSolutionsList stays
 * null until a list is assigned.
 */
using System.Collections.Generic;

namespace Models.DtoModels
{
    /// <summary>
    /// Ext打印机设置实体类
    /// </summary>
    public class cprinterinfoDto : BaseModel
    {
        /// <summary>
        /// 打印机名
        /// </summary>
        private string _sPrinterName = "";

        public virtual string sPrinterName
        {
            get { return _sPrinterName; }
            set
            {
                _sPrinterName = value;
                // The notification fires on every set, even when the new value equals the old one.
                RaisePropertyChanged("sPrinterName");
            }
        }
        /// <summary>
        /// 打印机端口类型
        /// </summary>
        private int _PrinterPortType = 0;
        public virtual int PrinterPortType
        {
            get { return _PrinterPortType; }
            set
            {
                _PrinterPortType = value;
                RaisePropertyChanged("PrinterPortType");
            }
        }
        /// <summary>
        /// 打印机IP
        /// </summary>
        private string _IP = "";

        public virtual string IP
        {
            get { return _IP; }
            set
            {
                _IP = value;
                RaisePropertyChanged("IP");
            }
        }
        /// <summary>
        /// 打印机端口
        /// </summary>
        private string _Port = "9100";

        /// <summary>
        /// Port is kept as a string, so nothing here checks that it is numeric or within a valid
        /// port range.
        /// </summary>
        public virtual string Port
        {
            get { return _Port; }
            set
            {
                _Port = value;
                RaisePropertyChanged("Port");
            }
        }
        /// <summary>
        /// 打印机Code
        /// </summary>
        private string _code = "";

        public virtual string code
        {
            get { return _code; }
            set
            {
                _code = value;
                RaisePropertyChanged("code");
            }
        }
        /// <summary>
        /// 打印机所属的菜式档口ID
        /// </summary>
        private string _dishid = "";

        /// <summary>
        /// dishid defaults to an empty string, so a printer with no station assigned carries an
        /// empty id rather than null.
        /// </summary>
        public virtual string dishid
        {
            get { return _dishid; }
            set
            {
                _dishid = value;
                RaisePropertyChanged("dishid");
            }
        }
        /// <summary>
        /// 打印方案列表
        /// </summary>
        private List<t_printer_kitchen_setDto> _printSolutionsList;

        /// <summary>
        /// Replacing the whole list raises a notification, but adding items to or removing them
        /// from the existing list raises nothing.
        /// </summary>
        public virtual List<t_printer_kitchen_setDto> printSolutionsList
        {
            get { return _printSolutionsList; }
            set
            {
                _printSolutionsList = value;
                RaisePropertyChanged("printSolutionsList");
            }
        }
    }
}
