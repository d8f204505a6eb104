namespace Models.PrintModels
{
    /// <summary>
    /// 签到/签退打印模型
    /// </summary>
    public class Printer_SignDto : t_printer_infoDto
    {
        private string _lineinfo1;
        /// <summary>
        /// 行1
        /// </summary>
        public string lineinfo1 { get { return _lineinfo1; } set { _lineinfo1 = value; this.RaisePropertyChanged(() => this.lineinfo1); } }

        private string _lineinfo2;
        /// <summary>
        /// 行2
        /// </summary>
        public string lineinfo2 { get { return _lineinfo2; } set { _lineinfo2 = value; this.RaisePropertyChanged(() => this.lineinfo2); } }

        private string _lineinfo3;
        /// <summary>
        /// 行3
        /// </summary>
        public string lineinfo3 { get { return _lineinfo3; } set { _lineinfo3 = value; this.RaisePropertyChanged(() => this.lineinfo3); } }
    }
}
