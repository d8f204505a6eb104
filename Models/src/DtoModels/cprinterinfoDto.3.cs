/*
 * Describes one printer for data binding: its name, connection type, IP and port, code,
 * department, and list of print schemes. Each public property writes a private backing property
 * and then raises a change notification under its own name. All are virtual, so a derived class
 * can override them.
 */
using System;
using System.Collections.Generic;

namespace Models.DtoModels
{
    public class cprinterinfoDto : BaseModel
    {
        /// <summary>
        /// 打印机名称
        /// </summary>
        public virtual string sPrinterName { get { return _sPrinterName; } set { _sPrinterName = value;RaisePropertyChanged("sPrinterName"); } }
        private String _sPrinterName { get; set; }
        /// <summary>
        /// 打印机连接方式 0 无 1网络 2 Com口
        /// </summary>
        public virtual int PrinterPortType { get { return _PrinterPortType; } set { _PrinterPortType = value;RaisePropertyChanged("PrinterPortType");} }
        /// <summary>
        /// Per the comment above: 0 none, 1 network, 2 COM. Port is read either as a network port
        /// number or as a COM port, depending on this value.
        /// </summary>
        private int _PrinterPortType { get; set; }

        /// <summary>
        /// 网络打印机 ip
        /// </summary>
        public virtual string IP { get { return _IP; } set { _IP = value;RaisePropertyChanged("IP"); } }
        private String _IP { get; set; }
        /// <summary>
        /// 网络打印机端口号 com串口
        /// </summary>
        public virtual string Port { get { return _Port; } set { _Port = value;RaisePropertyChanged("Port"); } }
        private String _Port { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public virtual string code { get { return _code; } set { _code = value;RaisePropertyChanged("code"); } }
        /// <summary>
        /// code and dishid start as empty strings, while the name, IP, Port and scheme list start
        /// as null.
        /// </summary>
        private String _code { get; set; } = "";
        /// <summary>
        /// 所属部门
        /// </summary>
        public virtual string dishid { get { return _dishid; } set { _dishid = value;RaisePropertyChanged("dishid"); } }
        private String _dishid { get; set; } = "";

        /// <summary>
        /// 方案列表
        /// </summary>
        public virtual List<t_printer_kitchen_setDto> printSolutionsList { get { return _printSolutionsList; } set { _printSolutionsList = value;RaisePropertyChanged("printSolutionsList"); } }
        /// <summary>
        /// Only assigning a new list raises a notification; adding or removing items in the same
        /// List&lt;T&gt; does not.
        /// </summary>
        private List<t_printer_kitchen_setDto> _printSolutionsList { get; set; }

    }
}
