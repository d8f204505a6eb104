namespace Models.DBModels
{
    /// <summary>
    /// 角色信息表
    /// </summary>
    public class sys_role : BaseModel
    {
        /// <summary>
        /// 连锁id
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 门店id
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 角色编码
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string roleid { get; set; }

        /// <summary>
        /// 角色名称
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(50)]
        public string rolename { get; set; }

        /// <summary>
        /// 角色类型．0前台角色　１　公司角色
        /// </summary>
        public int roletype { get; set; }
        
        /// <summary>
        /// 0:连锁角色　1:门店角色
        /// </summary>
        public int depttype { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(200)]
        public string remark { get; set; }

        /// <summary>
        /// 系统标志，1：系统角色，不能删除修改
        /// </summary>
        public int sysflag { get; set; }

        /// <summary>
        /// 停用标志 1：代表停用
        /// </summary>
        public int stopflag { get; set; }

        /// <summary>
        /// 会员充值折扣
        /// </summary>
        public decimal monthdiscountamt { get; set; }

        /// <summary>
        ///单品最大折扣
        /// </summary>
        public decimal prodiscount { get; set; }

        /// <summary>
        ///全单最大折扣
        /// </summary>
        public decimal orderdiscount { get; set; }

        /// <summary>
        ///全单一次最大折扣
        /// </summary>
        public decimal orderoncediscount { get; set; }

        /// <summary>
        ///单品赠送最大金额
        /// </summary>
        public decimal progiveamt { get; set; }


        
    }
}
