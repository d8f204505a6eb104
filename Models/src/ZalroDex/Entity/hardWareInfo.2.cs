using System.Collections.Generic;
using Models;

namespace ZalroDex.Entity
{
    [System.Serializable]
    public class hardWareInfo : BaseModel
    {
        private int _ID;

        /// <summary>
        /// 端口序号
        /// </summary>
        public int ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                this.RaisePropertyChanged("ID");
            }
        }

        private string _Name;

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        private string _ReceiptLength;

        /// <summary>
        /// 票据长度
        /// </summary>
        public string ReceiptLength
        {
            get { return _ReceiptLength; }
            set
            {
                _ReceiptLength = value;
                this.RaisePropertyChanged("ReceiptLength");
            }
        }

        private List<string> _Ports;

        /// <summary>
        /// 端口号
        /// </summary>
        public List<string> Ports
        {
            get { return _Ports; }
            set
            {
                _Ports = value;
                this.RaisePropertyChanged("Ports");
            }
        }

        private string _CutpageCmd;

        /// <summary>
        /// 切纸指令
        /// </summary>
        public string CutpageCmd
        {
            get { return _CutpageCmd; }
            set
            {
                _CutpageCmd = value;
                this.RaisePropertyChanged("CutpageCmd");
            }
        }

        private List<string> _OpenCashierBoxCmd;

        /// <summary>
        /// 开钱箱指令
        /// </summary>
        public List<string> OpenCashierBoxCmd
        {
            get { return _OpenCashierBoxCmd; }
            set
            {
                _OpenCashierBoxCmd = value;
                this.RaisePropertyChanged("OpenCashierBoxCmd");
            }
        }

        private string _ElcCmd;

        /// <summary>
        /// 已打印得标签转入得预留指令
        /// </summary>
        public string ElcCmd
        {
            get { return _ElcCmd; }
            set
            {
                _ElcCmd = value;
                this.RaisePropertyChanged("ElcCmd");
            }
        }

        private string _StartCmd;
        /// <summary>
        /// 起始指令
        /// </summary>
        public string StartCmd
        {
            get { return _StartCmd; }
            set
            {
                _StartCmd = value;
                this.RaisePropertyChanged("StartCmd");
            }
        }

        private string _EndCmd;

        /// <summary>
        /// 结束指令
        /// </summary>
        public string EndCmd
        {
            get { return _EndCmd; }
            set
            {
                _EndCmd = value;
                this.RaisePropertyChanged("EndCmd");
            }
        }

        private List<string> _Baud;

        /// <summary>
        /// 波特率
        /// </summary>
        public List<string> Baud
        {
            get { return _Baud; }
            set
            {
                _Baud = value;
                this.RaisePropertyChanged("Baud");
            }
        }

        private string _DevType;

        /// <summary>
        /// 类型
        /// </summary>
        public string DevType
        {
            get { return _DevType; }
            set
            {
                _DevType = value;
                this.RaisePropertyChanged("DevType");
            }
        }

        private List<string> _ExpFormat;

        /// <summary>
        /// 导出格式
        /// </summary>
        public List<string> ExpFormat
        {
            get { return _ExpFormat; }
            set
            {
                _ExpFormat = value;
                this.RaisePropertyChanged("ExpFormat");
            }
        }

    }
}
