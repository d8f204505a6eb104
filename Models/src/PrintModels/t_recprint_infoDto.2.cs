using Models.DtoModels;
using System;

namespace Models.PrintModels
{
    /// <summary>
    /// 打印模型
    /// </summary>
    public class t_recprint_infoDto: BaseModel
    {
        /// <summary>
        /// 餐厅名称
        /// </summary>
        public string name { get { return _name; } set { _name = value; RaisePropertyChanged("name"); } }
        private String _name { get; set; }

        /// <summary>
        /// 部门名 
        /// </summary>
        public string divername { get { return _divername; } set { _divername = value;RaisePropertyChanged("divername"); } }
        private String _divername { get; set; }
        /// <summary>
        /// 单号
        /// </summary>
        public string dishid { get { return _dishid; } set { _dishid = value; RaisePropertyChanged("dishid"); } }
        private String _dishid { get; set; }

        /// <summary>
        /// 0 纸质 非零电子
        /// </summary>
        public string printstyle { get { return _printstyle; } set { _printstyle = value; RaisePropertyChanged("printstyle"); } }
        private String _printstyle { get; set; } = "0";

        /// <summary>
        /// 打印标志; 0 是 1 催单重打 2 沽清
        /// </summary>
        public string printdish { get { return _printdish; } set { _printdish = value; RaisePropertyChanged("printdish"); } }
        private String _printdish { get; set; } = "0";

        /// <summary>
        /// 菜品已下落单 N表示未下落单
        /// </summary>
        public string cporder { get { return _cporder; } set { _cporder = value; RaisePropertyChanged("cporder"); } }
        private String _cporder { get; set; } = "Y";

        /// <summary>
        /// 表示已下退菜单 N表示未下退菜单
        /// </summary>
        public string tcorder { get { return _tcorder; } set { _tcorder = value; RaisePropertyChanged("tcorder"); } }
        private String _tcorder { get; set; } = "Y";

        /// <summary>
        /// 表示已下催菜单 N表示未下催菜单
        /// </summary>
        public string ccorder { get { return _ccorder; } set { _ccorder = value; RaisePropertyChanged("ccorder"); } }
        private String _ccorder { get; set; } = "Y";

        /// <summary>
        /// 表示已下起菜单 N表示未下起菜单
        /// </summary>
        public string qcorder { get { return _qcorder; } set { _qcorder = value; RaisePropertyChanged("qcorder"); } }
        private String _qcorder { get; set; } = "Y";

        /// <summary>
        /// 区域名称
        /// </summary>
        public string areaname { get { return _areaname; } set { _areaname = value; RaisePropertyChanged("areaname"); } }
        private String _areaname { get; set; }

        /// <summary>
        /// 区域ID
        /// </summary>
        public string areaids { get { return _areaids; } set { _areaids = value; } }
        private String _areaids { get; set; }

        /// <summary>
        /// 菜品IDS
        /// </summary>
        public string productids { get { return _productids; } set { _productids = value; } }
        private String _productids { get; set; }
        /// <summary>
        /// 表示以下预约单 N表示未下预约单
        /// </summary>
        public string yjorder { get { return _yjorder; } set { _yjorder = value; RaisePropertyChanged("yjorder"); } }
        private String _yjorder { get; set; } = "Y";
        /// <summary>
        /// 表示已结帐单Y N 未打印帐单
        /// </summary>
        public string jzorder { get { return _jzorder; } set { _jzorder = value; RaisePropertyChanged("jzorder"); } }
        private String _jzorder { get; set; } = "Y";
        /// <summary>
        /// 表示已下打包单 N 表示未下打包单
        /// </summary>
        public string ydaorder { get { return _ydaorder; } set { _ydaorder = value; RaisePropertyChanged("ydaorder"); } }
        private String _ydaorder { get; set; } = "Y";
        /// <summary>
        /// 表示已下菜品派送单 N表示未下菜品派送单
        /// </summary>
        public string czorder { get { return _czorder; } set { _czorder = value; RaisePropertyChanged("czorder"); } }
        private String _czorder { get; set; } = "Y";
        /// <summary>
        /// 表示已下帐单 N表示未下帐单
        /// </summary>
        public string jborder { get { return _jborder; } set { _jborder = value; RaisePropertyChanged("jborder"); } }
        private String _jborder { get; set; } = "Y";
        /// <summary>
        /// 表示已下消费清单 N表示未下消费清单
        /// </summary>
        public string ydorder { get { return _ydorder; } set { _ydorder = value; RaisePropertyChanged("ydorder"); } }
        private String _ydorder { get; set; } = "Y";
        /// <summary>
        /// 表示以下结帐单 N表示未下结帐单
        /// </summary>
        public string jcorder { get { return _jcorder; } set { _jcorder = value; RaisePropertyChanged("jcorder"); } }
        private String _jcorder { get; set; } = "Y";
        /// <summary>
        /// 表示以下空吊单 N表示未下空吊单
        /// </summary>
        public string kdorder { get { return _kdorder; } set { _kdorder = value; RaisePropertyChanged("kdorder"); } }
        private String _kdorder { get; set; } = "Y";
        /// <summary>
        /// 表示已下起.催等待叫号 N表示未下起.催等待叫号
        /// </summary>
        public string gqorder { get { return _gqorder; } set { _gqorder = value; RaisePropertyChanged("gqorder"); } }
        private String _gqorder { get; set; } = "Y";
        /// <summary>
        /// 表示已下预约起菜单 N表示未下预约起菜单
        /// </summary>
        public string yajorder { get { return _yajorder; } set { _yajorder = value; RaisePropertyChanged("yajorder"); } }
        private String _yajorder { get; set; } = "Y";
        /// <summary>
        /// 表示已下转台单 N表示未下转台单
        /// </summary>
        public string btorder { get { return _btorder; } set { _btorder = value; RaisePropertyChanged("btorder"); } }
        private String _btorder { get; set; } = "Y";
        /// <summary>
        /// 运行模式（001：销售 002：退菜 003：催菜 004：打印帐单 005：打印结帐单 006：打印预约单 007：打印起菜单
        /// 008：打印预约起菜单 009：打印空吊单 010：打印转台单 011：打印催菜单 012：打印点钟单 013：打印消费清单 014：打印派送单
        /// 015：打印打包单）
        /// </summary>
        public string opertype { get { return _opertype; } set { _opertype = value; RaisePropertyChanged("opertype"); } }
        private String _opertype { get; set; }
        /// <summary>
        /// 表示只下预约单  1 表示下所有分单
        /// </summary>
        public string pagetype { get { return _pagetype; } set { _pagetype = value; RaisePropertyChanged("pagetype"); } }
        private String _pagetype { get; set; }
        /// <summary>
        /// 台号
        /// </summary>
        public string comno { get { return _comno; } set { _comno = value; RaisePropertyChanged("comno"); } }
        private String _comno { get; set; } = "Y";
        /// <summary>
        /// 餐牌名
        /// </summary>
        public string baudname { get { return _baudname; } set { _baudname = value; RaisePropertyChanged("baudname"); } }
        private String _baudname { get; set; }
        /// <summary>
        /// 打印类型 N 是nics打印 K 为科诺 0 是不通过业务层打印 3是接口打印
        /// </summary>
        public string printtype { get { return _printtype; } set { _printtype = value; RaisePropertyChanged("printtype"); } }
        private String _printtype { get; set; } = "Y";
        /// <summary>
        /// 遍历打印 0 是有遍历 1则完全没有遍历
        /// </summary>
        public string printflag { get { return _printflag; } set { _printflag = value; RaisePropertyChanged("printflag"); } }
        private String _printflag { get; set; } = "0";
    }
}
