namespace Models.DBModels
{
    /// <summary>
    /// 系统菜单表
    /// </summary>
    [Model.Attributes.LastUpdateDateTime("2023-10-12 09:00:00")]
    public class sys_menu : NotificationObject
    {
        /// <summary>
        /// 菜单编码
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string menuid { set; get; }

        /// <summary>
        /// 菜单名称
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(30)]
        public string name { set; get; }

        /// <summary>
        /// 菜单层次
        /// </summary>
        public int level { set; get; }

        /// <summary>
        /// 停用标志
        /// </summary>
        public int stopflag { set; get; }

        /// <summary>
        /// 上级菜单编码1
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string menuid1 { set; get; }

        /// <summary>
        /// 上级菜单编码2
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string menuid2 { set; get; }

        /// <summary>
        /// 上级菜单编码3
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string menuid3 { set; get; }

        /// <summary>
        /// 顺序标志
        /// </summary>
        public int isort { set; get; }

        /// <summary>
        /// 权限标识
        /// </summary>
        public int prvi { set; get; }

        /// <summary>
        /// menuitem
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(10)]
        public string showitem { set; get; }

        /// <summary>
        /// 菜单类型
        /// </summary>
        public int type { set; get; }
    }
}
