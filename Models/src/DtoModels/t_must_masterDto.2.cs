using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    public class t_must_masterDto : BaseModel
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime tartdate { get; set; }

        /// <summary>
        /// 企业ID
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 门店ID
        /// </summary>
        public int sid { get; set; }
        public int stopflag { get; set; }
        /// <summary>
        /// 客户标识
        /// </summary>
        public int posflag1 { get; set; }
        /// <summary>
        /// 单据ID
        /// </summary>
        public string billid { get; set; }
        /// <summary>
        /// 必点区域
        /// </summary>
        public string tableareas { get; set; }
        /// <summary>
        /// scanflag
        /// </summary>
        public int scanflag { get; set; }
        /// <summary>
        /// 外卖单ID，逗号隔开
        /// </summary>
        public string takeoutflag { get; set; }
        /// <summary>
        /// posflag
        /// </summary>
        public int posflag { get; set; }
        /// <summary>
        /// 必点规则  0：按品牌区域    1：普通
        /// </summary>
        public int mustrule { get; set; }
        /// <summary>
        /// 必点模式    
        /// </summary>
        public int musttype { get; set; }
        /// <summary>
        /// 修改人ID
        /// </summary>
        public string updateid { get; set; }
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime enddate { get; set; }
        /// <summary>
        /// 流程名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 操作台标识
        /// </summary>
        public int appflag { get; set; }
        /// <summary>
        /// 使用月份
        /// </summary>
        public int dateflag { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string productnames { get; set; }
        /// <summary>
        /// scanflag2
        /// </summary>
        public int scanflag2 { get; set; }
        /// <summary>
        /// scanflag1
        /// </summary>
        public int scanflag1 { get; set; }
        /// <summary>
        /// outcheckflag
        /// </summary>
        public int outcheckflag { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string updatename { get; set; }
        /// <summary>
        /// 单据编号
        /// </summary>
        public string billno { get; set; }
        /// <summary>
        /// 保存菜品时的appflag
        /// </summary>
        public int appflag1 { get; set; }
        /// <summary>
        /// 检测状态  1：时间  2：星期  3：月份   4：时值
        /// </summary>
        public int checkflag { get; set; }

        /// <summary>
        /// 临时变量在控件上显示
        /// </summary>
        public string m_mustviewDisplaydesc;
        /// <summary>
        ///0、临时 1、有效 -1 、已停用 -2、已删除
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 商品专用
        /// </summary>
        public List<t_must_productDto> mustproductList { get; set; }

        private ObservableCollection<t_must_productDto> m_BindingmustproductList;
        /// <summary>
        /// 绑定商品用
        /// </summary>
        public ObservableCollection<t_must_productDto> BindingmustproductList
        {
            get { return m_BindingmustproductList; }
            set { m_BindingmustproductList = value; RaisePropertyChanged("BindingmustproductList"); }
        }
        /// <summary>
        /// 新增单独使用
        /// </summary>
        public List<t_must_tableareaDto> musttableareaList { get; set; }
        /// <summary>
        /// 临时赋值在datagrid上显示
        /// </summary>
        public string mustviewDisplaydesc
        {
            get { return m_mustviewDisplaydesc; }
            set { m_mustviewDisplaydesc = value; RaisePropertyChanged("mustviewDisplaydesc"); }
        }
    }
}
