using Models.Attributes;

namespace Models.DtoModels
{
    /// <summary>
    ///打印机类型表 实体

    /// </summary>
    public class t_cloudprinter_setDto : BaseModel
    {
        /// <summary>
        ///SPID
        /// </summary>
       public int  spid { get; set; }
        /// <summary>
        ///SID
        /// </summary>
       public int  sid { get; set; }
        /// <summary>
        ///编码
        /// </summary>
       public string  code { get; set; }
        /// <summary>
        ///名称
        /// </summary>
       public string  name { get; set; }
        /// <summary>
        ///打印份数(菜品,标签)
        /// </summary>
       public string  pono { get; set; }
        /// <summary>
        ///打印份数(结单,退款,日结)
        /// </summary>
       public string  chkno { get; set; }
        /// <summary>
        ///备注
        /// </summary>
       public string  remark { get; set; }
        /// <summary>
        ///纸张类型
        /// </summary>
       public string  pagetype { get; set; }
        /// <summary>
        ///宽
        /// </summary>
       public string  width { get; set; }
        /// <summary>
        ///高
        /// </summary>
       public string  height { get; set; }
        /// <summary>
        ///打印崎类型: 1,2,3
        /// </summary>
       public int  printtype { get; set; }
        /// <summary>
        ///是否禁用
        /// </summary>
       public int  stopflag { get; set; }
        /// <summary>
        ///机型
        /// </summary>
       public string  comno { get; set; }
        /// <summary>
        ///物理IP
        /// </summary>
       public string  ip { get; set; }
        /// <summary>
        ///是否打印地址
        /// </summary>
       public int  printflag { get; set; }
        /// <summary>
        /// 驱动名称
        /// </summary>
       public string  divername { get; set; }
        /// <summary>
        /// 波特率
        /// </summary>
       public string  baudname { get; set; }
        /// <summary>
        /// 默认打印标志
        /// </summary>
       public int  defflag { get; set; }
        /// <summary>
        /// 操作类型
        /// </summary>
       public int  opertype { get; set; }
        /// <summary>
        /// 打印签单打印类型
        /// </summary>
       public int  printsigntype { get; set; }
        /// <summary>
        /// 暂结打印方式
        /// </summary>
       public int  printway { get; set; }
        /// <summary>
        /// 标签类型
        /// </summary>
       public int  labeltype { get; set; }
        /// <summary>
        /// 机械号
        /// </summary>
       public string  machno { get; set; }
        /// <summary>
        /// 后台钱箱
        /// </summary>
       public int  fmflag { get; set; }
        /// <summary>
        /// 打印次数
        /// </summary>
       public int  fmcount { get; set; }
        /// <summary>
        /// 打印间隔时间
        /// </summary>
       public int  fmtime { get; set; }
       
    }
}
